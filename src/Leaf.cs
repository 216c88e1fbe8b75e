/*
 * Animates a leaf that drifts one unit in a random direction while easing to full scale, swings
 * back and forth, and loses half an alpha unit per second until it destroys itself. The first
 * random angle picks the drift direction and is then reused as the swing phase. The sprite is
 * tilted 45 degrees past the swing angle. The rotation anchor sinks toward zero height while the
 * sprite is offset by half that height the other way.
 */
using UnityEngine;

public class Leaf : MonoBehaviour
{
    public Transform rotationAnchor;
    public Transform spriteAnchor;
    public SpriteRenderer leaf;
    float randomRot;
    int randDir;
    Vector3 targetDir;

    // Start is called before the first frame update
    void Start()
    {
        randomRot = Random.Range(0f, 2f) * Mathf.PI;
        randDir = Random.Range(0, 2);
        // Maps 0 or 1 to -1 or +1, which sets whether the swing runs clockwise or
        // counterclockwise.
        randDir *= 2; randDir--;
        targetDir = transform.position + new Vector3(Mathf.Cos(randomRot), Mathf.Sin(randomRot), 0f) * 1f;

        randomRot = Random.Range(0f, 2f) * Mathf.PI;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = Vector3.Lerp(transform.position, targetDir, Time.deltaTime * 10f);
        transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, Time.deltaTime * 15f);

        rotationAnchor.localEulerAngles = new Vector3(0f, 0f, Mathf.Sin(randomRot + Time.time * 3.5f * randDir) * 45f);
        spriteAnchor.localEulerAngles = new Vector3(0f, 0f, 45f + rotationAnchor.localEulerAngles.z);

        if(rotationAnchor.localPosition.y > 0f)
        {
            rotationAnchor.localPosition -= new Vector3(0f, Time.deltaTime * 0.5f, 0f);
        }
        spriteAnchor.localPosition = new Vector3(0f, rotationAnchor.localPosition.y * -0.5f, 0f);

        leaf.color -= new Color(0f, 0f, 0f, Time.deltaTime * 0.5f);

        if(leaf.color.a <= 0f)
        {
            Destroy(gameObject);
        }
        
    }
}
