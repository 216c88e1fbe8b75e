/*
 * A tutorial overlay that fades out, logs its number as completed and destroys itself. Win and
 * Lose are dismissed by a click, while Line waits for LevelManager.instance.lineTutorial to turn
 * false.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour
{
    public enum TutorialType
    {
        Line, Win, Lose
    }
    public TutorialType Type = TutorialType.Line;
    public int tutorialNR;
    public GameObject animations;
    public Image overlay;
    Color targetColor;

    private void Awake()
    {
        targetColor = overlay.color;
    }

    void Update()
    {
        if ((Input.GetMouseButtonDown(0) && Type != TutorialType.Line) || !LevelManager.instance.lineTutorial && Type == TutorialType.Line)
        {
            targetColor = new Color(0, 0, 0, 0);
            Destroy(animations);
        }

        // The object is removed once alpha falls below 0.05, so an overlay that starts that faint
        // goes on its first frame.
        overlay.color = Color.Lerp(overlay.color, targetColor, Time.deltaTime * 20);
        if (overlay.color.a < 0.05f)
        {
            AnalyticsManager.TutorialComplete(tutorialNR);
            Destroy(gameObject);
        }
    }

}
