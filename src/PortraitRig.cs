using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A character portrait of the cutscene canvas.
/// </summary>
public class PortraitRig : MonoBehaviour
{
    public Image portraitImg;

    public IEnumerator FadePortraitColor(float duration, Color target)
    {
        Color start = portraitImg.color;
        for (float t = 0; t < duration; t += Time.deltaTime)
        {
            portraitImg.color = Color.Lerp(start, target, t / duration);
            yield return null;
        }
        portraitImg.color = target;
    }
}
