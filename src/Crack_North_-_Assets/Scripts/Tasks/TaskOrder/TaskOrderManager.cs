/*
 * Singleton that controls the order in which task objects may be worked on. Start flattens the
 * three inspector lists (road, pit, pit bottom) into TaskObjectOrderList. StartOrderManager sets
 * the first road task as the target, and GetTargetTask decides whether a chosen task object is
 * allowed. SetNextTarget advances a state machine from road to pit to pit bottom, playing
 * dialogues at the transitions. It also recomputes nextTargetId as the flat-list index of the
 * first uncompleted non-bluff object.
 */
using System.Collections.Generic;
using UnityEngine;

public class TaskOrderManager : MonoBehaviour
{

    private static TaskOrderManager instance;

    private TaskOrder targetTask;
    /// <summary>
    /// Starts at the enum's default value. SetNextTarget treats any state other than roadTask or
    /// pitTask as the pit bottom phase.
    /// </summary>
    private TaskOrderState currentState;

    [SerializeField]
    private List<TaskOrder> roadTaskOrderList;
    [SerializeField]
    private List<TaskOrder> pitTaskOrderList;
    [SerializeField]
    private List<TaskOrder> pitBottonTaskOrderList;
    /// <summary>
    /// Order is all road, then pit, then pit bottom entries; with 3 road and 4 pit entries the
    /// first pit object is at index 3.
    /// </summary>
    private List<TaskObject> taskObjectOrderList = new List<TaskObject>() ;

    /// <summary>
    /// Exposed as CompletedCount. After SetNextTarget it equals the number of flat-list entries
    /// before the first uncompleted non-bluff one, e.g. [done, bluff, open] gives 2.
    /// </summary>
    private int nextTargetId;

    [SerializeField]
    private Dialogue checkRoadTasksDialogue;
    [SerializeField]
    private Dialogue checkPitTasksDialogue;
    [SerializeField]
    private Dialogue checkRestTasksDialogue;
    [SerializeField]
    private Dialogue lastTaskDialogue;

    public static TaskOrderManager Instance => instance;

    public List<TaskObject> TaskObjectOrderList { get => taskObjectOrderList; set => taskObjectOrderList = value; }
    public int CompletedCount { get => nextTargetId; set => nextTargetId = value; }

    /// <summary>
    /// The first instance becomes the singleton; any later one destroys its whole GameObject.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            if (instance != null)
            {
                Destroy(gameObject);
            }
        }
    }
    void Start()
    {
        for (int i = 0; i < roadTaskOrderList.Count; i++)
        {
            TaskObjectOrderList.Add(roadTaskOrderList[i].TaskObject);
        }
        for (int i = 0; i < pitTaskOrderList.Count; i++)
        {
            TaskObjectOrderList.Add(pitTaskOrderList[i].TaskObject);
        }
        for (int i = 0; i < pitBottonTaskOrderList.Count; i++)
        {
            TaskObjectOrderList.Add(pitBottonTaskOrderList[i].TaskObject);
        }
    }

    public void StartOrderManager()
    {
        if (checkRoadTasksDialogue != null)
        {
            DialogueManager.Instance.StartSmallDialogue(checkRoadTasksDialogue, false);
        }
        // Needs at least one road entry; an empty road list throws here.
        targetTask = roadTaskOrderList[0];
    }

    /// <summary>
    /// Returns true only if the chosen object may be worked on now. With a mandatory target, only
    /// that target's object passes and any other plays the target's wrong-answer dialogue. With no
    /// target or a non-mandatory one, only objects in the pit list pass, and only if their entry is
    /// not mandatory. Road and pit bottom objects return false in that branch.
    /// </summary>
    public bool GetTargetTask(TaskObject taskObject)
    {
        // If target task is not null and mandatory order
        if (targetTask != null && targetTask.MandatoryOrder)
        {
            // Return is target task same as taskobject
            if (targetTask.TaskObject == taskObject)
            {
                return true;
            }
            else
            {
                // Start wrong answer dialogue
                DialogueManager.Instance.StartDialogueSingle(targetTask.WrongAnswerDialogue);
            }
        }
        else
        {
            // If target task is not mandatory order
            // Check from pit task order list if taskobject exists
            for (int i = 0; i < pitTaskOrderList.Count; i++)
            {
                if (taskObject == pitTaskOrderList[i].TaskObject)
                {
                    // If pit task is not mandatory order then return true because all tasks are possible
                    if (!pitTaskOrderList[i].MandatoryOrder)
                    {
                        return true;
                    }
                    else
                    {
                        // Start wrong answer dialogue
                        DialogueManager.Instance.StartDialogueSingle(pitTaskOrderList[i].WrongAnswerDialogue);
                    }
                }
            }

            // If tasklobject doesnt exsist in lists
            // return false
        }

        return false;
    }

    public void SetNextTarget()
    {

        // Road phase: the target becomes the first road entry not yet completed correctly.
        if (currentState == TaskOrderState.roadTask)
        {
            nextTargetId++;
            for (int i = 0; i < roadTaskOrderList.Count; i++)
            {
                if(!roadTaskOrderList[i].TaskObject.CompletedCorrectly && i+1 <= roadTaskOrderList.Count)
                {
                    targetTask = roadTaskOrderList[i];
                    break;
                }
            }
            // Once every road entry is completed, the manager moves to the pit phase with the
            // first pit entry as target.
            if(roadTaskOrderList.Find(x=>!x.TaskObject.CompletedCorrectly) == null)
            {
                targetTask = pitTaskOrderList[0];
                currentState = TaskOrderState.pitTask;

                DialogueManager.Instance.StartSmallDialogue(checkPitTasksDialogue, false);
            }
        }
        else if (currentState == TaskOrderState.pitTask)
        {
            // The rest-tasks dialogue plays only while the target is still the first pit entry,
            // which is the first call after the road phase ends.
            if (targetTask == pitTaskOrderList[0])
            {
                DialogueManager.Instance.StartDialogueSingle(checkRestTasksDialogue);
            }

            // Bluff objects are ignored, so the pit phase ends when every non-bluff pit object is
            // completed correctly.
            if (pitTaskOrderList.Find(x => !x.TaskObject.BluffObject && !x.TaskObject.CompletedCorrectly) == null)
            {
                targetTask = pitBottonTaskOrderList[0];
                currentState = TaskOrderState.pitBottomTask;

                DialogueManager.Instance.StartDialogueSingle(lastTaskDialogue);
            }
            else
            {
                // A null target makes GetTargetTask accept any non-mandatory pit task in any
                // order.
                targetTask = null;
            }
        }
        else
        {
            // Pit bottom phase: picks the first uncompleted entry. If all are completed, the
            // previous target stays.
            for (int i = 0; i < pitBottonTaskOrderList.Count; i++)
            {
                if (!pitBottonTaskOrderList[i].TaskObject.CompletedCorrectly && i + 1 <= pitBottonTaskOrderList.Count)
                {
                    targetTask = pitBottonTaskOrderList[i];
                    break;
                }
            }
        }

        // Defaults to the list count, meaning every non-bluff entry is completed.
        nextTargetId = taskObjectOrderList.Count;
        for (int i = 0; i < taskObjectOrderList.Count; i++)
        {
            if(!taskObjectOrderList[i].CompletedCorrectly && !taskObjectOrderList[i].BluffObject)
            {
                nextTargetId = i;
                break;
            }
            else
            {
                continue;
            }
        }
    }
}
