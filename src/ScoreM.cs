using UnityEngine;

public class ScoreM : MonoBehaviour
{
    public static ScoreM Score;

    void Awake()
    {
        if (Score == null)
        {
            Score = this;
        }
        else if (Score != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Adds the amount to the score saved under "Score".
    /// </summary>
    public void UpdateScore(int amount)
    {
        PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score", 0) + amount);
    }
}
