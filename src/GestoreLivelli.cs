/*
 * Tracks level progress during a run. Each frame of play it measures how far the player is to the
 * right of the start marker, shows that distance, and ends the level once the distance passes the
 * saved goal. When a level is completed it shows a summary, pays a coin bonus through
 * GestoreGioco, raises the level and the goal, and saves both to PlayerPrefs. On game over it
 * shows the game-over panel instead. It reads the shared flags and counters in Statici and clears
 * them when a run ends. Start caches the player and start transforms that Update needs.
 */
using UnityEngine;
using UnityEngine.UI;

public class GestoreLivelli : MonoBehaviour {

	public Text infoLivelloText, livelloAttualeText, prossimoObiettivoText, monetePosseduteGameOverText;
    public GameObject pannelloGameOver, pannelloLivelloSuperato;
    /// <summary>
    /// The format strings put the unit before the number: 250.5 becomes "m250.50", and 1234.5,
    /// shown in kilometres, becomes "Km1.2345".
    /// </summary>
    const string chilometrimetri = "{0}{1:0.0000}", metri = "{0}{1:0.00}";
    public Text spazioPercorsoText;
    private Transform playerT, startT;
    GestoreAdsPurchase gestoreAdsPurchase;
    GestoreGioco gestoreGioco;

    private float spazioPercorso;
    public float SpazioPercorso
    {
        set
        {
            // Only larger values or zero are stored, so the shown distance never drops when the
            // player rolls back. Zero is the reset value used at start and at the end of a run.
            if (value > spazioPercorso || value == 0)
            {
                spazioPercorso = value;
                spazioPercorsoText.text = string.Format(spazioPercorso < 1000 ? metri : chilometrimetri, spazioPercorso < 1000 ? "m" : "Km", spazioPercorso < 1000 ? spazioPercorso : spazioPercorso / 1000f);
            }
        }
        get
        {
            return spazioPercorso;
        }
    }

    public void ChiudiPannelloGameOver()
    {
        pannelloGameOver.SetActive(false);
    }

    void Start () {
        // On a first launch the defaults give level 0 and a 200 m goal.
        Statici.livelloAttuale = PlayerPrefs.GetInt("livelloAttuale", 0);
        Statici.prossimoObiettivo = PlayerPrefs.GetInt("prossimoObiettivo", 200);
        Statici.livelloCompletato = false;
        livelloAttualeText.text = "Level: " + Statici.livelloAttuale.ToString();
        prossimoObiettivoText.text = "Next Step: " + Statici.prossimoObiettivo.ToString() + " m";

        gestoreAdsPurchase = FindObjectOfType<GestoreAdsPurchase>();
        pannelloLivelloSuperato.SetActive(false);
        pannelloGameOver.SetActive(false);
        gestoreGioco = FindObjectOfType<GestoreGioco>();
        SpazioPercorso = 0;
        playerT = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        startT = GameObject.FindGameObjectWithTag("start").GetComponent<Transform>();
    }
	
	void Update () {
        if (Statici.inGioco)
        {
            // A destroyed player object compares equal to null in Unity, so it is looked up again
            // by tag.
            if (playerT == null)
            {
                playerT = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
            }

            // While the player is left of the start marker, the distance stays unchanged.
            if (playerT.position.x > startT.position.x)
            {
                SpazioPercorso = playerT.position.x - startT.position.x;
            }

            if (SpazioPercorso > Statici.prossimoObiettivo)
            {
                Statici.livelloCompletato = true;
            }

            if (Statici.livelloCompletato)
            {
                Statici.inGioco = false;
                SpazioPercorso = 0;
                // The bonus is about 1% of the goal for each coin collected: a 200 m goal and 30
                // coins give about 60. The int cast drops any fraction.
                int bonus = (int)(Statici.prossimoObiettivo * 0.01f * Statici.moneteRaccolteNelLivello);
                pannelloLivelloSuperato.SetActive(true);
                // This text is built before the level and goal are raised. It reports the level
                // just completed and the goal reached, not the exact distance driven.
                infoLivelloText.text = "Level Completed: " + Statici.livelloAttuale.ToString()
                                       + "\nMeters done: " + Statici.prossimoObiettivo.ToString() + "m "
                                       + "\nCoins earned: " + Statici.moneteRaccolteNelLivello.ToString()
                                       + "\nBonus: " + bonus.ToString();
                
                Statici.livelloAttuale += 1;
                // Each level's goal is 200 m longer than the previous one.
                Statici.prossimoObiettivo += 200;
                livelloAttualeText.text = "Level: " + Statici.livelloAttuale.ToString();
                prossimoObiettivoText.text = "Next Step: " + Statici.prossimoObiettivo.ToString() + " m";
                PlayerPrefs.SetInt("livelloAttuale", Statici.livelloAttuale);
                PlayerPrefs.SetInt("prossimoObiettivo", Statici.prossimoObiettivo);
                gestoreGioco.AggiungiMonete(bonus);
                Statici.moneteRaccolteNelLivello = 0;
            }
            else if (Statici.gameOver)
            {
                // This branch runs only when the level was not also completed in the same frame.
                SpazioPercorso = 0;
                pannelloGameOver.SetActive(true);
                monetePosseduteGameOverText.text = "Coins earned: " + Statici.moneteRaccolteNelLivello.ToString();
                Statici.inGioco = false;
                Statici.moneteRaccolteNelLivello = 0;
            }
        }
        else if(Statici.partitaSospesa)
        {
            // A suspended run throws away its distance and coins, then clears the flag so this
            // runs only once.
            SpazioPercorso = 0;
            Statici.moneteRaccolteNelLivello = 0;
            Statici.partitaSospesa = false;
        }
	}

}
