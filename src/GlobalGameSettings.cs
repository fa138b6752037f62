/// <summary>
/// Settings shared by every scene. OptionsScreenManager changes them; the music, sound, text,
/// level and console classes read them.
/// </summary>
public static class GlobalGameSettings
{
    public static float textSpeedMultiplier = 1f;
    public static float soundEffectVolumeMultiplier = 1f;
    public static float musicVolumeMultiplier = 1f;
    public static float gameSpeedMultiplier = 1f;

    /// <summary>
    /// 1 is on, 0 is off.
    /// </summary>
    public static int noDamageMode = 0;

    public static bool useSelectionIndicators = true;
}
