using UnityEngine;
using UnityEngine.UI;

public class VersionNumber : MonoBehaviour
{
    private Text text;
    // Start is called before the first frame update
    void Start()
    {
        // Needs a Text component on this GameObject; shows the version set in Player Settings.
        text = GetComponent<Text>();
        text.text = UnityEngine.Application.version;
    }
}
