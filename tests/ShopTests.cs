/*
 * Exercises the upgrade shop, the skill-point panel and the skin shop by clicking, then reads
 * results from the show output, playerInfo currency and PlayerController fields. Open starts level
 * 1 with a chosen currency and player level, then opens a panel. Reload leaves to the menu and
 * starts again, so a value checked afterwards must have been saved. Stat returns a field by
 * reference for both writing and reading, and Effect reads the value that one skill-point upgrade
 * changes.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
    static bool Shows(string line)
    {
        // Compares whole trimmed lines, so a line matches exactly or with a " (" suffix such as
        // (locked), but not as the start of a longer name.
        return Do("show").Split('\n').Select(l => l.Trim()).Any(l => l == line || l.StartsWith(line + " ("));
    }

    static string[] ShopLines()
    {
        // Lines holding any of these words stand for the shop's visible state, compared before and
        // after a failed buy.
        string[] shop = { "Upgrade", "Price", "Cost", "Heal", "Swipe", "BackKick" };
        return Do("show").Split('\n').Where(l => shop.Any(l.Contains)).ToArray();
    }

    static void Reload()
    {
        Do("click Pause");
        Do("click Menu");
        StartLevel();
    }

    static void Open(string shop, int currency, int level = 1)
    {
        StartLevel();
        Gm.playerInfo.xpCurrency = currency;
        Gm.playerInfo.PLEVEL = level;
        Do("click " + shop);
    }

    /// <summary>
    /// A ref return, so Stat(key) = 90 writes the field itself. Any key other than hp or ag means
    /// food.
    /// </summary>
    static ref int Stat(string key)
    {
        if (key == "hp")
        {
            return ref Pc.healthCurrent;
        }
        if (key == "ag")
        {
            return ref Pc.energyCurrent;
        }
        return ref Pc.foodCurrent;
    }

    /// <summary>
    /// Health costs 250 then 400; agility and food cost 200 then 300. One level, a 0.10 bar, takes
    /// 90 to 180 or 181 a frame later, and after a reload the stat reads 200.
    /// </summary>
    [Theory]
    [InlineData("hp", "Health", 250, "400")]
    [InlineData("ag", "Agility", 200, "300")]
    [InlineData("fd", "Food", 200, "300")]
    public void UpgradeRaisesLevelScalesStatAndStaysAfterReload(string key, string name, int price, string next)
    {
        Open("ShopOpen", 1000);
        Stat(key) = 90;
        Do("click Buy" + name);
        Assert.Equal(1000 - price, Gm.playerInfo.xpCurrency);
        Assert.True(Shows("bar " + name + "Upgrade: 0.10"));
        Assert.True(Shows("text " + name + "Price: " + next));
        Do("wait 1");
        Assert.InRange(Stat(key), 180, 181);
        Reload();
        Do("click ShopOpen");
        Assert.True(Shows("bar " + name + "Upgrade: 0.10"));
        Assert.Equal(200, Stat(key));
    }

    /// <summary>
    /// Price by saved level: health is 250, 700 and 1600 at levels 0, 3 and 9, and agility is 200,
    /// 500 and 1100. At 10 both read bought, nothing is charged and the level stays at 10.
    /// </summary>
    [Theory]
    [InlineData(0, "250", "200", 250)]
    [InlineData(3, "700", "500", 700)]
    [InlineData(9, "1600", "1100", 1600)]
    [InlineData(10, "bought", "bought", 0)]
    public void PriceRisesWithLevelUpToTen(int level, string health, string agility, int charged)
    {
        PlayerPrefs.SetInt("healthLvl", level);
        PlayerPrefs.SetInt("agilityLvl", level);
        Open("ShopOpen", 5000);
        Assert.True(Shows("text HealthPrice: " + health));
        Assert.True(Shows("text AgilityPrice: " + agility));
        Do("click BuyHealth");
        Assert.Equal(5000 - charged, Gm.playerInfo.xpCurrency);
        Assert.Equal(Math.Min(level + 1, 10), PlayerPrefs.GetInt("healthLvl"));
    }

    [Theory]
    [InlineData("BuyHealth")]
    [InlineData("BuyAgility")]
    [InlineData("BuyFood")]
    [InlineData("BuyHeal")]
    [InlineData("BuySwipe")]
    [InlineData("BuySearch")]
    [InlineData("BuyHorn")]
    public void WithoutMoneyNothingIsBought(string button)
    {
        // 199 is below every tested price, and level 30 clears the level gates, so only money
        // blocks each buy. Currency and all shop lines stay the same.
        Open("ShopOpen", 199, 30);
        string[] before = ShopLines();
        Do("click " + button);
        Assert.Equal(199, Gm.playerInfo.xpCurrency);
        Assert.Equal(before, ShopLines());
    }

    /// <summary>
    /// From level 5, Heal, Swipe and BuySearch cost 1000, 7000 and 3000, and each shows its HUD
    /// button (BackKick for BuySearch). At level 4 nothing is charged and no button appears.
    /// </summary>
    [Theory]
    [InlineData(5, "BuyHeal", "Heal", 1000)]
    [InlineData(5, "BuySwipe", "Swipe", 7000)]
    [InlineData(5, "BuySearch", "BackKick", 3000)]
    [InlineData(4, "BuyHeal", "Heal", 0)]
    public void SkillsSellFromLevelFiveAndShowTheirButton(int level, string buy, string hud, int price)
    {
        Open("ShopOpen", 10000, level);
        Do("click " + buy);
        Assert.Equal(10000 - price, Gm.playerInfo.xpCurrency);
        Assert.Equal(price > 0, Shows("button " + hud));
    }

    /// <summary>
    /// Horn needs level 26. Once bought, it shows the horn and sets dmg_multiplier to 2 at once and
    /// after a reload; at level 25 neither changes.
    /// </summary>
    [Theory]
    [InlineData(25, false, 1f)]
    [InlineData(26, true, 2f)]
    public void HornFromLevel26DoublesDamageAtOnceAndAfterReload(int level, bool bought, float damage)
    {
        Open("ShopOpen", 10000, level);
        Do("click BuyHorn");
        UpgradeManager um = Gm.GetComponent<UpgradeManager>();
        Assert.Equal(bought, um.HornObject.activeSelf);
        Assert.Equal(damage, Pc.dmg_multiplier);
        Reload();
        Assert.Equal(bought, Gm.GetComponent<UpgradeManager>().HornObject.activeSelf);
        Assert.Equal(damage, Pc.dmg_multiplier);
    }

    static float Effect(int index)
    {
        switch (index)
        {
            case 0: return Pc.dmg_multiplier;
            case 1: return Pc.runSpeed_multiplier;
            case 2:
                // Dash is read by clicking Sprint and taking the cooldown's start timer.
                Do("click Sprint");
                return GameObject.Find("SprintCooldown").GetComponent<btnCd>().startTimer;
            default: return Gm.playerInfo.allyAmount;
        }
    }

    /// <summary>
    /// One point raises one skill to a 0.10 bar and locks all four buttons. Damage and speed become
    /// 1.1, the dash cooldown 9, and herd adds one ally point, each holding after a reload.
    /// </summary>
    [Theory]
    [InlineData(0, "UpgradeDamage", "DamageLevel", 1.1f)]
    [InlineData(1, "UpgradeSpeed", "SpeedLevel", 1.1f)]
    [InlineData(2, "UpgradeDash", "DashLevel", 9f)]
    [InlineData(3, "UpgradeHerd", "HerdLevelBar", 1f)]
    public void SkillPointUpgradesOneSkillThenLocks(int index, string button, string bar, float effect)
    {
        PlayerPrefs.SetInt("AvailableSkillPoints", 1);
        Open("SkillPointsOpen", 0);
        Do("click " + button);
        Assert.True(Shows("bar " + bar + ": 0.10"));
        Assert.True(Shows("text AvailableSP: Available Skill Points (SP): 0"));
        Assert.True(new[] { "Damage", "Speed", "Dash", "Herd" }.All(s => Shows("button Upgrade" + s + " (locked)")));
        Assert.Equal(effect, Effect(index), 3);
        Reload();
        Assert.Equal(effect, Effect(index), 3);
    }

    /// <summary>
    /// 200 buys 100 XP, a 0.20 bar at level 1. With 199 nothing happens.
    /// </summary>
    [Theory]
    [InlineData(200, 0, "0.20")]
    [InlineData(199, 199, "0.00")]
    public void BuyXpGivesHundredXpForTwoHundred(int currency, int left, string xpBar)
    {
        Open("SkillPointsOpen", currency);
        Do("click BuyXP");
        Assert.Equal(left, Gm.playerInfo.xpCurrency);
        Assert.True(Shows("bar XPBar: " + xpBar));
    }

    [Fact]
    public void SkinIsBoughtOnceThenPutOnForFree()
    {
        // 2000 pays for Pinto at 1500 and Bay for the rest, leaving 0. The owned Pinto is free to
        // put on again, and after a reload its price line is gone while Zebra still shows 3000.
        Open("SkinShopOpen", 2000);
        Do("click SkinPinto");
        Do("click SkinBay");
        Assert.Equal("SkinBay", Pc.horseView.mainTexture.name);
        Assert.True(Shows("text ShopCurrency: 0"));
        Do("click SkinPinto");
        Assert.Equal("SkinPinto", Pc.horseView.mainTexture.name);
        Reload();
        Do("click SkinShopOpen");
        Assert.False(Shows("text SkinPintoPrice: 1500"));
        Assert.True(Shows("text SkinZebraPrice: 3000"));
        Do("click SkinPinto");
        Assert.Equal("SkinPinto", Pc.horseView.mainTexture.name);
        Assert.Equal(0, Gm.playerInfo.xpCurrency);
    }

    [Fact]
    public void ColourIsBoughtOnceSavedAndResetToTheHorses()
    {
        // Only the first BuyColor charges: 300 of 1000. ResetColor returns the preview to the
        // saved red rather than the green picked afterwards, and red is still on the horse after a
        // reload.
        Open("SkinShopOpen", 1000);
        Do("color 1 0 0");
        Do("click BuyColor");
        Do("click BuyColor");
        Assert.True(Shows("text ShopCurrency: 700"));
        Do("color 0 1 0");
        Do("click ResetColor");
        Assert.True(Shows("image ColorPreview: red"));
        Reload();
        Assert.Equal(Color.red, Pc.horseView.color);
    }

    [Theory]
    [InlineData("click LevelList", "click Level1", false)]
    [InlineData("click Survival", "wait 1", true)]
    public void SurvivalOnlyObjectHidesInLevels(string first, string second, bool shown)
    {
        // The SurvivalOnly text shows in the skin shop only in survival mode.
        Do(first);
        Do(second);
        Do("click TutorialDone");
        Do("click SkinShopOpen");
        Assert.Equal(shown, Shows("text SurvivalOnly: survival"));
    }

    [Fact]
    public void LongPlayThroughTheShopsLogsNoException()
    {
        // Twenty points and 100000 at level 30 let every click act. Twelve rounds of all clicks
        // must spend some money and log no exception.
        PlayerPrefs.SetInt("AvailableSkillPoints", 20);
        Open("ShopOpen", 100000, 30);
        string[] clicks =
        {
            "ShopOpen", "BuyHealth", "BuyAgility", "BuyFood", "BuyHeal", "BuySwipe", "BuySearch", "BuyHorn",
            "ShopClose", "SkillPointsOpen", "UpgradeDamage", "UpgradeSpeed", "UpgradeDash", "UpgradeHerd", "BuyXP",
            "LvlUP", "SkillPointsClose", "Heal", "Swipe", "BackKick", "SkinShopOpen", "SkinBay", "SkinZebra",
            "BuyColor", "ResetColor", "SkinShopClose",
        };
        for (int round = 0; round < 12; round++)
        {
            Do("joy " + (round % 3 - 1) + " " + (round % 2));
            foreach (string c in clicks)
            {
                Do("click " + c);
                Do("wait 10");
            }
            Do("color " + (round % 2) + " 0.5 0");
        }
        Assert.True(Gm.playerInfo.xpCurrency < 100000);
        Assert.DoesNotContain("Exception", Log);
    }
}
