/*
 * Cycles the intensity of the RainScript2D on the same GameObject in an endless coroutine. Every
 * ten seconds it resets the intensity to 0.1 once it has reached 1; otherwise it raises it by the
 * current frame's delta time.
 */
using DigitalRuby.RainMaker;
using System.Collections;
using UnityEngine;

public class GestoreIntensitaPioggia : MonoBehaviour
{
    RainScript2D rain;

    private IEnumerator Pioggia()
    {
        while (true)
        {
            yield return new WaitForSeconds(10);
            if (rain.RainIntensity >= 1.0f)
            {
                rain.RainIntensity = 0.1f;
            }
            else
            {
                rain.RainIntensity += Time.deltaTime;
            }
        }
    }

    void Start()
    {
        // Fetched before the loop starts, since Pioggia reads rain on every step.
        rain = GetComponent<RainScript2D>();
        InizializaIntensitaPioggia();
    }

    /// <summary>
    /// Each call restarts the loop, so only one loop runs.
    /// </summary>
    public void InizializaIntensitaPioggia()
    {
        StopAllCoroutines();
        StartCoroutine(Pioggia());
    }
}
