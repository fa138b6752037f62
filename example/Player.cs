// The start: does Unity's part. It registers the scenes, loads the first one and runs frames,
// reading the player's commands from standard input, one a line.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
    public static void Main(string[] args)
    {
        // The first argument names the first scene and defaults to MainMenu; saves go in a saves
        // folder under the current directory.
        Start(args.Length > 0 ? args[0] : "MainMenu", Path.Combine(Directory.GetCurrentDirectory(), "saves"));
        string line;
        // Reads one command per line until Engine.quit is set or input ends.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
        Debug.Flush();
    }

    /// <summary>Registers the scenes and loads the first, with saves in the given folder.</summary>
    public static void Start(string firstScene, string saveFolder)
    {
        Engine.Reset();
        Application.persistentDataPath = saveFolder;
        Engine.RegisterScene("MainMenu", MenuScenes.MainMenu);
        Engine.RegisterScene("StartScreen", MenuScenes.StartScreen);
        Engine.RegisterScene("MainLevel", LevelScene.MainLevel);
        Engine.RegisterScene("GameOver", MenuScenes.GameOver);
        Engine.LoadScene(firstScene);
        Engine.Step();
    }

    /// <summary>
    /// wait &lt;seconds&gt; · click &lt;object&gt; · press &lt;object&gt; · release · drag &lt;object&gt; &lt;object&gt; · key · show
    /// </summary>
    public static void Command(string line)
    {
        // Splits on spaces, so object names that contain spaces cannot be given.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || Engine.quit) return;
        // The second and third words are looked up as object names before the command is known; if
        // a name is not found, click, press and drag fall through to the unknown message.
        Vector2? at = words.Length > 1 ? Where(words[1]) : null;
        Vector2? to = words.Length > 2 ? Where(words[2]) : null;
        switch (words[0])
        {
            // Parses with the invariant culture, so wait 1.5 means 1.5 seconds on any locale.
            case "wait" when words.Length == 2 && float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float s):
                Engine.Run(s);
                return;
            case "click" when at.HasValue:
                Pointer(at.Value, true);
                Pointer(at.Value, false);
                return;
            case "press" when at.HasValue:
                Pointer(at.Value, true);
                return;
            case "release":
                // Releases wherever the pointer already is.
                Pointer(Input.mousePosition, false);
                return;
            case "drag" when at.HasValue && to.HasValue:
                // Eleven held steps go from start to end at fractions 0, 0.1 up to 1, followed by
                // one more held step and the release at the target.
                for (int i = 0; i <= 10; i++) Pointer(Vector2.Lerp(at.Value, to.Value, i / 10f), true);
                Pointer(to.Value, true);
                Pointer(to.Value, false);
                return;
            case "key":
                Input.PressKey();
                Engine.Step();
                return;
            case "show":
                Show();
                return;
        }
        Debug.Log("Unknown command or object: " + line);
    }

    static void Pointer(Vector2 p, bool held)
    {
        Input.SetPointer(p, held);
        Engine.Step();
    }

    /// <summary>The centre of an active object of that name.</summary>
    static Vector2? Where(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null) return null;
        Vector2 p = go.transform.position;
        if (go.transform is RectTransform rt)
        {
            // Shifts from the pivot to the centre: a pivot of (0, 0) with size 100 by 40 adds (50,
            // 20), while a centred pivot adds nothing.
            p += new Vector2((0.5f - rt.pivot.x) * rt.sizeDelta.x, (0.5f - rt.pivot.y) * rt.sizeDelta.y);
        }
        return p;
    }

    /// <summary>Prints what is on screen: each visible text and image in draw order, and the music.</summary>
    public static void Show()
    {
        Debug.Flush();
        Console.WriteLine($"== {Engine.currentScene} at {Time.time:0.00}s");
        // Only enabled graphics with alpha above zero are listed.
        foreach (Graphic g in Engine.DrawOrder().SelectMany(t => t.GetComponents<Graphic>()).Where(g => g.enabled && g.color.a > 0))
        {
            // A Text shows its text with newlines turned into " / ", an Image shows its sprite's
            // name, and anything else shows "-".
            string what = g is Text t ? $"\"{t.text.Replace("\n", " / ")}\"" : g is TMPro.TextMeshProUGUI tmp ? $"\"{tmp.text}\""
                : g is Image img && img.sprite != null ? img.sprite.name : "-";
            // Empty texts are skipped.
            if (what == "\"\"") continue;
            Vector2 p = g.transform.position;
            Console.WriteLine($"  {g.name}: {what} alpha {g.color.a:0.00} at ({p.x:0}, {p.y:0})");
        }
        AudioSource music = GameObject.Find("MusicManager")?.GetComponent<AudioSource>();
        if (music != null && music.isPlaying)
        {
            Console.WriteLine($"  music: {music.clip.name} volume {music.volume:0.00}");
        }
    }
}
