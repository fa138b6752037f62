// The start's helpers for building scenes in code, as a designer builds them in Unity's editor,
// and the objects every scene carries. Art and sound are blank placeholders: named sprites and
// clips with a length.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Build
{
    /// <summary>
    /// Every CharacterEnum value except NULL, in the order Enum.GetValues returns them; the voice
    /// clips and character colors in Common build one entry per value from this array.
    /// </summary>
    public static readonly CharacterEnum[] Characters =
        ((CharacterEnum[])Enum.GetValues(typeof(CharacterEnum))).Where(c => c != CharacterEnum.NULL).ToArray();

    /// <summary>
    /// Creates a named object, optionally under parent, placed at (x, y) in the parent's local
    /// space and sized w by h.
    /// </summary>
    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float w = 100, float h = 100)
    {
        var go = new GameObject(name, true);
        // SetParent with false keeps the local values, so the localPosition set next is relative
        // to the parent rather than to the world.
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y);
        ((RectTransform)go.transform).sizeDelta = new Vector2(w, h);
        return go;
    }

    /// <summary>
    /// Builds an image object through Obj. A null sprite leaves the image with no sprite, and alpha
    /// replaces the alpha of color, which defaults to white; for example, black with alpha 0 gives
    /// a transparent black layer.
    /// </summary>
    public static Image Img(string name, Transform parent, float x, float y, float w, float h, string sprite = null, float alpha = 1, Color? color = null)
    {
        Image img = Obj(name, parent, x, y, w, h).AddComponent<Image>();
        img.sprite = sprite == null ? null : new Sprite(sprite);
        Color c = color ?? Color.white;
        c.a = alpha;
        img.color = c;
        // Images take no pointer hits by default; callers that need clicks, such as Btn, set
        // raycastTarget back to true.
        img.raycastTarget = false;
        return img;
    }

    public static Text Txt(string name, Transform parent, float x, float y, string text = "", float w = 400, float h = 40)
    {
        Text t = Obj(name, parent, x, y, w, h).AddComponent<Text>();
        t.text = text;
        t.raycastTarget = false;
        return t;
    }

    /// <summary>
    /// A button is an image with the Button sprite, a Button component that calls onClick, and a
    /// child text label the same size that shows the button's own name.
    /// </summary>
    public static Button Btn(string name, Transform parent, float x, float y, UnityAction onClick, float w = 160, float h = 40)
    {
        Image img = Img(name, parent, x, y, w, h, "Button");
        img.raycastTarget = true;
        Button b = img.gameObject.AddComponent<Button>();
        b.onClick.AddListener(onClick);
        Txt(name + "Label", img.transform, 0, 0, name, w, h);
        return b;
    }

    public static Canvas CanvasObj(string name, int sortingOrder, Transform parent = null)
    {
        // Canvases are 1280 by 720 at the origin, and the GraphicRaycaster lets pointer hits reach
        // raycast-target graphics under them. A higher sortingOrder draws over a lower one, so a
        // movie canvas at 100 sits above a gameplay canvas at 0.
        Canvas c = Obj(name, parent, 0, 0, 1280, 720).AddComponent<Canvas>();
        c.sortingOrder = sortingOrder;
        c.gameObject.AddComponent<GraphicRaycaster>();
        return c;
    }

    /// <summary>A placeholder animation: an Animator whose one clip lasts the given seconds.</summary>
    public static Animator Anim(GameObject go, float clipLength = 1)
    {
        Animator a = go.AddComponent<Animator>();
        // The one clip's length is the only timing the placeholder carries.
        a.runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { new AnimationClip { length = clipLength } } };
        return a;
    }

    public static AudioClip Clip(string name, float length = 1) => new AudioClip(name, length);

    /// <summary>An image with an animation that removes it once played.</summary>
    public static GameObject Effect(string name, float length) => Effect(Img(name, null, 0, 0, 60, 60, name), length);

    /// <summary>The given image as a prefab with an animation that removes it once played.</summary>
    public static GameObject Effect(Image img, float length)
    {
        // Anim and PlayAnimationOnce go on the object before it is handed to Engine.MakePrefab,
        // whose result is returned in place of the image.
        Anim(img.gameObject, length);
        img.gameObject.AddComponent<PlayAnimationOnce>();
        return Engine.MakePrefab(img.gameObject);
    }

    /// <summary>A Text that types, with its voice's AudioSource.</summary>
    public static TextBox Typed(string name, Transform parent, float x, float y, float w = 600, float h = 100)
    {
        Text t = Txt(name, parent, x, y, "", w, h);
        // The AudioSource and the TextBox go on the same object as the Text.
        t.gameObject.AddComponent<AudioSource>();
        return t.gameObject.AddComponent<TextBox>();
    }

    /// <summary>The camera and the persistent managers every scene carries; their Awake keeps the first copy.</summary>
    public static void Common()
    {
        // Tagged MainCamera so lookups by that tag find this camera.
        GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.AddComponent<Camera>();
        cam.AddComponent<MainCameraSingleton>();

        Canvas movieCanvas = CanvasObj("MovieCanvas", 100);
        MovieManager mm = movieCanvas.gameObject.AddComponent<MovieManager>();
        // A full-screen black layer that starts at alpha 0, centred at (640, 360) on the 1280 by
        // 720 canvas.
        mm.blackScreen = Img("MovieBlackScreen", movieCanvas.transform, 640, 360, 1280, 720, null, 0, Color.black);
        mm.blackScreenFadeTime = 0.5f;
        mm.tapToSkipText = Txt("TapToSkipText", movieCanvas.transform, 1100, 40, "Tap again to skip");
        // The skip hint starts fully transparent; its color is set after creation because Txt
        // takes no color.
        mm.tapToSkipText.color = Color.clear;
        mm.tapToSkipTextFadeTime = 0.3f;
        mm.tapToSkipTextWaitTime = 2f;
        // The movie text and image are built with no parent and turned into prefabs, so they are
        // not placed under the movie canvas.
        TextBox movieText = Typed("MovieText", null, 0, 0);
        movieText.gameObject.AddComponent<MovieText>();
        mm.movieTextObjPrefab = Engine.MakePrefab(movieText.gameObject);
        Image movieImage = Img("MovieImage", null, 0, 0, 400, 300);
        movieImage.gameObject.AddComponent<MovieImage>();
        mm.movieImageObjPrefab = Engine.MakePrefab(movieImage.gameObject);
        // Each name is both the lookup key and the name of its placeholder sprite.
        mm.movieSprites = new[] { "TitleLogo", "Kremlin", "WhiteHouse", "Missile" }
            .Select(n => new MovieManager.SpriteStringPair { name = n, spr = new Sprite(n) }).ToArray();
        mm.moviePrefabs = new[]
        {
            new MovieManager.PrefabStringPair { name = "LincolnTeaser", prefab = Prefabs.LincolnTeaser() },
            new MovieManager.PrefabStringPair { name = "MelvinNews", prefab = Prefabs.MelvinNews() },
        };

        GameObject music = new GameObject("MusicManager");
        music.AddComponent<AudioSource>();
        // Each tuple is a clip name and its length in seconds; for example, TitleScreen lasts 90
        // s.
        music.AddComponent<MusicManager>().musicClips = new[] { ("TitleScreen", 90f), ("OpeningTheme", 30f), ("NewsTheme", 20f), ("Suspense", 60f) }
            .Select(m => new MusicManager.StringMusicPair { name = m.Item1, clip = Clip(m.Item1, m.Item2) }).ToArray();
        new GameObject("MovieMusicManager").AddComponent<MovieMusicManager>();

        SoundClipManager scm = new GameObject("SoundClipManager").AddComponent<SoundClipManager>();
        scm.soundClips = new[] { "ButtonPress", "CallSuccess", "CallFail", "ClockTickEcho", "AirRaidSiren", "PhoneRing", "PhonePickUp",
                "WireSnap", "WirePop", "CallCure", "ArenaLights", "DramaticBoom", "Typewriter", "Explosion" }
            .Select(n => new SoundClipManager.StringClipPair { name = n, clip = Clip(n) }).ToArray();
        // One voice clip per character, each 0.1 s long and named Voice plus the enum value, such
        // as VoiceJFK.
        scm.characterClips = Characters.Select(c => new SoundClipManager.CharacterClipPair { character = c, clip = Clip("Voice" + c, 0.1f) }).ToArray();

        GameObject sfx = new GameObject("SoundEffectPlayer");
        sfx.AddComponent<AudioSource>();
        sfx.AddComponent<SoundEffectPlayer>();

        SpriteManager sm = new GameObject("SpriteManager").AddComponent<SpriteManager>();
        // JFK always gets blue. Every other character gets a color from its index i in Characters,
        // with each channel set to (i * k % 10) / 10. For example, i = 1 gives (0.7, 0.3, 0.1), i
        // = 2 gives (0.4, 0.6, 0.2), and i = 0 gives black.
        sm.characterColors = Characters.Select((c, i) => new SpriteManager.CharacterColorPair
            { character = c, color = c == CharacterEnum.JFK ? Color.blue : new Color((i * 37 % 10) / 10f, (i * 53 % 10) / 10f, (i * 71 % 10) / 10f) }).ToArray();
        sm.photographs = new[] { "Kremlin", "WhiteHouse" }.Select(n => new SpriteManager.StringSpritePair { name = n, spr = new Sprite(n) }).ToArray();

        new GameObject("TimeTools").AddComponent<TimeTools>();
        new GameObject("LerpTools").AddComponent<LerpTools>();
        new GameObject("TouchProxy").AddComponent<TouchProxy>();
    }
}
