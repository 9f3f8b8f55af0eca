/*
 * Handles the collapsed road question: the road's renderer is hidden and then shown again when the
 * post-blast phase starts. A correct answer hands the road to the scene's ExcavatorNavMesh.
 * ExecuteTaskDelayed then completes it, playing the landwork sound and dust at the road before
 * deactivating it.
 */
using UnityEngine;
using Obdeto;

public class CollapsedRoad : TaskObject
{
    MeshRenderer mr;
    bool _isVisible;
    [SerializeField] SoundEffect landworkSound;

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
        _isVisible = true;
        mr.enabled = _isVisible;
    }

    public override void HideObjects()
    {
        // Also caches mr, so HideObjects must run before the post-blast event, or ActivateObjects
        // will use a null renderer.
        mr = GetComponentInChildren<MeshRenderer>();
        mr.enabled = false;
    }

    public override void ExecuteCorrect()
    {
        TaskManager.Instance.TaskMode = TaskMode.None;
        HasBeenAnsweredCorrectly = true;
        TaskHistoryManager.Instance.AddNewTask(this, 1, true, this.gameObject);
        if (canChangeScore)
        {
            ScoreManager.Instance.AddScore(10);
            canChangeScore = false;
        }
        DialogueManager.Instance.StartSmallDialogue(CorrectDialogue, true);

        FindObjectOfType<ExcavatorNavMesh>().AddTaskObject(this);
    }

    public override void ExecuteIncorrect1()
    {
        TaskManager.Instance.TaskMode = TaskMode.None;
        TaskHistoryManager.Instance.AddNewTask(this, 2, false, this.gameObject);
        canChangeScore = false;
        DialogueManager.Instance.StartDialogueSingle(InCorrectDialogues[0]);
    }
    public override void ExecuteTaskDelayed()
    {
        CompletedCorrectly = true;
        landworkSound.transform.position = transform.position;
        landworkSound.PlaySoundEffect();
        ParticlePool.Instance.CreateParticle(transform.position + Vector3.one, Vector3.one * 1.5f, ParticlePool.ParticleType.Dust);
        // Deactivating runs OnDisable, which unsubscribes from the post-blast event.
        this.gameObject.SetActive(false);
    }
}
