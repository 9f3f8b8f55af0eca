// Jobs 10 (machines and people) and 11 (phases), and the rules they rest on: the post-blast tasks, TaskManager,
// TaskOrderManager, TaskController and the traffic's CarNavMesh.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PhaseTests : GameTest
{
    static string Text(string key) => LocalizationManager.Instance.GetLocalization(key);

    static string Small() => Host.Find("SmallDialogue") ? Get<Text>("SmallDialogueText").text : null;

    // Skips the pre-blast tasks: the explode button, pressed, and the dialogue after it.
    static void Blast()
    {
        UIManager.Instance.ShowExplodeButton();
        Do("press Explode");
        CloseDialogue();
    }

    // A task chosen as the player's click would choose it once the order allows, with its popup open.
    static void Choose(TaskObject task)
    {
        GameManager.Instance.SelectTaskObject(task, task.gameObject);
        Do("wait 0.1");
    }

    static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    static int Score => ScoreManager.Instance.Score;

    static List<GameObject> Cars => GameManager.Instance.CarCreator.CarList;

    static bool StoppedAtABarrier(CarNavMesh car)
        => car.CurrentSpeed < 0.1f && Mathf.Min(Mathf.Abs(car.transform.position.x - 430), Mathf.Abs(car.transform.position.x - 570)) < 10;

    static bool NoCarInTheZone() => !Cars.Any(c => c.activeSelf && Host.Find("NoCarZone").GetComponent<Collider>().bounds.Contains(c.transform.position));

    [Fact]
    public void Job10_WorkersRunToShelterAndCarsWaitAtTheClosedRoadBarriers()
    {
        StartGame();
        Assert.True(Cars.Count(c => c.activeSelf && c.GetComponent<CarNavMesh>().CurrentSpeed > 50) > 0);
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
    public void Job11_TheWholeGameFromTheFirstTaskToTheScoreScreen()
    {
        StartGame(); // seed 1: the excavator needs repair
        Do("click Workers", "press Answer1", "click ReindeerHerd", "press Answer1", "down Reindeer", "move ReindeerPasture", "wait 2", "up",
            "click FieldBarriers", "press Answer1", "click RoadBarriers", "press Answer1", "wait 7");
        Assert.Equal(TaskPhase.Explosion, TaskManager.Instance.CurrentPhase);
        Assert.Equal(Text("_firstHalfDone"), Said());
        CloseDialogue();
        Assert.Contains("Explode: button", Do("look"));
        Do("press Explode");
        Assert.Equal(TaskPhase.PostBlast, TaskManager.Instance.CurrentPhase);
        Assert.Equal(Text("_secondHalf"), Said());
        CloseDialogue();
        Assert.Equal(Text("_checkRoad"), Small());
        var done = new List<int>();
        Do("click RoadBarriers", "press Answer2");
        done.Add(TaskOrderManager.Instance.CompletedCount);
        Assert.Equal(Text("_checkPit"), Small());
        Do("click CollapsedRoad", "press Answer1", "wait 6");
        done.Add(TaskOrderManager.Instance.CompletedCount);
        CloseDialogue();
        Do("click Excavator", "press Answer1");
        done.Add(TaskOrderManager.Instance.CompletedCount);
        Assert.Equal(Text("_lastTask"), Said());
        CloseDialogue();
        Do("click Boulders", "press Answer1");
        Assert.Equal(new[] { 1, 2, 4 }, done);
        Assert.Equal(TaskPhase.Completed, TaskManager.Instance.CurrentPhase);
        Assert.Equal(Text("_end1"), Said());
        CloseDialogue();
        Assert.Contains("Score: \"80\"", Do("look"));
    }

    [Fact]
    public void CollapsedRoadIsDoneOnlyWhenTheExcavatorSentToItGetsThere()
    {
        StartGame();
        Blast();
        Do("click RoadBarriers", "press Answer2", "click CollapsedRoad", "press Answer2");
        Assert.Equal(Text("_collapsedRoadWrong"), Said());
        CloseDialogue();
        var road = Find<CollapsedRoad>();
        Transform excavator = Host.Find("Excavator").transform, pile = Host.Find("RoadPile").transform;
        Vector3 home = excavator.position;
        int score = Score;
        Do("click CollapsedRoad", "press Answer1", "wait 1");
        Assert.True(road.HasBeenAnsweredCorrectly);
        Assert.False(road.CompletedCorrectly);
        Assert.True(Vector3.Distance(excavator.position, pile.position) < Vector3.Distance(home, pile.position) - 10);
        Do("wait 5");
        Assert.True(road.CompletedCorrectly);
        Assert.False(road.gameObject.activeSelf);
        Assert.Equal(score, Score); // no points after a wrong answer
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
        Assert.Equal("broken", renderer.material.name);
        Do("click RoadBarriers", "press Answer2", "click Excavator", "press Answer2");
        Assert.Equal(Text("_excavatorWrongB"), Said());
        CloseDialogue();
        Assert.False(repair.CompletedCorrectly);
        int score = Score;
        Do("press Answer1");
        Assert.True(repair.CompletedCorrectly);
        Assert.NotEqual("broken", renderer.material.name);
        Assert.Equal(score, Score);
    }

    [Fact]
    public void ExcavatorDrawnSoundIsABluffWhoseRightAnswerIsB()
    {
        StartGame(2); // seed 2 draws a sound excavator
        var repair = Get<ExcavatorPostblastTask>("Excavator");
        Assert.True(repair.BluffObject);
        Assert.Equal(3, TaskManager.Instance.GetPostBlastTaskCount());
        Blast();
        Assert.NotEqual("broken", repair.GetComponent<MeshRenderer>().material.name);
        int score = Score;
        Do("click Excavator", "press Answer2"); // a bluff is open before the road is done
        Assert.Equal(Text("_excavatorRight"), Small());
        Assert.Equal(score + 10, Score);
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
        Assert.All(names, n => Assert.Null(Host.Find(n)));
        Blast();
        string[] shown = names.Where(n => Host.Find(n)).ToArray();
        GameObject swept = Host.Find(shown[0]), left = Host.Find(shown[1]);
        int score = Score;
        Do("click " + shown[0], "press Answer1");
        Assert.False(swept.activeSelf);
        Assert.Equal(Text("_smallRocksWrong"), Said());
        CloseDialogue();
        Do("click " + shown[1], "press Answer2");
        Assert.True(left.activeSelf);
        Assert.Equal(Text("_smallRocksRight"), Small());
        Assert.Equal(score, Score);
        Assert.False(rocks.CompletedCorrectly);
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
        Assert.Equal(15, boulder.velocity.z);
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
        Builder.Set(barrier, "_timer", 0.5f); // the last half second of its 60 s
        int score = Score;
        Do("wait 2");
        Assert.Equal(score, Score); // paused while the dialogue shows
        CloseDialogue();
        Do("wait 1");
        Assert.Equal(score - 1, Score);
        Do("wait 8.5");
        Assert.Equal(score - 1, Score);
        Do("wait 2");
        Assert.Equal(score - 2, Score);
        Builder.Set(barrier, "_negativePoints", 10); // as if ten points were lost
        Do("wait 10");
        Assert.Equal(score - 2, Score);
        Do("click RoadBarriers", "press Answer1");
        Assert.True(barrier.IsClosed);
        Do("press Answer2");
        Assert.False(barrier.IsClosed);
        Assert.False(Host.Find("BarrierEast").GetComponent<Animator>().GetBool("isClose"));
        Assert.Equal(score + 8, Score);
    }

    [Fact]
    public void ThePhasesDecideWhichTasksCountShowAndAreChosen()
    {
        StartGame(); // seed 1: the excavator needs repair
        var tasks = TaskManager.Instance;
        Assert.Equal(4, tasks.GetPreBlastTaskCount()); // not the spruces and containers: bluffs
        Assert.Equal(4, tasks.GetPostBlastTaskCount()); // not the small rocks
        Assert.All(tasks.PostBlastTasks, t => Assert.False(t.enabled));
        Assert.False(Host.Find("CollapsedRoad").GetComponent<MeshRenderer>().enabled);
        Do("click RoadBarriers");
        Assert.IsType<BarrierTask>(tasks.SelectedTaskObject);
        Do("key deselect");
        TaskObject[] real = tasks.PreBlastTasks.Where(t => !t.BluffObject).ToArray();
        foreach (TaskObject task in real.Skip(1))
            task.CompletedCorrectly = true;
        Assert.Equal(TaskPhase.PreBlast, tasks.CurrentPhase);
        real[0].CompletedCorrectly = true;
        Assert.Equal(TaskPhase.Explosion, tasks.CurrentPhase);
        CloseDialogue();
        Do("click RoadBarriers");
        Assert.Null(tasks.SelectedTaskObject);
        Do("press Explode");
        Assert.All(tasks.PreBlastTasks, t => Assert.False(t.enabled));
        Assert.All(tasks.PostBlastTasks, t => Assert.True(t.enabled));
        Assert.True(Host.Find("CollapsedRoad").GetComponent<MeshRenderer>().enabled);
        Assert.NotNull(Host.Find("Boulder1"));
        CloseDialogue();
        Do("move RoadBarriers");
        Assert.IsType<BarrierPostblastTask>(tasks.HighlightedTask);
        Do("click RoadBarriers");
        Assert.IsType<BarrierPostblastTask>(tasks.SelectedTaskObject);
    }

    [Fact]
    public void PostBlastTasksGoRoadFirstThenThePitAnyOrderThenThePitBottom()
    {
        StartGame(); // seed 1: the excavator needs repair
        Blast();
        var order = TaskOrderManager.Instance;
        Assert.Equal(new[] { "RoadBarriersAfterBlast", "CollapsedRoad", "Excavator", "SmallRocks", "Boulders" }, order.TaskObjectOrderList.Select(t => t.name));
        foreach (string task in new[] { "CollapsedRoad", "Boulders" })
        {
            Do("click " + task);
            Assert.Equal(Text("_roadFirst"), Said());
            Assert.Null(TaskManager.Instance.SelectedTaskObject);
            CloseDialogue();
        }
        Do("click RoadBarriers", "press Answer2");
        Assert.Equal(1, order.CompletedCount);
        Do("click Excavator", "press Answer1");
        Assert.Equal(Text("_checkRest"), Said());
        Assert.Equal(1, order.CompletedCount);
        CloseDialogue();
        Do("click CollapsedRoad", "press Answer1", "wait 6");
        Assert.Equal(Text("_lastTask"), Said());
        Assert.Equal(4, order.CompletedCount);
    }

    [Fact]
    public void CarsDriveThroughOpenBarriersAndWaitAtClosedOnesUntilTheyOpenAfterTheBlast()
    {
        StartGame(); // seed 1: the first car drives east from x 300
        CarNavMesh car = Cars[0].GetComponent<CarNavMesh>();
        for (int i = 0; i < 300 && car.transform.position.x < 470; i++)
            Engine.Frame();
        Assert.InRange(car.transform.position.x, 470, 520); // through the open west barrier
        Do("click RoadBarriers", "press Answer1", "wait 1");
        Assert.InRange(car.transform.position.x, 560, 570); // on out of the zone, and stopped at the east barrier
        Assert.True(StoppedAtABarrier(car));
        Blast();
        Do("wait 2");
        Assert.True(StoppedAtABarrier(car));
        Do("click RoadBarriers", "press Answer2", "wait 1");
        Assert.True(car.transform.position.x > 600);
    }

    [Fact]
    public void ACarAtARoadEndStartsAgainFromTheStartOfARoad()
    {
        StartGame(); // seed 1: the first car drives east and is sent back west from the east end
        CarNavMesh car = Cars[0].GetComponent<CarNavMesh>();
        for (int i = 0; i < 300 && !car._directionFlipped; i++)
            Engine.Frame();
        Assert.True(Vector3.Distance(car.transform.position, Host.Find("RoadWest0").transform.position) < 5);
        float x = car.transform.position.x;
        Do("wait 0.5");
        Assert.True(car.transform.position.x < x - 40);
    }
}
