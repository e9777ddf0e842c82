/*
 * Turns this object every frame to face the main camera, which is cached at start.
 */
using UnityEngine;

public class lookatCam : MonoBehaviour
{

    Transform cam;
    void Start()
    {
        cam = Camera.main.transform;
    }

    void Update()
    {
        transform.LookAt(cam);
    }
}
