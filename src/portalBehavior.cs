using UnityEngine;

public class portalBehavior : MonoBehaviour {

    public Transform exit;
    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Moves the player to the exit and turns them 60 degrees past the exit's facing.
    /// </summary>
    void OnTriggerEnter (Collider other) {
        if(other.tag == "Player"){
            other.gameObject.transform.position = exit.transform.position;
            other.gameObject.transform.rotation = exit.transform.rotation;
            other.gameObject.transform.Rotate(new Vector3(0,60,0));
        }
    }
}
