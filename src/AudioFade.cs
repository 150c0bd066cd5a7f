/*
 * Coroutines that fade an AudioSource out or in by a fixed amount per second after a 0.3 second
 * delay. FadeTime is the volume change per second, so with 0.5 a fade from 1 to 0 takes about two
 * seconds.
 */
using System.Collections;
using UnityEngine;

public static class AudioFade
{
    public static IEnumerator FadeOut(AudioSource audioSource, float FadeTime)
    {
        yield return new WaitForSeconds(0.3f);
        if (audioSource == null)
        {
            yield break;
        }

        while (audioSource.volume > 0)
        {
            audioSource.volume -= FadeTime * Time.deltaTime;
            yield return null;
        }

        audioSource.Stop();
        // Once the source is stopped, its volume is set back to the stored music level so it is
        // not left silent.
        audioSource.volume = DataStorage.MusicVolume();
    }

    public static IEnumerator FadeIn(AudioSource audioSource, float FadeTime)
    {
        yield return new WaitForSeconds(0.3f);
        if (audioSource == null)
        {
            yield break;
        }

        float endVolume = DataStorage.MusicVolume();
        audioSource.Play();

        while (audioSource.volume < endVolume)
        {
            audioSource.volume += FadeTime * Time.deltaTime;
            yield return null;
        }

        audioSource.volume = endVolume;
    }
}
