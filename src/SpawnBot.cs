using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Controls spawning of bots (animals, food, water) at a specific spawn point.
/// Uses SpawnBotInit's bot list and availability logic.
/// </summary>
public class SpawnBot : MonoBehaviour
{
    /// <summary>
    /// Fields are reused across CreateBot calls as scratch storage rather than holding state
    /// between calls.
    /// </summary>
    private PlayerController plc;             // Reference to player controller for enemy checks
    private Transform pl;                     // Player transform
    private float d;                          // Temporary distance variable
    private float md;                         // Minimum distance to nearest animal or food/water
    private float t;                          // General purpose timer (unused in current code)
    private float timer;                      // Timer used for spawn interval (1 sec)
    private int max;                          // Maximum number of animals allowed at once
    private GameObject g;                     // Temporary game object for spawned bot instance
    private int rnd;                          // Random number (unused)
    private float dhi;                        // Max distance for spawn eligibility (squared)
    private float dlow;                       // Min distance for spawn eligibility (squared)
    private Transform trBots;                 // Parent transform for instantiated bots
    public bool isFish;                       // Flag if this spawn point is underwater (fish spawn)
    public bool isBird;                       // Flag if this spawn point is for birds (unused)
    GameObject[] Foods;                       // Array of food GameObjects (for food/water spawn check)
    public bool isInsideVillage;              // Whether this spawn point is inside village radius
    SpawnBotInit spawnBotInit;                // Reference to the spawn initializer

    bool[] AvailableBots;                     // Availability flags for each bot type at this spawn point
    int AllChanches;                          // Total weighted chances sum for available bots
    Terrain terrain;
    TerrainData terrainData;
    BotToSpawn botToSpawn;

    void Start()
    {
        plc = GameObject.Find("GameManager").GetComponent<PlayerController>();
        // The animal cap equals the length of the radar's gr array, read once at start.
        max = FindObjectOfType<Radar>().gr.Length;

        timer = 1f;
        dhi = 14400f;   // 120 squared
        dlow = 900f;    // 30 squared
        trBots = GameObject.Find("_Bots").transform;
        pl = GameObject.Find("Player").transform;

        // Remove mesh renderer & filter so spawn point doesn't show as mesh
        Destroy(GetComponent<MeshRenderer>());
        Destroy(GetComponent<MeshFilter>());

        // If spawn point is under y < -100, mark as fish spawn
        if (transform.position.y < -100)
        {
            isFish = true;
        }

        spawnBotInit = FindObjectOfType<SpawnBotInit>();

        // One flag per entry of botsToSpawn, so indices line up with that array.
        AvailableBots = new bool[spawnBotInit.botsToSpawn.Length];

        // Check if spawn point is inside village radius (using squared distance)
        if ((transform.position - spawnBotInit.VillageCenter.transform.position).sqrMagnitude < spawnBotInit.VillageRadiusSqr)
        {
            isInsideVillage = true;
        }

        // This must run after isInsideVillage is set, because it chooses village or forest bots
        // from that flag.
        SetBotAvailability();
    }

    /// <summary>
     /// Instantiate a quest object at this spawn position.
     /// </summary>
    public void PlaseQuestObj(GameObject Obj)
    {
        // Quaternion.EulerAngles takes radians; with all zeros this is the identity rotation.
        Instantiate(Obj, transform.position, Quaternion.EulerAngles(0, 0, 0));
    }

    /// <summary>
    /// Determines which bots are available to spawn at this spawn point
    /// based on whether it's inside or outside the village,
    /// and calculates total weighted chance.
    /// </summary>
    private void SetBotAvailability()
    {
        for (int i = 0; i < AvailableBots.Length; i++)
        {
            AvailableBots[i] = false;

            if (isInsideVillage)
            {
                // If inside village, only village bots available
                if (spawnBotInit.botsToSpawn[i].Village) AvailableBots[i] = true;
            }
            else
            {
                // If outside village, only forest bots available
                if (spawnBotInit.botsToSpawn[i].Forest) AvailableBots[i] = true;
            }

            // Sum chances for available bots only
            if (AvailableBots[i]) AllChanches += spawnBotInit.botsToSpawn[i].ChanceWeight;
        }
    }

    /// <summary>
    /// Core method called by SpawnBotInit to spawn a bot or object based on proximity,
    /// random chance, and filtering rules.
    /// </summary>
    public void CreateBot()
    {
        float generateheight = 0.1f;

        // Select random bot based on weighted chance
        int rnd1 = UnityEngine.Random.Range(0, AllChanches);

        int m = 0;
        // If AllChanches is 0 this loop runs off the end of AvailableBots; this needs at least one
        // available bot with positive weight.
        while (rnd1 >= 0)
        {
            if (AvailableBots[m]) rnd1 -= spawnBotInit.botsToSpawn[m].ChanceWeight;
            if (rnd1 < 0) botToSpawn = spawnBotInit.botsToSpawn[m];
            m++;
        }

        // Only spawn animals and food/water if conditions are met
        if (!botToSpawn.isFoodOrWater)
        {
            // For animals - check distance from player and ensure spawn count limits
            plc.animals = GameObject.FindGameObjectsWithTag("Animal");

            // Spawn only while the number of animals is below the limit
            if (plc.animals.Length >= 0 && plc.animals.Length < max)
            {
                // Find minimum distance to this spawn point among all animals
                md = 9999999f;
                for (int j = 0; j < plc.animals.Length; j++)
                {
                    if (plc.animals[j].activeSelf)
                    {
                        d = (plc.animals[j].transform.position - transform.position).sqrMagnitude;
                        // Distances near zero are skipped so an animal sitting exactly on the
                        // point is not counted.
                        if (d > 0.001f && d < md)
                            md = d;
                    }
                }
                // If farther than 9.5 units from any animal, spawn new bot
                if (md > 90f)
                {
                    g = Instantiate(Resources.Load(botToSpawn.NameInResources) as GameObject, transform.position + new Vector3(0, generateheight, 0), Quaternion.Euler(0, UnityEngine.Random.Range(0, 359), 0));
                    g.transform.SetParent(trBots);
                    g.name = botToSpawn.NameInResources;
                }
            }

        }
        else
        {
            Foods = GameObject.FindGameObjectsWithTag("food");

            md = 9999999f;
            for (int j = 0; j < Foods.Length; j++)
            {
                // The food and water distance ignores height and compares only x and z, on the
                // ground plane.
                d = new Vector2(Foods[j].transform.position.x - transform.position.x, Foods[j].transform.position.z - transform.position.z).sqrMagnitude;
                if (d < md)
                    md = d;
            }

            Foods = GameObject.FindGameObjectsWithTag("water");
            for (int j = 0; j < Foods.Length; j++)
            {
                d = new Vector2(Foods[j].transform.position.x - transform.position.x, Foods[j].transform.position.z - transform.position.z).sqrMagnitude;
                if (d < md)
                    md = d;
            }
            // 5 is squared, so food or water spawns only if the nearest item is more than about
            // 2.24 units away.
            if (md > 5f)
            {
                g = Instantiate(Resources.Load(botToSpawn.NameInResources) as GameObject, transform.position, Quaternion.Euler(0, UnityEngine.Random.Range(0, 359), 0));
                g.transform.SetParent(trBots);
                g.name = botToSpawn.NameInResources;
            }
        }

    }
}
