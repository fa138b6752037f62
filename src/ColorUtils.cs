using UnityEngine;

/// <summary>
/// White at the alphas the selection and nearest-hole indicators use.
/// </summary>
public static class ColorUtils
{
    public static readonly Color transparent = new Color(1f, 1f, 1f, 0f);
    public static readonly Color halfTranslucent = new Color(1f, 1f, 1f, 0.5f);
    public static readonly Color threeQuartersTranslucent = new Color(1f, 1f, 1f, 0.75f);
}
