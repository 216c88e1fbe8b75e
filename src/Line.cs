/*
 * Builds a drawn line. Each added point extends a LineRenderer and spawns child colliders tagged
 * "line": a square box at the point, and a box spanning each new segment. Their rigidbodies are
 * dynamic but frozen in position and rotation, so they stay in place. Update tiles the texture by
 * length, and after Kill it shrinks the width until the object destroys itself and leaves
 * DrawLine.allLines.
 */
using System.Collections.Generic;
using UnityEngine;

public class Line : MonoBehaviour
{
    LineRenderer lrd;
    bool isDying = false;
    float timer;

    /// <summary>
    /// Sums the distances between consecutive points; the first step compares point 0 with itself
    /// and adds zero.
    /// </summary>
    public float Length()
    {
        if (lrd.positionCount <= 0)
            return 0;

        Vector2 lastPosition = lrd.GetPosition(0);
        float lineLength = 0f;

        for (int i = 0; i < lrd.positionCount; i++) 
        {
            lineLength += Vector2.Distance(lastPosition, lrd.GetPosition(i));
            lastPosition = lrd.GetPosition(i);
        }

        return lineLength;
    }

    private void Awake()
    {
        lrd = GetComponent<LineRenderer>();
        lrd.positionCount = 0;
        lrd.numCapVertices = 7;
        lrd.numCornerVertices = 7;
    }

    public void Kill ()
    {
        foreach (Transform c in transform)
            Destroy(c.gameObject);

        isDying = true;
    }

    public void AddPoint (Vector2 v, float z)
    {
        lrd.positionCount += 1;
        lrd.SetPosition(lrd.positionCount - 1, v);

        GameObject go = new GameObject();
        go.transform.position = v;
        go.transform.localScale = Vector3.one * lrd.widthCurve.Evaluate(0f);
        BoxCollider2D col = go.AddComponent<BoxCollider2D>();
        col.size = Vector2.one;

        Rigidbody2D r = go.AddComponent<Rigidbody2D>();
        r.transform.eulerAngles = new Vector3(0, 0, z);
        r.bodyType = RigidbodyType2D.Dynamic;
        r.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
        go.transform.parent = transform;
        go.tag = "line";

        // A segment collider needs two points, so the first point gets only its square box.
        if (lrd.positionCount <=1)
            return;

        go = new GameObject();
        Vector3 diff = lrd.GetPosition(lrd.positionCount - 1) - lrd.GetPosition(lrd.positionCount - 2);
        go.transform.position = lrd.GetPosition(lrd.positionCount - 2) + diff * 0.5f;
        go.transform.localScale = Vector3.one;
        col = go.AddComponent<BoxCollider2D>();
        col.size = new Vector2(lrd.widthCurve.Evaluate(0f), diff.magnitude);

        r = go.AddComponent<Rigidbody2D>();
        // Flipping the segment to point right before measuring its angle from up keeps the
        // rotation between 0 and -180 degrees, so the box's long axis lies along the segment.
        r.transform.eulerAngles = new Vector3(0, 0, -1f * Vector2.Angle(Mathf.Sign(diff.x) * (Vector2)diff, Vector2.up));
        r.bodyType = RigidbodyType2D.Dynamic;
        r.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
        go.transform.parent = transform;
        go.tag = "line";
    }

    private void Update()
    {
        timer += Time.deltaTime;
        if (isDying)
            lrd.widthMultiplier -= Time.deltaTime * 10;

        // A line that still has fewer than two points after a second is removed, and so is a dying
        // line once its width nearly reaches zero.
        if ((timer > 1f && lrd.positionCount < 2) || lrd.widthMultiplier <= 0.01f)
        {
            Destroy(gameObject);
            DrawLine.allLines.Remove(this);
        }
        
        lrd.material.mainTextureScale = new Vector2(Length()*2, 1);
    }

}
