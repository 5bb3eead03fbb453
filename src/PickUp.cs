/*
 * Stores a pickup's value and its TipoPickUp kind.
 */
using UnityEngine;

public class PickUp : MonoBehaviour{

    public int valore;
    public TipoPickUp tipo;
}
