/*
 * Writes the localized string for its key into the Text on the same object, with an optional case
 * change. It does this on enable and again whenever LocalizationManager raises its update event.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedText : MonoBehaviour
{
    [SerializeField] string key = "";
    public string Key
    {
        get { return key; }
        set { key = value; }
    }

    [SerializeField] TextTransformType transformType;
    public TextTransformType TransformType
    {
        get { return transformType; }
        set { transformType = value; }
    }
    private void OnEnable()
    {
        SetText();
        // The text is set before subscribing, and OnDisable unsubscribes, so the static event does
        // not keep calling disabled components.
        LocalizationManager.OnUpdateLocalizationTexts += SetText;
    }

    private void OnDisable()
    {
        LocalizationManager.OnUpdateLocalizationTexts -= SetText;
    }
    public string Localization
    {
        get
        {
            // An empty key gives an empty result, and SetText then leaves the existing text
            // untouched. Reading Instance can trigger the first load.
            string result = key != "" ? LocalizationManager.Instance.GetLocalization(key) : "";

            // Set text to capitalize
            if (result != "")
            {
                switch(transformType)
                {
                    case TextTransformType.Uppercase:
                        result = result.ToUpper();
                        break;
                    case TextTransformType.Lowercase:
                        result = result.ToLower();
                        break;
                    case TextTransformType.Capitalize:
                        // Only the first character changes case. Example: "hello World" becomes
                        // "Hello World".
                        result = result.Substring(0, 1).ToUpper() + result.Substring(1);
                        break;
                }
            }

            return result;
        }
    }

    public void SetText()
    {
        string result = Localization;
        if (result != "")
        {
            // Requires a Text component on the same GameObject.
            GetComponent<Text>().text = result;
        }
    }
}
