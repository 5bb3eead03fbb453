/*
 * On start, turns off both the garage interaction and the insufficient-coins panel through
 * GestoreGioco.
 */
using UnityEngine;

public class PannelloPurchase : MonoBehaviour {

    GestoreGioco gestoreGioco;

    void Start () {
        gestoreGioco = FindObjectOfType<GestoreGioco>();
        gestoreGioco.PannelloGarageInteragibile(false);
        gestoreGioco.PannelloMoneteInsufficientiApri(false);
	}
	
	void Update () {
	
	}
}
