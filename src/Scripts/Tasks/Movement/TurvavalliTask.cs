/*
 * Handles a three-answer task whose buttons are shuffled in Start. The correct answer ends task
 * mode, records the answer, scores 10 points once and hands this task to the ExcavatorNavMesh.
 * Either wrong answer records itself and rules out any later score. ExecuteTaskDelayed, when
 * called, reveals the task objects with sound and dust and then makes this object unselectable.
 */
using UnityEngine;
using Obdeto;

public class TurvavalliTask : TaskObject
{
    [SerializeField] private SoundEffect[] landworkSounds;

    private void Start()
    {
        // Sets the shuffled order that TaskPopupMenu reads when _RandomizeButtonOrder is set.
        RandomizeButtonOrder();
    }

    public override void ExecuteCorrect()
    {
        TaskManager.Instance.TaskMode = TaskMode.None;
        TaskMode = TaskMode.None;
        HasBeenAnsweredCorrectly = true;
        TaskHistoryManager.Instance.AddNewTask(this, 1, true, this.gameObject);
        // Both wrong answers clear this flag, so the 10 points are only given when the correct
        // answer comes before any wrong one, and only once.
        if (canChangeScore == true)
        {
            ScoreManager.Instance.AddScore(10);
            canChangeScore = false;
        }

        DialogueManager.Instance.StartSmallDialogue(CorrectDialogue, true);
        FindObjectOfType<ExcavatorNavMesh>().AddTaskObject(this);
        UISoundManager.instance.PlayFeedbackAnswer(true);
    }
    public override void ExecuteIncorrect1()
    {

        TaskManager.Instance.TaskMode = TaskMode.None;
        TaskMode = TaskMode.None;
        TaskHistoryManager.Instance.AddNewTask(this, 2, false, this.gameObject);
        canChangeScore = false;
        // The first wrong answer uses dialogue index 0 and the second uses index 1, so at least
        // two incorrect dialogues are needed.
        DialogueManager.Instance.StartDialogueSingle(InCorrectDialogues[0]);
        UISoundManager.instance.PlayFeedbackAnswer(false);
    }
    public override void ExecuteIncorrect2()
    {
        TaskManager.Instance.TaskMode = TaskMode.None;
        TaskMode = TaskMode.None;
        TaskHistoryManager.Instance.AddNewTask(this, 3, false, this.gameObject);
        canChangeScore = false;
        DialogueManager.Instance.StartDialogueSingle(InCorrectDialogues[1]);
        UISoundManager.instance.PlayFeedbackAnswer(false);
    }
    public override void ExecuteTaskDelayed()
    {
        CompletedCorrectly = true;
        for (int i = 0; i < taskObjectList.Count; i++)
        {
            GameObject obj = taskObjectList[i];
            // Every landwork sound plays once per object; for example, 3 objects and 2 sounds give
            // 6 plays.
            foreach (SoundEffect soundEffect in landworkSounds)
            {
                soundEffect.PlaySoundEffect();
            }
            ParticlePool.Instance.CreateParticle(obj.transform.position, Vector3.one * 1.5f, ParticlePool.ParticleType.Dust);
            obj.SetActive(true);
        }

        DeselectObject();
        // A disabled collider no longer takes part in raycasts or triggers.
        Collider[] colliders = GetComponents<Collider>();
        foreach (Collider collider in colliders)
        {
            collider.enabled = false;
        }
        foreach (HighlightableObject obj in highlightableObjects)
        {
            obj.gameObject.SetActive(false);
        }
   }
}
