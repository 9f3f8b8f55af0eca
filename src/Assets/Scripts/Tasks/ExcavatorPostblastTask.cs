/*
 * Decides at random whether an excavator needs repair and, if so, shows a broken material once the
 * blast is over. Instances that need no repair are marked as bluff objects, which the task manager
 * skips when it checks phase completion. The repair answer, ExecuteCorrect, is right only when
 * repair is needed, and it restores the fixed material with particles and sound. The other answer
 * is right only when no repair is needed.
 */
using UnityEngine;
using UnityEngine.Events;

public class ExcavatorPostblastTask : TaskObject
{
    private bool needRepair;
    private MeshRenderer mr;

    [SerializeField] private Material _fixedMaterial;
    [SerializeField] private Material _brokenMaterial;
    [SerializeField] private AudioSource repairSound;
    private void Awake()
    {
        // Random.Range with int bounds excludes the maximum, so it yields 0 or 1 and each case has
        // an even chance.
        needRepair = Random.Range(0, 2) == 0 ? true : false;
        if (!needRepair)
        {
            BluffObject = true;
        }
        rb = GetComponent<Rigidbody>();
        _collider = GetComponent<Collider>();
        mainCamera = Camera.main;

        mr = GetComponent<MeshRenderer>();
        // The serialized fixed material is replaced here by the renderer's starting material, so a
        // repair restores the mesh's original look.
        _fixedMaterial = mr.material;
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
        // Runs when the post-blast phase starts; a repair finished before then keeps the fixed
        // material.
        if (needRepair && !CompletedCorrectly)
        {
            mr.material = _brokenMaterial;
        }
        else
        {
            mr.material = _fixedMaterial;
        }
    }

    public override void ExecuteCorrect()
    {
        if (needRepair)
        {
            CompletedCorrectly = true;
            HasBeenAnsweredCorrectly = true;
            mr.material = _fixedMaterial;
            TaskHistoryManager.Instance.AddNewTask(this, 1, true, gameObject);
            if (canChangeScore) {
                ScoreManager.Instance.AddScore(10);
                canChangeScore = false;
            }
            DialogueManager.Instance.StartSmallDialogue(CorrectDialogue, true);
            ParticlePool.Instance.CreateParticle(transform.position, ParticlePool.ParticleType.Dust);
            ParticlePool.Instance.CreateParticle(transform.position + Vector3.one * 2, Vector3.one * 2, ParticlePool.ParticleType.Clean);
            repairSound.Play();
            Obdeto.UISoundManager.instance.PlayFeedbackAnswer(true, 0f);
        }
        else
        {
            TaskHistoryManager.Instance.AddNewTask(this, 1, false, gameObject);
            canChangeScore = false;
            DialogueManager.Instance.StartDialogueSingle(InCorrectDialogues[1]);
            Obdeto.UISoundManager.instance.PlayFeedbackAnswer(false, 0f);
        }
    }

    public override void ExecuteIncorrect1()
    {
        // In the no-repair case this answer sets no completion flag; none is needed because the
        // task is then a bluff object.
        if (needRepair)
        {
            TaskHistoryManager.Instance.AddNewTask(this, 2, false, gameObject);
            canChangeScore = false;
            DialogueManager.Instance.StartDialogueSingle(InCorrectDialogues[0]);
            Obdeto.UISoundManager.instance.PlayFeedbackAnswer(false, 0f);
        }
        else
        {
            HasBeenAnsweredCorrectly = true;
            TaskHistoryManager.Instance.AddNewTask(this, 2, true, gameObject);
            if (canChangeScore) {
                ScoreManager.Instance.AddScore(10);
                canChangeScore = false;
            }
            DialogueManager.Instance.StartSmallDialogue(CorrectDialogue, true);
            Obdeto.UISoundManager.instance.PlayFeedbackAnswer(true, 0f);
        }
    }
}
