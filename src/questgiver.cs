using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Quest-giving animal, tagged "Questgiver". State 0 has no quest, 1 offers one (take), 2 runs it
/// after acceptance and 3 waits for the hand-in (give).
/// </summary>
public class questgiver : MonoBehaviour
{
    public int state;
    public string questText;
    /// <summary>
    /// Which PlayerController counter the quest counts: 0 items, 1 big item, 2 animals, 3 big
    /// animals, 4 food, 5 levels, 6 skins, 7 colours, 8 horses, 9 foals.
    /// </summary>
    public int questType;
    public GameObject[] itemsImages;
    public int itemNumber;
    public int numberOfItems;
    public GameObject item;
    public Text questListText;

    private int startCount;

    /// <summary>
    /// On acceptance (2) the counter is noted so progress counts from there; an item quest also
    /// places its items at spawn points near the player.
    /// </summary>
    public void ChangeState(int newState)
    {
        state = newState;
        if (state == 2)
        {
            startCount = CurrentCount();
            if (questType == 0)
            {
                PlaceItems();
            }
        }
    }

    public void CheckForComplete()
    {
        if (state == 2 && Progress() >= numberOfItems)
        {
            ChangeState(3);
        }
    }

    public void Reward()
    {
        GameManager.Instance.playerInfo.XP += numberOfItems * 100;
        GameManager.Instance.playerInfo.xpCurrency += numberOfItems * 100;
    }

    public void ShowProgress()
    {
        if (state == 2 || state == 3)
        {
            questListText.text = questText + " " + Progress() + "/" + numberOfItems;
        }
        else
        {
            questListText.text = string.Empty;
        }
    }

    private int Progress()
    {
        return Mathf.Min(CurrentCount() - startCount, numberOfItems);
    }

    private int CurrentCount()
    {
        PlayerController pc = PlayerController.Instance;
        switch (questType)
        {
            case 0: return pc.currentItems[itemNumber];
            case 1: return pc.currentBigItems[itemNumber] ? 1 : 0;
            case 2: return pc.currentEnemies[itemNumber];
            case 3: return pc.currentBigEnemies[itemNumber];
            case 4: return pc.currentEat;
            case 5: return pc.currentLevel;
            case 6: return pc.currentHair;
            case 7: return pc.currentColor;
            case 8: return pc.currentHorse;
            case 9: return pc.currentChild;
            default: return 0;
        }
    }

    /// <summary>
    /// Places numberOfItems items at the spawn points within 100 units of the player, nearest
    /// first, reusing points when there are fewer; nearest first keeps the items close together,
    /// since itemBehaviour removes small items once the player is over 100 units away.
    /// </summary>
    private void PlaceItems()
    {
        Vector3 pl = PlayerController.Instance.player.transform.position;
        List<SpawnBot> near = new List<SpawnBot>();
        foreach (SpawnBot sb in FindObjectsOfType<SpawnBot>())
        {
            if ((sb.transform.position - pl).magnitude <= 100f)
            {
                near.Add(sb);
            }
        }
        near.Sort((a, b) => (a.transform.position - pl).sqrMagnitude.CompareTo((b.transform.position - pl).sqrMagnitude));
        for (int i = 0; i < numberOfItems && near.Count > 0; i++)
        {
            near[i % near.Count].PlaseQuestObj(item);
        }
    }
}
