/*
 * One-shot speech overlay: it attaches itself to a canvas found by name, grows from zero scale,
 * types a line in the speaker's voice, waits, shrinks and destroys its own GameObject. The two
 * StartBehavior overloads differ in the canvas they use, CutsceneCanvas or MovieCanvas. Each
 * copies its event's fields into a GenericOverlayEvent so that one coroutine serves both.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OverlayTextOneOff : MonoBehaviour
{
    [TextArea]public string textToWrite;
    public Vector3 position;
    public Vector3 scale;


    public TextBox textBox; // assigned in prefab
    public Image frame; // assigned in prefab

    private RectTransform rt;

    void Awake()
    {
        // GameObject.Find returns null when no object has that name, and reading transform from it
        // then throws. SetAsLastSibling draws the overlay above the canvas's other children.
        transform.SetParent(GameObject.Find("CutsceneCanvas").transform);
        transform.SetAsLastSibling();

        transform.localPosition = this.position;
        // Zero scale hides the overlay until Behavior grows it to scale.
        transform.localScale = Vector3.zero;

        rt = GetComponent<RectTransform>();
    }

    public void StartBehavior(OverlayTextOneOffEvent otEvent)
    {
        transform.SetParent(GameObject.Find("CutsceneCanvas").transform);
        transform.SetAsLastSibling();

        transform.localPosition = this.position;
        transform.localScale = Vector3.zero;

        this.rt = GetComponent<RectTransform>();
        this.textToWrite = otEvent.dLine;

        // The frame takes the speaking character's colour.
        this.frame.color = SpriteManager.GetCharacterColor(otEvent.speakerChar);

        // Replaces the inspector position set above with the event's coordinates.
        transform.localPosition = new Vector3(otEvent.xPos, otEvent.yPos, 0);


        GenericOverlayEvent ge = new GenericOverlayEvent();
        ge.dLine = otEvent.dLine;
        ge.speakerChar = otEvent.speakerChar;
        ge.waitAfterTextTime = otEvent.waitAfterTextTime;
        ge.xPos = otEvent.xPos;
        ge.yPos = otEvent.yPos;

        StartCoroutine(Behavior(ge));
    }

    public void StartBehavior(MovieOverlayTextEvent mote)
    {
        transform.SetParent(GameObject.Find("MovieCanvas").transform);
        transform.SetAsLastSibling();

        transform.localPosition = this.position;
        transform.localScale = Vector3.zero;

        this.rt = GetComponent<RectTransform>();
        this.textToWrite = mote.dLine;

        this.frame.color = SpriteManager.GetCharacterColor(mote.speakerChar);

        transform.localPosition = new Vector3(mote.xPos, mote.yPos, 0);


        GenericOverlayEvent ge = new GenericOverlayEvent();
        ge.dLine = mote.dLine;
        ge.speakerChar = mote.speakerChar;
        ge.waitAfterTextTime = mote.waitAfterTextTime;
        ge.xPos = mote.xPos;
        ge.yPos = mote.yPos;

        StartCoroutine(Behavior(ge));
    }

    IEnumerator Behavior(GenericOverlayEvent otEvent)
    {
        LerpTools.LerpScale_BounceAtEnd(this.rt, Vector2.zero, scale, 20f, .2f);

        yield return TimeTools.WaitForSeconds_FramerateIndependent(.3f, false, false);

        textBox.ConfigureTextBox(false, .02f);
        textBox.SetAudioClip(SoundClipManager.GetCharacterSoundClip(otEvent.speakerChar));
        yield return textBox.WriteText(textToWrite, false);

        yield return TimeTools.WaitForSeconds_FramerateIndependent(otEvent.waitAfterTextTime, false, false);

        // This shrink is awaited, unlike the grow at the start, so the object is destroyed only
        // after it has scaled back to zero.
        yield return LerpTools.instance.LerpScale_BounceAtEnd_Coroutine(this.rt, scale, Vector2.zero, 20f, 0f);
        Destroy(this.gameObject);
        yield return null;
    }
}
