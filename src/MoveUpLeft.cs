using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Moves the rect 0.1 units up and left per frame, so speed follows frame rate.
/// </summary>
public class MoveUpLeft : MonoBehaviour {
    Vector3 vec;
    RectTransform rTransform;
	// Use this for initialization
	void Start () {
        vec = new Vector3(-0.1f, 0.1f, 0.0f);
        rTransform = GetComponent<RectTransform>();
	}
	
	// Update is called once per frame
	void Update () {
        if (LevelManager.levelPaused == true) {
            return;
        }
        rTransform.position += vec;
	}
}
