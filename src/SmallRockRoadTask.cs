/*
 * Sets up a road-clearing task when the post-blast phase starts. Each rock in rockList is switched
 * on at random, the active rocks are added to taskObjectList, and at least one rock is always
 * active. Each correct answer sweeps the selected rock: it plays a sound, hides the rock and
 * spawns dust. The task completes when no rock is active, which awards points once and records the
 * success. An incorrect answer records the attempt against the selected rock and forfeits the
 * score.
 */
using System.Collections.Generic;
using UnityEngine;
using Obdeto;
using Random = UnityEngine.Random;

public class SmallRockRoadTask : TaskObject
{
    [SerializeField] private List<GameObject> rockList = new List<GameObject>();
    [SerializeField] private int _selectedInt;
    [SerializeField] private SoundEffect sweepingSound;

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
        foreach (GameObject go in rockList)
        {
            // Integer Random.Range excludes its maximum, so it returns 0, 1 or 2, and each rock
            // stays active with a chance of two in three.
            bool ok = Random.Range(0, 3) > 0;
            go.SetActive(ok);
            if(go.activeSelf)
                taskObjectList.Add(go);
        }

        // If every roll came up 0, one rock is chosen uniformly and forced on. The check counts
        // the whole taskObjectList, so entries added before this call also count.
        if(taskObjectList.Count < 1)
        {
            int randomInt = Random.Range(0, rockList.Count);
            rockList[randomInt].SetActive(true);
            taskObjectList.Add(rockList[randomInt]);
        }
    }

    private bool CheckIfCompleted()
    {
        foreach (GameObject go in rockList)
        {
            // Uses activeInHierarchy, so a rock under an inactive parent also counts as cleared.
            if (go.activeInHierarchy)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// An object that is not in rockList maps to index 0, so later lookups fall back to the first
    /// rock.
    /// </summary>
    private int GetIndexOfSelectedRockItem(GameObject obj)
    {
        int index = 0;

        if (rockList.Contains(obj))
        {
            index = rockList.IndexOf(obj);
        }

        return index;
    }

    public override void HideObjects()
    {
        for (int i = 0; i < rockList.Count; i++)
        {
            rockList[i].SetActive(false);
        }
    }

    public override void ExecuteCorrect()
    {
        TaskMode = TaskMode.None;
        TaskManager.Instance.TaskMode = TaskMode.None;
        // The index has to be found while SelectedObject is still set and active, before it is
        // hidden below.
        _selectedInt = GetIndexOfSelectedRockItem(TaskManager.Instance.SelectedObject);

        //sound effect
        sweepingSound.transform.position = TaskManager.Instance.SelectedObject.transform.position;
        sweepingSound.PlaySoundEffect();

        // The swept rock has to be hidden before CheckIfCompleted, or the last rock would still
        // count as present.
        TaskManager.Instance.SelectedObject.SetActive(false);
        CompletedCorrectly = CheckIfCompleted();

        if (CompletedCorrectly)
        {
            HasBeenAnsweredCorrectly = true;

            if (canChangeScore)
            {
                canChangeScore = false;
                ScoreManager.Instance.AddScore(10);
            }

            TaskHistoryManager.Instance.AddNewTask(this, 1, true, rockList[_selectedInt]);
            DialogueManager.Instance.StartSmallDialogue(CorrectDialogue, true);
        }

        // Dust spawns at the rock's position offset by one unit on each axis after every sweep,
        // not only the final one.
        ParticlePool.Instance.CreateParticle(rockList[_selectedInt].transform.position + Vector3.one, ParticlePool.ParticleType.Dust);
    }

    public override void ExecuteIncorrect1()
    {
        TaskMode = TaskMode.None;
        TaskManager.Instance.TaskMode = TaskMode.None;
        // Any wrong answer cancels the points for this task, even if it is later completed.
        canChangeScore = false;
        _selectedInt = GetIndexOfSelectedRockItem(TaskManager.Instance.SelectedObject);
        TaskHistoryManager.Instance.AddNewTask(this, 2, false, rockList[_selectedInt]);
        DialogueManager.Instance.StartDialogueSingle(InCorrectDialogues[0]);
    }
}
