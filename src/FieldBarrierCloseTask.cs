/*
 * Opens or closes barrier objects by setting the "isClosed" Animator flag on each object in
 * taskObjectList. A correct answer closes them, awards points once and marks the task done. It
 * then enables fieldBarriersTask and disables this component. An incorrect answer reopens them and
 * records the attempt.
 */
using UnityEngine;
using Obdeto;

public class FieldBarrierCloseTask : TaskObject
{
    private bool _isClosed;
    [SerializeField] private FieldBarriersTask fieldBarriersTask;

    private void DoAnimation()
    {
        // Objects without an Animator are skipped.
        for (int i = 0; i < taskObjectList.Count; i++)
        {
            Animator anim = taskObjectList[i].GetComponent<Animator>();

            if (anim != null)
            {
                anim.SetBool("isClosed", _isClosed);
            }
        }
    }

    public override void ExecuteCorrect()
    {
        _isClosed = true;
        DoAnimation();

        TaskHistoryManager.Instance.AddNewTask(this, 1, true, gameObject);

        if (canChangeScore)
        {
            ScoreManager.Instance.AddScore(10);
            canChangeScore = false;
        }

        CompletedCorrectly = true;
        HasBeenAnsweredCorrectly = true;

        // Enabling fieldBarriersTask and disabling this component hands the player on, and this
        // component's Unity update callbacks stop.
        fieldBarriersTask.enabled = true;
        enabled = false;

        UISoundManager.instance.PlayFeedbackAnswer(true, 0);
    }

    public override void ExecuteIncorrect1()
    {
        _isClosed = false;
        DoAnimation();

        TaskHistoryManager.Instance.AddNewTask(this, 2, false, gameObject);

        UISoundManager.instance.PlayFeedbackAnswer(false, 0);
    }
}
