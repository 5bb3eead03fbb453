/*
 * Holds static state shared across the game. This includes run flags, pedal and wheel flags, fuel
 * limits, the chosen car and season, level and goal counters, and upgrade levels and prices. The
 * helpers read the chosen car's upgrade levels from PlayerPrefs under "livello" + kind + car name
 * and set each price to (level + 1) * 5000. Start stores the component instance in me.
 */
using UnityEngine;
using UnityEngine.UI;


public class Statici : MonoBehaviour {
	public static int livelloAttuale;
    public static bool gameOver, inGioco, noMoney, noAds, sonoAlLimiteTerreno, livelloCompletato, partitaSospesa, limiteInRetromarcia;
    internal static bool torsioneSu, torsioneGiu;
    public static float quantitaInizialeMaxBenzinaNormale = 30, quantitaMaxBenzina = 30, quantitaMaxBenzinaSuper = 130;
    public static string nomeCarScelta = "car1", nomeStagione = "Winter";
    /// <summary>
    /// prossimoObiettivo starts at 200, the same default GestoreLivelli uses for the saved goal.
    /// </summary>
    public static int livelloGomme, livelloMotore, livelloSospensioni, livelloBenzina, prezzoGomme, prezzoMotore, prezzoSospensioni, prezzoBenzina, prezzoSingoloUpGrade, prossimoObiettivo = 200, numeroAuto = 14, moneteRaccolteNelLivello;
    static int livelloSingoloUpGrade;
    public static bool avanti, retro, ruotaFrontaleATerra, ruotaDietroATerra;
    static Statici me;
    public static Text prezzoAutoStagioneCheSiVuoleAcquistareText;

    public static int LivelloSingoloUpGrade
    {
        set
        {
            // Values outside 0..10 are clamped: 11 is stored as 10 and -1 as 0.
            livelloSingoloUpGrade = Mathf.Clamp(value, 0, 10);
        }
        get
        {
            return livelloSingoloUpGrade;
        }
    }

    // Use this for initialization
    void Start () {
        me = this;
	}

    /// <summary>
    /// Loads one kind's level for the chosen car, then copies that level and its price into
    /// LivelloSingoloUpGrade and prezzoSingoloUpGrade, which GestoreUpgrade reads.
    /// </summary>
    public static void RecuperaLivelloUpGrade(TipoUpgrade tipo)
    {
        switch (tipo)
        {
            case TipoUpgrade.tires:
                {
                    livelloGomme = PlayerPrefs.GetInt("livello" + tipo + nomeCarScelta, 0);
                    // The price grows with the level: level 0 costs 5000 and level 3 costs 20000.
                    prezzoGomme = (livelloGomme + 1) * 5000;
                    prezzoSingoloUpGrade = prezzoGomme;
                    LivelloSingoloUpGrade = livelloGomme;
                    break;
                }
            case TipoUpgrade.motor:
                {
                    livelloMotore = PlayerPrefs.GetInt("livello" + tipo + nomeCarScelta, 0);
                    prezzoMotore = (livelloMotore + 1) * 5000;
                    prezzoSingoloUpGrade = prezzoMotore;
                    LivelloSingoloUpGrade = livelloMotore;
                    break;
                }
            case TipoUpgrade.suspensions:
                {
                    livelloSospensioni = PlayerPrefs.GetInt("livello" + tipo + nomeCarScelta, 0);
                    prezzoSospensioni = (livelloSospensioni + 1) * 5000;
                    prezzoSingoloUpGrade = prezzoSospensioni;
                    LivelloSingoloUpGrade = livelloSospensioni;
                    break;
                }
            case TipoUpgrade.fuel:
                {
                    livelloBenzina = PlayerPrefs.GetInt("livello" + tipo + nomeCarScelta, 0);
                    prezzoBenzina = (livelloBenzina + 1) * 5000;
                    prezzoSingoloUpGrade = prezzoBenzina;
                    LivelloSingoloUpGrade = livelloBenzina;
                    break;
                }
            default:
                {
                    // An unlisted kind fills the tires fields, reading from the key of the kind
                    // that was passed in.
                    livelloGomme = PlayerPrefs.GetInt("livello" + tipo + nomeCarScelta, 0);
                    prezzoGomme = (livelloGomme + 1) * 5000;
                    prezzoSingoloUpGrade = prezzoGomme;
                    LivelloSingoloUpGrade = livelloGomme;
                    break;
                }
        }

    }

    /// <summary>
    /// Refreshes all four levels and prices without touching the single-upgrade fields.
    /// </summary>
    public static void RecuperaLivelloUpGrade()
    {
        livelloGomme = PlayerPrefs.GetInt("livello" + TipoUpgrade.tires + nomeCarScelta, 0);
        prezzoGomme = (livelloGomme + 1) * 5000;
        livelloMotore = PlayerPrefs.GetInt("livello" + TipoUpgrade.motor + nomeCarScelta, 0);
        prezzoMotore = (livelloMotore + 1) * 5000;
        livelloSospensioni = PlayerPrefs.GetInt("livello" + TipoUpgrade.suspensions + nomeCarScelta, 0);
        prezzoSospensioni = (livelloSospensioni + 1) * 5000;
        livelloBenzina = PlayerPrefs.GetInt("livello" + TipoUpgrade.fuel + nomeCarScelta, 0);
        prezzoBenzina = (livelloBenzina + 1) * 5000;
    }

    /// <summary>
    /// Funzione per calcolare DB 
    /// </summary>
    public static float CalcolaDB(float valoreNonInDecibel, float nuovoMin, float nuovoMax, float vecchioMin, float vecchioMax, float rangeNew, float rangeOld)
    {
        // Rescales linearly: with vecchioMin 0, rangeOld 1, nuovoMin -80 and rangeNew 80, an input
        // of 0.5 gives -40.
        return (((valoreNonInDecibel - vecchioMin) * rangeNew) / rangeOld) + nuovoMin;
    }
}
