/*
 * Keeps one persistent music player across scenes. On each scene load it fades to the AudioSource
 * listed at that scene's build index, and a null entry leaves the current music playing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MusicManager : MonoBehaviour
{

    public AudioSource[] m_audioSources;
    AudioSource currentAudioSource;
    float fadeTime = 0.5f;

    void Awake()
    {
        // The first instance persists and subscribes to sceneLoaded; any later instance destroys
        // itself.
        if (FindObjectsOfType<MusicManager>().Length <= 1)
        {
            DontDestroyOnLoad(gameObject);
            SceneManager.sceneLoaded += OnSceneLoaded;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // m_audioSources needs an entry for every build index that gets loaded, or this indexing
        // throws.
        if (currentAudioSource && currentAudioSource != m_audioSources[scene.buildIndex] && m_audioSources[scene.buildIndex] != null)
        {
            StartCoroutine(AudioFade.FadeOut(currentAudioSource, fadeTime));
        }

        if (m_audioSources[scene.buildIndex] != null)
        {
            currentAudioSource = m_audioSources[scene.buildIndex];
            FadeIn();
        }
    }

    public void FadeIn()
    {
        Debug.Log("currentScene" + currentAudioSource);
        if (currentAudioSource != null)
        {
            StartCoroutine(AudioFade.FadeIn(currentAudioSource, fadeTime));
        }
    }

    public void SetMusicVolume(bool value = true)
    {
        Debug.Log("currentScene" + currentAudioSource);
        if (currentAudioSource != null)
        {
            if (value)
                currentAudioSource.volume = DataStorage.MusicVolume();
            else
                currentAudioSource.volume = 0;

        }
    }
}
