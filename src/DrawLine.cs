/*
 * Turns mouse input into one drawn line at a time. Pressing the button inside the drawable area,
 * or dragging back into it, calls Kill on every earlier line and spawns a new Line from the
 * prefab. While the stroke is active, each cursor move longer than margin appends a point with its
 * heading in degrees and adds that step to the static maxLength. A waiting avatar is released on
 * such a step and aimed from its position toward the cursor. Releasing the button or leaving the
 * area ends the stroke.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;

public class DrawLine : MonoBehaviour
{
    public static DrawLine instance;
    public static float maxLength = 0f;
    Line line;
    public GameObject linePrefab;
    Vector2 lastPoint;
    public static List<Line> allLines;
    bool isInDrawableAreaFlag;
    /// <summary>
    /// Minimum world distance the cursor must move before a point is added, so a stroke is sampled
    /// at about this spacing.
    /// </summary>
    float margin = 0.05f;
    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        allLines = new List<Line>();
        maxLength = 0f;
    }
    float GetTotalLength()
    {
        float len = 0f;

        foreach(Line line in allLines)
        {
            len += line.Length();
        }
        return len;
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        
        if((Input.GetMouseButtonDown(0) && LevelManager.IsInDrawableArea(pos))
            || (Input.GetMouseButton(0) && LevelManager.IsInDrawableArea(pos)
                                        && !isInDrawableAreaFlag))
        {
            foreach(Line _line in allLines)
            {
                _line.Kill();
            }
            LevelManager.instance.lineTutorial = false;
            GameObject obj = Instantiate(linePrefab, transform.position, Quaternion.identity);
            line = obj.GetComponent<Line>();
            allLines.Add(line);
            line.AddPoint(pos, 0f);
            lastPoint = pos;
        }
        // Updated only after the start check, so a held drag that re-enters the area starts a new
        // line on the first frame back inside and not on later frames.
        isInDrawableAreaFlag = LevelManager.IsInDrawableArea(pos);

        if(line != null  && Vector2.Distance(pos, lastPoint) > margin)
        {
            Vector2 dir = (pos - lastPoint).normalized;
            line.AddPoint(pos, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);
            if(AvatarController.waiting)
            {
                AvatarController.waiting = false;
                AvatarController.direction = (pos - AvatarController.GetPosition()).normalized;
            }
            
            maxLength += Vector2.Distance(pos, lastPoint);
            lastPoint = pos;
        }

        if(Input.GetMouseButtonUp(0) || !LevelManager.IsInDrawableArea(pos))
        {
            line = null;
        }
    }
}
