/*
 * One world entry in the level menu. Clicking toggles it as the single static selection, which
 * slides its two rows of level images down to -410 and -590, or back to -155 when deselected.
 * Worlds chain through previous: each one sits 730 units below a selected predecessor and 350
 * below any other, so opening a world pushes the later ones down.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuWorld : MonoBehaviour
{
    public static MenuWorld selected;
    public Vector2 pos;
    public List<Image> levelRow1;
    public List<Image> levelRow2;
    public MenuWorld previous;
    public Text counterShadow;
    public Text counterFill;
    public int origin;

    void Start()
    {
        // Clearing the selection makes every menu load start collapsed.
        selected = null;

        int p = MenuPanel.currentLevel;
        // With currentLevel 9 and origin 6 this reads 3/6; the count is clamped to 0 through 6.
        counterFill.text = Mathf.Min(6, Mathf.Max(0, p - origin)) + "/6";
        counterShadow.text = counterFill.text;
    }

    void Update()
    {
        
        foreach (Image i in levelRow1)
        {
            Vector2 a = i.GetComponent<RectTransform>().anchoredPosition;
            Vector2 b = a;
            b.y = selected == this ? -410 : -155;
            i.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(a, b, Time.deltaTime * 10);
        }

        foreach (Image i in levelRow2)
        {
            Vector2 a = i.GetComponent<RectTransform>().anchoredPosition;
            Vector2 b = a;
            b.y = selected == this ? -590 : -155;
            i.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(a, b, Time.deltaTime * 10);
        }

        if (previous == null)
        {
            pos = GetComponent<RectTransform>().anchoredPosition;
        }
        else
        {
            pos = previous.pos - new Vector2(0, previous == selected ? 730 : 350);

            GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(GetComponent<RectTransform>().anchoredPosition, pos, Time.deltaTime * 10);
        }
        
    }
    
    public void Click()
    {
        if (selected == this)
            selected = null;
        else
            selected = this;
    }

}
