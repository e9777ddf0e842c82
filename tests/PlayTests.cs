/*
 * Plays level 1 of the game scene through the shell and checks the horse, the HUD bars and the
 * GameManager state after counted frame waits. Most tests call StartLevel, then set fields on
 * PlayerController or playerInfo directly and wait one frame so the game reacts before the screen
 * is read. Bars print two decimals, so expected fractions such as 0.90 are matched as text. Some
 * cases reseed Random or save PlayerPrefs first to pick an outcome or to have a skill already
 * owned.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The game scene's core: tutorial, moving, skills, hunger, levels, death and debug keys.</summary>
public class PlayTests : GameTest
{
    /// <summary>
    /// The horse model's world position, read fresh on each access.
    /// </summary>
    static Vector3 Pos { get { return Pc.player.transform.position; } }

    [Fact]
    public void FirstGameShowsTutorialPausedAndTheNextSkipsIt()
    {
        // With the tutor key cleared by the base, level 1 opens on the tutorial with the game
        // paused. TutorialDone saves tutor as 1, so the second visit plays at once.
        Do("click LevelList");
        Do("click Level1");
        Assert.Contains("button TutorialDone", Do("show"));
        Assert.Equal(GameManager.GameState.Pause, Gm.gameState);
        Do("click TutorialDone");
        Assert.Equal(1, PlayerPrefs.GetInt("tutor"));
        Assert.Equal(GameManager.GameState.Play, Gm.gameState);
        Do("click Pause");
        Do("click Menu");
        Do("click LevelList");
        Do("click Level1");
        Assert.DoesNotContain("TutorialDone", Do("show"));
        Assert.Equal(GameManager.GameState.Play, Gm.gameState);
    }

    [Theory]
    [InlineData(false, "0")]
    [InlineData(true, "100000")]
    public void TutorialPaysTheBonusOnlyWhenItsComponentIsEnabled(bool enabled, string currency)
    {
        Do("click LevelList");
        Do("click Level1");
        // The bonus component is switched after the level loads and before the tutorial closes.
        // Only when it is enabled does closing the tutorial add 100000. The trailing newline stops
        // "0" from matching the start of a longer number.
        Gm.GetComponent<IfYouBuyItIGiveYouMoney>().enabled = enabled;
        Do("click TutorialDone");
        Assert.Contains("text Currency: " + currency + "\n", Do("show"));
    }

    [Fact]
    public void JoystickWalksTurnsBacksAndRestRestoresEnergy()
    {
        StartLevel();
        // The joy command sets the stick; 0 1 walks along +z. After 250 frames the horse is past z
        // 10 with no drift in x, has earned a little XP and has spent some energy.
        Do("joy 0 1");
        Do("wait 250");
        Assert.True(Pos.z > 10 && Mathf.Abs(Pos.x) < 0.01f);
        string screen = Do("show");
        Assert.Contains("bar XPBar: 0.01", screen);
        Assert.True(Pc.energyCurrent < Pc.energyMax);
        // A stick to the right turns the heading toward +x within 30 frames.
        Do("joy 1 0");
        Do("wait 30");
        Vector3 heading = Pc.player.transform.forward;
        Assert.True(heading.x > 0.9f);
        Vector3 from = Pos;
        // A backward stick moves the horse more than one unit against the heading saved before.
        Do("joy 0 -1");
        Do("wait 50");
        Assert.True(Vector3.Dot(Pos - from, heading) < -1);
        // Resting for 100 frames refills energy to full.
        Do("joy 0 0");
        Do("wait 100");
        Assert.Contains("bar EnergyBar: 1.00", Do("show"));
    }

    [Fact]
    public void SprintCostsTenEnergyDoublesSpeedForFiveSecondsAndCoolsDown()
    {
        StartLevel();
        // From full, Sprint takes 10 energy, shown as a 0.90 bar, and locks its button.
        Assert.Contains("clicked", Do("click Sprint"));
        string screen = Do("show");
        Assert.Contains("bar EnergyBar: 0.90", screen);
        Assert.Contains("button Sprint (locked)", screen);
        Do("joy 0 1");
        Vector3 from = Pos;
        Do("wait 50");
        // Distance covered in 50 sprinting frames, compared later with 50 normal frames.
        float sprinting = Pos.z - from.z;
        Assert.Contains("camera field of view 80", Do("show"));
        // speedFocus is still 2 at 240 frames after the click and back to 1 at 255, which brackets
        // the boost.
        Do("wait 190");
        Assert.Equal(2f, Pc.speedFocus);
        Do("wait 15");
        Assert.Equal(1f, Pc.speedFocus);
        from = Pos;
        Do("wait 50");
        // Sprinting must cover more than 1.8 times the normal distance, a margin just under
        // double.
        Assert.True(sprinting > 1.8f * (Pos.z - from.z));
        // Counted from the click, the button is still locked at 495 frames and free again at 510.
        Do("wait 190");
        Assert.Contains("button Sprint (locked)", Do("show"));
        Do("wait 15");
        Assert.Contains("button Sprint\n", Do("show"));
    }

    [Fact]
    public void JumpRisesAndLandsAndCannotJumpAgainInTheAir()
    {
        StartLevel();
        Do("click Jump");
        Do("wait 10");
        Assert.True(Pos.y > 0.3f);
        // The second Jump is pressed in the air. Tracking the highest y over the next 100 frames
        // shows it adds no lift past 2, and the horse lands at exactly 0.
        Do("click Jump");
        float top = 0;
        for (int i = 0; i < 100; i++)
        {
            Do("wait 1");
            top = System.Math.Max(top, Pos.y);
        }
        Assert.True(top < 2f);
        Assert.Equal(0f, Pos.y);
        // Back on the ground, a jump lifts the horse again.
        Do("click Jump");
        Do("wait 10");
        Assert.True(Pos.y > 0.3f);
    }

    /// <summary>
    /// Cases: 80 energy and 30 health heals to 80, half of the 100 maximum added. 100 energy and 70
    /// health stops at a full bar. 50 energy is under 80, so health stays at 30.
    /// </summary>
    [Theory]
    [InlineData(80, 30, "0.80")]
    [InlineData(100, 70, "1.00")]
    [InlineData(50, 30, "0.30")]
    public void HealNeedsEightyEnergyAndGivesHalfTheHealthUpToTheMaximum(int energy, int health, string bar)
    {
        PlayerPrefs.SetInt("skillHeal", 1);
        StartLevel();
        Pc.energyCurrent = energy;
        Pc.healthCurrent = health;
        // One frame lets the set values take hold before the click.
        Do("wait 1");
        Do("click Heal");
        Assert.Contains("bar HealthBar: " + bar, Do("show"));
    }

    [Fact]
    public void FoodFallsByTwoEveryFourSecondsAndStarvingHurts()
    {
        StartLevel();
        // 205 frames hold one four-second tick of 200 frames but not two, so food is 98.
        Do("wait 205");
        Assert.Equal(98, Pc.foodCurrent);
        // From 2, the next tick empties food. Starving then costs one health, shown as 0.99, and
        // lights the warning image.
        Pc.foodCurrent = 2;
        Do("wait 200");
        string screen = Do("show");
        Assert.Contains("bar FoodBar: 0.00", screen);
        Assert.Contains("bar HealthBar: 0.99", screen);
        Assert.Matches("image FoodWarning: RGBA", screen);
    }

    [Fact]
    public void LevelUpOpensTheNewLevelWindowAndGivesASkillPoint()
    {
        StartLevel();
        // 501 is one past 250 × 2, so one frame later level 2 is reached: the window opens paused
        // and one skill point is saved.
        Gm.playerInfo.XP = 501;
        Do("wait 1");
        string screen = Do("show");
        Assert.Contains("button NewLevelClose", screen);
        Assert.Contains("text Level: 2", screen);
        Assert.Equal(1, PlayerPrefs.GetInt("AvailableSkillPoints"));
        Assert.Equal(GameManager.GameState.Pause, Gm.gameState);
        Do("click NewLevelClose");
        // Reaching level 2 brings no grown-up text, so closing the window goes straight back to
        // play.
        Assert.DoesNotContain("GrownUpClose", Do("show"));
        Assert.Equal(GameManager.GameState.Play, Gm.gameState);
    }

    /// <summary>
    /// Cases: level 1 needs more than 500, so 500 stays at 1 and 501 rises. Level 2 needs more than
    /// 750. Reaching 3 or 6 gives a foal point; reaching 4 does not.
    /// </summary>
    [Theory]
    [InlineData(1, 500, 1, 0)]
    [InlineData(1, 501, 2, 0)]
    [InlineData(2, 751, 3, 1)]
    [InlineData(3, 1000, 3, 0)]
    [InlineData(3, 1001, 4, 0)]
    [InlineData(5, 1501, 6, 1)]
    public void LevelNeedsXpPast250TimesNextLevelAndEveryThirdGivesAFoalPoint(int level, int xp, int reached, int foals)
    {
        StartLevel();
        Gm.playerInfo.PLEVEL = level;
        Gm.playerInfo.XP = xp;
        Do("wait 1");
        Assert.Equal(reached, Gm.playerInfo.PLEVEL);
        Assert.Equal(foals, Gm.playerInfo.childAmount);
    }

    [Theory]
    [InlineData(0, "You are a <color=#ff0000ff> newborn foal!</color>")]
    [InlineData(3, "You grew up!")]
    [InlineData(4, null)]
    [InlineData(6, "You grew up!")]
    [InlineData(10, "You grew up!")]
    [InlineData(12, "You died!")]
    public void ClosingTheNewLevelWindowShowsGrownUpOnLevels1_4_7_11_13(int from, string text)
    {
        StartLevel();
        Gm.playerInfo.PLEVEL = from;
        // 251 + 250n is one past 250(n+1), so each case reaches level n+1. The text shown after
        // closing depends on that level, and reaching 5 shows none.
        Gm.playerInfo.XP = 251 + from * 250;
        Do("wait 1");
        Do("click NewLevelClose");
        string screen = Do("show");
        if (text == null) Assert.DoesNotContain("GrownUpClose", screen);
        else Assert.Contains("text GrewUpText: " + text + "\n", screen);
    }

    [Fact]
    public void ZeroHealthShowsTheLoseScreenAndStopsPlay()
    {
        StartLevel();
        Pc.healthCurrent = 0;
        Do("wait 1");
        string screen = Do("show");
        Assert.Contains("button PlayAgain", screen);
        Assert.DoesNotContain("button Attack", screen);
        Assert.Equal(GameManager.GameState.Lose, Gm.gameState);
        // After death the stick no longer moves the horse, which stays at the origin.
        Do("joy 0 1");
        Do("wait 50");
        Assert.Equal(Vector3.zero, Pos);
    }

    [Fact]
    public void PlayResumedAfterDeathRespawnsTheHorseStillAnimated()
    {
        // Pause and resume come before the tutorial closes, and death comes before the tutorial is
        // dismissed. The check is that the adult model is still animating 300 frames later.
        Do("click LevelList");
        Do("click Level1");
        Do("click Pause");
        Do("click Resume");
        Pc.healthCurrent = 0;
        Do("wait 1");
        Do("click TutorialDone");
        Do("wait 300");
        Assert.Contains("AdultModel plays Horse_Armature", Do("show"));
    }

    /// <summary>
    /// Cases: PlayAgain and WatchAd keep currency and XP, and WatchAd adds one interstitial.
    /// Restart clears both, Reborn keeps currency only, and these two bring the tutorial back.
    /// </summary>
    [Theory]
    [InlineData("PlayAgain", false, 300, 100, 1)]
    [InlineData("WatchAd", false, 300, 100, 2)]
    [InlineData("Restart", true, 0, 0, 1)]
    [InlineData("Reborn", true, 300, 0, 1)]
    public void LoseScreenButtonsRestartKeepingWhatTheyShould(string button, bool tutorial, int currency, int xp, int ads)
    {
        StartLevel();
        Gm.playerInfo.xpCurrency = 300;
        Gm.playerInfo.XP = 100;
        Pc.healthCurrent = 0;
        Do("wait 1");
        Do("click " + button);
        Assert.Equal(tutorial, Do("show").Contains("button TutorialDone"));
        Assert.Equal(currency, Gm.playerInfo.xpCurrency);
        Assert.Equal(xp, Gm.playerInfo.XP);
        // Counts every interstitial line in the whole log, including any from earlier in the test.
        Assert.Equal(ads, Regex.Matches(Log, "interstitial shown").Count);
    }

    [Theory]
    [InlineData(7, true)]
    [InlineData(8, false)]
    public void KeyBKillsAHerdHorseNineTimesInTen(int seed, bool dies)
    {
        StartLevel();
        // Reseeding after the level starts fixes the roll. With seed 7, key B kills Mother and
        // shows the death text; with seed 8 Mother stays.
        UnityEngine.Random.InitState(seed);
        Do("key B");
        Do("wait 1");
        string screen = Do("show");
        Assert.Equal(dies, screen.Contains("text AllyDeathText"));
        Assert.Equal(dies, !screen.Contains("Mother [ally]"));
    }

    [Fact]
    public void KeyZWipesTheSaves()
    {
        StartLevel();
        // Key Z deletes saved keys, so tutor is gone and the next start of level 1 shows the
        // tutorial again.
        Do("key Z");
        Do("wait 1");
        Assert.False(PlayerPrefs.HasKey("tutor"));
        Do("click Pause");
        Do("click Menu");
        Do("click LevelList");
        Do("click Level1");
        Assert.Contains("button TutorialDone", Do("show"));
    }

    [Fact]
    public void ALongScriptedPlayLogsNoException()
    {
        StartLevel();
        // Seventy rounds cycle seven stick settings and five actions, with waits of 30, 50, 70 or
        // 90 frames, about 4200 frames in all. The total must pass 4000 with no exception logged.
        int start = Time.frameCount;
        string[] joys = { "0 1", "1 0.5", "0 0.5", "-1 0", "0 -1", "0.5 0.9", "0 0" };
        string[] acts = { "click Sprint", "click Jump", "click Pause", "click Resume", "click Attack" };
        for (int i = 0; i < 70; i++)
        {
            Do("joy " + joys[i % joys.Length]);
            Do("wait " + (30 + i % 4 * 20));
            Do(acts[i % acts.Length]);
        }
        Assert.True(Time.frameCount - start > 4000);
        Assert.DoesNotContain("Exception", Log);
    }
}
