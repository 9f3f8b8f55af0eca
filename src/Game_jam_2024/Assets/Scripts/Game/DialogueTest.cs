/*
 * Debug input: U replaces the dialogue queue with the two serialized dialogues and starts the
 * first one; T clears the queue. It sets neither the task popup nor the control mode.
 */
using UnityEngine;

public class DialogueTest : MonoBehaviour
{
    [SerializeField] private Dialogue dialogue;
    [SerializeField] private Dialogue dialogue2;
    private DialogueManager dm;

    void Start()
    {
        dm = FindObjectOfType<DialogueManager>();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.U))
        {
            dm.ClearDialogueQueue();
            dm.AddDialogueToQueue(dialogue);
            dm.AddDialogueToQueue(dialogue2);
            dm.StartDialogue();
        }

        if (Input.GetKeyDown(KeyCode.T))
        {
            dm.ClearDialogueQueue();
        }
    }
}
