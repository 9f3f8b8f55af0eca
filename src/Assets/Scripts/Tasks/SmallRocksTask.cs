/*
 * Scatters some small rocks after the blast and asks what to do with the clicked one. On the
 * post-blast event, each rock in rockList is shown with a two-in-three chance, and the shown rocks
 * join the task object list. Both answers clear canChangeScore and neither completes the task.
 * ExecuteCorrect removes the clicked rock and logs it as wrong; ExecuteIncorrect1 keeps the rock
 * and logs it as right.
 */
using System.Collections.Generic;
using UnityEngine;

public class SmallRocksTask : TaskObject
{
    [SerializeField] private List<GameObject> rockList = new List<GameObject>();
    [SerializeField] private int _selectedInt;

    private void OnEnable()
    {
        TaskManager.PostBlastPhaseStarted += ActivateObjects;
    }

    private void OnDisable()
    {
        TaskManager.PostBlastPhaseStarted -= ActivateObjects;
    }

    private void FixedUpdate()
    {
    }

    private void ActivateObjects()
    {
        foreach (var rock in rockList)
        {
            // Random.Range(0, 3) yields 0, 1 or 2, so a rock stays active on 1 or 2.
            bool active = Random.Range(0, 3) > 0 ? true : false;
            rock.SetActive(active);
            if (rock.activeSelf)
            {
                taskObjectList.Add(rock);
            }
        }
    }

    /// <summary>
    /// Returns true only when no rock is active in the hierarchy, which includes an empty list.
    /// </summary>
    private bool CheckIfCompleted()
    {
        foreach (var rock in rockList)
        {
            if(rock.activeInHierarchy)
                return false;
        }
        return true;
    }

    /// <summary>
    /// An object not in rockList gives index 0, so the history entry then names the first rock.
    /// </summary>
    private int GetIndexOfSelectedRockItem(GameObject obj)
    {
        int count = 0;
        if (rockList.Contains(obj)) {
            count = rockList.IndexOf(obj);
        }
        return count;
    }

    public override void HideObjects()
    {
        for (int i = 0; i < rockList.Count; i++) {
            rockList[i].SetActive(false);
        }
    }

    public override void ExecuteCorrect()
    {
        TaskMode = TaskMode.None;
        TaskManager.Instance.TaskMode = TaskMode.None;
        canChangeScore = false;
        _selectedInt = GetIndexOfSelectedRockItem(TaskManager.Instance.SelectedObject);
        TaskManager.Instance.SelectedObject.SetActive(false);
        DialogueManager.Instance.StartDialogueSingle(InCorrectDialogues[0]);
        TaskHistoryManager.Instance.AddNewTask(this, 1, false, rockList[_selectedInt]);
    }

    public override void ExecuteIncorrect1()
    {
        TaskMode = TaskMode.None;
        TaskManager.Instance.TaskMode = TaskMode.None;
        canChangeScore = false;
        _selectedInt = GetIndexOfSelectedRockItem(TaskManager.Instance.SelectedObject);
        TaskHistoryManager.Instance.AddNewTask(this, 2, true, rockList[_selectedInt]);
        DialogueManager.Instance.StartSmallDialogue(CorrectDialogue, true);
    }
}
