/*
 * Plays game sound effects through a fixed array of audio sources, each used for one role by
 * index, and keeps music and effects volumes in step with two UI sliders and DataStorage. Start
 * loads the saved volumes into the sliders and then applies them through MusicVolume and
 * SoundVolume. Start also switches the player's "Audio" child on or off depending on whether the
 * effects volume reaches 0.2. The indicator and reverse loops are muted and unmuted rather than
 * restarted, while short effects go through PlayOneShot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Indices used: 1 for buttons, horn, doors and results, 2 for the indicator loop, 3 for the
    /// reverse loop, 4 for brakes and 5 for the engine, so at least six entries are required.
    /// </summary>
    public AudioSource[] audio_source;

    /// <summary>
    /// Indexed up to 8 by EngineStart, so at least nine clips are required.
    /// </summary>
    public AudioClip[] clips;

    public UnityEngine.UI.Slider music_slider;
    public UnityEngine.UI.Slider sound_slider;

    /// <summary>
    /// Element 0 is the music icon and element 1 the effects icon; sprites 0 and 1 are music at
    /// zero and above zero, and sprites 2 and 3 are effects at zero and above zero.
    /// </summary>
    public UnityEngine.UI.Image[] music_sound;

    public Sprite[] music_sound_sprites;

    /// <summary>
    /// Found in Start, so SoundHandling must not run before Start.
    /// </summary>
    GameObject vehicle_audio;

    // Use this for initialization
    void Start()
    {
        // The sliders are filled before MusicVolume and SoundVolume run because those methods
        // write the slider values back into storage; in the other order the saved volumes would be
        // overwritten by the sliders' defaults.
        music_slider.value = DataStorage.MusicVolume();
        sound_slider.value = DataStorage.SoundVolume();

        MusicVolume();
        SoundVolume();

        vehicle_audio = GameObject.FindGameObjectWithTag("Player").transform.Find("Audio").gameObject;
        // For example, a saved volume of 0.15 turns the vehicle audio off entirely rather than
        // playing it quietly.
        if (DataStorage.SoundVolume() < 0.2f)
        {
            vehicle_audio.SetActive(false);
        }
        else
        {
            vehicle_audio.SetActive(true);
        }

    }

    public void ButtonPress()
    {
        audio_source[1].PlayOneShot(clips[0]);
    }

    public void EngineStart(bool shouldStart = true)
    {
        // Volume is re-read on each call because the effects setting may have changed since the
        // last call.
        audio_source[5].volume = DataStorage.SoundVolume();
        if (shouldStart)
        {
            audio_source[5].PlayOneShot(clips[6]);
            StartCoroutine(fadeEngineStart());

        }
        else
        {
            audio_source[5].PlayOneShot(clips[8]);
        }
    }

    IEnumerator fadeEngineStart()
    {
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(AudioFade.FadeOut(audio_source[5], 0.2f));
    }

    public void Horn()
    {
        audio_source[1].PlayOneShot(clips[1]);
    }

    public void IndicatorStart()
    {
        audio_source[2].mute = false;
        // Play is only called when not already playing, so repeated calls do not restart the loop
        // from its beginning.
        if (!audio_source[2].isPlaying)
        {
            audio_source[2].Play();
        }
    }

    public void IndicatorStop()
    {
        // The indicator source is muted, not stopped, and keeps playing for the next IndicatorStart.
        audio_source[2].mute = true;
        // Starting it while muted keeps the loop running, so a later IndicatorStart only has to
        // unmute it.
        if (!audio_source[2].isPlaying)
        {
            audio_source[2].Play();
        }
    }

    public void Reverse(bool shouldMute)
    {
        StartCoroutine(DoReverse(shouldMute));
    }

    IEnumerator DoReverse(bool shouldMute)
    {
        // Each call starts its own delayed coroutine, so several quick calls apply their mute
        // values in call order after 0.3 seconds each.
        yield return new WaitForSeconds(0.3f);
        audio_source[3].mute = shouldMute;
        if (!audio_source[3].isPlaying)
        {
            audio_source[3].Play();
        }
    }

    public void DoorPressure()
    {
        audio_source[1].PlayOneShot(clips[3]);
    }

    public void LevelComplete()
    {
        audio_source[1].PlayOneShot(clips[4]);
    }

    public void LevelFail()
    {
        audio_source[1].PlayOneShot(clips[5]);
    }

    public void AlertSound()
    {
        audio_source[1].PlayOneShot(clips[5]);
    }

    public void BrakeSound()
    {
        audio_source[4].PlayOneShot(clips[7]);
    }

    public void MusicVolume()
    {
        DataStorage.MusicVolume(music_slider.value);

        if (DataStorage.MusicVolume() <= 0)
        {
            music_sound[0].sprite = music_sound_sprites[0];
        }
        else
        {
            music_sound[0].sprite = music_sound_sprites[1];
        }

        // A MusicManager may not exist in the scene, so the update is skipped when none is found.
        if (FindObjectOfType<MusicManager>())
        {
            FindObjectOfType<MusicManager>().SetMusicVolume(true);
        }

    }

    public void SoundVolume()
    {
        DataStorage.SoundVolume(sound_slider.value);

        for (int i = 0; i < audio_source.Length; i++)
        {
            // Every source gets the same stored volume, including the engine source that
            // EngineStart later fades.
            audio_source[i].volume = DataStorage.SoundVolume();
        }

        // Source 1 has just been given the stored volume, so this tests whether the effects volume
        // is exactly zero.
        if (audio_source[1].volume == 0)
        {
            music_sound[1].sprite = music_sound_sprites[2];
        }
        else
        {
            music_sound[1].sprite = music_sound_sprites[3];
        }
    }

    public void MusicHandling(bool value)
    {
        if (FindObjectOfType<MusicManager>())
        {
            FindObjectOfType<MusicManager>().SetMusicVolume(value);
        }
    }

    public void SoundHandling(bool value)
    {
        // True re-applies the 0.2 threshold used in Start; false stops both loops and silences the
        // vehicle audio regardless of volume.
        if (value == true)
        {
            if (DataStorage.SoundVolume() < 0.2f)
            {
                vehicle_audio.SetActive(false);
            }
            else
            {
                vehicle_audio.SetActive(true);
            }
        }
        else
        {
            audio_source[2].Stop();
            audio_source[3].Stop();
            vehicle_audio.SetActive(false);
        }
    }
}
