/*
 * Instantiates each listed prefab once on Awake.
 */
using UnityEngine;

public class Init : MonoBehaviour {
    public GameObject[] prefs;

	// Use this for initialization
	void Awake () {
        foreach (GameObject go in prefs) {
            Instantiate(go);
        }
	}
}
