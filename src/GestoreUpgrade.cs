/*
 * Runs the garage upgrade panel for four upgrade kinds per car, each with a level from 0 to 10.
 * RecuperaUpGrade selects a kind and loads its level and price into Statici.
 * RecuperaVolontaDiAggiungereLivello writes the question text and sets the voglioAggiungere and
 * possoAggiungere flags. AggiungiLivelloUpGrade then acts on those flags: it raises the level by
 * spending UCP, or coins if the UCP is not enough, or it opens the insufficient-coins panel; a
 * reduce refunds UCP. The three calls must come in that order, and the UCP balance is saved per
 * car on every change.
 */
using UnityEngine;
using UnityEngine.UI;


public class GestoreUpgrade : MonoBehaviour {

    public GameObject pannelloUpGrade;
    public Text descrizionePannelloUpgradeText, gommeText, motoreText, sospensioniText, quattroXquattroText, upgradeCreditsPointsText;
    public AudioSource suonoUCPUsato;
    TipoUpgrade tipoUpgrade;
    GestoreGioco gestoreGioco;
    int prezzo;
    bool possoAggiungere, voglioAggiungere;

    private int upgradeCreditsPoints;
    public int UpgradeCreditsPoints
    {
        set
        {
            // Every assignment, including += and -=, updates the label and saves the points under
            // "UCP" plus the chosen car name.
            upgradeCreditsPoints = value;
            upgradeCreditsPointsText.text = "UCP : " + value;
            PlayerPrefs.SetInt("UCP" + Statici.nomeCarScelta, value);
            PlayerPrefs.Save();
        }
        get
        {
            return upgradeCreditsPoints;
        }
    }

    public void RecuperaUCPAutoScelta()
    {
        // Reloads the points for the car currently named in Statici.nomeCarScelta.
        UpgradeCreditsPoints = PlayerPrefs.GetInt("UCP" + Statici.nomeCarScelta, 0);
    }

    void Start () {
        PannelloUpgradeOnOff(false);
        VisualizzaTuttiILivelliUpGrade();
        gestoreGioco = FindObjectOfType<GestoreGioco>();
        UpgradeCreditsPoints = PlayerPrefs.GetInt("UCP" + Statici.nomeCarScelta, 0);
        
    }

    public void VisualizzaTuttiILivelliUpGrade()
    {
        // Reloads all four levels for the chosen car from PlayerPrefs, then shows each one out of
        // 10.
        Statici.RecuperaLivelloUpGrade();
        gommeText.text = "Tires \n" + Statici.livelloGomme + " /10";
        motoreText.text = "Motor \n" + Statici.livelloMotore + " /10";
        sospensioniText.text = "Suspensions \n" + Statici.livelloSospensioni + " /10";
        quattroXquattroText.text = "Fuel \n" + Statici.livelloBenzina + " /10";
    }

    public void PannelloUpgradeOnOff(bool apri)
    {
        // SetActive is called only when the state actually changes.
        if(pannelloUpGrade.activeInHierarchy != apri)
        {
            pannelloUpGrade.SetActive(apri);
        }
    }

    public void RecuperaUpGrade(int tipo)
    {
        // Indices 0 to 3 select tires, motor, suspensions or fuel. Any other index falls back to
        // tires.
        switch (tipo)
        {
            case 0:
                {
                    tipoUpgrade = TipoUpgrade.tires;
                    break;
                }
            case 1:
                {
                    tipoUpgrade = TipoUpgrade.motor;
                    break;
                }
            case 2:
                {
                    tipoUpgrade = TipoUpgrade.suspensions;
                    break;
                }
            case 3:
                {
                    tipoUpgrade = TipoUpgrade.fuel;
                    break;
                }
            default:
                {
                    tipoUpgrade = TipoUpgrade.tires;
                    break;
                }
        }
        // Loads the chosen kind's level and price into Statici for the two methods below.
        Statici.RecuperaLivelloUpGrade(tipoUpgrade);
    }

    public void RecuperaVolontaDiAggiungereLivello(bool aggiungi)
    {
        // This local starts as the current level. Further down it is raised to the next level,
        // which is also the cost in UCP.
        int upgradeCreditsPointsTemporaney = Statici.LivelloSingoloUpGrade;
        possoAggiungere = false;
        // A reduce request with a level above 0 is treated as a plain reduce.
        if (!aggiungi && upgradeCreditsPointsTemporaney > 0)
        {            
            descrizionePannelloUpgradeText.text = tipoUpgrade + " current level is " + Statici.LivelloSingoloUpGrade + ". \n Would you like to reduce the level?";
            voglioAggiungere = false;
        }
        else if (!aggiungi && Statici.LivelloSingoloUpGrade == 0)
        {
            // The next level costs level + 1 UCP: going up from level 0 costs 1, and from level 4
            // it costs 5.
            if (UpgradeCreditsPoints >= (upgradeCreditsPointsTemporaney += 1))
            {
                descrizionePannelloUpgradeText.text = tipoUpgrade + " current level is " + Statici.LivelloSingoloUpGrade + ". \n This is the lower level, so isn't possible to reduce further the level. \n Would you like to increase the level and use  " + upgradeCreditsPointsTemporaney + " UCP?";
                voglioAggiungere = true;
            }
            else if (gestoreGioco.MoneteAttuali() >= Statici.prezzoSingoloUpGrade)
            {
                descrizionePannelloUpgradeText.text = tipoUpgrade + " current level is " + Statici.LivelloSingoloUpGrade + ". \n This is the lower level, so isn't possible to reduce further the level. \n Would you like to increase the level at the price of " + Statici.prezzoSingoloUpGrade + " coins?";
                possoAggiungere = true;
                voglioAggiungere = true;
            }
            else if (gestoreGioco.MoneteAttuali() < Statici.prezzoSingoloUpGrade)
            {
                descrizionePannelloUpgradeText.text = tipoUpgrade + " current level is " + Statici.LivelloSingoloUpGrade + ". \n This is the lower level, so isn't possible to reduce further the level. \n Would you like to increase the level at the price of " + Statici.prezzoSingoloUpGrade + " coins?";
                voglioAggiungere = true;
            }
        }
        else if (aggiungi && upgradeCreditsPointsTemporaney < 10)
        {            
            if (UpgradeCreditsPoints >= (upgradeCreditsPointsTemporaney += 1))
            {
                descrizionePannelloUpgradeText.text = tipoUpgrade + " current level is " + Statici.LivelloSingoloUpGrade + ". \n Would you like to increase the level and use  " + upgradeCreditsPointsTemporaney + " UCP?";
                voglioAggiungere = true;
            }
            else if (gestoreGioco.MoneteAttuali() >= Statici.prezzoSingoloUpGrade)
            {
                descrizionePannelloUpgradeText.text = tipoUpgrade + " current level is " + Statici.LivelloSingoloUpGrade + ". \n Would you like to increase the level at the price of " + Statici.prezzoSingoloUpGrade + "?";
                possoAggiungere = true;
                voglioAggiungere = true;
            }
            else if (gestoreGioco.MoneteAttuali() < Statici.prezzoSingoloUpGrade)
            {
                descrizionePannelloUpgradeText.text = tipoUpgrade + " current level is " + Statici.LivelloSingoloUpGrade + ". \n Would you like to increase the level at the price of " + Statici.prezzoSingoloUpGrade + "?";
                voglioAggiungere = true;
            }
        }
        else if(aggiungi && upgradeCreditsPointsTemporaney == 10)
        {
            descrizionePannelloUpgradeText.text = tipoUpgrade + " current level is " + Statici.LivelloSingoloUpGrade + ". \n This is the higher level, so isn't possible to increase further the level. \n Would you like to reduce the level?";
            voglioAggiungere = false;
        }
        
        upgradeCreditsPointsTemporaney = 0;
    }

    public void AggiungiLivelloUpGrade()
    {
        int upgradeCreditsPointsTemporaney = Statici.LivelloSingoloUpGrade;
        if (voglioAggiungere )
        {
            // Points are checked again at confirmation, so UCP is used before coins whenever both
            // would suffice.
            if(UpgradeCreditsPoints >= (upgradeCreditsPointsTemporaney += 1))
            {
                Statici.LivelloSingoloUpGrade++;
                // The cost is the new level, taken from the points: level 2 with 5 UCP becomes
                // level 3 with 2 UCP left.
                UpgradeCreditsPoints -= Statici.LivelloSingoloUpGrade;
                suonoUCPUsato.Play();
                PlayerPrefs.SetInt("livello" + tipoUpgrade + Statici.nomeCarScelta, Statici.LivelloSingoloUpGrade);
                PlayerPrefs.Save();
                VisualizzaTuttiILivelliUpGrade();
                gestoreGioco.PannelloGarageInteragibile(true);
            }
            else if (possoAggiungere)
            {
                if (Statici.LivelloSingoloUpGrade < 10)
                {
                    // The price is (level + 1) * 5000, as loaded by RecuperaUpGrade.
                    gestoreGioco.TogliMonete(Statici.prezzoSingoloUpGrade);
                    Statici.LivelloSingoloUpGrade++;
                    PlayerPrefs.SetInt("livello" + tipoUpgrade + Statici.nomeCarScelta, Statici.LivelloSingoloUpGrade);
                    PlayerPrefs.Save();
                    VisualizzaTuttiILivelliUpGrade();
                    gestoreGioco.PannelloGarageInteragibile(true);
                }
            }
            else
            {
                // Neither points nor coins are enough, so the garage is made non-interactive while
                // the insufficient-coins panel is shown.
                gestoreGioco.PannelloGarageInteragibile(false);
                gestoreGioco.PannelloMoneteInsufficientiApri(true);
            }
        }
        else if (!voglioAggiungere && Statici.LivelloSingoloUpGrade > 0)
        {
            // The refund equals the level before the reduce, mirroring the purchase: level 3
            // refunds 3 UCP and drops to 2.
            UpgradeCreditsPoints += Statici.LivelloSingoloUpGrade;
            Statici.LivelloSingoloUpGrade--;
            PlayerPrefs.SetInt("livello" + tipoUpgrade + Statici.nomeCarScelta, Statici.LivelloSingoloUpGrade);
            PlayerPrefs.Save();
            VisualizzaTuttiILivelliUpGrade();
            gestoreGioco.PannelloGarageInteragibile(true);
        }
        // The flags are reset, so each confirmation needs a fresh
        // RecuperaVolontaDiAggiungereLivello call first.
        voglioAggiungere = false;
        possoAggiungere = false;
        upgradeCreditsPointsTemporaney = 0;
    }

	void Update () {
	
	}
}
