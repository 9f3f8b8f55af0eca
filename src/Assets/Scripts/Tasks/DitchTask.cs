/*
 * Runs a ditch question whose three answers each pick a dig depth, then judges the dig once it
 * finishes. An answer method stores the chosen level and puts both the manager and this task into
 * Dig mode. It leaves only the matching target collider clickable and hides this task's own
 * collider. TaskDigCompleted later reads that level: the two shallower levels are logged as wrong
 * and make the task selectable again, while the deepest is logged as right, scores once and is
 * handed to the excavator. The post-blast phase event turns the collider back on.
 */
using UnityEngine;
using UnityEngine.Events;

public class DitchTask : TaskObject
{
    private int layermask = 2048;
    /// <summary>
    /// Set by the answer methods and reset to none after each finished dig, so a second completion
    /// without a new answer matches no case and logs nothing.
    /// </summary>
    private DitchLevel currentLevel;
    [SerializeField] private bool _showOptions;
    private int optionIndex;
    private RaycastHit hit;

    [SerializeField] private Obdeto.SoundEffect landworkSound;

    /// <summary>
    /// The handler is attached only while this component is enabled and is removed in OnDisable, so
    /// a disabled task ignores the phase event.
    /// </summary>
    private void OnEnable()
    {
        TaskManager.PostBlastPhaseStarted += ActivateObjects;
    }

    private void OnDisable()
    {
        TaskManager.PostBlastPhaseStarted -= ActivateObjects;
    }

    /// <summary>
    /// Make the task collider solid again.
    /// </summary>
    private void ActivateObjects()
    {
        _collider.enabled = true;
    }

    /// <summary>
    /// Sets the drag flag on every physics step, so it is back to true within one step whenever
    /// other code clears it.
    /// </summary>
    private void FixedUpdate()
    {
        _dragObject = true;
    }

    public override void TaskDigCompleted()
    {
        TaskManager.Instance.TaskMode = TaskMode.None;
        TaskMode = TaskMode.None;

        // Example: ExecuteIncorrect2 sets level ten, so the finished dig adds 10 points if
        // canChangeScore is still set and logs history entry 3 as correct.
        switch (currentLevel) {
            case DitchLevel.three:
                TaskHistoryManager.Instance.AddNewTask(this, 1, false, gameObject);
                DialogueManager.Instance.StartDialogueSingle(InCorrectDialogues[0]);
                // Enable task collider to be selected again.
                EnableTaskColldier(true);
                break;
            case DitchLevel.five:
                TaskHistoryManager.Instance.AddNewTask(this, 2, false, gameObject);
                DialogueManager.Instance.StartDialogueSingle(InCorrectDialogues[0]);
                // Enable task collider to be selected again.
                EnableTaskColldier(true);
                break;
            case DitchLevel.ten:
                if(canChangeScore) {
                    ScoreManager.Instance.AddScore(10);
                    canChangeScore = false;
                }
                TaskHistoryManager.Instance.AddNewTask(this, 3, true, gameObject);
                DialogueManager.Instance.StartSmallDialogue(CorrectDialogue, true);

                // Hands this task to the ExcavatorNavMesh that FindObjectOfType returns.
                FindObjectOfType<ExcavatorNavMesh>().AddTaskObject(this);

                // Dont enable task collider anymore.
                break;
            default:
                break;
        }
        
        // Disable highlight
        DeselectTargetObjects();
        currentLevel = DitchLevel.none;
    }

    public override void TaskBuildCompleted()
    {
        // Routes optionIndex to the same answer methods: 0 gives the shallowest level and 2 the
        // deepest.
        switch (optionIndex) {
            case 0:
                ExecuteCorrect();
                break;
            case 1:
                ExecuteIncorrect1();
                break;
            case 2:
                ExecuteIncorrect2();
                break;
            default:
                break;
        }
    }

    public override void HideObjects()
    {
        _collider.enabled = false;
    }

    /// <summary>
    /// The first two answer methods clear canChangeScore, so a deep dig after a wrong depth adds no
    /// points; ExecuteIncorrect2 leaves the flag alone and plays positive feedback.
    /// </summary>
    public override void ExecuteCorrect()
    {
        TaskManager.Instance.TaskMode = TaskMode.Dig;
        TaskMode = TaskMode.Dig;
        canChangeScore = false;
        ChangeCurrentTargetObject(0);
        currentLevel = DitchLevel.three;
        EnableOptionCollider(0);
        EnableTaskColldier(false);
        Obdeto.UISoundManager.instance.PlayFeedbackAnswer(false, 1f);
    }

    public override void ExecuteIncorrect1()
    {
        TaskManager.Instance.TaskMode = TaskMode.Dig;
        TaskMode = TaskMode.Dig;
        canChangeScore = false;
        ChangeCurrentTargetObject(1);
        currentLevel = DitchLevel.five;
        EnableOptionCollider(1);
        EnableTaskColldier(false);
        Obdeto.UISoundManager.instance.PlayFeedbackAnswer(false, 1f);
    }

    public override void ExecuteIncorrect2()
    {
        TaskManager.Instance.TaskMode = TaskMode.Dig;
        TaskMode = TaskMode.Dig;
        HasBeenAnsweredCorrectly = true;
        ChangeCurrentTargetObject(2);
        currentLevel = DitchLevel.ten;
        EnableOptionCollider(2);
        EnableTaskColldier(false);
        Obdeto.UISoundManager.instance.PlayFeedbackAnswer(true, 1f);
    }

    /// <summary>
    /// Turns on the target collider at index and turns off every other one; with three targets and
    /// index 1, targets 0 and 2 go off and 1 goes on. An index outside the list turns them all off.
    /// </summary>
    private void EnableOptionCollider(int index)
    {
        Debug.Log(index);
        for (int i = 0; i < TargetObjectList.Count; i++) {
            Collider collider = TargetObjectList[i].GetComponent<Collider>();
            if (i == index) {
                collider.enabled = true;
            } else {
                collider.enabled = false;
            }
        }
    }

    /// <summary>
    /// Shows or hides every highlightable object together with the task's own collider, so false
    /// takes the task out of both clicking and highlighting.
    /// </summary>
    private void EnableTaskColldier(bool value)
    {
        foreach (var item in highlightableObjects) {
            item.gameObject.SetActive(value);
        }
        _collider.enabled = value;
    }

    /// <summary>
    /// After the base class deselects, the task becomes clickable again.
    /// </summary>
    public override void DeselectObject()
    {
        base.DeselectObject();
        EnableTaskColldier(true);
    }

    /// <summary>
    /// Marks the task completed, plays the landwork sound at the task's position, spawns dust at
    /// twice normal scale and activates the first task object.
    /// </summary>
    public override void ExecuteTaskDelayed()
    {
        CompletedCorrectly = true;
        landworkSound.transform.position = transform.position;
        landworkSound.PlaySoundEffect(null, 0f, 0f, 1f);
        ParticlePool.Instance.CreateParticle(transform.position, Vector3.one * 2, ParticlePool.ParticleType.Dust);
        TaskObjectList[0].SetActive(true);
    }

    private enum DitchLevel
    {
        none,
        three,
        five,
        ten
    }
}
