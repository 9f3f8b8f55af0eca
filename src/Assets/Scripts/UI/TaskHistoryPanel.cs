/*
 * Fills one history entry: sets its letter text and shows only the ok image for a correct answer,
 * only the not-ok image otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskHistoryPanel : MonoBehaviour
{
    [SerializeField] private Text letterText;

    [SerializeField] private Image okImage;
    [SerializeField] private Image notOkImage;

    public void SetPanel(string letter, bool correctAnswer)
    {
        letterText.text = letter;
        okImage.enabled = correctAnswer;
        notOkImage.enabled = !correctAnswer;
    }
}
