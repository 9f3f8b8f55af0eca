/*
 * Shows a name panel at a given local position when TaskButton raises its show event and hides it
 * on the hide event. ShowHighlight and HideHighlight only toggle the panel, leaving its text and
 * position as they are.
 */
using UnityEngine;
using UnityEngine.UI;

public class HoverPanel : MonoBehaviour
{
    [SerializeField] private GameObject panel;
    [SerializeField] private Text nameText;
    void OnEnable()
    {
        TaskButton.ShowHoverPanelAction += ShowPanel;
        TaskButton.HideHoverPanelAction += HidePanel;
    }

    void OnDisable()
    {
        TaskButton.ShowHoverPanelAction -= ShowPanel;
        TaskButton.HideHoverPanelAction -= HidePanel;
    }

    public void ShowPanel(string name, Vector3 position)
    {
        nameText.text = name;
        // localPosition places the panel relative to its parent transform, not in screen or world
        // space.
        panel.transform.localPosition = position;
        panel.SetActive(true);
    }

    public void HidePanel()
    {
        // Clearing the text keeps an old name from showing if ShowHighlight later reactivates the
        // panel.
        nameText.text = "";
        panel.SetActive(false);
    }

    public void ShowHighlight()
    {
        panel.SetActive(true);
    }
    public void HideHighlight()
    {
        panel.SetActive(false);
    }
}
