/*
 * Plays the serialized dialogue list through DialogueManager when the scene starts.
 */
using UnityEngine;

public class StartMultipleDialogues : MonoBehaviour
{
    [SerializeField] private Dialogue[] _startDialogues;

    private void Start()
    {
        DialogueManager.Instance.StartDialogueMultiple(_startDialogues);
    }
}
