/*
 * Shows ScoreManager's current score in a text field and plays the score-screen sound each time
 * the object is enabled or DebugScoreScreen is called.
 */
using UnityEngine;
using UnityEngine.UI;
using Obdeto;

public class ScoreScreen : MonoBehaviour
{
    [SerializeField] private Text scoreText;

    private void OnEnable()
    {
        ShowScore();
    }

    public void DebugScoreScreen()
    {
        ShowScore();
    }

    private void ShowScore()
    {
        scoreText.text = ScoreManager.Instance.Score.ToString();
        UISoundManager.instance.PlayScoreScreenAppear();
    }
}
