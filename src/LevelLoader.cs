/*
 * Loads a scene by name through Application.LoadLevel, from a public method.
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour {
	
	public void LoadLevel (string levelName) {
		Application.LoadLevel(levelName);
	}
}
