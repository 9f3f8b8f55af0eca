// Scene 0, MainMenu: the menu, its settings and the intro video.
using Obdeto;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using UnityEngine.Video;
using static Builder;

public static class MainMenuScene
{
    /// <summary>
    /// Builds the scene in an order later steps rely on: the Settings component exists before
    /// MainMenu looks it up with FindObjectOfType. The one GameIntroVideo built here goes to the
    /// input binding, the settings and the main menu alike.
    /// </summary>
    public static void Build()
    {
        // Unity's Camera.main returns the first enabled camera tagged MainCamera.
        Add<Camera>(Obj("Main Camera", null, new Vector3(500, 20, 450))).tag = "MainCamera";
        Add<EventSystem>(Obj("EventSystem"));
        Add<LocalizationManager>(Obj("LocalizationManager"));
        Add<AudioManager>(Obj("AudioManager"));
        Sound();

        Transform canvas = Ui("Canvas", null, 0, 0, 1920, 1080).transform;
        Text("Title", canvas, 960, 900, "_title");
        GameObject intro = Obj("GameIntroVideo");
        GameObject container = Ui("IntroVideo", canvas, 960, 540, 1920, 1080);
        Text("IntroText", container.transform, 960, 540, "_introPlaying");
        container.SetActive(false);
        // Both clips are blank and 4 seconds long. The VideoPlayer sits on the same object as
        // GameIntroVideo, and the container handed over starts inactive.
        GameIntroVideo video = Add<GameIntroVideo>(intro, "videoPlayer", Add<VideoPlayer>(intro), "container", container,
            "enVideoClip", new VideoClip("intro_en", 4), "fiVideoClip", new VideoClip("intro_fi", 4));
        // Menu is the first map bound on this PlayerInput, so it becomes the current map, and a
        // triggered skip reaches SkipIntro without switching maps.
        Add<PlayerInput>(Obj("Input")).Bind("Menu", "skip", video.SkipIntro);

        GameObject panel = Ui("SettingsPanel", canvas, 960, 500, 800, 600);
        Text("SettingsTitle", panel.transform, 960, 760, "_settings");
        Button fi = Button("Finnish", panel.transform, 860, 680, "_finnish");
        Button en = Button("English", panel.transform, 1060, 680, "_english");
        Image fiSelected = Image("FinnishSelected", panel.transform, 760, 680);
        Image enSelected = Image("EnglishSelected", panel.transform, 1160, 680);
        // Each highlight image sits 100 units outside its language button (760 beside 860, 1160
        // beside 1060). The close button plays the cancel sound through its own UISound.
        Add<Settings>(Obj("SettingsMenu"), "settingsPanel", panel, "fiButton", fi, "fiButtonHighlightImage", fiSelected,
            "enButton", en, "enButtonHighlightImage", enSelected, "exitButton", Clicking(Button("CloseSettings", panel.transform, 960, 260, "_close"), s => s.PlayCancelSound),
            "settingsPanelAnimation", Add<Animation>(panel), "gameIntroVideo", video);
        VideoSettingsPanel(panel.transform);
        panel.SetActive(false);

        // Play plays the confirm sound, while Settings and Exit pass no selector and get the plain
        // click sound. FindObjectOfType must find the Settings added above, so this call has to
        // stay after it.
        Add<MainMenu>(Obj("MainMenu"), "playButton", Clicking(Button("Play", canvas, 960, 600, "_play"), s => s.PlayConfirmSound),
            "settingsButton", Clicking(Button("Settings", canvas, 960, 520, "_settingsButton")),
            "exitButton", Clicking(Button("Exit", canvas, 960, 440, "_exit")),
            "settings", Object.FindObjectOfType<Settings>(), "gameIntroVideo", video);
        Add<VersionNumber>(Add<Text>(Ui("Version", canvas, 1850, 30)).gameObject);
    }

    // A UISound on the button, played on its click: the click sound, or the one given (confirm, cancel).
    public static Button Clicking(Button button, System.Func<UISound, UnityEngine.Events.UnityAction> sound = null)
    {
        UISound uiSound = Add<UISound>(button.gameObject);
        // The selector gets this button's own UISound and returns one of its methods: s =>
        // s.PlayCancelSound yields uiSound.PlayCancelSound. With no selector, the null result
        // falls back to PlayButtonClickSound, and the button is returned so the call can sit
        // inside an Add argument list.
        button.onClick.AddListener(sound?.Invoke(uiSound) ?? uiSound.PlayButtonClickSound);
        return button;
    }

    /// <summary>
    /// VideoSettings lives on its own object; only its controls go under the panel. Each listener
    /// drops the new value and passes the control itself, so VideoSettings reads the value from the
    /// control.
    /// </summary>
    static void VideoSettingsPanel(Transform panel)
    {
        VideoSettings settings = Add<VideoSettings>(Obj("VideoSettings"));
        Text("FullScreenLabel", panel, 760, 600, "_fullScreen");
        Toggle fullScreen = Add<Toggle>(Ui("FullScreen", panel, 1060, 600));
        fullScreen.onValueChanged.AddListener(_ => settings.ToggleFullscreen(fullScreen));
        Text("QualityLabel", panel, 760, 520, "_quality");
        Dropdown quality = Add<Dropdown>(Ui("Quality", panel, 1060, 520));
        // Options follow QualitySettings.names in order, so an option's index is the quality
        // level's index. The resolution dropdown below gets no options here.
        foreach (string name in QualitySettings.names)
            quality.options.Add(new Dropdown.OptionData(name));
        quality.onValueChanged.AddListener(_ => settings.ChangeQuality(quality));
        Text("ResolutionLabel", panel, 760, 440, "_resolution");
        Dropdown resolution = Add<Dropdown>(Ui("Resolution", panel, 1060, 440));
        resolution.onValueChanged.AddListener(_ => settings.ChangeResolution(resolution));
        Text("MouseSensitivityLabel", panel, 760, 360, "_mouseSensitivity");
        // The 0.1 to 3 range and the starting value of 1 are set before any listener is added, so
        // setting them calls neither SetMouseSensitivity nor the slider sound.
        Slider mouse = Add<Slider>(Ui("MouseSensitivity", panel, 1060, 360), "minValue", 0.1f, "maxValue", 3f, "value", 1f);
        mouse.onValueChanged.AddListener(_ => settings.SetMouseSensitivity(mouse));
        UISound mouseSound = Add<UISound>(mouse.gameObject);
        // Listeners run in the order added, so the sensitivity is updated before the slider sound
        // plays.
        mouse.onValueChanged.AddListener(_ => mouseSound.PlaySliderMoveSound(mouse));
        Set(settings, "_toggleFullscreen", fullScreen);
        Set(settings, "_dropdownQuality", quality);
        Set(settings, "_dropdownResolution", resolution);
        Set(settings, "_mouseSlider", mouse);
    }

    // Music and UI sounds, kept from scene to scene (DontDestroyOnLoad).
    public static void Sound()
    {
        GameObject music = Obj("MusicManager");
        Add<MusicManager>(music, "mixer", new AudioMixer(), "scoreStingers", new[] { Source(music) });
        // A node a stage of the game (MusicProgressTrigger moves it on): the theme, the blast's, the score screen's.
        foreach ((string name, string clip, int progress) in new[] { ("", "theme", 0), ("Blast", "blast", 1), ("Score", "score_theme", 2) })
        {
            GameObject node = Obj(name + "Node", music.transform);
            Add<MusicNode>(node, "beatsPerMinute", 120f, "lengthInBeats", 16, "activationProgress", progress);
            GameObject stem = Obj(name + "Stem", node.transform);
            Add<MusicStem>(stem, "clip", Clip(clip, 8), "activationMoodMin", 0, "activationMoodMax", 1, "baseVolume", 1f, "fadeInTime", 2f, "fadeOutTime", 2f);
            stem.AddComponent<AudioSource>().playOnAwake = false;
            stem.AddComponent<AudioSource>().playOnAwake = false;
        }

        GameObject ui = Obj("UISoundManager");
        // The curve is flat at 1 from time 0 to 1 and held outside that range, so all three curves
        // given below return 1 for any input.
        var curve = AnimationCurve.Linear(0, 1, 1, 1);
        AudioSource common = Source(ui), dragLoop = ui.AddComponent<AudioSource>();
        dragLoop.clip = Clip("drag_loop");
        dragLoop.loop = true;
        Add<UISoundManager>(ui, "commonUISource", common, "playerFeedbackSource", ui.AddComponent<AudioSource>(),
            "progressBarFillSource", ui.AddComponent<AudioSource>(), "playerObjectHandlingSource", ui.AddComponent<AudioSource>(),
            "playerObjectDragLoopSource", dragLoop, "buttonHoverVolume", 0.8f, "buttonClickVolume", 0.8f, "sliderVolume", 0.8f,
            "menuOpenVolume", 0.8f, "menuCloseVolume", 0.8f, "confirmVolume", 0.8f, "cancelVolume", 0.8f,
            "buttonHover", Clip("hover"), "buttonClick", Clip("click"), "sliderMove", Clip("slider"), "menuOpen", Clip("menu_open"),
            "menuClose", Clip("menu_close"), "confirm", Clip("confirm"), "cancel", Clip("cancel"), "feedbackHint", Clip("hint"),
            "feedbackQuestion", Clip("question"), "feedbackCorrect", Clip("correct"), "feedbackWrong", Clip("wrong"),
            "scoreScreenAppear", Clip("score"), "playerObjectGrab", Clip("grab"), "playerObjectRelease", Clip("release"),
            "sliderPitchCurve", curve, "sliderVolumeCurve", curve, "dragSpeedToPitchCurve", curve);
        // This also covers the common source and dragLoop. dragLoop already has a looping clip, so
        // with the default playOnAwake it would start when enabled and never stop on its own.
        foreach (AudioSource source in ui.GetComponents<AudioSource>())
            source.playOnAwake = false;
    }
}
