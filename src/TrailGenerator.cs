/*
 * Leaves footprints that alternate left and right each time the object moves past a spacing; while
 * a boost is active it uses the fire prefab and doubles the spacing.
 */
using UnityEngine;

public class TrailGenerator : MonoBehaviour
{
    public GameObject footStepPrefab;
    public GameObject footStepPrefabFire;
    Vector2 lastPoint;
    bool left;
    float margin = 0.3f;

    void Update()
    {
        Vector2 pos = transform.position;
        if (Vector2.Distance(pos, lastPoint) > (AvatarController.boostTime>0f? margin*2 : margin))
        {
            Vector3 v = AvatarController.GetDirection().normalized;
            // Turning the direction 90 degrees gives the sideways offset of a quarter margin.
            v = new Vector3(-v.y, v.x);
            Instantiate(AvatarController.boostTime > 0f ? footStepPrefabFire : footStepPrefab, transform.position + v * margin * 0.25f * (left ? -1 : 1), Quaternion.identity);
            lastPoint = pos;
            left = !left;
        }
    }
}
