/*
 * Sends the avatar along this object's normalized direction when it touches a solid or trigger
 * collider here.
 */
using UnityEngine;

public class Redirectioners : MonoBehaviour
{
    public Vector2 newDirection;
    
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "avatar")
        {
            AvatarController.SetDirection(newDirection.normalized);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "avatar")
        {
            // Only the trigger path stops coroutines, and only those running on this component.
            StopAllCoroutines();
            AvatarController.SetDirection(newDirection.normalized);
        }
    }

}
