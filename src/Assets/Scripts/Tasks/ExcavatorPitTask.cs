/// <summary>
/// Judges three answers: the right one is carried out by moving and the third by digging.
/// ExecuteCorrect returns at once if the task is already completed; otherwise it scores once and
/// enters Move mode on target 0, after which TaskMoveCompleted logs entry 1 as right and completes
/// the task. ExecuteIncorrect1 logs entry 2 as wrong immediately. ExecuteIncorrect2 enters Dig mode
/// on target 1, and TaskDigCompleted then logs entry 3 as wrong with the second wrong-answer
/// dialogue.
/// </summary>
public class ExcavatorPitTask : TaskObject
{
    public override void TaskMoveCompleted()
    {
        TaskHistoryManager.Instance.AddNewTask(this, 1, true, gameObject);
        CompletedCorrectly = true;
        DialogueManager.Instance.StartSmallDialogue(CorrectDialogue, true);
        DeselectTargetObjects();
    }

    public override void TaskDigCompleted()
    {
        TaskManager.Instance.TaskMode = TaskMode.None;
        TaskMode = TaskMode.None;
        TaskHistoryManager.Instance.AddNewTask(this, 3, false, gameObject);
        DialogueManager.Instance.StartDialogueSingle(InCorrectDialogues[1]);
        DeselectTargetObjects();
    }

    public override void ExecuteCorrect()
    {
        if (CompletedCorrectly)
            return;
        HasBeenAnsweredCorrectly = true;
        TaskManager.Instance.TaskMode = TaskMode.Move;
        TaskMode = TaskMode.Move;
        if (canChangeScore) {
            ScoreManager.Instance.AddScore(10);
            canChangeScore = false;
        }
        ChangeCurrentTargetObject(0);
    }

    public override void ExecuteIncorrect1()
    {
        TaskManager.Instance.TaskMode = TaskMode.None;
        TaskMode = TaskMode.None;
        TaskHistoryManager.Instance.AddNewTask(this, 2, false, gameObject);
        canChangeScore = false;
        DialogueManager.Instance.StartDialogueSingle(InCorrectDialogues[0]);
        DeselectTargetObjects();
    }

    public override void ExecuteIncorrect2()
    {
        TaskManager.Instance.TaskMode = TaskMode.Dig;
        TaskMode = TaskMode.Dig;
        canChangeScore = false;
        ChangeCurrentTargetObject(1);
    }
}
