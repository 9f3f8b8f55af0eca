// Machines and people, the phases, and the rules they rest on: the post-blast tasks, TaskManager,
// TaskOrderManager, TaskController and the traffic's CarNavMesh.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PhaseTests : GameTest
{
    /// <summary>
    /// Compares against whatever the localization table gives for the key, so the assertions hold
    /// in any language the manager loads.
    /// </summary>
    static string Text(string key) => LocalizationManager.Instance.GetLocalization(key);

    /// <summary>
    /// Host.Find's result is tested through UnityEngine.Object's implicit bool, so a missing
    /// SmallDialogue gives null here instead of a failed lookup of its text.
    /// </summary>
    static string Small() => Host.Find("SmallDialogue") ? Get<Text>("SmallDialogueText").text : null;

    // Skips the pre-blast tasks: the explode button, pressed, and the dialogue after it.
    static void Blast()
    {
        // Showing the button directly skips finishing the pre-blast tasks, and CloseDialogue
        // dismisses the dialogue that opens after the blast, so the next command reaches the
        // scene.
        UIManager.Instance.ShowExplodeButton();
        Do("press Explode");
        CloseDialogue();
    }

    // A task chosen as the player's click would choose it once the order allows, with its popup open.
    static void Choose(TaskObject task)
    {
        // The call goes straight to GameManager and so bypasses the order check that a click goes
        // through; the boulders test uses this to choose Boulders right after the blast, where a
        // click gives _roadFirst instead.
        GameManager.Instance.SelectTaskObject(task, task.gameObject);
        Do("wait 0.1");
    }

    /// <summary>
    /// Used where a test needs a task component by its type rather than by the name of its object.
    /// </summary>
    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    // The road's post-blast tasks in their order: the road barriers opened, the rocks on it swept, the field road opened.
    static void ClearTheRoad()
    {
        // After the blast, Answer2 opens the road barriers (IsClosed becomes false in the barrier
        // test), and that is the right answer there.
        Do("click RoadBarriers", "press Answer2");
        // The list is copied first, so the loop walks a fixed snapshot even if sweeping a rock
        // changes TaskObjectList.
        foreach (GameObject rock in Find<SmallRockRoadTask>().TaskObjectList.ToList())
            Do("click " + rock.name, "press Answer1");
        // Answer2 opens the field road too, which leaves all three road tasks done; the order test
        // then reads CompletedCount as 3.
        Do("click FieldRoad", "press Answer2");
    }

    /// <summary>
    /// One token per answer, in the order given: a wrong first answer followed by a right second
    /// one gives "1- 2+".
    /// </summary>
    static string History(TaskObject task) => string.Join(" ", TaskHistoryManager.Instance.GetHistoryData(task).Select(d => d.TaskNumber + (d.CorrectAnswer ? "+" : "-")));

    static int Score => ScoreManager.Instance.Score;

    static List<GameObject> Cars => GameManager.Instance.CarCreator.CarList;

    /// <summary>
    /// A car counts as stopped when its speed is under 0.1 and it is within 10 units in x of 430 or
    /// 570; for example, x 565 at speed 0 gives min(135, 5) = 5 &lt; 10, which is true.
    /// </summary>
    static bool StoppedAtABarrier(CarNavMesh car)
        => car.CurrentSpeed < 0.1f && Mathf.Min(Mathf.Abs(car.transform.position.x - 430), Mathf.Abs(car.transform.position.x - 570)) < 10;

    /// <summary>
    /// Only active cars are checked, and each is tested against the bounds of NoCarZone's collider.
    /// </summary>
    static bool NoCarInTheZone() => !Cars.Any(c => c.activeSelf && Host.Find("NoCarZone").GetComponent<Collider>().bounds.Contains(c.transform.position));

    [Fact]
    public void WorkersRunToShelterAndCarsWaitAtTheClosedRoadBarriers()
    {
        StartGame();
        // First checks that at least one car is moving fast, so the stop asserted later comes from
        // the barrier and not from a car that never started.
        Assert.True(Cars.Count(c => c.activeSelf && c.GetComponent<CarNavMesh>().CurrentSpeed > 50) > 0);
        // Before the blast, Answer1 closes the road barriers and sends the workers; the ten
        // seconds give the cars time to reach a barrier and the workers time to arrive.
        Do("click RoadBarriers", "press Answer1", "click Workers", "press Answer1", "wait 10");
        Assert.True(Host.Find("BarrierWest").GetComponent<Animator>().GetBool("isClose"));
        Assert.True(Find<BarrierTask>().CompletedCorrectly);
        Assert.True(Cars.Count(c => c.activeSelf) >= 2); // seed 1: a copy has joined the first car by now
        Assert.True(StoppedAtABarrier(Cars[0].GetComponent<CarNavMesh>()));
        Assert.True(NoCarInTheZone());
        Assert.True(Find<WorkerTask>().CompletedCorrectly);
        Assert.All(new[] { "Worker1", "Worker2" }, w => Assert.True(Vector3.Distance(Host.Find(w).transform.position, new Vector3(540, 0, 440)) < 10));
    }

    [Fact]
    public void TheWholeGameFromTheFirstTaskToTheScoreScreen()
    {
        StartGame(); // seed 1: the excavator and the containers need repair, there is no loose soil
        // Each "down", "move", "wait", "up" group drags an object onto its place; the wait gives
        // it time to get there before it is released.
        Do("click ReindeerHerd", "press Answer1", "down Reindeer", "move ReindeerPasture", "wait 2", "up",
            "click FieldBarriers", "press Answer1", "click RoadBarriers", "press Answer1", "click FieldRoad", "press Answer1");
        // Each tuple names the task to answer, the object to grab and the place to drop it, with
        // three seconds per drag.
        foreach ((string task, string grab, string place) in new[] { ("BlastSign", "BlastSign", "BlastSignPlace"), ("BigRocks", "BigRock", "RockPile"), ("PitExcavator", "PitExcavator", "PitExit") })
            Do("click " + task, "press Answer1", "down " + grab, "move " + place, "wait 3", "up");
        Do("click Workers", "press Answer1", "wait 10");
        // The last real pre-blast task answered moves the phase to Explosion without any further
        // step.
        Assert.Equal(TaskPhase.Explosion, TaskManager.Instance.CurrentPhase);
        Assert.Equal(Text("_firstHalfDone"), Said());
        CloseDialogue();
        // The "look" output lists the Explode button only once the Explosion phase is reached.
        Assert.Contains("Explode: button", Do("look"));
        Do("press Explode");
        Assert.Equal(TaskPhase.PostBlast, TaskManager.Instance.CurrentPhase);
        Assert.Equal(Text("_secondHalf"), Said());
        CloseDialogue();
        Assert.Equal(Text("_checkRoad"), Small());
        ClearTheRoad();
        // Six seconds covers the excavator's trip to the collapsed road; the collapsed-road test
        // needs 1 + 5 seconds for the same trip.
        Do("click CollapsedRoad", "press Answer1", "wait 6");
        Assert.Equal(Text("_checkRest"), Said());
        CloseDialogue();
        // The ditch's 10 m place can only be clicked after Answer3; the ten-second wait lets the
        // excavator dig and build before the next tasks are clicked.
        Do("click Ditch", "press Answer3", "click Ditch10m", "click SafetyBerm", "press Answer1", "wait 10", "click Excavator", "press Answer1",
            "click Containers", "press Answer1", "click BigRocks", "press Answer1", "down BigRock", "move RockPileAfter", "wait 3", "up");
        Assert.Equal(Text("_lastTask"), Get<Text>("DialogueText").text); // opened on the drag's way, typed out by now
        CloseDialogue();
        // Boulders is the last task, and its right answer moves the phase to Completed.
        Do("click Boulders", "press Answer1");
        Assert.Equal(TaskPhase.Completed, TaskManager.Instance.CurrentPhase);
        Assert.Equal(Text("_end1"), Said());
        CloseDialogue();
        Assert.Contains("Score: \"180\"", Do("look"));
    }

    [Fact]
    public void CollapsedRoadIsDoneOnlyWhenTheExcavatorSentToItGetsThere()
    {
        StartGame();
        Blast();
        ClearTheRoad();
        Do("click CollapsedRoad", "press Answer2");
        Assert.Equal(Text("_collapsedRoadWrong"), Said());
        CloseDialogue();
        var road = Find<CollapsedRoad>();
        Transform excavator = Host.Find("Excavator").transform, pile = Host.Find("RoadPile").transform;
        Vector3 home = excavator.position;
        int score = Score;
        // One second after the right answer, the excavator must be more than 10 units closer to
        // RoadPile than it was at home.
        Do("click CollapsedRoad", "press Answer1", "wait 1");
        Assert.True(road.HasBeenAnsweredCorrectly);
        // The answer alone does not finish the task; CompletedCorrectly waits for the excavator to
        // arrive.
        Assert.False(road.CompletedCorrectly);
        Assert.True(Vector3.Distance(excavator.position, pile.position) < Vector3.Distance(home, pile.position) - 10);
        Do("wait 5");
        Assert.True(road.CompletedCorrectly);
        Assert.False(road.gameObject.activeSelf);
        Assert.Equal(score, Score); // no points after a wrong answer
        // Once the task is done, the excavator heads home: its distance to home must drop by more
        // than 10 units within a second.
        float there = Vector3.Distance(excavator.position, home);
        Do("wait 1");
        Assert.True(Vector3.Distance(excavator.position, home) < there - 10);
    }

    [Fact]
    public void ExcavatorDrawnBrokenIsRepairedByA()
    {
        StartGame(1); // seed 1 draws a broken excavator
        var repair = Get<ExcavatorPostblastTask>("Excavator");
        var renderer = repair.GetComponent<MeshRenderer>();
        Assert.False(repair.BluffObject);
        Blast();
        // In the stub, reading renderer.material copies a shared material and appends "
        // (Instance)" to its name, so an exact "broken" means the game assigned it through
        // renderer.material.
        Assert.Equal("broken", renderer.material.name);
        ClearTheRoad();
        Do("click Excavator", "press Answer2");
        Assert.Equal(Text("_excavatorWrongB"), Said());
        CloseDialogue();
        Assert.False(repair.CompletedCorrectly);
        int score = Score;
        // The popup stays open after the wrong answer's dialogue, so Answer1 is pressed without
        // clicking the excavator again.
        Do("press Answer1");
        Assert.True(repair.CompletedCorrectly);
        Assert.NotEqual("broken", renderer.material.name);
        Assert.Equal(score, Score);
    }

    [Fact]
    public void ExcavatorDrawnSoundIsABluffWhoseRightAnswerIsB()
    {
        StartGame(3); // seed 3 draws a sound excavator (and loose soil and damaged containers)
        var repair = Get<ExcavatorPostblastTask>("Excavator");
        Assert.True(repair.BluffObject);
        Assert.Equal(10, TaskManager.Instance.GetPostBlastTaskCount()); // not the excavator, the small rocks or the small boulders
        Blast();
        Assert.NotEqual("broken", repair.GetComponent<MeshRenderer>().material.name);
        int score = Score;
        Do("click Excavator", "press Answer2"); // a bluff is open before the road is done
        Assert.Equal(Text("_excavatorRight"), Small());
        // The right answer to a bluff is worth 10 points.
        Assert.Equal(score + 10, Score);
        // Pressing A after the right answer still shows the wrong-answer dialogue, but the 10
        // points are kept and the task is not marked done.
        Do("press Answer1");
        Assert.Equal(Text("_excavatorWrongA"), Said());
        Assert.False(repair.CompletedCorrectly);
        Assert.Equal(score + 10, Score);
    }

    [Fact]
    public void SmallRocksAreABluffWhoseRightAnswerIsToLeaveThem()
    {
        StartGame(3); // seed 3 leaves two rocks or more after the blast
        var rocks = Find<SmallRocksTask>();
        string[] names = { "Rock1", "Rock2", "Rock3", "Rock4" };
        // The rocks do not exist before the blast.
        Assert.All(names, n => Assert.Null(Host.Find(n)));
        Blast();
        // Keeps only the rocks the blast made visible; seed 3 leaves at least two, so shown[0] and
        // shown[1] exist.
        string[] shown = names.Where(n => Host.Find(n)).ToArray();
        GameObject swept = Host.Find(shown[0]), left = Host.Find(shown[1]);
        int score = Score;
        // Sweeping is the wrong answer here, yet it still hides the rock.
        Do("click " + shown[0], "press Answer1");
        Assert.False(swept.activeSelf);
        Assert.Equal(Text("_smallRocksWrong"), Said());
        CloseDialogue();
        Do("click " + shown[1], "press Answer2");
        Assert.True(left.activeSelf);
        Assert.Equal(Text("_smallRocksRight"), Small());
        // A right answer after a wrong one earns nothing, and the bluff is still not completed.
        Assert.Equal(score, Score);
        Assert.False(rocks.CompletedCorrectly);
        // Each attempt is recorded with its number, whether it was right, and the single rock
        // clicked for it.
        Assert.Equal(new[] { (1, false, swept), (2, true, left) },
            TaskHistoryManager.Instance.GetHistoryData(rocks).Select(d => (d.TaskNumber, d.CorrectAnswer, d.TaskGameObjectList.Single())));
    }

    [Fact]
    public void BouldersShowAfterTheBlastAndTheRightAnswerPushesThemAway()
    {
        StartGame();
        Assert.Null(Host.Find("Boulder1"));
        Blast();
        var boulders = Find<BouldersLargeTask>();
        Choose(boulders);
        Do("press Answer2");
        Assert.Equal(Text("_bouldersWrong"), Said());
        CloseDialogue();
        Do("press Answer1");
        Assert.True(boulders.CompletedCorrectly);
        Rigidbody boulder = Host.Find("Boulder1").GetComponent<Rigidbody>();
        // The stub Rigidbody runs no simulation, so the velocity read right after the answer is
        // exactly what the game put there.
        Assert.Equal(15, boulder.velocity.z);
        // The collider is switched off as the boulders are pushed and is on again within 1.1
        // seconds.
        Assert.False(boulder.GetComponent<Collider>().enabled);
        Assert.True(Host.Find("BouldersSound").GetComponent<AudioSource>().isPlaying);
        Do("wait 1.1");
        Assert.True(boulder.GetComponent<Collider>().enabled);
    }

    [Fact]
    public void RoadBarriersKeptClosedAfterTheBlastCostAPointEveryTenSecondsUpToTen()
    {
        StartGame();
        UIManager.Instance.ShowExplodeButton();
        Do("press Explode");
        var barrier = Find<BarrierPostblastTask>();
        // Builder.Set writes the private field, so the next penalty falls half a second after the
        // timer runs again.
        Builder.Set(barrier, "_timer", 0.5f); // the last half second of its 60 s
        int score = Score;
        Do("wait 2");
        Assert.Equal(score, Score); // paused while the dialogue shows
        CloseDialogue();
        Do("wait 1");
        // The timer runs out within the half second, which costs the first point.
        Assert.Equal(score - 1, Score);
        Do("wait 8.5");
        // This is 9.5 seconds after the first penalty, short of the next one, which comes 10
        // seconds after it.
        Assert.Equal(score - 1, Score);
        Do("wait 2");
        // At 11.5 seconds the second point is gone.
        Assert.Equal(score - 2, Score);
        // With _negativePoints at the cap of ten, no more points are taken however long the
        // barriers stay closed.
        Builder.Set(barrier, "_negativePoints", 10); // as if ten points were lost
        Do("wait 10");
        Assert.Equal(score - 2, Score);
        Do("click RoadBarriers", "press Answer1");
        Assert.True(barrier.IsClosed);
        Do("press Answer2");
        Assert.False(barrier.IsClosed);
        Assert.False(Host.Find("BarrierEast").GetComponent<Animator>().GetBool("isClose"));
        // From score - 2, the final +10 for opening the barriers gives score + 8.
        Assert.Equal(score + 8, Score);
    }

    [Fact]
    public void ThePhasesDecideWhichTasksCountShowAndAreChosen()
    {
        StartGame(); // seed 1: the excavator needs repair
        var tasks = TaskManager.Instance;
        Assert.Equal(8, tasks.GetPreBlastTaskCount()); // not the spruces, the containers, the machine far off or the gate: bluffs
        Assert.Equal(10, tasks.GetPostBlastTaskCount()); // not the small rocks, the small boulders or the topsoil
        // The post-blast components stay disabled until the explosion, and so does the collapsed
        // road's renderer.
        Assert.All(tasks.PostBlastTasks, t => Assert.False(t.enabled));
        Assert.False(Host.Find("CollapsedRoad").GetComponent<MeshRenderer>().enabled);
        Do("click RoadBarriers");
        Assert.IsType<BarrierTask>(tasks.SelectedTaskObject);
        Do("key deselect");
        TaskObject[] real = tasks.PreBlastTasks.Where(t => !t.BluffObject).ToArray();
        // Marks every real pre-blast task but the first as done, so that the phase is checked both
        // just before and just after the last one.
        foreach (TaskObject task in real.Skip(1))
            task.CompletedCorrectly = true;
        Assert.Equal(TaskPhase.PreBlast, tasks.CurrentPhase);
        real[0].CompletedCorrectly = true;
        // The phase follows the flags at once, with no frame or command in between.
        Assert.Equal(TaskPhase.Explosion, tasks.CurrentPhase);
        CloseDialogue();
        Do("click RoadBarriers");
        // In the Explosion phase, clicking a pre-blast task selects nothing.
        Assert.Null(tasks.SelectedTaskObject);
        Do("press Explode");
        Assert.All(tasks.PreBlastTasks, t => Assert.False(t.enabled));
        Assert.All(tasks.PostBlastTasks, t => Assert.True(t.enabled));
        Assert.True(Host.Find("CollapsedRoad").GetComponent<MeshRenderer>().enabled);
        Assert.NotNull(Host.Find("Boulder1"));
        CloseDialogue();
        Do("move RoadBarriers");
        // After the blast, the same RoadBarriers object resolves to its post-blast task, both for
        // hover and for click.
        Assert.IsType<BarrierPostblastTask>(tasks.HighlightedTask);
        Do("click RoadBarriers");
        Assert.IsType<BarrierPostblastTask>(tasks.SelectedTaskObject);
    }

    [Fact]
    public void PostBlastTasksGoRoadFirstThenThePitAnyOrderThenThePitBottom()
    {
        StartGame(); // seed 1: the excavator and the containers need repair, there is no loose soil
        Blast();
        var order = TaskOrderManager.Instance;
        // Twelve tasks: the road's three first, then the pit's, with Boulders last.
        Assert.Equal(new[] { "RoadBarriersAfterBlast", "RoadRocks", "FieldRoad", "CollapsedRoad", "Excavator", "SmallRocks", "BigRocks", "Ditch", "SafetyBerm", "Topsoil", "Containers", "Boulders" },
            order.TaskObjectOrderList.Select(t => t.name));
        foreach (string task in new[] { "CollapsedRoad", "Boulders" })
        {
            Do("click " + task);
            // Clicking a later task before the road is cleared shows _roadFirst and selects
            // nothing.
            Assert.Equal(Text("_roadFirst"), Said());
            Assert.Null(TaskManager.Instance.SelectedTaskObject);
            CloseDialogue();
        }
        ClearTheRoad();
        Assert.Equal(3, order.CompletedCount);
        Do("click Excavator", "press Answer1");
        Assert.Equal(Text("_checkRest"), Said());
        // A right answer on the excavator leaves the count at 3.
        Assert.Equal(3, order.CompletedCount);
        CloseDialogue();
        // These four are marked done directly, so only the collapsed road is left to answer.
        foreach (TaskObject task in new TaskObject[] { Find<BigrocksPostblast>(), Find<DitchTask>(), Find<TurvavalliTask>(), Find<ContainersPostBlast>() })
            task.CompletedCorrectly = true;
        Do("click CollapsedRoad", "press Answer1", "wait 6");
        Assert.Equal(Text("_lastTask"), Said());
        // 11 of the 12 listed tasks are counted, every one but Boulders, which _lastTask then
        // points to.
        Assert.Equal(11, order.CompletedCount);
    }

    [Fact]
    public void TheRoadsRocksAreSweptOneByOneAndTheFieldRoadOpenedAfterTheRoadBarriers()
    {
        StartGame();
        Blast();
        Do("click RoadBarriers", "press Answer2");
        var rocks = Find<SmallRockRoadTask>();
        GameObject[] shown = rocks.TaskObjectList.ToArray();
        // A wrong answer on the first rock shows the dialogue but sweeps nothing.
        Do("click " + shown[0].name, "press Answer2");
        Assert.Equal(Text("_roadRocksWrong"), Said());
        CloseDialogue();
        foreach (GameObject rock in shown)
        {
            // The task is completed only after the last rock has been swept.
            Assert.False(rocks.CompletedCorrectly);
            Do("click " + rock.name, "press Answer1");
            Assert.False(rock.activeSelf);
        }
        Assert.True(rocks.CompletedCorrectly);
        Assert.Equal(Text("_roadRocksRight"), Small());
        var fieldRoad = Get<FieldBarriersTask>("FieldRoad");
        Animator barrier = Get<Animator>("FieldRoadBarrier1");
        Do("click FieldRoad", "press Answer1");
        // The field road barriers use the parameter "isClosed", while the road barriers use
        // "isClose".
        Assert.True(barrier.GetBool("isClosed"));
        Do("press Answer2");
        Assert.False(barrier.GetBool("isClosed"));
        Assert.Equal("1- 2+", History(fieldRoad));
        Assert.True(fieldRoad.CompletedCorrectly);
        Assert.Equal(Text("_fieldRoadAfterRight"), Small());
    }

    [Fact]
    public void TheExcavatorDigsTheDitchAndBuildsTheBermItIsSentTo()
    {
        StartGame();
        Blast();
        ClearTheRoad();
        var ditch = Find<DitchTask>();
        var berm = Find<TurvavalliTask>();
        Do("click Ditch", "press Answer1", "click Ditch10m"); // its place is off until answer C: a click on nothing
        Assert.Null(TaskManager.Instance.SelectedTaskObject);
        // After answer A, the 3 m place can be clicked, and choosing it is wrong.
        Do("click Ditch", "press Answer1", "click Ditch3m");
        Assert.Equal(Text("_ditchWrong"), Said());
        CloseDialogue();
        Do("click Ditch", "press Answer3", "click Ditch10m", "click SafetyBerm", "press Answer2");
        Assert.Equal(Text("_bermWrongB"), Said());
        CloseDialogue();
        Do("press Answer1");
        // Both tasks wait for the excavator's work; twelve seconds are enough for it to finish
        // both.
        Assert.False(ditch.CompletedCorrectly || berm.CompletedCorrectly);
        Do("wait 12");
        Assert.True(ditch.CompletedCorrectly && berm.CompletedCorrectly);
        Assert.True(Host.Find("DitchDug") && Host.Find("SafetyBermBuilt"));
        // The ditch was right on its third answer (C) and the berm on its first (A), each after
        // one wrong try.
        Assert.Equal(("1- 3+", "2- 1+"), (History(ditch), History(berm)));
    }

    [Fact]
    public void TheBigRocksAreDraggedOutOfTheWayAgainAfterTheBlast()
    {
        StartGame();
        Blast();
        ClearTheRoad();
        Do("click BigRocks", "press Answer2");
        Assert.Equal(Text("_bigRocksAfterWrong"), Said());
        CloseDialogue();
        // The extra 0.1 seconds after release lets the dialogue opened by the drop take over the
        // cursor before the check.
        Do("press Answer1", "down BigRock", "move RockPileAfter", "wait 3", "up", "wait 0.1");
        var rocks = Find<BigrocksPostblast>();
        Assert.True(rocks.CompletedCorrectly);
        Assert.Equal("drag", Cursor.currentTexture.name); // the dialogue it opened let go of the drag
        Assert.Equal("2- 1+", History(rocks));
    }

    [Fact]
    public void TopsoilContainersAndSmallBouldersAnswerAsTheirDrawSays()
    {
        StartGame(); // seed 1: no loose soil, damaged containers
        Blast();
        ClearTheRoad();
        Do("click Topsoil", "press Answer1");
        Assert.Equal(Text("_topsoilWrongA"), Said());
        CloseDialogue();
        Do("press Answer2");
        Assert.True(Find<TopsoilTask>().CompletedCorrectly);
        // The right answer opens a dialogue as well, which must be closed before the containers
        // can be clicked.
        CloseDialogue();
        var containers = Find<ContainersPostBlast>();
        Assert.Equal("broken", containers.GetComponent<MeshRenderer>().material.name);
        Do("click Containers", "press Answer2");
        Assert.Equal(Text("_containersAfterWrongB"), Said());
        CloseDialogue();
        Do("press Answer1");
        Assert.True(containers.CompletedCorrectly);
        Assert.NotEqual("broken", containers.GetComponent<MeshRenderer>().material.name);
        // The small boulders are a bluff: A is the right answer, but the task still does not
        // complete.
        Do("click SmallBoulders", "press Answer2");
        Assert.Equal(Text("_smallBouldersWrong"), Said());
        CloseDialogue();
        Do("press Answer1");
        Assert.Equal(Text("_smallBouldersRight"), Small());
        Assert.False(Find<BouldersSmallTask>().CompletedCorrectly);
    }

    [Fact]
    public void CarsDriveThroughOpenBarriersAndWaitAtClosedOnesUntilTheyOpenAfterTheBlast()
    {
        StartGame(); // seed 1: the first car drives east from x 300
        CarNavMesh car = Cars[0].GetComponent<CarNavMesh>();
        // The loop steps frame by frame, up to 300 frames, until the car passes x 470.
        for (int i = 0; i < 300 && car.transform.position.x < 470; i++)
            Engine.Frame();
        Assert.InRange(car.transform.position.x, 470, 520); // through the open west barrier
        Do("click RoadBarriers", "press Answer1", "wait 1");
        Assert.InRange(car.transform.position.x, 560, 570); // on out of the zone, and stopped at the east barrier
        Assert.True(StoppedAtABarrier(car));
        Blast();
        Do("wait 2");
        // The blast alone does not release the cars; they wait until the barriers are opened.
        Assert.True(StoppedAtABarrier(car));
        Do("click RoadBarriers", "press Answer2", "wait 1");
        // Within a second of opening, the car drives past x 600.
        Assert.True(car.transform.position.x > 600);
    }

    [Fact]
    public void ACarAtARoadEndStartsAgainFromTheStartOfARoad()
    {
        StartGame(); // seed 1: the first car drives east and is sent back west from the east end
        CarNavMesh car = Cars[0].GetComponent<CarNavMesh>();
        // The loop runs until the car reports its direction flipped, up to 300 frames.
        for (int i = 0; i < 300 && !car._directionFlipped; i++)
            Engine.Frame();
        // On flipping, the car is placed within 5 units of RoadWest0.
        Assert.True(Vector3.Distance(car.transform.position, Host.Find("RoadWest0").transform.position) < 5);
        float x = car.transform.position.x;
        Do("wait 0.5");
        // Half a second later it has moved more than 40 units west.
        Assert.True(car.transform.position.x < x - 40);
    }
}
