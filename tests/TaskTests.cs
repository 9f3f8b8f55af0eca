// Selecting, answering, move, build and dig tasks, the progress and hover panels; then the task rules they rest on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TaskTests : GameTest
{
    /// <summary>
    /// Looks the scene's TaskObject up by name through Get; the tests read CompletedCorrectly,
    /// TaskObjectList and history through it.
    /// </summary>
    static TaskObject Task(string name) => Get<TaskObject>(name);

    /// <summary>
    /// The null-conditional makes a missing label read as null instead of throwing, so an assertion
    /// on it fails by comparison.
    /// </summary>
    static string Shown(string name) => Get<Text>(name)?.text;

    /// <summary>
    /// Counts as visible whenever Host.Find finds the object, whatever its renderer state; checks
    /// that need the enabled flag, such as Option2Wrong or ContainerSite, read the Image or
    /// MeshRenderer directly.
    /// </summary>
    static bool Visible(string name) => Host.Find(name) != null;

    // The task's records in order: answer number and + for right, - for wrong.
    static string History(string task)
        => string.Join(" ", TaskHistoryManager.Instance.GetHistoryData(Task(task))?.Select(d => d.TaskNumber + (d.CorrectAnswer ? "+" : "-")) ?? new string[0]);

    /// <summary>
    /// Reads the MeshRenderer on the first HighlightableObject under the named object and needs
    /// both the renderer enabled and an exact outline colour match, so a Hovered outline does not
    /// pass a Selected check.
    /// </summary>
    static bool Highlighted(string name, Color color)
    {
        // A wrong name or a missing highlight child throws here, so the test fails instead of
        // seeing false.
        MeshRenderer renderer = Host.Find(name).GetComponentInChildren<HighlightableObject>().GetComponent<MeshRenderer>();
        return renderer.enabled && renderer.material.GetColor("_outlineColor").Equals(color);
    }

    /// <summary>
    /// Outline colours the highlight checks compare against; Color32 converts each channel by
    /// dividing by 255, and Equals then compares the floats exactly.
    /// </summary>
    static readonly Color Selected = new Color32(255, 182, 40, 255), Hovered = new Color32(255, 128, 43, 255);

    /// <summary>
    /// Reads lastTrigger from the Animator on the handle named Handle#n; the handle tests treat
    /// null as a handle no task has reached.
    /// </summary>
    static string Trigger(int handle) => Get<Animator>("Handle#" + handle).lastTrigger;

    /// <summary>
    /// The bar's fill from 0 to 1; the tests expect the pre-blast tasks that count to fill it only
    /// up to 0.5.
    /// </summary>
    static float Fill => Get<Image>("ProgressFill").fillAmount;

    /// <summary>
    /// Null when no named cursor texture is set, so a comparison fails instead of throwing.
    /// </summary>
    static string CursorName => Cursor.currentTexture?.name;

    /// <summary>
    /// Joins letter and text for rows 1 to 3; prefix Answer reads the popup and Option the progress
    /// panel. A missing label adds nothing, so a row with no text reads "A ".
    /// </summary>
    static IEnumerable<string> Rows(string prefix) => new[] { 1, 2, 3 }.Select(i => Shown($"{prefix}{i}Letter") + " " + Shown($"{prefix}{i}Text"));

    /// <summary>
    /// GetComponentsInChildren returns buttons in hierarchy order, which is the order the popup
    /// shows them, so a shuffled task shows up as reordered names.
    /// </summary>
    static IEnumerable<string> ButtonOrder() => Host.Find("Answers").GetComponentsInChildren<TaskPopupButton>().Select(b => b.name);

    // Car 0 held still in the middle of the road barriers' no-car zone.
    static GameObject ParkACarInTheNoCarZone()
    {
        // Takes the first car, so the car creator must have made at least one by the time
        // StartGame returns.
        GameObject car = GameManager.Instance.CarCreator.CarList[0];
        // Both the steering script and the agent are switched off so nothing moves the car away
        // from the position set below.
        car.GetComponent<CarNavMesh>().enabled = false;
        car.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
        // The collider's bounds centre lies inside the zone whatever its size.
        car.transform.position = Get<Collider>("NoCarZone").bounds.center;
        return car;
    }

    // A task the scene does not hold, built as the scene builds its tasks (the spruces' texts), started by the next frame.
    static T NewTask<T>(string name, params object[] fields) where T : TaskObject
    {
        GameObject go = Builder.Box(name, null, new Vector3(520, 1, 480), new Vector3(4, 2, 4), 10);
        // The caller's fields come first and the spruce texts are appended; two incorrect answers
        // plus the correct one give the popup three buttons, as the count-0 case in the popup
        // check shows one.
        T task = Builder.Add<T>(go, fields.Concat(new object[] { "_incorrectAnswerCount", 2, "_taskName", "_spruces", "_correctTask", "_sprucesA",
            "_incorrectTask", new[] { "_sprucesB", "_sprucesC" }, "_correctDialogue", Line("_sprucesRight"), "_incorrectDialogues", new List<Dialogue> { Line("_sprucesWrongB"), Line("_sprucesWrongC") } }).ToArray());
        // The controller is added after the task so its list can hold the task component just
        // made.
        Builder.Add<TaskController>(go, "taskObjects", new List<TaskObject> { task });
        // The randomized check reads buttonOrder right after NewTask returns, so this wait has to
        // come before the return.
        Do("wait 0.02");
        return task;
    }

    /// <summary>
    /// The same character and mood speak every line, and the key serves both as the dialogue's key
    /// and as its text.
    /// </summary>
    static Dialogue Line(string key) => Builder.Dialogue(key, (Character.TopiTerasvilla, Mood.Disappointed, key));

    [Fact]
    public void ClickingATaskSelectsItAndShowsItsAnswersUntilDeselected()
    {
        StartGame();
        Do("click Spruces");
        Assert.Equal("Kuuset", Shown("TaskName"));
        // Without shuffling, the letters A to C follow the answers' own order.
        Assert.Equal(new[] { "A Jätä kuuset paikoilleen", "B Kaada kuuset", "C Siirrä kuuset" }, Rows("Answer"));
        Assert.Equal(new[] { "Answer1", "Answer2", "Answer3" }, ButtonOrder());
        Assert.True(Highlighted("Spruces", Selected));

        GameObject car = ParkACarInTheNoCarZone(); // then between the camera and the containers: the cast meets it first
        // Puts the car 10% of the way from the containers toward the camera; the hover still
        // landing on Containers shows that a car in front does not take it.
        car.transform.position = Vector3.Lerp(Host.Find("Containers").transform.position, Camera.main.transform.position, 0.1f);
        Do("move Containers");
        Assert.True(Highlighted("Containers", Hovered));
        Do("move Reindeer"); // one the task drew from its prefab
        Assert.True(Highlighted("Reindeer", Hovered));
        // Deselecting hides the popup and drops the selection outline, which the next two lines
        // check.
        Do("key deselect");
        Assert.False(Visible("TaskName"));
        Assert.False(Highlighted("Spruces", Selected));
    }

    [Fact]
    public void ARightAnswerScoresMarksAndFillsTheProgressBar()
    {
        StartGame();
        Do("click FieldBarriers", "press Answer1");
        // The right answer adds 10 points once.
        Assert.Equal(10, ScoreManager.Instance.Score);
        Assert.True(Visible("Answer1Right"));
        Assert.Equal("Peltotie on suljettu.", Shown("SmallDialogueText"));
        Assert.True(Task("FieldBarriers").CompletedCorrectly);
        // The first answered task that counts takes handle 1.
        Assert.Equal("Pressed", Trigger(1));
        // Gives the bar time to move toward its new fill before it is read.
        Do("wait 1");
        // Each counted task is worth 0.5 divided by the count; for example a count of 5 gives 0.1.
        Assert.Equal(0.5f / TaskManager.Instance.GetPreBlastTaskCount(), Fill, 3); // its share of the pre-blast half
    }

    [Fact]
    public void DraggingTheReindeerIntoThePastureCompletesTheTask()
    {
        StartGame();
        // Pressing down on one reindeer starts the drag; the 2 second wait lets the herd follow
        // the pointer over the pasture before release.
        Do("click ReindeerHerd", "press Answer1", "down Reindeer", "move ReindeerPasture", "wait 2", "up");
        Assert.True(Task("ReindeerHerd").CompletedCorrectly);
        Assert.Equal("1+", History("ReindeerHerd"));
        Bounds pasture = Get<Collider>("ReindeerPasture").bounds;
        // Every animal in the herd has to end inside the pasture bounds, not only the one that was
        // grabbed.
        Assert.All(Task("ReindeerHerd").TaskObjectList, r => Assert.True(pasture.Contains(r.transform.position)));
        Assert.Equal("Porot ovat turvassa.", Shown("SmallDialogueText"));
    }

    [Fact]
    public void BuildingTheContainersOnTheNewSiteIsAWrongAnswer()
    {
        StartGame();
        Do("click Containers", "press Answer2");
        // The containers' second answer enters build mode and shows the new site instead of
        // recording at once.
        Assert.Equal(TaskMode.Build, TaskManager.Instance.TaskMode);
        Assert.True(Get<MeshRenderer>("ContainerSite").enabled);
        Do("click ContainerSite");
        // Only the click on the site records the answer, here as wrong.
        Assert.Equal("2-", History("Containers"));
        Assert.Equal("Kontteja ei tarvinnut siirtää.", Said());
        Assert.False(Get<MeshRenderer>("ContainerSite").enabled);
        // Finishing the build puts the mode back to None and hides the site.
        Assert.Equal(TaskMode.None, TaskManager.Instance.TaskMode);
    }

    [Fact]
    public void ProgressHandleTaskModeButtonAndCursorShowTheirTask()
    {
        StartGame();
        Do("click Workers", "press Answer2");
        CloseDialogue();
        // The wrong Workers answer took handle 1, so hovering it shows the Workers panel.
        Do("hover Handle");
        Assert.Equal("Työntekijät", Shown("ProgressTaskName"));
        Assert.Equal(new[] { "A Lähetä työntekijät suojapaikkaan", "B Anna heidän jatkaa töitä", "C Lähetä heidät konttien luo" }, Rows("Option"));
        // The history letter is the letter of the answer last recorded, here B.
        Assert.Equal("B", Shown("HistoryLetter"));
        Assert.True(Get<Image>("Option2Wrong").enabled);
        // Hovering nothing closes the progress panel.
        Do("hover");
        Assert.False(Visible("ProgressTaskName"));

        Do("hover BuildMode");
        Assert.Equal("Rakenna", Shown("HoverName"));
        Do("hover", "click Containers", "press Answer2");
        Assert.Equal("build", CursorName);
        // The build cursor uses a fixed hotspot of (70, 50) in its texture.
        Assert.Equal(new Vector2(70, 50), Cursor.currentHotspot);
        Assert.True(Visible("BuildModeOn"));
    }

    [Fact]
    public void SprucesScoreOnceForTheRightAnswerAndTalkForTheWrongOnesWithoutCompleting()
    {
        StartGame();
        // The second press of the right answer must not score again, so the score stays 10.
        Do("click Spruces", "press Answer1", "press Answer1");
        Assert.Equal(10, ScoreManager.Instance.Score);
        Assert.Equal("Oikein, kuuset saavat jäädä.", Shown("SmallDialogueText"));
        Do("press Answer2");
        // Wrong answers open the dialogue box read by Said, while right ones show the small
        // dialogue text.
        Assert.Equal("Kuusia ei tarvitse kaataa.", Said());
        CloseDialogue();
        Do("press Answer3");
        Assert.Equal("Kuusia ei tarvitse siirtää.", Said());
        // Each answer is recorded in the order pressed, and the right answer still leaves the task
        // not completed.
        Assert.Equal("1+ 2- 3-", History("Spruces"));
        Assert.Equal(10, ScoreManager.Instance.Score);
        Assert.False(Task("Spruces").CompletedCorrectly);
    }

    [Fact]
    public void AWrongReindeerAnswerForfeitsTheScoreAndTheRightOneAsksForTheDrag()
    {
        StartGame();
        // A wrong first answer is recorded and answered with a dialogue.
        Do("click ReindeerHerd", "press Answer2");
        Assert.Equal("2-", History("ReindeerHerd"));
        Assert.Equal("Porot eivät saa jäädä vaara-alueelle.", Said());
        CloseDialogue();
        // The right answer only enters move mode; nothing is recorded until the drag is done.
        Do("press Answer1");
        Assert.Equal(TaskMode.Move, TaskManager.Instance.TaskMode);
        Assert.True(Get<MeshRenderer>("ReindeerPasture").enabled);
        Assert.Equal("drag", CursorName);
        // The score stays 0 after the earlier wrong answer.
        Assert.Equal(0, ScoreManager.Instance.Score);
        Assert.Equal("2-", History("ReindeerHerd"));
        Assert.False(Task("ReindeerHerd").CompletedCorrectly);
    }

    [Fact]
    public void ContainersLeftInPlaceAreRightButNeverScoreOrComplete()
    {
        StartGame();
        // Leaving the containers is right but neither scores nor completes, and a later wrong
        // answer is still recorded after it.
        Do("click Containers", "press Answer1");
        Assert.Equal("Oikein, kontit ovat riittävän kaukana.", Shown("SmallDialogueText"));
        Do("press Answer3");
        Assert.Equal("Kontteja ei tarvitse purkaa.", Said());
        Assert.Equal("1+ 3-", History("Containers"));
        Assert.Equal(0, ScoreManager.Instance.Score);
        Assert.False(Task("Containers").CompletedCorrectly);
    }

    [Fact]
    public void FieldBarriersCloseOnTheRightAnswerAndIgnoreAnswersOnceDone()
    {
        StartGame();
        Animator barrier = Get<Animator>("FieldBarrier1");
        Do("click FieldBarriers", "press Answer2");
        // The wrong answer leaves the barriers open and opens no dialogue box.
        Assert.False(barrier.GetBool("isClosed"));
        Assert.False(DialogueManager.Instance.IsVisible);
        // After the closing answer completes the task, further presses add no records and no
        // score.
        Do("press Answer1", "press Answer2", "press Answer1");
        Assert.True(barrier.GetBool("isClosed"));
        Assert.Equal("2- 1+", History("FieldBarriers"));
        Assert.Equal(10, ScoreManager.Instance.Score);
    }

    [Fact]
    public void FieldBarriersThatMustStayOpenCompleteOnTheOpenAnswer()
    {
        StartGame();
        // Turning _needToClose off swaps the roles: closing becomes the wrong answer and opening
        // the right one.
        Builder.Set(Task("FieldBarriers"), "_needToClose", false);
        Do("click FieldBarriers", "press Answer1");
        Assert.True(Get<Animator>("FieldBarrier2").GetBool("isClosed"));
        Assert.False(Task("FieldBarriers").CompletedCorrectly);
        Do("press Answer2");
        // The open answer reopens barrier 2 as well as completing the task.
        Assert.False(Get<Animator>("FieldBarrier2").GetBool("isClosed"));
        Assert.True(Task("FieldBarriers").CompletedCorrectly);
        Assert.Equal("1- 2+", History("FieldBarriers"));
        Assert.Equal(10, ScoreManager.Instance.Score);
    }

    [Fact]
    public void RoadBarriersWithNoCarBetweenThemCompleteOnClosing()
    {
        StartGame();
        Do("click RoadBarriers", "press Answer2");
        Assert.Equal("2-", History("RoadBarriers"));
        // Every car is moved outside the zone before the closing answer.
        foreach (GameObject car in GameManager.Instance.CarCreator.CarList)
            car.transform.position = new Vector3(300, 0.5f, 557);
        Do("press Answer1", "wait 0.1", "press Answer2");
        // Road barriers use the bool isClose, not isClosed as the field barriers do.
        Assert.True(Get<Animator>("BarrierEast").GetBool("isClose"));
        Assert.True(Task("RoadBarriers").CompletedCorrectly);
        // The Answer2 pressed after completion is ignored, so the history ends at 1+.
        Assert.Equal("2- 1+", History("RoadBarriers"));
        Assert.Equal("Tie on suljettu ja tyhjä.", Shown("SmallDialogueText"));
        Assert.Equal(10, ScoreManager.Instance.Score);
    }

    [Fact]
    public void RoadBarriersWaitForTheCarInTheNoCarZoneToLeave()
    {
        StartGame();
        GameObject car = ParkACarInTheNoCarZone();
        // With a car inside the zone, closing neither completes nor records, even after half a
        // second.
        Do("click RoadBarriers", "press Answer1", "wait 0.5");
        Assert.False(Task("RoadBarriers").CompletedCorrectly);
        // No record at all gives an empty string, since GetHistoryData returns null and History
        // falls back to an empty list.
        Assert.Equal("", History("RoadBarriers"));
        car.transform.position = new Vector3(300, 0.5f, 557);
        // Once the car is out, completion and the 1+ record follow within a tenth of a second.
        Do("wait 0.1");
        Assert.True(Task("RoadBarriers").CompletedCorrectly);
        Assert.Equal("1+", History("RoadBarriers"));
    }

    [Fact]
    public void WorkersSentToTheShelterCompleteTheTaskOnArrival()
    {
        StartGame();
        Do("click Workers", "press Answer2");
        Assert.Equal("Työntekijät eivät saa jäädä vaara-alueelle.", Said());
        CloseDialogue();
        Do("press Answer3");
        Assert.Equal("Kontit ovat liian lähellä.", Said());
        CloseDialogue();
        foreach (GameObject worker in Task("Workers").TaskObjectList)
            worker.GetComponent<UnityEngine.AI.NavMeshAgent>().Warp(new Vector3(540, 0, 470)); // 30 m from the shelter, to keep the run short
        // The right answer shows the small dialogue, but completion waits for arrival; the score
        // stays 0 after the earlier wrong answers.
        Do("press Answer1", "wait 1");
        Assert.Equal("2- 3- 1+", History("Workers"));
        Assert.Equal("Työntekijät lähtevät suojaan.", Shown("SmallDialogueText"));
        Assert.Equal(0, ScoreManager.Instance.Score);
        Assert.False(Task("Workers").CompletedCorrectly);
        Do("wait 2.5");
        Assert.True(Task("Workers").CompletedCorrectly);
        // Worker1 has to end within 10 m of (540, 0, 440), 30 m from where the warp put it.
        Assert.True(Vector3.Distance(Get<Transform>("Worker1").position, new Vector3(540, 0, 440)) < 10);
    }

    [Fact]
    public void HistoryKeepsOneRecordPerTaskAndAnswerWithEachObjectOnce()
    {
        StartGame();
        Do("click Spruces", "press Answer2");
        CloseDialogue();
        // Repeating the same wrong answer updates the one record instead of adding a second.
        Do("press Answer2");
        CloseDialogue();
        TaskObject spruces = Task("Spruces");
        TaskData record = Assert.Single(TaskHistoryManager.Instance.GetHistoryData(spruces));
        Assert.Equal(new[] { spruces.gameObject }, record.TaskGameObjectList);
        GameObject tree = spruces.TaskObjectList[0];
        // Adding answer 2 again, now as right and with a tree, flips the same record to correct
        // and appends the tree once despite two calls.
        TaskHistoryManager.Instance.AddNewTask(spruces, 2, true, tree);
        TaskHistoryManager.Instance.AddNewTask(spruces, 2, true, tree);
        Assert.Same(record, Assert.Single(TaskHistoryManager.Instance.GetHistoryData(spruces)));
        Assert.True(record.CorrectAnswer);
        Assert.Equal(new[] { spruces.gameObject, tree }, record.TaskGameObjectList);
        // A task never answered has no history and gets null.
        Assert.Null(TaskHistoryManager.Instance.GetHistoryData(Task("Containers")));
    }

    [Fact]
    public void HandlesGoToTasksInAnswerOrderAndTheBarFillsOnlyUpToTheFirstUnfinished()
    {
        StartGame();
        Do("click Workers", "press Answer2");
        CloseDialogue();
        Do("click FieldBarriers", "press Answer1", "wait 1");
        // The wrong Workers answer took handle 1 and disabled it; the right FieldBarriers answer
        // took handle 2.
        Assert.Equal(new[] { "Disabled", "Pressed" }, new[] { Trigger(1), Trigger(2) });
        // The bar stays empty because the first handle's task is unfinished.
        Assert.Equal(0, Fill);
        Do("click Workers", "press Answer1", "wait 2");
        Assert.Equal("Pressed", Trigger(1));
        // Once Workers is right, both shares count: 2 × 0.5 / count.
        float two = 1f / TaskManager.Instance.GetPreBlastTaskCount(); // two shares of the pre-blast half
        Assert.Equal(two, Fill, 3);
        // A wrong answer after completion changes neither the handle nor the fill, and handle 3
        // stays untouched.
        Do("press Answer3");
        CloseDialogue();
        Assert.Equal("Pressed", Trigger(1));
        Assert.Equal(two, Fill, 3);
        Assert.Null(Trigger(3));
    }

    [Fact]
    public void BluffTasksTakeNoHandleAndTheTasksThatCountFillHalfTheBarBeforeTheBlast()
    {
        StartGame();
        Do("click Spruces", "press Answer1", "click Containers", "press Answer1", "wait 1");
        // The spruces and containers answered right take no handle and add nothing to the fill.
        Assert.Null(Trigger(1));
        Assert.Equal(0, Fill);
        foreach (TaskObject task in TaskManager.Instance.PreBlastTasks.Where(t => !t.BluffObject))
            TaskHistoryManager.Instance.AddNewTask(task, 1, true, task.gameObject);
        Do("wait 3");
        Assert.Equal(0.5f, Fill, 3);
    }

    [Fact]
    public void PopupShowsAButtonPerAnswerAndTheSelectedTasksOwnCheckMarks()
    {
        StartGame();
        Do("click Spruces", "press Answer2");
        CloseDialogue();
        Assert.True(Visible("Answer2Wrong"));
        Assert.True(Visible("Answer3Letter"));
        // FieldBarriers has only two answers, so Answer3 and its letter disappear, and the
        // spruces' wrong mark is not carried over.
        Do("click FieldBarriers");
        Assert.Equal(new[] { true, true, false, false, false }, new[] { "Answer1", "Answer2", "Answer3", "Answer3Letter", "Answer2Wrong" }.Select(Visible));
        // With no incorrect answers the popup shows a single button.
        Task("Workers")._incorrectAnswerCount = 0;
        Do("click Workers");
        Assert.Equal(new[] { true, false, false, false }, new[] { "Answer1", "Answer2", "Answer2Letter", "Answer3" }.Select(Visible));
        Do("click Spruces");
        // Reselecting the spruces shows their wrong mark again from their own history.
        Assert.True(Visible("Answer2Wrong"));
    }

    [Fact]
    public void TheAreaCheckCompletesWhenEveryObjectIsInsideOrOutsideAsTheTargetAsks()
    {
        StartGame();
        Do("click ReindeerHerd", "press Answer1");
        TargetObject pasture = Get<TargetObject>("ReindeerPasture");
        List<GameObject> herd = Task("ReindeerHerd").TaskObjectList;
        for (int i = 0; i < herd.Count; i++)
            herd[i].transform.position = pasture.transform.position + new Vector3(i * 4, 1, 0);
        herd[0].transform.position = new Vector3(480, 1, 525);
        Do("wait 0.1");
        Assert.False(Task("ReindeerHerd").CompletedCorrectly);
        // With _insideArea off the target asks for every animal outside, and most are still
        // inside.
        Builder.Set(pasture, "_insideArea", false);
        Do("wait 0.1");
        Assert.False(Task("ReindeerHerd").CompletedCorrectly);
        // Only once all of them are outside does the check complete the task.
        foreach (GameObject reindeer in herd)
            reindeer.transform.position = new Vector3(480, 1, 525);
        Do("wait 0.1");
        Assert.True(Task("ReindeerHerd").CompletedCorrectly);
    }

    [Fact]
    public void DraggingLiftsTheObjectsOffTheTaskLayerAndLettingGoPutsThemBack()
    {
        StartGame();
        Do("click ReindeerHerd", "press Answer1", "down Reindeer", "move Spruces", "wait 0.2");
        List<GameObject> herd = Task("ReindeerHerd").TaskObjectList;
        // While dragged, the herd sits on layer 2, Unity's Ignore Raycast layer, with gravity off,
        // and the cursor reads dragging.
        Assert.All(herd, r => Assert.Equal(2, r.layer));
        Assert.All(herd, r => Assert.False(r.GetComponent<Rigidbody>().useGravity));
        Assert.Equal("dragging", CursorName);
        // Releasing over the spruces puts back layer 10 and gravity, returns the cursor to drag
        // and leaves the task unfinished.
        Do("up");
        Assert.All(herd, r => Assert.Equal(10, r.layer));
        Assert.All(herd, r => Assert.True(r.GetComponent<Rigidbody>().useGravity));
        Assert.Equal("drag", CursorName);
        Assert.False(Task("ReindeerHerd").CompletedCorrectly);
    }

    [Fact]
    public void ATaskObjectFallenOrPushedOffTheMapComesBack()
    {
        StartGame();
        Transform spruces = Task("Spruces").transform;
        spruces.position = new Vector3(300, -20, 300);
        Do("wait 0.05");
        // Dropping below the map puts the object back at height 25, keeping x and z.
        Assert.Equal(new Vector3(300, 25, 300), spruces.position);
        spruces.position = new Vector3(-5, 3, 1200);
        Do("wait 0.05");
        // Beyond the edges x is clamped to 0 and z to 1000 while y stays 3, so (-5, 3, 1200)
        // becomes (0, 3, 1000).
        Assert.Equal(new Vector3(0, 3, 1000), spruces.position);
    }

    [Fact]
    public void ARandomizedTaskReordersThePopupButtonsAndLettersAndTheNextTaskRestoresThem()
    {
        StartGame();
        TaskObject task = NewTask<SpruceTask>("Shuffled", "_RandomizeButtonOrder", true);
        Assert.Equal(new[] { 1, 2, 0 }, task.buttonOrder); // seed 1: a rotation, no answer keeps its place
        Do("click Shuffled");
        // With order {1, 2, 0} the popup shows Answer2, Answer3, Answer1.
        Assert.Equal(new[] { "Answer2", "Answer3", "Answer1" }, ButtonOrder());
        // Each label keeps its answer text, but the letter follows the shown position: Answer1
        // comes third and reads C, Answer2 comes first and reads A.
        Assert.Equal(new[] { "C Jätä kuuset paikoilleen", "A Kaada kuuset", "B Siirrä kuuset" }, Rows("Answer"));
        Do("click Spruces");
        // Selecting an unshuffled task puts the buttons and letters back in their own order.
        Assert.Equal(new[] { "Answer1", "Answer2", "Answer3" }, ButtonOrder());
        Assert.Equal(new[] { "A Jätä kuuset paikoilleen", "B Kaada kuuset", "C Siirrä kuuset" }, Rows("Answer"));
    }

    [Fact]
    public void TheProgressPanelLettersARandomizedTasksAnswerAsThePopupDid()
    {
        StartGame();
        NewTask<SpruceTask>("Shuffled", "_RandomizeButtonOrder", true);
        Do("click Shuffled", "press Answer1", "hover Handle");
        // The progress panel lists the options in the order the popup showed them, so the right
        // answer, pressed through Answer1, appears third.
        Assert.Equal(new[] { "A Kaada kuuset", "B Siirrä kuuset", "C Jätä kuuset paikoilleen" }, Rows("Option"));
        Assert.Equal("C", Shown("HistoryLetter"));
        // The right mark sits on the third row, the shown position, not on the row named after the
        // button.
        Assert.True(Get<Image>("Option3Right").enabled);
    }

    [Fact]
    public void TheSignTheBigRocksAndThePitMachineDraggedToTheirPlacesAreDone()
    {
        StartGame();
        foreach ((string task, string grab, string place) in new[] { ("BlastSign", "BlastSign", "BlastSignPlace"), ("BigRocks", "BigRock", "RockPile"), ("PitExcavator", "PitExcavator", "PitExit") })
        {
            // Each drag task: select, give the right answer, drag the object onto its place, wait
            // 3 seconds, release, and give the check a tenth of a second.
            Do("click " + task, "press Answer1", "down " + grab, "move " + place, "wait 3", "up", "wait 0.1");
            Assert.True(Task(task).CompletedCorrectly);
            Assert.Equal("1+", History(task));
        }
    }

    [Fact]
    public void WrongAnswersAreRecordedWithTheirDialogueAndTheFarMachineIsABluffThatMayStay()
    {
        StartGame();
        foreach ((string task, string answer, string target, string history, string said) in new[]
        {
            ("BlastSign", "Answer2", "", "2-", "Kyltti on siirrettävä tien varteen."),
            ("BigRocks", "Answer3", "", "3-", "Isot kivet eivät saa jäädä räjäytyksen lähelle."),
            ("PitExcavator", "Answer3", "PitFloor", "3-", "Kuopan pohjalla kone ei ole turvassa."),
            ("FarExcavator", "Answer3", "FarExcavatorShelter", "3-", "Kone ei tarvitse suojaa.")
        })
        {
            Do("click " + task, "press " + answer);
            // Answers that ask for a place are recorded only after that place is clicked.
            if (target != "")
                Do("click " + target);
            Assert.Equal(history, History(task));
            Assert.Equal(said, Said());
            CloseDialogue();
        }
        // The far machine's right answer shows the small dialogue but never completes it.
        Do("click FarExcavator", "press Answer1");
        Assert.Equal("Oikein, kone on tarpeeksi kaukana.", Shown("SmallDialogueText"));
        Assert.Equal("3- 1+", History("FarExcavator"));
        Assert.False(Task("FarExcavator").CompletedCorrectly);
    }

    [Fact]
    public void FieldRoadBarriersClosedCompleteTheTaskAndHandOnToTheirPostBlastTask()
    {
        StartGame();
        Animator barrier = Get<Animator>("FieldRoadBarrier1");
        Do("click FieldRoad", "press Answer2");
        Assert.Equal("2-", History("FieldRoad"));
        Assert.False(barrier.GetBool("isClosed"));
        Do("press Answer1");
        Assert.True(barrier.GetBool("isClosed"));
        // Closing completes the close task on FieldRoad and enables the FieldBarriersTask on the
        // same object.
        Assert.True(Get<FieldBarrierCloseTask>("FieldRoad").CompletedCorrectly);
        Assert.Equal(10, ScoreManager.Instance.Score);
        Assert.True(Get<FieldBarriersTask>("FieldRoad").enabled);
        Do("key deselect", "click FieldRoad");
        Assert.Null(TaskManager.Instance.SelectedTaskObject); // the post-blast task waits for the blast
    }

    [Fact]
    public void ClickingAPlaceOrACarWithNothingSelectedAndCompletingATaskLogNoError()
    {
        StartGame();
        // Console.Error is redirected to catch logged exceptions and restored in finally even if a
        // step throws, so later tests write to the real stream.
        TextWriter error = Console.Error;
        var log = new StringWriter();
        Console.SetError(log);
        try
        {
            // Clicks a place with nothing selected, hovers and clicks a car, then completes a
            // task, all while the log is captured.
            Do("click ContainerSite", "move Car", "click Car", "click FieldBarriers", "press Answer1", "wait 0.1");
        }
        finally
        {
            Console.SetError(error);
        }
        Assert.True(Task("FieldBarriers").CompletedCorrectly);
        // Only text containing "Exception" fails the check.
        Assert.DoesNotContain("Exception", log.ToString());
    }

    [Fact]
    public void AGateTaskSwingsItsBeamToTheAnswer()
    {
        StartGame();
        Transform beam = Host.Find("GateBeam").transform;
        // The 2 second waits let the beam finish its swing before it is read.
        Do("click Gate", "press Answer2", "wait 2");
        // The second answer swings the beam to about 90° around z; the range allows for float
        // error.
        Assert.InRange(beam.eulerAngles.z, 89, 91);
        Do("press Answer1", "wait 2");
        // The first answer brings the beam back to within 1° of its rest rotation.
        Assert.True(Quaternion.Angle(beam.rotation, Quaternion.identity) < 1);
    }

}
