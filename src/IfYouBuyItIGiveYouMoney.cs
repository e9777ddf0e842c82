using UnityEngine;

public class IfYouBuyItIGiveYouMoney : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void getMoney()
    {
        // This changes the in-memory value only; it persists after the next SavePlayerData.
        GameObject.Find("GameManager").GetComponent<GameManager>().playerInfo.xpCurrency += 100000;
        PlayerPrefs.SetInt("money", 100);
    }

}
