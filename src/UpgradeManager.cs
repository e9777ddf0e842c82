/*
 * Upgrade and skill shop for the game scene. Awake loads stat levels and skill flags from
 * PlayerPrefs and shows the skill buttons already bought. Update redraws the four stat bars and
 * recomputes each next-level price, showing it or "bought" at the cap of 10. UpgradeButton spends
 * xpCurrency from the GameManager singleton on a stat level or a one-time skill, saves through
 * SavePP, and for stats resizes the PlayerController maximum and rescales its current value.
 * UpgradeButton checks the prices computed by the most recent Update.
 */
using UnityEngine;
using UnityEngine.UI;


public class UpgradeManager : MonoBehaviour
{

    [Header("UPGRADE BARS _")]
    public Image barHealthUpgrade;
    public Image barWaterUpgrade;
    public Image barAgilityUpgrade;
    public Image barFoodUpgrade;
    [Header("CURRENT LVL _")]
    public int healthLvl;
    public int agilityLvl;
    public int foodLvl;
    public int waterLvl;
    [Header("COUNT_ _")]
    public int healthCount;
    public int waterCount;
    public int agilityCount;
    public int foodCount;
    [Header("COUNT TEXT_ _")]
    public Text healthCountText;
    public Text waterCountText;
    public Text agilityCountText;
    public Text foodCountText;
    //skillButtons
    [Header("SKILLS STATUS "), Space(10)]
    int skillHeal,
    skillSwipe,
    skillSearch,
    Horn;
    public GameObject btnHeal;
    public GameObject btnSwipe;
    public GameObject btnSearch,
    btnHealClose,
    btnSwipeClose,
    btnSearchClose,
    btnHornClose,
    btnHealOpen,
    btnSwipeOpen,
    btnSearchOpen,
    btnHornOpen;
    public GameObject HornObject;
    GameManager gm;
    /// <summary>
    /// Cost labels for heal, swipe and search at indexes 0, 1 and 2; each one is hidden once its
    /// skill is bought.
    /// </summary>
    public GameObject[] SkillsCostTexts;
    void Awake()
    {
        // Cached before LoadPP so that every later currency and level check uses the GameManager
        // singleton.
        gm = GameManager.Instance;
        LoadPP();
    }
    /// <summary>
    /// Missing keys read as 0, so a fresh save starts every stat at level 0 and every skill locked.
    /// This method only switches skill buttons on, never off, while it sets the horn object either
    /// way.
    /// </summary>
    void LoadPP()
    {
        healthLvl = PlayerPrefs.GetInt("healthLvl");
        agilityLvl = PlayerPrefs.GetInt("agilityLvl");
        foodLvl = PlayerPrefs.GetInt("foodLvl");
        waterLvl = PlayerPrefs.GetInt("waterLvl");
        skillHeal = PlayerPrefs.GetInt("skillHeal");
        skillSwipe = PlayerPrefs.GetInt("skillSwipe");
        skillSearch = PlayerPrefs.GetInt("skillSearch");
        Horn = PlayerPrefs.GetInt("Horn");
        if (skillHeal == 1)
            btnHeal.SetActive(true);
        if (skillSwipe == 1)
            btnSwipe.SetActive(true);
        if (skillSearch == 1)
            btnSearch.SetActive(true);
        if (Horn == 1)
            HornObject.SetActive(true);
        else
            HornObject.SetActive(false);
        SkillsCostTextDisabler();
    }
    /// <summary>
    /// Writes the stat levels, skill flags and current xpCurrency, then flushes PlayerPrefs to
    /// disk; UpgradeButton relies on the new level being stored before it reads it back.
    /// </summary>
    public void SavePP()
    {
        PlayerPrefs.SetInt("healthLvl", healthLvl);
        PlayerPrefs.SetInt("agilityLvl", agilityLvl);
        PlayerPrefs.SetInt("foodLvl", foodLvl);
        PlayerPrefs.SetInt("waterLvl", waterLvl);
        // Damage scales by a tenth per "Skill_0_lvl" level and doubles when "Horn" is 1; e.g.
        // level 3 with horn gives 1.3 * 2 = 2.6.
        GetComponent<PlayerController>().dmg_multiplier = (1 + PlayerPrefs.GetInt("Skill_0_lvl") / SP_upgradeMenu.MAXUPGRADE) * (1 + Horn);
        PlayerPrefs.SetInt("skillHeal", skillHeal);
        PlayerPrefs.SetInt("skillSwipe", skillSwipe);
        PlayerPrefs.SetInt("skillSearch", skillSearch);
        PlayerPrefs.SetInt("Horn", Horn);
        PlayerPrefs.SetInt("xpCurrency", gm.playerInfo.xpCurrency);
        PlayerPrefs.Save();
    }

    void Update()
    {
        // The heal button shows as open only from player level 11, while buying it needs level 5.
        if (GetComponent<GameManager>().playerInfo.PLEVEL < 11)
        {
            btnHealOpen.SetActive(false);
            btnHealClose.SetActive(true);
        }
        else
        {
            btnHealOpen.SetActive(true);
            btnHealClose.SetActive(false);

        }



        // Bars fill in tenths, so level 10 is full.
        barHealthUpgrade.fillAmount = healthLvl / 10f;
        barWaterUpgrade.fillAmount = waterLvl / 10f;
        barAgilityUpgrade.fillAmount = agilityLvl / 10f;
        barFoodUpgrade.fillAmount = foodLvl / 10f;

        // Prices grow linearly with level; e.g. health at level 2 costs 250 + 300 = 550, and water
        // at level 2 costs 400.
        healthCount = 250 + 150 * healthLvl;
        waterCount = 200 + 100 * waterLvl;
        agilityCount = 200 + 100 * agilityLvl;
        foodCount = 200 + 100 * foodLvl;

        if (healthLvl < 10)
        {
            healthCountText.text = healthCount.ToString();

        }
        else
        {
            healthCountText.text = "bought";
        }
        if (waterLvl < 10)
        {
            waterCountText.text = waterCount.ToString();

        }
        else
        {
            waterCountText.text = "bought";
        }
        if (agilityLvl < 10)
        {
            agilityCountText.text = agilityCount.ToString();

        }
        else
        {
            agilityCountText.text = "bought";
        }
        if (foodLvl < 10)
        {
            foodCountText.text = foodCount.ToString();

        }
        else
        {
            foodCountText.text = "bought";
        }
    }
    void SkillsCostTextDisabler()
    {
        if (skillHeal == 1)
        {
            SkillsCostTexts[0].SetActive(false);
        }
        if (skillSwipe == 1)
        {
            SkillsCostTexts[1].SetActive(false);
        }
        if (skillSearch == 1)
        {
            SkillsCostTexts[2].SetActive(false);
        }
    }
    public void UpgradeButton(string varName)
    {
        // Each stat branch checks the cap of 10 and the price before spending, so a failed check
        // changes nothing.
        if (varName == "hp" && healthLvl < 10)
        {
            if (gm.playerInfo.xpCurrency >= healthCount)
            {
                gm.playerInfo.xpCurrency -= healthCount;
                healthLvl += 1;
                // Saving first matters because the maximum and the rescale below read the level
                // back from PlayerPrefs.
                SavePP();
                Debug.Log(PlayerPrefs.GetInt("healthLvl"));
                // Maximum health is 100 plus 100 per level.
                gm.GetComponent<PlayerController>().healthMax = 100 + Mathf.RoundToInt(100 * PlayerPrefs.GetInt("healthLvl"));
                // Keeps the current-to-maximum ratio by multiplying current by the new maximum
                // over the previous one; e.g. 50 health at new level 1 becomes 50 * 200 / 100 =
                // 100, and 100 at level 2 becomes 150.
                gm.GetComponent<PlayerController>().healthCurrent = gm.GetComponent<PlayerController>().healthCurrent * (100 + Mathf.RoundToInt(100 * PlayerPrefs.GetInt("healthLvl"))) / (100 + Mathf.RoundToInt(100 * (PlayerPrefs.GetInt("healthLvl") - 1)));
                //^health bonus^
                Debug.Log(gm.GetComponent<PlayerController>().healthCurrent);
                // Only successful stat purchases are counted here; the skill purchases below do
                // not call it.
                AdsControl.Instance.CountUpgrades();
            }
        }
        if (varName == "ag" && agilityLvl < 10)
        {
            if (gm.playerInfo.xpCurrency >= agilityCount)
            {
                gm.playerInfo.xpCurrency -= agilityCount;
                agilityLvl += 1;
                SavePP();
                // Energy uses the same maximum of 100 plus 100 per level and the same ratio
                // rescale as health.
                gm.GetComponent<PlayerController>().energyMax = 100 + Mathf.RoundToInt(100 * PlayerPrefs.GetInt("agilityLvl"));
                gm.GetComponent<PlayerController>().energyCurrent = gm.GetComponent<PlayerController>().energyCurrent * (100 + Mathf.RoundToInt(100 * PlayerPrefs.GetInt("agilityLvl"))) / (100 + Mathf.RoundToInt(100 * (PlayerPrefs.GetInt("agilityLvl") - 1)));
                AdsControl.Instance.CountUpgrades();
            }

        }
        if (varName == "fd" && foodLvl < 10)
        {
            if (gm.playerInfo.xpCurrency >= foodCount)
            {
                gm.playerInfo.xpCurrency -= foodCount;
                foodLvl += 1;
                SavePP();
                // Food follows the same maximum and rescale as health and energy.
                gm.GetComponent<PlayerController>().foodMax = 100 + Mathf.RoundToInt(100 * PlayerPrefs.GetInt("foodLvl"));
                gm.GetComponent<PlayerController>().foodCurrent = gm.GetComponent<PlayerController>().foodCurrent * (100 + Mathf.RoundToInt(100 * PlayerPrefs.GetInt("foodLvl"))) / (100 + Mathf.RoundToInt(100 * (PlayerPrefs.GetInt("foodLvl") - 1)));
                //^food bonus^
                AdsControl.Instance.CountUpgrades();
            }
        }
        //skillz
        if (varName == "s1" && gm.playerInfo.PLEVEL >= 5 && skillHeal == 0 && gm.playerInfo.xpCurrency >= 1000)
        {
            // Heal costs a fixed 1000 and needs player level 5. Swipe (7000) and search (3000)
            // follow the same rule, and the horn needs level 26 and 10000. A skill already owned
            // cannot be bought again.
            gm.playerInfo.xpCurrency -= 1000;
            skillHeal = 1;
            btnHeal.SetActive(true);
            SavePP();
        }
        if (varName == "s2" && gm.playerInfo.PLEVEL >= 5 && skillSwipe == 0 && gm.playerInfo.xpCurrency >= 7000)
        {
            gm.playerInfo.xpCurrency -= 7000;
            skillSwipe = 1;
            btnSwipe.SetActive(true);
            SavePP();
        }
        if (varName == "s3" && gm.playerInfo.PLEVEL >= 5 && skillSearch == 0 && gm.playerInfo.xpCurrency >= 3000)
        {
            gm.playerInfo.xpCurrency -= 3000;
            skillSearch = 1;
            btnSearch.SetActive(true);
            SavePP();
        }
        if (varName == "Horn" && gm.playerInfo.PLEVEL >= 26 && Horn == 0 && gm.playerInfo.xpCurrency >= 10000)
        {
            gm.playerInfo.xpCurrency -= 10000;
            Horn = 1;
            HornObject.SetActive(true);
            SavePP();
        }
        // Runs after every call, so a skill bought above also loses its price label.
        SkillsCostTextDisabler();

    }



}
