/*
 * Handles one pedal button. Pressing it starts its sound and sets Statici.avanti or Statici.retro
 * according to tipoPedale; releasing it clears the same flag and stops the sound.
 */
using UnityEngine;

public class Pedale : MonoBehaviour {
    public AudioSource audioSource;
    /// <summary>
    /// Defaults to the reverse pedal unless it is set otherwise.
    /// </summary>
    public TipoPedale tipoPedale = TipoPedale.retromarcia;

	// Use this for initialization
	void Start () {
		
	}
	
    public void PedaleAbbassato()
    {
        if (!audioSource.isPlaying)
        {
            audioSource.Play();
        }
        if (tipoPedale == TipoPedale.avanti && !Statici.avanti)
        {
            Statici.avanti = true;
        }
        else if (tipoPedale == TipoPedale.retromarcia && !Statici.retro)
        {
            Statici.retro = true;
        }
    }

    public void PedaleAlzato()
    {
        if (tipoPedale == TipoPedale.avanti && Statici.avanti)
        {
            Statici.avanti = false;
        }
        else if (tipoPedale == TipoPedale.retromarcia && Statici.retro)
        {
            Statici.retro = false;
        }
        if (audioSource.isPlaying)
        {
            audioSource.Stop();
        }
    }
}
