/*
 * Tracks whether the front and rear wheels are on the ground. Each wheel works out which one it is
 * from its object name, then sets or clears its own Statici flag on contact with colliders tagged
 * "terreno".
 */
using UnityEngine;

public class RuotaATerra : MonoBehaviour {
    bool ruotaFrontale = true;
    
	void Start () {
        // A wheel whose object name contains "Frontale" drives the front flag; any other wheel
        // drives the rear flag.
        if (gameObject.name.Contains("Frontale"))
        {
            ruotaFrontale = true;
        }
        else
        {
            ruotaFrontale = false;
        }
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        // Contacts outside a run leave both flags unchanged, so they keep their last values.
        if (Statici.inGioco)        
        {
            if (coll.collider.CompareTag("terreno") && ruotaFrontale && !Statici.ruotaFrontaleATerra)
            {
                Statici.ruotaFrontaleATerra = true;

            }
            else if (coll.collider.CompareTag("terreno") && !ruotaFrontale && !Statici.ruotaDietroATerra)
            {
                Statici.ruotaDietroATerra = true;
            }
        }        
    }

    private void OnCollisionExit2D(Collision2D coll)
    {
        if (Statici.inGioco)
        {
            if (coll.collider.CompareTag("terreno") && ruotaFrontale && Statici.ruotaFrontaleATerra)
            {
                Statici.ruotaFrontaleATerra = false;
            }
            else if (coll.collider.CompareTag("terreno") && !ruotaFrontale && Statici.ruotaDietroATerra)
            {
                Statici.ruotaDietroATerra = false;
            }
        }        
    }
}
