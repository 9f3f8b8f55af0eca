/*
 * Picks which of its task objects should respond in the current TaskManager phase. Hover
 * highlighting uses the first task in that phase, whether it is enabled or not. A click takes the
 * first enabled task in that phase, with extra checks outside the pre-blast phase, so list order
 * decides ties.
 */
using System.Collections.Generic;
using UnityEngine;

public class TaskController : MonoBehaviour
{
    [SerializeField] private List<TaskObject> taskObjects;
    public bool lowprioritySelection;

    public TaskObject GetHighlightTaskObject()
    {
        for (int i = 0; i < taskObjects.Count; i++)
        {
            if (taskObjects[i]._taskPhase == TaskManager.Instance.CurrentPhase)
            {
                return taskObjects[i];
            }
        }

        return null;
    }

    public TaskObject GetTaskObject()
    {
        for (int i = 0; i < taskObjects.Count; i++)
        {
            if (taskObjects[i]._taskPhase == TaskManager.Instance.CurrentPhase && taskObjects[i].enabled)
            {
                if (TaskManager.Instance.CurrentPhase == TaskPhase.PreBlast)
                {
                    return taskObjects[i];
                }
                else
                {
                    // Outside the pre-blast phase, a task counts only if it is a bluff or
                    // TaskOrderManager reports it as a target; otherwise the loop goes on to later
                    // entries.
                    if (taskObjects[i].BluffObject || TaskOrderManager.Instance.GetTargetTask(taskObjects[i]))
                    {
                        return taskObjects[i];
                    }
                }
            }
        }

        return null;
    }
}
