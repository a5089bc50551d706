// Plays the Unity host's part: small helpers that make scene objects in code, as the editor would
// hold them (names, components, child paths, inspector values and UI event wiring).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class SceneKit
{
    // World-space canvases (boards on the chalkboard, texts in the room): shown only when on screen.
    public static readonly HashSet<GameObject> worldCanvases = new HashSet<GameObject>();

    public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, float pitch = 0, float yaw = 0)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent.transform, false);
        g.transform.localPosition = new Vector3(x, y, z);
        g.transform.localRotation = Quaternion.Euler(pitch, yaw, 0);
        return g;
    }

    public static T Add<T>(GameObject g) where T : Component => g.AddComponent<T>();

    public static BoxCollider Box(GameObject g, float sx, float sy, float sz, float cy = 0, bool trigger = false)
    {
        var b = g.AddComponent<BoxCollider>();
        b.size = new Vector3(sx, sy, sz);
        b.center = new Vector3(0, cy, 0);
        b.isTrigger = trigger;
        return b;
    }

    public static GameObject Solid(string name, GameObject parent, float x, float y, float z, float sx, float sy, float sz, float cy = 0)
    {
        var g = Obj(name, parent, x, y, z);
        g.AddComponent<MeshRenderer>();
        Box(g, sx, sy, sz, cy);
        return g;
    }

    public static Text Label(GameObject parent, string name, string text)
    {
        var t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    // A button's label is a Text on the button itself (GetComponentInChildren finds it there).
    public static Button Btn(GameObject parent, string name, string label, params UnityAction[] onClick)
    {
        var g = Obj(name, parent);
        g.AddComponent<Text>().text = label;
        var b = g.AddComponent<Button>();
        foreach (var a in onClick) b.onClick.AddPersistentListener(a);
        return b;
    }

    public static Image Img(GameObject parent, string name, string sprite = null)
    {
        var i = Obj(name, parent).AddComponent<Image>();
        if (sprite != null) i.sprite = new Sprite(sprite);
        return i;
    }

    // A slider with "header/value" under it, as AIMatch and AudioSettings find them.
    public static Slider Sldr(GameObject parent, string name, string header, float value, UnityAction onChange = null)
    {
        var s = Obj(name, parent).AddComponent<Slider>();
        s.value = value;
        var h = Obj("header", s.gameObject);
        h.AddComponent<Text>().text = header;
        Label(h, "value", ((int)value).ToString());
        if (onChange != null) s.onValueChanged.AddPersistentListener(v => onChange());
        return s;
    }

    public static InputField Field(GameObject parent, string name, UnityAction onEndEdit)
    {
        var f = Obj(name, parent).AddComponent<InputField>();
        f.onEndEdit.AddPersistentListener(s => onEndEdit());
        return f;
    }

    // A panel that MoveBackAndForth slides in to endPoint (its on-screen place) and out again: it
    // starts one unit off screen.
    public static T Slide<T>(GameObject g) where T : MoveBackAndForth
    {
        var end = Obj(g.name + "_end", g.transform.parent != null ? g.transform.parent.gameObject : null);
        end.transform.position = g.transform.position;
        g.transform.position += new Vector3(1, 0, 0);
        var m = g.AddComponent<T>();
        m.endPoint = end;
        return m;
    }

    // A button that MoveBackAndForth slides in and out itself.
    public static Button SlidingBtn(GameObject canvas, string name, string label)
    {
        var b = Btn(canvas, name, label);
        Slide<MoveBackAndForth>(b.gameObject);
        return b;
    }

    public static GameObject Panel(string name, GameObject canvas, bool slides = true)
    {
        var g = Obj(name, canvas);
        if (slides) Slide<MoveBackAndForth>(g);
        return g;
    }

    public static GameObject WorldCanvas(string name, GameObject parent, float x, float y, float z, float yaw = 0)
    {
        var g = Obj(name, parent, x, y, z, 0, yaw);
        worldCanvases.Add(g);
        return g;
    }

    // The cup prefab: a trigger at the rim on the root (what Ball scores in and AI's rays see), a
    // solid body below it, and the drink (child 1, hidden on the water cups).
    public static GameObject Cup(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
    {
        var cup = Obj(name, parent, x, y, z);
        cup.AddComponent<MeshRenderer>();
        Box(cup, 0.09f, 0.07f, 0.09f, 0.125f, true);
        Solid("cup_body", cup, 0, 0, 0, 0.09f, 0.09f, 0.09f, 0.045f);
        Obj("drink", cup).AddComponent<MeshRenderer>();
        return cup;
    }

    public static GameObject BallPrefab(string name, GameObject parent, float mass, float gravityScale)
    {
        var g = Obj(name, parent);
        g.AddComponent<MeshRenderer>();
        g.AddComponent<SphereCollider>().radius = 0.02f;
        g.AddComponent<Rigidbody>().mass = mass;
        g.AddComponent<Ball>();
        g.AddComponent<CustomGravity>().gravityScale = gravityScale;
        return g;
    }

    public static AudioClip Clip(string name, float seconds = 1) => AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);
}
