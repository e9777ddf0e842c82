/*
 * Pickup item. Small items are destroyed once the player is more than 100 units away. When the
 * player touches an item, a two-second effect starts, after which the item is added to the
 * PlayerController's counts and removed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class itemBehaviour : MonoBehaviour
{
    public GameObject magic;
    public int which;
    public bool isBig;
    float destructionDist = 100f;

    void Start()
    {

    }

    void Update()
    {
        if (!isBig)
        {
            if ((PlayerController.Instance.player.transform.position - this.transform.position).magnitude > destructionDist)
            {
                Destroy(this.gameObject);
            }
        }
    }

    IEnumerator taken()
    {
        magic.SetActive(true);
        GetComponent<AudioSource>().Play();
        // The effect and sound play during this wait, and the item stays in the scene until the
        // wait ends.
        yield return new WaitForSeconds(2f);
        if (isBig)
        {
            // Big items set their flag and also add one to the same count that small items use.
            PlayerController.Instance.currentBigItems[which] = true;
			PlayerController.Instance.currentItems[which]+=1;
        }
        else
        {
            PlayerController.Instance.currentItems[which] += 1;
        }
        Destroy(gameObject);
    }
    void OnTriggerEnter(Collider other)
    {
        // The effect is shown from the first entry on, so a repeat entry within the delay does
        // not count the item again.
        if (other.tag == "Player" && !magic.activeSelf)
        {
            StartCoroutine("taken");
        }

    }
}
