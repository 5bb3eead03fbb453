/*
 * Keeps an endless road of terrain pieces. Three active pieces are laid end to end, and a reserve
 * pool holds inactive copies. When a LimiteTerreno sets Statici.sonoAlLimiteTerreno, Update moves
 * the leftmost active piece to the right end. If that piece already has the randomly chosen type
 * it is moved as is; otherwise it is swapped for a matching reserve piece. CambiaTerreni destroys
 * and rebuilds both lists when the season differs from the saved one. InizializzaStart positions
 * the start marker from the active list.
 */
using UnityEngine;
using System.Collections.Generic;

public class GestoreTerreni : MonoBehaviour {

	public Transform startT;
    GestorePickUpeLimite gestorePickUpeLimite;
	List<GameObject>listaTerreniAttivi, listaTerreniRiserva;
	int numTerreno;
	/// <summary>
	/// There are three terrain types, with one active piece of each at start. The reserve holds
	/// three copies per type, nine pieces in all.
	/// </summary>
	int numTerreniAttivi = 3, numTerreniInRiservaPerTipo = 3;
	float misuraSpriteTerreno;

    public void InizializzaStart()
    {
        // Puts the start marker over the second active piece at height 4. The list must already be
        // built by Start or CambiaTerreni.
        startT.position = new Vector2(listaTerreniAttivi[1].transform.position.x, 4);
    }

    void Start () {
		listaTerreniAttivi = new List<GameObject> ();
        // The saved season defaults to Winter and picks the Resources folder the terrain prefabs
        // come from.
        Statici.nomeStagione = PlayerPrefs.GetString("nomeScenario", Stagioni.Winter.ToString());
        
        for (int i = 1; i <= numTerreniAttivi; i++)
        {
            GameObject tmp = Instantiate(Resources.Load(Statici.nomeStagione + "/terreno" + i.ToString(), typeof(GameObject))) as GameObject;
            tmp.SetActive(true);
            listaTerreniAttivi.Add(tmp);
            if (i == 1)
            {
                GestorePickUpeLimite gpl = listaTerreniAttivi[i - 1].GetComponent<GestorePickUpeLimite>();
                // The first piece's limit starts disarmed, so leaving it does not trigger a
                // recycle. Later pieces are not changed here.
                gpl.limiteAttivo = false;
                listaTerreniAttivi[i - 1].transform.position = new Vector2(0, 0);
                // Every piece is spaced by the first piece's sprite width w, which gives x = 0, w
                // and 2w.
                misuraSpriteTerreno = listaTerreniAttivi[i - 1].GetComponent<SpriteRenderer>().bounds.size.x;
            }
            else
                listaTerreniAttivi[i - 1].transform.position = new Vector2(listaTerreniAttivi[i - 2].transform.position.x + misuraSpriteTerreno, 0);
            
        }

        listaTerreniRiserva = new List<GameObject>();
        for (int c = 0; c < numTerreniInRiservaPerTipo; c++)
        {
            for (int i = 1; i <= numTerreniAttivi; i++)
            {
                GameObject tmp = Instantiate(Resources.Load(Statici.nomeStagione + "/terreno" + i.ToString(), typeof(GameObject))) as GameObject;
                tmp.SetActive(false);
                listaTerreniRiserva.Add(tmp);
            }
        }
    }

    public void CambiaTerreni()
    {
        string nomeScen = PlayerPrefs.GetString("nomeScenario", Stagioni.Winter.ToString());
        // The rebuild runs only when the season differs from the saved one. The new season is
        // saved first, so a repeat call with the same season does nothing.
        if (!Statici.nomeStagione.Equals(nomeScen))
        {
            PlayerPrefs.SetString("nomeScenario", Statici.nomeStagione);
            PlayerPrefs.Save();
            
            for (int i=0;i<listaTerreniAttivi.Count;i++)
            {
                Destroy(listaTerreniAttivi[i]);
            }

            for (int i = 0; i < listaTerreniRiserva.Count; i++)
            {
                Destroy(listaTerreniRiserva[i]);
            }

            // Destroy takes effect at the end of the frame. The lists are cleared here so they
            // hold no references to the destroyed pieces.
            listaTerreniAttivi.Clear();
            listaTerreniRiserva.Clear();
            
            //carico terreni per stagione
            for (int i = 1; i <= numTerreniAttivi; i++)
            {
                GameObject tmp = Instantiate(Resources.Load(Statici.nomeStagione + "/terreno" + i.ToString(), typeof(GameObject))) as GameObject;
                tmp.SetActive(true);
                listaTerreniAttivi.Add(tmp);
                if (i == 1)
                {
                    GestorePickUpeLimite gpl = listaTerreniAttivi[i - 1].GetComponent<GestorePickUpeLimite>();
                    gpl.limiteAttivo = false;
                    listaTerreniAttivi[i - 1].transform.position = new Vector2(0, 0);
                    misuraSpriteTerreno = listaTerreniAttivi[i - 1].GetComponent<SpriteRenderer>().bounds.size.x;
                }
                else
                    listaTerreniAttivi[i - 1].transform.position = new Vector2(listaTerreniAttivi[i - 2].transform.position.x + misuraSpriteTerreno, 0);
            }

            //lancio cambio terreni
            listaTerreniRiserva = new List<GameObject>();
            for (int c = 0; c < numTerreniInRiservaPerTipo; c++)
            {
                for (int i = 1; i <= numTerreniAttivi; i++)
                {
                    GameObject tmp = Instantiate(Resources.Load(Statici.nomeStagione + "/terreno" + i.ToString(), typeof(GameObject))) as GameObject;
                    tmp.SetActive(false);
                    listaTerreniRiserva.Add(tmp);
                }
            }
        }
    }

	void Update () {
		if (Statici.inGioco && Statici.sonoAlLimiteTerreno) {
			Statici.sonoAlLimiteTerreno = false;
			// Random.Range with int bounds excludes the maximum, so the chosen type is 1, 2 or 3.
			numTerreno = Random.Range (1, numTerreniAttivi + 1);
			GameObject gameObjAttivoTemporaneo = listaTerreniAttivi [0];

			// The recycled piece goes one width past the rightmost active piece: with pieces at 0,
			// w and 2w it lands at 3w.
			float posizioneXLimite = listaTerreniAttivi [numTerreniAttivi -1].transform.position.x + misuraSpriteTerreno;
			// The type is matched by looking for its digit in the object name, which Unity builds
			// from the prefab name.
			if (gameObjAttivoTemporaneo.name.Contains (numTerreno.ToString ())) {
				listaTerreniAttivi [0].transform.position = new Vector2 (posizioneXLimite, 0);
				listaTerreniAttivi [0].GetComponent<GestorePickUpeLimite> ().AttivaPickUpTerrenoeLimite ();

				// Adding the piece and then removing index 0 rotates the list, so it stays ordered
				// from left to right.
				listaTerreniAttivi.Add (gameObjAttivoTemporaneo);
				listaTerreniAttivi.RemoveAt (0);
			} else {
				// Each type has four copies but there are only three active slots, so the reserve
				// always holds at least one piece of the chosen type.
				for (int i = 0; i < listaTerreniRiserva.Count; i++) {
					GameObject gameObjRiservaTemporaneo = listaTerreniRiserva [i];
					if (gameObjRiservaTemporaneo.name.Contains (numTerreno.ToString ())) {
						listaTerreniAttivi [0].SetActive (false);

						listaTerreniAttivi.RemoveAt (0);
						// Adding at the end leaves index i pointing at the reserve piece being
						// taken out.
						listaTerreniRiserva.Add (gameObjAttivoTemporaneo);

						listaTerreniRiserva [i].SetActive (true);
						listaTerreniRiserva [i].transform.position = new Vector2 (posizioneXLimite, 0);
						listaTerreniRiserva [i].GetComponent<GestorePickUpeLimite> ().AttivaPickUpTerrenoeLimite ();


						listaTerreniAttivi.Add (gameObjRiservaTemporaneo);
						listaTerreniRiserva.RemoveAt (i);
						break;
					}
				}
			}
		}	
	}
}
