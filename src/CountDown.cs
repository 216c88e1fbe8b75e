/*
 * Counts 15 seconds down to 0 and shows them as 00:SS; the format rounds, so 14.6 reads 15.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountDown : MonoBehaviour
{

    Text text;

    float timer = 15;

    void Start()
    {
        text = GetComponent<Text>();
    }

    void Update()
    {
        timer = Mathf.Max(0, timer - Time.deltaTime);

        text.text = "00:" + timer.ToString("00");
    }

}
