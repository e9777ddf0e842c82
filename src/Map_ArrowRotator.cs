using UnityEngine;

public class Map_ArrowRotator : MonoBehaviour
{
    private Transform playerTransform;

    // Start is called before the first frame update
    void Start()
    {
        playerTransform = GameObject.Find("Player").transform;
    }

    // Update is called once per frame
    void Update()
    {
        // The 90 degree offset aligns the arrow sprite with the player's heading; only yaw is
        // copied.
        this.gameObject.transform.eulerAngles = new Vector3(0, playerTransform.eulerAngles.y + 90f, 0);
    }
}
