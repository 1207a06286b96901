using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Does the Unity player's part for this game: builds the App object, registers the scenes and the
/// prefabs (Scenes.cs), runs frames at 60 a second and acts as the user through text commands:
///   wait S | tap PATH | press PATH | press X Y | move PATH | move X Y | release | key escape |
///   type TEXT | event PATH METHOD [ARG] | slide PATH VALUE | pause | resume | show PATH
/// PATH: names joined by '/'; the first is found anywhere (roots first), the next among the children
/// ("name" or "name(Clone)"; "name#k" the k-th of that name, from 0), else a field of the object's first script
/// ("arrManneBtn[3]"). X Y: screen pixels (1280 x 720, 0 0 at the bottom left).
/// </summary>
public partial class GamePlayer
{
    static readonly CultureInfo inv = CultureInfo.InvariantCulture;
    GameObject pointer;

    public bool Quit => Application.quitCalled;

    /// <summary>Starts the game afresh with its save folder (Application.persistentDataPath).</summary>
    public void Start(string saveDir)
    {
        Engine.Reset();
        App.Instance = null;
        DataManager.Instance = null;
        PelviNia.AndroidNativeAudio.ANAMusic.players.Clear();
        pointer = null;
        Application.persistentDataPath = Path.GetFullPath(saveDir);
        Register();
        Engine.LoadScene("App");
    }

    public void Frames(int n)
    {
        for (int i = 0; i < n; i++) Engine.Frame();
    }

    /// <summary>Runs one command and returns what was printed meanwhile (the game's Debug output too).</summary>
    public string Run(string command)
    {
        var old = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { Do(command.Trim()); }
        catch (Exception e) { Console.WriteLine("! " + e.Message); }
        finally { Console.SetOut(old); }
        return output.ToString();
    }

    void Do(string line)
    {
        int sp = line.IndexOf(' ');
        string verb = sp < 0 ? line : line.Substring(0, sp), arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
        switch (verb)
        {
            case "": break;
            case "wait": Frames((int)Math.Round(float.Parse(arg, inv) * 60)); break;
            case "tap": Press(arg); Release(); break;
            case "press": Press(arg); break;
            case "move": Point(arg); Engine.Frame(); break;
            case "release": Release(); break;
            case "key":
                if (arg != "escape") throw new Exception("no key " + arg);
                Input.SetKey(KeyCode.Escape, true);
                Input.SetKey(KeyCode.Escape, false);
                Frames(2);
                break;
            case "type":
                var keyboard = TouchScreenKeyboard.lastOpened ?? throw new Exception("no keyboard open");
                keyboard.text = arg;
                keyboard.status = TouchScreenKeyboard.Status.Done;
                Frames(2);
                break;
            case "event":
                var w = arg.Split(' ');
                object value = null;
                if (w.Length > 2) value = int.TryParse(w[2], out var n) ? n : float.TryParse(w[2], NumberStyles.Float, inv, out var f) ? f : w[2];
                Need(w[0]).SendMessage(w[1], value);
                break;
            case "slide":
                sp = arg.LastIndexOf(' ');
                Need(arg.Substring(0, sp)).GetComponent<UISlider>().value = float.Parse(arg.Substring(sp + 1), inv);
                break;
            case "pause": Engine.ApplicationPause(true); break;
            case "resume": Engine.ApplicationPause(false); break;
            case "show": Show(Need(arg), 0); break;
            default: throw new Exception("unknown command: " + line);
        }
    }

    void Press(string arg)
    {
        Point(arg);
        UICamera.Press(pointer);
        Input.SetButton(true);
        Engine.Frame();
    }

    void Release()
    {
        UICamera.Release(pointer);
        Input.SetButton(false);
        Engine.Frame();
    }

    // The pointer goes to screen X Y (over nothing the player names) or onto an object: UI (under App)
    // seen by the UI camera, the rest by the main camera.
    void Point(string arg)
    {
        var xy = arg.Split(' ');
        if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, inv, out var x) && float.TryParse(xy[1], NumberStyles.Float, inv, out var y))
        {
            pointer = null;
            Input.SetMouse(new Vector3(x, y, 0));
        }
        else
        {
            pointer = Need(arg);
            if (!pointer.activeInHierarchy) throw new Exception("not shown: " + arg);
            // The finger lands on the topmost shown collider there: a shown child at the object's place
            // whose collider only covers it (no button of its own, as the lock over a unit button) takes it.
            var t = pointer.transform;
            for (int i = 0; i < t.childCount; i++)
            {
                var c = t.GetChild(i);
                if (c.gameObject.activeInHierarchy && c.GetComponent<Collider>() != null && c.GetComponent<UIButton>() == null && c.position == t.position)
                    pointer = c.gameObject;
            }
            var cam = pointer.transform.root.GetComponent<App>() != null ? UICamera.mainCamera : Camera.main;
            var s = cam.WorldToScreenPoint(pointer.transform.position);
            Input.SetMouse(new Vector3(s.x, s.y, 0));
        }
        Input.pointerObject = pointer;
    }

    GameObject Need(string path) => Find(path) ?? throw new Exception("not found: " + path);

    /// <summary>The object at PATH (see the class comment), or null.</summary>
    public GameObject Find(string path)
    {
        GameObject go = null;
        foreach (var part in path.Split('/'))
        {
            var (name, k) = Split(part);
            if (go == null)
            {
                var found = new List<GameObject>();
                var queue = new Queue<Transform>();
                foreach (var r in Engine.Roots()) queue.Enqueue(r.transform);
                while (queue.Count > 0)
                {
                    var t = queue.Dequeue();
                    if (Is(t, name)) found.Add(t.gameObject);
                    for (int i = 0; i < t.childCount; i++) queue.Enqueue(t.GetChild(i));
                }
                var active = found.FindAll(g => g.activeInHierarchy);
                if (active.Count > 0) found = active;
                go = k < found.Count ? found[k] : null;
            }
            else
            {
                var next = (GameObject)null;
                for (int i = 0; i < go.transform.childCount && next == null; i++)
                    if (Is(go.transform.GetChild(i), name) && k-- == 0) next = go.transform.GetChild(i).gameObject;
                go = next ?? Field(go, part);
            }
            if (go == null) return null;
        }
        return go;
    }

    static (string, int) Split(string part)
    {
        int h = part.LastIndexOf('#');
        return h > 0 && int.TryParse(part.Substring(h + 1), out var k) ? (part.Substring(0, h), k) : (part, 0);
    }

    static bool Is(Transform t, string name) => t.name == name || t.name == name + "(Clone)";

    // "field" or "field[i]" of the object's (first) script.
    static GameObject Field(GameObject go, string part)
    {
        int b = part.IndexOf('[');
        var c = go.GetComponent(typeof(MonoBehaviour));
        var f = c?.GetType().GetField(b < 0 ? part : part.Substring(0, b));
        object v = f?.GetValue(c);
        if (b >= 0 && v is IList list) v = list[int.Parse(part.Substring(b + 1).TrimEnd(']'))];
        return v as GameObject ?? (v as Component)?.gameObject;
    }

    // Active objects under go, one a line, with their label text, sprite name, animator's last trigger, hp and slider value.
    static void Show(GameObject go, int depth)
    {
        if (!go.activeInHierarchy) return;
        var line = new StringBuilder(new string(' ', depth * 2)).Append(go.name);
        var label = go.GetComponent<UILabel>();
        if (label != null) line.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
        var sprite = go.GetComponent<UISprite>();
        if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) line.Append(" <").Append(sprite.spriteName).Append('>');
        var animator = go.GetComponent<Animator>();
        if (animator != null && animator.triggers.Count > 0) line.Append(" <").Append(animator.triggers[^1]).Append('>');
        var text = go.GetComponent<TextMesh>();
        if (text != null) line.Append(" \"").Append(text.text).Append('"');
        var hp = go.GetComponent<TastyCastleObject>();
        if (hp != null) line.Append(" hp=").Append(hp.hp.ToString("0.#", inv));
        var slider = go.GetComponent<UISlider>();
        if (slider != null) line.Append(" =").Append(slider.value.ToString("0.###", inv));
        Console.WriteLine(line);
        for (int i = 0; i < go.transform.childCount; i++) Show(go.transform.GetChild(i).gameObject, depth + 1);
    }
}
