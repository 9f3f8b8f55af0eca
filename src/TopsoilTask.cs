/*
 * Randomly makes each topsoil task real or a bluff. The mesh appears when the post-blast phase
 * starts, but only for a real task. Which answer is right depends on the bluff flag.
 * ExecuteCorrect succeeds only on a real task and then hides the object, while ExecuteIncorrect1
 * is the right answer for a bluff. Every answer rules out any later score.
 */
using UnityEngine;
using UnityEngine.Events;

public class TopsoilTask : TaskObject
{
    [SerializeField] private GameObject topsoilMesh;

    private void Awake()
    {
        // The int overload of Random.Range excludes the upper bound, so rnd is 0 or 1, giving each
        // case half the time.
        int rnd = Random.Range(0, 2);
        if (rnd == 0)
        {
            BluffObject = true;
        }
        else
        {
            BluffObject = false;
        }
        // The mesh stays hidden until ActivateObjects runs for a real task.
        topsoilMesh.SetActive(false);
    }

    private void OnEnable()
    {
        TaskManager.PostBlastPhaseStarted += ActivateObjects;
    }
    private void OnDisable()
    {
        TaskManager.PostBlastPhaseStarted -= ActivateObjects;
    }

    private void ActivateObjects()
    {
        if (BluffObject == false)
        {
            topsoilMesh.SetActive(true);
        }
    }

    public override void ExecuteCorrect()
    {

        if (BluffObject == false)
        {
            HasBeenAnsweredCorrectly = true;
            CompletedCorrectly = true;
            TaskHistoryManager.Instance.AddNewTask(this, 1, true, this.gameObject);
            TaskManager.Instance.TaskMode = TaskMode.None;
            TaskMode = TaskMode.None;
            if (canChangeScore == true)
            {
                ScoreManager.Instance.AddScore(10);
                canChangeScore = false;
            }
            DialogueManager.Instance.StartSmallDialogue(CorrectDialogue, true);
            // Deactivating the object also runs OnDisable, which drops the post-blast
            // subscription.
            this.gameObject.SetActive(false);
        }
        else
        {
            // On a bluff this answer is recorded as answer 1, marked wrong, and the task mode is
            // left unchanged.
            TaskHistoryManager.Instance.AddNewTask(this, 1, false, this.gameObject);
            DialogueManager.Instance.StartDialogueSingle(InCorrectDialogues[1]);
        }

        // Runs after either branch, so after any answer no later answer can score.
        canChangeScore = false;
    }
    public override void ExecuteIncorrect1()
    {

        if (BluffObject == false)
        {
            TaskManager.Instance.TaskMode = TaskMode.None;
            TaskMode = TaskMode.None;
            TaskHistoryManager.Instance.AddNewTask(this, 2, false, this.gameObject);
            DialogueManager.Instance.StartDialogueSingle(InCorrectDialogues[0]);
        }
        else
        {
            // On a bluff the second answer is recorded as correct and completes the task, but it
            // gives no score and does not set HasBeenAnsweredCorrectly.
            TaskHistoryManager.Instance.AddNewTask(this, 2, true, this.gameObject);
            DialogueManager.Instance.StartSmallDialogue(CorrectDialogue, true);
            CompletedCorrectly = true;
        }
    canChangeScore = false;
    }
}
