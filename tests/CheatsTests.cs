/*
 * Drives the scene with typed cheat words and button clicks, then checks the panels, coins, car,
 * upgrades and saved PlayerPrefs that each cheat changes. Each test gets a fresh prefs file and a
 * started scene from SceneTest. A call to Start() partway through relaunches the game from what
 * was saved, so the assertions after it show which cheat effects persist.
 */
using UnityEngine;
using Xunit;

public class CheatsTests : SceneTest
{
    /// <summary>
    /// Reads the price label under the object named Prezzo plus the item. A bought item shows an
    /// empty label, as the Auto1 test asserts before using the cheat.
    /// </summary>
    static string Price(string item) => Object("Prezzo" + item).transform.FindChild("prezzoText").GetComponent<UnityEngine.UI.Text>().text;

    [Fact]
    public void MoneyOpensThePanelThatSetsTheCoinsAndKeepsThemOnABadNumber()
    {
        // A mistyped word opens nothing, so the panel depends on the exact key sequence.
        Do("keys monxey");
        Assert.False(Shown("pannelloCheatMonete"));
        Do("keys money");
        Assert.True(Shown("pannelloCheatMonete"));
        // Text that is not a number leaves the coins at their starting 0 and keeps the panel open
        // for another try. A number sets the coins and closes the panel.
        Do("click GameController SalvaMonete abc");
        Assert.Equal("Coins: 0", Coins);
        Assert.True(Shown("pannelloCheatMonete"));
        Do("click GameController SalvaMonete 12345");
        Assert.Equal("Coins: 12345", Coins);
        Assert.False(Shown("pannelloCheatMonete"));
        Do("click GameController DecidiQuanteMonete true");
        Assert.True(Shown("pannelloCheatMonete"));
    }

    [Fact]
    public void GarageNoadsAndThePanelButtons()
    {
        Do("keys garage");
        Assert.True(Shown("pannelloGarage"));
        Controller<GestoreAdsPurchase>().NoAdsComplete();
        Do("keys noads");
        // After NoAdsComplete, the noads cheat brings the no-ads button back, and the relaunch
        // shows that this survives in the saved state.
        Start();
        Assert.True(Shown("BottoneNoAds"));
        Do("click GameController PannelloCheatsOn true");
        Assert.True(Shown("pannelloCheats"));
        Do("click GameController PannelloCheatsOn false");
        Assert.False(Shown("pannelloCheats"));
    }

    [Fact]
    public void Auto1LeavesOnlyTheFirstCarWithNoUpgrades()
    {
        // Spends 10000 of the 20000 coins on car2 and raises its motor to 1, so the cheat has a
        // bought, upgraded car to undo.
        Do("click GameController SalvaMonete 20000", "click Prezzocar2 SettaPrezzoAutoOStagioneDaComprare",
           "click GameController ScegliNomeCarDaVisualizzare Mini", "click GameController ScegliCar car2", "click GameController VenditaAutoStagioni",
           "click GameController RecuperaUpGrade 1", "click GameController RecuperaVolontaDiAggiungereLivello true", "click GameController AggiungiLivelloUpGrade");
        Assert.Equal("Motor \n1 /10", Text("motoreText"));
        Assert.Equal("", Price("car2"));

        // The cheat selects car1 again, zeroes car2's saved ownership and motor level, and
        // restores its 10000 price. The relaunch confirms the choice was saved.
        Do("keys auto1");
        Assert.Equal("car1(Clone)", Player.name);
        Assert.Equal("2CV", Text("nomeAutoSceltaText"));
        Assert.Equal("Motor \n0 /10", Text("motoreText"));
        Assert.Equal(0, PlayerPrefs.GetInt("car2On"));
        Assert.Equal(0, PlayerPrefs.GetInt("livellomotorcar2"));
        Assert.Equal("10000", Price("car2"));
        Start();
        Assert.Equal("car1(Clone)", Player.name);
    }

    [Fact]
    public void Level0AndResetsTakeTheGameBackToItsStart()
    {
        // Buys and picks Spring, starts a run and completes level 0 with levelc, so the level,
        // season and purchase all differ from a fresh start.
        Do("click GameController SalvaMonete 20000", "click PrezzoSpring SettaPrezzoAutoOStagioneDaComprare",
           "click GameController ScegliNomeStagioneDaVisualizzare Spring", "click GameController ScegliStagione Spring", "click GameController VenditaAutoStagioni",
           "click GameController Gioca", "keys levelc", "click GameController Garage");
        Assert.Equal("Level: 1", Text("livelloAttualeText"));

        // level0 takes the level back and resets undoes the season: the next goal is 200,
        // background and road are Winter, and Spring is priced 20000 again and unowned. The label
        // reads Level 0 until a relaunch writes Level: 0.
        Do("keys level0", "keys resets");
        Assert.Equal("Level 0", Text("livelloAttualeText"));
        Assert.Equal(200, PlayerPrefs.GetInt("prossimoObiettivo"));
        Assert.Equal("Winter", Text("nomeScenarioSceltoText"));
        Assert.Equal("Winter", Object("SfondoGioco").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal("20000", Price("Spring"));
        Assert.Equal(0, PlayerPrefs.GetInt("SpringOn"));
        Start();
        Assert.Equal("Level: 0", Text("livelloAttualeText"));
        Assert.Equal("Winter/terreno1", GameObject.FindGameObjectWithTag("terreno").GetComponent<SpriteRenderer>().sprite.name);
    }
}
