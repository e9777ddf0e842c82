using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class WorldTests : GameTest
{
    static readonly string[] villageKinds = { "BotBoar", "FoodGrain", "WaterBarrel" };

    static BotController Put(string kind, float x, float z)
    {
        GameObject g = (GameObject)Object.Instantiate(Resources.Load(kind), new Vector3(x, 0, z), Quaternion.identity);
        g.name = kind;
        return g.GetComponent<BotController>();
    }

    static void Until(Func<bool> done, int frames = 300)
    {
        for (int i = 0; i < frames && !done(); i++) Do("wait 1");
    }

    static void Walk(GameObject target)
    {
        Do("joy 0 1");
        Until(() => Pc.PTC.colobj == target);
        Do("joy 0 0");
    }

    [Fact]
    public void AttackedAnimalBitesBackAndPaysWhenKilled()
    {
        StartLevel();
        BotController fox = Object.FindObjectsOfType<BotController>().First(b => b.iNeed);
        Walk(fox.gameObject);
        int energy = Pc.energyCurrent;
        Do("click Attack");
        Assert.Equal(25, fox.healthCurrent);
        Assert.Equal(energy - 5, Pc.energyCurrent);
        Do("wait 1");
        Assert.Equal(25f / 35, fox.GetComponentsInChildren<HealthIndicator>()[0].ind.localScale.x, 3);
        Assert.True(fox.agressive);
        Assert.Equal(97, Pc.healthCurrent);
        Assert.Matches("image FadeRed: RGBA\\(1.00, 0.00, 0.00, 0.4", Do("show"));
        int xp = Gm.playerInfo.XP;
        // The herd's horse may join in: strike until the fox falls.
        for (int i = 0; i < 6 && fox.healthCurrent > 0; i++) { Until(() => fox.healthCurrent <= 0, 40); Do("click Attack"); }
        Until(() => fox.healthCurrent <= 0, 1);
        Do("wait 1");
        string screen = Do("show");
        Assert.Contains("BotFox plays death", screen);
        Assert.Contains("text Currency: 35", screen);
        Assert.Equal(xp + 35, Gm.playerInfo.XP);
        Assert.Equal(1, Pc.currentEnemies[1]);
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
    public void DamageByStrikeAndMultiplier(string button, float z, int damageLevel, int horn, int damage, int energy)
    {
        PlayerPrefs.SetInt("skillSwipe", 1);
        PlayerPrefs.SetInt("skillSearch", 1);
        PlayerPrefs.SetInt("Skill_0_lvl", damageLevel);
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
        Do("wait 1");
        Assert.Equal(reward, Gm.playerInfo.xpCurrency);
        Assert.Equal(reward, Gm.playerInfo.XP);
        Assert.Equal(1, (big ? Pc.currentBigEnemies : Pc.currentEnemies)[index]);
        Assert.Contains(kind + " plays " + clip, Do("show"));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void OnlyHurtAnimalsChase(bool hurt)
    {
        StartLevel();
        BotController wolf = Put("BotWolf", 0, 10);
        if (hurt) wolf.healthCurrent -= 1;
        Do("wait 60");
        Assert.Equal(hurt, wolf.agressive);
        Assert.Equal(hurt, wolf.transform.position.magnitude < 10);
    }

    [Fact]
    public void EatingFoodAndDrinkingWater()
    {
        StartLevel();
        GameObject pumpkin = GameObject.FindGameObjectsWithTag("food").First(f => f.transform.position == new Vector3(0, 0, 6));
        Walk(pumpkin);
        Assert.Contains("button Eat", Do("show"));
        Pc.foodCurrent = 10;
        Pc.healthCurrent = 50;
        Pc.energyCurrent = 50;
        Do("click Eat");
        Assert.Equal(90, Pc.foodCurrent);
        Assert.Equal(62, Pc.healthCurrent);
        Assert.InRange(Pc.energyCurrent, 53, 54);
        Assert.Equal(20, Gm.playerInfo.XP);
        Do("wait 1");
        Assert.False(pumpkin);
        Assert.DoesNotContain("button Eat", Do("show"));

        GameObject barrel = GameObject.FindGameObjectsWithTag("water").First(f => f.transform.position == new Vector3(-6, 0, 0));
        Pc.player.transform.position = new Vector3(-6, 0, -4);
        Walk(barrel);
        int health = Pc.healthCurrent, energy = Pc.energyCurrent;
        Do("click Eat");
        Assert.Equal(health + 1, Pc.healthCurrent);
        Assert.InRange(Pc.energyCurrent, energy + 1, energy + 2);
        Assert.True(barrel);
    }

    [Fact]
    public void WorldSpawnsAroundThePlayerAndDropsFarAnimals()
    {
        StartLevel();
        Transform bots = GameObject.Find("_Bots").transform;
        SpawnBot[] points = Object.FindObjectsOfType<SpawnBot>();
        Vector3 village = GameObject.Find("VillageCenter").transform.position;
        var seen = new HashSet<GameObject>();
        Do("joy 0.3 1");
        for (int f = 0; f < 400; f++)
        {
            Vector3 pl = Pc.player.transform.position;
            Do("wait 1");
            Assert.InRange(GameObject.FindGameObjectsWithTag("Animal").Length, 0, 10);
            foreach (GameObject g in Enumerable.Range(0, bots.childCount).Select(i => bots.GetChild(i).gameObject).Where(seen.Add))
            {
                Vector3 p = points.Select(s => s.transform.position).OrderBy(s => (s - g.transform.position).sqrMagnitude).First();
                Assert.InRange((p - g.transform.position).magnitude, 0, 0.2f);
                Assert.InRange((p - pl).magnitude, 30, 120.3f);
                Assert.Equal((p - village).magnitude < 40, villageKinds.Contains(g.name));
            }
        }
        Assert.Contains(seen, g => g.CompareTag("Animal"));
        Assert.Contains(seen, g => g.name == "FoodGrain");
        Pc.player.transform.position = new Vector3(0, 0, 400);
        Do("wait 2");
        Assert.Equal(new[] { "BotFox" }, GameObject.FindGameObjectsWithTag("Animal").Select(a => a.name));
        Do("wait 100");
        Assert.Equal(seen.Count, seen.Count(g => !g || !g.CompareTag("Animal")));
    }

    [Theory]
    [InlineData(0f, true)]
    [InlineData(39f, true)]
    [InlineData(41f, false)]
    public void SpawnKindsByVillageRadiusAndWeight(float fromCenter, bool inside)
    {
        StartLevel();
        GameObject point = new GameObject("TestSpawn");
        point.transform.position = GameObject.Find("VillageCenter").transform.position + new Vector3(0, 0, fromCenter);
        SpawnBot spawn = point.AddComponent<SpawnBot>();
        Do("wait 1");
        Assert.Equal(inside, spawn.isInsideVillage);
        Transform bots = GameObject.Find("_Bots").transform;
        var counts = new Dictionary<string, int>();
        for (int i = 0; i < 1000; i++)
        {
            int before = bots.childCount;
            spawn.CreateBot();
            if (bots.childCount == before) continue;
            GameObject g = bots.GetChild(before).gameObject;
            counts[g.name] = counts.TryGetValue(g.name, out int n) ? n + 1 : 1;
            g.tag = "Untagged";
            g.SetActive(false);
        }
        var weights = Object.FindObjectOfType<SpawnBotInit>().botsToSpawn.Where(b => inside ? b.Village : b.Forest).ToList();
        float total = weights.Sum(b => b.ChanceWeight);
        Assert.Equal(weights.Select(b => b.NameInResources).OrderBy(s => s), counts.Keys.OrderBy(s => s));
        foreach (BotToSpawn b in weights) Assert.InRange(counts[b.NameInResources] / 1000f - b.ChanceWeight / total, -0.05f, 0.05f);
    }
}
