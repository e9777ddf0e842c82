/*
 * Keeps the player's inair flag in step with contact: false while this trigger overlaps a layer-10
 * collider, and true again when one leaves.
 */
using UnityEngine;

public class airChecker : MonoBehaviour
{
    public PlayerController pl;
    void Start()
    {
        pl = GameObject.Find("GameManager").GetComponent<PlayerController>();
    }


    void Update()
    {

    }
    void OnTriggerStay(Collider coll)
    {
        if (coll.gameObject.layer == 10)
        {
            pl.inair = false;
        }
    }
    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.layer == 10)
        {
            pl.inair = true;
        }
    }
}
