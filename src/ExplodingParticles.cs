/*
 * Scatters a set of child sprites outward from an anchor. At Start each child's world position is
 * stored as its destination, and the child is moved to the anchor's centre and made fully
 * transparent. BreakIntoPieces needs those lists from Start: it gives each sprite a random grey
 * shade, partial alpha and random flips, then sets exploded. From then on, Update eases each
 * sprite toward its stored position.
 */
using System.Collections.Generic;
using UnityEngine;

public class ExplodingParticles : MonoBehaviour
{
    public Transform particleAnchor;

    List<Vector3> finalPositions; 
    List<SpriteRenderer> particles;

    bool exploded;

    void Start()
    {
        finalPositions = new List<Vector3>();
        particles = new List<SpriteRenderer>();

        foreach(Transform tr in particleAnchor)
        {
            finalPositions.Add(tr.transform.position);
            tr.transform.localPosition = Vector3.zero;
            SpriteRenderer spr = tr.GetComponent<SpriteRenderer>();
            spr.color = new Color(0f, 0f, 0f, 0f);
            particles.Add(spr);
        }
    }

    public void BreakIntoPieces()
    {
        foreach(SpriteRenderer spr in particles)
        {
            float randCol = Random.Range(0.5f, 1f);

            spr.color = new Color(randCol, randCol, randCol, Random.Range(0.4f, 0.7f));
            int randDir = Random.Range(0, 2); 
            spr.flipX = randDir % 2 == 0;
            randDir = Random.Range(0, 2);
            spr.flipY = randDir % 2 == 0;
        }

        exploded = true;
    }
    void Update()
    {
        if(exploded)
        {
            for(int i = 0; i < particles.Count; i++)
            {
                // The rate steps through five values by index, for example i = 7 gives 15 + 2 * 3
                // = 21 per second, so neighbouring pieces settle at different speeds.
                particles[i].transform.position = Vector3.Lerp(particles[i].transform.position,
                                                            finalPositions[i], Time.deltaTime * (15f + (i % 5) * 3f));
            }
        }
    }
}
