using UnityEngine;

/// <summary>
/// Persistent singleton that plays one-shot sound effects at the sound-effect volume setting.
/// </summary>
public class SoundEffectPlayer : MonoBehaviour
{
    private static SoundEffectPlayer instance;

    private AudioSource aud;

    void Awake()
    {
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            aud = GetComponent<AudioSource>();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public static void PlaySound(AudioClip clip, float volume = 1, bool randomizePitch = false, float minPitch = 1, float maxPitch = 1)
    {
        instance.aud.pitch = randomizePitch ? Random.Range(minPitch, maxPitch) : 1f;
        instance.aud.PlayOneShot(clip, volume * GlobalGameSettings.soundEffectVolumeMultiplier);
    }
}
