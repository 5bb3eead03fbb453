/*
 * Drives the game scene through SceneTest's Do, Start and Printed helpers and checks the splash,
 * main menu, rating prompt, panels, pause, sound sliders, help topics and coin shop by their
 * visible objects, texts and PlayerPrefs. Start() relaunches the scene, so values saved to
 * PlayerPrefs beforehand must come back as restored state. Most tests need the 3-second splash to
 * have passed before menu buttons are clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class StartAndMenusTests : SceneTest
{
    [Fact]
    public void StartShowsTheSplashForThreeSecondsThenTheMenuAndRestoresTheSavedGame()
    {
        Assert.True(Shown("pannelloAperturaGioco"));
        // Waiting 2.9 and then 0.1 seconds pins the splash-to-menu switch to the 3-second mark:
        // the menu is still hidden just before it and shown right after.
        Do("wait 2.9");
        Assert.False(Shown("pannelloMainMenu"));
        Do("wait 0.1");
        Assert.False(Shown("pannelloAperturaGioco"));
        Assert.True(Shown("pannelloMainMenu") && Shown("pannelloMenuPrincipale"));

        PlayerPrefs.SetInt("MonetePossedute", 700);
        PlayerPrefs.SetFloat("volume_musica", 0.5f);
        PlayerPrefs.SetInt("noAds", 1);
        PlayerPrefs.SetString("nomeCarScelta", "car3");
        PlayerPrefs.SetString("car3DaVisualizzare", "Beetle");
        PlayerPrefs.SetString("nomeScenario", "Summer");
        PlayerPrefs.SetString("SummerDaVisualizzare", "Summer");
        PlayerPrefs.SetInt("livelloAttuale", 4);
        PlayerPrefs.SetInt("prossimoObiettivo", 1000);
        PlayerPrefs.Save();
        // Save must come before Start so the relaunched scene reads the new PlayerPrefs values
        // rather than defaults.
        Start();

        Assert.Equal("Coins: 700", Coins);
        // A music volume of 0.5 maps to -30 dB. The slider test's 0.75 → -5 and 0.2 → -60 fit the
        // same rule, dB = 100·v − 80.
        Assert.Equal(-30f, GameScene.Mixer.Values["Volume Musica"], 3);
        Assert.False(Shown("BottoneNoAds"));
        Assert.Equal("car3(Clone)", Player.name);
        Assert.Equal("Beetle", Text("nomeAutoSceltaText"));
        Assert.Equal("Summer", Text("nomeScenarioSceltoText"));
        Assert.Equal("Summer", Object("SfondoGioco").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal("Level: 4", Text("livelloAttualeText"));
        Assert.Equal("Next Step: 1000 m", Text("prossimoObiettivoText"));
    }

    [Fact]
    public void TheRatePanelOpensOnTheSixthAndEleventhStartUntilTheGameIsRated()
    {
        // The loop counter begins at 2 because the fixture's own launch counts as the first start,
        // so the panel must stay hidden through start 5 and appear on start 6.
        for (int start = 2; start <= 6; start++)
        {
            Assert.False(Shown("pannelloRate"));
            Start();
        }
        Assert.True(Shown("pannelloRate"));
        // Rating 2 closes the panel without stopping it from reopening five starts later, on start
        // 11.
        Do("click GameController Rate 2");
        Assert.False(Shown("pannelloRate"));
        for (int start = 7; start <= 11; start++)
            Start();
        Assert.True(Shown("pannelloRate"));

        // Printed captures the command's output, so rating 3 is checked by the absence of an
        // OpenURL call. After it, starts 12 to 16 no longer bring the panel back.
        string printed = Printed("click GameController Rate 3");
        Assert.DoesNotContain("OpenURL", printed);
        for (int start = 12; start <= 16; start++)
            Start();
        Assert.False(Shown("pannelloRate"));
    }

    [Fact]
    public void RateOneOpensTheStoreAndMarksTheGameRated()
    {
        // Rating 1 is the one choice asserted to open the store link, and it also sets the "rated"
        // key to 1.
        Assert.Contains("OpenURL market://details", Printed("click GameController Rate 1"));
        Assert.Equal(1, PlayerPrefs.GetInt("rated"));
    }

    [Fact]
    public void PanelsOpenAndCloseAndPauseStopsGameTime()
    {
        Do("wait 3", "click GameController PannelloCreditsOnOff true");
        Assert.True(Shown("pannelloCredits"));
        Do("click GameController PannelloCreditsOnOff false", "click GameController SwapAutoScenari");
        Assert.False(Shown("pannelloCredits"));
        Assert.True(Shown("venditaStagioniGO") && !Shown("venditaAutoGO"));
        Assert.Equal("Car", Text("bottoneSwapCarScenarioText"));
        Do("click GameController SwapAutoScenari");
        Assert.True(Shown("venditaAutoGO"));
        Assert.Equal("Seasons", Text("bottoneSwapCarScenarioText"));

        // While paused, timeScale is 0, so ten seconds of waiting use only one unit of fuel
        // (29/30). Four unpaused seconds then take it to 27/30.
        Do("click GameController Gioca", "click GameController PannelloPausaEsternoOnOff true", "wait 10");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("29/30", Text("benzinaText"));
        Do("click GameController PannelloPausaEsternoOnOff false", "wait 4");
        Assert.Equal("27/30", Text("benzinaText"));
        Assert.False(Commands.Run("click GameController Quit"));
    }

    [Fact]
    public void CoroutinesWaitWhileTheGameIsPaused()
    {
        // The splash's 3-second timer does not advance during the 5 paused seconds, so 3 more
        // unpaused seconds are needed to hide it.
        Do("click GameController PannelloPausaEsternoOnOff true", "wait 5");
        Assert.True(Shown("pannelloAperturaGioco"));
        Do("click GameController PannelloPausaEsternoOnOff false", "wait 3");
        Assert.False(Shown("pannelloAperturaGioco"));
    }

    [Fact]
    public void SoundSlidersSetTheMixerInDecibelsAndAreKept()
    {
        Do("slide sliderMusicaBGM 0.75", "click GameController ImpostaVolumeMusica",
           "slide sliderMusicaSFX 0.2", "click GameController ImpostaVolumeEffetti");
        // Both slider values go through the same decibel mapping as music: 0.75 → -5 dB and 0.2 →
        // -60 dB.
        Assert.Equal(-5f, GameScene.Mixer.Values["Volume Musica"], 3);
        Assert.Equal(-60f, GameScene.Mixer.Values["Volume Effetti"], 3);
        Start();
        Assert.Equal("0.2", Object("sliderMusicaSFX").GetComponent<UnityEngine.UI.Slider>().value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        Assert.Equal(-60f, GameScene.Mixer.Values["Volume Effetti"], 3);
    }

    [Fact]
    public void EachHelpTopicShowsItsTextInPlaceOfTheButtons()
    {
        Assert.True(Shown("panelBottoniInfo") && !Shown("panelSpiegazioni"));
        // The number passed to BottoniInfo selects the topic text, and the text panel replaces the
        // button panel.
        Do("click GameController BottoniInfo 3");
        Assert.StartsWith("UPGRADES AND UCP", Text("spiegazioneText"));
        Assert.True(Shown("panelSpiegazioni") && !Shown("panelBottoniInfo"));
        Do("click GameController BottoniInfo 6");
        Assert.StartsWith("LEADERBOARD AND ACHIEVEMENTS", Text("spiegazioneText"));
        Do("click GameController BottoniInfo 9");
        Assert.StartsWith("AIM", Text("spiegazioneText"));
    }

    [Fact]
    public void SmallPartsButtonSoundDragThresholdAndCoinShopLock()
    {
        Assert.Equal(12, Object("EventSystem").GetComponent<EventSystem>().pixelDragThreshold);
        Do("click SuonoBottoni PlaySoundButton");
        Assert.True(Object("SuonoBottoni").GetComponent<AudioSource>().isPlaying);
        // Opening the coin shop after the insufficient-coins panel hides that panel and makes the
        // garage's canvas group non-interactable.
        Do("click GameController PannelloMoneteInsufficientiApri true", "click GameController PannelloCompraMoneteOnOff true");
        Assert.False(Object("canvasGroupPannelloGarage").GetComponent<CanvasGroup>().interactable);
        Assert.False(Shown("pannelloMoneteInsufficienti"));
    }
}
