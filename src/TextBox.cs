using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A Text that types: one character per charTime with a sound for each, lines broken at word
/// boundaries so that none is longer than charsPerLine.
/// </summary>
public class TextBox : MonoBehaviour
{
    public bool interruptSound;
    public int charsPerLine = 40;

    private Text text;
    private AudioSource aud;

    private bool useTextSpeedSetting;
    private float charTime = 0.03f;
    private AudioClip clip;
    private float minPitch = 1f;
    private float maxPitch = 1f;

    void Awake()
    {
        text = GetComponent<Text>();
        aud = GetComponent<AudioSource>();
    }

    /// <summary>
    /// With useTextSpeedSetting the typing follows the options' text speed.
    /// </summary>
    public void ConfigureTextBox(bool useTextSpeedSetting, float charTime, AudioClip clip = null, bool interruptSound = false, float minPitch = 1, float maxPitch = 1)
    {
        this.useTextSpeedSetting = useTextSpeedSetting;
        this.charTime = charTime;
        this.clip = clip;
        this.interruptSound = interruptSound;
        this.minPitch = minPitch;
        this.maxPitch = maxPitch;
    }

    public IEnumerator WriteText(string s, bool waitForInput)
    {
        string wrapped = Wrap(s);
        float timePerChar = useTextSpeedSetting ? charTime / GlobalGameSettings.textSpeedMultiplier : charTime;
        text.text = string.Empty;
        float timer = 0f;
        int shown = 0;
        while (shown < wrapped.Length)
        {
            timer += Time.deltaTime;
            while (timer >= timePerChar && shown < wrapped.Length)
            {
                timer -= timePerChar;
                PlayTypingSound(wrapped[shown]);
                shown++;
            }
            text.text = wrapped.Substring(0, shown);
            yield return null;
        }

        if (waitForInput)
        {
            while (Input.touchCount > 0 || Input.anyKeyDown)
            {
                yield return null;
            }
            while (Input.touchCount < 1 || Input.touches[0].phase != TouchPhase.Began)
            {
                if (Input.anyKeyDown) break;
                yield return null;
            }
            // The press that ended the line is not seen by what comes next.
            yield return null;
        }
    }

    private void PlayTypingSound(char c)
    {
        if (clip == null || char.IsWhiteSpace(c))
        {
            return;
        }
        aud.volume = GlobalGameSettings.soundEffectVolumeMultiplier;
        aud.pitch = Random.Range(minPitch, maxPitch);
        if (interruptSound)
        {
            // Playing again cuts the previous character's sound short.
            aud.clip = clip;
            aud.Play();
        }
        else
        {
            aud.PlayOneShot(clip);
        }
    }

    private string Wrap(string s)
    {
        List<string> lines = new List<string>();
        string line = string.Empty;
        foreach (string word in s.Split(' '))
        {
            if (line.Length > 0 && line.Length + 1 + word.Length > charsPerLine)
            {
                lines.Add(line);
                line = word;
            }
            else
            {
                line = line.Length > 0 ? line + " " + word : word;
            }
        }
        lines.Add(line);
        return string.Join("\n", lines);
    }

    public void SetText(string s)
    {
        text.text = Wrap(s);
    }

    public void ClearText()
    {
        text.text = string.Empty;
    }

    public void SetPosition(Vector2 pos)
    {
        transform.localPosition = pos;
    }

    public void SetFontSize(int size)
    {
        text.fontSize = size;
    }

    public void SetCharsPerLine(int n)
    {
        charsPerLine = n;
    }

    public IEnumerator FadeText(float duration, float fromAlpha, float toAlpha)
    {
        return ImageUtils.FadeTextAlpha(text, duration, fromAlpha, toAlpha);
    }

    public void SetAudioClip(AudioClip newClip)
    {
        clip = newClip;
    }

    public bool IsAudReady()
    {
        return aud != null;
    }
}
