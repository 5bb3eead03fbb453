/*
 * Detects when the player has left a terrain piece's limit collider on its right side while the
 * parent's limit is armed. It then disarms the limit and sets Statici.sonoAlLimiteTerreno.
 */
using UnityEngine;

public class LimiteTerreno : MonoBehaviour {

    GestorePickUpeLimite gestorePickUpeLimite;

    private void OnCollisionExit2D(Collision2D coll)
    {
        if (coll.transform.CompareTag("Player") && gestorePickUpeLimite.limiteAttivo)
        {
            if (coll.transform.position.x > transform.position.x)
            {
                gestorePickUpeLimite.limiteAttivo = false;
                Statici.sonoAlLimiteTerreno = true;
            }
            
        }
    }

    void Start () {
		gestorePickUpeLimite = GetComponentInParent<GestorePickUpeLimite> ();
	}
}
