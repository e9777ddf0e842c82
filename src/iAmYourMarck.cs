/*
 * Follows the parent's horizontal position at a fixed height, with a fixed 180-degree yaw
 * regardless of the parent's rotation.
 */
using UnityEngine;

public class iAmYourMarck : MonoBehaviour
{

    Transform pl;

    void Start()
    {
        pl = transform.parent;
    }


    void Update()
    {
        transform.position = new Vector3(pl.position.x, 762.8502f, pl.position.z);
        transform.eulerAngles = Vector3.up * 180;
    }
}
