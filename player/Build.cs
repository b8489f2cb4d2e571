/*
 * Creates GameObjects and UI components in code. Each helper nests a new object under an optional
 * parent and returns the added component, so callers can assign fields and listeners in one
 * expression. Sprites are placeholders cut from fresh 4x4 textures and given names, so they can be
 * told apart only by name. Gambar chains Image and Sprites to give a ListGambarS its frames.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// Small helpers for building scene and prefab objects in code.
public static class Build
{
    /// <summary>
    /// A null parent leaves the object at the scene root. The object is switched off only after
    /// parenting, so an inactive child is still listed under its parent.
    /// </summary>
    public static GameObject Child(GameObject parent, string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform);
        if (!active)
            go.SetActive(false);
        return go;
    }

    public static T Add<T>(GameObject parent, string name, bool active = true) where T : Component
    {
        return Child(parent, name, active).AddComponent<T>();
    }

    /// <summary>
    /// Every call makes a new texture and sprite and caches nothing, so two calls with the same
    /// name give two distinct sprites.
    /// </summary>
    public static Sprite Sprite(string name)
    {
        Sprite s = UnityEngine.Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
        s.name = name;
        return s;
    }

    /// <summary>
    /// Names run from name0 to name(n-1). An n of 0 gives an empty array, and a negative n throws
    /// at the array allocation.
    /// </summary>
    public static Sprite[] Sprites(string name, int n)
    {
        Sprite[] s = new Sprite[n];
        for (int i = 0; i < n; i++)
            s[i] = Sprite(name + i);
        return s;
    }

    public static Text Text(GameObject parent, string name, string text = "", bool active = true)
    {
        Text t = Add<Text>(parent, name, active);
        t.text = text;
        return t;
    }

    public static Image Image(GameObject parent, string name, string sprite = null, bool active = true)
    {
        Image img = Add<Image>(parent, name, active);
        // With no sprite name, the sprite takes the object's own name.
        img.sprite = Sprite(sprite ?? name);
        return img;
    }

    // Image plus ListGambarS holding n placeholder sprites (name0..name{n-1}).
    public static ListGambarS Gambar(GameObject parent, string name, int n, bool active = true)
    {
        // The Image shows a sprite named name0. It is a separate object from gambar[0], though it
        // has the same name. For example, imgTeks with n 2 shows imgTeks0 and holds imgTeks0 and
        // imgTeks1.
        Image img = Image(parent, name, name + "0", active);
        ListGambarS lg = img.gameObject.AddComponent<ListGambarS>();
        lg.gambar = Sprites(name, n);
        return lg;
    }

    public static Button Button(GameObject parent, string name, UnityAction onClick, bool active = true)
    {
        return OnClick(Child(parent, name, active), onClick);
    }

    public static Button OnClick(GameObject go, UnityAction onClick)
    {
        Button b = go.AddComponent<Button>();
        b.onClick.AddListener(onClick);
        return b;
    }

    public static Toggle Toggle(GameObject parent, string name, UnityAction<bool> onChanged, bool isOn = true)
    {
        Toggle t = Add<Toggle>(parent, name);
        // isOn is set before the listener is added, so setting the starting value never calls
        // onChanged.
        t.isOn = isOn;
        t.onValueChanged.AddListener(onChanged);
        return t;
    }

    public static InputField Input(GameObject parent, string name)
    {
        return Add<InputField>(parent, name);
    }
}
