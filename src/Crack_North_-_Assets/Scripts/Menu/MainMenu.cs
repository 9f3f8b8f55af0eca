/*
 * Wires the main menu's three buttons in Start. Play starts the intro video, which then loads the
 * game scene. Settings opens the settings panel, and exit quits the application.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{

    [SerializeField]
    private Button playButton;
    [SerializeField]
    private Button settingsButton;
    [SerializeField]
    private Button exitButton;

    [SerializeField]
    private Settings settings;
    [SerializeField]
    private GameIntroVideo gameIntroVideo;

    void Start()
    {
        // Listeners are added in code, so also assigning these handlers in the inspector would
        // make them fire twice.
        playButton.onClick.AddListener(PlayButtonOnClicked);
        settingsButton.onClick.AddListener(SettingsButtonOnClicked);
        exitButton.onClick.AddListener(ExitButtonOnClicked);
    }

    #region OnClick Methods
    private void PlayButtonOnClicked()
    {
        // Play does not load a scene itself; GameIntroVideo loads scene 1 when the clip ends or is
        // skipped.
        gameIntroVideo.StartClip();
    }

    private void SettingsButtonOnClicked()
    {
        settings.ShowPanel();
    }

    private void ExitButtonOnClicked()
    {
        Application.Quit();
    }
    #endregion


}
