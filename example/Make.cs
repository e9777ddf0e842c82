// The host's part: small helpers with which the scene builders make the plainest objects.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Make
{
    /// <summary>
    /// The position is set as localPosition after parenting, so x, y and z are relative to the
    /// parent, or world coordinates when there is none.
    /// </summary>
    public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent.transform);
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    public static T Add<T>(GameObject g) where T : Component, new()
    {
        return g.AddComponent<T>();
    }

    /// <summary>
    /// Children added later under an inactive panel stay hidden until the panel is activated.
    /// </summary>
    public static GameObject Panel(string name, GameObject parent, bool active)
    {
        GameObject g = Obj(name, parent);
        g.SetActive(active);
        return g;
    }

    public static Text Label(string name, GameObject parent, string text = "")
    {
        Text t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// Filled type, so the image can be drawn partly filled.
    /// </summary>
    public static Image Bar(string name, GameObject parent)
    {
        Image i = Obj(name, parent).AddComponent<Image>();
        i.type = Image.Type.Filled;
        return i;
    }

    /// <summary>
    /// The sprite is named after the object, and the colour's alpha sets its starting visibility.
    /// </summary>
    public static Image Icon(string name, GameObject parent, Color color)
    {
        Image i = Obj(name, parent).AddComponent<Image>();
        i.sprite = new Sprite(name);
        i.color = color;
        return i;
    }

    /// <summary>A button whose onClick calls what the game's UI would call.</summary>
    public static Button Btn(string name, GameObject parent, Action onClick, bool active = true)
    {
        GameObject g = Obj(name, parent);
        g.AddComponent<Image>();
        Button b = g.AddComponent<Button>();
        // The listener is added before SetActive, so a button built inactive still runs onClick
        // once it is shown.
        b.onClick.AddListener(onClick);
        g.SetActive(active);
        return b;
    }

    public static T Collider<T>(GameObject g, bool trigger = false) where T : Collider, new()
    {
        T c = g.AddComponent<T>();
        c.isTrigger = trigger;
        return c;
    }

    /// <summary>
    /// Each name gets a child with one AudioSource; the array keeps the order of the names.
    /// </summary>
    public static GameObject[] Sounds(GameObject parent, params string[] names)
    {
        GameObject[] found = new GameObject[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            found[i] = Obj(names[i], parent);
            found[i].AddComponent<AudioSource>();
        }
        return found;
    }
}
