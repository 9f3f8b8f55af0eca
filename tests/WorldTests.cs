// Camera, in-game menu and wiki, sound, placement and effects, other movers; then the rules they rest on.
using System.Collections.Generic;
using System.Linq;
using Obdeto;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;
using static Builder;

public class WorldTests : GameTest
{
    /// <summary>
    /// Hands the action name, a phase and the value to Trigger on the PlayerInput under "Player";
    /// start picks InputActionPhase.Started over Performed, which the tests use for movement and
    /// delta.
    /// </summary>
    static void Send(string action, object value, bool start = false)
        => Get<PlayerInput>("Player").Trigger(action, start ? InputActionPhase.Started : InputActionPhase.Performed, value);

    /// <summary>
    /// Camera distance and movement are measured against the Player object's transform, which the
    /// pan tests treat as the rig's pivot.
    /// </summary>
    static Transform Pivot => Host.Find("Player").transform;
    static float CameraDistance => Vector3.Distance(Camera.main.transform.position, Pivot.position);
    /// <summary>
    /// Euler angles come back in 0 to 360, so y is read as yaw and x as pitch in the asserts below.
    /// </summary>
    static Vector3 CameraAngles => Camera.main.transform.rotation.eulerAngles;
    /// <summary>
    /// The tests expect "Player" in play, "Explosion" while a menu or help is open, and "Dialogue"
    /// during a dialogue.
    /// </summary>
    static string Map => Get<PlayerInput>("Player").currentActionMap.name;

    // The legacy mouse: the left button down for a frame, at a world point.
    static void Click(Vector3 point)
    {
        // Projects the world point through the main camera so that the mouse sits over it on
        // screen.
        Input.mousePosition = Camera.main.WorldToScreenPoint(point);
        Input.SetMouseButton(0, true);
        Do("wait 0.05");
        Input.SetMouseButton(0, false);
    }

    static GameObject Off(GameObject go)
    {
        // Returns the same object so the call can sit inside another, as in Prefab and Wake.
        go.SetActive(false);
        return go;
    }

    // A component whose Awake reads its fields: added on an inactive object, then woken.
    static T Wake<T>(string name, params object[] fields) where T : Component
    {
        // The object is still inactive when Add sets the name/value fields, so Unity defers Awake
        // until SetActive(true) on the next line, and Awake sees the fields already filled.
        T component = Add<T>(Off(Obj(name)), fields);
        component.gameObject.SetActive(true);
        return component;
    }

    static SoundEffectPreset Preset(params (string clip, float delay)[] layers)
    {
        // ScriptableObjects can't be made with new, so the instance comes from CreateInstance.
        var preset = ScriptableObject.CreateInstance<SoundEffectPreset>();
        // Min and max are equal for volume, pitch and delay, so any random pick yields a fixed
        // value, and each layer's delay is exactly the one passed in.
        preset.layers = layers.Select(l => new SoundEffectPreset.SoundLayer
            { clips = new[] { Clip(l.clip, 0.5f) }, minVolume = 1, maxVolume = 1, minPitch = 1, maxPitch = 1, minDelay = l.delay, maxDelay = l.delay }).ToArray();
        return preset;
    }

    /// <summary>
    /// Gives a preset with one layer and no delay, set before Awake runs.
    /// </summary>
    static SoundEffect Effect(string clip) => Wake<SoundEffect>("Effect", "preset", Preset((clip, 0)));

    /// <summary>
    /// Names are sorted so arrays compare regardless of source order; for example one, two, three
    /// become one, three, two.
    /// </summary>
    static string[] Playing(Component c) => c.GetComponents<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip.name).OrderBy(n => n).ToArray();

    static string[] Playing(string name) => Playing(Host.Find(name).transform);

    /// <summary>
    /// Each call makes a new inactive "Prefabs" parent, so the prefab child is inactive in the
    /// hierarchy and its components never wake.
    /// </summary>
    static GameObject Prefab(string name) => Obj(name, Off(Obj("Prefabs")).transform);

    /// <summary>
    /// Each x gives position (x, 0, 0) and a yaw of x degrees, so a placed object shows its
    /// location by both; Places(5) gives (5, 0, 0) with Euler(0, 5, 0).
    /// </summary>
    static List<Location> Places(params float[] xs) => xs.Select(x => new Location { Position = new Vector3(x, 0, 0), Rotation = Quaternion.Euler(0, x, 0) }).ToList();

    // Four wheels under the car and the fields naming them.
    static object[] Wheels(GameObject car, out WheelCollider[] w)
    {
        w = Enumerable.Range(0, 4).Select(i => Add<WheelCollider>(Obj("Wheel", car.transform))).ToArray();
        // The pairs run front left, front right, rear left, rear right, matching w[0] to w[3].
        return new object[] { "frontLeftWheel", w[0], "frontRightWheel", w[1], "rearLeftWheel", w[2], "rearRightWheel", w[3] };
    }

    [Fact]
    public void CameraPansSprintsZoomsAndRotatesWithThePlayerMap()
    {
        StartGame();
        Vector3 start = Pivot.position;
        Send("movement", new Vector2(0, 1), true);
        Do("wait 0.5");
        float z = Pivot.position.z;
        // Forward input must move the pivot more than 5 along z with x exactly unchanged, so the
        // pan runs straight along world z.
        Assert.True(z > start.z + 5 && Pivot.position.x == start.x);
        Do("wait 0.1");
        Assert.True(Pivot.position.z - z <= 3.01f); // walking: at most 0.5 a frame
        Send("sprint", 1f);
        Do("wait 0.5");
        z = Pivot.position.z;
        Do("wait 0.1");
        // The same 0.1 window must now cover more than 3.5, above the walking cap checked earlier.
        Assert.True(Pivot.position.z - z > 3.5f);
        Send("zoom", new Vector2(0, 30));
        Send("rotate", 1f);
        Send("delta", new Vector2(15, 0), true);
        Do("wait 0.1");
        // Yaw follows delta x one to one here; with a saved sensitivity of 2, the later test gets
        // 20 from a delta of 10.
        Assert.Equal(50, CameraDistance, 2);
        Assert.Equal(15, CameraAngles.y, 1);
    }

    [Fact]
    public void HeldMovementMovesTheRigUntilReleasedAndHeldSprintFaster()
    {
        StartGame();
        Do("hold movement 0 1", "click Spruces", "press Answer2"); // the answer's dialogue takes the controls and lets go of the key
        CloseDialogue();
        float z = Pivot.position.z;
        Do("wait 0.5");
        // Once the dialogue has released the key, the pivot must not drift.
        Assert.Equal(z, Pivot.position.z);
        // The two-second hold gives the motion time to settle before the half-second sample.
        Do("hold movement 0 1", "wait 2");
        z = Pivot.position.z;
        Do("wait 0.5");
        float walked = Pivot.position.z - z;
        Do("hold sprint", "wait 1.5");
        z = Pivot.position.z;
        Do("wait 0.5");
        float sprinted = Pivot.position.z - z;
        Do("release movement", "release sprint");
        z = Pivot.position.z;
        Do("wait 0.5");
        // Walking must cover more than 10 in half a second, and sprinting at least one and a half
        // times that.
        Assert.True(walked > 10 && sprinted > 1.5f * walked);
        // Releasing both keys stops the pivot at once, with no coasting.
        Assert.Equal(z, Pivot.position.z);
    }

    [Fact]
    public void AutomaticCameraViewsItsTargetFromItsDistance()
    {
        StartGame();
        Do("key menu");
        GameManager.Instance.SetAutomaticCameraTarget(new Vector3(450, 0, 520), 30);
        GameManager.Instance.ChangeAutomaticCameraActivity(true);
        Do("wait 3");
        // A precision of 0 accepts a distance between 29.5 and 30.5 from the target.
        Assert.Equal(30, Vector3.Distance(Camera.main.transform.position, new Vector3(450, 0, 520)), 0);
    }

    [Fact]
    public void EdgeScrollMovesTowardTheEdgeButNotWhileRotating()
    {
        StartGame();
        Vector3 start = Pivot.position;
        // X 0 is the left edge, and 960 and 540 are the middles used here, so only x should
        // change.
        Send("point", new Vector2(0, 540));
        Do("wait 0.2");
        Assert.True(Pivot.position.x < start.x - 1);
        Assert.Equal(start.z, Pivot.position.z, 3);
        // The pointer goes back to the middle first, so the reference position is taken with no
        // edge scroll running.
        Send("point", new Vector2(960, 540));
        Vector3 still = Pivot.position;
        Send("rotate", 1f);
        // Y 1080 is the top edge; with rotate held, it must not scroll.
        Send("point", new Vector2(960, 1080));
        Do("wait 0.2");
        Assert.Equal(still, Pivot.position);
    }

    [Fact]
    public void DeltaRotatesOnlyWhileRotateIsHeldBySavedSensitivity()
    {
        // The preference is saved before StartGame so that the camera reads it at start.
        PlayerPrefs.SetFloat("MouseSensitivity", 2);
        PlayerPrefs.Save();
        StartGame();
        // Each pass sends delta (10, 5); only the middle pass, with rotate held, should turn the
        // camera, and only then is the cursor locked.
        foreach (float held in new[] { 0f, 1f, 0f })
        {
            Send("rotate", held);
            Send("delta", new Vector2(10, 5), true);
            Do("wait 0.05");
            Assert.Equal(held == 1 ? CursorLockMode.Locked : CursorLockMode.None, Cursor.lockState);
        }
        // Yaw is 10 times sensitivity 2, giving 20; pitch moves by 5 times 2, giving 10, downward
        // for a positive delta as the bounds test shows, which lands on 40.
        Assert.Equal(20, CameraAngles.y, 1);
        Assert.Equal(40, CameraAngles.x, 1);
    }

    [Fact]
    public void ZoomAndPitchStayWithinTheirBounds()
    {
        StartGame();
        Send("rotate", 1f);
        // Zoom +500 with delta +100 drives distance and pitch to their floors of 1 and 25; then
        // -500 and -200 drive them to their ceilings of 100 and 89.9.
        foreach ((float zoom, float pitch, float distance, float angle) in new[] { (500f, 100f, 1f, 25f), (-500f, -200f, 100f, 89.9f) })
        {
            Send("zoom", new Vector2(0, zoom));
            Send("delta", new Vector2(0, pitch), true);
            Do("wait 0.05");
            Assert.Equal(distance, CameraDistance, 2);
            Assert.Equal(angle, CameraAngles.x, 0);
        }
    }

    [Fact]
    public void MenuKeyTogglesTheMenuWhichExitsOrGoesBackToMainMenu()
    {
        StartGame();
        Do("key menu");
        Assert.Contains("BackToMainMenu: button", Do("look"));
        // Opening the menu switches input to the Explosion map, and closing it restores Player.
        Assert.Equal("Explosion", Map);
        Do("key menu");
        Assert.Null(Host.Find("MenuPanel"));
        Assert.Equal("Player", Map);
        Do("click Spruces", "press Answer2", "key menu", "key menu"); // during a dialogue
        // During a dialogue, the menu key neither opens the menu nor changes the Dialogue map.
        Assert.Equal("Dialogue", Map);
        // The Menu button still opens the menu from a dialogue, and Continue closes it again.
        Do("press Menu", "press Continue");
        Assert.Null(Host.Find("MenuPanel"));
        Do("key menu", "press ExitGame");
        // Quitting only sets the flag; the scene stays, so BackToMainMenu can still be pressed
        // afterwards.
        Assert.True(Application.QuitRequested);
        Do("press BackToMainMenu");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Contains("Play: button", Do("look"));
    }

    [Fact]
    public void HelpShowsWikiAndInstructionsAndJumpsToASectionNotOverTheMenu()
    {
        StartGame();
        Do("press Menu", "press Help");
        // Help pressed while the menu is open must not open the wiki menu.
        Assert.Null(Host.Find("WikiMenu"));
        // With Help open, the Menu button must not open the menu on top of it.
        Do("press Continue", "press Help", "press Menu");
        Assert.Null(Host.Find("MenuPanel"));
        Assert.Equal("Explosion", Map);
        Do("press OpenWiki", "press GoToSection3");
        Assert.Equal(900, Host.Find("WikiSection3").transform.position.y, 1); // where the first title was
        // Opening the instructions removes the wiki, so only one help page exists at a time.
        Do("press CloseWiki", "press OpenInstructions");
        Assert.NotNull(Host.Find("InstructionsText"));
        Assert.Null(Host.Find("Wiki"));
        Do("press CloseHelp");
        Assert.Null(Host.Find("WikiMenu"));
        // Closing help hands input back to the Player map.
        Assert.Equal("Player", Map);
    }

    [Fact]
    public void MusicPlaysAndMenusAndWorkersSound()
    {
        StartGame();
        Assert.Contains("theme", Playing("Stem"));
        Do("key menu");
        // Opening the menu plays only menu_open on the UI sound object.
        Assert.Equal(new[] { "menu_open" }, Playing("UISoundManager"));
        Do("key menu", "click Workers", "press Answer1", "wait 0.1");
        // Answering the workers' question with Answer1 plays order0 on Voice.
        Assert.Equal(new[] { "order0" }, Playing("Voice"));
    }

    [Fact]
    public void MusicStartsOneThemeLoopASecondAfterTheScene()
    {
        StartMenu();
        Do("wait 0.5");
        // At half a second the stem is silent; by 1.5 seconds exactly one source plays theme.
        Assert.Empty(Playing("Stem"));
        Do("wait 1");
        Assert.Equal(new[] { "theme" }, Playing("Stem"));
    }

    [Fact]
    public void MusicStemFadesWithIntensityAndItsNodesProgress()
    {
        StartMenu();
        Do("wait 1.5");
        MusicNode node = Get<MusicNode>("Node");
        AudioSource source = Get<AudioSource>("Stem");
        // Before any change, the node is active and the stem plays at full volume.
        Assert.True(node.active && source.isPlaying && source.volume == 1);
        // Each row sets intensity and progress, waits, then expects the node active exactly when
        // progress is 0 and the stem at the listed volume; intensity 0 gives 0 with progress 1 but
        // 0.5 with progress 0.
        foreach ((int intensity, int progress, string wait, float volume) in new[] { (2, 0, "1", 0.5f), (1, 0, "0.5", 0.75f), (0, 1, "2", 0f), (0, 0, "1", 0.5f) })
        {
            MusicManager.instance.SetIntensity(intensity);
            MusicManager.instance.SetProgress(progress);
            Do("wait " + wait);
            Assert.Equal(progress == 0, node.active);
            Assert.Equal(volume, source.volume, 2);
        }
    }

    [Fact]
    public void SoundEffectPlaysEachLayerOnItsSourceAndWaitsIfAsked()
    {
        StartMenu();
        SoundEffectPreset preset = Preset(("near", 0), ("far", 0.5f));
        // Master volume 0.5 times a layer volume of 1 gives the 0.5 checked on the first source.
        preset.masterVolume = 0.5f;
        SoundEffect effect = Wake<SoundEffect>("Effect", "preset", preset);
        // Sources are read after the wake, and the test indexes them one per layer, in layer
        // order.
        AudioSource[] sources = effect.GetComponents<AudioSource>();
        effect.PlaySoundEffect();
        Do("wait 0.1");
        Assert.Equal(new[] { "near" }, Playing(effect));
        Assert.Equal(0.5f, sources[0].volume);
        Do("wait 0.5");
        // By 0.6 seconds only the delayed layer is heard.
        Assert.Equal(new[] { "far" }, Playing(effect));
        preset.waitIfPlaying = true;
        effect.PlaySoundEffect(pitchOffset: 1);
        // With waitIfPlaying set, this call leaves the second source at pitch 1; the next call,
        // half a second later, gives 1 plus offset 1, which is 2.
        Assert.Equal(1, sources[1].pitch);
        Do("wait 0.5");
        effect.PlaySoundEffect(pitchOffset: 1);
        Assert.Equal(2, sources[1].pitch);
        Do("wait 1");
        effect.PlaySoundEffect(Preset(("one", 0), ("two", 0), ("three", 0))); // another preset, with more layers
        Do("wait 0.1");
        Assert.Equal(new[] { "one", "three", "two" }, Playing(effect));
    }

    [Fact]
    public void RepeatSoundPlaysAtItsIntervalsUntilToggledOff()
    {
        StartMenu();
        SoundEffect effect = Effect("idle");
        // An interval of 1, then every 2, with no randomization, puts shouts at about 1 and 3
        // seconds.
        RepeatSound repeat = Add<RepeatSound>(effect.gameObject, "initialInterval", 1f, "repeatInterval", 2f, "maxIntervalRandomization", 0f);
        repeat.ToggleRepeat(true, effect, Preset(("shout", 0)));
        // The cumulative checks at 0.9, 1.1, 2.9 and 3.1 seconds bracket both shouts.
        foreach ((string wait, bool playing) in new[] { ("0.9", false), ("0.2", true), ("1.8", false), ("0.2", true) })
        {
            Do("wait " + wait);
            Assert.Equal(playing ? new[] { "shout" } : new string[0], Playing(effect));
        }
        repeat.ToggleRepeat(false);
        Do("wait 2");
        // After the toggle-off, a full repeat interval passes in silence.
        Assert.Empty(Playing(effect));
    }

    [Fact]
    public void CrossfadeSetsExcavatorEngineBySpeed()
    {
        StartGame();
        AudioSource engine = Get<AudioSource>("EngineSound");
        // Standing still, the engine runs at volume 0.3 and pitch 0.8.
        Assert.Equal((0.3f, 0.8f), (engine.volume, engine.pitch));
        // Handing the collapsed road to the excavator as a task sets it moving, so the crossfade
        // reaches its top values of 1 and 1.2.
        Get<ExcavatorNavMesh>("Excavator").AddTaskObject(Get<CollapsedRoad>("CollapsedRoad"));
        Do("wait 0.3");
        Assert.Equal((1, 1.2), (System.Math.Round(engine.volume, 3), System.Math.Round(engine.pitch, 3)));
    }

    [Fact]
    public void AnimationSoundEventPlaysFromItsSecondCallOn()
    {
        StartMenu();
        SoundEffect effect = Effect("step");
        var events = Add<AnimationSoundEvent>(effect.gameObject, "soundEffects", new[] { effect });
        foreach (bool plays in new[] { false, true })
        {
            // The first call stays silent, and the second plays the step.
            events.PlaySoundFromAnimation(0);
            Do("wait 0.05");
            Assert.Equal(plays, Playing(effect).Contains("step"));
        }
    }

    [Fact]
    public void SprucesAtDrawnPlacesBlastMovesSignAndRestoresWorkers()
    {
        StartGame();
        // Skip(1) drops the parent, since GetComponentsInChildren includes the object's own
        // Transform.
        Vector3[] spruces = Host.Find("SpruceTrees").GetComponentsInChildren<Transform>().Skip(1).Select(t => t.position).ToArray();
        Assert.InRange(spruces.Distinct().Count(), 1, 3);
        // For i from 0 to 3, the allowed spots are (440,4,530), (446,4,535), (452,4,530) and
        // (458,4,535).
        Assert.All(spruces, p => Assert.Contains(p, Enumerable.Range(0, 4).Select(i => new Vector3(440 + i * 6, 4, 530 + i % 2 * 5))));
        Transform worker = Host.Find("Worker1").transform;
        Vector3 home = worker.position;
        Do("click Workers", "press Answer1", "wait 2");
        // Ordering the workers moves Worker1 more than 10 from home.
        Assert.True(Vector3.Distance(worker.position, home) > 10);
        UIManager.Instance.ShowExplodeButton();
        Do("press Explode");
        Assert.True(Vector3.Distance(worker.position, home) < 0.5f); // back, then a frame's run
        // The sign must sit at one of its two allowed spots after the blast.
        Assert.Contains(Host.Find("WarningSign").transform.position, new[] { new Vector3(452, 1, 470), new Vector3(458, 1, 446) });
    }

    [Fact]
    public void DrawersPutRandomPrefabsAtSomeDistinctPlacesTheOnlyOneOrNone()
    {
        StartMenu(seed: 2); // three places, both prefabs
        var prefabs = new List<GameObject> { Prefab("Pine"), Prefab("Birch") };
        List<Location> places = Places(1, 2, 3, 4);
        List<GameObject> made = Add<DrawObjects>(Obj("Trees"), "prefabObjects", prefabs, "locations", places).CreateObjects();
        Assert.InRange(made.Count, 1, 3);
        // No two made objects share a position, so no location is used twice.
        Assert.Equal(made.Count, made.Select(m => m.transform.position).Distinct().Count());
        Assert.All(made, m => Assert.Contains(places, l => l.Position == m.transform.position && l.Rotation == m.transform.rotation));
        // Both prefab names must appear among the made objects.
        Assert.Equal(2, made.Select(m => m.name).Distinct().Count());
        // The only place is a single Transform at (1, 1, 1), which the check expects the child to
        // take.
        Transform one = Add<DrawObjectPositions>(Obj("One"), "prefabObjects", prefabs, "locations", new List<Transform> { Obj("Place", null, Vector3.one).transform }).transform;
        Transform none = Add<DrawObjectPositions>(Obj("None"), "prefabObjects", prefabs).transform;
        // These two draw on their own after a moment; DrawObjects was called directly.
        Do("wait 0.05");
        Assert.Equal((1, Vector3.one), (one.childCount, one.GetChild(0).position));
        Assert.Equal(0, none.childCount);
    }

    [Fact]
    public void ChangePositionsMovesEnabledOnesToAPlaceAtTheBlast()
    {
        StartMenu();
        Transform one = Add<ChangePositions>(Obj("One"), "locations", Places(5)).transform;
        Transform two = Add<ChangePositions>(Obj("Two"), "locations", Places(7, 8)).transform;
        // A disabled component keeps its object at the origin.
        Add<ChangePositions>(Obj("Off"), "locations", Places(6)).enabled = false;
        // The null-conditional call skips the invoke if nothing has subscribed.
        TaskManager.ChangeObjectLocations?.Invoke();
        Assert.Equal((new Vector3(5, 0, 0), Quaternion.Euler(0, 5, 0)), (one.position, one.rotation));
        Assert.Contains(two.position.x, new[] { 7f, 8f });
        Assert.Equal(Vector3.zero, Host.Find("Off").transform.position);
    }

    [Fact]
    public void ParticlePoolReusesHiddenOnesAndKeepsToTen()
    {
        StartGame();
        for (int i = 0; i < 11; i++)
            ParticlePool.Instance.CreateParticle(new Vector3(i, 0, 0), ParticlePool.ParticleType.Dust);
        Transform[] dust = Host.Find("ParticlePool").GetComponentsInChildren<Transform>().Where(t => t.name.StartsWith("Dust")).ToArray();
        Assert.Equal(10, dust.Length);
        // All ten lie below x 10, so the eleventh request at x 10 placed nothing.
        Assert.All(dust, t => Assert.True(t.position.x < 10));
        // Only Dust was requested, so no Clean particle exists.
        Assert.Null(Host.Find("Clean"));
        dust[4].gameObject.SetActive(false);
        // The hidden particle is reused for the next request, which sets both its position and its
        // scale.
        ParticlePool.Instance.CreateParticle(new Vector3(20, 0, 0), Vector3.one * 2, ParticlePool.ParticleType.Dust);
        Assert.True(dust[4].gameObject.activeSelf);
        Assert.Equal((new Vector3(20, 0, 0), Vector3.one * 2), (dust[4].position, dust[4].localScale));
    }

    /// <summary>
    /// The blast area tests against a box 10 on each side on a separate Area object.
    /// </summary>
    static BlastArea Area() => Add<BlastArea>(Obj("BlastArea"), "blastAreaCollider", Add<BoxCollider>(Obj("Area"), "size", new Vector3(10, 10, 10)));

    [Fact]
    public void BlastAreaFindsAnObjectOfItsTaskInside()
    {
        StartMenu();
        BlastArea area = Area();
        TaskObject task = Wake<SpruceTask>("Task"), other = Wake<SpruceTask>("Other");
        GameObject inside = Obj("Inside", null, new Vector3(2, 0, 0));
        // Of the two objects, only the one at x 2 lies inside the box.
        area.SetTaskObjects(task, new List<GameObject> { Obj("Outside", null, new Vector3(20, 0, 0)), inside });
        Assert.True(area.CheckIfObjectIsInsideArea(task));
        // The other task has no objects registered, so it is not found.
        Assert.False(area.CheckIfObjectIsInsideArea(other));
        // At y 6 the object is past the box's half size of 5.
        inside.transform.position = new Vector3(0, 6, 0);
        Assert.False(area.CheckIfObjectIsInsideArea(task));
        // The single-object setter registers objects for a task just as the list does.
        area.SetTaskObject(other, Obj("Single", null, new Vector3(0, 2, 0)));
        Assert.True(area.CheckIfObjectIsInsideArea(other));
    }

    [Fact]
    public void PatrolCarBrakesInAStopZoneAndDrivesOnAfter()
    {
        StartGame();
        GameObject car = Host.Find("PatrolCar");
        WheelCollider[] wheels = car.GetComponentsInChildren<WheelCollider>();
        // At z 440 the car drives with 100 motor torque, at 470 it brakes with 150, and at 490 it
        // drives again.
        foreach ((float z, bool braking) in new[] { (440f, false), (470f, true), (490f, false) })
        {
            car.transform.position = new Vector3(590, 0.5f, z);
            Do("wait 0.1");
            Assert.All(wheels, w => Assert.Equal(braking ? (0f, 150f) : (100f, 0f), (w.motorTorque, w.brakeTorque)));
        }
    }

    static MoveToPosition Car(out WheelCollider[] wheels)
    {
        // The ground box is 200 by 200 and centred at (500, -1, 500), so its top lies at y 0,
        // where the car and walker stand.
        Box("Ground", null, new Vector3(500, -1, 500), new Vector3(200, 2, 200), 9);
        GameObject car = Obj("Car", null, new Vector3(500, 0, 470));
        Add<NavMeshAgent>(car);
        Add<Rigidbody>(car);
        MoveToPosition drive = Add<MoveToPosition>(car, Wheels(car, out wheels));
        Do("wait 0.05");
        return drive;
    }

    [Fact]
    public void ClickToDriveCarAndClickToWalkAgentGoToTheClickOnlyWhenSelected()
    {
        StartMenu();
        MoveToPosition drive = Car(out WheelCollider[] wheels);
        GameObject walker = Obj("Walker", null, new Vector3(500, 0, 470));
        Add<NavMeshAgent>(walker, "speed", 10f);
        MoveDestination walk = Add<MoveDestination>(walker);
        Click(new Vector3(505, 0, 480));
        Do("wait 0.5");
        // Before selection, a click moves neither the car nor the walker.
        Assert.False(drive.IsMoving);
        Assert.Equal(new Vector3(500, 0, 470), walker.transform.position);
        drive.IsSelected = walk.IsSelected = true;
        Click(new Vector3(505, 0, 480));
        Assert.True(drive.IsMoving);
        // The drive target takes the click's z of 480, within 0.1.
        Assert.Equal(480, drive.TargetPos.z, 1);
        Assert.All(wheels, w => Assert.Equal(100, w.motorTorque));
        Do("wait 2");
        // At speed 10, two seconds cover the roughly 11.2 units to the click.
        Assert.True(Vector3.Distance(walker.transform.position, new Vector3(505, 0, 480)) < 0.5f);
        // Moving the car to 2 short of its target makes it stop and brake on every wheel.
        drive.transform.position = new Vector3(505, 0, 478);
        Do("wait 0.05");
        Assert.False(drive.IsMoving);
        Assert.All(wheels, w => Assert.Equal((0f, 150f), (w.motorTorque, w.brakeTorque)));
    }

    [Fact]
    public void HiluxPatrolsThroughOpenBarriersStopsAtClosed()
    {
        StartGame();
        Transform hilux = Host.Find("Hilux").transform;
        var seen = new List<float>();
        // The position is sampled over 90 frames while the Hilux drives on its own.
        for (int i = 0; i < 90; i++, Engine.Frame())
            seen.Add(hilux.position.z);
        Assert.True(seen.Min() < 554 && seen.Max() > 566); // through the open west road barrier, both ways
        Do("click RoadBarriers", "press Answer1");
        var barrier = Object.FindObjectOfType<BarrierTask>();
        for (int i = 0; i < 900 && !barrier.IsClosed; i++)
            Engine.Frame(); // once the cars are out of the no-car zone
        Do("wait 3");
        float z = hilux.position.z;
        Do("wait 1");
        Assert.Equal(z, hilux.position.z);
        // The Hilux must stand 8 to 12 from z 560.
        Assert.InRange(Mathf.Abs(z - 560), 8, 12); // in front of the closed barrier
        // A stopped Hilux has its NavMeshAgent turned off.
        Assert.False(hilux.GetComponent<NavMeshAgent>().enabled);
    }

    [Fact]
    public void DraggedObjectFollowsTheMouseAndIsThrownOnRelease()
    {
        StartGame();
        GameObject crate = Host.Find("Crate");
        Rigidbody body = crate.GetComponent<Rigidbody>();
        Do("down Crate", "move ContainerSite", "wait 1");
        // While dragged, the crate's collider is off and its position frozen, and it follows the
        // mouse past x 515 above y 3.
        Assert.False(crate.GetComponent<Collider>().enabled);
        Assert.Equal(RigidbodyConstraints.FreezePosition, body.constraints);
        Assert.True(crate.transform.position.x > 515 && crate.transform.position.y > 3);
        Do("up");
        // Release turns the collider back on and throws the crate with positive x velocity.
        Assert.True(crate.GetComponent<Collider>().enabled && body.velocity.x > 0);
    }

    [Fact]
    public void DialogueTestKeysStartDialoguesAndClearQueue()
    {
        StartGame();
        // Both passes start a dialogue with U; only the second clears the queue with T, so only
        // the first runs on to a second dialogue.
        foreach (bool clear in new[] { false, true })
        {
            Do("key U", "key continue");
            if (clear)
                Do("key T");
            Do("key continue", "wait 0.3");
            Assert.Equal(!clear, DialogueManager.Instance.IsVisible); // on to the second, or done
            // The extra continues close whatever dialogue is left before the next pass.
            Do("key continue", "key continue");
        }
    }

    [Fact]
    public void MainMenuShowsTheVersion()
    {
        StartMenu();
        Assert.Contains("Version: \"1.0\"", Do("look"));
    }

    [Fact]
    public void WaitAndStartAnimationPlaysOnStart()
    {
        StartMenu();
        Animation animation = Add<Animation>(Obj("Flag"));
        Add<WaitAndStartAnimation>(animation.gameObject, "waitTime", 1f);
        // The animation is not yet playing when the component is added, and must be a moment
        // later.
        Assert.False(animation.isPlaying);
        Do("wait 0.05");
        Assert.True(animation.isPlaying);
    }
}
