/*
 * Chooses a task still to be done in the current phase and, once hintDelay seconds pass after that
 * choice or a ResetTimer call, shows its hint in a speech bubble with a sound and chooses again.
 * Update drops the choice as soon as the task stops needing doing, and after the blast the next
 * task in TaskOrderManager's order is preferred.
 */
using System.Collections.Generic;
using UnityEngine;
using Obdeto;

public class HintSystem : MonoBehaviour
{
    private static HintSystem instance;
    public static HintSystem Instance => instance;

    [SerializeField] private float hintDelay = 30f;

    private float timer;
    private TaskObject selectedTask;

    public TaskObject SelectedTask => selectedTask;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != null)
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        SelectNewHint();
    }

    private void Update()
    {
        timer -= Time.deltaTime;

        // Take the next task when the selected one no longer needs doing
        if (!NeedsDoing(selectedTask))
        {
            SelectNewHint();
        }

        // While the dialogue is open the timer keeps running below zero, so the hint appears on
        // the first frame after the dialogue closes.
        if (IsTaskValidForHint(selectedTask) && !DialogueManager.Instance.IsVisible)
        {
            SpeechBubbleSystem.Instance.ShowMessage(selectedTask.TaskHint);
            UISoundManager.instance.PlayFeedbackHint();
            SelectNewHint();
        }
    }

    public void ResetTimer()
    {
        timer = hintDelay;
    }

    public bool IsTaskValidForHint(TaskObject task)
    {
        return timer <= 0f && NeedsDoing(task);
    }

    public void SelectNewHint()
    {
        selectedTask = FindHintTask();
        ResetTimer();
    }

    private TaskObject FindHintTask()
    {
        TaskPhase phase = TaskManager.Instance.CurrentPhase;

        if (phase == TaskPhase.PostBlast)
        {
            List<TaskObject> orderList = TaskOrderManager.Instance.TaskObjectOrderList;
            int next = TaskOrderManager.Instance.CompletedCount;

            // CompletedCount serves as the index of the next task: with 2 completed, orderList[2],
            // the third in line, is tried, and if it no longer needs doing the phase's list is
            // searched instead.
            if (next < orderList.Count && NeedsDoing(orderList[next]))
            {
                return orderList[next];
            }
        }

        List<TaskObject> taskList = phase == TaskPhase.PreBlast ? TaskManager.Instance.PreBlastTasks : TaskManager.Instance.PostBlastTasks;
        return taskList.Find(x => NeedsDoing(x));
    }

    private bool NeedsDoing(TaskObject task)
    {
        return task != null && task.enabled && task._taskPhase == TaskManager.Instance.CurrentPhase && !task.BluffObject && !task.CompletedCorrectly;
    }
}
