/*
 * Loads one language's key-to-text pairs from a JSON resource into a dictionary and serves lookups
 * by key. LocalizationData and LocalizationItem describe the JSON shape. The manager is a
 * singleton kept across scene loads; Instance finds or creates it and loads Finnish on first
 * access outside scenes whose name starts with "start_scene". ChangeLanguge reloads and raises the
 * static OnUpdateLocalizationTexts event so LocalizedText components refresh.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

[System.Serializable]
public class LocalizationData
{
    /// <summary>
    /// JsonUtility fills this from a top-level "items" array; each item carries a key and one
    /// string per language.
    /// </summary>
    public List<LocalizationItem> items;

    public LocalizationData() { }
}

[System.Serializable]
public class LocalizationItem
{
    public string key;
    [TextArea(1, 20)] public string fi;
    [TextArea(1, 20)] public string en;
    [TextArea(1, 20)] public string sv;

    public LocalizationItem() { }
}

public class LocalizationManager : MonoBehaviour
{

    // Make dictionary for holding localization data
    private Dictionary<string, string> localizedText;
    /// <summary>
    /// Null until the first LoadLocalizedText; until then GetLocalization returns keys unchanged.
    /// </summary>
    public Dictionary<string, string> LocalizedTextDictionary { get { return localizedText; } }

    public static string FileName { get { return fileName; } }

    // This bool value is used to check if loading texts is done
    private bool isReady = false;

    /// <summary>
    /// selectedLanguage changes only in ChangeLanguge, while currentLanguage changes only after a
    /// load that found the file.
    /// </summary>
    private Language selectedLanguage;
    public Language SelectedLanguage { get { return selectedLanguage; } }
    private string currentLanguage = "fi";
    public string CurrentLanguage
    {
        get { return currentLanguage; }
    }
    private string[] languages = new string[] { "fi", "en", "sv" };
    public string[] Languages
    {
        get { return languages; }
    }
    private static string fileName = "translations"; // Name of the JSON file that we read/write
    private static LocalizationManager instance;

    public static LocalizationManager Instance
    {
        get
        {
            // The static field can be null after a scene load or before Awake, so the getter
            // searches the scene before creating a new object.
            if (instance == null)
            {
                // Search for existing LocalizationManager object (This may occure when new scene is loaded)
                instance = FindObjectOfType(typeof(LocalizationManager)) as LocalizationManager;

                // If still no LocalizationManager found, then create one
                if (!instance)
                {
                    // A created instance survives scene loads, but the error log marks this as a
                    // setup problem.
                    instance = new GameObject("LocalizationManager").AddComponent<LocalizationManager>();
                    DontDestroyOnLoad(instance.gameObject);
                    Debug.LogError("There needs to be one active LocalizationManager in the scene");
                }
            }

            if (instance.LocalizedTextDictionary == null)
            {
                // Loads lazily on first access, except in scenes whose name starts with
                // "start_scene", where the text stays unloaded until a load is requested.
                if (!SceneManager.GetActiveScene().name.StartsWith("start_scene"))
                {
                    instance.LoadLocalizedText("fi");
                }
            }
            return instance;

        }
    }

    public static UnityAction OnUpdateLocalizationTexts;
    private void Awake()
    {
        // Destroy possible other instances of this
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        // Refreshes any listeners already subscribed.
        OnUpdateLocalizationTexts?.Invoke();

        // Make this object to survive between scenes
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
    }

    /// <summary>
    /// Rebuilds the dictionary on each call from Resources/Localization/translations. Each language
    /// falls back when its text is empty: fi to en, en to fi, sv to en then fi, and any other code
    /// is treated as fi. Example: an item with empty fi and en "Start" maps its key to "Start" when
    /// loading "fi".
    /// </summary>
    public void LoadLocalizedText(string language = "fi")
    {
        // Reset the list
        localizedText = new Dictionary<string, string>();

        // Select resource file path from Project Window
        // For example: 'Assets/Resources/Localization/CustomLocalization.json'
        TextAsset jsonDataFile = Resources.Load("Localization/" + fileName) as TextAsset;

        // Error message if no localization file is found
        if (jsonDataFile != null)
        {
            LocalizationData loadedData = JsonUtility.FromJson<LocalizationData>(jsonDataFile.ToString());

            // A file without an "items" array leaves this list null, and reading Count then
            // throws.
            for (int i = 0; i < loadedData.items.Count; i++)
            {
                var x = loadedData.items[i];
                string text;

                {
                    /* Localization file can contains all languages, set text accordingly.
                    If no text is specified, try to get other langauge text */

                    if (!localizedText.ContainsKey(x.key))
                    {
                        switch (language)
                        {
                            case "fi":
                                text = x.fi;
                                if (string.IsNullOrEmpty(text))
                                {
                                    text = x.en;
                                }
                                break;
                            case "en":
                                text = x.en;
                                if (string.IsNullOrEmpty(text))
                                {
                                    text = x.fi;
                                }
                                break;
                            case "sv":
                                text = x.sv;
                                if (string.IsNullOrEmpty(text))
                                {
                                    text = x.en;
                                }
                                if (string.IsNullOrEmpty(text))
                                {
                                    text = x.fi;
                                }
                                break;
                            default:
                                text = x.fi;
                                if (string.IsNullOrEmpty(text))
                                {
                                    text = x.en;
                                }
                                break;
                        }

                        // If every fallback is empty, the key maps to that empty or null text, and
                        // lookups return it instead of the key.
                        localizedText.Add(x.key, text);
                    }
                    else
                    {
                        // The first item with a key wins; later duplicates are only logged.
                        Debug.LogWarning("Localization file contains key multiple times: " + x.key);
                    }
                }
            }

            currentLanguage = language;
        }
        else
        {
            // With no file the dictionary stays empty and currentLanguage is unchanged, yet
            // isReady still turns true below.
            Debug.LogError("File not present");
        }


        // Localization data is ready to read
        isReady = true;
    }

    public string GetLocalization(string key)
    {
        // Falls back to the key itself, so missing entries show their raw key.
        string text = key;

        if (localizedText != null)
        {
            if (localizedText.ContainsKey(key))
            {
                text = localizedText[key];
            }
        }

        return text;
    }

    // Use with arguments, for example: localization.GetLocalization("welcome_text", playerName)
    public string GetLocalization(string key, params object[] args)
    {
        // Example: text "Score {0}" with argument 3 gives "Score 3". string.Format throws if the
        // text uses a placeholder index with no matching argument.
        return string.Format(GetLocalization(key), args);
    }

    public void ChangeLanguge(Language language)
    {
        // Only Language.en loads English; any other value loads Finnish, while selectedLanguage
        // still stores the value passed in.
        string selectedLanguage = "fi";
        if (language == Language.en)
        {
            selectedLanguage = "en";
        }
        this.selectedLanguage = language;
        LoadLocalizedText(selectedLanguage);
        // Raised after the reload so listeners read the new text.
        OnUpdateLocalizationTexts?.Invoke();
    }

    public bool IsReady
    {
        get { return isReady; }
        set { isReady = value; }
    }

}
