using UnityEngine;

// Creates the asset-type of 'Dialogue' for us to populate with DialogueInfo objects
[CreateAssetMenu(fileName ="Dialogue", menuName ="Dialogue/Create Dialogue", order=1)]
public class Dialogue : ScriptableObject
{
    // Array/list of an inner-class that holds character info and dialogue
    public DialogueInfo[] Entries;

    public bool _showScoreScreenAfter;
}

[System.Serializable]
public struct DialogueInfo
{
    public Character character;
    public Mood mood;

    [SerializeField]
    private string dialogue;

    /// <summary>
    /// Reading Dialogue always goes through LocalizationManager, so the stored text is a lookup
    /// key; the setter stores the raw value untranslated.
    /// </summary>
    public string Dialogue { get => GetTranslatedString(); set => dialogue = value; }
    public bool swapCharacter;

    string GetTranslatedString()
    {
        return LocalizationManager.Instance.GetLocalization(dialogue);
    }
}
