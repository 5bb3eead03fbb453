/*
 * Checks the garage: upgrades paid with coins or upgrade credit points, car and season purchases,
 * ads and in-app purchases, and score posting. It reads labels, saved PlayerPrefs and console
 * output. Upgrade and Buy wrap the fixed click order the garage needs, where the first clicks
 * choose what is wanted and the last one carries it out. Calling Start() between steps relaunches
 * from the saved prefs. Some tests write prefs directly before a Start to begin from a given saved
 * state.
 */
using DigitalRuby.RainMaker;
using UnityEngine;
using Xunit;

public class GarageTests : SceneTest
{
    /// <summary>
    /// The garage canvas group becomes non-interactive while the insufficient coins panel is open.
    /// </summary>
    static bool GarageTakesInput => Object("canvasGroupPannelloGarage").GetComponent<CanvasGroup>().interactable;
    static string Sprite(GameObject go) => go.GetComponent<SpriteRenderer>().sprite.name;

    /// <summary>
    /// Picks an upgrade by index and sets raise or lower, then applies it; the apply click acts on
    /// what the first two clicks stored. The label checks below show 0 Tires, 1 Motor, 2
    /// Suspensions and 3 Fuel.
    /// </summary>
    static void Upgrade(int kind, bool raise) =>
        Do("click GameController RecuperaUpGrade " + kind, "click GameController RecuperaVolontaDiAggiungereLivello " + raise, "click GameController AggiungiLivelloUpGrade");

    /// <summary>
    /// The Prezzo click comes first so the price is set before the name and choice, and
    /// VenditaAutoStagioni then pays. choose is Car or Stagione, completing the method names.
    /// </summary>
    static void Buy(string item, string displayName, string choose) =>
        Do($"click Prezzo{item} SettaPrezzoAutoOStagioneDaComprare", $"click GameController ScegliNome{choose}DaVisualizzare {displayName}",
           $"click GameController Scegli{choose} {item}", "click GameController VenditaAutoStagioni");

    [Fact]
    public void AFuelUpgradeBoughtWithCoinsIsSavedAndFillsTheNextRunsTank()
    {
        // 5000 coins pay exactly one fuel level, leaving 0. The saved level 1 makes the next run's
        // tank 40 instead of 30.
        Do("click GameController SalvaMonete 5000");
        Upgrade(3, true);
        Assert.Equal("Fuel \n1 /10", Text("quattroXquattroText"));
        Assert.Equal("Coins: 0", Coins);
        Assert.Equal(1, PlayerPrefs.GetInt("livellofuelcar1"));
        Do("click GameController Gioca");
        Assert.EndsWith("/40", Text("benzinaText"));
        // The slider may already sit slightly below 40 after the run's first step.
        Assert.InRange(Object("sliderBenzina").GetComponent<UnityEngine.UI.Slider>().value, 39.98f, 40);
    }

    [Fact]
    public void LoweringGivesPointsBackThatPayTheNextRaise()
    {
        // Two raises cost all 15000 coins. Lowering one level gives 2 UCP, which pays the next
        // raise in full, so coins stay at 0 and UCP return to 0, also in prefs.
        Do("click GameController SalvaMonete 15000");
        Upgrade(0, true);
        Upgrade(0, true);
        Assert.Equal("Coins: 0", Coins);
        Upgrade(0, false);
        Assert.Equal("Tires \n1 /10", Text("gommeText"));
        Assert.Equal("UCP : 2", Text("upgradeCreditsPointsText"));
        Upgrade(0, true);
        Assert.Equal("Tires \n2 /10", Text("gommeText"));
        Assert.Equal("UCP : 0", Text("upgradeCreditsPointsText"));
        Assert.Equal(0, PlayerPrefs.GetInt("UCPcar1"));
    }

    [Fact]
    public void LevelsStayWithinZeroAndTenAndTooFewCoinsLockTheGarage()
    {
        // A raise that coins could pay, cancelled before the coins are gone, pays nothing later.
        Do("click GameController SalvaMonete 5000", "click GameController RecuperaUpGrade 1", "click GameController RecuperaVolontaDiAggiungereLivello true",
           "click GameController PannelloUpgradeOnOff false", "click GameController SalvaMonete 0");
        // With 0 coins, lowering the motor from level 0 is not applied: the level stays 0 and the
        // insufficient coins panel locks the garage.
        Do("click GameController RecuperaUpGrade 1", "click GameController RecuperaVolontaDiAggiungereLivello false");
        Assert.Contains("lower level", Text("descrizionePannelloUpgradeText"));
        Do("click GameController AggiungiLivelloUpGrade");
        Assert.Equal("Motor \n0 /10", Text("motoreText"));
        Assert.True(Shown("pannelloMoneteInsufficienti"));
        Assert.False(GarageTakesInput);

        // Writes a saved state of suspensions at 10 and 20 UCP, then relaunches to load it.
        PlayerPrefs.SetInt("livellosuspensionscar1", 10);
        PlayerPrefs.SetInt("UCPcar1", 20);
        PlayerPrefs.Save();
        Start();
        // Raising past 10 does not happen. The description mentions the higher level, and the
        // level drops to 9 while UCP go from 20 to 30.
        Upgrade(2, true);
        Assert.Contains("higher level", Text("descrizionePannelloUpgradeText"));
        Assert.Equal("Suspensions \n9 /10", Text("sospensioniText"));
        Assert.Equal("UCP : 30", Text("upgradeCreditsPointsText"));
    }

    [Fact]
    public void ACarIsBoughtWithCoinsKeptAtTheNextStartAndChosenAgainWithoutAPrice()
    {
        // Mini costs 10000 of the 25000 coins. Choosing car2 before paying opens the purchase
        // panel with its price.
        Do("click GameController SalvaMonete 25000", "click Prezzocar2 SettaPrezzoAutoOStagioneDaComprare",
           "click GameController ScegliNomeCarDaVisualizzare Mini", "click GameController ScegliCar car2");
        Assert.True(Shown("pannelloCompraAuto"));
        Assert.StartsWith("The price of Mini is 10000 coins.", Text("infoAutoVenditaText"));
        Do("click GameController VenditaAutoStagioni");
        Assert.Equal("Coins: 15000", Coins);
        Assert.Equal("car2(Clone)", Player.name);
        Assert.Equal("Mini", Text("nomeAutoSceltaText"));
        // A bought car's price label is empty, and the bought car starts a run at the marker like
        // the first one.
        Assert.Equal("", Object("Prezzocar2").transform.FindChild("prezzoText").GetComponent<UnityEngine.UI.Text>().text);
        Do("click GameController Gioca");
        Assert.Equal(GameScene.PieceWidth, Player.transform.position.x);

        Start();
        Assert.Equal("car2(Clone)", Player.name);
        Assert.Equal("Mini", Text("nomeAutoSceltaText"));
        // car1 is already owned, so choosing it swaps the player without the purchase panel and
        // costs nothing.
        Do("click Prezzocar1 SettaPrezzoAutoOStagioneDaComprare", "click GameController ScegliNomeCarDaVisualizzare 2CV", "click GameController ScegliCar car1");
        Assert.False(Shown("pannelloCompraAuto"));
        Assert.Equal("car1(Clone)", Player.name);
        Assert.Equal("Coins: 15000", Coins);
    }

    [Fact]
    public void TooFewCoinsForACarOpenTheInsufficientCoinsPanel()
    {
        // With the starting 0 coins, Panda can't be paid for: the panel locks the garage, car1
        // stays, and car3 is not saved as owned.
        Buy("car3", "Panda", "Car");
        Assert.True(Shown("pannelloMoneteInsufficienti"));
        Assert.False(GarageTakesInput);
        Assert.Equal("car1(Clone)", Player.name);
        Assert.Equal(0, PlayerPrefs.GetInt("car3On"));
    }

    [Fact]
    public void ANewSeasonBringsItsRoadBackgroundAndWeatherAndComesBack()
    {
        Do("click GameController SalvaMonete 100000");
        Buy("Spring", "Spring", "Stagione");
        // Spring costs 20000. Buying it switches every road-piece sprite and the garage background
        // to Spring and turns off the winter and autumn particles.
        Assert.Equal("Coins: 80000", Coins);
        Assert.All(EngineLoop.Objects, o => Assert.True(!o.CompareTag("terreno") || Sprite(o).StartsWith("Spring/")));
        Assert.Equal("Spring", Object("imageSfondoGarage").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.False(Shown("particlesInverno") || Shown("particlesAutunno"));

        // After relaunch, the season name, road and game background all load Spring from prefs.
        Start();
        Assert.Equal("Spring", Text("nomeScenarioSceltoText"));
        Assert.All(EngineLoop.Objects, o => Assert.True(!o.CompareTag("terreno") || Sprite(o).StartsWith("Spring/")));
        Assert.Equal("Spring", Object("SfondoGioco").GetComponent<UnityEngine.UI.Image>().sprite.name);

        // Autumn turns on its particles, whose rain intensity rises within ten seconds. Spring is
        // then chosen again, and coins fall from 80000 to 20000 across both steps.
        Buy("Autumn", "Autumn", "Stagione");
        Assert.True(Shown("particlesAutunno"));
        Do("wait 10");
        Assert.True(Object("particlesAutunno").GetComponent<RainScript2D>().RainIntensity > 0);
        Buy("Spring", "Spring", "Stagione");
        Assert.Equal("Coins: 20000", Coins);
        Assert.Equal("Spring", Object("SfondoGioco").GetComponent<UnityEngine.UI.Image>().sprite.name);
    }

    [Fact]
    public void TheRewardedVideoPaysAndInterstitialsStopOnceNoAdsIsBought()
    {
        // The rewarded video prints its ad and pays 5000 coins, leaving the garage open and
        // usable.
        Assert.Contains("Ad shown: rewardedVideo", Printed("click GameController Monete5000Ads"));
        Assert.Equal("Coins: 5000", Coins);
        Assert.True(Shown("pannelloGarage") && GarageTakesInput);
        Assert.Contains("Ad shown: video", Printed("click GameController ShowAd"));

        // These clicks leave the button shown, print not paid and add no coins. The direct calls
        // below add 1000 coins with the coin sound.
        Assert.Contains("not paid", Printed("click GameController NoAdsComplete", "click GameController AcquistaCoin 1000"));
        Assert.True(Shown("BottoneNoAds"));
        Assert.Equal("Coins: 5000", Coins);

        Controller<GestoreAdsPurchase>().AcquistaCoin(1000);
        Assert.Equal("Coins: 6000", Coins);
        Assert.True(Object("audioMonete").GetComponent<AudioSource>().isPlaying);
        // Calling NoAdsComplete directly hides the button and stops ShowAd from showing an ad.
        // Both effects survive a relaunch.
        Controller<GestoreAdsPurchase>().NoAdsComplete();
        Assert.False(Shown("BottoneNoAds"));
        Assert.DoesNotContain("Ad shown", Printed("click GameController PannelloGarageApri false", "click GameController ShowAd"));
        Assert.True(Shown("pannelloGarage"));
        Start();
        Assert.False(Shown("BottoneNoAds"));
    }

    [Fact]
    public void PostingReportsTheLevelAndTheAchievementsItReached()
    {
        // postedText starts empty, reads Posted! after PostaScore, and clears again after five
        // seconds.
        Assert.Equal("", Text("postedText"));
        // Saves level 20 and relaunches so the garage reads it.
        PlayerPrefs.SetInt("livelloAttuale", 20);
        PlayerPrefs.Save();
        Start();
        Do("click GameController PostaScore");
        Assert.Equal("Posted!", Text("postedText"));
        string achievements = Printed("click GameController VisualizzaAchievements");
        // At level 20, LV2 reports 100 and LV5 to LV20 report steps 2 to 5, each line ending in a
        // newline. The leaderboard receives 20.
        Assert.Contains("ACHIEVEMENT_LV2_ID: 100", achievements);
        foreach ((int level, int steps) in new[] { (5, 2), (10, 3), (15, 4), (20, 5) })
            Assert.Contains($"ACHIEVEMENT_LV{level}_ID: {steps}\n", achievements);
        Assert.Contains("LEADERBOARD_ID: 20", Printed("click GameController VisualizzaLeaderboard"));
        Do("wait 5");
        Assert.Equal("", Text("postedText"));

        // At level 4, LV2 is reported but LV5 is not.
        PlayerPrefs.SetInt("livelloAttuale", 4);
        PlayerPrefs.Save();
        Start();
        achievements = Printed("click GameController PostaScore", "click GameController VisualizzaAchievements");
        Assert.Contains("ACHIEVEMENT_LV2_ID", achievements);
        Assert.DoesNotContain("ACHIEVEMENT_LV5_ID", achievements);
    }
}
