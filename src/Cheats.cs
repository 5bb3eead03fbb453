using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

//classe che gestisce i cheat del gioco

public class Cheats : MonoBehaviour
{
	private GestoreGioco gestoreGioco;
	
	public GameObject pannelloCheatMonete;
	public GameObject pannelloCheats;
	public Text livelloAttualeText;
	public Text prossimoObiettivoText;
	public List <Text> listaPrezziAutoText = new List <Text> ();
	public List <Text> listaPrezziStagioniText = new List <Text> ();

	private GestoreTerreni gestoreTerreni;
	private GestoreSfondi gestoreSfondi;
	
	//QUELLI DI BASE
	//sequenza di tasti dei cheat code
	private string[] cheatCodeMonete;
	private string[] cheatCodeGarage;
	private string[] cheatCodeNoAds;
	private string[] cheatCodeLevelComplete;
	private string[] cheatCodeAuto1;
	private string[] cheatCodeLevel0;
	private string[] cheatCodeResetSeasons;

	//e sono indici rappresentanti lo stato corrente della sequenza di tasti dei cheat code
	private int indexMonete;
	private int indexGarage;
	private int indexNoAds;
	private int indexLevelComplete;
	private int indexAuto1;
	private int indexLevel0;
	private int indexResetSeason;
	
	private GestoreUpgrade gestoreUpgrade;
	//se true riporta il gioco alla sola auto di base azzerando gli upgrade
	private bool nessunaAutoAcquistata;
	private bool nessunaStagioneAcquistata;
	private bool decidiQuanteMonete;
	private bool livelloGiocoBase;

	//cosi posso rimettere nella lista originale quando faccio reset sul cheat
	private List <string> listaPrezziAuto = new List <string> ();
	private List <string> listaPrezziStagioni = new List <string> ();

	//metodo chiamato quando il pannello auto GestoreShop viene acceso e spento
	//ci fornisce la corrispettiva variabile da accendere e spegnere per pannello cheat
	public void PannelloCheatsOn(bool apri) {
		if (pannelloCheats.activeInHierarchy != apri) {
			pannelloCheats.SetActive (apri);
		}
	}

	//metodo per settare un parametro per decidere prima quanti soldi mettergli
	//invocato da gestore cheat button per mettere o false
	public void LivelloGiocoBase(bool livelloBase) {
		livelloGiocoBase = livelloBase;
	}

	//metodo per settare un parametro per decidere prima quanti soldi mettergli
	//invocato da gestore cheat button per mettere o false
	public void NessunaAutoAcquistata(bool soloAutoDefault) {
		nessunaAutoAcquistata = soloAutoDefault;
	}

	//metodo per settare un parametro per decidere prima quanti soldi mettergli
	//invocato da gestore cheat button per mettere o false
	public void NessunaStagioneAcquistata(bool soloStagioneDefault) {
		nessunaStagioneAcquistata = soloStagioneDefault;
	}
	
	//metodo per settare un parametro per decidere prima quanti soldi mettergli
	//invocato da gestore cheat button per mettere o false
	public void DecidiQuanteMonete(bool quanteMonete) {
		decidiQuanteMonete = quanteMonete;
	}

	//metodo che viene chiamato dal cheat button per assegnare le monete
	//dove andiamo a ricavare la stringa scritta dall'utente e la analizziamo in int per trasformarla in moneta
	public void SalvaMonete(string money){
		// Text that is not an integer leaves the coins unset and the panel open.
		int monete;
		if (!int.TryParse(money, out monete)) return;
		Debug.Log ("monete"+monete);
		//chiamiamo il metodo per cambiare i soldi in gestoreGioco
		gestoreGioco.ImpostaNumeroMoneteSoloXCheat(monete);
		//e chiudiamo il pannello delle monete
		if (pannelloCheatMonete.activeInHierarchy) {
			pannelloCheatMonete.SetActive (false);
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		// Must run before any reset, since the reset loops write these saved strings back into the
		// Text list.
		for (int i = 0; i < listaPrezziAutoText.Count; i++) {
			listaPrezziAuto.Add (listaPrezziAutoText [i].text);
		}

		for (int i = 0; i < listaPrezziStagioniText.Count; i++) {
			listaPrezziStagioni.Add (listaPrezziStagioniText [i].text);
		}
		
		if (pannelloCheatMonete.activeInHierarchy) {
			pannelloCheatMonete.SetActive (false);
		}
		
		// Each entry is one key name that Input.GetKeyDown takes. A sequence is only matched when
		// its keys are pressed one after another.
		cheatCodeMonete = new string[]{"m","o","n","e","y"};
		cheatCodeGarage = new string[]{"g","a","r","a","g","e"};
		cheatCodeNoAds = new string[]{"n","o","a","d","s"};
		cheatCodeLevelComplete = new string[]{"l","e","v","e","l","c"};
		cheatCodeAuto1 = new string[]{"a","u","t","o","1"};
		cheatCodeLevel0 = new string[]{"l","e","v","e","l","0"};
		cheatCodeResetSeasons = new string[]{"r","e","s","e","t","s"};
		
		//istanza confrontata nel garage che ha già il suo oggetto in memoria
		gestoreGioco = GameObject.FindGameObjectWithTag("GameController").GetComponent<GestoreGioco>();
		gestoreUpgrade = GameObject.FindGameObjectWithTag("GameController").GetComponent<GestoreUpgrade>();

		gestoreTerreni = FindObjectOfType<GestoreTerreni>();
		gestoreSfondi = FindObjectOfType <GestoreSfondi>();
	}
	
	// Update is called once per frame
	void Update () {

		//OGNI FRAME CONTROLLA PRIMA DI TUTTO L'INPUT DI UN TASTO E IN BASE A CIO CONFRONTA I VARI
		//ARRAY DI CHEAT CODE CON GLI INDICI DELLO STATO AVANZAMENTO PRESSIONE TASTI CHEAT
		if (Input.anyKeyDown) {
		
			// Any other key resets the progress. Each index stays below its array length, because
			// the checks below reset it to 0 when it reaches the length.
			if(Input.GetKeyDown(cheatCodeMonete[indexMonete]))
				indexMonete++;
			else
				indexMonete = 0;
			
			if(Input.GetKeyDown(cheatCodeGarage[indexGarage]))
				indexGarage++;
			else
				indexGarage = 0;

			if(Input.GetKeyDown(cheatCodeNoAds[indexNoAds]))
				indexNoAds++;
			else
				indexNoAds = 0;

			if(Input.GetKeyDown(cheatCodeLevelComplete[indexLevelComplete]))
				indexLevelComplete++;
			else
				indexLevelComplete = 0;

			if(Input.GetKeyDown(cheatCodeAuto1[indexAuto1]))
				indexAuto1++;
			else
				indexAuto1 = 0;

			if(Input.GetKeyDown(cheatCodeLevel0[indexLevel0]))
				indexLevel0++;
			else
				indexLevel0 = 0;
			
			if(Input.GetKeyDown(cheatCodeResetSeasons[indexResetSeason]))
				indexResetSeason++;
			else
				indexResetSeason = 0;
		}
		
		//SE L'INDICE DI NO ADS è LO STESSO DELLA LUNGHEZZA DELLA SUA VARIABILE ALLORA RIMETTIAMO
		//IL PARAMETRO NOADS CHE VIENE LETTO DAI VARI ELEMENTI DI SPEGNIMENTO DEGLI ADS
		if (indexNoAds == cheatCodeNoAds.Length) {
			// Writes 0 to the "noAds" key.
			PlayerPrefs.SetInt ("noAds", 0);
			PlayerPrefs.Save ();
			indexNoAds = 0;
		}

		//SE L'INDICE DI MONETE SI TROVA CON LA STESSA LUNGHEZZA DELL'ARRAY DI QUESTI SIGNIFICA CHE IL CHEAT SARA' IN GRADO DI DARCI
		//DELLE MONETE...
		if (indexMonete == cheatCodeMonete.Length || decidiQuanteMonete) {
			// The UI flag is cleared right away so the panel opens only once per request.
			decidiQuanteMonete = false;//resettiamo la variabile perchè cosi l'apertura del pannello cheat avviene ogni decidiquantemonete true

			//SE IL PANNELLO NON E' ATTIVO LO APRE
			if (!pannelloCheatMonete.activeInHierarchy) {
				pannelloCheatMonete.SetActive (true);
			}
			indexMonete = 0;
		}
		
		//SE L'INDICE DI GARAGE SI TROVA CON LA STESSA LUNGHEZZA DELL'ARRAY DI QUESTI ALLORA SIGNIFICA CHE IL CHEAT
		//PORTERA' L'UTENTE AL GARAGE
		if (indexGarage == cheatCodeGarage.Length) {
			//metodo chiamato da il bottone per il garage in gestore gioco
			gestoreGioco.Garage();
			indexGarage = 0;
		}

		//SE L'INDICE DI LEVELCOMPLETE SI TROVA CON LA STESSA LUNGHEZZA DELL'ARRAY DI QUESTI ALLORA SIGNIFICA CHE IL CHEAT
		//PORTERà IL LIVELLO AD ESSERE COMPLETATO
		if (indexLevelComplete == cheatCodeLevelComplete.Length) {
			Statici.livelloCompletato = true;//mettiamo la variabile statica livelloCompletato a true
			indexLevelComplete = 0;
		}
		
		//SE L'INDICE DI AUTO1 SI TROVA CON LA STESSA LUNGHEZZA DELL'ARRAY DI QUESTI ALLORA SIGNIFICA CHE IL CHEAT
		//RIPORTERA' IL GIOCO ALLA SOLA AUTO DI BASE AZZERANDO GLI UPGRADE
		if (indexAuto1 == cheatCodeAuto1.Length || nessunaAutoAcquistata) {
			nessunaAutoAcquistata = false;
			Statici.nomeCarScelta = "car1";
			//SAVING IN MEMORIA LA NOSTRA SCELTA DELLA PRIMA AUTO
			PlayerPrefs.SetString ("nomeCarScelta",Statici.nomeCarScelta);
			
			//cancelliamo l'oggetto con tag player, cioè cancelliamo la macchina precedente
			//cosi poi inizializziamo la nuova di base
			Destroy(GameObject.FindGameObjectWithTag("Player"));

			//POI ISTANZIAMO LA MACCHINA DI BASE DAL PREFAB NELLE RISORSE
			Instantiate (Resources.Load (Statici.nomeCarScelta, typeof(GameObject))
				as GameObject);
			
			gestoreGioco.nomeAutoSceltaText.text = "2CV";
			// Car numbers start at 1: car1 stays unlocked and all others are locked, and upgrades
			// and UCP are cleared for every car.
			for (int i = 1; i <= Statici.numeroAuto; i++) {
				if (i == 1) {
					PlayerPrefs.SetInt ("car" + i.ToString () + "On", 1);
				} else {
					PlayerPrefs.SetInt ("car" + i.ToString () + "On", 0);
				}

				PlayerPrefs.SetInt ("livello" + TipoUpgrade.tires + "car" + i.ToString (), 0);
				PlayerPrefs.SetInt ("livello" + TipoUpgrade.motor + "car" + i.ToString (), 0);
				PlayerPrefs.SetInt ("livello" + TipoUpgrade.suspensions + "car" + i.ToString (), 0);
				PlayerPrefs.SetInt ("livello" + TipoUpgrade.fuel + "car" + i.ToString (), 0);
				PlayerPrefs.SetInt ("UCPcar" + i.ToString (), 0);
				PlayerPrefs.Save ();
				//qui ritorniamo tutto a 0 non l'ho messo in una riga comoda per migliorare la leggibilità del codice
				//richiamiamo il metodo di recupero UCPAutoScelta per sincronizzare gestore UpGrade
				//con la nuova auto prendendo le variabili statiche (che hanno tutte le auto per scelta) e settarci
				//i parametri delle variabili relative ai valori di upgrade, ai prezzi e alle etichette a video di quel livello
				gestoreUpgrade.RecuperaUCPAutoScelta ();

				//ecco il metodo di aggiornamento delle auto da chiamare ad ogni cambio auto, tutti e 4 i metodi chiamerà così da aggiornra tutto
				//parametri e scritte a video
				gestoreUpgrade.VisualizzaTuttiILivelliUpGrade ();
			}
			PlayerPrefs.Save ();

			for (int i = 0; i < listaPrezziAuto.Count; i++) {
				listaPrezziAutoText [i].text = listaPrezziAuto [i];
			}

			indexAuto1 = 0;
		}

		//SE L'INDICE DI RESETSEASON SI TROVA CON LA STESSA LUNGHEZZA DELL'ARRAY DI QUESTI ALLORA SIGNIFICA CHE IL CHEAT
		//RIPORTERA' LE STAGIONI IN MEMORIA A WINTER(LA BASE)
		if (indexResetSeason == cheatCodeResetSeasons.Length || nessunaStagioneAcquistata) {
			nessunaStagioneAcquistata = false;
			Statici.nomeStagione = "Winter";
			gestoreGioco.nomeScenarioSceltoText.text = Statici.nomeStagione;

			//INIZIALIZIAMO LA STAGIONE INVERNALE IN PLAYER PREFS...
			PlayerPrefs.SetInt ("WinterOn",1);
			PlayerPrefs.SetInt ("SpringOn",0);
			PlayerPrefs.SetInt ("AutumnOn",0);
			PlayerPrefs.SetInt ("SummerOn",0);
			// Saves an empty scenario name while the in-memory season is "Winter".
			PlayerPrefs.SetString ("nomeScenario",string.Empty);
			PlayerPrefs.Save ();

			gestoreTerreni.CambiaTerreni ();
			gestoreSfondi.CambiaSfondo ();
			
			for (int i = 0; i < listaPrezziStagioni.Count; i++) {
				listaPrezziStagioniText [i].text = listaPrezziStagioni [i];
			}

			indexResetSeason = 0;
		}

		//SE L'INDICE DI RESETLEVEL0 SI TROVA CON LA STESSA LUNGHEZZA DELL'ARRAY DI QUESTI ALLORA SIGNIFICA CHE IL CHEAT
		//RIPORTERA' IL GIOCO ALLA PROGRESSIONE BASE
		if (indexLevel0 == cheatCodeLevel0.Length || livelloGiocoBase) {
			livelloGiocoBase = false;
			Statici.livelloAttuale = 0;
			// Level 0 always pairs with a next goal of 200.
			Statici.prossimoObiettivo = 200;
			
			livelloAttualeText.text = "Level "+Statici.livelloAttuale;
			prossimoObiettivoText.text = "Next Step: "+Statici.prossimoObiettivo;
			PlayerPrefs.SetInt ("livelloAttuale",Statici.livelloAttuale);
			PlayerPrefs.SetInt ("prossimoObiettivo",Statici.prossimoObiettivo);
			PlayerPrefs.Save ();
			indexLevel0 = 0;
		}
	}
}
