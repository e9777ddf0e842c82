/*
 * Health bar over a bot: each frame it scales two bars to the health fraction and turns to face
 * the "Camera" object.
 */
using UnityEngine;

public class HealthIndicator : MonoBehaviour {

	private GameObject p;
	public BotController botc;
	public Transform ind;
	public Transform indb;
	public float proc;
	// Use this for initialization
	void Awake () {
		p = GameObject.Find("Camera");
	}

	// Update is called once per frame
	void Update () {
		// For example, 30 of 120 health gives 0.25: the fill bar is scaled to 0.25 and the back
		// bar to 0.75.
		proc = botc.healthCurrent / botc.healthMax;

		if (proc < 0) {
			proc = 0;
		}

		ind.transform.localScale = new Vector3(proc, 1, 1);
		indb.transform.localScale = new Vector3(1-proc, 1, 1);

		transform.LookAt(p.transform.position);
	}
}
