/*
 * Loops a sprite that drifts from A to B while growing from half to double size and fading out,
 * shown only while the parent renderer is enabled. Each run starts after 0.7 seconds plus delay.
 * Disabling the parent stops the loop and resets the sprite to A, and enabling it again schedules
 * a fresh start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZParticle : MonoBehaviour
{
    public Vector3 A;
    public Vector3 B;
    SpriteRenderer spriteRenderer;
    public float delay;
    public SpriteRenderer parent;
    bool parentFlag;

    void Start()
    {
        StartCoroutine(Delayer(delay));
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    IEnumerator Delayer(float f)
    {
        yield return new WaitForSeconds(0.7f + f);
        StartCoroutine(LerpPos());
    }

    IEnumerator LerpPos()
    {
        float t = 0f;
        while (t < 1f)
        {
            // Each pass lasts about four seconds, since t gains a quarter per second.
            t += Time.deltaTime * 0.25f;
            transform.localPosition = Vector3.Lerp(A, B, t);
            transform.localScale = Vector3.Lerp(Vector3.one * 0.5f, Vector3.one * 2f, t);
            spriteRenderer.color = Color.Lerp(Color.white, new Color(1, 1, 1, 0), t);
            yield return new WaitForEndOfFrame();
        }
        StartCoroutine(LerpPos());
    }

    private void Update()
    {
        spriteRenderer.enabled = parent.enabled;
        if (!parent.enabled && parentFlag)
        {
            StopAllCoroutines();
            transform.localPosition = A;
            spriteRenderer.color = new Color(1, 1, 1, 0);
        }
        if (parent.enabled && !parentFlag)
        {
            StartCoroutine(Delayer(delay));
        }
        parentFlag = parent.enabled;
    }

}
