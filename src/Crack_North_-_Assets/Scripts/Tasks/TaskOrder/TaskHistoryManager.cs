/*
 * Records answers with one entry per task object and task number, holding the latest correctness
 * and every game object the task was answered on, and passes the updated entry to listeners of two
 * static actions. The check-mark action fires on every answer, and the task-data action fires only
 * for tasks that are not bluff objects. The first instance is kept in the static field, and any
 * later one destroys its own game object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class TaskHistoryManager : MonoBehaviour
{
    private static TaskHistoryManager instance;
    public static TaskHistoryManager Instance => instance;

    private List<TaskData> taskDataList = new List<TaskData>();

    public static UnityAction<TaskData> UpdateCheckMarkAction;
    public static UnityAction<TaskData> UpdateTaskDataAction;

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

    public void AddNewTask(TaskObject taskObject, int taskNumber, bool correctAnswer, GameObject taskGameObject)
    {
        // Matching on both object and number means a repeat answer updates the same entry instead
        // of adding one, so CorrectAnswer holds only the last answer given.
        TaskData taskData = taskDataList.Find(x => x.TaskObject == taskObject && x.TaskNumber == taskNumber);

        if (taskData == null)
        {
            taskData = new TaskData();
            taskData.TaskObject = taskObject;
            taskData.TaskNumber = taskNumber;
            taskData.TaskGameObjectList = new List<GameObject>();
            taskDataList.Add(taskData);
        }

        taskData.CorrectAnswer = correctAnswer;

        if (!taskData.TaskGameObjectList.Contains(taskGameObject))
        {
            taskData.TaskGameObjectList.Add(taskGameObject);
        }

        UpdateCheckMarkAction?.Invoke(taskData);

        // The progress bar has handles only for the tasks TaskManager counts, not for bluff objects
        if (!taskObject.BluffObject)
        {
            UpdateTaskDataAction?.Invoke(taskData);
        }
    }

    public List<TaskData> GetHistoryData(TaskObject taskObject)
    {
        List<TaskData> historyData = taskDataList.FindAll(x => x.TaskObject == taskObject);

        // Callers get null rather than an empty list when the object has no recorded answers.
        return historyData.Count > 0 ? historyData : null;
    }
}
