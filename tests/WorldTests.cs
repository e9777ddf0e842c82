using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class WorldTests : GameTest
{
    static Transform Bots { get { return GameObject.Find("_Bots").transform; } }
    static Vector3 Village { get { return GameObject.Find("VillageCenter").transform.position; } }
    static Transform Pl { get { return Pc.player.transform; } }
    static BotController Fox() { return Object.FindObjectsOfType<BotController>().First(b => b.iNeed); }

    static BotController Put(string kind, float x, float z)
    {
        GameObject g = (GameObject)Object.Instantiate(Resources.Load(kind), new Vector3(x, 0, z), Quaternion.identity);
        g.name = kind;
        return g.GetComponent<BotController>();
    }

    static SpawnBot Point(float z)
    {
        SpawnBot s = new GameObject("TestSpawn").AddComponent<SpawnBot>();
        s.transform.position = Village + new Vector3(0, 0, z);
        Do("wait 1");
        return s;
    }

    static void Until(Func<bool> done, int frames)
    {
        for (int i = 0; i < frames && !done(); i++) Do("wait 1");
    }

    static GameObject Near(string tag, Vector3 at)
    {
        return GameObject.FindGameObjectsWithTag(tag).OrderBy(g => (g.transform.position - at).sqrMagnitude).FirstOrDefault();
    }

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
        Do("click Attack");
        Do("wait 1");
        Assert.Equal(25f / 35, fox.GetComponentsInChildren<HealthIndicator>()[0].ind.localScale.x, 3);
        Assert.Contains("image FadeRed: RGBA(1.00, 0.00, 0.00, 0.4", Do("show"));
        Assert.Equal(97, Pc.healthCurrent);
        // The herd's horse may join in: strike until the fox falls.
        for (int i = 0; i < 6 && fox.healthCurrent > 0; i++) { Until(() => fox.healthCurrent <= 0, 40); Do("click Attack"); }
        Do("wait 1");
        Assert.Contains("BotFox plays death", Do("show"));
        Assert.Contains("text Currency: 35", Do("show"));
        Do("wait 1490");
        Assert.True(fox);
        Do("wait 20");
        Assert.False(fox);
    }

    [Theory]
    [InlineData("Attack", 2.5f, 0, 0, 10, 5)]
    [InlineData("Swipe", 2.5f, 0, 0, 20, 45)]
    [InlineData("BackKick", -2.5f, 0, 0, 20, 25)]
    [InlineData("BackKick", 2.5f, 0, 0, 0, 25)]
    [InlineData("Attack", 2.5f, 5, 0, 15, 5)]
    [InlineData("Swipe", 2.5f, 5, 1, 60, 45)]
    public void DamageByStrikeAndMultiplier(string button, float z, int level, int horn, int damage, int energy)
    {
        PlayerPrefs.SetInt("skillSwipe", 1);
        PlayerPrefs.SetInt("skillSearch", 1);
        PlayerPrefs.SetInt("Skill_0_lvl", level);
        PlayerPrefs.SetInt("Horn", horn);
        StartLevel();
        BotController bear = Put("BotBear", 0, z);
        Do("wait 2");
        Do("click " + button);
        Assert.Equal(120 - damage, bear.healthCurrent, 3);
        Assert.Equal(100 - energy, Pc.energyCurrent);
        if (button != "Attack") Assert.Contains("button " + button + " (locked)", Do("show"));
    }

    [Theory]
    [InlineData("BotWolf", false, 50, 0, "death")]
    [InlineData("BotFox", false, 35, 1, "death")]
    [InlineData("BotStag", false, 40, 2, "death")]
    [InlineData("BotBoar", false, 45, 3, "death")]
    [InlineData("BotBear", false, 100, 4, "4LegsDeath")]
    [InlineData("BotBear", true, 100, 4, "4LegsDeath")]
    public void KillPaysByKind(string kind, bool big, int reward, int index, string clip)
    {
        StartLevel();
        BotController bot = Put(kind, 0, 2.5f);
        bot.isBig = big;
        bot.healthCurrent = 1;
        Do("wait 2");
        Do("click Attack");
        Assert.Equal(new[] { reward, reward, 1 }, new[] { Gm.playerInfo.xpCurrency, Gm.playerInfo.XP, (big ? Pc.currentBigEnemies : Pc.currentEnemies)[index] });
        Assert.Contains(kind + " plays " + clip, Do("show"));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(0)]
    public void OnlyHurtAnimalsChase(int hurt)
    {
        StartLevel();
        BotController wolf = Put("BotWolf", 0, 10);
        wolf.healthCurrent -= hurt;
        Do("wait 60");
        Assert.Equal(hurt == 1, wolf.agressive);
        Assert.Equal(hurt == 1, wolf.transform.position.magnitude < 10);
    }

    [Fact]
    public void EatingFoodAndDrinkingWater()
    {
        StartLevel();
        GameObject pumpkin = Near("food", new Vector3(0, 0, 6)), barrel = Near("water", new Vector3(-6, 0, 0));
        WalkTo(pumpkin);
        Pc.foodCurrent = 10;
        Pc.healthCurrent = 50;
        Pc.energyCurrent = 50;
        Do("click Eat");
        Assert.Equal(new[] { 90, 62, 20 }, new[] { Pc.foodCurrent, Pc.healthCurrent, Gm.playerInfo.XP });
        Assert.InRange(Pc.energyCurrent, 53, 54);
        Do("wait 1");
        Assert.False(pumpkin);
        Assert.DoesNotContain("button Eat", Do("show"));
        Pl.position = new Vector3(-6, 0, -4);
        WalkTo(barrel);
        Assert.Contains("button Eat", Do("show"));
        Do("click Eat");
        Assert.Equal(63, Pc.healthCurrent);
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
            foreach (Transform g in Enumerable.Range(0, Bots.childCount).Select(Bots.GetChild).Where(seen.Add))
            {
                Vector3 p = points.OrderBy(s => (s - g.position).sqrMagnitude).First();
                Assert.InRange((p - g.position).magnitude, 0, 0.2f);
                Assert.InRange((p - pl).magnitude, 30, 120.3f);
                Assert.Equal((p - Village).magnitude < 40, new[] { "BotBoar", "FoodGrain", "WaterBarrel" }.Contains(g.name));
            }
        }
        Pl.position = new Vector3(0, 0, 400);
        Do("wait 2");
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
        var counts = new Dictionary<string, int>();
        for (int i = 0; i < 1000; i++)
        {
            int before = Bots.childCount;
            spawn.CreateBot();
            if (Bots.childCount == before) continue;
            GameObject g = Bots.GetChild(before).gameObject;
            counts[g.name] = counts.GetValueOrDefault(g.name) + 1;
            g.tag = "Untagged";
            g.SetActive(false);
        }
        var kinds = Object.FindObjectOfType<SpawnBotInit>().botsToSpawn.Where(b => inside ? b.Village : b.Forest).ToList();
        Assert.Equal(kinds.Count, counts.Count);
        foreach (BotToSpawn b in kinds)
            Assert.InRange(counts[b.NameInResources] / 1000f - b.ChanceWeight / (float)kinds.Sum(k => k.ChanceWeight), -0.05f, 0.05f);
    }

    [Theory]
    [InlineData("WaterBarrel", 2f, 0)]
    [InlineData("FoodGrain", 2.5f, 1)]
    [InlineData("BotBoar", 9f, 0)]
    [InlineData("BotBoar", 10f, 1)]
    public void SpawnKeepsApartFromItsKind(string near, float d, int spawned)
    {
        StartLevel();
        bool animal = Put(near, Village.x + d, 0) != null;
        SpawnBot spawn = Point(0);
        int before = Bots.childCount;
        for (int i = 0; i < 30; i++) spawn.CreateBot();
        Assert.Equal(spawned, Enumerable.Range(before, Bots.childCount - before).Count(i => Bots.GetChild(i).CompareTag("Animal") == animal));
    }

    [Fact]
    public void RadarTurnsAndMarksGiversAndAnimals()
    {
        StartLevel();
        for (int i = 0; i < 3; i++) Gm.questGivers[i].GetComponent<questgiver>().state = new[] { 1, 3, 2 }[i];
        BotController fox = Fox();
        Func<string, string> marker = c => "image AnimalMarker" + Array.IndexOf(Pc.animals, fox.gameObject) + ": " + c;
        Do("joy 1 0");
        Do("wait 20");
        float heading = Pl.eulerAngles.y;
        Assert.InRange(heading, 50, 70);
        Assert.Equal(heading, GameObject.Find("Radar").transform.eulerAngles.z, 2);
        Assert.Equal(heading + 90, GameObject.Find("MapArrow").transform.eulerAngles.y, 2);
        foreach (string m in new[] { "TakeQuestMarker0: yellow", "GiveQuestMarker1: yellow", "QuestMarker2: grey", marker("yellow") })
            Assert.Contains(m, Do("show"));
        fox.healthCurrent -= 1;
        Do("wait 1");
        Assert.Contains(marker("red"), Do("show"));
        Pl.position = new Vector3(0, 0, -85);
        Do("wait 1");
        Assert.DoesNotMatch("QuestMarker.: (yellow|grey)", Do("show"));
        Assert.Contains(marker("hidden"), Do("show"));
    }

    [Fact]
    public void SkyPortalsCullingBillboardsAndTimedEffects()
    {
        StartLevel();
        float exposure = RenderSettings.skybox.GetFloat("_Exposure");
        Assert.Contains("SpellEffect", Do("show"));
        Pl.position = new Vector3(-200, 0, 0);
        Do("wait 3");
        Assert.Contains("Tree5 [Tree]", Do("show"));
        Assert.DoesNotContain("Tree0 [Tree]", Do("show"));
        Transform sign = GameObject.Find("VillageSign").transform, scarecrow = GameObject.Find("Scarecrow").transform;
        Assert.Equal(1, Vector3.Dot(sign.forward, (Camera.main.transform.position - sign.position).normalized), 3);
        Assert.Equal(1, Vector3.Dot(scarecrow.forward, (Pl.position - scarecrow.position).normalized), 3);
        Pl.position = new Vector3(20, 0, -24);
        Do("joy 0 1");
        Until(() => Pl.position.x < 0, 100);
        Do("joy 0 0");
        Assert.Contains("player at (-150.00, 0.00, 145.00) heading 60", Do("show"));
        Do("wait 150");
        Assert.DoesNotContain("SpellEffect", Do("show"));
        Assert.NotEqual(exposure, RenderSettings.ambientIntensity);
        Assert.Equal(RenderSettings.ambientIntensity, RenderSettings.skybox.GetFloat("_Exposure"));
    }

    [Fact]
    public void LongWalkThroughVillageAndForestLogsNoException()
    {
        StartLevel();
        // Steers to the village, an animal, food, the forest, an animal and water, striking and eating.
        object[] goals = { Village, "Animal", "food", new Vector3(-90, 0, 40), "Animal", "water" };
        for (int f = 0; f < 4200; f += 10)
        {
            GameObject g = goals[f / 700] is string t ? Near(t, Pl.position) : null;
            Vector3 d = (g ? g.transform.position : goals[f / 700] as Vector3? ?? Village) - Pl.position;
            float turn = Vector3.Cross(Pl.forward, d.normalized).y;
            Do(FormattableString.Invariant($"joy {Math.Clamp(3 * turn, -1f, 1f)} 1"));
            Do("wait 10");
            Do(Pc.PTC.coltag == "Animal" ? "click Attack" : "click Eat");
            Do("click NewLevelClose");
        }
        Assert.DoesNotContain("Exception", Log);
    }
}
