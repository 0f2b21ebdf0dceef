/*
 * Keeps the first GameManager to wake as the static inst and destroys the object of any later one
 * while inst lives. UpdateScore shows the score saved under "Score", or 0 if none is saved.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public static GameManager inst;
    public static GameData data = new GameData();
    public Text scoreText;
    public bool isGameOver;
    public bool timeStarted;

    void Awake()
    {
        if (inst == null)
        {
            inst = this;
        }
        else if (inst != this)
        {
            Destroy(gameObject);
        }
    }

    public void UpdateScore()
    {
        scoreText.text = PlayerPrefs.GetInt("Score", 0).ToString();
    }
}
