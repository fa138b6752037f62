using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Game flow kept across scenes: the level script to run, the checkpoint to start from, the first
/// title screen of a run and the save data.
/// </summary>
public static class GameManager
{
    private const string SaveFileName = "SaveData.json";

    private static string curLevelScriptFilename = string.Empty;
    private static int curStartCheckpointIndex = -1;
    private static bool titleShown = false;
    private static LevelManager levelManager;
    private static SaveData saveData;

    /// <summary>
    /// An empty levelScriptFilename means the loaded scene's own LevelManager.levelToLoad.
    /// </summary>
    public static void EnterLevel(string sceneName, string levelScriptFilename, bool resetCheckpoint)
    {
        curLevelScriptFilename = levelScriptFilename;
        if (resetCheckpoint)
        {
            curStartCheckpointIndex = -1;
        }
        SceneManager.LoadScene(sceneName);
    }

    public static string GetCurrentLevelScriptFilename()
    {
        if (string.IsNullOrEmpty(curLevelScriptFilename) && levelManager != null)
        {
            return levelManager.levelToLoad;
        }
        return curLevelScriptFilename;
    }

    public static void RegisterLevelManager(LevelManager lm)
    {
        levelManager = lm;
    }

    public static void DeregisterLevelManager(LevelManager lm)
    {
        if (levelManager == lm)
        {
            levelManager = null;
        }
    }

    /// <summary>
    /// -1 is the start of the level.
    /// </summary>
    public static int GetCurrentStartCheckpointIndex()
    {
        return curStartCheckpointIndex;
    }

    public static void SetCurrentStartCheckpointIndex(int index)
    {
        curStartCheckpointIndex = index;
    }

    /// <summary>
    /// True for the first title screen of a run only.
    /// </summary>
    public static bool IsInitialTitleStartup()
    {
        bool initial = !titleShown;
        titleShown = true;
        return initial;
    }

    public static void OnLevelEnd(LevelManager.LevelResults results, LevelData levelData)
    {
        Debug.Log("Level " + (results.levelCompleted ? "completed" : "lost") + ": calls completed " + results.numCallsCompleted
            + ", calls failed " + results.numCallsFailed + ", best streak " + results.bestStreak);
        // A lost level keeps its checkpoint, so a retry starts after it.
        if (results.levelCompleted)
        {
            curStartCheckpointIndex = -1;
        }
    }

    /// <summary>
    /// Read once from the save file, or new when there is none.
    /// </summary>
    public static SaveData GetSaveData()
    {
        if (saveData == null)
        {
            string path = Path.Combine(Application.persistentDataPath, SaveFileName);
            saveData = File.Exists(path) ? JsonConvert.DeserializeObject<SaveData>(File.ReadAllText(path)) : new SaveData();
        }
        return saveData;
    }

    public static void SaveGame()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(Path.Combine(Application.persistentDataPath, SaveFileName), JsonConvert.SerializeObject(GetSaveData(), Formatting.Indented));
    }
}
