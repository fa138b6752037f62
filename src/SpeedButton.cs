using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Console button that speeds up the level while held down.
/// </summary>
public class SpeedButton : MonoBehaviour {
    public Image selectionIndicatorImg;
    Image img;
    public Sprite upSpr;
    public Sprite downSpr;
    public float pressedSpeedMult = 2f;

    public float speedMult = 1f;

    private bool isPressed;

    AudioClip buttonSound;

    void Start () {
        img = GetComponent<Image>();
        selectionIndicatorImg.color = ColorUtils.transparent;

        buttonSound = SoundClipManager.GetSoundClip("ButtonPress");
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
        img.sprite = downSpr;
        isPressed = true;
        speedMult = pressedSpeedMult;
        SoundEffectPlayer.PlaySound(buttonSound, 0.7f);
    }

    public void OnMouseUp() {
        if (LevelManager.levelPaused == true) {
            return;
        }
        img.sprite = upSpr;
        isPressed = false;
        speedMult = 1f;
        SoundEffectPlayer.PlaySound(buttonSound, 0.7f);
    }

    public bool IsPressed() {
        return isPressed;
    }
}
