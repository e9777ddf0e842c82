// Stand-in for the LANRIDOR Flurry analytics plug-in: events are written to the log instead of being sent.
using UnityEngine;

public class LANRIDORFlurry : MonoBehaviour
{
    private static LANRIDORFlurry _instance;

    public static LANRIDORFlurry Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<LANRIDORFlurry>();
            }
            return _instance;
        }
    }

    public void pSetEventStr(string eventName)
    {
        Debug.Log("Analytics: " + eventName);
    }

    public void pSetEventKeyVal(string key, string value)
    {
        Debug.Log("Analytics: " + key + " = " + value);
    }
}
