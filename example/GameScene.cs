// Builds the "game" scene in code, from the plainest objects that its scripts read: the game
// manager, the horse, the HUD and its screens, the world (ground, spawn points, animals, food and
// water, portals, effects), quest givers, horses, and the shops. Art is a blank placeholder.
using UnityEngine;
using UnityEngine.UI;
using uCPf;

public static class GameScene
{
    /// <summary>
    /// Builds the whole scene in one call, and the order of the builders matters: BuildPlayer sets
    /// gm.PL, which BuildShops uses to parent the horn. BuildHud sets gm.screenGame and the
    /// pc.btnHeal, pc.btnSwipe and pc.btnBeckAttack buttons, which BuildQuests, BuildHerd and
    /// BuildShops read. Moving a builder ahead of the one that fills what it reads would hand it
    /// null.
    /// </summary>
    public static void Build()
    {
        GameObject gmObj = Make.Obj("GameManager");
        GameManager gm = gmObj.AddComponent<GameManager>();
        PlayerController pc = gmObj.AddComponent<PlayerController>();
        UpgradeManager um = gmObj.AddComponent<UpgradeManager>();
        MissionManager mm = gmObj.AddComponent<MissionManager>();
        gmObj.AddComponent<AllayManager>();
        // The paid variant's bonus: off here.
        gmObj.AddComponent<IfYouBuyItIGiveYouMoney>().enabled = false;
        gm.gameURL = MenuScene.GameUrl;
        // Services() makes fresh Analytics and Ads objects on each call, so this scene gets its
        // own pair rather than the menu's.
        gmObj.AddComponent<Init>().prefs = MenuScene.Services();

        // Sounds, found by name.
        GameObject sounds = Make.Obj("Sounds");
        Make.Sounds(sounds, "soundPlayerAttack", "soundPunch", "soundJump", "soundEat", "soundWater", "soundLvl",
            "soundRespawn", "soundWin", "soundDie", "soundPlayerDamage", "soundMissionActive", "soundSnakeAttack",
            "soundBird2", "soundBirdRavenOk", "soundFoxAttack", "soundBoarAttack", "soundWolfAttack", "soundBearAttack",
            "soundFoxDie", "soundBoarDie", "soundSnakeDie", "soundWolfDie", "soundBearDie");
        // A second Sounds call with a single name returns a one-element array; element 0 is the
        // gallop object, whose AudioSource goes to the controller directly.
        pc.galopSound = Make.Sounds(sounds, "soundGallop")[0].GetComponent<AudioSource>();

        // The ground: the terrain's stand-in, layer 10, its top at y = 0.
        GameObject ground = Make.Obj("Ground", null, 0, -50, 0);
        ground.layer = 10;
        Make.Collider<BoxCollider>(ground).size = new Vector3(4000, 100, 4000);
        RenderSettings.skybox = new Material("Skybox");
        Make.Obj("Sky").AddComponent<DayAndNight>();

        // One Material instance is shared: every age model uses it as sharedMaterial, and the
        // controller and each skin-shop tile get it as horseView, so a change made through any of
        // them shows on all three models.
        Material horseSkin = new Material("HorseSkin");
        GameObject player = BuildPlayer(gm, pc, horseSkin);
        GameObject canvas = Make.Obj("Canvas");
        BuildHud(canvas, gm, pc);
        BuildScreens(canvas, gm, pc);
        BuildWorld(canvas, gm, pc, player);
        BuildQuests(canvas, gm, pc);
        BuildHerd(canvas, gm, pc, player);
        BuildShops(canvas, gm, pc, um, mm, horseSkin);
    }

    static GameObject BuildPlayer(GameManager gm, PlayerController pc, Material horseSkin)
    {
        GameObject player = Make.Obj("Player");
        player.tag = "Player";
        player.AddComponent<Rigidbody>();
        CapsuleCollider body = Make.Collider<CapsuleCollider>(player);
        body.center = new Vector3(0, 1, 0);
        // Direction 2 lays the capsule along local Z, so its 2.5 length runs nose to tail at a
        // centre 1 unit up.
        body.direction = 2;
        body.height = 2.5f;
        gm.PL = player;
        pc.player = player;
        pc.horseView = horseSkin;
        pc.runSpeed = 3;
        pc.speedFocus = 1;
        pc.turnSpeed = 1.5f;
        pc.attackSpeed = 5;
        pc.Damage = 10;
        pc.jumpSpeed = 3;
        pc.stayAnims = new[] { "Horse_Armature_horse_stay", "Horse_Armature_horse_eat" };

        // Two trigger boxes, one 1.5 in front of the player and one 1.5 behind, each with its own
        // PlayerTriggerCollider.
        pc.PTC = Trigger("PTC", player, 1.5f).AddComponent<PlayerTriggerCollider>();
        pc.PTCBack = Trigger("PTCBack", player, -1.5f).AddComponent<PlayerTriggerCollider>();
        GameObject feet = Make.Obj("AirChecker", player);
        // A small trigger box at the player's origin, 0.4 by 0.2 by 0.4, under the body capsule
        // whose centre is 1 up.
        Make.Collider<BoxCollider>(feet, true).size = new Vector3(0.4f, 0.2f, 0.4f);
        feet.AddComponent<airChecker>();
        pc.trJump = Make.Obj("trJump", player, 0, 2, 1).transform;
        pc.trForward = Make.Obj("trForward", player, 0, 1, 2).transform;
        pc.trCenter = Make.Obj("trCenter", player, 0, 1, 0).transform;
        // Three age models, foal, young and adult, at indices 0 to 2, all children of the player
        // sharing horseSkin; only the adult, index 2, gets an Animation.
        pc.playerAges = new GameObject[3];
        string[] ages = { "FoalModel", "YoungModel", "AdultModel" };
        for (int i = 0; i < 3; i++)
        {
            pc.playerAges[i] = Make.Obj(ages[i], player);
            pc.playerAges[i].AddComponent<SkinnedMeshRenderer>().sharedMaterial = horseSkin;
        }
        pc.playerAges[2].AddComponent<Animation>();
        pc.agingParticles = Make.Panel("AgingParticles", player, false);
        Make.Obj("MapMarker", player).AddComponent<iAmYourMarck>();

        // The camera is a child of the player at (0, 3, -6), so it moves with the horse, 3 up and
        // 6 behind.
        GameObject camera = Make.Obj("Camera", player, 0, 3, -6);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>().fieldOfView = 70;
        // Culls the trees far from the camera.
        Optimizer optimizer = camera.AddComponent<Optimizer>();
        optimizer.on = true;
        optimizer.gtag = "Tree";
        // The distance is stored squared: 150 * 150 = 22500. At the start, Tree4 at x = -180 and
        // Tree5 at x = -220 are past 150 from a camera near the origin, while Tree0 to Tree3 are
        // within it.
        optimizer.sqrDist = 150 * 150;
        optimizer.steps = 4;

        // The start point has no parent and sits at the world origin, apart from the player
        // hierarchy.
        GameObject stPos = Make.Obj("StartPoint");
        pc.stPos = stPos.transform;
        return player;
    }

    /// <summary>
    /// Makes a trigger box child of the player, 1.5 by 1.4 by 1.6, centred 1 up at the given z;
    /// with z = 1.5 it covers z 0.7 to 2.3 in player space.
    /// </summary>
    static GameObject Trigger(string name, GameObject player, float z)
    {
        GameObject g = Make.Obj(name, player);
        BoxCollider box = Make.Collider<BoxCollider>(g, true);
        box.center = new Vector3(0, 1, z);
        box.size = new Vector3(1.5f, 1.4f, 1.6f);
        return g;
    }

    static void BuildHud(GameObject canvas, GameManager gm, PlayerController pc)
    {
        Make.Obj("SingleJoyBack", canvas).AddComponent<GUITexture>();
        Make.Obj("Joystick", canvas).AddComponent<Joystick>();
        // The red overlay starts fully transparent (alpha 0).
        FadeRed red = Make.Icon("FadeRed", canvas, new Color(1, 0, 0, 0)).gameObject.AddComponent<FadeRed>();
        red.intensity = 0.5f;
        red.speed = 1;
        Image fadeDeath = Make.Icon("FadeDeath", canvas, new Color(0, 0, 0, 0));
        // The death overlay also starts transparent, and its Image is disabled besides; its object
        // goes to pc.FadeDeath.
        fadeDeath.enabled = false;
        FadeRed death = fadeDeath.gameObject.AddComponent<FadeRed>();
        death.intensity = 1;
        death.speed = 0.3f;
        pc.FadeDeath = fadeDeath.gameObject;

        GameObject hud = Make.Panel("ScreenGame", canvas, true);
        gm.screenGame = hud;
        pc.barHealth = Make.Bar("HealthBar", hud);
        pc.barEnergy = Make.Bar("EnergyBar", hud);
        pc.barFood = Make.Bar("FoodBar", hud);
        pc.barWater = Make.Bar("WaterBar", hud);
        gm.xpBar = Make.Bar("XPBar", hud);
        gm.ageBar = Make.Bar("AgeBar", hud);
        gm.CurrencyText = Make.Label("Currency", hud);
        pc.counterLEVEL = Make.Label("Level", hud);
        pc.TEXTMISS = Make.Label("MissionInfo", hud);
        pc.TEXTINFO = Make.Label("Info", hud);
        // ActiveQuests is the only HUD label built with starting text, "0"; the others start
        // empty.
        pc.activeQuests = Make.Label("ActiveQuests", hud, "0");
        pc.inHp = Stat("HealthWarning", hud);
        pc.ibEn = Stat("EnergyWarning", hud);
        pc.inFd = Stat("FoodWarning", hud);
        pc.inWt = Stat("WaterWarning", hud);

        Make.Btn("Attack", hud, pc.PlayerAttack);
        Make.Btn("Jump", hud, pc.PlayerJump);
        // The four skill buttons take (energy, cooldown) pairs: Sprint 10 and 10, Heal 80 and 20,
        // Swipe 45 and 5, BackKick 25 and 5. Sprint's button is kept by nothing.
        Skill("Sprint", hud, pc.PlayerRun, 10, 10);
        pc.btnHeal = Skill("Heal", hud, pc.SpellHeal, 80, 20);
        pc.btnSwipe = Skill("Swipe", hud, pc.SpellSwipe, 45, 5);
        pc.btnBeckAttack = Skill("BackKick", hud, pc.SpellBeckAttack, 25, 5);
        // Eat and Quest start inactive and go to the controller as objects.
        pc.btnFood = Make.Btn("Eat", hud, pc.PlayerFood, false).gameObject;
        pc.btnGetQuest = Make.Btn("Quest", hud, pc.GetQuest, false).gameObject;
        pc.takeQ = new Sprite("take");
        pc.giveQ = new Sprite("give");

        GameObject menu = Make.Obj("GameMenu", hud);
        // The lambda reads gm.screenPause only when clicked. BuildScreens assigns it right after
        // BuildHud, so it is set before any press.
        Make.Btn("Pause", menu, () => { gm.ChangeState("Pause"); gm.screenPause.SetActive(true); });
        Make.Btn("Finish", menu, pc.WINWIN);
    }

    /// <summary>
    /// A warning icon: white at alpha 0 so it starts unseen, with a fadeStats on it.
    /// </summary>
    static fadeStats Stat(string name, GameObject hud)
    {
        return Make.Icon(name, hud, new Color(1, 1, 1, 0)).gameObject.AddComponent<fadeStats>();
    }

    /// <summary>A skill button: its press runs the skill and starts its cooldown overlay.</summary>
    static Button Skill(string name, GameObject hud, System.Action skill, int energy, int cooldown)
    {
        btnCd cd = null;
        Button b = Make.Btn(name, hud, () => { skill(); cd.SetTimer(cooldown); });
        // The cooldown overlay is a filled, disabled Image that is a child of the button itself.
        Image overlay = Make.Bar(name + "Cooldown", b.gameObject);
        overlay.enabled = false;
        cd = overlay.gameObject.AddComponent<btnCd>();
        cd.energy = energy;
        cd.startTimer = cooldown;
        return b;
    }

    static void BuildScreens(GameObject canvas, GameManager gm, PlayerController pc)
    {
        gm.screenPause = Make.Panel("ScreenPause", canvas, false);
        Make.Btn("Resume", gm.screenPause, () => { gm.screenPause.SetActive(false); gm.ChangeState("Play"); });
        // Menu and LevelList call the same LoadMenu and differ only by its argument, 0 or 1.
        Make.Btn("Menu", gm.screenPause, () => gm.LoadMenu(0));
        Make.Btn("LevelList", gm.screenPause, () => gm.LoadMenu(1));
        Make.Btn("WebPage", gm.screenPause, () => gm.OpenGameURL(gm.gameURL));

        gm.screenWin = Make.Panel("ScreenWin", canvas, false);
        gm.MoneyEarned = Make.Label("MoneyEarned", gm.screenWin);
        Make.Btn("Next", gm.screenWin, gm.LevelNext);

        gm.screenLose = Make.Panel("ScreenLose", canvas, false);
        Make.Btn("PlayAgain", gm.screenLose, gm.kkkk);
        gm.adsDeadBtn = Make.Btn("WatchAd", gm.screenLose, gm.WatchAndRestart).gameObject;
        Make.Btn("Restart", gm.screenLose, gm.LevelRestart);
        Make.Btn("Reborn", gm.screenLose, gm.Reborn);

        // The tutorial panel is built active. Its Done button saves the tutorial through gm, hides
        // the panel and returns to the Play state.
        gm.totObj = Make.Panel("Tutorial", canvas, true);
        Make.Label("HintMove", gm.totObj, "Hold the joystick to walk, push it far to run").gameObject.AddComponent<TutorSc>();
        Make.Label("HintFight", gm.totObj, "Attack animals, eat and drink to grow up").gameObject.AddComponent<TutorSc>();
        Make.Btn("TutorialDone", gm.totObj, () => { gm.SaveTutor(); gm.totObj.SetActive(false); gm.ChangeState("Play"); });

        pc.newLevelWindow = Make.Panel("NewLevel", canvas, false);
        Make.Label("NewLevelText", pc.newLevelWindow, "New level!");
        // Closing the new-level window also calls gm.recountInfo after the state change.
        Make.Btn("NewLevelClose", pc.newLevelWindow, () => { pc.newLevelWindow.SetActive(false); gm.ChangeState("Play"); gm.recountInfo(); });

        // The grown-up panel is also the quest offer window.
        pc.grownUp = Make.Panel("GrownUp", canvas, false);
        gm.grewUpText = Make.Label("GrewUpText", pc.grownUp);
        // The four multiplier labels go to gm.mults in the order Health, Food, Water, Energy, at
        // indices 0 to 3.
        gm.mults = new Text[4];
        string[] mults = { "HealthMult", "FoodMult", "WaterMult", "EnergyMult" };
        for (int i = 0; i < 4; i++) gm.mults[i] = Make.Label(mults[i], pc.grownUp);
        // ItemCount is a child of ItemImage, so it is hidden whenever the image is.
        pc.itemImage = Make.Icon("ItemImage", pc.grownUp, Color.white).gameObject;
        pc.itemImage.SetActive(false);
        pc.itemCount = Make.Label("ItemCount", pc.itemImage);
        pc.reburthBtn = Make.Btn("GrownUpReborn", pc.grownUp, gm.Reborn, false).gameObject;
        Make.Btn("GrownUpClose", pc.grownUp, () => { pc.grownUp.SetActive(false); gm.ChangeState("Play"); });
        // Agree and Disagree each run the controller's answer first, then hide the panel and
        // return to Play, the same close steps as GrownUpClose.
        Make.Btn("Agree", pc.grownUp, () => { pc.Agree(); pc.grownUp.SetActive(false); gm.ChangeState("Play"); });
        Make.Btn("Disagree", pc.grownUp, () => { pc.Disagree(); pc.grownUp.SetActive(false); gm.ChangeState("Play"); });

        gm.allyDeath = Make.Panel("AllyDeath", canvas, false);
        Make.Label("AllyDeathText", gm.allyDeath, "A horse of your herd has died");
        Make.Btn("AllyDeathClose", gm.allyDeath, () => gm.allyDeath.SetActive(false));
    }

    static void BuildWorld(GameObject canvas, GameManager gm, PlayerController pc, GameObject player)
    {
        // An empty root object named _Bots, given nothing else here.
        Make.Obj("_Bots");
        // Each bot is built and stored under its name before Place below loads by name. Health
        // max: bear 120, wolf 50, fox 35, stag 60, boar 60.
        AddBot("BotBear", 120, 100);
        AddBot("BotWolf", 50, 50);
        AddBot("BotFox", 35, 35);
        AddBot("BotStag", 60, 40);
        AddBot("BotBoar", 60, 45);
        // The three "food" items get a one-health BotController in AddFood; the water barrel gets
        // only its tag and collider.
        AddFood("FoodPumpkin", "food");
        AddFood("FoodGrass", "food");
        AddFood("FoodGrain", "food");
        AddFood("WaterBarrel", "water");

        // Spawn points: a village to the east, forest all around it.
        SpawnBotInit spawner = Make.Obj("Spawner").AddComponent<SpawnBotInit>();
        spawner.step = 2;
        // The village trigger is centred at (80, 0, 0) under the spawner, with radius 40, so it
        // reaches x 40 to 120.
        GameObject village = Make.Obj("VillageCenter", spawner.gameObject, 80, 0, 0);
        Make.Collider<SphereCollider>(village, true).radius = 40;
        spawner.VillageCenter = village.transform;
        for (int i = 0; i < 8; i++)
        {
            // a steps through eight angles 45 degrees apart, and Cos(a - PI/2) equals Sin(a).
            // Village points ring (80, 0) at radius 25; near and far points ring the origin at 60
            // and 100. At i = 2 (a = PI/2), these are (80, 25), (0, 60) and (0, 100).
            float a = i * Mathf.PI / 4;
            SpawnPoint("VillageSpawn" + i, spawner.gameObject, 80 + 25 * Mathf.Cos(a), 25 * Mathf.Cos(a - Mathf.PI / 2));
            SpawnPoint("NearSpawn" + i, spawner.gameObject, -60 * Mathf.Cos(a), 60 * Mathf.Cos(a - Mathf.PI / 2));
            SpawnPoint("FarSpawn" + i, spawner.gameObject, -100 * Mathf.Cos(a), 100 * Mathf.Cos(a - Mathf.PI / 2));
        }

        // Near the start, as a level has them.
        Place("FoodPumpkin", 0, 6);
        Place("WaterBarrel", -6, 0);
        // The fox placed 14 ahead of the start is the only placed bot with iNeed set.
        Place("BotFox", 0, 14).GetComponent<BotController>().iNeed = true;

        // The minimap.
        Radar radar = Make.Icon("Radar", canvas, Color.white).gameObject.AddComponent<Radar>();
        // Ten animal markers and three of each quest kind, as many as the quest givers in
        // BuildQuests; all start as white at alpha 0.
        radar.gr = Markers("AnimalMarker", radar.gameObject, 10);
        radar.takequest = Markers("TakeQuestMarker", radar.gameObject, 3);
        radar.givequest = Markers("GiveQuestMarker", radar.gameObject, 3);
        radar.inactivve = Markers("QuestMarker", radar.gameObject, 3);
        Make.Icon("MapArrow", canvas, Color.white).gameObject.AddComponent<Map_ArrowRotator>();

        // Portals, a pair.
        GameObject portalA = Make.Obj("PortalA", null, 20, 0, -20);
        GameObject portalB = Make.Obj("PortalB", null, -150, 0, 150);
        Make.Collider<BoxCollider>(portalA, true).size = new Vector3(2, 3, 2);
        Make.Collider<BoxCollider>(portalB, true).size = new Vector3(2, 3, 2);
        portalA.AddComponent<portalBehavior>().exit = Make.Obj("PortalAExit", null, -150, 0, 145).transform;
        portalB.AddComponent<portalBehavior>().exit = Make.Obj("PortalBExit", null, 20, 0, -15).transform;

        // Trees culled by distance, billboards, a timed effect and a tinted barn.
        for (int i = 0; i < 6; i++)
        {
            // Six trees at z = -10 and x from -20 to -220 in steps of 40. Their "Tree" tag is the
            // one the camera's Optimizer was given.
            GameObject tree = Make.Obj("Tree" + i, null, -20 - 40 * i, 0, -10);
            tree.tag = "Tree";
            Make.Collider<BoxCollider>(tree);
        }
        GameObject sign = Make.Obj("VillageSign", null, 30, 0, 5);
        Make.Collider<BoxCollider>(sign);
        sign.AddComponent<lookatCam>();
        GameObject scarecrow = Make.Obj("Scarecrow", null, 40, 0, -5);
        Make.Collider<BoxCollider>(scarecrow);
        scarecrow.AddComponent<looker>();
        GameObject effect = Make.Obj("SpellEffect", null, 3, 0, 3);
        Make.Collider<SphereCollider>(effect, true);
        // The effect's trigger sphere carries a spell duration of 3.
        effect.AddComponent<SC_SpellDuration>().spellDuration = 3;
        GameObject barn = Make.Obj("Barn", null, 90, 0, 10);
        Make.Collider<BoxCollider>(barn).size = new Vector3(8, 5, 8);
        // The barn gets its own new Material, not shared with anything else.
        barn.AddComponent<MeshRenderer>().sharedMaterial = new Material("Barn");
        barn.AddComponent<RenderColor>();
    }

    /// <summary>
    /// Builds n icons named name0, name1 and so on under the radar, each white at alpha 0; with n =
    /// 3 they are name0 to name2.
    /// </summary>
    static GameObject[] Markers(string name, GameObject radar, int n)
    {
        GameObject[] found = new GameObject[n];
        for (int i = 0; i < n; i++) found[i] = Make.Icon(name + i, radar, new Color(1, 1, 1, 0)).gameObject;
        return found;
    }

    /// <summary>
    /// A spawn point at y = 0 under the given parent, with a mesh renderer, mesh filter and
    /// SpawnBot.
    /// </summary>
    static void SpawnPoint(string name, GameObject parent, float x, float z)
    {
        GameObject g = Make.Obj(name, parent, x, 0, z);
        g.AddComponent<MeshRenderer>();
        g.AddComponent<MeshFilter>();
        g.AddComponent<SpawnBot>();
    }

    /// <summary>
    /// Instantiate names the copy with a "(Clone)" suffix; resetting the name makes it equal to the
    /// resource name.
    /// </summary>
    static GameObject Place(string resource, float x, float z)
    {
        GameObject g = Object.Instantiate((GameObject)Resources.Load(resource), new Vector3(x, 0, z), Quaternion.identity);
        g.name = resource;
        return g;
    }

    /// <summary>
    /// An animal: a body capsule along Z plus a small box 1.2 up and 1 ahead, both on the same
    /// object, and a Head child just in front of that box at z = 1.1.
    /// </summary>
    static void AddBot(string name, float health, int unused)
    {
        GameObject bot = Make.Obj(name);
        bot.tag = "Animal";
        bot.AddComponent<Animation>();
        bot.AddComponent<Rigidbody>();
        CapsuleCollider body = Make.Collider<CapsuleCollider>(bot);
        body.center = new Vector3(0, 0.8f, 0);
        body.direction = 2;
        body.height = 2;
        BoxCollider headBox = Make.Collider<BoxCollider>(bot);
        headBox.center = new Vector3(0, 1.2f, 1);
        headBox.size = new Vector3(0.5f, 0.5f, 0.5f);
        BotController botc = bot.AddComponent<BotController>();
        botc.healthMax = health;
        botc.distToFollow = 20;
        botc.distToAttack = 2.5f;
        botc.speedAnimal = 1;
        botc.head = Make.Obj("Head", bot, 0, 1.2f, 1.1f);
        // The health bar floats 2.5 above the bot, and its Fill and Back children are the
        // transforms the indicator is given.
        GameObject bar = Make.Obj("HealthBar", bot, 0, 2.5f, 0);
        HealthIndicator indicator = bar.AddComponent<HealthIndicator>();
        indicator.botc = botc;
        indicator.ind = Make.Obj("Fill", bar).transform;
        indicator.indb = Make.Obj("Back", bar).transform;
        Host.AddResource(name, bot);
    }

    /// <summary>
    /// An eatable or drinkable object: a box raised 0.5. Only the "food" tag adds an Animation and
    /// a BotController with 1 max health whose head is the object itself.
    /// </summary>
    static void AddFood(string name, string tag)
    {
        GameObject food = Make.Obj(name);
        food.tag = tag;
        Make.Collider<BoxCollider>(food).center = new Vector3(0, 0.5f, 0);
        if (tag == "food")
        {
            food.AddComponent<Animation>();
            BotController botc = food.AddComponent<BotController>();
            botc.healthMax = 1;
            botc.head = food;
        }
        Host.AddResource(name, food);
    }

    static void BuildQuests(GameObject canvas, GameManager gm, PlayerController pc)
    {
        GameObject list = Make.Panel("QuestList", canvas, false);
        sortQuests sorter = list.AddComponent<sortQuests>();
        // The Quests button is on the game HUD and calls ShowProgress before the list is shown.
        Make.Btn("Quests", gm.screenGame, () => { pc.ShowProgress(); list.SetActive(true); });
        Make.Btn("QuestListClose", list, () => list.SetActive(false));

        // The apple icon is at index 0 and the chest icon at index 1; both start hidden. The chest
        // giver passes 1 as its item number and the others pass 0.
        GameObject[] icons = { Make.Icon("AppleIcon", canvas, Color.white).gameObject, Make.Icon("ChestIcon", canvas, Color.white).gameObject };
        foreach (GameObject icon in icons) icon.SetActive(false);

        // One quest item object, a trigger sphere raised 0.5 with sound and an inactive Magic
        // child, goes to Host.Prefab and is shared by all three givers.
        GameObject item = Make.Obj("QuestItem");
        Make.Collider<SphereCollider>(item, true).center = new Vector3(0, 0.5f, 0);
        item.AddComponent<AudioSource>();
        itemBehaviour behaviour = item.AddComponent<itemBehaviour>();
        behaviour.magic = Make.Panel("Magic", item, false);
        Host.Prefab(item);

        // The chest sits in the world at (-25, 0, 25) as a big item with which set to 1.
        GameObject bigItem = Make.Obj("Chest", null, -25, 0, 25);
        Make.Collider<SphereCollider>(bigItem, true).center = new Vector3(0, 0.5f, 0);
        bigItem.AddComponent<AudioSource>();
        itemBehaviour big = bigItem.AddComponent<itemBehaviour>();
        big.magic = Make.Panel("ChestMagic", bigItem, false);
        big.isBig = true;
        big.which = 1;

        // Giver arguments are position, then type, item number and count: apples 0, 0, 5; wolves
        // 2, 0, 2; chest 1, 1, 1.
        gm.questGivers = new[]
        {
            Giver("QuestGiverApples", 8, 8, 0, 0, 5, "Collect 5 apples for me", icons, item, list),
            Giver("QuestGiverWolves", -8, 8, 2, 0, 2, "Defeat 2 wolves", icons, item, list),
            Giver("QuestGiverChest", 8, -8, 1, 1, 1, "Find the old chest", icons, item, list),
        };
        sorter.quests = new GameObject[3];
        // The sorter gets each giver's progress label in the same order as gm.questGivers; this
        // relies on Giver having set questListText on every giver.
        for (int i = 0; i < 3; i++) sorter.quests[i] = gm.questGivers[i].GetComponent<questgiver>().questListText.gameObject;
    }

    /// <summary>
    /// A quest giver: a tagged object with a box raised 1 and a questgiver holding the quest's
    /// fields.
    /// </summary>
    static GameObject Giver(string name, float x, float z, int type, int number, int count, string text, GameObject[] icons, GameObject item, GameObject list)
    {
        GameObject g = Make.Obj(name, null, x, 0, z);
        g.tag = "Questgiver";
        Make.Collider<BoxCollider>(g).center = new Vector3(0, 1, 0);
        questgiver q = g.AddComponent<questgiver>();
        q.questType = type;
        q.itemNumber = number;
        q.numberOfItems = count;
        q.questText = text;
        q.itemsImages = icons;
        q.item = item;
        // The progress label is a child of the quest list, so it shows only while that panel is
        // open.
        q.questListText = Make.Label(name + "Progress", list);
        return g;
    }

    static void BuildHerd(GameObject canvas, GameManager gm, PlayerController pc, GameObject player)
    {
        // The herd trigger is a sphere of radius 3 around the player, 1 up, and moves with it as a
        // child.
        GameObject herd = Make.Obj("HerdTrigger", player);
        SphereCollider sphere = Make.Collider<SphereCollider>(herd, true);
        sphere.center = new Vector3(0, 1, 0);
        sphere.radius = 3;
        neutralToAlly recruit = herd.AddComponent<neutralToAlly>();
        recruit.plGm = gm.gameObject;
        recruit.btnGetAlly = Make.Btn("Recruit", gm.screenGame, recruit.GetOverHere, false).gameObject;
        // Recruit and Breed both start inactive and both call GetOverHere. pc.btnGetAlly gets the
        // very same Recruit object.
        recruit.btnGetChild = Make.Btn("Breed", gm.screenGame, recruit.GetOverHere, false).gameObject;
        pc.btnGetAlly = recruit.btnGetAlly;
        // The herd fade is white at alpha 0 with its Image disabled, like the death overlay in
        // BuildHud.
        Image fade = Make.Icon("FadeToSex", canvas, new Color(1, 1, 1, 0));
        fade.enabled = false;
        recruit.fadeToSex = fade.gameObject.AddComponent<FadeRed>();
        recruit.fadeToSex.intensity = 1;
        recruit.fadeToSex.speed = 0.5f;

        GameObject prompt = Make.Obj("HerdPrompt");
        GameObject promptText = Make.Label("HerdPromptText", prompt).gameObject;
        // The prompt label's TutorSc gets iMustKillMyParent set, and this label is also
        // recruit.textLvl.
        promptText.AddComponent<TutorSc>().iMustKillMyParent = true;
        recruit.textLvl = promptText;
        recruit.allyConvas = Host.Prefab(prompt);

        // The foal is built like any horse, at the origin, then handed to Host.Prefab as the child
        // template. The wild horses are neutral; the mother at (-3, -3) is the only ally and goes
        // to pc.mommy.
        recruit.hChild = Host.Prefab(Horse("Foal", 0, 0, false));
        Horse("WildHorse1", 10, -4, false);
        Horse("WildHorse2", -10, -6, false);
        pc.mommy = Horse("Mother", -3, -3, true);
    }

    /// <summary>
    /// A herd horse. Its 10-radius trigger sphere is enabled only for allies. Each horse gets its
    /// own body Material and two textures, unlike the player's shared skin.
    /// </summary>
    static GameObject Horse(string name, float x, float z, bool ally)
    {
        GameObject g = Make.Obj(name, null, x, 0, z);
        g.tag = ally ? "ally" : "neutral";
        g.AddComponent<Rigidbody>();
        CapsuleCollider body = Make.Collider<CapsuleCollider>(g);
        body.radius = 0.8f;
        body.center = new Vector3(0, 0.86f, 0.27f);
        body.direction = 2;
        SphereCollider spot = Make.Collider<SphereCollider>(g, true);
        spot.radius = 10;
        spot.enabled = ally;
        allyScript a = g.AddComponent<allyScript>();
        a.isAlly = ally;
        a.turnSpeed = 30;
        a.damage = 1;
        a.anim = g.AddComponent<Animation>();
        a.stayAnims = new[] { "Horse_Armature_horse_stay", "Horse_Armature_horse_eat" };
        a.mat = Make.Obj(name + "Body", g).AddComponent<SkinnedMeshRenderer>();
        a.mat.sharedMaterial = new Material("Horse");
        a.horseTexture = new[] { new Texture("HorseBay"), new Texture("HorseGrey") };
        a.plane = Make.Obj(name + "Plane", g);
        return g;
    }

    static void BuildShops(GameObject canvas, GameManager gm, PlayerController pc, UpgradeManager um, MissionManager mm, Material horseSkin)
    {
        // Missions.
        mm.misWindow = Make.Panel("MissionWindow", canvas, true);
        mm.misText = Make.Label("MissionText", mm.misWindow);
        mm.misProgress = Make.Label("MissionProgress", mm.misWindow);
        mm.misCountText = Make.Label("MissionReward", mm.misWindow);
        mm.misBtn = Make.Obj("MissionButton", mm.misWindow);

        // The upgrade shop.
        GameObject shop = Make.Panel("Shop", canvas, false);
        pc.Shop = shop;
        Make.Btn("ShopOpen", gm.screenGame, () => shop.SetActive(true));
        Make.Btn("ShopClose", shop, () => shop.SetActive(false));
        um.barHealthUpgrade = Make.Bar("HealthUpgrade", shop);
        um.barWaterUpgrade = Make.Bar("WaterUpgrade", shop);
        um.barAgilityUpgrade = Make.Bar("AgilityUpgrade", shop);
        um.barFoodUpgrade = Make.Bar("FoodUpgrade", shop);
        um.healthCountText = Make.Label("HealthPrice", shop);
        um.waterCountText = Make.Label("WaterPrice", shop);
        um.agilityCountText = Make.Label("AgilityPrice", shop);
        um.foodCountText = Make.Label("FoodPrice", shop);
        // The shop buttons pass short codes to UpgradeButton: "hp", "ag", "fd", "s1", "s2", "s3"
        // and "Horn".
        Make.Btn("BuyHealth", shop, () => um.UpgradeButton("hp"));
        Make.Btn("BuyAgility", shop, () => um.UpgradeButton("ag"));
        Make.Btn("BuyFood", shop, () => um.UpgradeButton("fd"));
        Make.Btn("BuyHeal", shop, () => um.UpgradeButton("s1"));
        Make.Btn("BuySwipe", shop, () => um.UpgradeButton("s2"));
        Make.Btn("BuySearch", shop, () => um.UpgradeButton("s3"));
        Make.Btn("BuyHorn", shop, () => um.UpgradeButton("Horn"));
        // Cost labels in the order heal 1000, swipe 7000, search 3000.
        um.SkillsCostTexts = new[]
        {
            Make.Label("HealCost", shop, "1000").gameObject, Make.Label("SwipeCost", shop, "7000").gameObject,
            Make.Label("SearchCost", shop, "3000").gameObject,
        };
        // For heal, the open and closed markers are labels, while the other skills use panels,
        // open active and closed inactive.
        um.btnHealOpen = Make.Label("HealOpen", shop, "open").gameObject;
        um.btnHealClose = Make.Label("HealClosed", shop, "from level 11").gameObject;
        um.btnSwipeOpen = Make.Panel("SwipeOpen", shop, true);
        um.btnSwipeClose = Make.Panel("SwipeClosed", shop, false);
        um.btnSearchOpen = Make.Panel("SearchOpen", shop, true);
        um.btnSearchClose = Make.Panel("SearchClosed", shop, false);
        um.btnHornOpen = Make.Panel("HornOpen", shop, true);
        um.btnHornClose = Make.Panel("HornClosed", shop, false);
        // These are the HUD skill buttons from BuildHud. The search slot gets the back-kick
        // button. All three are hidden here, though Skill built them active.
        um.btnHeal = pc.btnHeal.gameObject;
        um.btnSwipe = pc.btnSwipe.gameObject;
        um.btnSearch = pc.btnBeckAttack.gameObject;
        foreach (GameObject skill in new[] { um.btnHeal, um.btnSwipe, um.btnSearch }) skill.SetActive(false);
        // The horn hangs on the player at (0, 2, 1); gm.PL was set by BuildPlayer.
        um.HornObject = Make.Obj("Horn", gm.PL, 0, 2, 1);

        // The skill-point panel: inactive until opened, since its Awake saves.
        GameObject points = Make.Panel("SkillPoints", canvas, false);
        SP_upgradeMenu sp = points.AddComponent<SP_upgradeMenu>();
        Make.Btn("SkillPointsOpen", gm.screenGame, () => points.SetActive(true));
        Make.Btn("SkillPointsClose", points, () => points.SetActive(false));
        sp.Text_AvailableSkillPoints = Make.Label("AvailableSP", points);
        sp.Text_SpNeedDamage = Make.Label("DamageCost", points);
        sp.Text_SpNeedSpeed = Make.Label("SpeedCost", points);
        sp.Text_SpNeedDash = Make.Label("DashCost", points);
        sp.Text_SpNeedHerd = Make.Label("HerdCost", points);
        sp.HerdMaxAmount = Make.Label("HerdLevel", points);
        // Skill indices: 0 damage, 1 speed, 2 dash, 3 herd, matching the bars below.
        sp.Button_UpgradeDamage = Make.Btn("UpgradeDamage", points, () => sp.BTN_UpgradeSkill(0));
        sp.Button_UpgradeSpeed = Make.Btn("UpgradeSpeed", points, () => sp.BTN_UpgradeSkill(1));
        sp.Button_UpgradeDash = Make.Btn("UpgradeDash", points, () => sp.BTN_UpgradeSkill(2));
        sp.Button_UpgradeHerd = Make.Btn("UpgradeHerd", points, () => sp.BTN_UpgradeSkill(3));
        sp.Bar_Damage = Make.Bar("DamageLevel", points);
        sp.Bar_Speed = Make.Bar("SpeedLevel", points);
        sp.Bar_Dash = Make.Bar("DashLevel", points);
        sp.Bar_Herd = Make.Bar("HerdLevelBar", points);
        Make.Btn("BuyXP", points, sp.BTN_BuyExp);
        Make.Btn("LvlUP", points, sp.LvlUP);

        // The skin shop.
        GameObject skins = Make.Panel("SkinShop", canvas, false);
        Make.Btn("SkinShopOpen", gm.screenGame, () => skins.SetActive(true));
        Make.Btn("SkinShopClose", skins, () => skins.SetActive(false));
        Make.Label("ShopCurrency", skins).gameObject.AddComponent<imurroryou>().gm = gm;
        // One preview Image is shared by the picker and by every skin tile as its colorPicker.
        Image preview = Make.Icon("ColorPreview", skins, Color.white);
        ColorPicker picker = Make.Obj("ColorPicker", skins).AddComponent<ColorPicker>();
        picker.preview = preview;
        string[] names = { "SkinBay", "SkinPinto", "SkinZebra" };
        Sprite[] sprites = new Sprite[3];
        Texture[] textures = new Texture[3];
        // The sprite and texture arrays are built once and shared by all three tiles, index i
        // holding skin i.
        for (int i = 0; i < 3; i++) { sprites[i] = new Sprite(names[i]); textures[i] = new Texture(names[i]); }
        viewBuy first = null;
        for (int i = 0; i < 3; i++)
        {
            // tile is declared inside the loop, so each button's lambda captures its own tile; a
            // variable declared outside would leave all three buttons calling the last tile.
            viewBuy tile = null;
            Button b = Make.Btn(names[i], skins, () => tile.buyTexture());
            tile = b.gameObject.AddComponent<viewBuy>();
            tile.id = i;
            tile.spArray = sprites;
            tile.textureArray = textures;
            // Each tile gets its own price and bought arrays. Tile i shows price textureCount[i],
            // so tile 1 shows "1500".
            tile.textureCount = new[] { 500, 1500, 3000 };
            tile.bought = new bool[3];
            tile.horseView = horseSkin;
            tile.colorPicker = preview;
            tile.colorCount = 300;
            tile.gm = gm;
            tile.cP = picker;
            tile.MyCoin = Make.Label(names[i] + "Price", b.gameObject, tile.textureCount[i].ToString()).gameObject;
            // first keeps tile 0. The loop always runs three times, so it is set before the colour
            // buttons use it.
            if (first == null) first = tile;
        }
        Make.Btn("BuyColor", skins, first.buyColor);
        Make.Btn("ResetColor", skins, first.resetColor);
        // The survival-only label gets an iDontNeed that holds gm.
        Make.Label("SurvivalOnly", skins, "survival").gameObject.AddComponent<iDontNeed>().gm = gm;
    }
}
