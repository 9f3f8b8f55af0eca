/*
 * Drives this scene's story dialogues: the intro queue plays at Start, and each TaskManager phase
 * event replaces it with one matching dialogue. Switching to Move task mode shows the
 * drag-and-drop hint in the small panel. Handlers are added in OnEnable and removed in OnDisable,
 * so a disabled object stops reacting to the static events.
 */
using UnityEngine;

public class SceneDialogues : MonoBehaviour
{
    [SerializeField] private Dialogue[] gameIntroDialogues;
    [SerializeField] private Dialogue firstHalfCompleteDialogue;
    [SerializeField] private Dialogue secondHalfStartDialogue;
    [SerializeField] private Dialogue secondHalfEndDialogue;
    [SerializeField] private Dialogue dragAndDropDialogue;


    private void Start()
    {
        // Start runs after Awake on the scene's objects, so DialogueManager.Instance is set by
        // then.
        DialogueManager.Instance.StartDialogueMultiple(gameIntroDialogues);
    }

    private void OnEnable()
    {
        TaskManager.PreBlastTasksCompleted += FirstHalfEnded;
        TaskManager.PostBlastPhaseStarted += SeconHalfStarted;
        TaskManager.PostBlastTasksCompleted += SecondHalfEnded;
        TaskManager.ChangeTaskAction += TaskChanged;
    }

    private void OnDisable()
    {
        TaskManager.PreBlastTasksCompleted -= FirstHalfEnded;
        TaskManager.PostBlastPhaseStarted -= SeconHalfStarted;
        TaskManager.PostBlastTasksCompleted -= SecondHalfEnded;
        TaskManager.ChangeTaskAction -= TaskChanged;
    }

    private void FirstHalfEnded()
    {
        DialogueManager.Instance.StartDialogueSingle(firstHalfCompleteDialogue);
    }    
    
    private void SeconHalfStarted()
    {
        DialogueManager.Instance.StartDialogueSingle(secondHalfStartDialogue);
    }    
    private void SecondHalfEnded()
    {
        DialogueManager.Instance.StartDialogueSingle(secondHalfEndDialogue);
    }

    private void TaskChanged(TaskMode taskMode)
    {
        if (taskMode == TaskMode.Move)
        {
            // With the default taskHint, the hint closes early once HintSystem reports the
            // selected task as valid.
            DialogueManager.Instance.StartSmallDialogue(dragAndDropDialogue);
        }
    }
}
