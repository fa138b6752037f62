using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent singleton holding each character's colour and the named cutscene photographs.
/// </summary>
public class SpriteManager : MonoBehaviour
{
    private static SpriteManager instance;

    // assigned in editor
    public CharacterColorPair[] characterColors;
    public StringSpritePair[] photographs;

    private Dictionary<CharacterEnum, Color> characterColorDict = new Dictionary<CharacterEnum, Color>();
    private Dictionary<string, Sprite> photographDict = new Dictionary<string, Sprite>();

    [System.Serializable]
    public struct CharacterColorPair
    {
        public CharacterEnum character;
        public Color color;
    }

    [System.Serializable]
    public struct StringSpritePair
    {
        public string name;
        public Sprite spr;
    }

    void Awake()
    {
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            foreach (CharacterColorPair pair in characterColors)
            {
                characterColorDict.Add(pair.character, pair.color);
            }
            foreach (StringSpritePair pair in photographs)
            {
                photographDict.Add(pair.name, pair.spr);
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public static Color GetCharacterColor(CharacterEnum character)
    {
        return instance.characterColorDict[character];
    }

    public static Sprite GetPhotograph(string name)
    {
        return instance.photographDict[name];
    }
}
