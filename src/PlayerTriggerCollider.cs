/*
 * Keeps the last object this trigger touched so PlayerController can read it through colobj and
 * coltag. OnTriggerStay overwrites both on each contact except layer 12 and objects tagged ally or
 * neutral, and OnTriggerExit clears them for food, Animal, water and Questgiver.
 */
using UnityEngine;

public class PlayerTriggerCollider : MonoBehaviour
{
    public string coltag;
    public GameObject colobj;
    /// <summary>
    /// Refreshed to 1.2 seconds while touching food. While it runs, Update drops food that is more
    /// than 11 units away and sets coltag to the text "null", which matches none of the tags
    /// PlayerController checks.
    /// </summary>
    public float freezet;
    public float d;

    void Update()
    {
        freezet -= Time.deltaTime;
        if (freezet < 0)
        {
            freezet = 0;
        }
        else
        {
            if (freezet >= 0)
            {
                if (coltag == "food")
                {
                    if (colobj != null)
                    {
                        d = Vector3.Distance(colobj.transform.position, transform.position);
                        if (d > 11)
                        {
                            freezet = 0;
                            colobj = null;
                            coltag = "null";
                        }
                    }
                }
            }
        }
    }

    void OnTriggerStay(Collider col)
    {
        if (col.gameObject != null && col.gameObject.layer != 12 && !col.CompareTag("ally") && !col.CompareTag("neutral"))
        {
            colobj = col.gameObject;
            coltag = col.gameObject.tag;
            if (coltag == "food")
            {
                freezet = 1.2f;
            }
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("food") || col.CompareTag("Animal") || col.CompareTag("water") || col.CompareTag("Questgiver"))
        {
            colobj = null;
            coltag = null;
        }
    }
}
