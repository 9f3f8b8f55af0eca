/*
 * Drives the settings panel's language buttons: each click switches LocalizationManager and the
 * intro video to that language, moves the highlight and stores the choice in PlayerPrefs. Start
 * wires up the buttons and replays the stored choice through the same handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class Settings : MonoBehaviour
{
    [SerializeField] GameObject settingsPanel;
    [SerializeField] Button fiButton;
    [SerializeField] Image fiButtonHighlightImage;
    [SerializeField] Button enButton;
    [SerializeField] Image enButtonHighlightImage;
    [SerializeField] Button exitButton;
    [SerializeField] Animation settingsPanelAnimation;
    [SerializeField] GameIntroVideo gameIntroVideo;

    void Start()
    {
        fiButton.onClick.AddListener(FiButtonOnClicked);
        enButton.onClick.AddListener(EnButtonOnClicked);
        exitButton.onClick.AddListener(ExitButtonOnClicked);

        LoadLanguageSettings();
    }

    void LoadLanguageSettings()
    {
        // An unset key reads as fi, and any stored value other than fi falls to English; calling
        // the handler also writes the value back, so the first run saves fi.
        if (PlayerPrefs.GetString("language", "fi") == "fi")
            FiButtonOnClicked();
        else
            EnButtonOnClicked();
    }

    void SaveSettings(string lang)
    {
        PlayerPrefs.SetString("language", lang);
        // Save flushes PlayerPrefs to disk at once instead of waiting for a normal quit.
        PlayerPrefs.Save();
    }

    void FiButtonOnClicked()
    {
        LocalizationManager.Instance.ChangeLanguge(Language.fi);
        fiButtonHighlightImage.enabled = true;
        enButtonHighlightImage.enabled = false;
        gameIntroVideo.ChangeClip(Language.fi);
        SaveSettings("fi");
    }

    void EnButtonOnClicked()
    {
        LocalizationManager.Instance.ChangeLanguge(Language.en);
        fiButtonHighlightImage.enabled = false;
        enButtonHighlightImage.enabled = true;
        gameIntroVideo.ChangeClip(Language.en);
        SaveSettings("en");
    }

    void ExitButtonOnClicked()
    {
        settingsPanel.SetActive(false);
    }

    public void ShowPanel()
    {
        settingsPanel.SetActive(true);
        settingsPanelAnimation.Play();
    }

    public void HidePanel()
    {
        settingsPanel.SetActive(false);
    }


}
