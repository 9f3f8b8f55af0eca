/*
 * Handles the post-blast big rock question, sharing its target objects with the BigRockTask on the
 * same GameObject until the post-blast event swaps in the objects made by drawObjects. A correct
 * answer switches both the task manager and this task to Move mode and targets object 0. The task
 * counts as completed only when TaskMoveCompleted runs.
 */
using UnityEngine;

public class BigrocksPostblast : TaskObject
{
    [SerializeField] DrawObjects drawObjects;
    BigRockTask _brt;
    // Start is called before the first frame update
    void Start()
    {
        _brt = GetComponent<BigRockTask>();
        taskObjectList = _brt.TaskObjectList;
        RandomizeButtonOrder();
    }
    private void OnEnable()
    {
        TaskManager.PostBlastPhaseStarted += ActivateObjects;
    }

    private void OnDisable()
    {
        TaskManager.PostBlastPhaseStarted -= ActivateObjects;
    }

    void ActivateObjects()
    {
        if(drawObjects != null)
        {
            // Skipped when drawObjects is unset, leaving the list taken from BigRockTask in Start.
            TaskObjectList = drawObjects.CreatedObjects;
            RigidBodys = GetComponentsInChildren<Rigidbody>();
            highlightableObjects = GetComponentsInChildren<HighlightableObject>();
        }
    }

    public override void TaskMoveCompleted()
    {
        TaskHistoryManager.Instance.AddNewTask(this, 1, true, this.gameObject);
        DeselectTargetObjects();
        DialogueManager.Instance.StartSmallDialogue(CorrectDialogue, true);
        CompletedCorrectly = true;
    }

    public override void ExecuteCorrect()
    {
        if (CompletedCorrectly)
            return;
        TaskManager.Instance.TaskMode = TaskMode.Move;
        TaskMode = TaskMode.Move;
        HasBeenAnsweredCorrectly = true;
        if (canChangeScore)
        {
            ScoreManager.Instance.AddScore(10);
            canChangeScore = false;
        }
        ChangeCurrentTargetObject(0);
    }

    public override void ExecuteIncorrect1()
    {
        TaskManager.Instance.TaskMode = TaskMode.None;
        TaskMode = TaskMode.None;
        // Clearing canChangeScore means a later correct answer still works but earns no points.
        canChangeScore = false;
        TaskHistoryManager.Instance.AddNewTask(this, 2, false, this.gameObject);
        DialogueManager.Instance.StartDialogueSingle(InCorrectDialogues[0]);

        DeselectTargetObjects();
    }
}
