using UnityEngine;

/// <summary>
/// Tagging in Awake lets AvatarController's "bounce" reflection apply without tagging in the
/// editor.
/// </summary>
public class BounceBall : MonoBehaviour
{

    void Awake()
    {
        tag = "bounce";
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
