/*
 * Runs a task whose correct answer switches the game into move mode on its first target object.
 * Finishing that move records the task as correct and makes any later correct answer do nothing.
 * Either incorrect answer records the attempt, plays one of two incorrect dialogues and gives up
 * the score bonus.
 */
using UnityEngine;

public class BigRockTask : TaskObject
{
    [SerializeField] private DrawObjects drawObjects;
    bool moveBlastArea;

    public override void CreateObjects()
    {
        // Replaces the task object list with what drawObjects creates; with no drawObjects
        // assigned, the existing list is kept.
        if(drawObjects != null)
        {
            taskObjectList = drawObjects.CreateObjects();
        }
    }

    public override void TaskMoveCompleted()
    {
        TaskHistoryManager.Instance.AddNewTask(this, 1, true, gameObject);
        DeselectTargetObjects();

        CompletedCorrectly = true;
    }

    public override void ExecuteCorrect()
    {
        // Once the move has been completed, a repeated correct answer returns before changing
        // modes or score.
        if (CompletedCorrectly)
        {
            return;
        }

        HasBeenAnsweredCorrectly = true;
        TaskManager.Instance.TaskMode = TaskMode.Move;
        this.TaskMode = TaskMode.Move;
        ChangeCurrentTargetObject(0);

        // canChangeScore makes the 10 points a one-time award; an incorrect answer given earlier
        // has already cleared it, so nothing is added.
        if (canChangeScore)
        {
            ScoreManager.Instance.AddScore(10);
            canChangeScore = false;
        }
    }

    public override void ExecuteIncorrect1()
    {
        canChangeScore = false;
        moveBlastArea = true;
        TaskHistoryManager.Instance.AddNewTask(this, 2, false, gameObject);
        // InCorrectDialogues needs at least one entry here and two for ExecuteIncorrect2, or the
        // index throws.
        DialogueManager.Instance.StartDialogueSingle(InCorrectDialogues[0]);
    }

    public override void ExecuteIncorrect2()
    {
        canChangeScore = false;
        moveBlastArea = false;
        TaskHistoryManager.Instance.AddNewTask(this, 3, false, gameObject);
        DialogueManager.Instance.StartDialogueSingle(InCorrectDialogues[1]);
    }
}
