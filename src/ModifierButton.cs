/*
 * A hold-down console button: pressing shows the down sprite and turns the level's magenta
 * modifier on, and releasing turns it off, each with a click. Hover shows a selection indicator
 * when indicators are enabled. Press, release and hover are ignored while the level is paused.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModifierButton : MonoBehaviour {
    public Image selectionIndicatorImg;
    Image img;
    public Sprite upSpr;
    public Sprite downSpr;
    LevelManager levelManager;

    private bool isPressed;

    AudioClip buttonSound;

	// Use this for initialization
	void Start () {
        img = GetComponent<Image>();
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
        if(LevelManager.levelPaused == true) {
            return;
        }
        img.sprite = downSpr;
        isPressed = true;
        levelManager.SetMagentaMod(true);
        SoundEffectPlayer.PlaySound(buttonSound, 0.7f);
    }

    /// <summary>
    /// Public so LevelManager.ForceConsoleButtonsUp can release it; that call must come after
    /// unpausing, or the early return leaves the modifier on.
    /// </summary>
    public void OnMouseUp() {
        if (LevelManager.levelPaused == true) {
            return;
        }
        img.sprite = upSpr;
        isPressed = false;
        levelManager.SetMagentaMod(false);
        SoundEffectPlayer.PlaySound(buttonSound, 0.7f);
    }

    public bool IsPressed() {
        return isPressed; 
    }
}
