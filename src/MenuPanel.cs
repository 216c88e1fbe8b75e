/*
 * Loads the highest unlocked level from PlayerPrefs into the static currentLevel, writing 1 on
 * first run, and slides the panel toward the selected world.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuPanel : MonoBehaviour
{
    public static int currentLevel;

    private void Awake()
    {
        
        if (!PlayerPrefs.HasKey("levelsUnlocked"))
        {
            currentLevel = 1;
            PlayerPrefs.SetInt("levelsUnlocked", currentLevel);
        }
        else
        {
            currentLevel = PlayerPrefs.GetInt("levelsUnlocked");
        }
    }

    void Update()
    {
        // The target is the selected world's position halved and negated, offset by -450 in y, or
        // zero when nothing is selected.
        GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(GetComponent<RectTransform>().anchoredPosition, MenuWorld.selected == null ? Vector2.zero : -0.5f*MenuWorld.selected.pos - new Vector2(0, 450), Time.deltaTime * 10);
    }
}
