using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script handles the skill upgrade menu in the game.
/// It allows the player to upgrade different skills using skill points, and
/// updates the UI and game logic accordingly.
/// </summary>
public class SP_upgradeMenu : MonoBehaviour
{
    // ======== CONSTANTS ========

    public const float MAXUPGRADE = 10f;
    
    // ======== REFERENCES ========
    
    private PlayerController playerController;
    private GameManager gameManager;
    
    // ======== UI ELEMENTS ========
    
    public Text Text_AvailableSkillPoints;
    public Text Text_SpNeedDamage;
    public Text Text_SpNeedSpeed;
    public Text Text_SpNeedDash;
    public Text Text_SpNeedHerd;
    public Text HerdMaxAmount;

    public Button Button_UpgradeDamage;
    public Button Button_UpgradeSpeed;
    public Button Button_UpgradeDash;
    public Button Button_UpgradeHerd;
    
    public Image Bar_Damage;
    public Image Bar_Speed;
    public Image Bar_Dash;
    public Image Bar_Herd;
    
    // ======== SKILL DATA ========
    
    /// <summary>
    /// Available skill points that can be spent on upgrades
    /// </summary>
    private int AvailableSP;
    
    /// <summary>
    /// Current level of damage upgrade (0-MAXUPGRADE)
    /// </summary>
    private int UpgradeLevel_Damage;
    
    /// <summary>
    /// Current level of speed upgrade (0-MAXUPGRADE)
    /// </summary>
    private int UpgradeLevel_Speed;
    
    /// <summary>
    /// Current level of dash cooldown reduction upgrade (0-MAXUPGRADE)
    /// </summary>
    private int UpgradeLevel_Dash;
    
    /// <summary>
    /// Current level of herd (ally) size upgrade (0-MAXUPGRADE)
    /// </summary>
    private int UpgradeLevel_Herd;
    
    void Start()
    {
        UpdateWindow();
    }

    void Update()
    {
        // UpdateWindow runs every frame, so it reads PlayerPrefs and calls SavePlayerData every
        // frame, whether or not anything changed.
        UpdateWindow();
        UpdateStatsInOtherScripts();
    }

    /// <summary>
    /// Awake runs before Start, so both references are looked up here before the first UpdateWindow
    /// call; that call dereferences gameManager and fails if no GameManager is in the scene.
    /// </summary>
    void Awake()
    {
        playerController = FindObjectOfType<PlayerController>();
        gameManager = FindObjectOfType<GameManager>();
        
        UpdateWindow();
        UpdateStatsInOtherScripts();
    }

	/// <summary>
	/// Adds one skill point.
	/// </summary>
	public void LvlUP()
	{
		// A missing key reads as 0, so the first level-up stores 1.
		PlayerPrefs.SetInt("AvailableSkillPoints", PlayerPrefs.GetInt("AvailableSkillPoints") + 1);
    }

    /// <summary>
    /// Updates the skill upgrade menu UI and button availability based on current skill points and upgrade levels.
    /// </summary>
    private void UpdateWindow()
    {
        // Refresh skill level data from player preferences
        AvailableSP = PlayerPrefs.GetInt("AvailableSkillPoints");
        // Skill keys are numbered by the index that BTN_UpgradeSkill receives: 0 damage, 1 speed,
        // 2 dash, 3 herd.
        UpgradeLevel_Damage = PlayerPrefs.GetInt("Skill_0_lvl");
        UpgradeLevel_Speed = PlayerPrefs.GetInt("Skill_1_lvl");
        UpgradeLevel_Dash = PlayerPrefs.GetInt("Skill_2_lvl");
        UpgradeLevel_Herd = PlayerPrefs.GetInt("Skill_3_lvl");

        // Update UI text fields to reflect current skill points and required points per upgrade
        Text_AvailableSkillPoints.text = "Available Skill Points (SP): " + AvailableSP;
        // Every upgrade costs exactly 1 SP, matching the single point deducted in
        // BTN_UpgradeSkill.
        Text_SpNeedDamage.text = 1 + " SP";
        Text_SpNeedSpeed.text = 1 + " SP";
        Text_SpNeedDash.text = 1 + " SP";
        Text_SpNeedHerd.text = 1 + " SP";
        HerdMaxAmount.text = UpgradeLevel_Herd.ToString();

        // Update progress bars with current upgrade level ratios
        Bar_Damage.fillAmount = UpgradeLevel_Damage / MAXUPGRADE;
        Bar_Speed.fillAmount = UpgradeLevel_Speed / MAXUPGRADE;
        Bar_Dash.fillAmount = UpgradeLevel_Dash / MAXUPGRADE;
        Bar_Herd.fillAmount = UpgradeLevel_Herd / MAXUPGRADE;

        // Enable or disable upgrade buttons based on available skill points and upgrade caps
        if (AvailableSP > 0 && UpgradeLevel_Damage < MAXUPGRADE)
            Button_UpgradeDamage.interactable = true;
        else
            Button_UpgradeDamage.interactable = false;

        // Comparing the int level with the float cap treats level 10 as full, so the button turns
        // off at 10.
        if (AvailableSP > 0 && UpgradeLevel_Speed < MAXUPGRADE)
            Button_UpgradeSpeed.interactable = true;
        else
            Button_UpgradeSpeed.interactable = false;

        if (AvailableSP > 0 && UpgradeLevel_Dash < MAXUPGRADE)
            Button_UpgradeDash.interactable = true;
        else
            Button_UpgradeDash.interactable = false;

        if (AvailableSP > 0 && UpgradeLevel_Herd < MAXUPGRADE)
            Button_UpgradeHerd.interactable = true;
        else
            Button_UpgradeHerd.interactable = false;

        // Ensure all player data changes are saved
        gameManager.SavePlayerData();
    }

    /// <summary>
    /// Updates dependent scripts with the player's current skill upgrade levels.
    /// </summary>
    private void UpdateStatsInOtherScripts()
    {
        // Update player damage multiplier (Damage bonus from upgrade + Horn item if any)
        playerController.dmg_multiplier =
            (1f + PlayerPrefs.GetInt("Skill_0_lvl") / MAXUPGRADE) *
            (1 + PlayerPrefs.GetInt("Horn", 0));

        // Update player movement speed multiplier
        playerController.runSpeed_multiplier = 1f + PlayerPrefs.GetInt("Skill_1_lvl") / MAXUPGRADE;

        // Update cooldown-related abilities (e.g., dash/charge) cooldown reduction
        btnCd[] allButtonsCd = FindObjectsOfType<btnCd>();
        foreach (btnCd button in allButtonsCd)
        {
            // Each dash level cuts cooldown by a tenth; level 10 gives a multiplier of 1 - 10/10 =
            // 0, which means no cooldown.
            button.CD_multiplier = 1f - PlayerPrefs.GetInt("Skill_2_lvl") / MAXUPGRADE;
        }
    }

    /// <summary>
    /// Handles upgrading a skill by consuming 1 skill point.
    /// </summary>
    /// <param name="index">Index of the skill to upgrade (0=damage, 1=speed, 2=dash, 3=herd)</param>
    public void BTN_UpgradeSkill(int index)
    {
        // Build the key for the specific skill level (e.g. "Skill_0_lvl")
        string skillLvlKey = $"Skill_{index}_lvl";

        // Increment the skill level by 1
        PlayerPrefs.SetInt(skillLvlKey, PlayerPrefs.GetInt(skillLvlKey) + 1);

        // Deduct 1 skill point from available points
        PlayerPrefs.SetInt("AvailableSkillPoints", PlayerPrefs.GetInt("AvailableSkillPoints") - 1);

        // Refresh UI and stats in other scripts
        UpdateWindow();
        // Level and points are already written back at this point, so UI and stats pick up the new
        // values.
        UpdateStatsInOtherScripts();

        // If herd skill upgraded, increase ally count
        if (index == 3)
            gameManager.playerInfo.allyAmount++;

        // Log skill upgrades to analytics
        FindObjectOfType<LANRIDORFlurry>().pSetEventKeyVal("Player upgraded skill", index.ToString());

        // Count the upgrade
        AdsControl.Instance.CountUpgrades();
    }


    /// <summary>
    /// Allows player to buy experience with currency if they have enough.
    /// </summary>
    public void BTN_BuyExp()
    {
        // Only 200 or more currency buys 100 XP; with less, nothing is charged, but the UI refresh
        // and the analytics event still run.
        if (gameManager.playerInfo.xpCurrency >= 200)
        {
            // Add 100 XP to player
            playerController.SetXP(playerController.GetXP() + 100);

            // Deduct 200 currency for the purchase
            gameManager.playerInfo.xpCurrency -= 200;

            // Update player stats in the game immediately
            playerController.UpdateStatsNow();
        }

        // Refresh UI after purchase attempt
        UpdateWindow();

        // Log this purchase for analytics purposes
        FindObjectOfType<LANRIDORFlurry>().pSetEventStr("Buy Exp for money");
    }
}
