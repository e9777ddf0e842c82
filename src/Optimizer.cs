/*
 * Distance-based culling. Start collects the objects with tag gtag once. Each Update then visits
 * steps of them in round-robin order, turning off active ones at or beyond sqrDist and turning on
 * inactive ones within it.
 */
using UnityEngine;

public class Optimizer : MonoBehaviour {
	public bool on = false;
	public float sqrDist;
	public int steps;
	public string gtag;

	private int x = 0;

	private GameObject[] g;
	private Transform[] trg;

	private Vector3 vdist;
	private Transform tr;

	// Use this for initialization
	void Start () {
		tr = transform;

		// Only objects active at Start are found, and objects created later are never culled.
		g = GameObject.FindGameObjectsWithTag(gtag);
		trg = new Transform[g.Length];

		for (int i = 0; i < g.Length; i++) {
			trg[i] = g[i].transform;
		}

		Debug.Log("<color=red>LOD OBJS = " + g.Length + "</color>");
	}

	// Update is called once per frame
	void Update () {
		if (on && g.Length > 0) {
			// For example, 200 objects at 10 steps per frame are all checked every 20 frames.
			for (int i = 1; i <= steps; i++) {
				x++;

				// Wraps the cursor; index 0 is reached after the wrap.
				if (x >= g.Length) x = 0;

				// Destroyed objects compare equal to null in Unity and are skipped.
				if (g[x] != null) {
					vdist = trg[x].position - tr.position;
					if (g[x].activeSelf) {
						if (vdist.sqrMagnitude >= sqrDist) {
							g[x].SetActive(false);
						}
					}

					else if (vdist.sqrMagnitude <= sqrDist) {
						g[x].SetActive(true);
					}
				}			
			}
		}
	}
}
