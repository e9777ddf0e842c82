// Builds the "menu" scene in code: the menu manager with its panels and level locks, the mode and
// level buttons, the web page buttons, the background, the spinning icon, the idle horse and Init.
using UnityEngine;
using UnityEngine.UI;
using uCPf;

public static class MenuScene
{
    public const string GameUrl = "https://example.com/horse-game";

    public static void Build()
    {
        GameObject init = Make.Obj("Init");
        init.AddComponent<Init>().prefs = Services();

        GameObject canvas = Make.Obj("Canvas");
        MenuManager menu = Make.Obj("MenuManager").AddComponent<MenuManager>();
        menu.textLoading = Make.Label("Loading", canvas, "Loading...").gameObject;
        menu.textLoading.SetActive(false);
        menu.not = Make.Label("NotAvailable", canvas, "Not available").gameObject;
        menu.not.SetActive(false);

        menu.modes = Make.Panel("Modes", canvas, true);
        menu.lvls = Make.Panel("Levels", canvas, false);
        Make.Btn("LevelList", menu.modes, () => { menu.modes.SetActive(false); menu.lvls.SetActive(true); });
        Make.Btn("Survival", menu.modes, menu.LoadSurvival);
        Make.Btn("Play", menu.modes, () => menu.modes.GetComponent<LevelLoader>().LoadLevel("game"));
        menu.modes.AddComponent<LevelLoader>();
        Make.Btn("WebPage", menu.modes, () => menu.OpenGameURL(GameUrl));
        Make.Btn("OpenBrowser", menu.modes, () => menu.modes.GetComponent<OpenBrowser>().OpenHTML(GameUrl));
        menu.modes.AddComponent<OpenBrowser>();

        menu.locked = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            int level = i + 1;
            GameObject button = Make.Btn("Level" + level, menu.lvls, () => menu.LoadLevel(level)).gameObject;
            menu.locked[i] = Make.Label("Locked" + level, button, "locked").gameObject;
        }
        // Level 1 is always open: its overlay is never shown.
        menu.locked[0].SetActive(false);
        Make.Btn("Back", menu.lvls, () => { menu.lvls.SetActive(false); menu.modes.SetActive(true); });

        GameObject background = Make.Obj("Background", canvas);
        background.AddComponent<Image>();
        background.AddComponent<GradationUI>();
        background.AddComponent<BackGroundEffect>();

        Make.Icon("Icon", canvas, Color.white).gameObject.AddComponent<IconRotater>();

        GameObject horse = Make.Obj("Horse");
        horse.AddComponent<Animation>();
        horse.AddComponent<panpam>().nameAnim = new[] { "idle0", "brrrr", "kopito", "idle" };
    }

    /// <summary>The analytics and ad objects that Init spawns in every scene.</summary>
    public static GameObject[] Services()
    {
        GameObject analytics = Make.Obj("Analytics");
        analytics.AddComponent<LANRIDORFlurry>();
        GameObject ads = Make.Obj("Ads");
        ads.AddComponent<GBNHZshow>();
        ads.AddComponent<AdsControl>();
        return new[] { Host.Prefab(analytics), Host.Prefab(ads) };
    }
}
