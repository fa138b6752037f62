using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public static class ImageUtils
{
    /// <summary>
    /// Changes only the alpha, over the duration, and ends exactly on toAlpha.
    /// </summary>
    public static IEnumerator FadeImageAlpha(Image img, float duration, float fromAlpha, float toAlpha)
    {
        for (float t = 0; t < duration; t += Time.deltaTime)
        {
            img.color = WithAlpha(img.color, Mathf.Lerp(fromAlpha, toAlpha, t / duration));
            yield return null;
        }
        img.color = WithAlpha(img.color, toAlpha);
    }

    public static IEnumerator FadeTextAlpha(Text text, float duration, float fromAlpha, float toAlpha)
    {
        for (float t = 0; t < duration; t += Time.deltaTime)
        {
            text.color = WithAlpha(text.color, Mathf.Lerp(fromAlpha, toAlpha, t / duration));
            yield return null;
        }
        text.color = WithAlpha(text.color, toAlpha);
    }

    private static Color WithAlpha(Color c, float a)
    {
        c.a = a;
        return c;
    }

    /// <summary>
    /// Lays rt along the line between the two ends: midway, turned along it, as long as it and
    /// width wide.
    /// </summary>
    public static void StretchBetweenEnds_World(RectTransform rt, RectTransform from, RectTransform to, float width)
    {
        Vector2 a = from.position;
        Vector2 b = to.position;
        Vector2 d = b - a;
        rt.position = (a + b) / 2f;
        rt.sizeDelta = new Vector2(d.magnitude, width);
        rt.localRotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg);
    }
}
