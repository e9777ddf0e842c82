using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Central game manager handling game state, player data persistence, UI management, and level progression.
/// Implements singleton pattern for easy global access.
/// </summary>
public class GameManager : MonoBehaviour
{
    private static GameManager _instance;

    public GameObject[] questGivers;
    public Text grewUpText;
    public Text[] mults;
    public GameObject allyDeath;
    public Image ageBar;
    public GameObject adsDeadBtn;
    public Text MoneyEarned;
    public GBNHZshow gb;
    public GameObject screenGame;
    public GameObject screenPause;
    public GameObject screenWin;
    public GameObject screenLose;

    private int tutor;

    /// <summary>
    /// Global access to the game manager in the scene
    /// </summary>
    public static GameManager Instance
    {
        get
        {
            // The lookup runs only while the cached value is null, so after a scene reload the
            // destroyed instance reads as null and is found again.
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameManager>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// game states
    /// </summary>
    public enum GameState
    {
        Play,   // Game running normally
        Pause,  // Game paused
        Win,    // Player has won the level
        Lose    // Player has lost the level
    }

    /// <summary>
    /// Player data grouped in a single structure for saving
    /// </summary>
    [Serializable]
    public struct PlayerData
    {
        /// <summary>
        /// XP count
        /// </summary>
        public int XP;
        /// <summary>
        /// CurrentLVL
        /// </summary>
        public int PLEVEL;
        /// <summary>
        /// UNUSED - Player max HP
        /// </summary>
        public int PHEALTH;
        /// <summary>
        /// Player max energy
        /// </summary>
        public int PENERGY;
        /// <summary>
        /// UNUSED - Player max food
        /// </summary>
        public int PFOOD;
        public int MyAlly;
        public int MyChildren;

        /// <summary>
        /// Allies count
        /// </summary>
        public int allyAmount;
        /// <summary>
        /// Children count
        /// </summary>
        public int childAmount;
        /// <summary>
        /// Currency count
        /// </summary>
        public int xpCurrency;

        /// <summary>
        /// Current Level (ID)
        /// </summary>
        public int LevelCurrent;
        
        /// <summary>
        /// Latest LASTLY PLAYED passed level (ID)
        /// </summary>
        public int LevelEnded;
        public int GameMode;
    }

    /// <summary>
    /// Game URL
    /// </summary>
    public string gameURL;
    public GameState gameState;
    public GameObject PL;

    /// <summary>
    /// Current joystick position
    /// </summary>
    public Vector2 JoyPos;
    public float timeToAds;

    /// <summary>
    /// Currency text
    /// </summary>
    public Text CurrencyText;
    
    /// <summary>
    /// XP progress bar
    /// </summary>
    public Image xpBar;
    public GameObject totObj;

    private static Dictionary<string, int> storedValues;

    public float timeFromDamage = 10f;

    private void Awake()
    {
        // Play is set first so that loading may then pause for the tutorial.
        ChangeState("Play");
        LoadPlayerData();
        
        // Set all quest givers to inactive state and activate one random quest giver
        foreach (var qGiver in questGivers)
        {
            qGiver.GetComponent<questgiver>().ChangeState(0);
        }

        // Exactly one quest giver is active after the reset loop; this throws if questGivers is
        // empty.
        questGivers[UnityEngine.Random.Range(0, questGivers.Length)].GetComponent<questgiver>().ChangeState(1);
    }

    /// <summary>
    /// Stores the current joystick position.
    /// </summary>
    public void SetJoy(Vector2 v)
    {
        JoyPos = v;
    }

    /// <summary>
    /// Update echo for each frame
    /// </summary>
    void Update()
    {
        // Debug key: B kills an ally with a 90% chance
        if (Input.GetKeyDown(KeyCode.B))
        {
            if (UnityEngine.Random.Range(0, 100) < 90)
            {
                FindObjectOfType<AllayManager>().allyDies();
                allyDeath.SetActive(true);
            }
        }

        CurrencyText.text = playerInfo.xpCurrency.ToString();
        // XP needed grows 250 per level: level 1 needs 500, level 3 needs 1000.
        xpBar.fillAmount = (float)playerInfo.XP / (250 + playerInfo.PLEVEL * 250);
    }

    
    /// <summary>
    /// Change in-game game state. 4 modes available!
    /// </summary>
    public void ChangeState(string state)
    {
        switch (state)
        {
            case "Play":
                gameState = GameState.Play;
                Time.timeScale = 1;
                break;
            case "Pause":
                gameState = GameState.Pause;
                Time.timeScale = 0;
                break;
            case "Win":
                gameState = GameState.Win;
                Time.timeScale = 0;
                break;
            case "Lose":
                gameState = GameState.Lose;
                Time.timeScale = 0;
                break;
            default:
                Debug.LogWarning("STATE NOT FOUND!");
                break;
        }
    }

    public void LoadMenu(int lvls)
    {
        // Both branches differ only in the stored lvls flag; any nonzero value stores 1.
        if (lvls == 0)
        {
            PlayerPrefs.SetInt("lvls", 0);
            SavePlayerData();

            Time.timeScale = 1;
            SceneManager.LoadScene("menu");
        }
        else
        {
            PlayerPrefs.SetInt("lvls", 1);
            SavePlayerData();

            Time.timeScale = 1;
            SceneManager.LoadScene("menu");
        }
    }

    /// <summary>
    /// Restart game like BTN
    /// </summary>
    public void LevelRestart()
    {
        // This wipes all saved progress, including skills and currency.
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        SceneManager.LoadScene("game");
    }

    /// <summary>
    /// Restart game like BTN but after watch ADS
    /// </summary>
    public void WatchAndRestart()
    {
        // show ADS
        GBNHZshow.Instance.ShowNow();
        
        SavePlayerData();
        Time.timeScale = 1;
        SceneManager.LoadScene("game");
    }

    /// <summary>
    /// Death/play again
    /// </summary>
    public void kkkk()
    {
        SavePlayerData();
        Time.timeScale = 1;
        SceneManager.LoadScene("game");
    }
    public void Reborn()
    {
        PlayerPrefs.DeleteAll();
        // Currency is read from memory after the wipe and written back, so it is the only value
        // kept.
        PlayerPrefs.SetInt("xpCurrency", playerInfo.xpCurrency);

        Time.timeScale = 1;
        SceneManager.LoadScene("game");
    }

    /// <summary>
    /// Lets go next Level!
    /// </summary>
    public void LevelNext()
    {
        // Win already advanced the level, capped at 10.
        SavePlayerData();
        
        Time.timeScale = 1;
        SceneManager.LoadScene("game");
    }

    public void Win()
    {
        playerInfo.LevelEnded = playerInfo.LevelCurrent;
        // The reward is 100 + 50 per level; level 3 pays 250.
        playerInfo.xpCurrency += 100 + 50 * playerInfo.LevelCurrent;
        MoneyEarned.text = "Money Earend " + (100 + 50 * playerInfo.LevelCurrent).ToString();
        if (playerInfo.LevelCurrent < 10) playerInfo.LevelCurrent += 1;
        SavePlayerData();
        this.gameState = GameState.Win;
        Time.timeScale = 0;
        this.screenGame.SetActive(false);
        this.screenWin.SetActive(true);

        // Only time since start modulo 180 seconds is stored, and it is saved later with other
        // prefs.
        PlayerPrefs.SetFloat("ADS_Timer", Time.time % 180f);
    }
    public void Lose()
    {
        GBNHZshow.Instance.ShowNow();
        gameState = GameState.Lose;
        Time.timeScale = 0;
        Debug.Log("Lose");
        screenGame.SetActive(false);
        screenLose.SetActive(true);

        GameObject.Find("soundWin").GetComponent<AudioSource>().mute = true;
    }

    public void recountInfo()
    {
        // From level 3 on, the mother no longer counts as an ally.
        if (playerInfo.PLEVEL >= 3)
        {
            GetComponent<PlayerController>().mommy.GetComponent<allyScript>().isAlly = false;
        }
        if (playerInfo.PLEVEL < 4)
        {
            grewUpText.text = "You are a <color=#ff0000ff> newborn foal!</color>";
        }
        else if (playerInfo.PLEVEL < 13)
        {
            grewUpText.text = "You grew up!";
        }
        else
        {
            grewUpText.text = "You died!";
            GetComponent<PlayerController>().reburthBtn.SetActive(true);
            mults[0].text = "Immortal";
            mults[1].text = "Does not eat";
            mults[2].text = "Does not drink";
            mults[3].text = "Immortal";
        }

        // These levels show the grown-up panel and pause the game.
        switch (playerInfo.PLEVEL)
        {
            case 1:
            case 4:
            case 11:
            case 13:
            case 7:
			{
				GetComponent<PlayerController>().grownUp.SetActive(true);
                ChangeState("Pause");
                break;
            }
        }
    }

    /// <summary>
    /// Player structure data to save as a PrefData for sessions
    /// </summary>
    public PlayerData playerInfo;

    /// <summary>
    /// Load Player data from storages
    /// </summary>
    public void LoadPlayerData()
    {
        // These keys are read only if present, so values set in the inspector stay when there is
        // no save.
        if (PlayerPrefs.HasKey("LevelCurrent")) playerInfo.LevelCurrent = PlayerPrefs.GetInt("LevelCurrent");
        if (PlayerPrefs.HasKey("LevelEnded")) playerInfo.LevelEnded = PlayerPrefs.GetInt("LevelEnded");
        if (PlayerPrefs.HasKey("GAMEMODE")) playerInfo.GameMode = PlayerPrefs.GetInt("GAMEMODE");


        playerInfo.XP = PlayerPrefs.GetInt("XP");

        playerInfo.allyAmount = PlayerPrefs.GetInt("allyAmount");
        playerInfo.childAmount = PlayerPrefs.GetInt("childAmount");
        playerInfo.MyAlly = PlayerPrefs.GetInt("MyAlly");
        playerInfo.MyChildren = PlayerPrefs.GetInt("MyChildren");

        playerInfo.PLEVEL = PlayerPrefs.GetInt("PLEVEL", 1);
        playerInfo.xpCurrency = PlayerPrefs.GetInt("xpCurrency", 0);

        playerInfo.PENERGY = PlayerPrefs.GetInt("PENERGY", 50);

        tutor = PlayerPrefs.GetInt("tutor", 0);

        // Each health level adds 100 to the base of 100; level 2 gives 300.
        GetComponent<PlayerController>().healthMax = 100 + Mathf.RoundToInt(100 * PlayerPrefs.GetInt("healthLvl"));
        GetComponent<PlayerController>().healthCurrent = GetComponent<PlayerController>().healthMax;

        GetComponent<PlayerController>().foodMax = 100+Mathf.RoundToInt(100*PlayerPrefs.GetInt("foodLvl"));
        GetComponent<PlayerController>().foodCurrent = GetComponent<PlayerController>().foodMax;

        // Water is the only stat whose current value is not refilled to its maximum here.
        GetComponent<PlayerController>().waterMax = 100+Mathf.RoundToInt(100*PlayerPrefs.GetInt("waterLvl"));

        GetComponent<PlayerController>().energyMax = 100+Mathf.RoundToInt(100*PlayerPrefs.GetInt("agilityLvl"));
        GetComponent<PlayerController>().energyCurrent = GetComponent<PlayerController>().energyMax;

        if (tutor == 0)
        {
            totObj.SetActive(true);
            ChangeState("Pause");
        }
        else
        {
            totObj.SetActive(false);
            ChangeState("Play");
        }

        // These use the same formulas as UpdateStatsInOtherScripts; a Horn value of 1 doubles the
        // damage.
        GetComponent<PlayerController>().dmg_multiplier = (1f + PlayerPrefs.GetInt("Skill_0_lvl", 0) / SP_upgradeMenu.MAXUPGRADE) * (1 + PlayerPrefs.GetInt("Horn", 0));
        GetComponent<PlayerController>().runSpeed_multiplier = 1f + PlayerPrefs.GetInt("Skill_1_lvl", 0) / SP_upgradeMenu.MAXUPGRADE;
        foreach (btnCd button in FindObjectsOfType<btnCd>())
        {
            button.CD_multiplier = 1f - PlayerPrefs.GetInt("Skill_2_lvl", 0) / SP_upgradeMenu.MAXUPGRADE;
        }
    }

    /// <summary>
    /// saves tutorial achieved
    /// </summary>
    public void SaveTutor()
    {
        PlayerPrefs.SetInt("tutor", 1);
        // The bonus is granted only once: getMoney sets "money" to a nonzero value.
        if (PlayerPrefs.GetInt("money", 0) == 0 && GetComponent<IfYouBuyItIGiveYouMoney>().enabled)
        {
            GetComponent<IfYouBuyItIGiveYouMoney>().getMoney();
        }
        // Flushing here makes the tutorial flag survive a crash; SavePlayerData does not flush.
        PlayerPrefs.Save();
    }
    
    /// <summary>
    /// Save current PLAYER DATA
    /// </summary>
    public void SavePlayerData()
    {
        PlayerPrefs.SetInt("LevelCurrent", playerInfo.LevelCurrent);
        PlayerPrefs.SetInt("LevelEnded", playerInfo.LevelEnded);
        
        PlayerPrefs.SetInt("XP", playerInfo.XP);
        PlayerPrefs.SetInt("PLEVEL", playerInfo.PLEVEL);
        PlayerPrefs.SetInt("xpCurrency", playerInfo.xpCurrency);

        PlayerPrefs.SetInt("MyChildren", playerInfo.MyChildren);
        PlayerPrefs.SetInt("MyAlly", playerInfo.MyAlly);
        PlayerPrefs.SetInt("allyAmount", playerInfo.allyAmount);
        PlayerPrefs.SetInt("childAmount", playerInfo.childAmount);
        
        GetComponent<UpgradeManager>().SavePP();
        
        // MaxOpenLevel only increases and starts at 1.
        int maxopenlevel = PlayerPrefs.GetInt("MaxOpenLevel", 1);
        if (playerInfo.LevelCurrent > maxopenlevel)
        {
            PlayerPrefs.SetInt("MaxOpenLevel", playerInfo.LevelCurrent);
        }
    }


    /// <summary>
    /// Opens the given URL
    /// </summary>
    public void OpenGameURL(string sURL)
    {
        Application.OpenURL(sURL);
    }
}
