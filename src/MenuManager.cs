/*
 * Main menu controller: on Start it reads saved progress from PlayerPrefs, unlocks level buttons
 * up to the highest opened level, and picks whether the mode panel or the level panel shows. The
 * level and survival buttons write the chosen mode and level back to PlayerPrefs before loading
 * the "game" scene, and that is how the choice reaches that scene.
 */
using System;
using UnityEngine;

public class MenuManager : MonoBehaviour
{
    public GameObject textLoading, not, modes, lvls;
    [Serializable]
    public struct PlayerData
    {
        public int LevelCurrent;
        public int LevelEnded;
        public int LevelMax;
        public int GAMEMODE;
    }
    public PlayerData playerInfo;
    /// <summary>
    /// Indexed by level number; LoadPlayerData hides entries from 1 up to one below the highest
    /// opened level, so index 0 is never touched.
    /// </summary>
    public GameObject[] locked;
    void SavePlayerData()
    {
        PlayerPrefs.SetInt("LevelCurrent", playerInfo.LevelCurrent);
        PlayerPrefs.SetInt("LevelEnded", playerInfo.LevelEnded);
        PlayerPrefs.SetInt("GAMEMODE", playerInfo.GAMEMODE);
    }

    public void LoadLevel(int levelID)
    {
        // Levels above the saved "MaxOpenLevel" (default 1) are ignored, so only opened levels can
        // start.
        if (levelID <= PlayerPrefs.GetInt("MaxOpenLevel", 1))
        {
            // Start checks this key, so clearing it here makes a return to the menu open the mode
            // panel rather than the level list.
            PlayerPrefs.SetInt("lvls", 0);
            playerInfo.GAMEMODE = 0;
            playerInfo.LevelCurrent = levelID;
            SavePlayerData();
            textLoading.SetActive(true);
            LANRIDORFlurry.Instance.pSetEventStr("Start Level" + levelID.ToString());
            Debug.Log("Level " + levelID.ToString() + " loaded");
            Application.LoadLevel("game");
        }
    }

	public void LoadSurvival()
	{
		Debug.Log("SURVIVAL MODE ACTIVATED");
        playerInfo.GAMEMODE = 1;
        SavePlayerData();
        textLoading.SetActive(true);
		Application.LoadLevel("game");
	}
    // Use this for initialization
    void Start()
    {
        LoadPlayerData();
        // Any nonzero "lvls" value shows the level list; the key is then cleared so the next visit
        // falls back to the mode panel.
        if (PlayerPrefs.GetInt("lvls", 0) == 0)
        {
            modes.SetActive(true);
            lvls.SetActive(false);
        }
        else
        {
            modes.SetActive(false);
            lvls.SetActive(true);

        }
        PlayerPrefs.SetInt("lvls", 0);

    }
    void LoadPlayerData()
    {
        if (PlayerPrefs.HasKey("LevelCurrent"))
        {
            playerInfo.LevelCurrent = PlayerPrefs.GetInt("LevelCurrent");
        }
        if (PlayerPrefs.HasKey("LevelEnded"))
        {
            playerInfo.LevelEnded = PlayerPrefs.GetInt("LevelEnded");
        }
        if (PlayerPrefs.HasKey("GAMEMODE"))
        {
            playerInfo.GAMEMODE = PlayerPrefs.GetInt("GAMEMODE");
        }
        // Raises the stored maximum when the last played level reached or passed it; e.g. a max of
        // 3 with LevelCurrent 5 gives 5, which hides locked entries 1 to 4.
        int maxLvl = PlayerPrefs.GetInt("MaxOpenLevel", 1);
        if (playerInfo.LevelCurrent >= maxLvl)
        {
            maxLvl = playerInfo.LevelCurrent;
            PlayerPrefs.SetInt("MaxOpenLevel", maxLvl);
        }
        for (int i = 1; i < maxLvl; i++)
        {
            locked[i].SetActive(false);
        }

    }


    public void OpenGameURL(string sURL)
    {
        Application.OpenURL(sURL);
    }
}
