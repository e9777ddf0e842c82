// Stand-in for the GBNHZ interstitial-ad plug-in: showing an ad only writes a log line.
using UnityEngine;

public class GBNHZshow : MonoBehaviour
{
    private static GBNHZshow _instance;

    public static GBNHZshow Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GBNHZshow>();
            }
            return _instance;
        }
    }

    public void ShowNow()
    {
        Debug.Log("Ads: interstitial shown");
    }
}
