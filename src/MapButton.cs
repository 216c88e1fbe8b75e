/*
 * Sets a HUD label from the button type and copies it to the child Text. On LoadLevel, Next and
 * Previous report a level skip and then move through the build list. Both directions wrap around
 * but skip build index 0. Title only shows the zero-padded index and loads nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MapButton : MonoBehaviour
{
    public enum Type
    {
        Next, Previous, Title
    }

    public Type HUDtype = Type.Next;
    Text text;
    Text childText;

    private void Start()
    {
        text = GetComponent<Text>();
        childText = text.transform.GetChild(0).GetComponent<Text>();

        // The build index, zero-padded, so index 2 reads "Level 02".
        if (HUDtype == Type.Next)
            text.text = "Next";
        else if (HUDtype == Type.Previous)
            text.text = "Previous";
        else if (HUDtype == Type.Title)
            text.text = "Level " + SceneManager.GetActiveScene().buildIndex.ToString("00");

        childText.text = text.text;
    }

    public void LoadLevel()
    {
        if (HUDtype == Type.Next)
        {
            AnalyticsManager.LevelSkip();
            // With 10 scenes, index 9 wraps to 0, which is then bumped to 1.
            int ind = (SceneManager.GetActiveScene().buildIndex + 1) % SceneManager.sceneCountInBuildSettings;
            if (ind == 0)
                ind++;
            SceneManager.LoadScene(ind);
        }
        else if (HUDtype == Type.Previous)
        {
            AnalyticsManager.LevelSkip();
            // Adding the scene count keeps the value non-negative; from index 1 the result is 0,
            // which becomes the last index.
            int ind = ((SceneManager.GetActiveScene().buildIndex - 1) + SceneManager.sceneCountInBuildSettings) % SceneManager.sceneCountInBuildSettings;
            if (ind == 0)
                ind = SceneManager.sceneCountInBuildSettings - 1;
            SceneManager.LoadScene(ind);
        }

    }
        
}
