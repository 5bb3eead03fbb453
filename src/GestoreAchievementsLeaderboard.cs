using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Google Play Games sign-in, achievement and leaderboard posting of the current level.
/// </summary>
public class GestoreAchievementsLeaderboard : MonoBehaviour {

	public Text postedText;
	private bool autenticazioneRiuscita;
	
	//Achievements
	//codici dei traguardi scaricati dalla console di sviluppatore di google play
	private const string codiceAchLv2 = "ACHIEVEMENT_LV2_ID";
	private const string codiceAchLv5 = "ACHIEVEMENT_LV5_ID";
	private const string codiceAchLv10 = "ACHIEVEMENT_LV10_ID";
	private const string codiceAchLv15 = "ACHIEVEMENT_LV15_ID";
	private const string codiceAchLv20 = "ACHIEVEMENT_LV20_ID";
	
	//Leaderboard
	private const string codiceLeaderboard = "LEADERBOARD_ID"; //ottenuto dalla console di play store developers

	// Use this for initialization
	private void Awake() {
		//Attiva nel dettaglio le funzioni di log del plugin google games
		PlayGamesPlatform.DebugLogEnabled = true;
		//Attiva google play games
		PlayGamesPlatform.Activate();
	}
	
	// Use this for initialization
	private void Start () {
		VerificaAutenticazioneSuGoogle();
	}
	
	private void VerificaAutenticazioneSuGoogle(){
		// The result arrives in this callback, so the sign-in message is chosen there.
		Social.localUser.Authenticate((bool success) => {
			autenticazioneRiuscita = success;
		
			if (autenticazioneRiuscita) {
				postedText.text = string.Empty;
			} else {
				postedText.text = "sign in on Google to watch and to post scores";
				StartCoroutine (ResettaTextPosted ());
			}
		});
	}
	
	public void PostaScore(){
		if(autenticazioneRiuscita){//se ha dato il via alla prima autenticazione
			//se il livello ha raggiunto almeno il 2 allora riceverà l'achievement
			if(Statici.livelloAttuale >= 2){
				Social.ReportProgress(codiceAchLv2, 100.0, (bool success) => {});
			}
			
			if(Statici.livelloAttuale >= 5){
				// Achievements from level 5 up are incremental, so each post adds more steps.
				PlayGamesPlatform.Instance.IncrementAchievement (
					codiceAchLv5, 2, (bool success) => {
					});
			}

			if(Statici.livelloAttuale >= 10){
				PlayGamesPlatform.Instance.IncrementAchievement (
					codiceAchLv10, 3, (bool success) => {
					});
			}

			if(Statici.livelloAttuale >= 15){
				PlayGamesPlatform.Instance.IncrementAchievement (
					codiceAchLv15, 4, (bool success) => {
					});
			}

			if(Statici.livelloAttuale >= 20){
				PlayGamesPlatform.Instance.IncrementAchievement (
					codiceAchLv20, 5, (bool success) => {
					});
			}

			//crea un rapporto di score in leaderboard
			Social.ReportScore(Statici.livelloAttuale, codiceLeaderboard, (bool success) => {});
			
			postedText.text = "Posted!";
			StartCoroutine (ResettaTextPosted ());
		} else {
			// Posting while signed out only retries sign-in; the score is not queued.
			VerificaAutenticazioneSuGoogle ();
		}
	}
	
	IEnumerator ResettaTextPosted(){
		yield return new WaitForSeconds(5);
		postedText.text = string.Empty;
	}
	
	public void VisualizzaAchievements(){
		if(autenticazioneRiuscita){//se ha dato il via alla prima autenticazione
			Social.ShowAchievementsUI();
		}
		else{
			VerificaAutenticazioneSuGoogle();
		}
	}
	
	public void VisualizzaLeaderboard(){
		if(autenticazioneRiuscita){//se ha dato il via alla prima autenticazione
			Social.ShowLeaderboardUI();
		}
		else{
			VerificaAutenticazioneSuGoogle();
		}
	}
}
