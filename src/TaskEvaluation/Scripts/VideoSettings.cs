/*
 * Fills the video settings controls from the current screen state on Start and applies user
 * changes. Fullscreen and quality take effect at once, while resolution and mouse sensitivity are
 * also saved to PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class VideoSettings : MonoBehaviour
{
    [SerializeField] Toggle _toggleFullscreen = null;
    [SerializeField] Dropdown _dropdownResolution = null;
    [SerializeField] Dropdown _dropdownQuality = null;
    [SerializeField] Slider _mouseSlider;

    private float _mouseSensitivity;

    Resolution[] resolutions;
    bool canSaveResolution;

    void Start()
    {
        LoadSettings();
    }

    void LoadSettings()
    {
        bool p_fs = Screen.fullScreen;
        _toggleFullscreen.isOn = p_fs;

        int p_qualIndex = QualitySettings.GetQualityLevel();
        _dropdownQuality.value = p_qualIndex;

        Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, p_fs);

        //only add 60hz options
        resolutions = Screen.resolutions.Where(r => r.refreshRate == 60).ToArray();

        // Option i is written through options[i], which matches resolutions[i] only if the
        // dropdown has no options before this loop; if no 60 Hz mode exists, the list stays empty.
        for (int i = 0; i < resolutions.Length; i++)
        {
            string option = resolutions[i].width.ToString() + "x" + resolutions[i].height.ToString();
            _dropdownResolution.options.Add(new Dropdown.OptionData());
            _dropdownResolution.options[i].text = option;

            // Selects the entry equal to the current resolution; with no match, the dropdown keeps
            // its existing value.
            if (resolutions[i].width == Screen.currentResolution.width)
            {
                if (resolutions[i].height == Screen.currentResolution.height)
                {
                    _dropdownResolution.value = i;
                }
            }
        }

        // Set only after the list is built, so ChangeResolution ignores calls made while setup
        // changes the dropdown value.
        canSaveResolution = true;
        _mouseSlider.value = PlayerPrefs.GetFloat("MouseSensitivity", 1f);
    }

    public void ToggleFullscreen(Toggle toggle)
    {
        Screen.fullScreen = toggle.isOn;
    }

    public void ChangeQuality(Dropdown dropdown)
    {
        QualitySettings.SetQualityLevel(dropdown.value, true);
    }

    public void ChangeResolution(Dropdown dropdown)
    {
        if (!canSaveResolution)
            return;

        var resolutionIndex = dropdown.value;
        Debug.Log("value" + resolutionIndex);
        // dropdown.value indexes the filtered 60 Hz array, not Screen.resolutions.
        int p_width = resolutions[resolutionIndex].width;
        int p_height = resolutions[resolutionIndex].height;

        Screen.SetResolution(p_width, p_height, Screen.fullScreen);

        string option = p_width.ToString() + "x" + p_height.ToString();
        Debug.Log("new reso " + option);

        // Stored as width x height text, the same form as the option labels.
        PlayerPrefs.SetString("Resolution", option);
        PlayerPrefs.Save();


    }

    public void SetMouseSensitivity(Slider slider)
    {
        _mouseSensitivity = slider.value;
        PlayerPrefs.SetFloat("MouseSensitivity", _mouseSensitivity);
        PlayerPrefs.Save();
    }
}
