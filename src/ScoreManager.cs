/*
 * Keeps a running score on the first ScoreManager to wake, shared through Instance; any later one
 * destroys its own game object.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
    private static ScoreManager instance;
    public static ScoreManager Instance => instance;

    public ScoreScreen scoreScreen;

    private int score;
    public int Score => score;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != null)
        {
            Destroy(gameObject);
        }
    }

    public void AddScore(int score)
    {
        this.score += score;
    }
}
