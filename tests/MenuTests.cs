/*
 * Drives the menu scene through the text shell and checks three things: the screen lines that show
 * returns, the saved PlayerPrefs keys, and the error-stream log that the GameTest base collects.
 * Some tests need a value saved before the menu builds. They write it and call Shell.Start again,
 * because the base constructor has already started the game from cleared saves. The checks cover
 * which levels are locked, which scene each button leads to, pausing and leaving a level, the web
 * buttons, decor animation, and the payout and unlock after a win.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using uCPf;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void FreshMenuOpensOnModesWithOnlyLevelOneOpen()
    {
        // A fresh start opens on the mode buttons. On the level list, level 1 has no Locked label
        // while levels 2 and 10 each carry one.
        Assert.Contains("button Survival", Do("show"));
        Do("click LevelList");
        string screen = Do("show");
        Assert.DoesNotContain("Locked1:", screen);
        Assert.Contains("text Locked2: locked", screen);
        Assert.Contains("text Locked10: locked", screen);
    }

    [Fact]
    public void SavedLevelListFlagOpensTheLevelListOnce()
    {
        // The lvls flag makes the menu open straight on the level list. By the time the screen is
        // shown the flag has been written back as 0, so the next start returns to the modes
        // screen.
        PlayerPrefs.SetInt("lvls", 1);
        Shell.Start();
        string screen = Do("show");
        Assert.Contains("button Level1", screen);
        Assert.DoesNotContain("button Survival", screen);
        Assert.Equal(0, PlayerPrefs.GetInt("lvls", -1));
    }

    [Fact]
    public void LevelOneStartsTheGameAndLogsIt()
    {
        Do("click LevelList");
        Do("click Level1");
        Assert.StartsWith("scene game", Do("show"));
        Assert.Equal(1, PlayerPrefs.GetInt("LevelCurrent"));
        // Level play is mode 0. The -1 default makes this fail if the key was never written.
        Assert.Equal(0, PlayerPrefs.GetInt("GAMEMODE", -1));
        Assert.Contains("Analytics: Start Level1", Log);
    }

    [Theory]
    [InlineData(1, 3, false)]
    [InlineData(3, 3, true)]
    [InlineData(3, 4, false)]
    [InlineData(10, 10, true)]
    public void OnlyLevelsUpToMaxOpenLevelStart(int maxOpen, int level, bool starts)
    {
        // Cases: with a maximum of 3, level 3 starts and level 4 stays locked, so its click leaves
        // the menu scene up and logs no start. Level 10 opens when the maximum is 10.
        PlayerPrefs.SetInt("MaxOpenLevel", maxOpen);
        Shell.Start();
        Do("click LevelList");
        // A locked level shows a LockedN: label, so its absence means the level is open.
        Assert.Equal(starts, !Do("show").Contains("Locked" + level + ":"));
        Do("click Level" + level);
        Assert.StartsWith(starts ? "scene game" : "scene menu", Do("show"));
        Assert.Equal(starts, Log.Contains("Start Level" + level));
    }

    [Fact]
    public void SurvivalStartsTheGameInModeOne()
    {
        Do("click Survival");
        Assert.StartsWith("scene game", Do("show"));
        Assert.Equal(1, PlayerPrefs.GetInt("GAMEMODE"));
        Assert.Contains("SURVIVAL MODE ACTIVATED", Log);
    }

    [Theory]
    [InlineData(false, "WebPage")]
    [InlineData(false, "OpenBrowser")]
    [InlineData(true, "WebPage")]
    public void WebButtonsOpenTheGamePage(bool paused, string button)
    {
        if (paused)
        {
            StartLevel();
            Do("click Pause");
        }
        // The URL goes to standard output, not the error log. Output is captured here and restored
        // in finally so that a failed assertion cannot leave it redirected.
        TextWriter stdout = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Assert.Equal("clicked " + button, Do("click " + button));
        }
        finally
        {
            Console.SetOut(stdout);
        }
        Assert.Contains("Opening URL: " + MenuScene.GameUrl, output.ToString());
    }

    [Fact]
    public void DecorMovesAfterSomeFrames()
    {
        GradationUI background = UnityEngine.Object.FindObjectOfType<GradationUI>();
        // The cloned array is a snapshot, so the later comparison is against the live colours and
        // not against itself.
        Color[] before = (Color[])background.colors.Clone();
        Do("wait 100");
        string screen = Do("show");
        Assert.False(before.SequenceEqual(background.colors));
        // The icon's rotation after 100 frames is matched exactly, so this depends on the frame
        // count and the turn rate.
        Assert.Contains("image Icon: RGBA(1.00, 1.00, 1.00, 1.00) turned (0.00, 0.00, 20.20)", screen);
        // The last word of the one Horse plays line is the clip name. Single throws if that line
        // is missing or repeated.
        string clip = screen.Split('\n').Single(l => l.Contains("Horse plays")).Split(' ').Last();
        Assert.Contains(clip, new[] { "idle0", "brrrr", "kopito", "idle" });
    }

    [Fact]
    public void PauseStopsTimeAndResumeGoesOn()
    {
        StartLevel();
        Do("click Pause");
        Assert.Contains("button Resume", Do("show"));
        // Pause sets timeScale to 0; Resume restores 1 and the Play state.
        Assert.Equal(0, Time.timeScale);
        Do("click Resume");
        Assert.DoesNotContain("button Resume", Do("show"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(GameManager.GameState.Play, Gm.gameState);
    }

    [Theory]
    [InlineData("Menu", "button Survival", "button Level1")]
    [InlineData("LevelList", "button Level1", "button Survival")]
    public void PauseLeadsBackToTheMenu(string button, string shown, string hidden)
    {
        // Both exits from pause land in the menu scene: Menu shows the modes, LevelList shows the
        // levels. Time runs again and lvls is already back to 0.
        StartLevel();
        Do("click Pause");
        Do("click " + button);
        string screen = Do("show");
        Assert.StartsWith("scene menu", screen);
        Assert.Contains(shown, screen);
        Assert.DoesNotContain(hidden, screen);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0, PlayerPrefs.GetInt("lvls"));
    }

    [Fact]
    public void WinningLevelOnePaysAndOpensLevelTwo()
    {
        StartLevel();
        Do("click Finish");
        // Level 1 pays 150, and the label is matched with its spelling as shown. Next carries the
        // money to the HUD, moves to level 2 and unlocks it on the list, while level 3 stays
        // locked.
        Assert.Contains("text MoneyEarned: Money Earend 150", Do("show"));
        Assert.Equal(150, Gm.playerInfo.xpCurrency);
        Do("click Next");
        Assert.Contains("text Currency: 150", Do("show"));
        Assert.Equal(2, Gm.playerInfo.LevelCurrent);
        Do("click Pause");
        Do("click LevelList");
        string screen = Do("show");
        Assert.DoesNotContain("Locked2:", screen);
        Assert.Contains("text Locked3: locked", screen);
    }

    [Fact]
    public void NextAfterLevelTenStaysAtTen()
    {
        PlayerPrefs.SetInt("MaxOpenLevel", 10);
        Do("click LevelList");
        Do("click Level10");
        Do("click TutorialDone");
        Do("click Finish");
        // Level 10 pays 600. Next after the last level keeps both the in-memory and the saved
        // current level at 10.
        Assert.Contains("text MoneyEarned: Money Earend 600", Do("show"));
        Do("click Next");
        Assert.Equal(10, Gm.playerInfo.LevelCurrent);
        Assert.Equal(10, PlayerPrefs.GetInt("LevelCurrent"));
    }
}
