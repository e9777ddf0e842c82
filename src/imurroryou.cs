/*
 * Copies the GameManager's currency label text into this Text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class imurroryou : MonoBehaviour
{
    public GameManager gm;
    void Start()
    {


    }


    void Update()
    {
        GetComponent<Text>().text = gm.CurrencyText.text;
    }
}
