// Stand-in for the ad-control service: counts upgrades and defeated enemies and logs the counts.
using UnityEngine;

public class AdsControl : MonoBehaviour
{
    private static AdsControl _instance;

    private int upgrades;
    private int enemies;

    public static AdsControl Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<AdsControl>();
            }
            return _instance;
        }
    }

    public void CountUpgrades()
    {
        upgrades++;
        Debug.Log("Ads: upgrades " + upgrades);
    }

    public void CountEnemy()
    {
        enemies++;
        Debug.Log("Ads: enemies " + enemies);
    }
}
