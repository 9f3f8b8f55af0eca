/// <summary>
/// Shuffles its answer buttons at start and judges three answers. ExecuteCorrect logs entry 1 as
/// right and adds 10 points once; ExecuteIncorrect1 logs entry 2 as wrong and forfeits the points.
/// ExecuteIncorrect2 also forfeits them and enters Build mode on the first target. Only when that
/// build finishes does TaskBuildCompleted log entry 3 as wrong, show the second wrong-answer
/// dialogue and clear the targets.
/// </summary>
public class ExcavatorFarTask : TaskObject
{
    private void Start()
    {
        RandomizeButtonOrder();
    }

    public override void ExecuteCorrect()
    {
        HasBeenAnsweredCorrectly = true;
        TaskManager.Instance.TaskMode = TaskMode.None;
        TaskMode = TaskMode.None;
        TaskHistoryManager.Instance.AddNewTask(this, 1, true, gameObject);
        if (canChangeScore) {
            ScoreManager.Instance.AddScore(10);
            canChangeScore = false;
        }
        DialogueManager.Instance.StartSmallDialogue(CorrectDialogue, true);
    }

    public override void ExecuteIncorrect1()
    {
        TaskManager.Instance.TaskMode = TaskMode.None;
        TaskMode = TaskMode.None;
        TaskHistoryManager.Instance.AddNewTask(this, 2, false, gameObject);
        canChangeScore = false;
        DialogueManager.Instance.StartDialogueSingle(InCorrectDialogues[0]);
    }

    public override void ExecuteIncorrect2()
    {
        canChangeScore = false;
        TaskManager.Instance.TaskMode = TaskMode.Build;
        TaskMode = TaskMode.Build;
        ChangeCurrentTargetObject(0);
    }

    public override void TaskBuildCompleted()
    {
        TaskManager.Instance.TaskMode = TaskMode.None;
        TaskMode = TaskMode.None;
        TaskHistoryManager.Instance.AddNewTask(this, 3, false, gameObject);
        DialogueManager.Instance.StartDialogueSingle(InCorrectDialogues[1]);
        DeselectTargetObjects();
    }
}
