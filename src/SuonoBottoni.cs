/*
 * Plays this GameObject's AudioSource on demand, using the reference that Start caches.
 */
using UnityEngine;

public class SuonoBottoni : MonoBehaviour
{
    // Riferimento all'AudioSource
    private AudioSource audioSource;

    void Start()
    {

        audioSource = GetComponent<AudioSource>();
    }

   
    public void PlaySoundButton()
    {

        // Works only after Start has run and found an AudioSource.
        audioSource.Play();

    }

}
