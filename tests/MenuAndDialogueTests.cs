using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Obdeto;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

public class MenuAndDialogueTests : GameTest
{
    const string Intro1 = "Tervetuloa Crack Northin louhokselle! Minä olen Roosa Ruuti, panostaja.";
    const string SmallIntro = "Klikkaa työmaan kohteita ja valitse oikea toimenpide.";

    static string Scene => SceneManager.GetActiveScene().name;
    static string Map => UnityEngine.Object.FindObjectOfType<PlayerInput>().currentActionMap.name;
    static string TextOf(string name) => Get<Text>(name).text;
    static string Clip => Get<VideoPlayer>("GameIntroVideo").clip.name;
    /// <summary>
    /// This is true while any AudioSource on the UI sound manager is playing a clip named "hint".
    /// </summary>
    static bool HintSounding => UISoundManager.instance.GetComponents<AudioSource>().Any(s => s.isPlaying && s.clip?.name == "hint");

    // The game scene as the menu opens it, its intro dialogues under way.
    static void EnterGame()
    {
        StartMenu();
        Do("press Play", "key skip", "wait 0.6");
    }

    // The scene's 30 s hint delay, shortened, counted from now.
    static void HintDelay(float seconds)
    {
        // The private field is set by its name, so renaming hintDelay in HintSystem breaks these
        // tests.
        Builder.Set(HintSystem.Instance, "hintDelay", seconds);
        HintSystem.Instance.ResetTimer();
    }

    // A LocalizationManager on a fresh object reading the given translation items (null: a file that is missing).
    static void WithTranslations(string items, Action<LocalizationManager> check)
    {
        // fileName is static, so the new value reaches every LocalizationManager until the finally
        // block puts it back.
        FieldInfo fileName = typeof(LocalizationManager).GetField("fileName", BindingFlags.NonPublic | BindingFlags.Static);
        // The unique name keeps the test file apart from the real translations file and from any
        // file left over earlier.
        string name = "test_" + Guid.NewGuid().ToString("N");
        string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization", name + ".json");
        // With null no file is written, so the manager meets a missing file. File.Delete does not
        // throw when the path does not exist.
        if (items != null)
            File.WriteAllText(path, "{\"items\": [" + items + "]}");
        fileName.SetValue(null, name);
        try
        {
            check(new GameObject("Translations").AddComponent<LocalizationManager>());
        }
        finally
        {
            // This runs even if the check throws, so later tests load "translations" again instead
            // of the deleted test file.
            fileName.SetValue(null, "translations");
            File.Delete(path);
        }
    }

    [Fact]
    public void PlayShowsTheIntroVideoAndTheSkipKeyLoadsTheGame()
    {
        StartMenu();
        // The intro video plays inside the menu scene; only the skip key, or the video's end,
        // loads the game scene.
        Assert.Contains("IntroText: \"Introvideo pyörii…\"", Do("press Play", "look"));
        Assert.Equal("MainMenu", Scene);
        Do("key skip");
        Assert.Equal("Game", Scene);
    }

    [Fact]
    public void ExitButtonQuits()
    {
        StartMenu();
        Do("press Exit");
        Assert.True(Application.QuitRequested);
    }

    [Fact]
    public void EnglishRelocalizesSwitchesTheIntroClipAndIsRestoredOnANewStart()
    {
        StartMenu();
        string screen = Do("press Settings", "press English", "look");
        Assert.Contains("Title: \"Crack North: blasting site safety\"", screen);
        Assert.Contains("EnglishSelected: image", screen);
        Assert.DoesNotContain("FinnishSelected", screen);
        Assert.Contains("IntroText: \"The intro video is playing…\"", Do("press CloseSettings", "press Play", "look"));
        Assert.Equal("intro_en", Clip);
        Engine.Reset();
        StartMenu();
        Assert.Equal("Play", TextOf("PlayLabel"));
        Assert.Equal("intro_en", Clip);
    }

    [Fact]
    public void VideoSettingsSetTheScreenAndQualityAndTheGameUsesTheMouseSensitivity()
    {
        StartMenu();
        // Fullscreen starts on, so one press turns it off. "Low" is index 1 of
        // QualitySettings.names.
        Do("press Settings", "press FullScreen", "set Quality Low", "set Resolution 1600x900", "set MouseSensitivity 2");
        Assert.False(Screen.fullScreen);
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.Equal((1600, 900), (Screen.width, Screen.height));
        StartGame();
        PlayerMovement movement = Get<PlayerMovement>("Player");
        movement.MouseDelta = new Vector2(10, 0);
        Do("wait 0.1");
        // With sensitivity 2, a delta of 10 gives 10 × 2 = 20 degrees of yaw, checked to 2 decimal
        // places.
        Assert.Equal(20, movement.CameraRotation.eulerAngles.y, 2);
    }

    [Fact]
    public void LocalizedTextsFollowTheLanguageWithTheirTransform()
    {
        StartMenu();
        Assert.Equal("Crack North: räjäytystyömaan turvallisuus", TextOf("Title"));
        // The transform is set before the language changes, so the English text arrives already
        // uppercased.
        Get<LocalizedText>("Title").TransformType = TextTransformType.Uppercase;
        Do("press Settings", "press English");
        Assert.Equal("CRACK NORTH: BLASTING SITE SAFETY", TextOf("Title"));
    }

    [Fact]
    public void IntroDialogueIsTypedWithNameAndPortraitAndContinueSkipsAdvancesAndEnds()
    {
        EnterGame();
        string screen = Do("look");
        Assert.Contains("SpeakerName: \"Roosa Ruuti\"", screen);
        Assert.Contains("RoosaNormal: image", screen);
        // EnterGame waited 0.6 s, so only the start of the first line is typed yet.
        Assert.StartsWith("Te", TextOf("DialogueText"));
        Assert.NotEqual(Intro1, TextOf("DialogueText"));
        Assert.Equal("Dialogue", Map);
        // The first continue press finishes the typing; the second goes on to the next line and
        // its portrait.
        Do("key continue");
        Assert.Equal(Intro1, TextOf("DialogueText"));
        Assert.Contains("RoosaExcited: image", Do("key continue", "wait 0.2", "look"));
        Assert.StartsWith("Enn", TextOf("DialogueText"));
        CloseDialogue();
        Assert.False(DialogueManager.Instance.IsVisible);
        Assert.Equal("Player", Map);
    }

    [Fact]
    public void AfterAQuietWhileTheNextTasksHintShowsInTheSpeechBubbleWithASound()
    {
        StartGame();
        HintDelay(3);
        // The hint is due 3 s after HintDelay: nothing at 2.8 s, the sound by 3.2 s, and the typed
        // text by 4.8 s.
        Do("wait 2.8");
        Assert.Null(Host.Find("SpeechBubble"));
        Do("wait 0.4");
        Assert.True(HintSounding);
        Do("wait 1.6");
        Assert.Equal("Porot ovat vaara-alueella!", TextOf("SpeechText"));
    }

    // Main menu and settings
    [Fact]
    public void TheSkipKeyWaitsForTheVideoWhoseEndLoadsTheGame()
    {
        StartMenu();
        // Before Play there is no video, so the skip key does nothing.
        Do("key skip", "wait 0.1");
        Assert.Equal("MainMenu", Scene);
        // The video's end loads the game between 3.8 s and 4.1 s after Play, with no key pressed.
        Do("press Play", "wait 3.8");
        Assert.Equal("MainMenu", Scene);
        Do("wait 0.3");
        Assert.Equal("Game", Scene);
    }

    [Fact]
    public void FinnishIsTheFirstLanguageAndFinnishAgainBringsBackItsClipAndHighlight()
    {
        StartMenu();
        Assert.Equal("Pelaa", TextOf("PlayLabel"));
        Assert.Equal("intro_fi", Clip);
        string screen = Do("press Settings", "press English", "press Finnish", "look");
        Assert.Contains("FinnishSelected: image", screen);
        Assert.DoesNotContain("EnglishSelected", screen);
        Assert.Equal("intro_fi", Clip);
        // Choosing a language stores its code under "language", which is read back on the next
        // start.
        Assert.Equal("fi", PlayerPrefs.GetString("language"));
        Assert.DoesNotContain("SettingsTitle", Do("press CloseSettings", "look"));
    }

    [Fact]
    public void ResolutionsAreTheSixtyHertzModesAndTheMouseSensitivityIsRestored()
    {
        StartMenu();
        Do("press Settings");
        Dropdown resolution = Get<Dropdown>("Resolution");
        // Only the 60 Hz modes are listed, so the 144 Hz duplicates of 1280x720 and 1920x1080 are
        // dropped.
        Assert.Equal(new[] { "1280x720", "1600x900", "1920x1080", "2560x1440" }, resolution.options.Select(o => o.text));
        Assert.Equal("1920x1080", resolution.options[resolution.value].text);
        // Opening the settings saves nothing; only a choice the player makes is stored.
        Assert.Equal("", PlayerPrefs.GetString("Resolution"));
        // A value saved before the start must show in the slider, not the slider's default.
        PlayerPrefs.SetFloat("MouseSensitivity", 2.5f);
        PlayerPrefs.Save();
        Engine.Reset();
        StartMenu();
        Assert.Contains("MouseSensitivity: slider 2.5", Do("press Settings", "look"));
    }

    [Fact]
    public void ChosenResolutionQualityAndFullScreenComeBackOnANewStart()
    {
        StartMenu();
        Do("press Settings", "press FullScreen", "set Quality Low", "set Resolution 1280x720");
        Engine.Reset();
        StartMenu();
        string screen = Do("press Settings", "look");
        Assert.Contains("FullScreen: toggle off", screen);
        Assert.Contains("Quality: dropdown \"Low\"", screen);
        Assert.Contains("Resolution: dropdown \"1280x720\"", screen);
        Assert.Contains("SettingsTitle", screen); // above 720 pixels: the UI keeps its place on the smaller screen
    }

    // Localization
    [Fact]
    public void MissingTranslationsFallBackToAnotherLanguageAndTheFirstOfADuplicateKeyStays()
    {
        WithTranslations(
            "{\"key\": \"a\", \"fi\": \"\", \"en\": \"A\"}, {\"key\": \"b\", \"fi\": \"B\"}, " +
            "{\"key\": \"c\", \"fi\": \"C-fi\", \"en\": \"C-en\", \"sv\": \"C-sv\"}, {\"key\": \"c\", \"fi\": \"again\", \"en\": \"again\", \"sv\": \"again\"}",
            manager =>
            {
                string Load(string language)
                {
                    manager.LoadLocalizedText(language);
                    return string.Join(" ", new[] { "a", "b", "c", "d" }.Select(key => manager.GetLocalization(key)));
                }
                // "a" has an empty Finnish text and so falls back to English. "b" has no English
                // text and so falls back to Finnish. The unknown key "d" comes back as itself.
                Assert.Equal("A B C-fi d", Load("fi"));
                Assert.Equal("A B C-en d", Load("en"));
                Assert.Equal("A B C-sv d", Load("sv"));
                // "de" has no texts at all, so Finnish is used, yet the language is still recorded
                // as "de".
                Assert.Equal("A B C-fi d", Load("de"));
                Assert.Equal("de", manager.CurrentLanguage);
            });
    }

    [Fact]
    public void FormattedKeysFillInTheirArguments()
    {
        WithTranslations("{\"key\": \"score\", \"fi\": \"Pisteet: {0}/{1}\", \"en\": \"Score: {0}/{1}\"}", manager =>
        {
            manager.ChangeLanguge(Language.en);
            Assert.Equal("Score: 30/60", manager.GetLocalization("score", 30, 60));
            // A string that is not a key is still formatted with the arguments.
            Assert.Equal("7 left", manager.GetLocalization("{0} left", 7));
        });
    }

    [Fact]
    public void AMissingTranslationFileLeavesKeysAsTheyAreAndTheLanguageUnchanged()
    {
        WithTranslations(null, manager =>
        {
            // When the file is missing, loading keeps "fi" and still marks the manager ready, so
            // nothing waits on it forever.
            manager.LoadLocalizedText("en");
            Assert.Equal("_play", manager.GetLocalization("_play"));
            Assert.Equal("fi", manager.CurrentLanguage);
            Assert.True(manager.IsReady);
        });
    }

    [Fact]
    public void LocalizedTextTransformsItsTranslationAndLeavesTextWithoutAKey()
    {
        // No scene: LocalizationManager.Instance makes a manager, with the Finnish texts.
        Text label = new GameObject("Label").AddComponent<Text>();
        label.text = "as set";
        LocalizedText localized = label.gameObject.AddComponent<LocalizedText>();
        string Show(string key, TextTransformType transform)
        {
            localized.Key = key;
            localized.TransformType = transform;
            localized.SetText();
            return label.text;
        }
        // An empty key leaves the text that was set on the label untouched.
        Assert.Equal("as set", Show("", TextTransformType.Uppercase));
        Assert.Equal("Pelaa", Show("_play", TextTransformType.Normal));
        Assert.Equal("PELAA", Show("_play", TextTransformType.Uppercase));
        Assert.Equal("pelaa", Show("_play", TextTransformType.Lowercase));
        // An unknown key is shown as itself, and Capitalize raises only its first letter.
        Assert.Equal("No such key", Show("no such key", TextTransformType.Capitalize));
    }

    // Dialogues
    [Fact]
    public void TheNextQueuedDialogueStartsWithItsOwnFirstLine()
    {
        EnterGame();
        // These presses run through the first dialogue's lines into the next queued one.
        Do("key continue", "key continue", "key continue", "key continue", "key continue");
        Assert.Equal("Topi Teräsvilla", TextOf("SpeakerName"));
        Assert.Equal("Minä olen Topi Teräsvilla, työnjohtaja. Klikkaa kohteita ja valitse oikea toimenpide.", TextOf("DialogueText"));
    }

    [Fact]
    public void TheLastEntryLeadsOnByPhase()
    {
        StartGame();
        Do("click Spruces", "press Answer2", "wait 0.5");
        Assert.Null(Host.Find("Answers"));
        Assert.Equal("Dialogue", Map);
        CloseDialogue();
        Assert.NotNull(Host.Find("Answers"));
        Assert.Equal("Player", Map);

        Dialogue blast = Builder.Dialogue("Blast", (Character.TopiTerasvilla, Mood.Normal, "_explode"));
        // This opens the small dialogue, so the test can check that the Explosion phase closes it.
        Do("press Roosa");
        // After the last entry, the phase decides what follows: the explode button here, the score
        // screen for Completed.
        TaskManager.Instance.CurrentPhase = TaskPhase.Explosion;
        DialogueManager.Instance.StartDialogueSingle(blast);
        Do("wait 0.5");
        CloseDialogue();
        Assert.NotNull(Host.Find("Explode"));
        Assert.Null(Host.Find("SmallDialogue"));
        Assert.Null(Host.Find("Answers"));
        Assert.Equal("Player", Map);

        TaskManager.Instance.CurrentPhase = TaskPhase.Completed;
        DialogueManager.Instance.StartDialogueSingle(blast);
        Do("wait 0.5");
        CloseDialogue();
        Assert.NotNull(Host.Find("ScoreScreen"));
    }

    [Fact]
    public void ContinueIsIgnoredWhileThePointerIsOnASideButton()
    {
        EnterGame();
        // At 1920x1080 this point lies on a side button, so the continue press below must be
        // ignored.
        UnityEngine.Object.FindObjectOfType<PlayerInput>().Trigger("point", InputActionPhase.Performed, new Vector2(80, 560));
        Do("key continue");
        Assert.NotEqual(Intro1, TextOf("DialogueText"));
        Screen.SetResolution(1280, 720, true); // the UI scaled down with the screen: the same pixels are beside the button
        Do("key continue");
        Assert.Equal(Intro1, TextOf("DialogueText"));
    }

    [Fact]
    public void ADueHintClosesTheSmallDialogueWhileADialogueHoldsItAndSideButtonsReopenIt()
    {
        StartGame();
        HintDelay(1);
        Do("click Spruces", "press Answer2", "press Topi");
        Assert.Equal(SmallIntro, TextOf("SmallDialogueText"));
        Assert.True(Get<Animator>("Topi").GetBool("Highlighted"));
        // The hint fell due at 1 s, which closes the small dialogue, but no bubble appears while
        // the Spruces dialogue is open.
        Do("wait 1.2");
        Assert.Null(Host.Find("SmallDialogue"));
        Assert.False(Get<Animator>("Topi").GetBool("Highlighted"));
        Assert.Null(Host.Find("SpeechBubble"));
        CloseDialogue();
        // The hint waited through the dialogue and shows once it has closed.
        Do("wait 1.2");
        Assert.NotNull(Host.Find("SpeechBubble"));
        Do("press Roosa");
        Assert.Equal(SmallIntro, TextOf("SmallDialogueText"));
    }

    // Hints
    [Fact]
    public void HintPicksTheFirstPreBlastTaskToDoThenTheTaskOrderManagersNext()
    {
        StartGame();
        HintSystem hints = HintSystem.Instance;
        Assert.Equal("ReindeerHerd", hints.SelectedTask.name);
        Get<TaskObject>("ReindeerHerd").CompletedCorrectly = true;
        // The hint goes to the first pre-blast task that is not completed, and changes only when
        // SelectNewHint is called.
        hints.SelectNewHint();
        Assert.Equal("FieldBarriers", hints.SelectedTask.name);

        TaskManager.Instance.CurrentPhase = TaskPhase.PostBlast;
        hints.SelectNewHint();
        Assert.Equal("RoadBarriersAfterBlast", hints.SelectedTask.name);
        // 11 points at Boulders, the twelfth entry of the post-blast order list; 0 pointed at its
        // first, RoadBarriersAfterBlast.
        TaskOrderManager.Instance.CompletedCount = 11;
        hints.SelectNewHint();
        Assert.Equal("Boulders", hints.SelectedTask.name);
        TaskOrderManager.Instance.CompletedCount = 5; // the small rocks, a bluff: the first post-blast task to do instead
        hints.SelectNewHint();
        Assert.Equal("Containers", hints.SelectedTask.name);
    }

    [Fact]
    public void ACompletedTaskPutsTheHintOffByTheWholeDelay()
    {
        StartGame();
        HintDelay(2);
        // The task completes about 1 s in, which restarts the 2 s delay. So there is still no
        // bubble at 2.2 s, but there is one by 3.1 s.
        Do("wait 1", "click FieldBarriers", "press Answer1", "wait 1.2");
        Assert.True(Get<TaskObject>("FieldBarriers").CompletedCorrectly);
        Assert.Null(Host.Find("SpeechBubble"));
        Do("wait 0.9");
        Assert.NotNull(Host.Find("SpeechBubble"));
    }

    [Fact]
    public void TheHintTakesTheNextTaskWhenADialogueCutsTheSmallDialogueOfTheFinishedOne()
    {
        StartGame();
        HintDelay(3);
        Do("click ReindeerHerd", "press Answer1", "down Reindeer", "move ReindeerPasture", "wait 2", "up", "click Spruces", "press Answer2");
        CloseDialogue();
        Do("wait 4.5");
        Assert.Equal("Peltotien puomit ovat auki.", TextOf("SpeechText"));
    }

    [Fact]
    public void TheSmallDialogueOpenedAgainStaysItsFullTimeFromTheSecondOpening()
    {
        StartGame();
        HintDelay(60);
        // Reopening at 10 s restarts the small dialogue's time: it is still shown 14.5 s later and
        // gone 15.5 s later.
        Do("press Roosa", "wait 10", "press Topi", "wait 14.5");
        Assert.NotNull(Host.Find("SmallDialogue"));
        Do("wait 1");
        Assert.Null(Host.Find("SmallDialogue"));
        Assert.False(Get<Animator>("Topi").GetBool("Highlighted"));

        // The dialogue opens over the small one and is skipped. After that, the small dialogue's
        // time must still run out, and Topi's highlight must end.
        Do("press Roosa", "click Spruces", "press Answer2", "wait 0.5", "key continue"); // a dialogue started and skipped over it
        CloseDialogue();
        Do("wait 15");
        Assert.Null(Host.Find("SmallDialogue"));
        Assert.False(Get<Animator>("Topi").GetBool("Highlighted"));
    }
}
