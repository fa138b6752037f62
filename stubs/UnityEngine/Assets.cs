// Stand-in for Unity: time, logging, the application, scenes, Resources, assets, audio and animation.
// Nothing is heard or drawn: sources and animators keep their state.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>The fixed step of one frame, in seconds.</summary>
        public static float deltaTime = 0.02f;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        static string last;
        static int count;

        /// <summary>A line repeated in consecutive calls is printed once, with its count.</summary>
        public static void Log(object message)
        {
            string line = message?.ToString() ?? "Null";
            if (line == last) { count++; return; }
            Flush();
            last = line;
            count = 1;
        }

        public static void Flush()
        {
            if (last != null) Console.WriteLine(count > 1 ? $"{last} (x{count})" : last);
            last = null;
        }
    }

    public static class Application
    {
        public static string persistentDataPath { get; set; } = Directory.GetCurrentDirectory();
        public static void Quit() => Engine.quit = true;
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Host: an asset Load gives for this path.</summary>
        public static void Register(string path, Object asset) => assets[path] = asset;

        /// <summary>A registered asset, else a TextAsset from the game's Resources folder as path.json.</summary>
        public static Object Load(string path)
        {
            if (assets.TryGetValue(path, out Object asset)) return asset;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } : null;
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public float length { get; }
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public float pitch = 1;
        float playStart = float.NaN;
        /// <summary>The last clip played once, and its volume, for the host to show.</summary>
        public AudioClip lastOneShot { get; private set; }
        public float lastOneShotVolume { get; private set; }

        public bool isPlaying => clip != null && !float.IsNaN(playStart) && (loop || Time.time - playStart < clip.length);
        public void Play() => playStart = Time.time;
        public void Stop() => playStart = float.NaN;
        public void PlayOneShot(AudioClip c, float volumeScale = 1)
        {
            lastOneShot = c;
            lastOneShotVolume = volume * volumeScale;
        }
    }

    public class AnimationClip : Object
    {
        public float length = 1;
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        /// <summary>The last trigger set, for the host to show.</summary>
        public string lastTrigger { get; private set; }

        public void SetTrigger(string name) => lastTrigger = name;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
    }
}
