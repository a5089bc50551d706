// Plays the Unity host's part: starts the build's first scene, runs frames at 60 a second and turns
// typed command lines into the player's input (touches, button presses, the back key), printing
// what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// At 60 frames a second, these 15 frames are a quarter of a second of game time.
    /// </summary>
    const int Settle = 15;      // frames run after each action, so its result is on screen
    /// <summary>
    /// The Began and Ended touches come on top of these, so one throw runs 8 one-frame touch steps
    /// and then the settle frames: 23 frames in all.
    /// </summary>
    const int SwipeSteps = 6;   // Moved frames of a swipe

    /// <summary>
    /// Every printed line goes here. Boot and Do replace it, so log messages raised while a command
    /// runs go to that command's writer.
    /// </summary>
    static TextWriter output = TextWriter.Null;
    /// <summary>
    /// These are the last scene name and loading line printed, so AfterFrame prints only changes. A
    /// new scene clears lastLoading, so its first loading line always prints.
    /// </summary>
    static string lastLoading, lastScene;
    /// <summary>
    /// This is the Advertisement.showCount already reported. A rise prints one line, however many
    /// shows came in that frame.
    /// </summary>
    static int lastAds;
    /// <summary>
    /// Every Frames call after a quit sees the request again; this keeps the quit notice to a
    /// single line.
    /// </summary>
    static bool quitShown;

    public static bool HasQuit => Engine.quitRequested;

    // Frames at the pace of a clock, as on the device (the start sets it; the tests run unpaced).
    public static bool RealTime;
    /// <summary>
    /// Restarted at each Frames call, so pacing measures from that call's first frame.
    /// </summary>
    static readonly System.Diagnostics.Stopwatch clock = new System.Diagnostics.Stopwatch();

    // Forgets everything, registers the scenes, loads scene 0 and runs the first frame.
    public static void Boot(TextWriter output = null)
    {
        // A null writer becomes TextWriter.Null, so writes before the first Do go nowhere instead
        // of failing.
        Game.output = output ?? TextWriter.Null;
        Engine.Reset();
        // Removing the handler before adding it keeps one subscription when Boot runs more than
        // once; removing a handler that was never added does nothing.
        Application.logMessageReceived -= OnLog;
        Application.logMessageReceived += OnLog;
        // Clearing these makes the first frame print the scene name and loading line again.
        lastLoading = lastScene = null;
        lastAds = 0;
        quitShown = false;
        Scenes.Register();
        SceneManager.LoadScene(0);
        // One frame runs after the load, so AfterFrame prints the starting scene straight away.
        Frames(1);
    }

    // Runs one typed line; what it shows goes to output.
    public static void Do(string line, TextWriter output)
    {
        Game.output = output;
        // Split with null separators splits on whitespace and drops empty entries, so "  tap
        // ball " becomes ["tap", "ball"].
        string[] w = (line ?? "").Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        // The command word is lower-cased, but the trimmed raw line is also passed so "type" can
        // keep its text's own spacing and case.
        try { Command(w[0].ToLowerInvariant(), w, (line ?? "").Trim()); }
        catch (Exception e)
        {
            // This keeps the first non-empty stack line that is not a System frame, so the message
            // points into game or host code.
            string at = (e.StackTrace ?? "").Split('\n').Select(x => x.Trim()).FirstOrDefault(x => x.Length > 0 && !x.StartsWith("at System."));
            output.WriteLine("error: " + e.GetType().Name + ": " + e.Message + (at != null ? " (" + at + ")" : ""));
        }
    }

    /// <summary>
    /// Each case's when-clause checks the word count and parses its numbers. A known command with
    /// wrong or unparsable arguments falls through to default and prints the usage line.
    /// </summary>
    static void Command(string cmd, string[] w, string line)
    {
        switch (cmd)
        {
            case "tap" when w.Length == 2: Tap(w[1]); break;
            case "click" when w.Length == 2: Click(w[1]); break;
            case "slide" when w.Length == 3 && TryFloat(w[2], out float v):
                // If no visible slider has this name, Ui has already printed why and nothing
                // changes.
                if (Ui<Slider>(w[1], "slider") is Slider s) { s.value = v; Frames(Settle); }
                break;
            case "pick" when w.Length == 3 && int.TryParse(w[2], out int i):
                if (Ui<Dropdown>(w[1], "dropdown") is Dropdown d)
                {
                    // With 3 options, the valid indexes are 0 to 2; an empty dropdown prints "0 to
                    // -1".
                    if (i < 0 || i >= d.options.Count) { output.WriteLine("dropdown " + w[1] + " has entries 0 to " + (d.options.Count - 1)); break; }
                    d.value = i;
                    Frames(Settle);
                }
                break;
            case "type" when w.Length >= 2:
                if (Ui<InputField>(w[1], "input field") is InputField f)
                {
                    // The search starts after the first space so the command word is skipped. For
                    // "type input_player1 Ann  Lee", the text becomes "Ann  Lee" with its inner
                    // spacing kept; with no text it becomes empty.
                    int at = line.IndexOf(w[1], line.IndexOf(' ')) + w[1].Length;
                    f.text = line.Substring(at).Trim();
                    // onEndEdit is invoked explicitly, as when the player finishes typing, so
                    // end-edit listeners see the new text.
                    f.onEndEdit.Invoke(f.text);
                    Frames(Settle);
                }
                break;
            // All four coordinates must parse here, so Num below never throws.
            case "throw" when w.Length == 5 && w.Skip(1).All(x => TryFloat(x, out _)):
                Swipe(Num(w[1]), Num(w[2]), Num(w[3]), Num(w[4]));
                break;
            case "back" when w.Length == 1:
                Input.PressKey(KeyCode.Escape);
                // The key press gets its own frame, followed by the usual settle frames.
                Frames(1 + Settle);
                break;
            case "wait" when w.Length == 2 && TryFloat(w[1], out float sec) && sec >= 0:
                // Seconds become frames at 60 a second, rounded up. The tiny subtraction stops
                // float error from adding a frame: 0.5 s gives 30 frames, 0.01 s gives 1, and 0
                // gives none.
                Frames((int)Math.Ceiling(sec * 60 - 1e-4));
                break;
            case "show" when w.Length == 1: Show(); break;
            default:
                output.WriteLine("commands: tap NAME | click NAME | slide NAME VALUE | pick NAME INDEX | type NAME TEXT | throw X1 Y1 X2 Y2 | back | wait SECONDS | show");
                break;
        }
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same whatever the machine's locale.
    /// </summary>
    static bool TryFloat(string s, out float v) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v);
    static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    // ---- frames ----

    static void Frames(int n)
    {
        clock.Restart();
        // The loop stops as soon as a quit is requested, so no frame runs after quitting.
        for (int i = 0; i < n && !Engine.quitRequested; i++)
        {
            // Frame i is due at i*1000/60 ms in integer maths (frame 3 at 50 ms). The clamp at
            // zero lets a late frame run at once instead of sleeping.
            if (RealTime) System.Threading.Thread.Sleep(Math.Max(0, (int)(i * 1000 / 60 - clock.ElapsedMilliseconds)));
            Engine.Frame();
            AfterFrame();
        }
        if (Engine.quitRequested && !quitShown) { quitShown = true; output.WriteLine("the game has quit"); }
    }

    static void AfterFrame()
    {
        var scene = SceneManager.GetActiveScene();
        // A scene change prints the new name and clears the loading line.
        if (scene.name != lastScene) { lastScene = scene.name; lastLoading = null; output.WriteLine("scene: " + scene.name); }
        // Loading progress is read only in build index 0, the loading scene.
        if (scene.buildIndex == 0)
        {
            var l = Engine.AllObjects().Select(g => g.GetComponent<LoadingScreenManager>()).FirstOrDefault(x => x != null);
            string now = l == null ? null : "loading " + l.precentage.text + "  " + l.loading_text.text;
            // The loading line prints only when its percentage or text changes.
            if (now != null && now != lastLoading) output.WriteLine(lastLoading = now);
        }
        if (Advertisement.showCount > lastAds) { lastAds = Advertisement.showCount; output.WriteLine("(an ad is shown)"); }
    }

    static void OnLog(string condition, string stackTrace, LogType type)
    {
        // Plain log messages print without a stack line; warnings, errors and exceptions get their
        // first non-System frame.
        if (type == LogType.Log) { output.WriteLine("log: " + condition); return; }
        string at = (stackTrace ?? "").Split('\n').Select(x => x.Trim()).FirstOrDefault(x => x.Length > 0 && !x.StartsWith("at System."));
        // The log type is lower-cased for the prefix, as in "warning: ...".
        output.WriteLine(type.ToString().ToLowerInvariant() + ": " + condition + (at != null ? " (" + at + ")" : ""));
    }

    // ---- input ----

    static void Touches(params UnityEngine.Touch[] t)
    {
        // Each touch set lasts exactly one frame, so a tap's Began and Ended touches fall on
        // successive frames.
        Input.SetTouches(t);
        Frames(1);
    }

    /// <summary>
    /// A touch with zero delta is a finger that has not moved.
    /// </summary>
    static UnityEngine.Touch T(Vector2 p, TouchPhase phase, Vector2 delta = default) =>
        new UnityEngine.Touch { position = p, phase = phase, deltaPosition = delta };

    static void Tap(string name)
    {
        // Only objects with an enabled collider are candidates, because Seen decides visibility
        // with a physics ray.
        var hits = Named(name).Where(g => g.activeInHierarchy && g.GetComponent<Collider>() != null && g.GetComponent<Collider>().enabled).ToList();
        if (hits.Count == 0) { output.WriteLine("there is no " + name + " in the room"); return; }
        // The first blocker found is kept for the message; a later candidate that is seen still
        // gets the tap.
        string blocker = null;
        foreach (var g in hits)
        {
            if (!Seen(g, out Vector3 p, out string other)) { blocker = blocker ?? other; continue; }
            // Began and then Ended at the same point makes a tap with no movement.
            Touches(T(p, TouchPhase.Began));
            Touches(T(p, TouchPhase.Ended));
            Frames(Settle);
            return;
        }
        // The message names the blocker if any candidate was hidden behind one; otherwise every
        // candidate was off screen or behind the camera.
        output.WriteLine(name + (blocker != null ? " is behind " + blocker : " is not on screen"));
    }

    // On screen and not hidden behind another collider, as a ray from the camera tells.
    static bool Seen(GameObject g, out Vector3 screen, out string blocker)
    {
        Camera cam = Camera.main;
        var col = g.GetComponent<Collider>();
        blocker = null;
        // The collider's centre is projected to screen pixels; a z of 0 or less means the point is
        // behind the camera.
        screen = cam != null && col != null ? cam.WorldToScreenPoint(Centre(col)) : Vector3.zero;
        // The point must be inside the screen, with width and height themselves excluded.
        if (cam == null || col == null || screen.z <= 0 || screen.x < 0 || screen.x >= Screen.width || screen.y < 0 || screen.y >= Screen.height) return false;
        // If the first hit along the camera ray is another collider, it becomes the blocker. No
        // hit at all still counts as seen.
        if (Physics.Raycast(cam.ScreenPointToRay(screen), out RaycastHit hit) && hit.collider != col) { blocker = hit.collider.name; return false; }
        return true;
    }

    /// <summary>
    /// Box and sphere colliders use their centre offset; any other collider uses its transform's
    /// origin.
    /// </summary>
    static Vector3 Centre(Collider c) =>
        c.transform.TransformPoint(c is BoxCollider b ? b.center : c is SphereCollider s ? s.center : Vector3.zero);

    static void Swipe(float x1, float y1, float x2, float y2)
    {
        // last holds the previous touch point, so each Moved touch carries its own step as
        // deltaPosition.
        Vector2 from = new Vector2(x1, y1), to = new Vector2(x2, y2), last = from;
        Touches(T(from, TouchPhase.Began));
        for (int i = 1; i <= SwipeSteps; i++)
        {
            // Step i lies i/6 of the way along. From (0,0) to (0,600), each step is 100 px and
            // each Moved delta is (0,100).
            Vector2 p = from + (to - from) * (i / (float)SwipeSteps);
            Touches(T(p, TouchPhase.Moved, p - last));
            last = p;
        }
        Touches(T(to, TouchPhase.Ended));
        Frames(Settle);
    }

    static void Click(string name)
    {
        // Outcomes come in order: the first visible interactable button is pressed, then "cannot
        // be pressed", then "not on screen", then OnGUI buttons, then "no button".
        var all = Named(name).Select(g => g.GetComponent<Button>()).Where(b => b != null).ToList();
        var shown = all.Where(b => Visible(b.gameObject)).ToList();
        var button = shown.FirstOrDefault(b => b.interactable);
        if (button != null)
        {
            // onClick is invoked directly, not through a touch at the button's position.
            button.onClick.Invoke();
            Frames(Settle);
            return;
        }
        if (shown.Count > 0) { output.WriteLine("button " + name + " cannot be pressed now"); return; }
        if (all.Count > 0) { output.WriteLine("button " + name + " is not on screen"); return; }
        // Buttons drawn by OnGUI (the on-screen log's "x"): a touch ending on the button.
        if (GUI.buttons.TryGetValue(name, out Rect r))
        {
            // GUI rects measure y from the top and touches from the bottom. Rect(10,20,30,40) on a
            // 480-high screen is touched at (25,440).
            var p = new Vector2(r.x + r.width / 2, Screen.height - r.y - r.height / 2);
            Touches(T(p, TouchPhase.Began));
            Touches(T(p, TouchPhase.Ended));
            Frames(Settle);
            return;
        }
        output.WriteLine("there is no button " + name);
    }

    static T Ui<T>(string name, string kind) where T : Component
    {
        // Ui prints why it returns null: a component exists but none is visible, or there is none
        // with that name.
        var all = Named(name).Select(g => g.GetComponent<T>()).Where(c => c != null).ToList();
        var c = all.FirstOrDefault(x => Visible(x.gameObject));
        if (c == null) output.WriteLine(all.Count > 0 ? kind + " " + name + " is not on screen" : "there is no " + kind + " " + name);
        return c;
    }

    // NAME is an object's name, or the end of its path ("item_info/info_bar/Button").
    static IEnumerable<GameObject> Named(string name)
    {
        // Parts are matched from the end upwards. "info_bar/Button" needs an object named Button
        // whose parent is info_bar; anything higher is free.
        string[] parts = name.Split('/');
        foreach (var g in Engine.AllObjects())
        {
            Transform t = g.transform;
            int i = parts.Length - 1;
            while (i >= 0 && t != null && t.name == parts[i]) { i--; t = t.parent; }
            // Results are yielded lazily, so every enumeration walks all objects again and sees
            // the current hierarchy.
            if (i < 0) yield return g;
        }
    }

    // ---- what the screen shows ----

    // Hidden: inactive, slid out by MoveBackAndForth, a world-space canvas off screen, the level
    // board behind another board, the popup text between its animations.
    static bool Visible(GameObject g)
    {
        if (!g.activeInHierarchy) return false;
        for (Transform t = g.transform; t != null; t = t.parent)
        {
            var m = t.GetComponent<MoveBackAndForth>();
            // A MoveBackAndForth more than 0.5 units from its endPoint counts as slid out.
            // MenuBallMovement is left out of this test.
            if (m != null && !(m is MenuBallMovement) && m.endPoint != null && Vector3.Distance(t.position, m.endPoint.transform.position) > 0.5f) return false;
            // Under a world-space canvas, the object's own position must project onto the screen.
            if (SceneKit.worldCanvases.Contains(t.gameObject) && !OnScreen(g)) return false;
            // The level board counts as hidden while any other board_ object is active.
            if (t.name == "board_levels" && Boards().Any(b => b.name != "board_levels")) return false;
        }
        // Popup text is visible only while its parent Animator's layer 0 is in the "Show" state.
        if (g.GetComponent<PopupText>() != null) return g.GetComponentInParent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Show");
        var anim = g.GetComponent<Animation>();
        // An object with an Animation counts as shown only while that animation plays.
        return anim == null || anim.isPlaying;
    }

    static IEnumerable<GameObject> Boards()
    {
        // Only active objects whose names start with "board_" are listed.
        return Engine.AllObjects().Where(g => g.name.StartsWith("board_") && g.activeInHierarchy);
    }

    // Rich text: green and red mark met and missed objectives; other tags are left out.
    static string Plain(string s) =>
        Regex.Replace(Regex.Replace(s ?? "", "<color=(green|red)>(.*?)</color>", "$2 [$1]"), "<[^>]*>", "").Trim().Replace("\n", " / ");

    /// <summary>
    /// Unlike Seen, this test includes the screen's right and top edges and casts no ray.
    /// </summary>
    static bool OnScreen(GameObject g)
    {
        Camera cam = Camera.main;
        Vector3 p = cam != null ? cam.WorldToScreenPoint(g.transform.position) : Vector3.zero;
        return g.activeInHierarchy && cam != null && p.z > 0 && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
    }

    /// <summary>
    /// An object "shows" something if it has a button, non-empty plain text, or an image with a
    /// sprite.
    /// </summary>
    static bool Shows(GameObject g) => Visible(g) && (g.GetComponent<Button>() != null ||
        Plain(g.GetComponent<Text>()?.text).Length > 0 || g.GetComponent<Image>()?.sprite != null);

    // The room as the camera sees it: where it stands, the cups, looks and objects to tap.
    static void ShowWorld(Camera cam)
    {
        // The candidates are the children of camera_positions, minus ball_customization and names
        // ending in "_ball", plus every camera_anchor and trick_change_angle object.
        var anchors = Named("camera_positions").SelectMany(r => r.transform.Cast<Transform>()).Where(t => !t.name.EndsWith("_ball") && t.name != "ball_customization")
            .Concat(Named("camera_anchor").Concat(Named("trick_change_angle")).Select(g => g.transform));
        // Turned is the angle between the anchor's and the camera's forward vectors, in degrees.
        // The clamp keeps Acos within its domain when rounding leaves the dot product just outside
        // -1..1.
        float Turned(Transform a) => (float)(Math.Acos(Mathf.Clamp(Vector3.Dot(a.forward, cam.transform.forward), -1, 1)) * 180 / Math.PI);
        // The anchor must be within 0.5 units and 45°. The ranking adds turn/100 to distance, so
        // an anchor 0.1 units off and 20° turned scores 0.3.
        var near = anchors.Where(a => Vector3.Distance(a.position, cam.transform.position) < 0.5f && Turned(a) < 45)
            .OrderBy(a => Vector3.Distance(a.position, cam.transform.position) + Turned(a) / 100).FirstOrDefault();
        string view = near == null ? "moving" : near.name;
        // For throw and defence, the anchor's z sign tells which end of the table it is at.
        if (near != null && (near.name == "throw" || near.name == "defence")) view += near.position.z < 0 ? " (near end)" : " (far end)";
        float turned = near == null ? 0 : Turned(near);
        // Turns of 3° or less are not reported.
        if (turned > 3) view += " turned " + Mathf.RoundToInt(turned) + "°";
        output.WriteLine("  view: " + view);
        var tappable = new[] { "ball", "Chalkboard", "door", "table", "Lootbox1", "Lootbox2", "Lootbox3" }
            .Where(n => Named(n).Any(g => g.activeInHierarchy && Seen(g, out _, out _))).ToList();
        if (tappable.Count > 0) output.WriteLine("  in view: " + string.Join(", ", tappable));
        if (view == "organize")
            output.WriteLine("  cups to organize at: " + string.Join(" ", Named("organize_cups").SelectMany(r => r.transform.Cast<Transform>())
                .Select(c => cam.WorldToScreenPoint(c.position)).Select(p => Mathf.RoundToInt(p.x) + "," + Mathf.RoundToInt(p.y))));
        if (view == "customize")
        {
            // Null propagation means a missing object, renderer or material prints as empty.
            string Look(GameObject g) => g?.GetComponent<MeshRenderer>()?.material?.name;
            var c = Engine.AllObjects().Select(g => g.GetComponent<CustomizeController>()).FirstOrDefault(x => x != null);
            if (c != null)
                output.WriteLine("  looks: table " + Look(c.table) + ", walls " + Look(c.walls) + ", floor " + Look(c.floor) + ", ball " +
                    Look(c.ball) + ", cups " + Look(c.cup) + ", music " + cam.GetComponent<AudioSource>().clip?.name);
        }
        // Lists ball clones on screen that are not yet thrown, or that have no Ball component.
        foreach (var b in Named("Ball(Clone)").Where(b => OnScreen(b) && !(b.GetComponent<Ball>()?.isThrown ?? false)))
            output.WriteLine("  ball in view: " + b.GetComponent<MeshRenderer>().material?.name);
        var drunk = cam.GetComponent<DrunkImageRender>();
        if (drunk != null && drunk.enabled && drunk.material != null)
            output.WriteLine("  drunk view: " + drunk.material.GetFloat("_Drunkness").ToString("0.00", CultureInfo.InvariantCulture));
        // Cups are counted by path, whether they are active or not.
        int own = Named("cups_own/own_cup").Count(), opp = Named("cups_opponent/opponent_cup").Count();
        if (own + opp > 0) output.WriteLine("  table: " + own + " own cups, " + opp + " opponent cups");
    }

    static void Show()
    {
        output.WriteLine("screen: " + SceneManager.GetActiveScene().name);
        var boards = Boards().Where(Visible).Select(b => b.name).ToList();
        if (boards.Count > 0) output.WriteLine("  boards: " + string.Join(", ", boards));
        if (Camera.main != null) ShowWorld(Camera.main);
        // Only a root-level "Canvas" is used, so no object named Canvas deeper in the hierarchy is
        // picked.
        var canvas = Named("Canvas").FirstOrDefault(g => g.transform.parent == null);
        if (canvas != null)
        {
            // A root child is listed as a panel if it is visible and some Graphic under it shows
            // something.
            var panels = canvas.transform.Cast<Transform>().Select(t => t.gameObject)
                .Where(p => Visible(p) && p.GetComponentsInChildren<Graphic>().Any(x => Shows(x.gameObject))).Select(p => p.name).ToList();
            if (panels.Count > 0) output.WriteLine("  panels: " + string.Join(", ", panels));
        }
        foreach (var g in Engine.AllObjects())
        {
            if (!g.activeInHierarchy || !Visible(g)) continue;
            var button = g.GetComponent<Button>();
            var text = g.GetComponent<Text>();
            var image = g.GetComponent<Image>();
            // A button takes precedence over text, and text over an image, so each object prints
            // at most one of these lines.
            if (button != null)
                output.WriteLine("  [" + g.name + "] " + Plain(text?.text) + (button.interactable ? "" : " (off)"));
            else if (text != null && Plain(text.text).Length > 0)
                output.WriteLine("  " + g.name + ": " + Plain(text.text));
            else if (image != null && image.sprite != null)
                output.WriteLine("  " + g.name + ": [" + image.sprite.name + (image.fillAmount < 1 ? " " + Mathf.RoundToInt(image.fillAmount * 100) + "%" : "") + "]");
            if (g.GetComponent<Slider>() is Slider s) output.WriteLine("  " + g.name + " = " + s.value.ToString(CultureInfo.InvariantCulture));
            // A value outside the options prints without a label, but the entry list always
            // follows.
            if (g.GetComponent<Dropdown>() is Dropdown d) output.WriteLine("  " + g.name + " = " + d.value + (d.value < d.options.Count ? " (" + d.options[d.value].text + ")" : "") + "  entries: " + string.Join(", ", d.options.Select((o, i) => i + " " + o.text)));
            if (g.GetComponent<InputField>() is InputField f) output.WriteLine("  " + g.name + " = \"" + f.text + "\"");
        }
        // The OnGUI "x" prints in brackets, as a button that click x can press.
        foreach (var s in GUI.drawn.Where(x => x.Length > 0)) output.WriteLine("  screen log: " + (s == "x" ? "[x]" : s));
    }
}
