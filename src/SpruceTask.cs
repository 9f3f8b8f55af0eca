/*
 * Runs a spruce task whose answers only record history, play dialogue and handle score. The
 * correct answer marks the task answered and awards 10 points once. The two incorrect answers use
 * the first or second incorrect dialogue and cancel the points.
 */
using UnityEngine;

public class SpruceTask : TaskObject
{
    [SerializeField] private DrawObjects drawObjects;
    bool moveBlastArea;

    /// <summary>
    /// Replaces the task object list with what drawObjects creates; with no drawObjects assigned,
    /// the existing list is kept.
    /// </summary>
    public override void CreateObjects()
    {
        if (drawObjects != null)
        {
            taskObjectList = drawObjects.CreateObjects();
        }
    }

    public override void ExecuteCorrect()
    {
        // There is no completion guard here, so each correct call adds a history entry and shows
        // the dialogue again; only the points are limited to once.
        HasBeenAnsweredCorrectly = true;
        TaskHistoryManager.Instance.AddNewTask(this, 1, true, gameObject);

        if (canChangeScore)
        {
            ScoreManager.Instance.AddScore(10);
            canChangeScore = false;
        }

        DialogueManager.Instance.StartSmallDialogue(CorrectDialogue, true);
    }

    public override void ExecuteIncorrect1()
    {
        TaskHistoryManager.Instance.AddNewTask(this, 2, false, gameObject);
        DialogueManager.Instance.StartDialogueSingle(InCorrectDialogues[0]);
        canChangeScore = false;
    }

    public override void ExecuteIncorrect2()
    {
        TaskHistoryManager.Instance.AddNewTask(this, 3, false, gameObject);
        DialogueManager.Instance.StartDialogueSingle(InCorrectDialogues[1]);
        canChangeScore = false;
    }
}
