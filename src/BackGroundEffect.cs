/*
 * Animates the GradationUI's vertex colors forever: each round picks a random vertex among indices
 * 0 to 2, fades it to a random color over about five seconds, and calls UpdateColors every frame
 * so each change shows.
 */
using UnityEngine;
using System.Collections;
using uCPf;

[RequireComponent(typeof(GradationUI))]
public class BackGroundEffect : MonoBehaviour {
	private GradationUI gradationUI;
	
	// Use this for initialization
	void Start () {
		gradationUI = GetComponent<GradationUI>();
		StartCoroutine(ColorChanger());
	}
	
	IEnumerator ColorChanger() {
		while(true) {
			int vertex = Random.Range(0,3);
			Color fromColor = gradationUI.colors[vertex];
			Color toColor = new Color(Random.value,Random.value,Random.value);
			float lerpTime = 0;
			
			while(gradationUI.colors[vertex] != toColor) {
				// Color.Lerp clamps its factor at 1, so after five seconds the vertex reaches
				// toColor and the inner loop ends.
				gradationUI.colors[vertex] = Color.Lerp(fromColor,toColor,lerpTime/5f);
				lerpTime += Time.deltaTime;
				gradationUI.UpdateColors();
				yield return null;
			}
			yield return null;
		}
	}
}
