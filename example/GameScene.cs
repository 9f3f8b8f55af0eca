// Scene 1, Game: the quarry, its tasks, machines and people, and the game's UI.
using System.Collections.Generic;
using Obdeto;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using static Builder;

public static class GameScene
{
    /// <summary>
    /// Layer numbers for the objects built below: 10 for clickable task objects, 11 for target
    /// areas, 12 for the road-end triggers, and 2, Unity's built-in Ignore Raycast layer, for the
    /// no-car zone.
    /// </summary>
    const int TaskLayer = 10, TargetLayer = 11, IgnoreRaycast = 2, RoadEndLayer = 12;
    /// <summary>
    /// Short names for the two speakers used in every dialogue line built here.
    /// </summary>
    const Character Roosa = Character.RoosaRuuti, Topi = Character.TopiTerasvilla;

    /// <summary>
    /// Set by Build before Dialogues, Hud and Wiki run, since all three place their UI under it; a
    /// later Build repoints it to the new canvas.
    /// </summary>
    static Transform canvas;

    /// <summary>
    /// The order of calls matters. The canvas must exist before the UI helpers run. Dialogues must
    /// come before Hud, which links the score screen into the DialogueManager that Dialogues
    /// returns. Hud must come before Player, which looks up the IngameMenu that Hud creates.
    /// </summary>
    public static void Build()
    {
        // These numbers equal a point 80 units back along a 50 degree pitch from the Player
        // position (500, 0, 470): 80 × sin 50° ≈ 61.3 up and 80 × cos 50° ≈ 51.4 back, so z is 470
        // − 51.4 = 418.6. Player's rig uses the same distance and pitch.
        GameObject camera = Obj("Main Camera", null, new Vector3(500, 61.3f, 418.6f));
        camera.transform.rotation = Quaternion.Euler(50, 0, 0);
        // The MainCamera tag is what Camera.main looks up.
        camera.tag = "MainCamera";
        Add<Camera>(camera);
        EventSystem eventSystem = Add<EventSystem>(Obj("EventSystem"));
        Add<LocalizationManager>(Obj("LocalizationManager"));
        Add<AudioManager>(Obj("AudioManager"));
        MainMenuScene.Sound();
        // A 1920 by 1080 root at the origin, so every x and y passed to Ui below is a pixel in
        // that space, and (960, 540) is its centre.
        canvas = Ui("Canvas", null, 0, 0, 1920, 1080).transform;

        // GameManager, UIManager, TaskHistoryManager, ScoreManager and CursorController all share
        // this one object.
        GameObject managers = Obj("Managers");
        GameManager gameManager = Add<GameManager>(managers);
        UIManager uiManager = Add<UIManager>(managers, "eventSystem", eventSystem);
        Add<TaskHistoryManager>(managers);
        ScoreManager scoreManager = Add<ScoreManager>(managers);
        // Each cursor field gets a separate 64 by 64 texture, named for its task mode or drag
        // state.
        Add<CursorController>(managers, "buildTaskCursorImage", Texture("build"), "digTaskCursorImage", Texture("dig"),
            "repairTaskCursorImage", Texture("repair"), "scalingTaskCursorImage", Texture("scaling"),
            "dragAndDropCursorIdleImage", Texture("drag"), "dragAndDropCursorClickImage", Texture("dragging"));
        // Done only after CursorController exists; it is fetched with GetComponent because the Add
        // call above does not keep its result.
        Set(uiManager, "cursorController", managers.GetComponent<CursorController>());
        // Deactivated before any child is made. Every template built under it, such as the
        // particles, spruce, reindeer, rocks, props and patrol agent, therefore stays inactive in
        // the hierarchy: it neither shows nor gets Awake while it sits here.
        GameObject prefabs = Obj("Prefabs");
        prefabs.SetActive(false);
        // The pool's two particle templates are built under the inactive Prefabs object.
        Add<ParticlePool>(Obj("ParticlePool"), "_dustParticle", Particle("Dust", prefabs), "_cleanParticle", Particle("Clean", prefabs));

        // Returns the DialogueManager that Hud later links to the score screen.
        DialogueManager dialogueManager = Dialogues(uiManager);
        Hud(uiManager, scoreManager, dialogueManager);
        Player(gameManager);
        Add<TaskManager>(Obj("TaskManager"));
        Tasks(gameManager, prefabs);

        // Each dialogue is a ScriptableObject made in code. Its strings are translation keys, and
        // its entries are stored in the order listed.
        Add<SceneDialogues>(Obj("SceneDialogues"),
            "gameIntroDialogues", new[]
            {
                Dialogue("Intro1", (Roosa, Mood.Normal, "_intro1"), (Roosa, Mood.Excited, "_intro2")),
                Dialogue("Intro2", (Topi, Mood.Normal, "_intro3"), (Topi, Mood.Normal, "_intro4"))
            },
            "firstHalfCompleteDialogue", Dialogue("FirstHalf", (Roosa, Mood.Excited, "_firstHalfDone"), (Topi, Mood.Normal, "_explode")),
            "secondHalfStartDialogue", Dialogue("SecondHalf", (Topi, Mood.Normal, "_secondHalf")),
            "secondHalfEndDialogue", Dialogue("End", (Roosa, Mood.Excited, "_end1"), (Topi, Mood.Excited, "_end2")),
            "dragAndDropDialogue", Dialogue("Drag", (Roosa, Mood.Normal, "_dragAndDrop")));
        GameObject hints = Obj("HintSystem");
        Add<HintSystem>(hints, "hintDelay", 30f);
    }

    /// <summary>
    /// A new, unfilled 64 by 64 texture; only its name sets it apart.
    /// </summary>
    static Texture2D Texture(string name) => new Texture2D(64, 64) { name = name };

    /// <summary>
    /// Built as a child of the given holder, so it is inactive whenever that holder is.
    /// </summary>
    static GameObject Particle(string name, GameObject prefabs)
    {
        GameObject particle = Obj(name, prefabs.transform);
        Add<ParticleSystem>(particle);
        return particle;
    }

    /// <summary>
    /// Builds one clip per layer, named after the clip plus the layer index. Preset("idle") makes
    /// one layer holding "idle0", and layers = 2 would add a second layer with "idle1". Volume
    /// ranges from 0.8 to 1, while pitch min and max are both 1.
    /// </summary>
    static SoundEffectPreset Preset(string clip, int layers = 1)
    {
        SoundEffectPreset preset = ScriptableObject.CreateInstance<SoundEffectPreset>();
        preset.layers = new SoundEffectPreset.SoundLayer[layers];
        for (int i = 0; i < layers; i++)
            preset.layers[i] = new SoundEffectPreset.SoundLayer { clips = new[] { Clip(clip + i) }, minVolume = 0.8f, maxVolume = 1, minPitch = 1, maxPitch = 1 };
        return preset;
    }

    /// <summary>
    /// With a null parent, the effect's object is made at the scene root.
    /// </summary>
    static SoundEffect Effect(string name, Transform parent, SoundEffectPreset preset)
        => Add<SoundEffect>(Obj(name, parent), "preset", preset);

    /// <summary>
    /// Builds the dialogue UI and the DialogueManager that ties it together: the dark panel, the
    /// portraits, the main and small panels, and an AudioSource that does not play on awake.
    /// </summary>
    static DialogueManager Dialogues(UIManager uiManager)
    {
        GameObject dark = Ui("DarkPanel", canvas, 960, 540, 1920, 1080);
        // Fully transparent black with raycastTarget off, so this full-screen panel neither shows
        // nor catches clicks as built.
        Image darkPanel = Add<Image>(dark, "color", new Color(0, 0, 0, 0), "raycastTarget", false);
        GameObject character = Ui("CharacterPanel", canvas, 220, 330, 300, 400);
        var portraits = new List<GameObject>();
        // The six portraits go to _CharacterGameObjs in this order, Roosa's three moods then
        // Topi's. Each is given the panel's own point and size, so it covers the panel exactly,
        // and each starts inactive.
        foreach (string name in new[] { "RoosaNormal", "RoosaExcited", "RoosaDisappointed", "TopiNormal", "TopiExcited", "TopiDisappointed" })
        {
            Image portrait = Image(name, character.transform, 220, 330, 300, 400);
            portrait.gameObject.SetActive(false);
            portraits.Add(portrait.gameObject);
        }
        GameObject dialogue = Ui("DialoguePanel", canvas, 960, 150, 1200, 300);
        // The small panel and its text start hidden. UIManager gets the panel, and the
        // DialogueManager gets both the panel and its text.
        GameObject small = Ui("SmallDialogue", canvas, 300, 250, 400, 120);
        Text smallText = Text("SmallDialogueText", small.transform, 300, 250);
        small.SetActive(false);
        Set(uiManager, "smallDialoguePanel", small);
        GameObject go = Obj("DialogueManager");
        Source(go);
        // _charImage is an Image added to the portrait panel in white with zero alpha. The typing
        // clips are 0.05 seconds each.
        return Add<DialogueManager>(go, "_CharacterGameObjs", portraits.ToArray(), "_charTransform", character.transform,
            "_diagTransform", dialogue.transform, "_charImage", Add<Image>(character, "color", new Color(1, 1, 1, 0)), "_darkPanel", darkPanel,
            "_nameText", Text("SpeakerName", dialogue.transform, 560, 260), "_diagText", Text("DialogueText", dialogue.transform, 960, 150),
            "typingClips", new[] { Clip("type1", 0.05f), Clip("type2", 0.05f) }, "_smallTextPanelGO", small, "_smallTextPanelText", smallText);
    }

    static void Hud(UIManager uiManager, ScoreManager scoreManager, DialogueManager dialogueManager)
    {
        // The task popup: three answer buttons, their letters and check marks.
        GameObject popup = Ui("TaskPopup", canvas, 1700, 540, 420, 400);
        Add<GraphicRaycaster>(popup);
        GameObject answers = Ui("Answers", popup.transform, 1700, 540, 420, 400);
        Text taskName = Text("TaskName", answers.transform, 1700, 700);
        TaskPopupMenu menu = Add<TaskPopupMenu>(popup, "buttonContainer", answers, "_taskName", taskName);
        var buttons = new TaskPopupButton[3];
        var texts = new Text[3];
        var letters = new GameObject[3];
        var checks = new GameObject[3];
        var crosses = new GameObject[3];
        // Row 0 is wired as the correct answer. It calls ExecuteCorrect and becomes _button and
        // _correctText below, while rows 1 and 2 call the incorrect handlers and fill the
        // incorrect arrays. These three places must stay in step.
        UnityEngine.Events.UnityAction[] actions = { menu.ExecuteCorrect, menu.ExecuteIncorrect1, menu.ExecuteIncorrect2 };
        for (int i = 0; i < 3; i++)
        {
            // Rows sit at y 620, 540 and 460, 80 pixels apart and 60 tall.
            float y = 620 - i * 80;
            GameObject button = Ui("Answer" + (i + 1), answers.transform, 1700, y, 400, 60);
            Add<Image>(button);
            // "ABC".Substring(i, 1) gives the letter A, B or C; the empty key leaves it without a
            // LocalizedText.
            Text letter = Text("Answer" + (i + 1) + "Letter", button.transform, 1520, y, "", "ABC".Substring(i, 1));
            texts[i] = Text("Answer" + (i + 1) + "Text", button.transform, 1720, y);
            // The Button is made inside this argument list, after the row's Image, so
            // GetComponent<Button> on the next line returns this same Button.
            buttons[i] = Add<TaskPopupButton>(button, "button", Add<Button>(button), "letterText", letter, "taskText", texts[i]);
            button.GetComponent<Button>().onClick.AddListener(actions[i]);
            letters[i] = letter.gameObject;
            // Check and cross share one spot at x 1880, right of the text, and both start hidden.
            checks[i] = Text("Answer" + (i + 1) + "Right", button.transform, 1880, y, "", "✓").gameObject;
            crosses[i] = Text("Answer" + (i + 1) + "Wrong", button.transform, 1880, y, "", "✗").gameObject;
            checks[i].SetActive(false);
            crosses[i].SetActive(false);
        }
        // The whole answer container is hidden once its rows are built; the menu holds it as
        // buttonContainer.
        answers.SetActive(false);
        Set(menu, "_button", buttons[0]);
        Set(menu, "_incorrectButtons", new[] { buttons[1], buttons[2] });
        Set(menu, "_correctText", texts[0]);
        Set(menu, "_incorrectText", new[] { texts[1], texts[2] });
        // Check marks and crosses go over for all three rows in row order, unlike the button and
        // text fields, which split the correct row from the incorrect ones.
        Set(menu, "_correntCheckMarks", checks);
        Set(menu, "_incorrectMarks", crosses);
        Set(menu, "aLetterObject", letters[0]);
        Set(menu, "bLetterObject", letters[1]);
        Set(menu, "cLetterObject", letters[2]);
        Set(uiManager, "taskPopupMenu", menu);

        // The progress bar: a handle a counted task, filled as tasks are done.
        GameObject bar = Ui("ProgressBar", canvas, 960, 1040, 800, 20);
        // The fill covers the whole 800 by 20 bar; as a Filled image with fillAmount 0, it starts
        // empty.
        Image fill = Image("ProgressFill", bar.transform, 960, 1040, 800, 20);
        fill.type = UnityEngine.UI.Image.Type.Filled;
        fill.fillAmount = 0;
        // The handle container starts at x 560, the bar's left edge: 960 minus half of 800.
        GameObject handles = Ui("Handles", bar.transform, 560, 1040, 0, 0);
        // The single 20 by 20 handle is an inactive template under the container that Progressbar
        // receives as parentObject.
        GameObject handle = Ui("Handle", handles.transform, 560, 1040, 20, 20);
        Add<ProgressbarHandle>(handle, "animator", Add<Animator>(handle));
        handle.SetActive(false);
        Add<Progressbar>(bar, "handleObject", handle, "parentObject", handles, "panelRectTransform", bar.transform, "fillImage", fill);

        // The progress panel shown over a handle: the task's answers and its history.
        GameObject progress = Ui("TaskProgressPanel", canvas, 560, 900, 0, 0);
        GameObject shown = Ui("ProgressPanel", progress.transform, 560, 900, 600, 200);
        // The name sits 80 pixels above the panel's centre at y 900, near the top of the 200-tall
        // panel.
        Text progressName = Text("ProgressTaskName", shown.transform, 560, 980);
        var options = new List<TaskProgressPanelTask>();
        for (int i = 0; i < 3; i++)
        {
            // Option rows sit at y 940, 900 and 860. Each letter is at x 280, 20 pixels in from
            // the panel's left edge at 560 − 300 = 260.
            float y = 940 - i * 40;
            GameObject option = Ui("Option" + (i + 1), shown.transform, 560, y, 600, 40);
            // Off(Image) disables only the Image component and keeps its object active, while each
            // row object itself is deactivated after it is built.
            options.Add(Add<TaskProgressPanelTask>(option, "letterText", Text("Option" + (i + 1) + "Letter", option.transform, 280, y),
                "taskText", Text("Option" + (i + 1) + "Text", option.transform, 560, y), "backgroundImage", Off(Image("Option" + (i + 1) + "Background", option.transform, 560, y, 600, 40)),
                "okImage", Off(Image("Option" + (i + 1) + "Right", option.transform, 840, y)), "notOkImage", Off(Image("Option" + (i + 1) + "Wrong", option.transform, 840, y))));
            option.SetActive(false);
        }
        // The history entry is an inactive template with History as its parent; TaskProgressPanel
        // receives both.
        GameObject history = Ui("History", shown.transform, 560, 810, 600, 40);
        GameObject entry = Ui("HistoryEntry", history.transform, 560, 810, 40, 40);
        Add<TaskHistoryPanel>(entry, "letterText", Text("HistoryLetter", entry.transform, 560, 810), "okImage", Off(Image("HistoryRight", entry.transform, 580, 810)),
            "notOkImage", Off(Image("HistoryWrong", entry.transform, 580, 810)));
        entry.SetActive(false);
        shown.SetActive(false);
        Add<TaskProgressPanel>(progress, "taskProgressPanel", shown, "taskNameText", progressName, "taskList", options,
            "historyPanelTemplate", entry, "historyPanelTemplateParent", history);

        // The task-mode buttons and the panel that names them.
        GameObject hover = Ui("HoverPanel", canvas, 1860, 300, 0, 0);
        // The info box sits 160 pixels left of the mode buttons' column at x 1860 and starts
        // hidden.
        GameObject info = Ui("HoverInfo", hover.transform, 1700, 300, 200, 40);
        Add<HoverPanel>(hover, "panel", info, "nameText", Text("HoverName", info.transform, 1700, 300));
        info.SetActive(false);
        // Buttons stack downward from y 400 in steps of 60, named from the enum value, such as
        // BuildMode and DigMode; each highlight child starts hidden.
        TaskMode[] modes = { TaskMode.Build, TaskMode.Dig, TaskMode.Repair, TaskMode.Scaling };
        for (int i = 0; i < modes.Length; i++)
        {
            GameObject button = Ui(modes[i] + "Mode", hover.transform, 1860, 400 - i * 60, 50, 50);
            GameObject on = Image(modes[i] + "ModeOn", button.transform, 1860, 400 - i * 60, 50, 50).gameObject;
            on.SetActive(false);
            Add<TaskButton>(button, "task", modes[i], "highlight", on);
        }

        // The characters' side buttons, the hint bubble and the blast button.
        GameObject side = Ui("SideButtons", canvas, 100, 600, 0, 0);
        Add<GraphicRaycaster>(side);
        // Roosa's button sits below Topi's, at y 560 against 640. Only Topi's button gets an
        // Animator, which is passed as tvAnimator.
        Button roosa = Button("Roosa", side.transform, 80, 560, "_roosa");
        Button topi = Button("Topi", side.transform, 80, 640, "_topi");
        Set(uiManager, "sideButtons", Add<SideButtons>(side, "rtvhButton", roosa, "tvButton", topi, "tvAnimator", Add<Animator>(topi.gameObject)));
        GameObject bubble = Ui("SpeechBubble", canvas, 300, 720, 400, 100);
        Text bubbleText = Text("SpeechText", bubble.transform, 300, 720);
        bubble.SetActive(false);
        // The speech bubble system gets both side buttons' transforms, the hidden bubble and the
        // bubble's text.
        Add<SpeechBubbleSystem>(Obj("SpeechBubbleSystem"), "_appearDisappearTime", 0.3f, "_speechBubble", bubble, "_text", bubbleText,
            "_tv", topi.transform, "_rthv", roosa.transform);
        // Built at the screen centre and hidden. The ExplodeButton that UIManager holds sits on a
        // separate root object and only references it.
        Button explode = Button("Explode", canvas, 960, 540, "_explodeButton");
        // Progress value 1 here, against 2 on the score screen below.
        Add<MusicProgressTrigger>(explode.gameObject, "newProgress", 1, "triggerWhenEnabled", true);
        explode.gameObject.SetActive(false);
        Set(uiManager, "explodeButton", Add<ExplodeButton>(Obj("ExplodeButton"), "explodeButton", explode));

        // The menus: the in-game menu and the wiki with its instructions.
        GameObject menuPanel = Ui("MenuPanel", canvas, 960, 540, 400, 400);
        // IngameMenu lives on its own active root object while its panel starts hidden; that is
        // what lets Player find it later.
        IngameMenu ingameMenu = Add<IngameMenu>(Obj("IngameMenu"), "_menuContainer", menuPanel, "_uiSound", Add<UISound>(menuPanel));
        // The three panel buttons are wired before the panel is hidden. The Menu button at the top
        // right stays on the canvas itself.
        Button("Continue", menuPanel.transform, 960, 640, "_continue", ingameMenu.CloseMenu);
        Button("BackToMainMenu", menuPanel.transform, 960, 560, "_backToMenu", ingameMenu.ReturnToMenu);
        Button("ExitGame", menuPanel.transform, 960, 480, "_exit", ingameMenu.ExitGame);
        menuPanel.SetActive(false);
        Button("Menu", canvas, 1860, 1040, "_menu", ingameMenu.OpenMenu);
        Wiki();

        // The score screen, shown when the game ends.
        GameObject score = Ui("ScoreScreen", canvas, 960, 540, 800, 400);
        // The title has a translation key and no text; the score line below has neither.
        Text("ScoreTitle", score.transform, 960, 620, "_score");
        ScoreScreen scoreScreen = Add<ScoreScreen>(score, "scoreText", Text("Score", score.transform, 960, 540));
        Add<MusicProgressTrigger>(score, "newProgress", 2, "triggerWhenEnabled", true);
        score.SetActive(false);
        // The same ScoreScreen is linked three ways: as a public field on ScoreManager, as its
        // object on UIManager, and as the component on DialogueManager.
        scoreManager.scoreScreen = scoreScreen;
        Set(uiManager, "scoreScreenObj", score);
        Set(dialogueManager, "_scoreScreen", scoreScreen);
    }

    /// <summary>
    /// Disables only the Image component; the object and its children stay active.
    /// </summary>
    static Image Off(Image image)
    {
        image.enabled = false;
        return image;
    }

    /// <summary>
    /// Deactivates the whole object; used for built-result objects that start hidden.
    /// </summary>
    static GameObject Off(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static void Wiki()
    {
        // The wiki and the instructions live under WikiMenu. The Help button that opens it sits on
        // the canvas just below the Menu button, at y 980 against 1040.
        GameObject wikiMenu = Ui("WikiMenu", canvas, 960, 540, 600, 400);
        WikiMenu menu = Add<WikiMenu>(Obj("WikiMenuManager"), "_menuContainer", wikiMenu);
        Button("Help", canvas, 1860, 980, "_help", menu.OpenMenu);
        Button("OpenWiki", wikiMenu.transform, 960, 620, "_wiki", menu.OpenWiki);
        Button("OpenInstructions", wikiMenu.transform, 960, 540, "_instructions", menu.OpenInstructions);
        MainMenuScene.Clicking(Button("CloseHelp", wikiMenu.transform, 960, 460, "_close", menu.CloseAll), s => s.PlayCancelSound);
        GameObject instructions = Ui("Instructions", wikiMenu.transform, 960, 540, 800, 600);
        Text("InstructionsText", instructions.transform, 960, 600, "_instructionsText");
        MainMenuScene.Clicking(Button("CloseInstructions", instructions.transform, 960, 300, "_close", menu.CloseInstructions), s => s.PlayCancelSound);
        instructions.SetActive(false);
        GameObject wiki = Ui("Wiki", wikiMenu.transform, 960, 540, 800, 800);
        // The content is 1500 tall inside an 800-tall view, so it extends past the view. Section
        // titles fall at y 900, 400 and −100, 500 apart.
        GameObject content = Ui("WikiContent", wiki.transform, 960, 540, 600, 1500);
        var titles = new List<RectTransform>();
        for (int i = 0; i < 3; i++)
        {
            GameObject title = Ui("WikiSection" + (i + 1), content.transform, 960, 900 - i * 500, 600, 100);
            Text("WikiSection" + (i + 1) + "Text", title.transform, 960, 900 - i * 500, "_wikiSection" + (i + 1));
            titles.Add((RectTransform)title.transform);
        }
        WikiPanel panel = Add<WikiPanel>(wiki, "_contentPanel", content.transform, "_contentTitles", titles);
        // The bar spans x 1330 to 1350, just inside the right edge of the 800-wide view, which
        // ends at 960 + 400 = 1360.
        Scrollbar scrollbar = Add<Scrollbar>(Ui("WikiScrollbar", wiki.transform, 1340, 540, 20, 800));
        UISound scrollSound = Add<UISound>(scrollbar.gameObject);
        // The new slider value is ignored; the sound handler is given the scrollbar itself.
        scrollbar.onValueChanged.AddListener(_ => scrollSound.PlayScrollbarMoveSound(scrollbar));
        for (int i = 0; i < 3; i++)
        {
            // A copy is made on each pass because a for loop shares one i across all passes, so
            // lambdas capturing i would all see its final value, 3.
            int section = i;
            // The jump buttons sit right of the view at x 1460, at y 800, 740 and 680.
            Button("GoToSection" + (i + 1), wiki.transform, 1460, 800 - i * 60, "_wikiSection" + (i + 1), () => panel.JumpToPosition(section));
        }
        MainMenuScene.Clicking(Button("CloseWiki", wiki.transform, 1460, 200, "_close", menu.CloseWiki), s => s.PlayCancelSound);
        wiki.SetActive(false);
        wikiMenu.SetActive(false);
        // The containers are handed over only after every button is built and both panels are
        // hidden.
        Set(menu, "_wikiContainer", wiki);
        Set(menu, "_instructionsContainer", instructions);
    }

    // The camera rig: PlayerController and PlayerMovement, with the Input System maps as the game's input asset binds them.
    static void Player(GameManager gameManager)
    {
        GameObject player = Obj("Player", null, new Vector3(500, 0, 470));
        // The rig's 50 degree pitch and distance of 80 match the camera placed in Build and the
        // AutomaticCameraMovement values below.
        PlayerMovement movement = Add<PlayerMovement>(player, "_cameraDirection", Quaternion.Euler(50, 0, 0), "_distance", 80f);
        PlayerInput input = Add<PlayerInput>(player);
        PlayerController controller = Add<PlayerController>(player, "playerInput", input, "playerMovement", movement);
        Set(gameManager, "automaticCameraMovement", Add<AutomaticCameraMovement>(player, "_autoDistance", 80f, "_autoPos", new Vector3(500, 0, 470),
            "_autoRot", Quaternion.Euler(50, 0, 0), "_cameraDirection", Quaternion.Euler(50, 0, 0)));
        // AutomaticCameraMovement starts disabled, with GameManager holding a reference to it.
        player.GetComponent<AutomaticCameraMovement>().enabled = false;
        // This works only because Hud ran first and put IngameMenu on an active object.
        // FindObjectOfType skips inactive objects and returns null when it finds none, and the
        // menu bindings below need this instance.
        IngameMenu menu = Object.FindObjectOfType<IngameMenu>();
        // The Player map's point action feeds two controller handlers.
        input.Bind("Player", "point", controller.OnMousePosition);
        input.Bind("Player", "point", controller.OnMouseMovement);
        input.Bind("Player", "delta", controller.OnMouseRotate);
        input.Bind("Player", "movement", controller.OnMovement);
        input.Bind("Player", "zoom", controller.OnMouseZoom);
        input.Bind("Player", "rotate", controller.OnMouseRotateToggle);
        input.Bind("Player", "keyrotate", controller.OnKeyRotate);
        input.Bind("Player", "sprint", controller.OnSprint);
        input.Bind("Player", "select", controller.OnMouseSelect);
        input.Bind("Player", "deselect", controller.OnMouseDeselect);
        // The menu action is bound to the same handler in each of the three maps.
        foreach (string map in new[] { "Player", "Dialogue", "Explosion" })
            input.Bind(map, "menu", menu.ToggleMenuKeyboard);
        // The Dialogue and Explosion maps also get pointer position, and the Dialogue map also
        // gets continue.
        input.Bind("Dialogue", "point", controller.OnMousePosition);
        input.Bind("Dialogue", "continue", controller.ContinueDialogue);
        input.Bind("Explosion", "point", controller.OnMousePosition);
        Set(gameManager, "playerController", controller);
        Set(gameManager, "playerMovement", movement);
    }

    // A task: its answers, hint and dialogues as translation keys.
    static T Answers<T>(GameObject go, TaskPhase phase, int incorrectAnswers, string key, params Dialogue[] incorrect) where T : TaskObject
        => Add<T>(go, "_taskPhase", phase, "_incorrectAnswerCount", incorrectAnswers, "_taskName", key, "_correctTask", key + "A",
            "_incorrectTask", new[] { key + "B", key + "C" }, "_taskHint", key + "Hint",
            "_correctDialogue", Dialogue(go.name + "Right", (Roosa, Mood.Excited, key + "Right")), "_incorrectDialogues", new List<Dialogue>(incorrect));

    // A task on its own clickable object (layer 10), with a TaskController.
    static T Task<T>(string name, Vector3 position, Vector3 size, TaskPhase phase, int incorrectAnswers, string key, params Dialogue[] incorrect) where T : TaskObject
    {
        // The task's box sits at the scene root on layer 10, and its TaskController lists only
        // this task. Callers that add a post-blast task to the same object replace that list.
        T task = Answers<T>(Box(name, null, position, size, TaskLayer), phase, incorrectAnswers, key, incorrect);
        Add<TaskController>(task.gameObject, "taskObjects", new List<TaskObject> { task });
        return task;
    }

    /// <summary>
    /// The dialogue's name and its single line's key are the same string. Topi speaks unless
    /// another character is passed, as the task order dialogues do with Roosa.
    /// </summary>
    static Dialogue Wrong(string key, Character character = Topi) => Dialogue(key, (character, Mood.Disappointed, key));

    // A highlight child, as the game's prefabs carry one, for tasks and drawn objects whose own Start or Awake does not make one.
    static HighlightableObject[] Highlight(GameObject task)
    {
        // The child sits at the task's own origin with its own empty mesh and a material named
        // Highlight. Callers that ignore the returned array still keep the child.
        GameObject go = Obj(task.name + "Highlight", task.transform);
        Add<MeshFilter>(go, "mesh", new Mesh());
        Add<MeshRenderer>(go).sharedMaterial = new Material { name = "Highlight" };
        return new[] { Add<HighlightableObject>(go) };
    }

    // A target area under the object of its task, at a world position.
    static TargetObject Target(string name, Component task, Vector3 position, Vector3 size, bool insideArea)
    {
        // Made at local zero and then moved to a world position, so the position given does not
        // depend on where the task is. Callers also pass plain Transforms as the Component.
        GameObject go = Box(name, task.transform, Vector3.zero, size, TargetLayer);
        go.transform.position = position;
        // An invisible trigger: the collider reports overlaps instead of blocking, and the
        // renderer is off.
        go.GetComponent<BoxCollider>().isTrigger = true;
        go.GetComponent<MeshRenderer>().enabled = false;
        return Add<TargetObject>(go, "_insideArea", insideArea);
    }

    static GameObject Animated(string name, Transform parent, Vector3 position, Vector3 size)
    {
        GameObject go = Box(name, parent, position, size, TaskLayer);
        Add<Animator>(go);
        return go;
    }

    static void Tasks(GameManager gameManager, GameObject prefabs)
    {
        // The centre is at y −1 with a height of 2, so the top face is at y 0.
        Box("Ground", null, new Vector3(500, -1, 500), new Vector3(1000, 2, 1000));

        // Pre-blast: the spruces (answers only), the reindeer (a drag), the containers (a build), the field barriers, the road barriers and the workers.
        GameObject spruce = Box("Spruce", prefabs.transform, Vector3.zero, new Vector3(2, 8, 2));
        var sprucePlaces = new List<Location>();
        // Places at x 440, 446, 452 and 458, with z alternating 530 and 535 through i % 2 * 5. The
        // y of 4 is half the spruce's height of 8.
        for (int i = 0; i < 4; i++)
            sprucePlaces.Add(new Location { Position = new Vector3(440 + i * 6, 4, 530 + i % 2 * 5), Rotation = Quaternion.identity });
        // DrawObjects gets the inactive spruce template and the four places.
        DrawObjects trees = Add<DrawObjects>(Obj("SpruceTrees"), "prefabObjects", new List<GameObject> { spruce }, "locations", sprucePlaces);
        // Add<SpruceTask> finds the SpruceTask that Task just created and sets two more fields on
        // it, rather than adding a second one.
        Add<SpruceTask>(Task<SpruceTask>("Spruces", new Vector3(450, 2, 520), new Vector3(8, 4, 8), TaskPhase.PreBlast, 2, "_spruces",
            Wrong("_sprucesWrongB"), Wrong("_sprucesWrongC")).gameObject, "drawObjects", trees, "bluffObject", true);

        GameObject reindeer = Box("Reindeer", prefabs.transform, Vector3.zero, new Vector3(2, 2, 3), TaskLayer);
        Add<Rigidbody>(reindeer);
        Highlight(reindeer);
        // The herd is given _reindeerCount 3 and _reindeerRadius 6f. Its pasture target is a 30 by
        // 30 trigger at world (448, 0, 452).
        ReindeerTask herd = Task<ReindeerTask>("ReindeerHerd", new Vector3(480, 1, 525), new Vector3(6, 2, 6), TaskPhase.PreBlast, 1, "_reindeer", Wrong("_reindeerWrong"));
        GameObject reindeerSound = Obj("ReindeerSound", herd.transform);
        Set(herd, "_reindeerObj", reindeer);
        Set(herd, "_reindeerCount", 3);
        Set(herd, "_reindeerRadius", 6f);
        Set(herd, "reindeerSound", Source(reindeerSound, Clip("reindeer", 2)));
        Set(herd, "_targetObjectList", new List<TargetObject> { Target("ReindeerPasture", herd, new Vector3(448, 0, 452), new Vector3(30, 20, 30), true) });

        ContainerTask containers = Task<ContainerTask>("Containers", new Vector3(522, 2, 515), new Vector3(6, 4, 3), TaskPhase.PreBlast, 2, "_containers",
            Wrong("_containersWrongB"), Wrong("_containersWrongC"));
        // The highlight child made here is collected again later for ContainersPostBlast with
        // GetComponentsInChildren.
        Set(containers, "bluffObject", true);
        Set(containers, "highlightableObjects", Highlight(containers.gameObject));
        Set(containers, "_targetObjectList", new List<TargetObject> { Target("ContainerSite", containers, new Vector3(525, 0, 450), new Vector3(10, 4, 6), true) });

        // No wrong dialogues are passed, so that list is empty. The two barriers sit 6 units to
        // each side.
        FieldBarriersTask field = Task<FieldBarriersTask>("FieldBarriers", new Vector3(445, 1, 490), new Vector3(4, 2, 2), TaskPhase.PreBlast, 1, "_fieldBarriers");
        Set(field, "_needToClose", true);
        Set(field, "taskObjectList", new List<GameObject>
        {
            Animated("FieldBarrier1", field.transform, new Vector3(-6, 0, 0), new Vector3(1, 2, 1)),
            Animated("FieldBarrier2", field.transform, new Vector3(6, 0, 0), new Vector3(1, 2, 1))
        });

        // With the task at x 500 and local offsets of ±70, the barriers stand at world x 430 and
        // 570, z 560. x 430 is also the Hilux's patrol line.
        BarrierTask barrier = Task<BarrierTask>("RoadBarriers", new Vector3(500, 1, 548), new Vector3(4, 2, 2), TaskPhase.PreBlast, 1, "_roadBarriers");
        var barriers = new List<GameObject>
        {
            Animated("BarrierWest", barrier.transform, new Vector3(-70, 0, 12), new Vector3(2, 2, 12)),
            Animated("BarrierEast", barrier.transform, new Vector3(70, 0, 12), new Vector3(2, 2, 12))
        };
        // The zone spans x 460 to 540 and z 554 to 566, between the two barriers. It is a trigger
        // on the Ignore Raycast layer and is shared with the post-blast barrier task.
        GameObject zone = Box("NoCarZone", null, new Vector3(500, 0.5f, 560), new Vector3(80, 4, 12), IgnoreRaycast);
        zone.GetComponent<BoxCollider>().isTrigger = true;
        Set(barrier, "taskObjectList", barriers);
        Set(barrier, "_noCarZone", zone.GetComponent<Collider>());

        WorkerTask workers = Task<WorkerTask>("Workers", new Vector3(470, 1, 500), new Vector3(4, 2, 4), TaskPhase.PreBlast, 2, "_workers",
            Wrong("_workersWrongB"), Wrong("_workersWrongC"));
        var workerList = new List<GameObject>();
        var workerTransforms = new List<Transform>();
        // Two workers at local x −1.5 and 1.5, 3 units forward. Each builds its own presets, and
        // its voice effect and idleVoiceLine hold the same idle preset.
        for (int i = 0; i < 2; i++)
        {
            GameObject worker = Box("Worker" + (i + 1), workers.transform, new Vector3(i * 3 - 1.5f, 0, 3), new Vector3(1, 2, 1), TaskLayer);
            Add<Animator>(worker);
            Add<NavMeshAgent>(worker, "speed", 10f);
            Add<Rigidbody>(worker);
            Add<RepeatSound>(worker);
            SoundEffectPreset idle = Preset("idle"), orderLine = Preset("order");
            Add<Worker>(worker, "voiceSound", Effect("Voice", worker.transform, idle), "receiveOrderVoiceLine", orderLine, "idleVoiceLine", idle);
            workerList.Add(worker);
            workerTransforms.Add(worker.transform);
        }
        Set(workers, "taskObjectList", workerList);
        // Three world points made at the scene root: the safe place, one by the containers and one
        // by the cliff.
        Set(workers, "_correctPos", Obj("WorkersSafePlace", null, new Vector3(540, 0, 440)).transform);
        Set(workers, "_incorrectContainerPos", Obj("WorkersContainerPlace", null, new Vector3(520, 0, 510)).transform);
        Set(workers, "_incorrectCliffPos", Obj("WorkersCliffPlace", null, new Vector3(500, 0, 580)).transform);
        // Gets the workers' transforms in the order they were made.
        Add<PreBlastObjectTransform>(Obj("WorkerPlaces"), "defaulTransformArray", workerTransforms.ToArray());

        // The warning sign (a drag), the big rocks (a drag, again after the blast), the field road's barriers (closed now, opened after the blast),
        // the machine in the pit (a drag out of it), the machine far off and the gate (answers only).
        GameObject signs = Obj("BlastSigns", null, new Vector3(560, 0, 500));
        GameObject blastSign = Box("BlastSign", signs.transform, new Vector3(0, 1, 0), new Vector3(1, 2, 0.3f), TaskLayer);
        Add<Rigidbody>(blastSign);
        // Put straight on the sign rather than through Task. The sign keeps its own small box, and
        // the TaskController and target go on the parent signs object.
        SignsTask signTask = Answers<SignsTask>(blastSign, TaskPhase.PreBlast, 1, "_sign", Wrong("_signWrong"));
        Set(signTask, "_targetObjectList", new List<TargetObject> { Target("BlastSignPlace", signs.transform, new Vector3(540, 0, 462), new Vector3(8, 20, 8), true) });
        Add<TaskController>(signs, "taskObjects", new List<TaskObject> { signTask });

        GameObject bigRock = Box("BigRock", prefabs.transform, Vector3.zero, new Vector3(2, 2, 2), TaskLayer);
        Add<Rigidbody>(bigRock);
        Highlight(bigRock);
        BigRockTask bigRocks = Task<BigRockTask>("BigRocks", new Vector3(560, 1, 520), new Vector3(6, 2, 6), TaskPhase.PreBlast, 2, "_bigRocks",
            Wrong("_bigRocksWrongB"), Wrong("_bigRocksWrongC"));
        var rockPlaces = new List<Location>();
        for (int i = 0; i < 3; i++)
            rockPlaces.Add(new Location { Position = new Vector3(556 + i * 5, 1.5f, 518 + i % 2 * 5), Rotation = Quaternion.identity });
        DrawObjects rockDrawer = Add<DrawObjects>(bigRocks.gameObject, "prefabObjects", new List<GameObject> { bigRock }, "locations", rockPlaces);
        Set(bigRocks, "drawObjects", rockDrawer);
        Set(bigRocks, "_targetObjectList", new List<TargetObject> { Target("RockPile", bigRocks, new Vector3(512, 5, 466), new Vector3(20, 10, 20), true) });
        // A second task type on the same object that shares the same DrawObjects. The
        // TaskController made by Task is then given both tasks, pre-blast first.
        BigrocksPostblast bigRocksAfter = Answers<BigrocksPostblast>(bigRocks.gameObject, TaskPhase.PostBlast, 1, "_bigRocksAfter", Wrong("_bigRocksAfterWrong"));
        Set(bigRocksAfter, "drawObjects", rockDrawer);
        Set(bigRocksAfter, "_targetObjectList", new List<TargetObject> { Target("RockPileAfter", bigRocks, new Vector3(565, 5, 490), new Vector3(20, 10, 20), true) });
        Set(bigRocks.GetComponent<TaskController>(), "taskObjects", new List<TaskObject> { bigRocks, bigRocksAfter });

        FieldBarrierCloseTask fieldRoad = Task<FieldBarrierCloseTask>("FieldRoad", new Vector3(410, 1, 530), new Vector3(4, 2, 2), TaskPhase.PreBlast, 1, "_fieldRoad");
        var fieldRoadBarriers = new List<GameObject>
        {
            Animated("FieldRoadBarrier1", fieldRoad.transform, new Vector3(-5, 0, 0), new Vector3(1, 2, 1)),
            Animated("FieldRoadBarrier2", fieldRoad.transform, new Vector3(5, 0, 0), new Vector3(1, 2, 1))
        };
        // The post-blast task on the same object shares the same barrier list, and the pre-blast
        // task keeps a reference to it.
        FieldBarriersTask fieldRoadAfter = Answers<FieldBarriersTask>(fieldRoad.gameObject, TaskPhase.PostBlast, 1, "_fieldRoadAfter");
        Set(fieldRoad, "taskObjectList", fieldRoadBarriers);
        Set(fieldRoad, "fieldBarriersTask", fieldRoadAfter);
        Set(fieldRoadAfter, "taskObjectList", fieldRoadBarriers);
        Set(fieldRoad.GetComponent<TaskController>(), "taskObjects", new List<TaskObject> { fieldRoad, fieldRoadAfter });

        // The parent holds the TaskController, with the machine and both targets as its children.
        GameObject pit = Obj("PitMachine", null, new Vector3(455, 0, 478));
        GameObject pitMachine = Box("PitExcavator", pit.transform, new Vector3(0, 1.5f, 0), new Vector3(4, 3, 6), TaskLayer);
        Add<Rigidbody>(pitMachine);
        ExcavatorPitTask pitTask = Answers<ExcavatorPitTask>(pitMachine, TaskPhase.PreBlast, 2, "_pitExcavator", Wrong("_pitExcavatorWrongB"), Wrong("_pitExcavatorWrongC"));
        Set(pitTask, "taskObjectList", new List<GameObject> { pitMachine });
        Set(pitTask, "_targetObjectList", new List<TargetObject>
        {
            Target("PitExit", pit.transform, new Vector3(478, 5, 448), new Vector3(20, 10, 20), true),
            Target("PitFloor", pit.transform, new Vector3(470, 0, 488), new Vector3(6, 2, 6), true)
        });
        Add<TaskController>(pit, "taskObjects", new List<TaskObject> { pitTask });

        ExcavatorFarTask far = Task<ExcavatorFarTask>("FarExcavator", new Vector3(485, 1.5f, 462), new Vector3(4, 3, 6), TaskPhase.PreBlast, 2, "_farExcavator",
            Wrong("_farExcavatorWrongB"), Wrong("_farExcavatorWrongC"));
        Set(far, "bluffObject", true);
        Set(far, "rigidbodys", new Rigidbody[0]);
        Set(far, "highlightableObjects", Highlight(far.gameObject));
        Set(far, "_targetObjectList", new List<TargetObject> { Target("FarExcavatorShelter", far, new Vector3(497, 0, 452), new Vector3(6, 2, 6), true) });

        TaskOpenClose gate = Task<TaskOpenClose>("Gate", new Vector3(420, 1, 540), new Vector3(2, 2, 2), TaskPhase.PreBlast, 1, "_gate");
        Set(gate, "bluffObject", true);
        // A thin beam 8 long, 1 unit up and 4 units forward of the gate along z.
        Set(gate, "beamObject", Box("GateBeam", gate.transform, new Vector3(0, 1, 4), new Vector3(0.3f, 0.3f, 8)));

        // Post-blast: the road barriers again, the collapsed road, the excavator's repair, the small rocks and the boulders at the pit bottom.
        GameObject afterBlast = Obj("RoadBarriersAfterBlast", barrier.transform);
        Add<MeshFilter>(afterBlast, "mesh", new Mesh());
        // A child of the road barrier task's object. It reuses the same two barriers and no-car
        // zone, and the road barrier controller is given both tasks.
        BarrierPostblastTask barrierPost = Answers<BarrierPostblastTask>(afterBlast, TaskPhase.PostBlast, 1, "_roadBarriersAfter");
        Set(barrierPost, "taskObjectList", barriers);
        Set(barrierPost, "_noCarZone", zone.GetComponent<Collider>());
        Set(barrier.GetComponent<TaskController>(), "taskObjects", new List<TaskObject> { barrier, barrierPost });

        CollapsedRoad road = Task<CollapsedRoad>("CollapsedRoad", new Vector3(520, 0.5f, 535), new Vector3(8, 1, 4), TaskPhase.PostBlast, 1, "_collapsedRoad", Wrong("_collapsedRoadWrong"));
        Set(road, "taskObjectList", new List<GameObject> { Obj("RoadPile", road.transform, new Vector3(0, 0, 0)) });
        Set(road, "landworkSound", Effect("LandworkSound", null, Preset("landwork")));

        // Made with Box rather than Task, at the root, so its TaskController is added separately
        // below.
        GameObject excavator = Box("Excavator", null, new Vector3(465, 1.5f, 470), new Vector3(4, 3, 6), TaskLayer);
        GameObject engine = Obj("EngineSound", excavator.transform);
        AudioSource engineSource = Add<AudioSource>(engine, "clip", Clip("engine", 4), "loop", true);
        // Both crossfaders drive the same looping engine source. Volume runs from 0.3 to 1 and
        // pitch from 0.8 to 1.2, each a straight line over inputs 0 to 1.
        Add<CrossfadeSound>(excavator, "crossfaders", new[]
        {
            new CrossfadeSound.Crossfader { faderType = CrossfadeSound.FaderType.volume, curve = AnimationCurve.Linear(0, 0.3f, 1, 1), source = engineSource },
            new CrossfadeSound.Crossfader { faderType = CrossfadeSound.FaderType.pitch, curve = AnimationCurve.Linear(0, 0.8f, 1, 1.2f), source = engineSource }
        });
        Add<NavMeshAgent>(excavator, "speed", 15f);
        Add<ExcavatorNavMesh>(excavator);
        ExcavatorPostblastTask repair = Answers<ExcavatorPostblastTask>(excavator, TaskPhase.PostBlast, 1, "_excavator", Wrong("_excavatorWrongB"), Wrong("_excavatorWrongA"));
        Set(repair, "_brokenMaterial", new Material { name = "broken" });
        Set(repair, "repairSound", Source(Obj("RepairSound", excavator.transform), Clip("repair", 2)));
        Highlight(excavator);
        Add<TaskController>(excavator, "taskObjects", new List<TaskObject> { repair });

        // Answers goes on a plain object with an empty MeshFilter. The four rocks are its children
        // at local x −6, −2, 2 and 6, with z alternating 0 and 4.
        SmallRocksTask rocks = Answers<SmallRocksTask>(Obj("SmallRocks", null, new Vector3(490, 0.5f, 485)), TaskPhase.PostBlast, 1, "_smallRocks", Wrong("_smallRocksWrong"));
        Set(rocks, "bluffObject", true);
        Set(rocks, "multipleTasks", true);
        Add<MeshFilter>(rocks.gameObject, "mesh", new Mesh());
        var rockList = new List<GameObject>();
        for (int i = 0; i < 4; i++)
        {
            rockList.Add(Box("Rock" + (i + 1), rocks.transform, new Vector3(i * 4 - 6, 0, i % 2 * 4), new Vector3(1.5f, 1, 1.5f), TaskLayer));
            Highlight(rockList[i]);
        }
        Set(rocks, "rockList", rockList);
        Add<TaskController>(rocks.gameObject, "taskObjects", new List<TaskObject> { rocks });

        BouldersLargeTask boulders = Task<BouldersLargeTask>("Boulders", new Vector3(500, 1, 505), new Vector3(6, 2, 4), TaskPhase.PostBlast, 1, "_boulders", Wrong("_bouldersWrong"));
        var boulderBodies = new List<Rigidbody>();
        // Boulders at local x −2, 0 and 2; their rigidbodies go to the task as an array.
        for (int i = 0; i < 3; i++)
            boulderBodies.Add(Add<Rigidbody>(Box("Boulder" + (i + 1), boulders.transform, new Vector3(i * 2 - 2, 1, 0), new Vector3(1.5f, 1.5f, 1.5f))));
        Set(boulders, "rigidbodys", boulderBodies.ToArray());
        Set(boulders, "highlightableObjects", Highlight(boulders.gameObject));
        Set(boulders, "bouldersSound", Source(Obj("BouldersSound", boulders.transform), Clip("boulders", 2)));

        // The ditch and the safety berm (the excavator's), the topsoil, the rocks on the road, the containers again and the small boulders.
        DitchTask ditch = Task<DitchTask>("Ditch", new Vector3(540, 0.5f, 500), new Vector3(6, 1, 3), TaskPhase.PostBlast, 2, "_ditch", Wrong("_ditchWrong"));
        // Three targets 7 units apart at x 533, 540 and 547, named for 3, 5 and 10 metres.
        Set(ditch, "_targetObjectList", new List<TargetObject>
        {
            Target("Ditch3m", ditch, new Vector3(533, 0, 490), new Vector3(5, 2, 5), true),
            Target("Ditch5m", ditch, new Vector3(540, 0, 490), new Vector3(5, 2, 5), true),
            Target("Ditch10m", ditch, new Vector3(547, 0, 490), new Vector3(5, 2, 5), true)
        });
        // The dug result starts hidden, as does the built berm below.
        Set(ditch, "taskObjectList", new List<GameObject> { Off(Obj("DitchDug", ditch.transform)) });
        Set(ditch, "landworkSound", Effect("DitchSound", ditch.transform, Preset("landwork")));

        TurvavalliTask berm = Task<TurvavalliTask>("SafetyBerm", new Vector3(530, 0.5f, 478), new Vector3(10, 1, 2), TaskPhase.PostBlast, 2, "_berm",
            Wrong("_bermWrongB"), Wrong("_bermWrongC"));
        Set(berm, "taskObjectList", new List<GameObject> { Off(Obj("SafetyBermBuilt", berm.transform)) });
        Set(berm, "landworkSounds", new[] { Effect("BermSound", berm.transform, Preset("landwork")) });
        Set(berm, "rigidbodys", new Rigidbody[0]);
        Set(berm, "highlightableObjects", Highlight(berm.gameObject));

        TopsoilTask topsoil = Task<TopsoilTask>("Topsoil", new Vector3(555, 0.5f, 535), new Vector3(8, 1, 8), TaskPhase.PostBlast, 1, "_topsoil",
            Wrong("_topsoilWrongB"), Wrong("_topsoilWrongA"));
        // The pile sits 1 unit above the task's origin.
        Set(topsoil, "topsoilMesh", Box("TopsoilPile", topsoil.transform, new Vector3(0, 1, 0), new Vector3(6, 1, 6)));
        Set(topsoil, "highlightableObjects", Highlight(topsoil.gameObject));

        SmallRockRoadTask roadRocks = Answers<SmallRockRoadTask>(Obj("RoadRocks", null, new Vector3(538, 0.5f, 542)), TaskPhase.PostBlast, 1, "_roadRocks", Wrong("_roadRocksWrong"));
        Set(roadRocks, "multipleTasks", true);
        Add<MeshFilter>(roadRocks.gameObject, "mesh", new Mesh());
        var roadRockList = new List<GameObject>();
        // Road rocks at local x −8, 0 and 8, which is world x 530, 538 and 546.
        for (int i = 0; i < 3; i++)
        {
            roadRockList.Add(Box("RoadRock" + (i + 1), roadRocks.transform, new Vector3(i * 8 - 8, 0, 0), new Vector3(1.5f, 1, 1.5f), TaskLayer));
            Highlight(roadRockList[i]);
        }
        Set(roadRocks, "rockList", roadRockList);
        Set(roadRocks, "sweepingSound", Effect("SweepingSound", roadRocks.transform, Preset("sweep")));
        Add<TaskController>(roadRocks.gameObject, "taskObjects", new List<TaskObject> { roadRocks });

        ContainersPostBlast containersAfter = Answers<ContainersPostBlast>(containers.gameObject, TaskPhase.PostBlast, 1, "_containersAfter",
            Wrong("_containersAfterWrongB"), Wrong("_containersAfterWrongA"));
        // The post-blast task's object list holds the containers object itself.
        Set(containersAfter, "taskObjectList", new List<GameObject> { containers.gameObject });
        Set(containersAfter, "_brokenMaterial", new Material { name = "broken" });
        Set(containersAfter, "repairSound", Source(Obj("ContainersRepairSound", containers.transform), Clip("repair", 2)));
        // Collects every active HighlightableObject under containers, which includes the highlight
        // child made for the pre-blast task.
        Set(containersAfter, "highlightableObjects", containers.GetComponentsInChildren<HighlightableObject>());
        Set(containers.GetComponent<TaskController>(), "taskObjects", new List<TaskObject> { containers, containersAfter });

        BouldersSmallTask smallBoulders = Task<BouldersSmallTask>("SmallBoulders", new Vector3(515, 1, 500), new Vector3(6, 2, 4), TaskPhase.PostBlast, 1, "_smallBoulders",
            Wrong("_smallBouldersWrong"));
        Set(smallBoulders, "bluffObject", true);
        var smallBoulderBodies = new List<Rigidbody>();
        // Two unit boxes at local x −1 and 1.
        for (int i = 0; i < 2; i++)
            smallBoulderBodies.Add(Add<Rigidbody>(Box("SmallBoulder" + (i + 1), smallBoulders.transform, new Vector3(i * 2 - 1, 0.5f, 0), Vector3.one)));
        Set(smallBoulders, "rigidbodys", smallBoulderBodies.ToArray());
        Set(smallBoulders, "highlightableObjects", Highlight(smallBoulders.gameObject));

        GameObject sign = Box("WarningSign", null, new Vector3(455, 1, 455), new Vector3(1, 2, 0.2f));
        // The warning sign's two other placements, each with its own turn about y.
        Add<ChangePositions>(sign, "locations", new List<Location>
        {
            new Location { Position = new Vector3(452, 1, 470), Rotation = Quaternion.Euler(0, 30, 0) },
            new Location { Position = new Vector3(458, 1, 446), Rotation = Quaternion.Euler(0, 90, 0) }
        });

        // The order of the post-blast tasks: the road first, then the pit in any order, then the pit bottom.
        GameObject order = Obj("TaskOrderManager");
        // A local function. Each TaskOrder gets its own child of the order object, named after the
        // task's object, such as BigRocksOrder. An empty key stores null for wrongAnswerDialogue,
        // and any other key gets a disappointed line from Roosa.
        TaskOrder Order(TaskObject task, TaskOrderState state, bool mandatory, string wrongKey)
            => Add<TaskOrder>(Obj(task.name + "Order", order.transform), "taskObject", task, "taskOrderType", state, "mandatoryOrder", mandatory,
                "wrongAnswerDialogue", wrongKey == "" ? null : Wrong(wrongKey, Roosa));
        // Three lists: three mandatory road tasks, eight pit tasks with no fixed order and no
        // wrong dialogue, and one mandatory pit-bottom task, the boulders.
        Add<TaskOrderManager>(order,
            "roadTaskOrderList", new List<TaskOrder>
            {
                Order(barrierPost, TaskOrderState.roadTask, true, "_roadFirst"), Order(roadRocks, TaskOrderState.roadTask, true, "_roadFirst"),
                Order(fieldRoadAfter, TaskOrderState.roadTask, true, "_roadFirst")
            },
            "pitTaskOrderList", new List<TaskOrder>
            {
                Order(road, TaskOrderState.pitTask, false, ""), Order(repair, TaskOrderState.pitTask, false, ""), Order(rocks, TaskOrderState.pitTask, false, ""),
                Order(bigRocksAfter, TaskOrderState.pitTask, false, ""), Order(ditch, TaskOrderState.pitTask, false, ""), Order(berm, TaskOrderState.pitTask, false, ""),
                Order(topsoil, TaskOrderState.pitTask, false, ""), Order(containersAfter, TaskOrderState.pitTask, false, "")
            },
            "pitBottonTaskOrderList", new List<TaskOrder> { Order(boulders, TaskOrderState.pitBottomTask, true, "_pitBottomLast") },
            "checkRoadTasksDialogue", Dialogue("CheckRoad", (Roosa, Mood.Normal, "_checkRoad")),
            "checkPitTasksDialogue", Dialogue("CheckPit", (Roosa, Mood.Normal, "_checkPit")),
            "checkRestTasksDialogue", Dialogue("CheckRest", (Topi, Mood.Normal, "_checkRest")),
            "lastTaskDialogue", Dialogue("LastTask", (Topi, Mood.Normal, "_lastTask")));

        // Traffic: a car and its copies drive the road both ways, reset at the road ends.
        var east = new List<Transform>();
        var west = new List<Transform>();
        // East waypoints run x 300, 500, 700 on z 557, and west ones x 700, 500, 300 on z 563.
        // Each list runs one way along its own lane, 6 apart.
        for (int i = 0; i < 3; i++)
        {
            east.Add(Obj("RoadEast" + i, null, new Vector3(300 + i * 200, 0.5f, 557)).transform);
            west.Add(Obj("RoadWest" + i, null, new Vector3(700 - i * 200, 0.5f, 563)).transform);
        }
        // Trigger boxes at both road ends, x 300 and 700, on layer 12.
        foreach (float x in new[] { 300f, 700f })
        {
            GameObject end = Box("RoadEnd", null, new Vector3(x, 0.5f, 560), new Vector3(20, 4, 20), RoadEndLayer);
            end.GetComponent<BoxCollider>().isTrigger = true;
        }
        // The car starts at the first east waypoint; its kinematic Rigidbody is not moved by
        // physics forces.
        GameObject car = Box("Car", null, new Vector3(300, 0.5f, 557), new Vector3(2, 1, 4), TaskLayer);
        Add<Rigidbody>(car, "isKinematic", true);
        Add<NavMeshAgent>(car);
        GameObject horn = Obj("Horn", car.transform);
        GameObject anger = Obj("Anger", car.transform);
        Add<CarNavMesh>(car, "_wayPoints", east.ToArray(), "_wayPointsFlipped", west.ToArray(), "_audioSourceEngine", Add<AudioSource>(car, "clip", Clip("car", 3), "loop", true),
            "_hornSound", Add<SoundEffect>(horn, "preset", Preset("horn")), "_angerParticle", Add<ParticleSystem>(anger));
        // CarCreator holds the car as _carObject, with _carCount 2.
        Set(gameManager, "carCreator", Add<CarCreator>(Obj("CarCreator"), "_carObject", car, "_carCount", 2));

        // The Hilux patrols across the road through the west barrier, both ways.
        GameObject hilux = Obj("Hilux", null, new Vector3(430, 1, 640));
        Add<NavMeshAgent>(hilux);
        // Two points on x 430, at z 530 and 640; the Hilux starts at the north one. It also
        // references both the pre-blast field barrier task and the post-blast field road task.
        Add<HiluxNavMesh>(hilux, "_wayPoints", new[] { Obj("HiluxSouth", null, new Vector3(430, 1, 530)).transform, Obj("HiluxNorth", null, new Vector3(430, 1, 640)).transform },
            "_fieldbarrierPreBlast", field, "_fieldbarrierPostBlast", fieldRoadAfter);
        // Props gets the same inactive Prefabs holder for its templates.
        Props(prefabs);
    }

    // The site's other scripts: a patrol car braking in a stop zone, a prop to throw, the dialogue test keys, drawn props and a windsock.
    static void Props(GameObject prefabs)
    {
        // The patrol's agent template is inactive under Prefabs and is passed as AgentPrefab.
        GameObject agent = Obj("PatrolAgent", prefabs.transform);
        Add<NavMeshAgent>(agent, "speed", 10f);
        GameObject patrol = Box("PatrolCar", null, new Vector3(590, 0.5f, 440), new Vector3(2, 1, 4));
        Add<Rigidbody>(patrol);
        var wheels = new WheelCollider[4];
        // i % 2 * 2 − 1 gives x −1 or 1, and the integer i / 2 * −3 + 1.5 gives z 1.5 or −1.5.
        // Wheels 0 and 1 are therefore front, 2 and 3 rear, and even ones left, the order the
        // field names below follow.
        for (int i = 0; i < 4; i++)
            wheels[i] = Add<WheelCollider>(Obj("PatrolWheel" + (i + 1), patrol.transform, new Vector3(i % 2 * 2 - 1, -0.5f, i / 2 * -3 + 1.5f)));
        PatrolPoints points = Add<PatrolPoints>(Obj("PatrolPoints"), "Waypoints", new List<Transform>
        {
            Obj("PatrolPoint1", null, new Vector3(590, 0, 480)).transform, Obj("PatrolPoint2", null, new Vector3(590, 0, 420)).transform
        });
        Add<Patrol>(patrol, "frontLeftWheel", wheels[0], "frontRightWheel", wheels[1], "rearLeftWheel", wheels[2], "rearRightWheel", wheels[3],
            "patrolPoints", points, "AgentPrefab", agent, "agentDistanceToCar", 10f, "agentDistanceToWP", 3f);
        // The stop zone at z 470 lies between the patrol points at z 480 and 420, and its collider
        // is made a trigger.
        Add<StopObject>(Box("PatrolStop", null, new Vector3(590, 0.5f, 470), new Vector3(6, 2, 6))).GetComponent<BoxCollider>().isTrigger = true;

        GameObject crate = Box("Crate", null, new Vector3(510, 1, 440), new Vector3(2, 2, 2));
        Add<Rigidbody>(crate);
        Add<DraggableObject>(crate);

        // The test dialogues reuse the intro keys.
        Add<DialogueTest>(Obj("DialogueTest"), "dialogue", Dialogue("Test1", (Roosa, Mood.Normal, "_intro1")), "dialogue2", Dialogue("Test2", (Topi, Mood.Normal, "_intro3")));

        // Barrel and cone templates under Prefabs, with three places 4 apart along x from 580.
        var props = new List<GameObject> { Box("Barrel", prefabs.transform, Vector3.zero, new Vector3(1, 1.5f, 1)), Box("Cone", prefabs.transform, Vector3.zero, new Vector3(0.5f, 1, 0.5f)) };
        var places = new List<Transform>();
        for (int i = 0; i < 3; i++)
            places.Add(Obj("PropPlace" + (i + 1), null, new Vector3(580 + i * 4, 0.5f, 430)).transform);
        Add<DrawObjectPositions>(Obj("Props"), "prefabObjects", props, "locations", places);

        GameObject windsock = Box("Windsock", null, new Vector3(595, 4, 455), new Vector3(0.5f, 8, 0.5f));
        Add<Animation>(windsock);
        // waitTime 5f, on a windsock that also carries a legacy Animation component.
        Add<WaitAndStartAnimation>(windsock, "waitTime", 5f);
    }
}
