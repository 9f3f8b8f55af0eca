/*
 * Sets the two text labels of a popup button: a letter label and a task description.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskPopupButton : MonoBehaviour
{
    [SerializeField]
    private Button button;
    [SerializeField]
    private Text letterText;
    [SerializeField]
    private Text taskText;

    /// <summary>
    /// Sets the task description label.
    /// </summary>
    public void SetButtonText(string text)
    {
        taskText.text = text;
    }

    /// <summary>
    /// Sets the letter label.
    /// </summary>
    public void SetLetterText(string text)
    {
        letterText.text = text;
    }



}
