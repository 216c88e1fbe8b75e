using UnityEngine;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Every method here is empty, so this component has no effect.
/// </summary>
public class InputManager : MonoBehaviour
{
    void Awake()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
