using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pooled movie text slot; MovieManager reuses it whenever its state is FREE.
/// </summary>
public class MovieText : MonoBehaviour
{
    TextBox textBox;
    AvailabilityState curState;
    private IEnumerator curCoroutine;
    private IEnumerator writeCoroutine;

    // Called when the script instance is being loaded
    void Awake()
    {
        textBox = GetComponent<TextBox>();
        textBox.interruptSound = false;
    }

    // Called once at the beginning of the scene.
    void Start()
    {
    }

    // Called once per frame
    void Update()
    {
    }

    public void ProcessEvent(MovieTextEvent tEvent)
    {
        curCoroutine = ProcessEvent_Coroutine(tEvent);
        StartCoroutine(curCoroutine);
    }

    private IEnumerator ProcessEvent_Coroutine(MovieTextEvent tEvent)
    {
        curState = AvailabilityState.OCCUPIED;
        textBox.ClearText();
        transform.SetAsLastSibling();
        textBox.SetPosition(new Vector2(tEvent.textBoxPosX, tEvent.textBoxPosY));
        textBox.SetFontSize(tEvent.fontSize);
        textBox.SetCharsPerLine(tEvent.charsPerLine);
        if (tEvent.typingText)
        {
            textBox.ConfigureTextBox(false, tEvent.typingCharTime, SoundClipManager.GetSoundClip(tEvent.typingSoundName), tEvent.textInterruptSound, 0.85f, 1.15f);
            
            yield return textBox.FadeText(tEvent.fadeInTime, 0f, 1f);
            // Typing runs alongside the timed wait below, so a long text can still be typing when
            // the fade-out begins; it is stopped once the fade-out ends.
            writeCoroutine = textBox.WriteText(tEvent.text, false);
            StartCoroutine(writeCoroutine);
            // The hold time is totalDuration minus both fades. For example, 5 - 1 - 1 gives 3
            // seconds; a negative value ends the wait after one frame.
            yield return TimeTools.WaitForSeconds_FramerateIndependent(tEvent.totalDuration - tEvent.fadeInTime - tEvent.fadeOutTime);
            yield return textBox.FadeText(tEvent.fadeOutTime, 1f, 0f);
            // Typing that outlasts the text stops before the slot is freed for another one.
            StopCoroutine(writeCoroutine);
        }
        else
        {
            textBox.SetText(tEvent.text);
            yield return textBox.FadeText(tEvent.fadeInTime, 0f, 1f);
            yield return TimeTools.WaitForSeconds_FramerateIndependent(tEvent.totalDuration - tEvent.fadeInTime - tEvent.fadeOutTime);
            yield return textBox.FadeText(tEvent.fadeOutTime, 1f, 0f);
        }
        curState = AvailabilityState.FREE;
        yield return null;
    }

    public AvailabilityState GetAvailabilityState()
    {
        return curState;
    }

    public void EndText()
    {
        // Only an occupied slot is reset, and the typing it started stops with it.
        if (curState == AvailabilityState.OCCUPIED)
        {
            if (curCoroutine != null)
            {
                StopCoroutine(curCoroutine);
            }
            if (writeCoroutine != null)
            {
                StopCoroutine(writeCoroutine);
            }

            curCoroutine = null;
            textBox.ClearText();
            curState = AvailabilityState.FREE;
        }
    }
}
