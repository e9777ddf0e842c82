/*
 * When enabled, clears ocupation, then moves each active quest with non-empty Text to the first
 * free sibling index from 0 to 3, in array order, so filled quests come first.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class sortQuests : MonoBehaviour {
    public GameObject [] quests;
    public bool [] ocupation = new bool[4];
	// Use this for initialization
	void Start () {
	}

    void OnEnable()
    {
        Debug.Log("en");
       for(int j=0;j<4;j++)
       {
           ocupation[j] = false;
       }
        foreach (GameObject go in quests)
        {
            if (go.activeInHierarchy)
            {
                if (go.GetComponent<Text>().text != String.Empty)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        Debug.Log(ocupation[i]);
                        if (ocupation[i] == false)
                        {
                            Debug.Log("while11111");
                            go.transform.SetSiblingIndex(i);
                            Debug.Log(i);
                            ocupation[i] = true;
                            // Setting i to 4 stops the search after a slot is taken; a fifth
                            // filled quest finds none and keeps its place.
                            i = 4;
                        }
                    }

                }
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
