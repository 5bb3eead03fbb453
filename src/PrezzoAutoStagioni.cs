/*
 * Finds this item's price label under the child "prezzoText" and clears it when the item is saved
 * as owned. On selection, it publishes the label through Statici.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrezzoAutoStagioni : MonoBehaviour {

    Text prezzoAutoStagioneText;
    string nomePrefabAuto;

	void Start () {
        prezzoAutoStagioneText = transform.FindChild("prezzoText").GetComponent<Text>();
        nomePrefabAuto = transform.name.Substring(6);
        // A saved value of 1 under the name plus "On" hides the price, unless the label contains
        // "Free".
        if (PlayerPrefs.GetInt(nomePrefabAuto + "On", 0) == 1 && !prezzoAutoStagioneText.text.Contains("Free"))
        {
            prezzoAutoStagioneText.text = string.Empty;
        }
    }

    public void SettaPrezzoAutoOStagioneDaComprare()
    {
        Statici.prezzoAutoStagioneCheSiVuoleAcquistareText = prezzoAutoStagioneText;
    }
}
