// The host's part of playing the game: loads the top menu and turns player commands (wait, tap, swipe, hold,
// scroll, click, set, screen, quit) into frames, touches and clicks. Used by Program and by the tests alike.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Player
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public bool HasQuit { get; private set; }
    public string StartLog { get; }   // what the game logged while the first scene was built and started

    public Player(string prefsFile)
    {
        StartLog = Capture(() =>
        {
            Host.PrefsFile = prefsFile;
            Host.Reset();   // a fresh start, also when a test starts the game again in the same process
            Scenes.Register();
            UnityEngine.SceneManagement.SceneManager.LoadScene(Scene_Manager.SceneMenu);
            Host.Frame();
        });
    }

    // Runs one command; returns everything printed meanwhile (the game's log and the command's own output),
    // which also goes to the console as it happens.
    public string Do(string line)
    {
        line = (line ?? "").Trim();
        if (line.Length == 0 || line.StartsWith("#")) return "";
        return Capture(() =>
        {
            try { Run(line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)); }
            catch (BadArguments) { Console.WriteLine("bad arguments: " + line); }
            catch (Exception e) { Console.WriteLine("error in " + line + ": " + e); }   // Unity would log it and go on
        });
    }

    void Run(string[] a)
    {
        string S(int i) => i < a.Length ? a[i] : throw new BadArguments();
        float F(int i) => float.TryParse(S(i), NumberStyles.Float, Inv, out float v) ? v : throw new BadArguments();
        switch (a[0])
        {
            case "wait": Host.Run(F(1)); break;
            case "tap": Touch(new Vector2(F(1), F(2)), new Vector2(F(1), F(2)), 0, 1); break;
            case "swipe": Touch(new Vector2(F(1), F(2)), new Vector2(F(3), F(4)), 5, 0); break;
            case "hold": Touch(new Vector2(F(1), F(2)), new Vector2(F(1), F(2)), 0,
                               Math.Max(1, (int)Math.Round(F(3) / Host.FrameTime))); break;
            case "scroll":
                Input.SetAxis("Mouse ScrollWheel", F(1)); Host.Frame();
                Input.SetAxis("Mouse ScrollWheel", 0f); break;
            case "click": Click(S(1)); break;
            case "set": SetSlider(S(1), F(2)); break;
            case "screen": PrintScreen(); break;
            case "quit": Host.Quit(); HasQuit = true; break;
            default: Console.WriteLine("unknown command: " + string.Join(" ", a)); break;
        }
    }

    sealed class BadArguments : Exception { }

    // Finger 0 (and the mouse button): Began at p1, `moves` Moved frames on the way to p2, `still` Stationary
    // frames at p2, Ended at p2; one frame per phase, then the finger is lifted.
    static void Touch(Vector2 p1, Vector2 p2, int moves, int still)
    {
        try
        {
            Phase(TouchPhase.Began, p1, Vector2.zero, true);
            Vector2 last = p1;
            for (int i = 1; i <= moves; i++)
            {
                Vector2 p = Vector2.Lerp(p1, p2, (float)i / moves);
                Phase(TouchPhase.Moved, p, p - last, true);
                last = p;
            }
            for (int i = 0; i < still; i++) Phase(TouchPhase.Stationary, p2, Vector2.zero, true);
            Phase(TouchPhase.Ended, p2, Vector2.zero, false);
        }
        finally { Input.SetTouches(); Input.SetMouse(new Vector3(p2.x, p2.y, 0f), false); }
    }

    static void Phase(TouchPhase phase, Vector2 p, Vector2 delta, bool mouseDown)
    {
        Input.SetTouches(new Touch { fingerId = 0, position = p, deltaPosition = delta, phase = phase });
        Input.SetMouse(new Vector3(p.x, p.y, 0f), mouseDown);
        Host.Frame();
    }

    void Click(string label)
    {
        var (name, k) = SplitLabel(label);
        var found = Matching<Button>(name);
        if (found.Count < k) { Console.WriteLine("no button " + label); return; }
        Button b = found[k - 1];
        if (!b.interactable) { Console.WriteLine("button " + label + " is not interactable"); return; }
        b.onClick.Invoke();
        Host.Frame();
    }

    void SetSlider(string label, float v)
    {
        var (name, k) = SplitLabel(label);
        var found = Matching<Slider>(name);
        if (found.Count < k) { Console.WriteLine("no slider " + label); return; }
        found[k - 1].value = v;
        Host.Frame();
    }

    static (string, int) SplitLabel(string label)
    {
        int i = label.LastIndexOf('#');
        if (i > 0 && int.TryParse(label.Substring(i + 1), NumberStyles.None, Inv, out int k) && k >= 1)
            return (label.Substring(0, i), k);
        return (label, 1);
    }

    // Shown controls of type T whose object is named `name` or whose path ends with "/" + name.
    static List<T> Matching<T>(string name) where T : Behaviour =>
        Shown<T>().Where(c => c.gameObject.name == name || PathOf(c.gameObject).EndsWith("/" + name)).ToList();

    // Active, enabled controls with no closed (slid out) panel among their parents: on a device those are off screen.
    static IEnumerable<T> Shown<T>() where T : Behaviour =>
        Live<T>().Where(c =>
        {
            for (Transform t = c.transform; t != null; t = t.parent)
                if (t.GetComponents<UI_PanelCommon>().Any(SlidOut)) return false;
            return true;
        });

    static string PathOf(GameObject go)
    {
        string path = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.gameObject.name + "/" + path;
        return path;
    }

    // Every active object in hierarchy order: roots in creation order, each followed by its children depth-first.
    static List<GameObject> ActiveObjects()
    {
        var list = new List<GameObject>();
        void Walk(Transform t)
        {
            if (t == null || !t.gameObject.activeSelf) return;
            list.Add(t.gameObject);
            for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i));
        }
        foreach (GameObject go in Host.Objects.ToList())
            if (go.transform.parent == null) Walk(go.transform);
        return list;
    }

    static IEnumerable<T> Live<T>() where T : Component =>
        ActiveObjects().SelectMany(go => go.GetComponents<T>())
                       .Where(c => !(c is Behaviour b) || b.enabled);

    void PrintScreen()
    {
        Console.WriteLine("scene " + SceneName() + "  status " + Global_Settings.s_GameStatus
                          + "  time " + Time.time.ToString("0.0", Inv));
        foreach (var p in Live<UI_PanelCommon>())
            if (IsOpen(p)) Console.WriteLine("panel " + p.gameObject.name);
        foreach (var go in ActiveObjects())
        {
            foreach (var t in go.GetComponents<Text>())
                if (t.enabled && !string.IsNullOrEmpty(t.text)) Console.WriteLine("text " + go.name + ": " + Quote(t.text));
            foreach (var t in go.GetComponents<TextMesh>())
                if (!string.IsNullOrEmpty(t.text)) Console.WriteLine("text " + go.name + ": " + Quote(t.text));
        }
        var buttons = Shown<Button>().ToList();
        foreach (var b in buttons)
        {
            var same = buttons.Where(o => o.gameObject.name == b.gameObject.name).ToList();
            string label = same.Count > 1 ? b.gameObject.name + "#" + (same.IndexOf(b) + 1) : b.gameObject.name;
            Console.WriteLine("button " + label + (b.interactable ? "" : " (locked)"));
        }
        foreach (var s in Shown<Slider>())
            Console.WriteLine("slider " + s.gameObject.name + " " + N(s.value) + "/" + N(s.maxValue));
        foreach (var c in Live<CarMovementController>())
            Console.WriteLine("vehicle " + c.gameObject.name + At(c.transform) + " speed " + N(c.speed));
        foreach (var c in Live<Coins_Auto>()) Console.WriteLine("coin" + At(c.transform));
        foreach (var b in Live<BuildingObject>()) Console.WriteLine("building " + b.gameObject.name + At(b.transform));
        foreach (var p in Live<BuildingPosition>())
            if (p.gameObjectSignSell != null && p.gameObjectSignSell.activeInHierarchy) Console.WriteLine("lot for sale" + At(p.transform));
        foreach (var a in Live<AudioSource>())
            if (a.isPlaying) Console.WriteLine((a.loop ? "music " : "sound ") + a.gameObject.name);
        var admob = UnityEngine.Object.FindObjectOfType<Plugin.AdmobController>();
        Console.WriteLine("banner " + (admob != null && admob.IsBannerShown ? "shown" : "hidden"));
    }

    // Closed: slid out (its animator's Open bool set false) or an empty holder (nothing drawn, no active child,
    // like the popup manager between popups).
    static bool IsOpen(UI_PanelCommon p)
    {
        if (SlidOut(p)) return false;
        Transform t = p.transform;
        return p.GetComponent<Graphic>() != null
            || Enumerable.Range(0, t.childCount).Any(i => t.GetChild(i).gameObject.activeSelf);
    }

    static bool SlidOut(UI_PanelCommon p) =>
        p.anim != null && p.anim.parameters.Any(q => q.name == "Open") && !p.anim.GetBool("Open");

    static string SceneName() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    static string At(Transform t)
    {
        Camera cam = Camera.main;
        if (cam == null) return "";
        Vector3 p = cam.WorldToScreenPoint(t.position);
        return " at (" + Mathf.RoundToInt(p.x) + ", " + Mathf.RoundToInt(p.y) + ")";
    }

    static string N(float v) => v.ToString("0.##", Inv);

    static string Quote(string s) => "\"" + s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\"", "\\\"") + "\"";

    // Runs `action` with standard output and error going both to the console and to one buffer; returns the buffer.
    static string Capture(Action action)
    {
        TextWriter output = Console.Out, error = Console.Error;
        var buffer = new StringWriter();
        Console.SetOut(new Tee(output, buffer));
        Console.SetError(new Tee(error, buffer));
        try { action(); }
        finally { Console.Out.Flush(); Console.Error.Flush(); Console.SetOut(output); Console.SetError(error); }
        return buffer.ToString();
    }

    sealed class Tee : TextWriter
    {
        readonly TextWriter a, b;
        public Tee(TextWriter a, TextWriter b) { this.a = a; this.b = b; }
        public override Encoding Encoding => a.Encoding;
        public override void Write(char value) { a.Write(value); b.Write(value); }
        public override void Write(string value) { a.Write(value); b.Write(value); }
        public override void Flush() { a.Flush(); b.Flush(); }
    }
}
