/*
 * Covers quest givers, missions, recruiting and breeding with the herd, using helpers that reach
 * into GameManager and PlayerController. Giver reads the questgiver on one of the manager's
 * givers, and Offering finds the one giver in state 1. StandBefore moves the player in front of a
 * target so its proximity buttons appear in the show output. The states seen here are 1 offering,
 * 2 accepted and 3 complete; declining or handing in sets 0. Count raises, by reflection,
 * whichever PlayerController counter a quest type reads.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Quests, missions and the herd.</summary>
public class QuestTests : GameTest
{
    static questgiver Giver(int i) { return Gm.questGivers[i].GetComponent<questgiver>(); }

    static GameObject Obj(string name) { return GameObject.Find(name); }

    static GameManager.PlayerData Info { get { return Gm.playerInfo; } }

    /// <summary>
    /// Single throws unless exactly one of the three givers is offering.
    /// </summary>
    static int Offering() { return Enumerable.Range(0, 3).Single(i => Giver(i).state == 1); }

    /// <summary>The player comes up to an object, facing it, with the herd catching up.</summary>
    static string StandBefore(Component g, float dist = 2)
    {
        // Faces +z and waits 30 frames ten units short so herd members catch up. It then steps to
        // dist in front and waits two frames so the prompt updates.
        Pc.player.transform.rotation = Quaternion.identity;
        Pc.player.transform.position = g.transform.position - new Vector3(0, 0, dist + 10);
        Do("wait 30");
        Pc.player.transform.position = g.transform.position - new Vector3(0, 0, dist);
        Do("wait 2");
        return Do("show");
    }

    [Fact]
    public void QuestOfferAcceptCollectHandIn()
    {
        StartLevel();
        int offering = Offering();
        Assert.Contains("TakeQuestMarker" + offering + ": yellow", Do("show"));
        Assert.Contains("button Quest (take)", StandBefore(Giver(offering)));
        Do("click Quest");
        // Declining resets the giver to 0 and removes its prompt.
        Do("click Disagree");
        Assert.Equal(0, Giver(offering).state);
        // The wait output and the screen are joined so that one check covers both.
        Assert.DoesNotContain("button Quest (", Do("wait 2") + Do("show"));

        // ChangeState(1) forces offers from giver 0, then giver 2, whichever giver offered first.
        Giver(0).ChangeState(1);
        StandBefore(Giver(0));
        Do("click Quest");
        string offer = Do("show");
        Assert.Contains("text GrewUpText: Collect 5 apples for me", offer);
        Assert.Contains("text ItemCount: 5", offer);
        // The offer dialog stops time until it is answered.
        Assert.Equal(0, Time.timeScale);
        Do("click Agree");
        Giver(2).ChangeState(1);
        StandBefore(Giver(2));
        Do("click Quest");
        Do("click Agree");
        Do("click Quests");
        string shown = Do("show");
        Assert.Contains("text ActiveQuests: 2", shown);
        // Running quests, packed to the top of the list.
        Assert.Equal(new[] { "Apples: Collect 5 apples for me 0/5", "Chest: Find the old chest 0/1", "Wolves: " },
            shown.Split('\n').Where(l => l.Contains("text QuestGiver")).Select(l => l.Substring(l.IndexOf("Giver") + 5).Replace("Progress", "")));
        Do("click QuestListClose");

        // Small items only. Each is collected by standing on it and waiting 110 frames.
        itemBehaviour[] items = Object.FindObjectsOfType<itemBehaviour>().Where(b => !b.isBig).ToArray();
        Assert.Equal(5, items.Length);
        foreach (itemBehaviour item in items)
        {
            StandBefore(item, 0);
            Do("wait 110");
        }
        // After five apples giver 0 is ready. Handing in adds 500 XP and 500 currency and leaves
        // one active quest.
        Assert.Contains("button Quest (give)", StandBefore(Giver(0)));
        int xp = Info.XP, money = Info.xpCurrency;
        Do("click Quest");
        Assert.Equal(xp + 500, Info.XP);
        Assert.Equal(money + 500, Info.xpCurrency);
        Assert.Contains("text ActiveQuests: 1", Do("show"));
        // Play goes on after the hand-in.
        Vector3 before = Pc.player.transform.position;
        // The horse must cover more than one unit in 20 frames of stick input.
        Do("joy 0 1");
        Do("wait 20");
        Assert.True((Pc.player.transform.position - before).magnitude > 1);
    }

    /// <summary>One more on the counter that a quest type reads.</summary>
    static void Count(string counter)
    {
        // The counter is a public field looked up by name. An int is raised by one, an int array
        // gets element 1 raised, and anything else is taken as a bool array and gets element 1 set
        // true.
        var f = typeof(PlayerController).GetField(counter);
        object v = f.GetValue(Pc);
        if (v is int) f.SetValue(Pc, (int)v + 1);
        else if (v is int[]) ((int[])v)[1]++;
        else ((bool[])v)[1] = true;
    }

    [Theory]
    [InlineData(0, "currentItems")] [InlineData(1, "currentBigItems")] [InlineData(2, "currentEnemies")]
    [InlineData(3, "currentBigEnemies")] [InlineData(4, "currentEat")] [InlineData(5, "currentLevel")]
    [InlineData(6, "currentHair")] [InlineData(7, "currentColor")] [InlineData(8, "currentHorse")] [InlineData(9, "currentChild")]
    public void ProgressCountsFromAcceptanceAndPaysOnce(int type, string counter)
    {
        StartLevel();
        questgiver q = Giver(1);
        // Type 1 has a goal of 1 and every other type a goal of 2. All types but 1 are counted
        // once before acceptance, and the giver still needs goal further counts, so progress
        // starts at acceptance.
        int goal = type == 1 ? 1 : 2;
        q.questType = type;
        q.itemNumber = 1;
        q.numberOfItems = goal;
        if (type != 1) Count(counter);
        q.ChangeState(1);
        StandBefore(Giver(1));
        Do("click Quest");
        Do("click Agree");
        for (int i = 0; i < goal; i++)
        {
            // Stays accepted until the last count lands.
            Assert.Equal(2, q.state);
            Count(counter);
            Do("wait 1");
        }
        // At the goal the giver turns 3. Handing in pays 100 XP per item and returns it to 0, and
        // a second click pays nothing.
        Assert.Equal(3, q.state);
        int xp = Info.XP;
        Do("wait 1");
        Do("click Quest");
        Assert.Equal(0, q.state);
        Assert.Equal(xp + goal * 100, Info.XP);
        Do("click Quest");
        Assert.Equal(xp + goal * 100, Info.XP);
    }

    /// <summary>
    /// Cases: mission 1 collects a goal of 5 to 10 at 100 each; mission 2 defeats 1 to 5 at 125
    /// each. Texts are matched as shown.
    /// </summary>
    [Theory]
    [InlineData(1, 5, 10, 100, "Collected ")]
    [InlineData(2, 1, 5, 125, "Defent ")]
    public void MissionPaysOnceAtGoalAndResets(int id, int least, int most, int each, string text)
    {
        StartLevel();
        MissionManager mm = Gm.GetComponent<MissionManager>();
        mm.GetMission(id, "wolves");
        int goal = id == 1 ? mm.objectMax : mm.killMax;
        Assert.InRange(goal, least, most);
        string shown = Do("show");
        Assert.Contains("text MissionText: " + text + goal, shown);
        Assert.Contains("text MissionReward: " + goal * each, shown);
        int money = Info.xpCurrency;
        // Reaching the goal pays goal × each within one frame. Twenty frames later the text reads
        // No task and no second payment has been made.
        if (id == 1) mm.objectCurrent = goal; else mm.killCurrent = goal;
        Do("wait 1");
        Assert.Equal(money + goal * each, Info.xpCurrency);
        Assert.Contains("text MissionText: No task", Do("wait 20") + Do("show"));
        Assert.Equal(money + goal * each, Info.xpCurrency);
    }

    [Fact]
    public void RecruitNeedsHerdPointThenHorseFollowsAndFights()
    {
        StartLevel();
        // With no herd point, WildHorse2 shows only a prompt. After one point, WildHorse1 can be
        // recruited, which tags it ally, counts one ally, spends the point and sets currentHorse
        // to 1.
        string shown = StandBefore(Obj("WildHorse2").transform);
        Assert.DoesNotContain("button Recruit", shown);
        Assert.Contains("text HerdPromptText: Increase your herd points to recruit new horse", shown);
        Gm.playerInfo.allyAmount = 1;
        GameObject horse = Obj("WildHorse1");
        Assert.Contains("button Recruit", StandBefore(horse.transform));
        Do("click Recruit");
        Assert.Equal("ally", horse.tag);
        Assert.Equal(1, Info.MyAlly);
        Assert.Equal(0, Info.allyAmount);
        Assert.Equal(1, Pc.currentHorse);

        // After the player jumps away, 300 frames bring the recruit within 9 units.
        Pc.player.transform.position = new Vector3(-40, 0, 40);
        Do("wait 300");
        Assert.InRange(Vector3.Distance(horse.transform.position, Pc.player.transform.position), 0, 9);

        // A wolf spawns 5 units from the ally. Its health is set one below max a frame later and
        // must have dropped further after 200 frames.
        BotController wolf = Object.Instantiate((GameObject)Resources.Load("BotWolf"), horse.transform.position + new Vector3(5, 0, 0), Quaternion.identity).GetComponent<BotController>();
        Do("wait 1");
        wolf.healthCurrent = wolf.healthMax - 1;
        Do("wait 200");
        Assert.True(wolf.healthCurrent < wolf.healthMax - 1);
    }

    [Fact]
    public void BreedNeedsFoalPointAndOncePerPartner()
    {
        StartLevel();
        GameObject mother = Obj("Mother");
        // Mother needs a foal point. With 2, Breed spawns a foal tagged ally, spends one point,
        // sets currentChild, and the foal has 0.6 scale two frames later; Mother then offers no
        // second breed.
        string shown = StandBefore(mother.transform);
        Assert.DoesNotContain("button Breed", shown);
        Assert.Contains("text HerdPromptText: Get higher level to breed", shown);
        Gm.playerInfo.childAmount = 2;
        Assert.Contains("button Breed", StandBefore(mother.transform));
        Do("click Breed");
        GameObject foal = Obj("Foal(Clone)");
        Assert.Equal("ally", foal.tag);
        Assert.Equal(1, Pc.currentChild);
        Do("wait 2");
        Assert.Equal(0.6f, foal.transform.localScale.x, 3);
        Assert.DoesNotContain("button Breed", StandBefore(mother.transform));
        Assert.Equal(1, Info.childAmount);
    }

    [Fact]
    public void FreeHorsesWanderAndAHerdHorseDies()
    {
        // A saved MyAlly of 1 gives one herd horse. Over 1500 frames WildHorse2 wanders between
        // 0.5 and 20 units from its start.
        PlayerPrefs.SetInt("MyAlly", 1);
        StartLevel();
        GameObject horse = Obj("WildHorse2");
        Vector3 start = horse.transform.position;
        Do("wait 1500");
        Assert.InRange(Vector3.Distance(horse.transform.position, start), 0.5f, 20);

        AllayManager am = Object.FindObjectOfType<AllayManager>();
        // allyDies removes Mother and drops MyAlly to 0. A second call with no ally left keeps it
        // at 0.
        am.allyDies();
        Do("wait 1");
        Assert.Null(Obj("Mother"));
        Assert.Equal(0, Info.MyAlly);
        am.allyDies();
        Assert.Equal(0, Info.MyAlly);
    }

    [Fact]
    public void ScriptedPlayLogsNoException()
    {
        // Saved points allow a recruit and a breed. Every round replays all the clicks, and
        // mission 2 starts after the seventh round.
        PlayerPrefs.SetInt("allyAmount", 2);
        PlayerPrefs.SetInt("childAmount", 1);
        StartLevel();
        Gm.GetComponent<MissionManager>().GetMission(1, "");
        string[] round = { "click Quest", "click Agree", "click Recruit", "click Breed", "click Quests", "wait 20",
            "click QuestListClose", "key B", "wait 1", "click AllyDeathClose", "click NewLevelClose", "click Pause", "click Resume" };
        for (int i = 0; i < 12; i++)
        {
            allyScript[] horses = Object.FindObjectsOfType<allyScript>();
            // Odd rounds stand before an ally when any exist. Other rounds stand before giver i %
            // 3.
            StandBefore(i % 2 == 1 && horses.Length > 0 ? (Component)horses[i % horses.Length] : Giver(i % 3));
            foreach (string c in round) Do(c);
            Do("joy " + (i % 3 - 1) + " 0.8");
            Do("wait 250");
            if (i == 6) Gm.GetComponent<MissionManager>().GetMission(2, "wolves");
        }
        Assert.True(Time.frameCount > 3000);
        Assert.DoesNotContain("Exception", Log);
    }
}
