/*
 * Gives each level sprite a copy on the background sorting layer and lets other code test points
 * against level colliders. Awake clones the sprite into a child object. Start adds the element to
 * a shared static list only if it has a Collider2D. IsWithinAnyCollider checks a point against
 * each listed element's axis-aligned collider bounds, so the empty corners of a bounds also count.
 * While the left button is held, Update eases the front sprite's alpha toward 0.3, and toward 1
 * when released.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelElement : MonoBehaviour
{
    [HideInInspector]
    public SpriteRenderer topSprite;
    [HideInInspector]
    public SpriteRenderer backSprite;
    
    public static List<LevelElement> elementList;
    Collider2D coll;
    void Awake()
    {
        topSprite = GetComponent<SpriteRenderer>();
        GameObject anchor = new GameObject();
        backSprite = anchor.AddComponent<SpriteRenderer>();
        anchor.transform.parent = transform;
        anchor.transform.localScale = Vector3.one;
        anchor.transform.localPosition = Vector3.zero;
        backSprite.sprite = topSprite.sprite;
        backSprite.color = topSprite.color;
        backSprite.flipX = topSprite.flipX;
        backSprite.flipY = topSprite.flipY;
        backSprite.sortingLayerName = "background";
        anchor.name = "backSprite";
    }

    // Start is called before the first frame update
    void Start()
    {
        coll = GetComponent<Collider2D>();
        // The static list is created by whichever element starts first and is shared by all of
        // them.
        if(elementList == null)
        {
            elementList = new List<LevelElement>();
        }

        if(coll != null)
        {
            elementList.Add(this);
        }

    }

    public bool IsInColliderArea(Vector2 pos)
    {
        if(coll == null)
        {
            return false;
        }
        return coll.bounds.Contains(pos);
    }
    public static bool IsWithinAnyCollider(Vector2 pos)
    {
        if (elementList == null)
        {
            return false;
        }
        foreach (LevelElement element in elementList)
        {
            // Destroyed elements compare equal to null under Unity's equality operator, so stale
            // entries are skipped.
            if (element != null && element.IsInColliderArea(pos))
            {
                return true;
            }
        }
        return false;
    }

    // Update is called once per frame
    void Update()
    {
        if(backSprite == null)
        {
            return;
        }
        backSprite.sortingOrder = topSprite.sortingOrder;
        if(topSprite == null)
        {
            return;
        }
        Color col = topSprite.color;
        // At 60 frames per second this moves about a sixth of the remaining gap each frame.
        col.a = Mathf.Lerp(col.a, Input.GetMouseButton(0) ? 0.3f : 1f, Time.deltaTime * 10f);
        topSprite.color = col;
    }
}
