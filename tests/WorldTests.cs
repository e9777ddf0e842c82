/*
 * These xUnit tests drive a running level through text commands passed to Do ("joy" sets the
 * stick, "wait" advances frames, "click" presses a button, "show" returns a screen dump), then
 * assert on the dump and on the player, game and bot fields. Each test calls StartLevel first. The
 * static helpers find objects by name or tag, place prefabs from Resources, add spawn points near
 * the village centre and poll one frame at a time. The tests cover combat rewards, eating and
 * drinking, spawning rules, radar markers, sky and culling effects, and a long walk that must log
 * no exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class WorldTests : GameTest
{
    /// <summary>
    /// Looks up "_Bots" by name on every access, so each read sees the current children.
    /// </summary>
    static Transform Bots { get { return GameObject.Find("_Bots").transform; } }
    static Vector3 Village { get { return GameObject.Find("VillageCenter").transform.position; } }
    static Transform Pl { get { return Pc.player.transform; } }
    /// <summary>
    /// Returns the first bot whose iNeed flag is set; First throws if there is none.
    /// </summary>
    static BotController Fox() { return Object.FindObjectsOfType<BotController>().First(b => b.iNeed); }

    /// <summary>
    /// Select is lazy. ToList forces every command to run in order, and Last then returns only the
    /// final command's output.
    /// </summary>
    static string Run(params string[] commands) { return commands.Select(Do).ToList().Last(); }

    static BotController Put(string kind, float x, float z)
    {
        // Instantiate appends "(Clone)" to the name, so the name is reset to the kind to keep
        // shown names and name checks matching.
        GameObject g = (GameObject)Object.Instantiate(Resources.Load(kind), new Vector3(x, 0, z), Quaternion.identity);
        g.name = kind;
        // Returns null for prefabs that have no BotController, such as food or water.
        return g.GetComponent<BotController>();
    }

    /// <summary>
    /// Adds a spawn point z units north of the village centre. Waiting one frame lets Unity run its
    /// start-up before the test reads isInsideVillage or calls CreateBot.
    /// </summary>
    static SpawnBot Point(float z)
    {
        SpawnBot s = new GameObject("TestSpawn").AddComponent<SpawnBot>();
        s.transform.position = Village + new Vector3(0, 0, z);
        Do("wait 1");
        return s;
    }

    static void Until(Func<bool> done, int frames)
    {
        // done is checked before each wait, so an already true condition costs no frames. A
        // timeout does not fail the test; the asserts that follow do.
        for (int i = 0; i < frames && !done(); i++) Do("wait 1");
    }

    static GameObject Near(string tag, Vector3 at)
    {
        // Compares squared distances, which gives the same order as distances. Returns null when
        // nothing has the tag.
        return GameObject.FindGameObjectsWithTag(tag).OrderBy(g => (g.transform.position - at).sqrMagnitude).FirstOrDefault();
    }

    /// <summary>
    /// Holds the stick forward until PTC.colobj becomes the target or 300 frames pass, so the
    /// target must lie straight ahead.
    /// </summary>
    static void WalkTo(GameObject target)
    {
        Do("joy 0 1");
        Until(() => Pc.PTC.colobj == target, 300);
        Do("joy 0 0");
    }

    [Fact]
    public void HurtAnimalBitesBackAndPaysWhenKilled()
    {
        StartLevel();
        BotController fox = Fox();
        WalkTo(fox.gameObject);
        Run("click Attack", "wait 1");
        // After one Attack the fox is at 0.71 health, the red fade shows and the player has
        // dropped to 97, so the fox has bitten back.
        Assert.Matches("BotFox \\[Animal\\] at .* health 0.71\n", Do("show"));
        Assert.Contains("image FadeRed: RGBA(1.00, 0.00, 0.00, 0.4", Do("show"));
        Assert.Equal(97, Pc.healthCurrent);
        // The herd's horse may join in: strike until the fox falls.
        for (int i = 0; i < 6 && fox.healthCurrent > 0; i++) { Until(() => fox.healthCurrent <= 0, 40); Do("click Attack"); }
        Assert.Matches("Currency: 35(.|\n)*BotFox plays death", Run("wait 1", "show"));
        // The body still exists 1491 frames after death and is gone by 1511. A destroyed Unity
        // object compares as false.
        Do("wait 1490");
        Assert.True(fox);
        Do("wait 20");
        Assert.False(fox);
    }

    [Theory]
    [InlineData("Attack", "BotWolf", 2.5f, 0, 10, 5, 50, 0)]
    [InlineData("Swipe", "BotFox", 2.5f, 0, 20, 45, 35, 1)]
    [InlineData("BackKick", "BotStag", -2.5f, 0, 20, 25, 40, 2)]
    [InlineData("BackKick", "BotStag", 2.5f, 0, 0, 25, 0, 2)]
    [InlineData("Attack", "BotBoar", 2.5f, 5, 15, 5, 45, 3)]
    [InlineData("Swipe", "BotBear", 2.5f, 5, 30, 45, 100, 4)]
    public void StrikeDamageAndKillRewardByKind(string button, string kind, float z, int level, int damage, int energy, int reward, int kill)
    {
        PlayerPrefs.SetInt("skillSwipe", 1);
        PlayerPrefs.SetInt("skillSearch", 1);
        // Skill_0_lvl is the level from the case, which changes the damage for the same button.
        PlayerPrefs.SetInt("Skill_0_lvl", level);
        StartLevel();
        // Just the strike's damage left: it kills the animal exactly.
        BotController bot = Put(kind, 0, z);
        // With zero damage, health is set to 1 and must stay there. Example: the BackKick case
        // with z = 2.5 has damage 0, so the stag keeps 1 health and no reward is paid. The Wolf
        // case has 10 damage: 10 goes to 0, energy becomes 95, and XP and currency both become 50.
        bot.healthCurrent = Math.Max(damage, 1);
        Run("wait 2", "click " + button);
        Assert.Equal(damage > 0 ? 0 : 1, bot.healthCurrent, 3);
        // Math.Sign(reward) expects the kill counter for that kind to rise by one only when
        // something was killed.
        Assert.Equal(new[] { 100 - energy, reward, reward, Math.Sign(reward) }, new[] { Pc.energyCurrent, Gm.playerInfo.xpCurrency, Gm.playerInfo.XP, Pc.currentEnemies[kill] });
        if (button != "Attack") Assert.Contains("button " + button + " (locked)", Do("show"));
    }

    [Fact]
    public void EatingFoodAndDrinkingWater()
    {
        StartLevel();
        // The pumpkin is the food nearest (0,0,6) and the barrel is the water nearest (-6,0,0).
        GameObject pumpkin = Near("food", new Vector3(0, 0, 6)), barrel = Near("water", new Vector3(-6, 0, 0));
        WalkTo(pumpkin);
        Assert.Contains("button Eat", Do("show"));
        Pc.foodCurrent = Pc.healthCurrent = Pc.energyCurrent = 10;
        Do("click Eat");
        // Starting from 10 each, eating gives +80 food, +12 health and 20 XP.
        Assert.Equal(new[] { 90, 22, 20 }, new[] { Pc.foodCurrent, Pc.healthCurrent, Gm.playerInfo.XP });
        Do("wait 1");
        Assert.False(pumpkin);
        Pl.position = new Vector3(-6, 0, -4);
        WalkTo(barrel);
        Do("click Eat");
        // Drinking adds 1 health, from 22 to 23, and the barrel stays, unlike the pumpkin.
        Assert.Equal(23, Pc.healthCurrent);
        Assert.True(barrel);
    }

    [Fact]
    public void AnimalsFoodAndWaterSpawnAroundThePlayer()
    {
        StartLevel();
        Vector3[] points = Object.FindObjectsOfType<SpawnBot>().Select(s => s.transform.position).ToArray();
        var seen = new HashSet<Transform>();
        Do("joy 0.3 1");
        for (int f = 0; f < 400; f++)
        {
            Vector3 pl = Pl.position;
            Do("wait 1");
            Assert.InRange(GameObject.FindGameObjectsWithTag("Animal").Length, 1, 10);
            // seen.Add passes each spawned child only the first time it appears, so every new
            // spawn is checked exactly once.
            foreach (Transform g in Enumerable.Range(0, Bots.childCount).Select(Bots.GetChild).Where(seen.Add))
            {
                // Single throws unless exactly one spawn point lies within about 0.22 units of the
                // spawn.
                Vector3 p = points.Single(s => (s - g.position).sqrMagnitude < 0.05f);
                // The distance is measured from the player's position one frame earlier.
                Assert.InRange((p - pl).magnitude, 30, 120.3f);
                // Contains is a substring test on the joined names. Only boars, grain and barrels
                // may appear within 40 units of the village centre.
                Assert.Equal((p - Village).magnitude < 40, "BotBoar FoodGrain WaterBarrel".Contains(g.name));
            }
        }
        Pl.position = new Vector3(0, 0, 400);
        Do("wait 2");
        // 400 units away from every spawn, only the fox is still tagged Animal.
        Assert.Equal(new[] { "BotFox" }, GameObject.FindGameObjectsWithTag("Animal").Select(a => a.name));
    }

    [Theory]
    [InlineData(0f, true)]
    [InlineData(39f, true)]
    [InlineData(41f, false)]
    public void SpawnKindsByVillageRadiusAndWeight(float fromCenter, bool inside)
    {
        StartLevel();
        SpawnBot spawn = Point(fromCenter);
        Assert.Equal(inside, spawn.isInsideVillage);
        // Spawned under a hidden parent, nothing blocks the next one: each call spawns its choice.
        Transform bots = Bots;
        int before = bots.childCount;
        bots.gameObject.SetActive(false);
        for (int i = 0; i < 1000; i++) spawn.CreateBot();
        // Indexes from before because new bots are added after the existing children.
        var names = Enumerable.Range(before, 1000).Select(i => bots.GetChild(i).name).ToList();
        var kinds = Object.FindObjectOfType<SpawnBotInit>().botsToSpawn.Where(b => inside ? b.Village : b.Forest).ToList();
        Assert.Equal(kinds.Count, names.Distinct().Count());
        foreach (BotToSpawn b in kinds)
            Assert.InRange(names.Count(n => n == b.NameInResources) / 1000f - b.ChanceWeight / (float)kinds.Sum(k => k.ChanceWeight), -0.05f, 0.05f);
    }

    [Theory]
    [InlineData("WaterBarrel", 2f, 0)]
    [InlineData("FoodGrain", 2.5f, 1)]
    public void FoodAndWaterSpawnApart(string near, float d, int spawned)
    {
        StartLevel();
        // Water 2 units from the spawn point blocks all 30 food and water spawns; grain 2.5 units
        // away allows one.
        Put(near, Village.x + d, 0);
        SpawnBot spawn = Point(0);
        int before = Bots.childCount;
        for (int i = 0; i < 30; i++) spawn.CreateBot();
        Assert.Equal(spawned, Enumerable.Range(before, Bots.childCount - before).Count(i => !Bots.GetChild(i).CompareTag("Animal")));
    }

    [Fact]
    public void RadarTurnsAndMarksGiversAndAnimals()
    {
        StartLevel();
        // Giver states 1, 3 and 2 produce the TakeQuest, GiveQuest and Quest markers checked
        // below.
        for (int i = 0; i < 3; i++) Gm.questGivers[i].GetComponent<questgiver>().state = new[] { 1, 3, 2 }[i];
        BotController fox = Fox();
        Func<string, string> marker = c => "image AnimalMarker" + Array.IndexOf(Pc.animals, fox.gameObject) + ": " + c;
        Run("joy 1 0.5", "wait 20");
        // The map marker follows the player's x and z at a fixed height of 762.85.
        Assert.Contains("MapMarker [Untagged] at (" + Pl.position.x.ToString("0.00") + ", 762.85, " + Pl.position.z.ToString("0.00") + ") heading 180", Do("show"));
        Assert.Equal(Pl.eulerAngles.y, GameObject.Find("Radar").transform.eulerAngles.z, 2);
        Assert.Equal(Pl.eulerAngles.y + 90, GameObject.Find("MapArrow").transform.eulerAngles.y, 2);
        foreach (string m in new[] { "TakeQuestMarker0: yellow", "GiveQuestMarker1: yellow", "QuestMarker2: grey", marker("yellow") })
            Assert.Contains(m, Do("show"));
        // Any damage turns the fox's marker from yellow to red.
        fox.healthCurrent -= 1;
        Assert.Contains(marker("red"), Run("wait 1", "show"));
        Pl.position = new Vector3(0, 0, -85);
        // At z = -85 no quest marker is yellow or grey.
        Assert.DoesNotMatch("QuestMarker.: (yellow|grey)", Run("wait 1", "show"));
    }

    [Fact]
    public void SkyPortalsCullingBillboardsAndTimedEffects()
    {
        StartLevel();
        float exposure = RenderSettings.skybox.GetFloat("_Exposure");
        string screen = Do("show");
        Assert.Contains("sky exposure 1.10\ncamera field of view 70\n", screen);
        Assert.Contains("SpellEffect", screen);
        // Tree5 is culled near the start, and moving to x = -200 swaps which trees are drawn.
        Assert.DoesNotContain("Tree5 [Tree]", screen);
        Pl.position = new Vector3(-200, 0, 0);
        screen = Run("wait 3", "show");
        Assert.Contains("Tree5 [Tree]", screen);
        Assert.DoesNotContain("Tree0 [Tree]", screen);
        foreach (var (name, to) in new[] { ("VillageSign", Camera.main.transform), ("Scarecrow", Pl) })
            Assert.Equal(1, Vector3.Dot(GameObject.Find(name).transform.forward, (to.position - GameObject.Find(name).transform.position).normalized), 3);
        Pl.position = new Vector3(20, 0, -24);
        Do("joy 0 1");
        Until(() => Pl.position.x < 0, 100);
        // Walking west from (20,0,-24) puts the player at (-150,0,145), heading 60.
        Assert.Contains("player at (-150.00, 0.00, 145.00) heading 60", Run("joy 0 0", "show"));
        Assert.DoesNotContain("SpellEffect", Run("wait 150", "show"));
        Assert.NotEqual(exposure, RenderSettings.ambientIntensity);
        Assert.Equal(RenderSettings.ambientIntensity, RenderSettings.skybox.GetFloat("_Exposure"));
        // After 2500 more frames the sky exposure has moved on to 1.07.
        Assert.Contains("sky exposure 1.07", Run("wait 2500", "show"));
    }

    [Fact]
    public void LongWalkThroughVillageAndForestLogsNoException()
    {
        StartLevel();
        // Steers to the village, an animal, food, the forest, an animal and water.
        object[] goals = { Village, "Animal", "food", new Vector3(-90, 0, 40), "Animal", "water" };
        // f / 700 picks one of six legs of 700 frames each, 4200 frames in total.
        for (int f = 0; f < 4200; f += 10)
        {
            GameObject g = goals[f / 700] is string t ? Near(t, Pl.position) : null;
            // When no object has the goal's tag, both the cast and the object are null, so the
            // player steers to the village.
            Vector3 d = (g ? g.transform.position : goals[f / 700] as Vector3? ?? Village) - Pl.position;
            // The y of the cross product is the signed turn toward the goal, scaled by 3 and
            // clamped to the stick range. Invariant formatting keeps the decimal point the same
            // under any culture.
            Do(FormattableString.Invariant($"joy {Math.Clamp(3 * Vector3.Cross(Pl.forward, d.normalized).y, -1f, 1f)} 1"));
            // Every 10 frames the player attacks an animal it is touching or otherwise tries to
            // eat, and closes the new-level popup.
            Run("wait 10", Pc.PTC.coltag == "Animal" ? "click Attack" : "click Eat", "click NewLevelClose");
        }
        Assert.DoesNotContain("Exception", Log);
    }
}
