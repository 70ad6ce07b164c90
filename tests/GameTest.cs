// Each test starts the game as the example does (Scene.Build, first frame) and drives it through
// the game's own code; no message method may have thrown by the end.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    static (FieldInfo, object)[] initialStatics;

    /// <summary>Starts the game as a new run: game statics at their initial values; `saved` sets what an earlier run left in PlayerPrefs.</summary>
    protected void Start(Action saved = null)
    {
        initialStatics ??= typeof(MainCanvas).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
            .Concat(Scene.Views().Select(v => v.BaseType)).SelectMany(t =>
            {
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                return t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly);
            }).Select(f => (f, f.GetValue(null))).ToArray();
        foreach (var (field, value) in initialStatics)
            field.SetValue(null, value is System.Collections.IDictionary ? Activator.CreateInstance(value.GetType()) : value);
        Scene.Build(saved);
        Host.Frame();
    }

    /// <summary>A later run: the guides are done.</summary>
    protected void StartPlayed(Action saved = null) => Start(() =>
    {
        GameData.FirstLotteryState = false;
        GameData.GuideState = false;
        saved?.Invoke();
    });

    protected static void Wait(float seconds) => Host.Run(seconds);
    protected static void Call(string type, string method, params string[] args) { Program.Call(type, method, args); Host.Frame(); }
    protected static string View => MainCanvas.Main.CurrentView?.GetType().Name;
    protected static T Live<T>() where T : Component => Host.FindLive<T>();
    protected static GameObject Named(string part) => Host.FindByName(part);
    protected static bool Touch(string a, string b) { bool hit = Host.Touch(Named(a), Named(b)); Host.Frame(); return hit; }
    protected static bool Enter(string a, string b) { bool hit = Host.Enter(Named(a), Named(b)); Host.Frame(); return hit; }
    protected static void Tap(float x, float y) { Host.Press(x, y); Host.Frame(); Host.Release(); Host.Frame(); }
    protected static void Key(KeyCode key) { Host.Key(key); Host.Frame(); }
    protected static bool Logged(string text) => Host.Log.Any(l => l.Contains(text));

    /// <summary>Home, start button, into a round.</summary>
    protected static void StartRound() { Call("MainMenuView", "OnClickStart"); Wait(0.1f); }

    /// <summary>A foot comes down on the character: the stomp that ends a round.</summary>
    protected static void Stomp(string character = "mice")
    {
        Wait(1.2f);
        Enter("foot_BottomTri", "FootLine");
        Touch(character, "foot_Bottom");
        Wait(0.2f);
    }

    public void Dispose()
    {
        Assert.Empty(Host.Exceptions);
    }
}
