/*
 * Opens or closes a set of barriers, and the serialized _needToClose flag decides which answer is
 * right. ExecuteCorrect closes the barriers and ExecuteIncorrect1 opens them; both animate before
 * judging, so a wrong answer still moves the barriers. A right answer scores once, completes the
 * task and sets _isDone, after which both methods return at once.
 */
using UnityEngine;

public class FieldBarriersTask : TaskObject
{
    private bool _isDone;
    private bool _isClosed = false;
    [SerializeField] private bool _needToClose;

    /// <summary>
    /// Sets the isClosed animator parameter on each task object that has an Animator and skips the
    /// rest.
    /// </summary>
    private void DoAnimation()
    {
        for (int i = 0; i < taskObjectList.Count; i++) {
            Animator anim = taskObjectList[i].GetComponent<Animator>();
            if (anim != null)
                anim.SetBool("isClosed", _isClosed);
        }
    }

    public override void ExecuteCorrect()
    {
        if (_isDone) return;
        _isClosed = true;
        DoAnimation();
        if (_needToClose)
        {
            if (canChangeScore) {
                ScoreManager.Instance.AddScore(10);
                canChangeScore = false;
            }
            CompletedCorrectly = true;
            _isDone = true;
            HasBeenAnsweredCorrectly = true;
            TaskHistoryManager.Instance.AddNewTask(this, 1, true, gameObject);
            DialogueManager.Instance.StartSmallDialogue(CorrectDialogue, true);
        }
        else
        {
            TaskHistoryManager.Instance.AddNewTask(this, 1, false, gameObject);
        }
    }

    public override void ExecuteIncorrect1()
    {
        if (_isDone) return;
        _isClosed = false;
        DoAnimation();
        if (_needToClose)
        {
            TaskHistoryManager.Instance.AddNewTask(this, 2, false, gameObject);
        }
        else
        {
            if (canChangeScore) {
                ScoreManager.Instance.AddScore(10);
                canChangeScore = false;
            }
            CompletedCorrectly = true;
            _isDone = true;
            HasBeenAnsweredCorrectly = true;
            TaskHistoryManager.Instance.AddNewTask(this, 2, true, gameObject);
            DialogueManager.Instance.StartSmallDialogue(CorrectDialogue, true);
        }
    }
}
