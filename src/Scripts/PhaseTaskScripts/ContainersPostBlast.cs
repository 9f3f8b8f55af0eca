/*
 * Poses a container question whose right answer is picked at random in Awake: half the time the
 * containers need repair and get a broken material when the post-blast phase starts; otherwise the
 * task is a bluff. ExecuteCorrect means repair and ExecuteIncorrect1 means leave them alone. Each
 * checks _needRepair to decide whether the choice was right, records history, gives 10 points
 * once, and plays matching dialogue and feedback sound.
 */
using System.Collections.Generic;
using UnityEngine;
using Obdeto;

public class ContainersPostBlast : TaskObject
{
    List<MeshRenderer> mrList = new List<MeshRenderer>();

    Material _fixedMaterial;
    [SerializeField] Material _brokenMaterial;

    bool _needRepair;

    [SerializeField] AudioSource repairSound;

    private void Awake()
    {
        // Random.Range with int arguments excludes the upper bound, so this yields 0 or 1 with
        // equal odds.
        _needRepair = Random.Range(0, 2) == 0 ? true : false;
        if (!_needRepair)
            BluffObject = true;
        // Needs TaskObjectList filled in the Inspector before Awake with at least one entry, since
        // mrList[0] is read below; each entry is expected to carry a MeshRenderer.
        for (int i = 0; i < TaskObjectList.Count; i++)
        {
            MeshRenderer mr = TaskObjectList[i].GetComponent<MeshRenderer>();
            mrList.Add(mr);
        }

        // Reading Renderer.material gives that renderer's own instance, which is kept to restore
        // the look after repair.
        _fixedMaterial = mrList[0].material;
    }

    private void Start()
    {
        RandomizeButtonOrder();
        RigidBodys = GetComponentsInChildren<Rigidbody>();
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
        if (_needRepair)
        {
            for (int i = 0; i < mrList.Count; i++)
            {
                mrList[i].material = _brokenMaterial;
            }
        }
    }

    public override void ExecuteCorrect()
    {
        if (_needRepair)
        {
            CompletedCorrectly = true;
            HasBeenAnsweredCorrectly = true;
            for (int i = 0; i < mrList.Count; i++)
            {
                mrList[i].material = _fixedMaterial;
            }
            TaskHistoryManager.Instance.AddNewTask(this, 1, true, this.gameObject);
            if (canChangeScore)
            {
                ScoreManager.Instance.AddScore(10);
                canChangeScore = false;
            }
            DialogueManager.Instance.StartSmallDialogue(CorrectDialogue, true);

            for (int i = 0; i < mrList.Count; i++)
            {
                ParticlePool.Instance.CreateParticle(mrList[i].transform.position, ParticlePool.ParticleType.Dust);
                // Clean particles sit 2 units up each axis from the container with a scale
                // argument of (2, 2, 2), on top of the dust at its pivot.
                ParticlePool.Instance.CreateParticle(mrList[i].transform.position + Vector3.one * 2, Vector3.one * 2, ParticlePool.ParticleType.Clean);
            }
            repairSound.Play();
            UISoundManager.instance.PlayFeedbackAnswer(true);
        }
        else
        {

            TaskHistoryManager.Instance.AddNewTask(this, 1, false, this.gameObject);
            canChangeScore = false;
            // The message plays only before the task is completed, so a wrong click after a repair
            // gets only the sound.
            if (!CompletedCorrectly)
            {
                DialogueManager.Instance.StartDialogueSingle(InCorrectDialogues[1]);

            }
            UISoundManager.instance.PlayFeedbackAnswer(false);
        }
    }

    public override void ExecuteIncorrect1()
    {
        if (_needRepair)
        {
            TaskHistoryManager.Instance.AddNewTask(this, 2, false, this.gameObject);
            canChangeScore = false;
            if (!CompletedCorrectly)
            {
                DialogueManager.Instance.StartDialogueSingle(InCorrectDialogues[0]);

            }
            UISoundManager.instance.PlayFeedbackAnswer(false);
        }
        else
        {
            TaskHistoryManager.Instance.AddNewTask(this, 2, true, this.gameObject);
            if (canChangeScore)
            {
                ScoreManager.Instance.AddScore(10);
                canChangeScore = false;
            }
            DialogueManager.Instance.StartSmallDialogue(CorrectDialogue, true);
            UISoundManager.instance.PlayFeedbackAnswer(true);
        }
    }

}
