// Runs the game from its first scene at 60 frames per virtual second, on input read from a script
// file (the first argument) or standard input, and prints every change of the current view and
// every log line. Input, one command a line ('#' starts a comment):
//   wait S            run S seconds
//   press X Y         hold the pointer at screen pixel X Y (origin bottom left, 1080 x 1920)
//   release           let it go
//   key K             press a key for one frame (Escape)
//   call Type Method [arg]   what the button wired to that method does, on the live component
//   touch A B         a collision between the objects whose names contain A and B
//   enter A B         a trigger contact between them
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
    static string mView;

    public static int Main(string[] args)
    {
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        Host.OnLog = line => Console.WriteLine($"[{Time.unscaledTime,7:F2}] {line}");
        Scene.Build();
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

    static void Contact(string[] w, Func<GameObject, GameObject, bool> send)
    {
        GameObject a = Host.FindByName(w[1]) ?? throw new ArgumentException("no object " + w[1]);
        GameObject b = Host.FindByName(w[2]) ?? throw new ArgumentException("no object " + w[2]);
        if (!send(a, b)) Console.WriteLine($"[{Time.unscaledTime,7:F2}] no contact: {a.name} / {b.name}");
    }
}
