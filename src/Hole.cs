/*
 * Enter switches level and places the avatar at Collectible.surfacePos; UnFreeze clears the
 * avatar's frozen flag.
 */
using UnityEngine;

public class Hole : MonoBehaviour
{

    public void Enter()
    {
        LevelManager.SwitchLevel();
        AvatarController.SetPosition(Collectible.surfacePos);
    }

    public void UnFreeze()
    {
        AvatarController.frozen = false;
    }
}
