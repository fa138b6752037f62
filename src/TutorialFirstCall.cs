/*
 * Scripted first-call tutorial. RunTutorial_CR pauses the level and steps through text prompts,
 * each waiting for input. It then soft-pauses and prompts the player through four fixed
 * wire-end-to-hole pairings until all four match. Next it shows warnings, choosing a variant by
 * noDamageMode, restores play and the pause button, and points at the speed button until it is
 * pressed. Only then does it set completed. RequirementsComplete repeats the loop's four checks,
 * so any change to the pairings must be made in both places.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TutorialFirstCall : TutorialBase
{
    public Wire firstWire;
    public Wire secondWire;
    public ConnectorHole initialHole;
    public ConnectorHole recipHole;
    public ConnectorHole firstWireHole;
    public ConnectorHole secondWireHole;
    public SpeedButton speedButton;

    public Image fingerImg;
    RectTransform fingerImgRT;

    public GameObject textBox;

    void Start()
    {
        // arrowRT is inherited; it is set here because the base class does not set it.
        arrowRT = arrowImg.rectTransform;
        fingerImgRT = fingerImg.rectTransform;
    }

    protected override IEnumerator RunTutorial_CR()
    {
        // wait one second before doing anything
        yield return TimeTools.WaitForSeconds_FramerateIndependent(1f);

        // pause the level
        levelManager.SetPaused(true, false, true);
        levelManager.SetPauseButtonEnabled(false);

        // textbox tutorial
        textBox.SetActive(true);
        // The same TextMeshProUGUI is reused for every prompt, so each later step only swaps its
        // text.
        TextMeshProUGUI tmp = textBox.GetComponentInChildren<TextMeshProUGUI>();
        tmp.text = "This blue circle is a Call Dot.";

        yield return WaitForInput();

        tmp.text = "The Call Dot needs to reach the character of the same color.";

        yield return WaitForInput();

        tmp.text = "Use the loose wires on the board to connect the call.";

        yield return WaitForInput();

        // unpause the level
        textBox.SetActive(false);
        levelManager.SetPaused(false, false, false);

        // make the call configuration so it can be completed and spin in soft pause
        LevelManager.SetSoftPaused(true);

        // while required wire connections aren't complete
        while (!RequirementsComplete())
        {
            // The four ends are prompted in a fixed order, with a frame's wait after each prompt.
            // The outer loop re-checks all four because an earlier end can be pulled out again
            // while a later one is being prompted.
            if (firstWire.end1.curConnectedHole != initialHole)
            {
                yield return PromptWireConnect(firstWire.end1, initialHole);
                yield return null;
            }
            if (firstWire.end2.curConnectedHole != firstWireHole)
            {
                yield return PromptWireConnect(firstWire.end2, firstWireHole);
                yield return null;
            }
            if (secondWire.end1.curConnectedHole != secondWireHole)
            {
                yield return PromptWireConnect(secondWire.end1, secondWireHole);
                yield return null;
            }
            if (secondWire.end2.curConnectedHole != recipHole)
            {
                yield return PromptWireConnect(secondWire.end2, recipHole);
                yield return null;
            }

            // This yield makes every pass take at least one frame, even when no branch ran.
            yield return null;
        }

        // call is set up

        // more instructions
        textBox.SetActive(true);
        tmp.text = "Good work!  The Call Dot is on its way to Kennedy.";
        yield return WaitForInput();

        tmp.text = "Be careful!  If you lift up a wire while the Call Dot is traveling along it, the call will be lost.";
        yield return WaitForInput();

        // A value of 0 means damage is on; any other value gets the No Damage Mode text.
        if (GlobalGameSettings.noDamageMode == 0)
        {
            tmp.text = "If that happens, the Doomsday Clock will tick one step closer to midnight...";
            yield return WaitForInput();
        }
        else
        {
            tmp.text = "Since you're in No Damage Mode, don't sweat it!";
            yield return WaitForInput();
        }

        tmp.text = "Press the Speed Up button to make all Call Dots move faster.";
        yield return WaitForInput();

        textBox.SetActive(false);
        LevelManager.SetSoftPaused(false);
        levelManager.SetPauseButtonEnabled(true);

        // Any current pointer behavior is ended before the pointer is retargeted to the speed
        // button.
        pointer.EndBehavior();
        pointer.StartBehavior_Point(speedButton.GetComponent<RectTransform>());

        // Polled once per frame until the button reports being pressed.
        while(!speedButton.IsPressed())
        {
            yield return null;
        }

        pointer.EndBehavior();

        completed = true;
        yield return null;
    }

    /// <summary>
    /// True only when every one of the four wire ends sits in its target hole. A single mismatch
    /// returns false at once.
    /// </summary>
    bool RequirementsComplete()
    {
        if (firstWire.end1.curConnectedHole != initialHole)
        {
            return false;
        }

        if (firstWire.end2.curConnectedHole != firstWireHole)
        {
            return false;
        }

        if (secondWire.end1.curConnectedHole != secondWireHole)
        {
            return false;
        }

        if (secondWire.end2.curConnectedHole != recipHole)
        {
            return false;
        }

        return true;
    }
}
