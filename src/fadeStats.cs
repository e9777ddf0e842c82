/*
 * Fades this Image's alpha out at 1.1 per second, so a full fade takes about 0.9 seconds. It then
 * restarts the fade from opaque white once for each count left in sas.
 */
using UnityEngine;
using UnityEngine.UI;

public class fadeStats : MonoBehaviour
{
    public int sas;
    Image im;
    void Start()
    {
        im = GetComponent<Image>();
    }

    void Update()
    {
        if (im.color.a > 0)
        {
            Color tempCol = im.color;
            tempCol.a -= Time.deltaTime * 1.1f;
            im.color = tempCol;

        }
        else
        {
            if (sas > 0)
            {
                im.color = new Color(1, 1, 1, 1);
                sas--;
            }
        }
    }
}
