/*
 * Plays the intro video in the chosen language, then loads build scene 1. The scene loads when the
 * clip ends, or when the skip input starts while the video container is showing. StartClip plays
 * whichever clip ChangeClip last set.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.SceneManagement;
using UnityEngine.InputSystem;

public class GameIntroVideo : MonoBehaviour
{

    [SerializeField]
    private VideoPlayer videoPlayer;
    [SerializeField]
    private GameObject container;

    [SerializeField]
    private VideoClip enVideoClip;
    [SerializeField]
    private VideoClip fiVideoClip;

    private void Start()
    {
        // loopPointReached fires when playback reaches the end of the clip.
        videoPlayer.loopPointReached += EndReached;
    }

    private void EndReached(VideoPlayer videoPlayer)
    {
        SceneManager.LoadScene(1);
    }

    public void ChangeClip(Language language)
    {
        if(language == Language.fi)
        {
            videoPlayer.clip = fiVideoClip;
        }
        else
        {
            // Every language other than fi falls back to the English clip.
            videoPlayer.clip = enVideoClip;
        }
    }

    public void StartClip()
    {
        // The container is activated first because SkipIntro ignores input while it is inactive.
        container.SetActive(true);
        videoPlayer.Play();
    }

    // Button press
    public void SkipIntro(InputAction.CallbackContext value)
    {
        // If video is not active return
        if (!container.activeInHierarchy)
        {
            return;
        }

        // The callback also runs for the performed and canceled phases; only started acts, so one
        // press loads the scene once.
        if (value.started)
        {
            SceneManager.LoadScene(1);
        }
    }

}
