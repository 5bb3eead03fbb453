using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Car driven by two motorised WheelJoint2D wheels sharing one JointMotor2D; stays Static until
/// Inizializza runs, so it cannot move in the garage.
/// </summary>
public class Car : MonoBehaviour
{
	public AudioMixerSnapshot bgmnormaleS;
	public AudioMixerSnapshot bgmGarageS;
	public AudioMixerSnapshot bgmmortoS;
	public WheelJoint2D ruotaDietro;
	public WheelJoint2D ruotaFrontale;
	public Transform centroDiMassa;
	public TipoCarburante tipoCarburante;
	
	private GestoreGioco gestoreGioco;
	private Rigidbody2D mioRB;
	/// <summary>
	/// JointMotor2D and JointSuspension2D are structs, so edits to these copies only reach the
	/// wheels when reassigned to ruotaDietro.motor/suspension and ruotaFrontale.motor/suspension.
	/// </summary>
	private JointMotor2D motore;
	private Transform startT;
	public float moltiplicatoreTorque = 4f;
	private float velocita;
	public float decelerazione = -100f;
	
	public float horsePower_CV = 9f;
	private const float COSTANTE_CONVERSIONE_CV = 735.4988f;
	public PhysicsMaterial2D materialeRuota;
	private JointSuspension2D sospensione;
	private CircleCollider2D circleColliderRuote;
	private float raggioRuota;
	private float omegaInRadSuSec;
	private float omegaInGradSuSec;
	private float gravita = 9.81f;
	private float velocitaAvantiKmSuH = 50f;
	private float velocitaAvantiInMalSec;
	private float velocitaRetroKmSuH = 20f;
	private float velocitaRetroInMalSec;
	private float horsePowerCVdelLivello;

	//tradurre da cavalli vapore a Newton/metro al secondo
	//convertiamo il potenza in CV a potenza in watt ed infine da watt a Newton/metro al secondo
	private float ConvertiDaCVaNmSuSec() {
		// With the default 9 CV and motor level 2: (9 + 20) * 735.4988 ≈ 21329, used directly as
		// maxMotorTorque.
		return (horsePowerCVdelLivello * COSTANTE_CONVERSIONE_CV);
	}

	/// <summary>
	/// Zeroes the motor speed on both wheels, then makes the body Static so it stops at once and
	/// ignores forces until Inizializza sets it Dynamic again.
	/// </summary>
	public void BloccaAuto () {
		motore.motorSpeed = 0;
		ruotaDietro.motor = motore;
		ruotaFrontale.motor = motore;
		mioRB.bodyType = RigidbodyType2D.Static;
	}

	public void MusicaGarage () {
		bgmGarageS.TransitionTo (1.5f);
	}

	//metodo chiamato al termine del fade in da nel gestore gioco
	public void Inizializza () {
		// Clears input flags left over from the previous run so the car does not start moving on
		// its own.
		Statici.avanti = false;
		Statici.retro = false;
		Statici.torsioneGiu = false;
		Statici.torsioneSu = false;
		mioRB.centerOfMass = centroDiMassa.localPosition;
		// Only the first CircleCollider2D among the children is read; its radius is used as the
		// radius of both wheels, and only that collider gets the tyre material.
		circleColliderRuote =  GetComponentInChildren<CircleCollider2D>();
		raggioRuota = circleColliderRuote.radius;
		bgmnormaleS.TransitionTo (1.5f);

		//GOMME
		switch (Statici.livelloGomme) {
		case 0: // Gomme al livello 0
			// materialeRuota is a shared asset, so these values change every collider that uses
			// it, not just this car.
			materialeRuota.friction = 0.2f; // attrito tra gomma e asfalto, più è alto e più le ruote sono agganciate
			materialeRuota.bounciness = 0.4f; //capacita di rimbalzo della gomma su asfalto
			break;
		case 1:
			materialeRuota.friction = 0.3f;
			materialeRuota.bounciness = 0.4f; 
			break;
		case 2:
			materialeRuota.friction = 0.4f;
			materialeRuota.bounciness = 0.4f; 
			break;
		case 3:
			materialeRuota.friction = 0.5f;
			materialeRuota.bounciness = 0.3f; 
			break;
		case 4:
			materialeRuota.friction = 0.6f;
			materialeRuota.bounciness = 0.3f; 
			break;
		case 5:
			materialeRuota.friction = 0.7f;
			materialeRuota.bounciness = 0.3f; 
			break;
		case 6:
			materialeRuota.friction = 0.8f;
			materialeRuota.bounciness = 0.3f; 
			break;
		case 7:
			materialeRuota.friction = 0.9f;
			materialeRuota.bounciness = 0.2f; 
			break;
		case 8:
			materialeRuota.friction = 1f;
			materialeRuota.bounciness = 0.2f; 
			break;
		case 9:
			materialeRuota.friction = 1f;
			materialeRuota.bounciness = 0.1f; 
			break;
		case 10:
			materialeRuota.friction = 1f;
			materialeRuota.bounciness = 0f; 
			break;
		// Levels outside 0..10 get the lowest grip with full bounce.
		default:
			
			materialeRuota.friction = 0.2f; //settato uguale a quella del caso 0
			materialeRuota.bounciness = 1f; 
			break;
		}
		circleColliderRuote.sharedMaterial = materialeRuota;

		//MOTORE
		//settiamo variabile che rappresenta il level di CV del motore:
		//ai CV di base sommiamo 10 CV per ogni livello di potenza
		horsePowerCVdelLivello = horsePower_CV + Statici.livelloMotore*10;
		// Must follow the horsePowerCVdelLivello assignment above, because ConvertiDaCVaNmSuSec
		// reads it.
		motore.maxMotorTorque = ConvertiDaCVaNmSuSec(); //impostiamo la torsione massima del motore dovuto ai nostri cv corrispettivi in un 
		//unita di misura che rappresenta il rapporto Newton/metri al secondo

		//SOSPENSIONI
		switch (Statici.livelloSospensioni) {
		case 0: // Sospensioni al livello 0
			sospensione.frequency = 50f; // sta a significare quanto le ruote rimbalzano per le asperità del terreno, piu valore e piu rimbalzano
			sospensione.dampingRatio = 0.2f; //gestisce torsioni imposte in curva. Più è basso e più le rotazioni sono impulsive
			break;
		case 1:
			sospensione.frequency = 60f;
			sospensione.dampingRatio = 0.3f; 
			break;
		case 2:
			sospensione.frequency = 70f;
			sospensione.dampingRatio = 0.4f; 
			break;
		case 3:
			sospensione.frequency = 80f;
			sospensione.dampingRatio = 0.5f; 
			break;
		case 4:
			sospensione.frequency = 90f;
			sospensione.dampingRatio = 0.6f; 
			break;
		case 5:
			sospensione.frequency = 100f;
			sospensione.dampingRatio = 0.7f; 
			break;
		case 6:
			sospensione.frequency = 110f;
			sospensione.dampingRatio = 0.7f; 
			break;
		case 7:
			sospensione.frequency = 120f;
			sospensione.dampingRatio = 0.7f; 
			break;
		case 8:
			sospensione.frequency = 130f;
			sospensione.dampingRatio = 0.7f; 
			break;
		case 9:
			sospensione.frequency = 140f;
			sospensione.dampingRatio = 0.7f; 
			break;
		case 10:
			sospensione.frequency = 150f;
			sospensione.dampingRatio = 0.7f; 
			break;
		// Out of range suspension levels leave sospensione at whatever it held before, which is
		// the struct default on a first run.
		default:
			break;
		}

		//CARBURANTE
		if (tipoCarburante == TipoCarburante.super) {
			// Each fuel level adds 10 units to the base capacity of the fuel type.
			Statici.quantitaMaxBenzina = Statici.quantitaMaxBenzinaSuper + Statici.livelloBenzina*10;
		} else {
			Statici.quantitaMaxBenzina = Statici.quantitaInizialeMaxBenzinaNormale + Statici.livelloBenzina*10;
		}
		// Must come after quantitaMaxBenzina is set, so the tank is filled to the new maximum.
		gestoreGioco.InizializzaBenzina ();

		//assegniamo le sospensioni
		ruotaDietro.suspension = sospensione;
		ruotaFrontale.suspension = sospensione;
		
		//settiamo la macchina nel posto di partenza giusto
		gameObject.transform.position = startT.position;
		gameObject.transform.rotation = startT.rotation;

		//nonchè settiamo il tipo di rigidbody
		mioRB.bodyType = RigidbodyType2D.Dynamic;

		//rendiamo le ruote alimentate dal motore
		ruotaDietro.useMotor = true;
		ruotaFrontale.useMotor = true;

		//e impostiamo le velocità a cui far viaggiare le macchine avanti e indietro in mal/sec
		velocitaAvantiInMalSec = velocitaAvantiKmSuH / 3.6f; //1km=1000m e 1h=3600s quindi per passare da km/h a m/s basta dividere per 3.6
		// The negative divisor makes reverse speed negative: 20 / -3.6 ≈ -5.56 m/s; 50 km/h
		// forward is ≈ 13.89 m/s.
		velocitaRetroInMalSec = velocitaRetroKmSuH / -3.6f;

		//SETUP MOTORE
		motore.motorSpeed = 0;
		ruotaDietro.motor = motore;
		ruotaFrontale.motor = motore;
	}
	
	private void OnTriggerEnter2D (Collider2D coll)
	{
		if (coll.CompareTag("pickUp")) {
			//andiamo a controllare cosa è stato raccolto e facciamo le dovute operazioni
			PickUp itemPickUp = coll.GetComponent<PickUp>();
			// Fuel pickups refill the tank to the maximum rather than adding a fixed amount.
			switch (itemPickUp.tipo)
			{
				case TipoPickUp.benzina:
					gestoreGioco.InizializzaBenzina();
					break;
					
				case TipoPickUp.moneta: //aggiungiamo denaro a seconda di quanto indica l'istanza nell'articolo monete particolari
					//suoniamo suono pickup
					AudioSource ac = gameObject.GetComponent<AudioSource>(); //audio source del oggetto carattere è gia settato
					if(!ac.isPlaying) {
						ac.Play();
					}
					int valoreMoneta = itemPickUp.valore; 
					Statici.moneteRaccolteNelLivello += valoreMoneta;
					gestoreGioco.AggiungiMonete(valoreMoneta);
					break;
					
				default:
					break;
			}
			// Every pickUp is deactivated after contact, including types with no effect.
			coll.gameObject.SetActive(false);
		}
	}
	
	// Use this for initialization
	private void Start ()
	{
		//mettiamo la musica che deriva dal garage
		MusicaGarage();
		//prendiamo l'oggetto con tag start che sarà il luogo in cui le macchine inizieranno a giocare
		startT = GameObject.FindGameObjectWithTag("start").transform;
		
		//prendo il rigidbody (per accellerare le ruote)
		mioRB = GetComponent<Rigidbody2D>();
		
		//inizializzo il rigidbody come static (il giocatore non viene avanti senza player input)
		mioRB.bodyType = RigidbodyType2D.Static;

		//creo l'istanza gestore gioco
		gestoreGioco = FindObjectOfType<GestoreGioco>();
	}
	
	/// <summary>
	/// Physics step: applies tilt torque and motor speed only while a run is active; on completion
	/// or game over it stops the car once and clears the flags so this branch does not repeat.
	/// </summary>
	void FixedUpdate ()
	{
		//se il gioco è in corso..
		if (Statici.inGioco && !Statici.livelloCompletato) {
			
			//GESTIONE DEL MOVIMENTO
			if(Statici.torsioneSu){
				//AddTorque aggiunge rotazione intorno ai propri assi: la direzione della velocità (0 o 1)
				//moltiplicata per il moltiplicatore di torque, a cui sommiamo 30, ruota la macchina in senso antiorario
				mioRB.AddTorque(mioRB.velocity.normalized.magnitude * moltiplicatoreTorque + 30f);
			}
			else if(Statici.torsioneGiu){
				//stessa formula cambiata di segno per ruotare la macchina in senso orario
				mioRB.AddTorque(-mioRB.velocity.normalized.magnitude * moltiplicatoreTorque - 30f);
			}
			
			if(Statici.avanti)
			{
				velocita = velocitaAvantiInMalSec;
			}
			else if(Statici.retro)
			{
				
				velocita = velocitaRetroInMalSec;
			}
			
			if(Statici.avanti || Statici.retro) //cioè se è premuto il tasto per andare avanti o indietro
			{
				//esprimiamo il velocità in rad/sec per avere poi lo stesso parametro per il motore che vuole tale espressione in rad
				//(infatti rad/sec = metri/sec / metri (dove velocita` è espressa in metri/sec, e raggioRuota la esprimo in metri)
				omegaInRadSuSec = velocita / raggioRuota;
				//esprimo la velocita in gradi/secondo che è quella che ci passa il motor per avanzare e non in radianti/secondo
				omegaInGradSuSec = omegaInRadSuSec * Mathf.Rad2Deg;
				
				//assegniamo il parametro al motore e in genere viene usata la velocità angolare affinchè avanzi correttamente in senso
				//avanti o in senso indietro
				motore.motorSpeed = omegaInGradSuSec;
				
				//e assegnamo il motore ruota dietro e ruota davanti
				ruotaDietro.motor = motore;
				ruotaFrontale.motor = motore;
				ruotaDietro.useMotor = ruotaFrontale.useMotor = true;
			}
			
			// The motor is switched off with no throttle or with both wheels off the ground, so
			// the car coasts; a pressed pedal switches it on again above.
			if((!Statici.retro && !Statici.avanti) || (!Statici.ruotaDietroATerra && !Statici.ruotaFrontaleATerra)) {
				if(ruotaDietro.useMotor) {
					ruotaDietro.useMotor = false;
				}
				if(ruotaFrontale.useMotor) {
					ruotaFrontale.useMotor = false;
				}
			}
			
		} else if (Statici.livelloCompletato || Statici.gameOver){ //se non è in corso e il livello è completato mettiamo la musica dello stop e blocchiamo movimento
			if (Statici.gameOver) {
				bgmmortoS.TransitionTo (1.5f);
			}

			// Clearing both flags before BloccaAuto stops this branch running again on the next
			// step.
			Statici.gameOver = false;
			Statici.livelloCompletato = false;
			BloccaAuto ();
			Statici.inGioco = false;

			//settiamo false tasti altrimenti poi rimane in memoria il valore true e 
			//quando riparte il giocatore rimane premuto il tasto con velocità
			Statici.avanti = false;
			Statici.retro = false;
			Statici.torsioneGiu = false;
			Statici.torsioneSu = false;
		}
	}
}
