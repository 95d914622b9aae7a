/*
 * Write-only properties push endless-mode score values into two Text labels and toggle the
 * new-highscore object.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndlessScores : MonoBehaviour 
{
    public Text ScoreText;
    public Text HighscoreText;

    public GameObject NewHighscoreObject;

    public int Score
    {
        set
        {
            ScoreText.text = value.ToString();
        }
    }

    public int Highscore
    {
        set
        {
            HighscoreText.text = value.ToString();
        }
    }

    /// <summary>
    /// Assigning true shows NewHighscoreObject and false hides it; nothing here reads the flag
    /// back.
    /// </summary>
    public bool NewHighscore
    {
        set
        {
            NewHighscoreObject.SetActive(value);
        }
    }


};
