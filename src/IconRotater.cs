/*
 * Spins the object 0.2 degrees about its z axis each frame.
 */
using UnityEngine;

public class IconRotater : MonoBehaviour {
	
	void Update () {
		transform.Rotate(0,0,0.2f);
	}
}
