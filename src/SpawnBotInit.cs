using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Manages spawning of bots, food, and water in the game.
/// Handles spawn points, bot configurations, and timing for spawning entities based on distance and type.
/// </summary>
public class SpawnBotInit : MonoBehaviour
{
    public float dist;                // Max distance threshold for spawning (unused)
    /// <summary>
    /// Spawn points checked per frame; a larger value cycles through all points faster.
    /// </summary>
    public int step;                  // Number of spawn points to check each update cycle
    public SpawnBot[] spawns;         // Array of spawn point scripts attached as children
    private Vector3[] vspawns;        // World positions of spawn points
    private GameObject[] gospawns;    // GameObjects corresponding to spawn points
    private Transform playertr;       // Player transform for distance calculations
    private float d;                  // Temporary distance variable
    private float timer;              // Timer for spawn checks (unused)
    private float t;                  // Another timer (unused)
    private int x;                    // Index for cycling through spawn points
    private int n;                    // Max index for spawn points array
    private int rnd;                  // Random selector (unused)
    public Transform VillageCenter; // Center of the village for spawn restrictions
    public float VillageRadiusSqr;

    /// <summary>
    /// List of bots/objects that can be spawned with relative chance and spawn rules
    /// Chance is relative
    /// </summary>
    public BotToSpawn[] botsToSpawn = new BotToSpawn[]
    {
        new BotToSpawn("BotBear", 1),                 // forest only
        new BotToSpawn("BotWolf", 3),                 // forest only
        new BotToSpawn("BotFox", 3),                  // forest only
        new BotToSpawn("BotStag", 4),                 // forest only
        new BotToSpawn("BotBoar", 1, false, true, false),    // only in village
        new BotToSpawn("FoodPumpkin", 1, true),              // forest only
        new BotToSpawn("FoodGrass", 1, true),                // forest only
        new BotToSpawn("FoodGrain", 1, true, true),          // only in village
        new BotToSpawn("WaterBarrel", 3, true, true, false)  // only in village
    };

    /// <summary>
    /// A point is eligible only between 30 and 120 units from the player; the strict comparisons
    /// leave out exactly 30 and 120.
    /// </summary>
    private int dhi = 14400; // Max spawn distance squared (120^2)
    private int dlow = 900;  // Min spawn distance squared (30^2)

    private void Awake()
    {
        // Get village center and radius, squared, for spawn restrictions
        VillageRadiusSqr = VillageCenter.gameObject.GetComponent<SphereCollider>().radius * VillageCenter.GetComponent<SphereCollider>().radius;
        // The collider only supplies the radius and is disabled so it has no physics effect.
        VillageCenter.GetComponent<SphereCollider>().enabled = false;
    }
    /// <summary>
    /// Called by Unity on script start.
    /// Collects spawn points and stores their positions and game objects.
    /// </summary>
    void Start()
    {
        // Find player transform for distance-based trigger
        playertr = GameObject.Find("Player").transform;

        // Collect spawn points from children
        spawns = GetComponentsInChildren<SpawnBot>();
        // n is never read again here.
        n = spawns.Length - 1;

        // Store each spawn point's world location
        vspawns = new Vector3[spawns.Length];
        for (int i = 0; i < spawns.Length; i++)
        {
            vspawns[i] = spawns[i].transform.position;
        }

        // Store corresponding GameObjects
        gospawns = new GameObject[spawns.Length];
        for (int i = 0; i < spawns.Length; i++)
        {
            gospawns[i] = spawns[i].gameObject;
        }
    }

    /// <summary>
    /// Called every frame.
    /// Cycles through spawn points and triggers spawn behavior based on player distance.
    /// Spawns bots/items when within the player's proximity range.
    /// </summary>
    void Update()
    {
        // Loop over selected number of spawn points each frame (step)
        for (int i = 0; i < step; i++)
        {
            // x starts at 0 and is advanced before use, so index 0 is first checked only after the
            // first wraparound.
            x++;
            // With no spawn points this index wraps to 0 and the vspawns access fails.
            if (x >= spawns.Length)
            {
                x = 0;
            }

            // Check squared distance from player to this spawn point
            d = (vspawns[x] - playertr.position).sqrMagnitude;
            if (d < dhi && d > dlow)
            {
                // If within range, attempt to spawn a bot/item
                spawns[x].CreateBot();
            }
        }
    }
}

/// <summary>
/// Represents a spawnable bot or item with its prefab resource name,
/// spawn conditions (food/water, village or forest), and relative spawn chance weight.
/// </summary>
public class BotToSpawn
{
    /// <summary>
    /// Resource name of the bot/item prefab.
    /// </summary>
    public string NameInResources;

    /// <summary>
    /// True if this bot/item is a food or water type.
    /// </summary>
    public bool isFoodOrWater;

    /// <summary>
    /// True if this bot can spawn inside the village radius.
    /// </summary>
    public bool Village;

    /// <summary>
    /// True if this bot can spawn outside the village radius (forest area).
    /// </summary>
    public bool Forest;

    /// <summary>
    /// Relative probability weight for this bot type during spawn chance calculations.
    /// Higher weight means higher chance compared to other bots.
    /// </summary>
    public int ChanceWeight;

    // --- Constructors ---

    public BotToSpawn(string nameInResources, int chanceweight)
    {
        // This two-argument form sets up a forest-only, non-food entry.
        NameInResources = nameInResources;
        ChanceWeight = chanceweight;
        isFoodOrWater = false;
        Village = false;
        Forest = true;
    }

    public BotToSpawn(string nameInResources, int chanceweight, bool isfood)
    {
        NameInResources = nameInResources;
        isFoodOrWater = isfood;
        ChanceWeight = chanceweight;
        Village = false;
        Forest = true;
    }

    public BotToSpawn(string nameInResources, int chanceweight, bool isfood, bool isVillageOnly)
    {
        NameInResources = nameInResources;
        isFoodOrWater = isfood;
        ChanceWeight = chanceweight;
        Village = isVillageOnly;
        // The four-argument form makes village and forest exclusive; the five-argument form lets
        // both be set.
        Forest = !isVillageOnly;  // mutually exclusive spawn areas
    }

    public BotToSpawn(string nameInResources, int chanceweight, bool isfood, bool isVillage, bool inForest)
    {
        NameInResources = nameInResources;
        isFoodOrWater = isfood;
        ChanceWeight = chanceweight;
        Village = isVillage;
        Forest = inForest;
    }
}
