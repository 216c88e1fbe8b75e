/*
 * Draws a trail behind a target with several LineRenderers. On frames that fall in alternate 20 ms
 * slices of elapsed time, each line gets the target's current position appended and then loses
 * points from its start. More points are dropped as time passes. The object destroys itself when a
 * line runs out of points or the avatar's boost time reaches zero.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Fire : MonoBehaviour
{
    public Transform target;
    public float rigidness;
    int count = 0;
    float timer = 0;
    public List<LineRenderer> lines;

    void Update()
    {
        timer += Time.deltaTime;

        if(((int)(timer * 50f)) % 2 == 0)
        {
            if(target != null)
            {
                foreach(LineRenderer line in lines)
                {
                    line.positionCount++;
                    line.SetPosition(line.positionCount- 1, target.transform.position);
                }
                
            }
            foreach(LineRenderer line in lines)
            {
                // The number removed grows with age: below 1.25 s none are removed, and at 5 s
                // (int)(5 * 0.8) = 4 are removed against one added, so the trail shrinks.
                for(int i = 0; i < (int)(timer * 0.8f); i++)
                {

                    if(line.positionCount <= 0)
                    {
                        Destroy(gameObject);
                        return;
                    }
                    Vector3[] positions = new Vector3[line.positionCount];
                    line.GetPositions(positions);
                    List<Vector3> list = positions.ToList();
                    list.RemoveAt(0);
                    line.SetPositions(list.ToArray());
                    line.positionCount--;
                }
            }
        }


        
        if(AvatarController.boostTime <= 0)
        {
            target = null;
            Destroy(gameObject);
        }
    }
}
