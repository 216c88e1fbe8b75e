using UnityEngine;


public class AvatarManager : MonoBehaviour
{

    private void Awake()
    {
    }


    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
