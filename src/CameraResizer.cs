/*
 * Sets the main camera's orthographic size every frame from the screen's height-to-width ratio,
 * minus a decaying zoom wobble.
 */
using UnityEngine;

public class CameraResizer : MonoBehaviour
{
    public float _9_16_orthosize;
    public float _9_19_5_orthosize;

    float wobbleAmplitude = 2.5f;

    public static float wobbleIntensity;

    public static void Wobble()
    {
        wobbleIntensity = 1;
    }


    void Update()
    {
        Camera.main.orthographicSize = GetOrthographicSize();
        wobbleIntensity = Mathf.Lerp(wobbleIntensity, 0, Time.deltaTime * 5f);
    }

    float GetOrthographicSize()
    {
        float width = Screen.width;
        float height = Screen.height;

        float ratio = height / width;


        // The size follows a straight line through the two tuned sizes: ratio 16/9 ≈ 1.7778 maps
        // to _9_16_orthosize and 19.5/9 ≈ 2.1667 to _9_19_5_orthosize. With sizes 5 and 6, the
        // slope is 2.571 and the offset 0.429.
        float diff = _9_19_5_orthosize - _9_16_orthosize;

        float x = diff / 0.3888889f;

        float b = _9_19_5_orthosize - (x * 2.1666667f);

        float orthoSize = (ratio * x) + b;

        // Wobble sets the intensity to 1, which then decays through the Lerp, shrinking the size
        // by up to 2.5.
        return orthoSize - GetWobble() * wobbleIntensity * wobbleAmplitude;
    }

    float GetWobble()
    {
        return Mathf.Abs(Mathf.Cos(Time.time * 50f));
    }
}
