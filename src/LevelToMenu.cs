/*
 * Shows the level's number within its group of six and loads build index 0 when clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelToMenu : MonoBehaviour
{
    public Text fillCounter;
    public Text shadowCounter;

    void Start()
    {
        // Index 1 gives #1, index 6 gives #6, and index 7 wraps back to #1.
        int p = (SceneManager.GetActiveScene().buildIndex - 1) % 6;
        p++;
        string text = "#" + p;
        fillCounter.text = text;
        shadowCounter.text = text;
    }

    public void Click()
    {
        SceneManager.LoadScene(0);
    }
}
