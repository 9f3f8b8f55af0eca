/*
 * Plain record describing one task result: the task object, its number, whether it was answered
 * correctly and related game objects. Progressbar receives it through
 * TaskHistoryManager.UpdateTaskDataAction.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The fields are private without SerializeField, so Unity's serializer does not save them despite
/// this attribute.
/// </summary>
[System.Serializable]
public class TaskData
{
    private TaskObject taskObject;
    private int taskNumber;
    private bool correctAnswer;
    private List<GameObject> taskGameObjectList;


    public TaskObject TaskObject { get => taskObject; set => taskObject = value; }
    public int TaskNumber { get => taskNumber; set => taskNumber = value; }
    /// <summary>
    /// Progressbar uses this flag to choose between the right and wrong handle colour.
    /// </summary>
    public bool CorrectAnswer { get => correctAnswer; set => correctAnswer = value; }
    public List<GameObject> TaskGameObjectList { get => taskGameObjectList; set => taskGameObjectList = value; }
}
