/*
 * Runs the shop side of the garage. It lets the player pick and buy cars and seasons with in-game
 * coins, grants coins from purchases and from a rewarded video, records the no-ads purchase, and
 * shows a video ad every fifth game over. A pick takes two steps. The UI first stores a display
 * name; then ScegliCar or ScegliStagione either applies an owned item at once or opens the buy
 * panel and remembers the price and the kind of item. VenditaAutoStagioni later completes the sale
 * from that remembered state. Ownership, selection and display names live in PlayerPrefs and in
 * the shared Statici fields, while coins and panels go through GestoreGioco.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class GestoreAdsPurchase : MonoBehaviour
{
    /// <summary>
    /// Game ID passed to Advertisement.Initialize in Start; the IsReady and Show calls below work
    /// only after that initialization.
    /// </summary>
    private const string GAME_ANDROID_ID = "YOUR_UNITY_ADS_GAME_ID";
    public Text infoAutoVenditaText;
    public AudioSource audioMonete;
    public GestoreTerreni gestoreTerreni;
    public GestoreSfondi gestoreSfondi;

    private GestoreGioco gestoreGioco;
    private GestoreLivelli gestoreLivelli;
    private GestoreUpgrade gestoreUpgrade;

    /// <summary>
    /// Prices read from the shared price label when the buy panel opened. VenditaAutoStagioni
    /// charges these stored figures and does not read the label again.
    /// </summary>
    private int prezzoAutoScelta;
    private int prezzoStagioneScelta;

    /// <summary>
    /// Internal item names. They are PlayerPrefs key prefixes: name + "On" == 1 marks the item as
    /// owned, and name + "DaVisualizzare" holds its shown label. For cars, the name is also the
    /// Resources prefab that gets spawned.
    /// </summary>
    private string nomeAutoTemporanea;
    private string nomeStagioneTemporanea;

    /// <summary>
    /// Display names set by the two ScegliNome...DaVisualizzare handlers. They must be set before
    /// the matching ScegliCar or ScegliStagione call, which copies them into labels and
    /// PlayerPrefs.
    /// </summary>
    private string nomeDaVisualizzareAutoTemporanea;
    private string nomeDaVisualizzareStagioneTemporanea;

    /// <summary>
    /// Records whether the last pick was a car or a season, so VenditaAutoStagioni knows which set
    /// of fields to use.
    /// </summary>
    private TipoVenditaAutoStagioni tipoVenditaAutoStagioni;

    /// <summary>
    /// Adds coins through GestoreGioco, which clamps, shows and saves them. The sound is not
    /// restarted if it is already playing, so quick repeated grants give one continuous clip.
    /// </summary>
    public void AcquistaCoin(int coin)
    {
        gestoreGioco.AggiungiMonete(coin);
        if (!audioMonete.isPlaying) audioMonete.Play();
    }

    /// <summary>
    /// The garage is made non-interactive while the rewarded video plays; HandleShowResult then
    /// calls Garage, which makes it interactive again. If no video is ready, Garage is called at
    /// once, so the player always returns to a usable garage.
    /// </summary>
    public void Monete5000Ads()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {

            gestoreGioco.PannelloGarageInteragibile(false);
            ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            gestoreGioco.Garage();
        }
    }

    /// <summary>
    /// The flag is kept in Statici for this session and in PlayerPrefs for later ones, where
    /// GestoreGioco.Start reads it back. The static NoBottoneAds then hides the button through the
    /// GestoreGioco instance.
    /// </summary>
    public void NoAdsComplete()
    {
        Statici.noAds = true;
        PlayerPrefs.SetInt("noAds", 1);
        PlayerPrefs.Save();
        GestoreGioco.NoBottoneAds();
    }

    public void ScegliNomeStagioneDaVisualizzare(string nome)
    {
        nomeDaVisualizzareStagioneTemporanea = nome;
    }

    public void ScegliNomeCarDaVisualizzare(string nome)
    {
        nomeDaVisualizzareAutoTemporanea = nome;
    }

    public void ScegliStagione(string nome)
    {
        nomeStagioneTemporanea = nome;

        // Owned seasons are applied at once with no payment: the terrain and background switch,
        // and the display name is saved under the season's key.
        if (PlayerPrefs.GetInt(nomeStagioneTemporanea + "On", 0) == 1)
        {
            Statici.nomeStagione = nomeStagioneTemporanea;
            OperazioniComuniSceltaStagione();
            PlayerPrefs.SetString(Statici.nomeStagione + "DaVisualizzare", nomeDaVisualizzareStagioneTemporanea);
            PlayerPrefs.Save();
            gestoreGioco.nomeScenarioSceltoText.text = nomeDaVisualizzareStagioneTemporanea;
        }
        else
        {
            // The price label must either contain "Free" or hold a plain integer; any other text
            // makes int.Parse throw a FormatException before the panel opens. Example: a label of
            // "3000" sets the price to 3000.
            if (Statici.prezzoAutoStagioneCheSiVuoleAcquistareText.text.Contains("Free"))
                prezzoStagioneScelta = 0;
            else
                prezzoStagioneScelta = int.Parse(Statici.prezzoAutoStagioneCheSiVuoleAcquistareText.text);

            infoAutoVenditaText.text = $"The price of {nomeDaVisualizzareStagioneTemporanea} is {prezzoStagioneScelta} coins. \n " +
                                       "Would you like to buy it?";
            gestoreGioco.PannelloCompraAutoOnOff(true);
            gestoreGioco.PannelloGarageInteragibile(false);
        }
        // Set on both paths, so a later VenditaAutoStagioni works on the season even if the last
        // pick was an owned one.
        tipoVenditaAutoStagioni = TipoVenditaAutoStagioni.Stagioni;
    }

    public void ScegliCar(string nome)
    {
        nomeAutoTemporanea = nome;

        // Same flow as ScegliStagione, but the owned branch also respawns the car prefab and
        // reloads its UCP through GestoreUpgrade.
        if (PlayerPrefs.GetInt(nomeAutoTemporanea + "On", 0) == 1)
        {
            Statici.nomeCarScelta = nomeAutoTemporanea;
            OperazioniComuniSceltaAuto();

            PlayerPrefs.SetString(Statici.nomeCarScelta + "DaVisualizzare", nomeDaVisualizzareAutoTemporanea);
            PlayerPrefs.Save();
            gestoreGioco.nomeAutoSceltaText.text = nomeDaVisualizzareAutoTemporanea;
            gestoreUpgrade.RecuperaUCPAutoScelta();
        }
        else
        {
            if (Statici.prezzoAutoStagioneCheSiVuoleAcquistareText.text.Contains("Free"))
                prezzoAutoScelta = 0;
            else
                prezzoAutoScelta = int.Parse(Statici.prezzoAutoStagioneCheSiVuoleAcquistareText.text);

            infoAutoVenditaText.text = $"The price of {nomeDaVisualizzareAutoTemporanea} is {prezzoAutoScelta} coins. \n " +
                                       "Would you like to buy it?";
            gestoreGioco.PannelloCompraAutoOnOff(true);
            gestoreGioco.PannelloGarageInteragibile(false);
        }
        tipoVenditaAutoStagioni = TipoVenditaAutoStagioni.Auto;
    }

    /// <summary>
    /// Completes the sale chosen by the last ScegliCar or ScegliStagione. It does nothing if that
    /// item is already owned. An unowned item that is not the current selection is bought when the
    /// coins cover its stored price: it is selected, marked owned, labelled and paid for. With too
    /// few coins, the insufficient-coins panel opens instead.
    /// </summary>
    public void VenditaAutoStagioni()
    {
        if (tipoVenditaAutoStagioni == TipoVenditaAutoStagioni.Auto)
        {
            if (PlayerPrefs.GetInt(nomeAutoTemporanea + "On", 0) != 1)
            {
                // Example: with 2500 coins and a price of 3000 this test fails and the else-if
                // below runs. With 3000 coins it passes and the balance drops to 0.
                if (Statici.nomeCarScelta != nomeAutoTemporanea && gestoreGioco.MoneteAttuali() >= prezzoAutoScelta)
                {
                    Statici.nomeCarScelta = nomeAutoTemporanea;
                    OperazioniComuniSceltaAuto();
                    // These PlayerPrefs writes have no Save of their own. TogliMonete comes after
                    // them, and the coin setter's PlayerPrefs.Save stores them to disk along with
                    // the new balance.
                    PlayerPrefs.SetInt(nomeAutoTemporanea + "On", 1);
                    PlayerPrefs.SetString(Statici.nomeCarScelta + "DaVisualizzare", nomeDaVisualizzareAutoTemporanea);
                    gestoreGioco.TogliMonete(prezzoAutoScelta);
                    gestoreGioco.nomeAutoSceltaText.text = nomeDaVisualizzareAutoTemporanea;
                    // Clearing the shared price label means it no longer holds this item's price.
                    Statici.prezzoAutoStagioneCheSiVuoleAcquistareText.text = string.Empty;
                    gestoreUpgrade.RecuperaUCPAutoScelta();
                }
                else if (gestoreGioco.MoneteAttuali() < prezzoAutoScelta)
                {
                    gestoreGioco.PannelloMoneteInsufficientiApri(true);
                    // Statici.noMoney is also picked up by GestoreGioco.Update on the next frame,
                    // which makes the garage non-interactive and reopens the same panel.
                    Statici.noMoney = true;
                }
            }
        }
        else if (tipoVenditaAutoStagioni == TipoVenditaAutoStagioni.Stagioni)
        {
            if (PlayerPrefs.GetInt(nomeStagioneTemporanea + "On", 0) != 1)
            {
                if (Statici.nomeStagione != nomeStagioneTemporanea && gestoreGioco.MoneteAttuali() >= prezzoStagioneScelta)
                {
                    Statici.nomeStagione = nomeStagioneTemporanea;
                    OperazioniComuniSceltaStagione();
                    PlayerPrefs.SetInt(nomeStagioneTemporanea + "On", 1);
                    PlayerPrefs.SetString(Statici.nomeStagione + "DaVisualizzare", nomeDaVisualizzareStagioneTemporanea);
                    gestoreGioco.TogliMonete(prezzoStagioneScelta);
                    gestoreGioco.nomeScenarioSceltoText.text = nomeDaVisualizzareStagioneTemporanea;
                    Statici.prezzoAutoStagioneCheSiVuoleAcquistareText.text = string.Empty;
                }
                else if (gestoreGioco.MoneteAttuali() < prezzoStagioneScelta)
                {
                    gestoreGioco.PannelloMoneteInsufficientiApri(true);
                    Statici.noMoney = true;
                }
            }
        }
    }

    /// <summary>
    /// Whether the ad is skipped, not ready or shown, control always ends in Garage: either here or
    /// in HandleShowResult2 on every result.
    /// </summary>
    public void ShowAd()
    {
        if (!Statici.noAds)
        {
            if (Advertisement.IsReady())
            {
                ShowOptions options = new ShowOptions { resultCallback = HandleShowResult2 };
                Advertisement.Show("video", options);
            }
            else
            {
                gestoreGioco.Garage();
            }
        }
        else
        {
            gestoreGioco.Garage();
        }
    }

    /// <summary>
    /// Only a Finished result pays the 5000 coins; skipped and failed plays give nothing. Garage
    /// runs after the switch in every case.
    /// </summary>
    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                gestoreGioco.AggiungiMonete(5000);
                Debug.Log("5000 coin aggiunti.");
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad Skipped. No reward");
                break;
            case ShowResult.Failed:
                Debug.Log("Ad failed. No reward");
                break;
        }
        gestoreGioco.Garage();
    }

    /// <summary>
    /// Every branch, including default, returns to the garage; the result only changes the log
    /// line.
    /// </summary>
    void HandleShowResult2(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Ads completato.");
                gestoreGioco.Garage();
                break;
            case ShowResult.Skipped:
                Debug.Log("Ad Skipped.");
                gestoreGioco.Garage();
                break;
            case ShowResult.Failed:
                Debug.Log("Ad failed.");
                gestoreGioco.Garage();
                break;
            default:
                gestoreGioco.Garage();
                break;
        }
    }

    /// <summary>
    /// The counter defaults to 1 and is saved on every call. Trace: stored 1, 2, 3 and 4 are each
    /// bumped by one; the call that reads 5 shows the ad and stores 1 again. So the ad comes on
    /// every fifth game over, and ShowAd still skips it when no-ads was bought.
    /// </summary>
    public void AdsGameOver()
    {
        int contatoreGameOver = PlayerPrefs.GetInt("contatoreGameOver", 1);
        if (contatoreGameOver % 5 != 0)
        {
            contatoreGameOver++;
        }
        else
        {
            ShowAd();
            contatoreGameOver = 1;
        }
        PlayerPrefs.SetInt("contatoreGameOver", contatoreGameOver);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Swaps the player's car: the object tagged "Player" is destroyed and the prefab named by
    /// Statici.nomeCarScelta is spawned from Resources. Destroy takes effect at the end of the
    /// frame, so both objects exist until then. The chosen name is also stored under
    /// "nomeCarScelta", which GestoreGioco.Awake reads at the next launch.
    /// </summary>
    private void OperazioniComuniSceltaAuto()
    {
        gestoreUpgrade.VisualizzaTuttiILivelliUpGrade();
        Destroy(GameObject.FindGameObjectWithTag("Player"));
        Instantiate(Resources.Load(Statici.nomeCarScelta, typeof(GameObject)) as GameObject);
        PlayerPrefs.SetString("nomeCarScelta", Statici.nomeCarScelta);
    }

    private void OperazioniComuniSceltaStagione()
    {
        gestoreTerreni.CambiaTerreni();
        gestoreSfondi.CambiaSfondo();
    }

    /// <summary>
    /// All Awake calls run before any Start, so GestoreGioco.Awake has already loaded
    /// Statici.nomeCarScelta. When no display name is stored, the labels fall back to "2CV" and
    /// "Winter".
    /// </summary>
    void Start()
    {
        gestoreGioco = FindObjectOfType<GestoreGioco>();
        gestoreLivelli = FindObjectOfType<GestoreLivelli>();
        gestoreUpgrade = FindObjectOfType<GestoreUpgrade>();

        gestoreGioco.nomeAutoSceltaText.text = PlayerPrefs.GetString(Statici.nomeCarScelta + "DaVisualizzare", "2CV");
        gestoreGioco.nomeScenarioSceltoText.text = PlayerPrefs.GetString(Statici.nomeStagione + "DaVisualizzare", "Winter");

        Advertisement.Initialize(GAME_ANDROID_ID);
    }
}
