/*
 * Turns this object every frame to face the player object held by the PlayerController singleton.
 */
using UnityEngine;

public class looker : MonoBehaviour
{
    void Start()
    {

    }


    void Update()
    {
        transform.LookAt(PlayerController.Instance.player.transform);
    }
}
