/*
 * Options panel that reads and edits the static settings in GlobalGameSettings and shows each one
 * as a number with one decimal. Each up or down button adds or subtracts its inspector-set
 * increment and then rewrites its label. The music buttons also tell MusicManager to reapply the
 * multiplier, so the volume of the track playing changes at once. ToggleOnscreen slides the panel
 * between two anchored positions.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsScreenManager : MonoBehaviour
{
    public Text textSpeedValueText;
    public float textSpeedIncrementAmount;

    public Text sfxVolumeText;
    public float sfxVolumeIncrementAmount;

    public Text musicVolumeText;
    public float musicVolumeIncrementAmount;

    public Text gameSpeedText;
    public float gameSpeedIncrementAmount;

    public Toggle noDamageModeToggle;

    public OnscreenOffscreenState onOffScreenState = OnscreenOffscreenState.OFFSCREEN;
    public Vector2 offscreenPosition;
    public Vector2 onscreenPosition;
    private RectTransform rt;

    // Start is called before the first frame update
    void Start()
    {
        // Cached here because ToggleOnscreen needs it, so the panel must carry a RectTransform.
        rt = GetComponent<RectTransform>();

        UpdateTextSpeedValueText();
        UpdateSFXVolumeText();
        UpdateMusicVolumeText();
        UpdateGameSpeedText();

        // The setting is kept as an int where 1 means on. Any other value leaves the toggle off.
        this.noDamageModeToggle.isOn = GlobalGameSettings.noDamageMode == 1;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetNoDamageMode(bool b)
    {
        // Stored as 1 or 0 to match the check in Start.
        GlobalGameSettings.noDamageMode = (b) ? 1 : 0;
    }

    public void ToggleOnscreen()
    {
        // The state flips when the slide is started, not when it ends, so each press reverses the
        // direction of the one before it.
        if (this.onOffScreenState == OnscreenOffscreenState.OFFSCREEN)
        {
            LerpTools.Lerp_RT(this.rt, this.offscreenPosition, this.onscreenPosition, 400f);
            this.onOffScreenState = OnscreenOffscreenState.ONSCREEN;
        }
        else
        {
            LerpTools.Lerp_RT(this.rt, this.onscreenPosition, this.offscreenPosition, 400f);
            this.onOffScreenState = OnscreenOffscreenState.OFFSCREEN;
        }
    }

    public void TextSpeedUpButton()
    {
        GlobalGameSettings.textSpeedMultiplier += textSpeedIncrementAmount;
        UpdateTextSpeedValueText();
    }

    public void TextSpeedDownButton()
    {
        GlobalGameSettings.textSpeedMultiplier -= textSpeedIncrementAmount;
        UpdateTextSpeedValueText();
    }

    private void UpdateTextSpeedValueText()
    {
        // The "0.0" format keeps one decimal, so 1.5 shows as 1.5 and 2 shows as 2.0. Steps finer
        // than 0.1 are rounded in the label only.
        textSpeedValueText.text = GlobalGameSettings.textSpeedMultiplier.ToString("0.0");
    }

    public void SFXVolumeUpButton()
    {
        GlobalGameSettings.soundEffectVolumeMultiplier += sfxVolumeIncrementAmount;
        UpdateSFXVolumeText();
    }

    public void SFXVolumeDownButton()
    {
        GlobalGameSettings.soundEffectVolumeMultiplier -= sfxVolumeIncrementAmount;
        UpdateSFXVolumeText();
    }

    private void UpdateSFXVolumeText()
    {
        sfxVolumeText.text = GlobalGameSettings.soundEffectVolumeMultiplier.ToString("0.0");
    }

    public void GameSpeedUpButton()
    {
        GlobalGameSettings.gameSpeedMultiplier += gameSpeedIncrementAmount;
        UpdateGameSpeedText();
    }

    public void GameSpeedDownButton()
    {
        GlobalGameSettings.gameSpeedMultiplier -= gameSpeedIncrementAmount;
        UpdateGameSpeedText();
    }

    public void UpdateGameSpeedText()
    {
        gameSpeedText.text = GlobalGameSettings.gameSpeedMultiplier.ToString("0.0");
    }

    public void MusicVolumeUpButton()
    {
        GlobalGameSettings.musicVolumeMultiplier += musicVolumeIncrementAmount;
        UpdateMusicVolumeText();
        // Without this call, the new multiplier would reach the music only on the next call that
        // recomputes its volume.
        MusicManager.RefreshVolumeMultiplier();
    }

    public void MusicVolumeDownButton()
    {
        GlobalGameSettings.musicVolumeMultiplier -= musicVolumeIncrementAmount;
        UpdateMusicVolumeText();
        MusicManager.RefreshVolumeMultiplier();
    }

    private void UpdateMusicVolumeText()
    {
        musicVolumeText.text = GlobalGameSettings.musicVolumeMultiplier.ToString("0.0");
    }
}
