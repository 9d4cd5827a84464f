// Does Unity's part for the game: loads the scene, runs frames at a fixed step, and turns typed lines
// into touches, keys, contacts, clicks and slider or toggle changes.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Host
{
    /// <summary>
    /// Each frame advances the game by this many seconds, so "frames 50" runs one second of game
    /// time.
    /// </summary>
    public const float FrameTime = 0.02f;
    public bool Quitted { get; private set; }

    /// <summary>
    /// Engine.Reset comes first so each Host starts from an empty engine; the data folder is
    /// created and its absolute path set as persistentDataPath before the scene loads, so anything
    /// the scene reads or writes there while loading already finds it.
    /// </summary>
    public Host(string dataFolder)
    {
        Engine.Reset();
        Directory.CreateDirectory(dataFolder);
        Application.persistentDataPath = Path.GetFullPath(dataFolder);
        Application.bundleIdentifier = "com.example.orbit";
        Engine.Scenes["Main"] = Scene.Build;
        Engine.LoadScene("Main");
    }

    public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(g => g.name == name);

    /// <summary>
    /// Stops early once the game has quit, checking Engine.QuitRequested after every frame: "frames
    /// 100" with a quit request on frame 10 runs only 10 frames.
    /// </summary>
    public void Frames(int n)
    {
        for (int i = 0; i < n && !Quitted; i++)
        {
            Engine.Frame(FrameTime);
            if (Engine.QuitRequested) Stop();
        }
    }

    public void Stop()
    {
        if (Quitted) return;
        Quitted = true;
        Engine.Quit();
        Console.WriteLine("[host] the game has quit");
    }

    /// <summary>
    /// Splits only at the first space: "collide Player Rock" gives the command collide and the
    /// argument "Player Rock", which Pair turns into the objects Player and Rock.
    /// </summary>
    public void Execute(string line)
    {
        var w = line.Trim().Split(' ', 2);
        string arg = w.Length > 1 ? w[1].Trim() : "";
        GameObject Named(string n) => Find(n) ?? throw new ArgumentException("no object named " + n);
        // Named matches any object of that name, the first in Engine.Objects when names repeat,
        // while Active goes through GameObject.Find, so click and set reach only active objects.
        GameObject Active(string n) => GameObject.Find(n) ?? throw new ArgumentException("no active object named " + n);
        GameObject[] Pair() => arg.Split(' ').Select(Named).ToArray();
        try
        {
            switch (w[0])
            {
                case "": break;
                case "frames": Frames(int.Parse(arg)); break;
                case "touch": Input.SetTouch(arg == "down"); break;
                case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg)); break;
                case "collide": case "part": case "trigger":
                    // A single name leaves p[1] out of range, which the catch below reports as a
                    // bad command.
                    var p = Pair();
                    var message = w[0] == "collide" ? "OnCollisionEnter2D" : w[0] == "part" ? "OnCollisionExit2D" : "OnTriggerEnter2D";
                    if (!Engine.Touch(p[0], p[1], message)) Console.WriteLine("no contact: a side is inactive or has no enabled collider");
                    break;
                case "click":
                    var handler = Active(arg).GetComponent<IPointerClickHandler>() ?? throw new ArgumentException(arg + " cannot be clicked");
                    handler.OnPointerClick(new PointerEventData());
                    break;
                case "set":
                    var v = arg.Split(' ');
                    var target = Active(v[0]);
                    // A slider takes a float and anything else is treated as a toggle; an object
                    // with neither throws NullReferenceException, and a missing value
                    // IndexOutOfRangeException, both reported as a bad command.
                    if (target.GetComponent<Slider>() is Slider s) s.value = float.Parse(v[1]);
                    else target.GetComponent<Toggle>().isOn = bool.Parse(v[1]);
                    break;
                case "suspend": case "resume": Engine.SendToAll("OnApplicationPause", w[0] == "suspend"); break;
                case "show": Console.WriteLine(arg == "" ? Screen() : Inspect(Named(arg))); break;
                default: Console.WriteLine("unknown command: " + w[0]); break;
            }
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is NullReferenceException)
        {
            // Only these four exception types are caught; a message built above, starting with "no
            // " or containing "cannot", prints as it is, and any other prints the whole line, so
            // "frames x" gives "bad command: frames x".
            Console.WriteLine(e.Message.StartsWith("no ") || e.Message.Contains("cannot") ? e.Message : "bad command: " + line);
        }
    }

    /// <summary>
    /// Lists the current time scale, the active direct children of Canvas, and every active,
    /// enabled Text whose text is not empty.
    /// </summary>
    static string Screen()
    {
        var canvas = GameObject.Find("Canvas").transform;
        var panels = canvas.Cast<Transform>().Where(t => t.gameObject.activeInHierarchy).Select(t => t.gameObject.name);
        var texts = Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Text>())
            .Where(t => t != null && t.enabled && t.text != "").Select(t => $"{t.gameObject.name}: \"{t.text}\"");
        return $"time scale {Time.timeScale}\npanels: {string.Join(", ", panels)}\ntexts: {string.Join("; ", texts)}";
    }

    /// <summary>
    /// Reflection picks public instance fields and readable, non-indexed properties, leaving out
    /// those declared on Object and Component; a getter that throws is skipped rather than ending
    /// the listing.
    /// </summary>
    static string Inspect(GameObject go)
    {
        var s = $"{go.name} (tag {go.tag}) active {go.activeInHierarchy}, children {go.transform.childCount}, position {go.transform.position}, rotation {go.transform.eulerAngles}";
        foreach (var c in go.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            s += "\n  " + c.GetType().Name + ":";
            var members = c.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => (m is FieldInfo || m is PropertyInfo p && p.GetIndexParameters().Length == 0 && p.CanRead)
                            && m.DeclaringType != typeof(UnityEngine.Object) && m.DeclaringType != typeof(Component));
            foreach (var m in members)
            {
                object value;
                try { value = m is FieldInfo f ? f.GetValue(c) : ((PropertyInfo)m).GetValue(c); }
                catch (TargetInvocationException) { continue; }
                s += $" {m.Name}={Show(value)}";
            }
        }
        return s;
    }

    /// <summary>
    /// Unity objects show by name, or null once destroyed, and a component by its GameObject's
    /// name; strings are quoted and collections listed recursively, except Transform, which is
    /// enumerable over its children.
    /// </summary>
    static string Show(object v) =>
        v is UnityEngine.Object o ? (o == null ? "null" : o is Component c ? c.gameObject.name : o.name)
        : v is string str ? "\"" + str + "\""
        : v is IEnumerable e && !(v is Transform) ? "[" + string.Join(", ", e.Cast<object>().Select(Show)) + "]"
        : v?.ToString() ?? "null";
}

public static class Program
{
    public static void Main(string[] args)
    {
        var host = new Host(args.Length > 0 ? args[0] : "data");
        Console.WriteLine("scene loaded; commands: frames N, touch down|up, key K, collide|part|trigger A B, click NAME, set NAME VALUE, suspend, resume, show [NAME]");
        string line;
        while (!host.Quitted && (line = Console.ReadLine()) != null) host.Execute(line);
        host.Stop();
    }
}
