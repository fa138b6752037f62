using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent singleton holding the named sound clips and each character's voice blip.
/// </summary>
public class SoundClipManager : MonoBehaviour
{
    private static SoundClipManager instance;

    // assigned in editor
    public StringClipPair[] soundClips;
    public CharacterClipPair[] characterClips;

    private Dictionary<string, AudioClip> soundClipDict = new Dictionary<string, AudioClip>();
    private Dictionary<CharacterEnum, AudioClip> characterClipDict = new Dictionary<CharacterEnum, AudioClip>();

    [System.Serializable]
    public struct StringClipPair
    {
        public string name;
        public AudioClip clip;
    }

    [System.Serializable]
    public struct CharacterClipPair
    {
        public CharacterEnum character;
        public AudioClip clip;
    }

    void Awake()
    {
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            foreach (StringClipPair pair in soundClips)
            {
                soundClipDict.Add(pair.name, pair.clip);
            }
            foreach (CharacterClipPair pair in characterClips)
            {
                characterClipDict.Add(pair.character, pair.clip);
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public static AudioClip GetSoundClip(string name)
    {
        return instance.soundClipDict[name];
    }

    public static AudioClip GetCharacterSoundClip(CharacterEnum character)
    {
        return instance.characterClipDict[character];
    }
}
