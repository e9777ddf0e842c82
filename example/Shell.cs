// The player's commands: click, joy, key, color, wait and show, one per line, each answered with
// what the player sees.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Shell
{
    /// <summary>
    /// Parsing and printing use the invariant culture, so "0.5" reads as a half and values print
    /// with a dot on any system locale.
    /// </summary>
    static readonly CultureInfo inv = CultureInfo.InvariantCulture;

    /// <summary>Registers the scenes and loads the menu, as the player starts the game.</summary>
    public static void Start()
    {
        Host.RegisterScene("menu", MenuScene.Build);
        Host.RegisterScene("game", GameScene.Build);
        Joystick.held = new Vector2(0, 0);
        Host.Boot("menu");
        // The first frame runs before the player sees the screen.
        Host.Frame();
    }

    public static string Run(string line)
    {
        // Runs of spaces are dropped, so "click  Play   Button" gives click, Play and Button, and
        // the name is joined again with single spaces.
        string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        // A blank line answers with an empty string, which Main does not print.
        if (w.Length == 0) return "";
        switch (w[0])
        {
            case "click": return Click(string.Join(" ", w.Skip(1)));
            case "joy":
                Joystick.held = new Vector2(float.Parse(w[1], inv), float.Parse(w[2], inv));
                return "joystick held at " + Joystick.held;
            case "key":
                // Key names ignore case, so "key space" presses KeyCode.Space; Host clears pressed
                // keys at the end of each frame, so the press lasts one frame.
                Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
                return "key " + w[1] + " down for the next frame";
            case "color":
                uCPf.ColorPicker picker = UnityEngine.Object.FindObjectOfType<uCPf.ColorPicker>();
                if (picker == null) return "no colour picker on screen";
                // Channels are Unity's 0 to 1 floats, so "color 1 0.5 0" picks orange; alpha is 1
                // from the three-argument Color constructor.
                picker.color = new Color(float.Parse(w[1], inv), float.Parse(w[2], inv), float.Parse(w[3], inv));
                return "picked " + picker.color;
            case "wait":
                // With no count one frame runs; each frame adds 0.02 s times timeScale, so "wait
                // 50" moves game time on by 1 s at normal speed.
                Host.Frames(w.Length > 1 ? int.Parse(w[1]) : 1);
                return "";
            case "show": return Show();
            default: return "commands: click NAME, joy X Y, key K, color R G B, wait N, show, quit";
        }
    }

    /// <summary>Presses the button as a touch would, then runs the frame it lands in.</summary>
    public static string Click(string name)
    {
        GameObject g = GameObject.Find(name);
        if (g == null) return "no active " + name + " on screen";
        Button b = g.GetComponent<Button>();
        if (b == null || !b.enabled) return name + " is not a button";
        if (!b.interactable) return name + " is not interactable";
        // Loads is noted before the listeners run, because a scene asked for by a listener only
        // loads at the end of the frame run below.
        int loads = Host.Loads;
        b.onClick.Invoke();
        Host.Frame();
        // A new scene shows after its first frame.
        if (Host.Loads != loads) Host.Frame();
        return "clicked " + name;
    }

    public static string Show()
    {
        StringBuilder s = new StringBuilder("scene " + Host.SceneName + "\n");
        GameObject player = GameObject.Find("Player");
        foreach (GameObject g in Host.Hierarchy().Where(o => o.activeInHierarchy))
        {
            Text t = g.GetComponent<Text>();
            if (t != null && t.enabled) s.Append("  text " + g.name + ": " + t.text + "\n");
            Image i = g.GetComponent<Image>();
            // A filled image shows as a bar, 0.5 printed as 0.50; otherwise an enabled, visible
            // image that is not on a button is listed only when it is tinted, moved or turned.
            if (i != null && i.enabled && i.type == Image.Type.Filled) s.Append("  bar " + g.name + ": " + i.fillAmount.ToString("0.00", inv) + "\n");
            else if (i != null && i.enabled && i.color.a > 0 && g.GetComponent<Button>() == null && (i.color != Color.white || Placed(g.transform) != ""))
                s.Append("  image " + g.name + ": " + Describe(i.color) + Placed(g.transform) + "\n");
            Button b = g.GetComponent<Button>();
            // A button shows as locked when not interactable, and names the sprite of an Image on
            // the same object.
            if (b != null) s.Append("  button " + g.name + (b.interactable ? "" : " (locked)") + (i != null && i.sprite != null ? " (" + i.sprite.name + ")" : "") + "\n");
            Animation a = g.GetComponent<Animation>();
            if (a != null) s.Append("  " + g.name + " plays " + string.Join(",", a.Cast<AnimationState>().Where(st => a.IsPlaying(st.name)).Select(st => st.name)) + "\n");
        }
        if (player != null)
            s.Append("player at " + player.transform.position + " heading " + player.transform.eulerAngles.y.ToString("0", inv) + "\n");
        if (UnityEngine.Object.FindObjectOfType<DayAndNight>() != null)
            s.Append("sky exposure " + RenderSettings.skybox.GetFloat("_Exposure").ToString("0.00", inv) + "\n");
        if (Camera.main != null) s.Append("camera field of view " + Camera.main.fieldOfView.ToString("0", inv) + "\n");
        foreach (GameObject g in Host.Hierarchy().Where(o => o.activeInHierarchy && (o.GetComponent<iAmYourMarck>() != null ||
            o.GetComponent<UnityEngine.Collider>() != null && o.GetComponent<UnityEngine.Collider>().enabled)))
        {
            // Objects at or below the player are skipped unless they carry iAmYourMarck; the
            // player's place is printed on its own line above.
            if (player != null && Below(g.transform, player.transform) && g.GetComponent<iAmYourMarck>() == null) continue;
            // Health is the x scale of the ind of the first HealthIndicator found on the object or
            // its children.
            HealthIndicator[] bar = g.GetComponentsInChildren<HealthIndicator>();
            s.Append("  " + g.name + " [" + g.tag + "] at " + g.transform.position + " heading " + g.transform.eulerAngles.y.ToString("0", inv) +
                (bar.Length == 0 ? "" : " health " + bar[0].ind.localScale.x.ToString("0.00", inv)) + "\n");
        }
        return s.ToString();
    }

    static bool Below(Transform t, Transform root)
    {
        for (; t != null; t = t.parent) if (t == root) return true;
        return false;
    }

    /// <summary>Where an image sits in its panel and how it is turned, when it is moved or turned.</summary>
    static string Placed(Transform t)
    {
        // A rotation counts as turned once w drops below 0.99999, a turn of about 0.51 degrees (2
        // × acos 0.99999 ≈ 0.0089 rad); an unmoved, unturned image gives an empty string.
        return (t.localPosition == Vector3.zero ? "" : " at " + t.localPosition) +
            (t.localRotation.w < 0.99999f ? " turned " + t.localRotation.eulerAngles : "");
    }

    static string Describe(Color c)
    {
        if (c == Color.yellow) return "yellow";
        if (c == Color.red) return "red";
        if (c == Color.gray) return "grey";
        if (c == Color.green) return "green";
        return c.ToString();
    }
}
