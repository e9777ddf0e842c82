/*
 * Destroys its game object spellDuration seconds after the object starts.
 */
using UnityEngine;

public class SC_SpellDuration : MonoBehaviour
{
	[Header("Config")]
	public float spellDuration;

	void Start () {
		Destroy(gameObject, spellDuration);
	}
} 
