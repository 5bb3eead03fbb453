/*
 * Matches the game background, the garage background and the season particles to
 * Statici.nomeStagione. The sprite is loaded from Resources under "<season>/sfondo". Start applies
 * it once, and CambiaSfondo can be called again after a season change.
 */
using UnityEngine;
using UnityEngine.UI;

public class GestoreSfondi : MonoBehaviour {

    Image imageSfondoGioco;
    public Image imageSfondoGarage;
    string nomeStagioneTemporanea;
    public GameObject particlesInverno;
    public GameObject particlesAutunno;
    GestoreIntensitaPioggia gestoreIntensitaPioggia;


	void Start () {
        imageSfondoGioco = GetComponent<Image>();
        CambiaSfondo();
	}
	
    public void CambiaSfondo()
    {
        // nomeStagioneTemporanea holds the last season applied, so repeat calls for the same
        // season do nothing. It starts null, so the first call always loads.
        if (!Statici.nomeStagione.Equals(nomeStagioneTemporanea))
        {
            Sprite sfondoPrecedente = imageSfondoGioco.sprite;
            if (sfondoPrecedente != null)
            {
                // The previous background sprite is unloaded before the new one is loaded.
                Resources.UnloadAsset(sfondoPrecedente);
            }            

            imageSfondoGioco.sprite = Resources.Load(Statici.nomeStagione + "/sfondo", typeof(Sprite)) as Sprite;
            imageSfondoGarage.sprite = imageSfondoGioco.sprite;
            if (Statici.nomeStagione.Equals("Winter"))
            {
                particlesInverno.SetActive(true);
                particlesAutunno.SetActive(false);
            }
            else if (Statici.nomeStagione.Equals("Autumn"))
            {
                particlesAutunno.SetActive(true);
                particlesInverno.SetActive(false);
                // Autumn particles need their rain intensity loop restarted each time they are switched on.
                gestoreIntensitaPioggia = particlesAutunno.GetComponent<GestoreIntensitaPioggia>();
                gestoreIntensitaPioggia.InizializaIntensitaPioggia();
            }
            else
            {
                // Any season other than Winter or Autumn turns both particle objects off.
                particlesInverno.SetActive(false);
                particlesAutunno.SetActive(false);
            }
            nomeStagioneTemporanea = Statici.nomeStagione;
        }
    }



	void Update () {
	
	}
}
