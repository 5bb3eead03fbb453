/*
 * Central game-state controller. It holds the coin balance and fuel, switches the UI panels,
 * drives the mixer volumes, and moves the game between garage and play. Coins are saved to
 * PlayerPrefs on every change and copied into three labels by a setter that reaches the instance
 * through the static me field; outside callers change them through AggiungiMonete, TogliMonete and
 * the cheat setter. Play state is shared through Statici flags: Gioca and Garage flip inGioco,
 * Update follows it to show the HUD and drain fuel, and the fuel setter raises gameOver when the
 * tank empties. Awake spawns the saved car before any Start runs.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class GestoreGioco : MonoBehaviour
{
    public AudioMixer mixer;

    public GameObject BottoneNoAds;
    public CanvasGroup canvasGroupPannelloGarage;
    public GameObject Hud;
    public Text monetePosseduteGarageText;
    public Text moneteText;
    public Text monetePossedutePurchaseText;
    public GameObject pannelloGarage;
    public GameObject pannelloLivelloSuperato;
    public GameObject pannelloMoneteInsufficienti;
    public GameObject pannelloCompaMonete;
    public GameObject pannelloCompraAuto;
    public GameObject pannelloMusica;
    public GameObject pannelloMainMenu;
    public GameObject pannelloMenuPrincipale;
    public GameObject pannelloCredits;
    public GameObject pannelloQuit;
    public GameObject pannelloAperturaGioco;
    public GameObject pannelloInfo;
    public GameObject pannelloPausaEsterno;
    public GameObject pannelloPausaInterno;
    public GameObject pannelloQuitDiPausa;
    public GameObject pannelloGarageDiPausa;
    public GameObject pannelloRate;

    public Slider sliderBenzina;
    public Text benzinaText;

    public Slider sliderMusicaBGM;
    public Slider sliderMusicaSFX;

    public AudioSource audioPagato;

    public Text bottoneSwapCarScenarioText;
    public GameObject venditaAutoGO;
    public GameObject venditaStagioniGO;
    public Text nomeScenarioSceltoText;
    public Text nomeAutoSceltaText;

    /// <summary>
    /// Static self-reference used by the coin setter and the static NoBottoneAds. It is assigned in
    /// Start, so both need Start to have run first.
    /// </summary>
    private static GestoreGioco me;
    /// <summary>
    /// Fetched by the Player tag only when Gioca runs, so it is null before the first play; Garage
    /// checks for that.
    /// </summary>
    private Car car;
    private GestoreTerreni gestoreTerreni;
    private int monetePossedute;

    /// <summary>
    /// Fuel burned per second, chosen each frame in Update from the driving state. The tank starts
    /// at 100.
    /// </summary>
    private float quantitaBenzinaDaTogliere = 1f;
    private float quantitaBenzinaPosseduta = 100f;
    private float volumeMusica;
    private float volumeEffetti;

    /// <summary>
    /// Endpoints for volume mapping: a slider value from 0 to 1 is passed with the target range of
    /// -80 to 20 to Statici.CalcolaDB. Start computes rangeNuovo (100) and rangeVecchio (1) from
    /// them.
    /// </summary>
    private float nuovoMinimo = -80f;
    private float vecchioMinimo = 0f;
    private float nuovoMassimo = 20;
    private float vecchioMassimo = 1;
    private float rangeVecchio;
    private float rangeNuovo;
    private Coroutine coroutine;

    /// <summary>
    /// The setter clamps negatives to 0, refreshes all three coin labels, and saves at once.
    /// Example: 100 coins minus 300 stores 0.
    /// </summary>
    private int MonetePossedute
    {
        get => monetePossedute;
        set
        {
            monetePossedute = value < 0 ? 0 : value;
            me.moneteText.text = "Coins: \n" + monetePossedute;
            me.monetePosseduteGarageText.text = "Coins: " + monetePossedute;
            me.monetePossedutePurchaseText.text = "Coins: " + monetePossedute;
            PlayerPrefs.SetInt("MonetePossedute", monetePossedute);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// The setter keeps the slider, the field and the "Volume Musica" mixer parameter in step. It
    /// relies on rangeNuovo and rangeVecchio, which Start fills before its first use.
    /// </summary>
    private float VolumeMusica
    {
        get => volumeMusica;
        set
        {
            sliderMusicaBGM.value = value;
            volumeMusica = value;
            mixer.SetFloat("Volume Musica", Statici.CalcolaDB(value, nuovoMinimo, nuovoMassimo, vecchioMinimo, vecchioMassimo, rangeNuovo, rangeVecchio));
        }
    }

    private float VolumeEffetti
    {
        get => volumeEffetti;
        set
        {
            sliderMusicaSFX.value = value;
            volumeEffetti = value;
            mixer.SetFloat("Volume Effetti", Statici.CalcolaDB(value, nuovoMinimo, nuovoMassimo, vecchioMinimo, vecchioMassimo, rangeNuovo, rangeVecchio));
        }
    }

    /// <summary>
    /// Called from the slider. Writing the slider's own value back is harmless, and the level is
    /// then saved so Start can restore it.
    /// </summary>
    public void ImpostaVolumeMusica()
    {
        VolumeMusica = sliderMusicaBGM.value;
        PlayerPrefs.SetFloat("volume_musica", VolumeMusica);
        PlayerPrefs.Save();
    }

    public void ImpostaVolumeEffetti()
    {
        VolumeEffetti = sliderMusicaSFX.value;
        PlayerPrefs.SetFloat("volume_effetti", VolumeEffetti);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Clamps to 0 through QuantitaMaxBenzina and updates the slider and the "current/max" label
    /// with the amount truncated to an int.
    /// </summary>
    private float QuantitaBenzinaPosseduta
    {
        get => quantitaBenzinaPosseduta;
        set
        {
            quantitaBenzinaPosseduta = Mathf.Clamp(value, 0, QuantitaMaxBenzina);
            sliderBenzina.value = quantitaBenzinaPosseduta;
            benzinaText.text = (int)quantitaBenzinaPosseduta + "/" + QuantitaMaxBenzina;
            // Game over is raised only during play, when the clamped amount is exactly 0, and only
            // if it isn't already set.
            if (Statici.inGioco)
                if (quantitaBenzinaPosseduta == 0 && !Statici.gameOver)
                    Statici.gameOver = true;
        }
    }

    /// <summary>
    /// The maximum lives in Statici, so every instance shares it. Setting it also resets the
    /// slider's bounds to 0 through max.
    /// </summary>
    public float QuantitaMaxBenzina
    {
        get => Statici.quantitaMaxBenzina;
        set
        {
            Statici.quantitaMaxBenzina = value;
            sliderBenzina.maxValue = Statici.quantitaMaxBenzina;
            sliderBenzina.minValue = 0;
        }
    }

    /// <summary>
    /// Only hides the button, never shows it again. It goes through me, so it must run after Start
    /// has assigned that field.
    /// </summary>
    public static void NoBottoneAds()
    {
        if (Statici.noAds)
            me.BottoneNoAds.SetActive(false);
    }

    public void AggiungiMonete(int moneteGuadagnate)
    {
        MonetePossedute += moneteGuadagnate;
    }

    /// <summary>
    /// Leaves play: inGioco is cleared, so Update hides the HUD. The garage opens, the level-passed
    /// panel closes, and the garage is made interactive again if an ad flow had disabled it. The
    /// car is stopped and switched to garage music only if one has been found.
    /// </summary>
    public void Garage()
    {
        Statici.inGioco = false;
        PannelloGarageApri(true);
        PannelloLivelloSuperatoApri(false);
        if (!canvasGroupPannelloGarage.interactable)
            PannelloGarageInteragibile(true);
        if (car != null)
        {
            car.BloccaAuto();
            car.MusicaGarage();
        }
    }

    /// <summary>
    /// Toggles between the car shop and the season shop; the button text names the tab it will
    /// switch to. If neither is active, nothing changes.
    /// </summary>
    public void SwapAutoScenari()
    {
        if (venditaAutoGO.activeInHierarchy)
        {
            venditaAutoGO.SetActive(false);
            venditaStagioniGO.SetActive(true);
            bottoneSwapCarScenarioText.text = "Car";
        }
        else if (venditaStagioniGO.activeInHierarchy)
        {
            venditaAutoGO.SetActive(true);
            venditaStagioniGO.SetActive(false);
            bottoneSwapCarScenarioText.text = "Seasons";
        }
    }

    /// <summary>
    /// Like the OnOff methods below, SetActive is called only when activeInHierarchy differs from
    /// the wanted state. activeInHierarchy is also false under an inactive parent, so there a false
    /// call does nothing and the panel's own active flag stays on.
    /// </summary>
    public void PannelloCompraMoneteOnOff(bool apri)
    {
        if (pannelloCompaMonete.activeInHierarchy == !apri)
            pannelloCompaMonete.SetActive(apri);
    }

    public void PannelloGarageDiPausaOnOff(bool apri)
    {
        if (pannelloGarageDiPausa.activeInHierarchy == !apri)
            pannelloGarageDiPausa.SetActive(apri);
    }

    /// <summary>
    /// Opening pauses the game with Time.timeScale 0 and closing sets it back to 1. Nothing changes
    /// when the panel is already in the wanted state.
    /// </summary>
    public void PannelloPausaEsternoOnOff(bool apri)
    {
        if (pannelloPausaEsterno.activeInHierarchy == !apri)
        {
            pannelloPausaEsterno.SetActive(apri);
            if (apri)
                Time.timeScale = 0;
            else
                Time.timeScale = 1;
        }
    }

    public void PannelloPausaInternoOnOff(bool apri)
    {
        if (pannelloPausaInterno.activeInHierarchy == !apri)
            pannelloPausaInterno.SetActive(apri);
        
    }

    public void PannelloCompraAutoOnOff(bool apri)
    {
        if (pannelloCompraAuto.activeInHierarchy == !apri)
            pannelloCompraAuto.SetActive(apri);
    }

    public void PannelloMusicaOnOff(bool apri)
    {
        if (pannelloMusica.activeInHierarchy == !apri)
            pannelloMusica.SetActive(apri);
    }

    public void PannelloMenuOnOff(bool apri)
    {
        if (pannelloMainMenu.activeInHierarchy == !apri)
            pannelloMainMenu.SetActive(apri);
    }

    public void PannelloMenuPrincipaleOnOff(bool apri)
    {
        if (pannelloMenuPrincipale.activeInHierarchy == !apri)
            pannelloMenuPrincipale.SetActive(apri);
    }

    public void PannelloCreditsOnOff(bool apri)
    {
        if (pannelloCredits.activeInHierarchy == !apri)
            pannelloCredits.SetActive(apri);
    }

    public void PannelloInfoOnOff(bool apri)
    {
        if (pannelloInfo.activeInHierarchy == !apri)
            pannelloInfo.SetActive(apri);
    }

    public void PannelloQuitOnOff(bool apri)
    {
        if (pannelloQuit.activeInHierarchy == !apri)
            pannelloQuit.SetActive(apri);
    }

    public void PannelloQuitDiPausaOnOff(bool apri)
    {
        if (pannelloQuitDiPausa.activeInHierarchy == !apri)
            pannelloQuitDiPausa.SetActive(apri);
    }

    private void PannelloRateOnOff(bool apri)
    {
        if (pannelloRate.activeInHierarchy == !apri)
            pannelloRate.SetActive(apri);
    }

    /// <summary>
    /// Starts FaiSparirePannelloApertura, which hides this panel after three seconds and opens the
    /// main menu.
    /// </summary>
    private void PannelloAperturaGiocoOnOff(bool apri)
    {
        if (pannelloAperturaGioco.activeInHierarchy == !apri)
            pannelloAperturaGioco.SetActive(apri);
        coroutine = StartCoroutine(FaiSparirePannelloApertura());
    }



    /// <summary>
    /// WaitForSeconds counts scaled time, so while Time.timeScale is 0 the three-second wait does
    /// not advance.
    /// </summary>
    private System.Collections.IEnumerator FaiSparirePannelloApertura()
    {
        yield return new WaitForSeconds(3);
        PannelloAperturaGiocoOnOff(false);
        PannelloMenuOnOff(true);
        PannelloMenuPrincipaleOnOff(true);
        StopCoroutine(coroutine);
    }

    /// <summary>
    /// 1 opens the store page and marks the game as rated. 2 only closes the prompt, so it comes
    /// back after five more launches. 3 marks it as rated without opening anything. Other values
    /// are ignored.
    /// </summary>
    public void Rate(int numero)
    {
        switch (numero)
        {
            case 1:
                Application.OpenURL("market://details?id=com.cybenia.ClimbHill4Seasons");
                PlayerPrefs.SetInt("rated", 1);
                PlayerPrefs.Save();
                PannelloRateOnOff(false);
                break;
            case 2:
                PannelloRateOnOff(false);
                break;
            case 3:
                PlayerPrefs.SetInt("rated", 1);
                PlayerPrefs.Save();
                PannelloRateOnOff(false);
                break;
            default:
                break;
        }
    }

    public void Quit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Enters play. Terrain and car are reset, and the level-complete flag is cleared, so Update
    /// starts draining fuel.
    /// </summary>
    public void Gioca()
    {
        Statici.inGioco = true;
        PannelloGarageApri(false);
        if (car == null)
        {
            // A Car destroyed by a car change compares equal to null under Unity's overloaded
            // equality, so the newly spawned car is fetched here.
            car = GameObject.FindGameObjectWithTag("Player").GetComponent<Car>();
        }
        gestoreTerreni.InizializzaStart();
        car.Inizializza();
        Statici.livelloCompletato = false;
    }

    /// <summary>
    /// Sets the balance outright rather than adding to it; the clamp and save in the setter still
    /// apply.
    /// </summary>
    public void ImpostaNumeroMoneteSoloXCheat(int monete)
    {
        MonetePossedute = monete;
    }

    /// <summary>
    /// The maximum is set first, so the slider's maxValue and the clamp in the fuel setter already
    /// use it when the tank is filled to that value.
    /// </summary>
    public void InizializzaBenzina()
    {
        QuantitaMaxBenzina = Statici.quantitaMaxBenzina;
        QuantitaBenzinaPosseduta = QuantitaMaxBenzina;
    }

    public int MoneteAttuali()
    {
        return MonetePossedute;
    }

    public void PannelloGarageApri(bool apri)
    {
        Statici.partitaSospesa = true;
        pannelloGarage.SetActive(apri);
    }

    public void PannelloGarageInteragibile(bool apri)
    {
        canvasGroupPannelloGarage.interactable = apri;
    }

    public void PannelloLivelloSuperatoApri(bool apri)
    {
        pannelloLivelloSuperato.SetActive(apri);
    }

    public void PannelloMoneteInsufficientiApri(bool apri)
    {
        pannelloMoneteInsufficienti.SetActive(apri);
    }

    /// <summary>
    /// Always plays the payment sound, even when the clamp leaves the balance at 0.
    /// </summary>
    public void TogliMonete(int moneteGuadagnate)
    {
        MonetePossedute -= moneteGuadagnate;
        audioPagato.Play();
    }

    /// <summary>
    /// Runs before any Start, so the saved car (or "car1" by default) is spawned and
    /// Statici.nomeCarScelta is set before other scripts read them.
    /// </summary>
    private void Awake()
    {
        Statici.nomeCarScelta = PlayerPrefs.GetString("nomeCarScelta", "car1");
        Instantiate(Resources.Load(Statici.nomeCarScelta, typeof(GameObject)) as GameObject);
    }

    void Start()
    {
        bottoneSwapCarScenarioText.text = "Seasons";
        venditaStagioniGO.SetActive(false);
        venditaAutoGO.SetActive(true);
        bottoneSwapCarScenarioText.text = "Seasons";
        nomeScenarioSceltoText.text = PlayerPrefs.GetString("nomeScenario", Stagioni.Winter.ToString());

        // The starting car and season are marked as owned, so the shops never ask for payment for
        // them.
        if (PlayerPrefs.GetInt(Statici.nomeCarScelta + "On", 0) != 1)
        {
            PlayerPrefs.SetInt(Statici.nomeCarScelta + "On", 1);
            PlayerPrefs.Save();
        }
        if (PlayerPrefs.GetInt(Statici.nomeStagione + "On", 0) != 1)
        {
            PlayerPrefs.SetInt(Statici.nomeStagione + "On", 1);
            PlayerPrefs.Save();
        }

        // Sets the initial panel layout: only the opening panel is visible, and the main menu
        // comes later from the coroutine.
        PannelloAperturaGiocoOnOff(true);
        PannelloMoneteInsufficientiApri(false);
        PannelloGarageApri(false);
        PannelloCreditsOnOff(false);
        PannelloInfoOnOff(false);
        PannelloMusicaOnOff(false);
        PannelloQuitOnOff(false);
        PannelloMenuOnOff(false);
        PannelloPausaEsternoOnOff(false);
        PannelloQuitDiPausaOnOff(false);
        PannelloPausaInternoOnOff(true);

        // The launch counter is read before it is incremented. Trace: the first launch reads 0 and
        // stores 1, and the sixth reads 5 and prompts. So an unrated player is asked on launches
        // 6, 11, 16 and so on.
        int esecuzioni = PlayerPrefs.GetInt("esecuzioni", 0);
        if (esecuzioni % 5 == 0 && esecuzioni != 0)
        {
            if (PlayerPrefs.GetInt("rated", 0) != 1)
                PannelloRateOnOff(true);
            else
                PannelloRateOnOff(false);
        }
        else
        {
            PannelloRateOnOff(false);
        }
        PlayerPrefs.SetInt("esecuzioni", esecuzioni += 1);
        PlayerPrefs.Save();

        // me must be set before the first write to MonetePossedute and before NoBottoneAds, since
        // both dereference it.
        me = this;
        Statici.noAds = PlayerPrefs.GetInt("noAds", 0) == 1 ? true : false;
        MonetePossedute = PlayerPrefs.GetInt("MonetePossedute", 0);
        NoBottoneAds();
        Hud.SetActive(false);
        gestoreTerreni = FindObjectOfType<GestoreTerreni>();

        // Computed before the two volume setters below, which pass these ranges to
        // Statici.CalcolaDB.
        rangeNuovo = nuovoMassimo - nuovoMinimo;
        rangeVecchio = vecchioMassimo - vecchioMinimo;

        VolumeMusica = PlayerPrefs.GetFloat("volume_musica", 0.75f);
        VolumeEffetti = PlayerPrefs.GetFloat("volume_effetti", 1f);
    }

    void Update()
    {
        // The HUD follows Statici.inGioco; SetActive is called only on a change.
        if (Statici.inGioco && !Hud.activeInHierarchy)
            Hud.SetActive(true);
        else if (!Statici.inGioco && Hud.activeInHierarchy)
            Hud.SetActive(false);

        // Handles the flag raised by VenditaAutoStagioni: it is cleared first so it acts once,
        // then the garage is locked and the insufficient-coins panel opens.
        if (Statici.noMoney)
        {
            Statici.noMoney = false;
            PannelloGarageInteragibile(false);
            PannelloMoneteInsufficientiApri(true);
        }

        if (Statici.inGioco)
        {
            if (!Statici.gameOver && !Statici.livelloCompletato)
            {
                // Burn rates per second: 1.5 forward, 1.2 reverse, 0.5 otherwise. Example: a full
                // tank of 100 at 1.5 per second lasts about 67 seconds.
                if (Statici.avanti)
                {
                    quantitaBenzinaDaTogliere = 1.5f;
                }
                else if (Statici.retro)
                {
                    quantitaBenzinaDaTogliere = 1.2f;
                }
                else
                {
                    quantitaBenzinaDaTogliere = 0.5f;
                }

                QuantitaBenzinaPosseduta -= (quantitaBenzinaDaTogliere * Time.deltaTime);
            }
        }
    }
}
