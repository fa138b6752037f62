// Runs the program as the start joins it: the scene builders of example/ on the stand-in, input
// through the stand-in's input call, frames stepped, saves in a temporary folder.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Harness : IDisposable
{
    protected readonly string saves = Path.Combine(Path.GetTempPath(), "switchboard-tests-" + Guid.NewGuid());
    bool running;

    /// <summary>A script error fails the test it happens in: checked before a new run clears them, and at the end.</summary>
    public void Dispose() => Assert.Empty(Engine.errors);

    /// <summary>A new run of the program: fresh settings and flow, the first scene loaded.</summary>
    protected void NewRun(string scene = "MainMenu", bool keepSaves = true)
    {
        foreach (var (name, value) in new (string, object)[] { ("curLevelScriptFilename", ""), ("curStartCheckpointIndex", -1),
                     ("titleShown", false), ("levelManager", null), ("saveData", null) })
            typeof(GameManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
        GlobalGameSettings.textSpeedMultiplier = GlobalGameSettings.soundEffectVolumeMultiplier = 1;
        GlobalGameSettings.musicVolumeMultiplier = GlobalGameSettings.gameSpeedMultiplier = 1;
        GlobalGameSettings.noDamageMode = 0;
        LevelManager.levelPaused = LevelManager.softPaused = false;
        if (running) Dispose();
        running = true;
        if (!keepSaves && Directory.Exists(saves)) Directory.Delete(saves, true);
        Player.Start(scene, saves);
    }

    /// <summary>A new run entering MainLevel with a level script; events given as JSON run on a test script.</summary>
    protected LevelManager Level(string script, string layout = "LAYOUT_4", int checkpoint = -1, Action setup = null)
    {
        NewRun("GameOver");
        setup?.Invoke();
        foreach (var movie in movies) Resources.Register("MovieData/" + movie.Key, new TextAsset(movie.Value.Replace('\'', '"')));
        if (script.StartsWith("["))
        {
            Resources.Register("LevelScripts/Test", new TextAsset("{\"levelLayout\":\"" + layout + "\",\"levelEvents\":" + script.Replace('\'', '"') + "}"));
            script = "Test";
        }
        GameManager.SetCurrentStartCheckpointIndex(checkpoint);
        GameManager.EnterLevel("MainLevel", script, false);
        Engine.Step();
        Engine.Step();
        return Get<LevelManager>("LevelManager");
    }

    protected static string Call(float t, string caller, string recipient, int distortion = 0, bool magenta = false, bool cyan = false) =>
        $"{{'$type':'CallEvent, Assembly-CSharp','eventTime':{t},'callOrder':{{'caller':'{caller}','recipient':'{recipient}'," +
        $"'distortionLevel':{distortion},'wantsMagentaModifier':{magenta.ToString().ToLower()},'wantsCyanModifier':{cyan.ToString().ToLower()}}}}}";

    /// <summary>An event far off, so that the level is not won while the test goes on.</summary>
    protected static readonly string Hold = Event("PrefabEvent", 999, ",'prefabName':'AlarmLight'");

    protected static string Event(string type, float t, string fields = "") =>
        $"{{'$type':'{type}, Assembly-CSharp','eventTime':{t}{fields}}}";

    readonly System.Collections.Generic.Dictionary<string, string> movies = new System.Collections.Generic.Dictionary<string, string>();

    /// <summary>Movie data the next level loads.</summary>
    protected void Movie(string name, string json) => movies[name] = json;

    protected static void Do(params string[] commands)
    {
        foreach (string c in commands) Player.Command(c);
    }

    protected static void Wait(float seconds) => Engine.Run(seconds);

    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static T Private<T>(object obj, string field) =>
        (T)obj.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).GetValue(obj);

    protected static OrderManager Orders => Get<OrderManager>("OrderManager");
    protected static int Completed => Private<System.Collections.Generic.List<Order>>(Orders, "successfulOrders").Count;
    protected static int Failed => Private<System.Collections.Generic.List<Order>>(Orders, "failedOrders").Count;
    protected static float ClockTurn => GameObject.Find("MinuteHand").transform.localRotation.eulerAngles.z;

    /// <summary>Wires NIXON through the A jacks to a recipient: Wire1 from NIXON to A2, Wire2 from A1 to it.</summary>
    protected static void WireNixonTo(string recipient) =>
        Do("drag Wire1End1 Caller_NIXON", "drag Wire2End1 HoleA1", "drag Wire2End2 Recipient_" + recipient);

    /// <summary>Wires NIXON through a transistor to a recipient: the transistor's wire on to it, Wire1 from NIXON in.</summary>
    /// <remarks> </remarks>
    protected static void WireNixonThrough(string transistor, string wire, string recipient) =>
        Do("drag Wire1End1 Caller_NIXON", $"drag {wire}End1 Recipient_{recipient}", $"drag Wire1End2 {transistor}_In");

    /// <summary>Keys pressed one at a time, as a player reads each message.</summary>
    protected static void Keys(int n)
    {
        for (int i = 0; i < n; i++) Do("key", "wait 0.1");
    }
}
