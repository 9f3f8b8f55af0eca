/*
 * One answer row of the task progress panel. SetPanel shows the row with its text and letter,
 * SetCheckMark shows exactly one of the ok or not-ok images over the background, and ResetPanel
 * hides the row and all three images.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskProgressPanelTask : MonoBehaviour
{
    [SerializeField] private Text letterText;

    [SerializeField] private Text taskText;
    public Text TaskText { get { return taskText; } set { taskText = value; } }
    [SerializeField] private Image backgroundImage;

    [SerializeField] private Image okImage;
    public Image OkImage { get {  return okImage; } set { okImage = value; } }
    [SerializeField] private Image notOkImage;
    public Image NotOkImage { get { return notOkImage; } set { notOkImage = value; } }

    public void SetPanel(string text)
    {
        gameObject.SetActive(true);
        taskText.text = text;
        letterText.gameObject.SetActive(true);
    }

    public void SetLetterText(string text)
    {
        // Only sets the text; the row and the letter become visible through SetPanel.
        letterText.text = text;
    }

    public void SetCheckMark(bool answer)
    {
        if (answer)
        {
            okImage.enabled = true;
            notOkImage.enabled = false;
        }
        else
        {
            okImage.enabled = false;
            notOkImage.enabled = true;
        }

        backgroundImage.enabled = true;
    }

    public void ResetPanel()
    {
        gameObject.SetActive(false);
        // The letter text is left as it is; the next show overwrites it.
        taskText.text = "";
        backgroundImage.enabled = false;
        okImage.enabled = false;
        notOkImage.enabled = false;
    }



}
