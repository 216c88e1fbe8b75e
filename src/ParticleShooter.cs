/*
 * Spawns the prefab at each listed position, with a chance that grows as the angle moves away from
 * 90 degrees.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleShooter : MonoBehaviour
{
    public GameObject prefab;
    public List<Transform> positions;

    public void Shoot(float angle)
    {
        // At 90 degrees p is 0 and nothing spawns; at 0 or 180 p is 1, and from 0.5 up each
        // position gets a second roll.
        float p = Mathf.Abs(90f - angle) / 90f;
        foreach (Transform t in positions)
        {
            if (Random.Range(0f, 1f) < p)
                Instantiate(prefab, t.position, Quaternion.identity);
            if (p < 0.5f)
                continue;
            if (Random.Range(0f, 1f) < p)
                Instantiate(prefab, t.position, Quaternion.identity);
        }
    }
}
