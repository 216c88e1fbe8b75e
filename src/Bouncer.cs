/*
 * Gives an object a short scale pulse when hit, stronger the more directly it is struck.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bouncer : MonoBehaviour
{
    Vector3 originalScale;

    void Awake()
    {
        originalScale = transform.localScale;
    }

    public void Bounce(float angle)
    {
        // An angle of 90 (grazing) gives intensity 0, and 0 or 180 gives 1; 150 gives 60/90 ≈
        // 0.67.
        var difference = Mathf.Abs(90 - angle);
        var intensity = difference / 90f;

        StopAllCoroutines();

        StartCoroutine(BounceCoroutine(intensity));
    }

    IEnumerator BounceCoroutine(float intensity)
    {

        // Restores the base scale first, then runs one full sine period over about 0.25 s, growing
        // and then shrinking by up to 5% at intensity 1.
        transform.localScale = originalScale;

        int frameCount = (int)(0.25f / Time.deltaTime);

        for (int i = 0; i < frameCount; i++)
        {
            yield return new WaitForEndOfFrame();

            float progression = (i * 1f) / ((frameCount - 1) * 1f);

            transform.localScale = originalScale * (1f + (intensity * 0.05f * Mathf.Sin(progression * Mathf.PI * 2)));
        }

        transform.localScale = originalScale;
    }

}
