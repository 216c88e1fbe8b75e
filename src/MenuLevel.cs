/*
 * A level button that shows a locked or unlocked sprite and loads its level's scene on click, but
 * only if the level does not exceed MenuPanel.currentLevel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;



public class MenuLevel : MonoBehaviour
{
    public int level;
    public Sprite locked;
    public Sprite unlocked;
    Image image;

    void Start()
    {
        image = GetComponent<Image>();
        image.sprite = Locked() ? locked : unlocked;
    }

    bool Locked()
    {
        return level > MenuPanel.currentLevel;
    }

    public void Click()
    {
        if (Locked())
            return;

        SceneManager.LoadScene(level);
    }
}
