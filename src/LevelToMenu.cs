using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelToMenu : MonoBehaviour
{
    public Text fillCounter;
    public Text shadowCounter;

    void Start()
    {
        int p = 0;
        // Numbers levels 1 to 6 within each group of six: build index 7 shows #1.
        p = (SceneManager.GetActiveScene().buildIndex - 1) % 6;
        p++;
        Text t = shadowCounter;
        string text = "#" + p;
        fillCounter.text = text;
        t.text = text;
    }

    public void Click()
    {
        SceneManager.LoadScene(0);
    }
}
