/*
 * Sorts the listed sprites by the anchor's height, so objects lower on screen draw in front.
 */
using System.Collections.Generic;
using UnityEngine;

public class SortingOrder : MonoBehaviour
{
    public Transform anchor;
    public List<SpriteRenderer> sprt;
    List<int> indexes;

    private void Awake()
    {
        indexes = new List<int>();
        foreach (SpriteRenderer s in sprt)
        {
            indexes.Add(s.sortingOrder);
        }
    }

    void Update()
    {
        for (int i = 0; i<sprt.Count; i++)
        {
            // An anchor at y 1.5 gives -10150 plus the sprite's original order, which is saved in
            // Awake.
            sprt[i].sortingOrder = -10000 + -1*Mathf.CeilToInt(anchor.transform.position.y*100) + indexes[i];
        }
    }
}
