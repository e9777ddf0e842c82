using UnityEngine;

/// <summary>
/// Controls a UI tutorial element that plays a short animation and then deactivates itself.
/// Useful for step-by-step guidance with a move-out effect.
/// </summary>
public class TutorSc : MonoBehaviour
{
	/// <summary>
	/// Timer advanced at double speed since this tutorial element was enabled.
	/// </summary>
	private float t;

	/// <summary>
	/// If true, this object will destroy its parent GameObject when deactivating.
	/// </summary>
	public bool iMustKillMyParent;

	/// <summary>
	/// Cached initial position to reset local transform when deactivating.
	/// </summary>
	private Vector3 initPose;

	/// <summary>
	/// Called every time the GameObject is enabled.
	/// Resets the timer and caches the initial local position.
	/// </summary>
	void OnEnable()
	{
		t = 0f;
		initPose = transform.localPosition;
	}

	/// <summary>
	/// Called once per frame.
	/// After a delay, moves the tutorial element upward.
	/// Then deactivates the object, and optionally destroys the parent.
	/// </summary>
	void Update()
	{
		// t grows at twice real time, so 6 is 3 seconds and 10 is 5 seconds.
		t += Time.deltaTime * 2f;

		// Once the timer passes 6 (3 seconds), start moving the object upward
		if (t > 6f)
		{
			// The element rises 230 local units per second for about 2 seconds.
			transform.localPosition += new Vector3(0, 230 * Time.deltaTime, 0);
		}

		// Once the timer passes 10 (5 seconds), deactivate the object and reset its position
		if (t > 10f)
		{
			// If configured, destroy the parent object too
			if (iMustKillMyParent)
			{
				// Destroying the parent also removes this object at the end of the frame.
				Destroy(transform.parent.gameObject);
			}

			gameObject.SetActive(false);
			// The position is reset after deactivation so the next OnEnable caches the original
			// spot again.
			transform.localPosition = initPose;
		}
	}
}
