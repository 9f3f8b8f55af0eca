/*
 * Plays the assigned dialogue once when the scene starts, if one is set.
 */
using UnityEngine;

public class StartDialogue : MonoBehaviour
{
    [SerializeField] Dialogue _startDialogue;

    void Start()
    {
        if(_startDialogue != null)
            DialogueManager.Instance.StartDialogueSingle(_startDialogue);
    }
}
