/*
 * Runs a container task in which the correct answer ends task mode at once and shows the correct
 * dialogue. The first incorrect answer instead puts both the task and TaskManager into build mode
 * on target 0. When that build completes, it is recorded as incorrect. The second incorrect answer
 * ends task mode and records the attempt with the second dialogue.
 */
using UnityEngine;

public class ContainerTask : TaskObject
{
    private void Start()
    {
        // Shuffles the answer buttons, caches every Rigidbody on this object and its children in
        // RigidBodys, and stores the starting position in PrevPos.
        RandomizeButtonOrder();
        RigidBodys = GetComponentsInChildren<Rigidbody>();
        PrevPos = transform.position;
    }

    /// <summary>
    /// Leaves build mode for both this task and TaskManager, then records the finished build with 2
    /// and false alongside the first incorrect dialogue.
    /// </summary>
    public override void TaskBuildCompleted()
    {
        TaskManager.Instance.TaskMode = TaskMode.None;
        this.TaskMode = TaskMode.None;
        TaskHistoryManager.Instance.AddNewTask(this, 2, false, gameObject);
        DialogueManager.Instance.StartDialogueSingle(InCorrectDialogues[0]);
        DeselectTargetObjects();
    }

    public override void ExecuteCorrect()
    {
        this.TaskMode = TaskMode.None;
        TaskManager.Instance.TaskMode = TaskMode.None;
        TaskHistoryManager.Instance.AddNewTask(this, 1, true, gameObject);
        DeselectTargetObjects();
        DialogueManager.Instance.StartSmallDialogue(CorrectDialogue, true);
    }

    public override void ExecuteIncorrect1()
    {
        this.TaskMode = TaskMode.Build;
        TaskManager.Instance.TaskMode = TaskMode.Build;
        ChangeCurrentTargetObject(0);
    }

    public override void ExecuteIncorrect2()
    {
        this.TaskMode = TaskMode.None;
        TaskManager.Instance.TaskMode = TaskMode.None;
        TaskHistoryManager.Instance.AddNewTask(this, 3, false, gameObject);
        DialogueManager.Instance.StartDialogueSingle(InCorrectDialogues[1]);
        DeselectTargetObjects();
    }
}
