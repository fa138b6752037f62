using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Reads level and movie data from the JSON files in Resources. Array elements name their
/// subclass in "$type".
/// </summary>
public static class FileManager
{
    private static readonly JsonSerializerSettings settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };

    public static LevelData LoadLevelDataFromJSON(string name)
    {
        return JsonConvert.DeserializeObject<LevelData>(Resources.Load<TextAsset>("LevelScripts/" + name).text, settings);
    }

    public static MovieData LoadMovieDataFromJSON(string name)
    {
        return JsonConvert.DeserializeObject<MovieData>(Resources.Load<TextAsset>("MovieData/" + name).text, settings);
    }
}
