/*
 * A two-position switch: each click while unpaused flips it, rotating it 60 degrees and setting
 * the level's cyan modifier to match, with a click sound. Hover shows a selection indicator when
 * indicators are enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModifierSwitch : MonoBehaviour {
    public Image selectionIndicatorImg;

    bool flippedRight;
    LevelManager levelManager;

    AudioClip buttonSound;

	// Use this for initialization
	void Start () {
        levelManager = GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManager>();

        selectionIndicatorImg.color = ColorUtils.transparent;

        buttonSound = SoundClipManager.GetSoundClip("ButtonPress");
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void OnMouseOver() {
        if (LevelManager.levelPaused == false && GlobalGameSettings.useSelectionIndicators) {
            selectionIndicatorImg.color = ColorUtils.halfTranslucent;
        }
    }

    public void OnMouseExit() {
        if (LevelManager.levelPaused == false && GlobalGameSettings.useSelectionIndicators) {
            selectionIndicatorImg.color = ColorUtils.transparent;
        }
    }

    private void OnMouseDown() {
        if (LevelManager.levelPaused == true) {
            return;
        }

        // Starting from false, the first click turns it 60 degrees clockwise and turns cyan on,
        // and the second turns it back and turns cyan off, so angle and state stay paired.
        flippedRight = !flippedRight;

        if (flippedRight) {
            transform.Rotate(new Vector3(0f, 0f, -60f));
            levelManager.SetCyanMod(true);
        } else {
            transform.Rotate(new Vector3(0f, 0f, 60.0f));
            levelManager.SetCyanMod(false);
        }

        SoundEffectPlayer.PlaySound(buttonSound, 0.7f);
    }
}
