/*
 * Drifts the sprite at a constant speed along direction and swings its color between colorA and
 * colorB on a cosine.
 */
using UnityEngine;

public class SkyManager : MonoBehaviour
{
    public Vector2 direction;
    public float speed;
    public float colorChangeCos;
    public Color colorA;
    public Color colorB;
    SpriteRenderer spriteRenderer;
    float cosPhase;

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        // The integer Random.Range excludes 2, so the phase is 0 or π, and the color starts at
        // colorB or colorA.
        cosPhase = Random.Range(0, 2) * Mathf.PI;
    }


    void Update()
    {
        transform.position += (Vector3)direction.normalized * Time.deltaTime * speed;
        spriteRenderer.color = Color.Lerp(colorA,colorB, 0.5f + Mathf.Cos(cosPhase + Time.time * colorChangeCos) * 0.5f);
    }
}
