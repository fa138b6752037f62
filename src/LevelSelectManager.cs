/*
 * Maps an integer from a UI button to a LevelID and enters that level through GameManager; each of
 * the four listed ids uses the MainLevel scene with its own level script name.
 */
using UnityEngine;

public class LevelSelectManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// The int is cast straight to LevelID, so the button must pass the enum's numeric value.
    /// </summary>
    public void EnterLevel(int levelID) {
        EnterLevel_Private((LevelID)levelID);
    }

    private void EnterLevel_Private(LevelID id) {
        string sceneName = "";
        string levelScriptFilename = "";

        switch (id) {
            case LevelID.W2_1:
                sceneName = "MainLevel";
                levelScriptFilename = "World2Level1";
                break;
            case LevelID.W2_2:
                sceneName = "MainLevel";
                levelScriptFilename = "World2Level2";
                break;
            case LevelID.W2_3:
                sceneName = "MainLevel";
                levelScriptFilename = "World2Level3";
                break;
            case LevelID.W2_4:
                sceneName = "MainLevel";
                levelScriptFilename = "World2Level4";
                break;
        }

        GameManager.EnterLevel(sceneName, levelScriptFilename, true);
    }
}
