/*
 * Shows a red screen flash. StartFade sets the Image alpha to intensity, and each Update lowers it
 * by speed per second until it reaches 0 and the flash turns itself off.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeRed : MonoBehaviour {
	public bool on = false;
	public float intensity;
	public float speed;
	private float t = 0;
	private Color cimg;

	void Awake() {
		t = 0;
	}

	/// <summary>
	/// Calling again mid-fade restarts from full intensity.
	/// </summary>
	public void StartFade() {
		GetComponent<Image>().color = new Color(GetComponent<Image>().color.r,
		                                        GetComponent<Image>().color.g,
		                                        GetComponent<Image>().color.b,
		                                        intensity);
		t = intensity;
		on = true;
	}

	// Update is called once per frame
	void Update () {
		if (on) {
			// For example, intensity 0.5 at speed 1 fades out in 0.5 seconds.
			t -= Time.deltaTime * speed;
			GetComponent<Image>().color = new Color(GetComponent<Image>().color.r,
			                                        GetComponent<Image>().color.g,
			                                        GetComponent<Image>().color.b,
			                                        t);
			// Clamps a negative alpha to exactly 0 before stopping.
			if(t < 0) {
				t = 0;
				GetComponent<Image>().color = new Color(GetComponent<Image>().color.r,
				                                        GetComponent<Image>().color.g,
				                                        GetComponent<Image>().color.b,
				                                        0);
				on = false;
			}
		}
	}
}
