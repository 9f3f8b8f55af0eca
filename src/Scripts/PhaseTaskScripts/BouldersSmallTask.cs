/*
 * Handles the small boulder question: the boulders start hidden via HideObjects and are shown when
 * the post-blast event fires. Either answer resets the task mode and records history. The correct
 * one adds 10 points only if no wrong answer came first, and it leaves the boulders where they
 * are.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BouldersSmallTask : TaskObject
{
    private bool dropped = false;
    // Start is called before the first frame update
    void Start()
    {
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
        SetBouldersActive(true);
    }

    /// <summary>
    /// Toggles the GameObject of each body, so a boulder without a Rigidbody in RigidBodys is never
    /// hidden or shown.
    /// </summary>
    void SetBouldersActive(bool active)
    {
        foreach (Rigidbody rb in RigidBodys)
        {
            rb.gameObject.SetActive(active);
        }
    }

    IEnumerator EnableCollider()
    {
        yield return new WaitForSeconds(1);
        foreach (Rigidbody rb in RigidBodys)
        {
            rb.GetComponent<Collider>().enabled = true;
        }
    }

    public override void HideObjects()
    {
        SetBouldersActive(false);
    }

    public override void ExecuteCorrect()
    {
        TaskManager.Instance.TaskMode = TaskMode.None;
        TaskMode = TaskMode.None;
        HasBeenAnsweredCorrectly = true;
        TaskHistoryManager.Instance.AddNewTask(this, 1, true, this.gameObject);
        if (canChangeScore)
        {
            ScoreManager.Instance.AddScore(10);
            canChangeScore = false;
        }
        DialogueManager.Instance.StartSmallDialogue(CorrectDialogue, true);
    }

    public override void ExecuteIncorrect1()
    {
        TaskManager.Instance.TaskMode = TaskMode.None;
        TaskMode = TaskMode.None;
        TaskHistoryManager.Instance.AddNewTask(this, 2, false, this.gameObject);
        // Cleared even if points were never given, so a later correct answer scores nothing.
        canChangeScore = false;
        DialogueManager.Instance.StartDialogueSingle(InCorrectDialogues[0]);
    }
}
