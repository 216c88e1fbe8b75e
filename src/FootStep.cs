/*
 * Fades out a footprint and then destroys it: fire prints shrink, twice as fast in width as in
 * height, until their x scale reaches zero; other prints lose alpha at 0.33 per second until
 * invisible.
 */
using UnityEngine;

public class FootStep : MonoBehaviour
{
    SpriteRenderer spriteRenderer;
    float speed = 0.33f;
    public bool fire;
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if(fire)
        {
            transform.localScale -= new Vector3(2f, 1f, 0) * Time.deltaTime * speed * 0.3f;
            if(transform.localScale.x <= 0f)
            {
                Destroy(gameObject);
            }
        }
        else
        {
            spriteRenderer.color -= new Color(0f, 0f, 0f, Time.deltaTime) * speed;
            if(spriteRenderer.color.a <= 0f)
            {
                Destroy(gameObject);
            }
        }
    }
}
