using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the pickups of one terrain piece and the flag that lets its limit trigger the next terrain
/// swap.
/// </summary>
public class GestorePickUpeLimite : MonoBehaviour {

	public bool limiteAttivo = true;
	public List<GameObject>elencoPickUp;

	/// <summary>
	/// Funzione per riattivare limite di riferimento per cambio terreni e pickup
	/// </summary>
	public void AttivaPickUpTerrenoeLimite(){
		// Rearms the limit so this piece can trigger a swap again after it is moved to the front.
		limiteAttivo = true;
		for(int i=0; i<elencoPickUp.Count;i++){
			elencoPickUp[i].SetActive(true);
		}
	}

}
