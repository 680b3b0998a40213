/*
 * Provides the end screen's button handlers for replay, next level and main menu, each as a
 * coroutine: play a click sound, wait briefly, show the loading screen, wait half a second, then
 * load the scene. The waits poll Time.realtimeSinceStartup instead of using WaitForSeconds, so
 * they still run when Time.timeScale is 0. Replay and next level ask the GameController singleton
 * for the build index, while the main menu uses its own stored index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelCompleteOptions : MonoBehaviour {
    public AudioClip ForwardClip;
    public AudioClip HoverClip;
    public AudioClip BackClip;

    private AudioSource _audioSource;
    public GameObject LoadingScreen;
    /// <summary>
    /// Build index passed straight to SceneManager.LoadScene for the main menu.
    /// </summary>
    private int _mainMenuNo = 42;

    private void Awake()
    {
        // Fetched in Awake so the sound methods work even when a button fires before Start.
        _audioSource = gameObject.GetComponent<AudioSource>();
    }

    public void LoadNextLevel()
    {
        StartCoroutine(WaitAndLoadNextLevel());
    }

    public void ReturnToMainMenu()
    {
        StartCoroutine(WaitAndReturnToMainMenu());
    }

    public void ReplayLevel()
    {
        StartCoroutine(WaitAndReloadLevel());
    }
        
    private IEnumerator WaitAndReloadLevel()
    {
        PlayForwardSound();
        // Real time is used because scaled time may be stopped at this point, which would stall a
        // WaitForSeconds wait.
        float resumeTime = Time.realtimeSinceStartup + 0.5f;
        while (Time.realtimeSinceStartup < resumeTime)
        {
            yield return null;
        }
        LoadingScreen.SetActive(true);
        resumeTime = Time.realtimeSinceStartup + 0.5f;
        while (Time.realtimeSinceStartup < resumeTime)
        {
            yield return null;
        }


        // The controller reloads its LevelNo, which LevelInfo supplied for this level.
        GameController.instance.ReloadLevel();
    }

    private IEnumerator WaitAndReturnToMainMenu()
    {
        PlayBackSound();
        float resumeTime = Time.realtimeSinceStartup + 0.2f;
        while (Time.realtimeSinceStartup < resumeTime)
        {
            yield return null;
        }
        LoadingScreen.SetActive(true);
        resumeTime = Time.realtimeSinceStartup + 0.5f;
        while (Time.realtimeSinceStartup < resumeTime)
        {
            yield return null;
        }

        SceneManager.LoadScene(_mainMenuNo);
    }

    private IEnumerator WaitAndLoadNextLevel()
    {
        PlayForwardSound();
        float resumeTime = Time.realtimeSinceStartup + 0.3f;
        while (Time.realtimeSinceStartup < resumeTime)
        {
            yield return null;
        }
        LoadingScreen.SetActive(true);
        resumeTime = Time.realtimeSinceStartup + 0.5f;
        while (Time.realtimeSinceStartup < resumeTime)
        {
            yield return null;
        }
        GameController.instance.LoadNextLevel();
    }

    public void PlayHoverSound()
    {
        // PlayOneShot lets quick hovers overlap instead of cutting each other off.
        _audioSource.PlayOneShot(HoverClip);
    }

    public void PlayForwardSound()
    {
        _audioSource.PlayOneShot(ForwardClip);
    }

    public void PlayBackSound()
    {
        _audioSource.PlayOneShot(BackClip);
    }
}
