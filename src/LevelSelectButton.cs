using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Menu button that starts the level named by levelFilename with no start point.
/// </summary>
public class LevelSelectButton : MonoBehaviour {
    public string levelFilename;
    Button button;

	// Use this for initialization
	void Start () {
        button = GetComponent<Button>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void OnButtonPress() {
        GameManager.EnterLevel(levelFilename, "", true);
    }
}
