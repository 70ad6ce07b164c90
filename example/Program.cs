// Runs the game from its first scene at 60 frames per virtual second, on input read from a script
// file (the argument) or standard input, and prints every change of the current view and every
// log line. Settings: --android starts on Android with the stand-in for the ad network's Android
// side (its answers come as `call AppUtils OnRewarded <id>` and the like); --prefs FILE keeps
// PlayerPrefs in FILE across starts, read before the scene is built and written when the game
// quits or the input ends. Input, one command a line ('#' starts a comment):
//   wait S            run S seconds
//   press X Y         hold the pointer at screen pixel X Y (origin bottom left, 1080 x 1920)
//   release           let it go
//   key K             press a key for one frame (Escape)
//   call Type Method [arg]   what the button wired to that method does, on the live component
//   touch A B         a collision between the objects whose names contain A and B
//   enter A B         a trigger contact between them
//   drag P            a horizontal drag on the live ScrollRect ending at normalized position P
//   click A           a tap on the live Button on the object whose name contains A
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    static string mView;

    public static int Main(string[] args)
    {
        int prefs = Array.IndexOf(args, "--prefs");
        string script = args.Where((a, i) => !a.StartsWith("--") && (prefs < 0 || i != prefs + 1)).FirstOrDefault();
        TextReader input = script != null ? new StreamReader(script) : Console.In;
        Host.OnLog = line => Console.WriteLine($"[{Time.unscaledTime,7:F2}] {line}");
        Scene.Build(() =>
        {
            if (prefs >= 0) PlayerPrefs.Open(args[prefs + 1]);
            if (args.Contains("--android")) Scene.Android();
        });
        Step(1f / 60);
        string line;
        while ((line = input.ReadLine()) != null)
        {
            string[] w = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            try { Run(w); }
            catch (Exception e) { Console.WriteLine($"! {line.Trim()}: {e.Message}"); }
            if (Application.isQuitting) break;
        }
        // The game quit or the input ended: PlayerPrefs are written, as Unity does when the game quits.
        PlayerPrefs.Save();
        return 0;
    }

    static void Run(string[] w)
    {
        switch (w[0])
        {
            case "wait": Step(float.Parse(w[1])); return;
            case "press": Host.Press(float.Parse(w[1]), float.Parse(w[2])); break;
            case "release": Host.Release(); break;
            case "key": Host.Key(Enum.Parse<KeyCode>(w[1])); break;
            case "call": Call(w[1], w[2], w.Skip(3).ToArray()); break;
            case "touch": Contact(w, Host.Touch); break;
            case "enter": Contact(w, Host.Enter); break;
            case "drag": Drag(float.Parse(w[1])); break;
            case "click": Click(w[1]); break;
            default: throw new ArgumentException("unknown command");
        }
        Step(1f / 60);
    }

    static void Step(float seconds)
    {
        for (int i = 0, n = Math.Max(1, (int)Math.Round(seconds * 60)); i < n; i++)
        {
            Host.Frame(1f / 60);
            string view = MainCanvas.Main?.CurrentView?.GetType().Name;
            if (view != mView) Console.WriteLine($"[{Time.unscaledTime,7:F2}] view: {mView = view}");
        }
    }

    /// <summary>Invokes a public method on the first live component of the type, as its button would.</summary>
    public static void Call(string typeName, string method, params string[] args)
    {
        Type type = typeof(MainCanvas).Assembly.GetType(typeName) ?? throw new ArgumentException("no type " + typeName);
        var target = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(type.IsInstanceOfType)
            ?? throw new ArgumentException("no live " + typeName);
        var m = type.GetMethods().First(x => x.Name == method && x.GetParameters().Length == args.Length);
        object[] values = m.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType)).ToArray();
        m.Invoke(target, values);
    }

    /// <summary>
    /// A horizontal drag on the live ScrollRect, as the EventSystem delivers it: OnBeginDrag, the
    /// position moved toward `to` over a few frames with OnDrag after each, then OnEndDrag.
    /// </summary>
    public static void Drag(float to)
    {
        ScrollRect rect = Host.FindLive<ScrollRect>() ?? throw new ArgumentException("no live ScrollRect");
        var data = new PointerEventData();
        foreach (var h in rect.gameObject.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(data);
        for (int i = 1, steps = 6; i <= steps; i++)
        {
            rect.horizontalNormalizedPosition += (to - rect.horizontalNormalizedPosition) / (steps + 1 - i);
            foreach (var h in rect.gameObject.GetComponents<IDragHandler>()) h.OnDrag(data);
            Host.Frame(1f / 60);
        }
        foreach (var h in rect.gameObject.GetComponents<IEndDragHandler>()) h.OnEndDrag(data);
    }

    /// <summary>A tap on the live Button on the object whose name contains `name`.</summary>
    public static void Click(string name)
    {
        Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name.Contains(name))
            ?? throw new ArgumentException("no live button " + name);
        if (button.interactable) button.onClick.Invoke();
    }

    static void Contact(string[] w, Func<GameObject, GameObject, bool> send)
    {
        GameObject a = Host.FindByName(w[1]) ?? throw new ArgumentException("no object " + w[1]);
        GameObject b = Host.FindByName(w[2]) ?? throw new ArgumentException("no object " + w[2]);
        if (!send(a, b)) Console.WriteLine($"[{Time.unscaledTime,7:F2}] no contact: {a.name} / {b.name}");
    }
}
