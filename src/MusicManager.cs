/*
 * Plays named background tracks through one AudioSource that persists across scene loads, exposed
 * through static methods that all go through a single instance. Clips from the inspector list are
 * indexed by name in Awake; PlayMusic swaps the clip and fades it in, and FadeMusic lets at most
 * one fade coroutine run at a time. The effective volume is computed as the player's raw volume
 * times GlobalGameSettings.musicVolumeMultiplier, so the raw value is stored separately and
 * multiplied again whenever either factor changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    /// <summary>
    /// The first MusicManager to wake keeps this slot for the session. Every static method
    /// dereferences it, so none may be called before a MusicManager has run Awake.
    /// </summary>
    private static MusicManager instance;

    private AudioSource aud;

    // assigned in editor
    public StringMusicPair[] musicClips;
    private Dictionary<string, AudioClip> musicClipDict;
    private string curMusicName = string.Empty;
    private Coroutine fadeCoroutine;


    private float rawVolume = 1; // the volume the person set, it will get overwritten by the volume multiplier, so we must save it separately

    [System.Serializable]
    public struct StringMusicPair
    {
        public string name;
        public AudioClip clip;
    }

    void Awake()
    {
        // Any later copy destroys its own GameObject, so only the first one plays music.
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

        this.musicClipDict = new Dictionary<string, AudioClip>();
        foreach (StringMusicPair pair in musicClips)
        {
            // Dictionary.Add throws if two entries share a name, so each name in musicClips must
            // be unique.
            this.musicClipDict.Add(pair.name, pair.clip);
        }
    }

    void Start()
    {
        aud = GetComponent<AudioSource>();
        instance.aud.loop = true;

        instance.aud.volume = rawVolume * GlobalGameSettings.musicVolumeMultiplier;
    }

    void Update()
    {
    }

    public static void SetVolume(float vol)
    {
        instance.rawVolume = Mathf.Clamp01(vol);
        instance.aud.volume = instance.rawVolume * GlobalGameSettings.musicVolumeMultiplier;
    }

    public static void RefreshVolumeMultiplier()
    {
        instance.aud.volume = instance.rawVolume * GlobalGameSettings.musicVolumeMultiplier;
    }

    public static float GetRawVolume()
    {
        return instance.rawVolume;
    }


    public static float GetVolume()
    {
        return instance.aud.volume;
    }

    public static bool IsPlaying()
    {
        return instance.aud.isPlaying;
    }

    public static void PlayMusic(string name, bool loop, float vol = 1, float fadeInTime = 0, bool forceRestart = false)
    {
        // The private method takes fadeInTime before vol, the reverse of this signature, so the
        // two arguments are passed in swapped order here.
        instance.PlayMusic_Private(name, loop, fadeInTime, vol, forceRestart);
    }

    private void PlayMusic_Private(string name, bool inLoop, float fadeInTime, float vol = 1, bool forceRestart = false)
    {
        Debug.Log("music name: " + name);
        Debug.Log("cur playing name: " + this.curMusicName);

        // A request for the track already playing does nothing unless forceRestart is set.
        // StopMusic clears the name, so the same track can be started again after it.
        if (forceRestart || (!curMusicName.Equals(name)))
        {
            Debug.Log("playing music");

            this.curMusicName = name;

            aud.Stop();
            aud.loop = inLoop;

            // An unknown name throws KeyNotFoundException from the dictionary lookup.
            aud.clip = this.musicClipDict[name];

            aud.Play();

            // Each new track fades from silence to vol over fadeInTime. With a time of 0, the
            // volume is 0 for one frame and reaches vol on the next.
            FadeMusic(fadeInTime, 0, vol);
        }
    }

    public static void StopMusic()
    {
        instance.aud.Stop();
        instance.curMusicName = string.Empty;
    }

    public static void FadeMusicOut(float duration)
    {
        FadeMusic(duration, GetRawVolume(), 0);
    }

    /// <summary>
    /// A new fade replaces one still running, so the two never set the volume together.
    /// </summary>
    public static void FadeMusic(float duration, float startVolume, float endVolume)
    {
        if (instance.fadeCoroutine != null)
        {
            instance.StopCoroutine(instance.fadeCoroutine);
        }
        instance.fadeCoroutine = instance.StartCoroutine(instance.FadeMusic_Coroutine(duration, startVolume, endVolume));
    }

    IEnumerator FadeMusic_Coroutine(float duration, float startVolume, float endVolume)
    {
        float startVolumeRaw = Mathf.Clamp01(startVolume);
        float endVolumeRaw = Mathf.Clamp01(endVolume);

        // The multiplier is read once here, so a change to it during the fade does not reach the
        // volumes this loop sets.
        startVolume = startVolumeRaw * GlobalGameSettings.musicVolumeMultiplier;
        endVolume = endVolumeRaw * GlobalGameSettings.musicVolumeMultiplier;

        // i runs from 0 to 1 in steps of frame time divided by duration. For example, duration 2
        // at 0.5 s frames gives i = 0, 0.25, 0.5, 0.75, 1, which is five frames. A duration of 0
        // makes the step infinite, so only the start volume is applied before the loop ends.
        for (float i = 0; i <= 1; i += Time.deltaTime / duration)
        {
            // Snapping near the end makes the last pass land on the end volume instead of stopping
            // just short of it, as it would at 0.995.
            if (i > .99f)
            {
                i = 1.0f;
            }

            // rawVolume follows the fade, so GetRawVolume and a later FadeMusicOut start from
            // wherever the fade has got to.
            this.rawVolume = Mathf.Lerp(startVolumeRaw, endVolumeRaw, i);
            aud.volume = Mathf.Lerp(startVolume, endVolume, i);
            yield return null;
        }

        // The loop can skip i = 1 by overshooting, for example from 0.9 to 1.1, so the exact end
        // values are set here.
        this.rawVolume = endVolumeRaw;
        aud.volume = endVolume;
    }
}
