/*
 * Runs a scripted tutorial on distortion and transistors. After a one-second wait it pauses the
 * level and shows three messages, each advanced by a tap. It then unpauses and holds a soft pause
 * while it prompts the player, one wire end at a time, until two wires link the initial hole
 * through both transistor holes to the recipient hole. Finally it points at the transistor light
 * during three more messages, lifts the soft pause, re-enables the pause button and marks itself
 * completed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialDistortion : TutorialBase {
    //INSPECTOR MEMBERS ------------------------------------
    public Wire firstWire;
    public Wire secondWire;
    public ConnectorHole initialHole;
    public ConnectorHole recipHole;
    public ConnectorHole firstTransistorHole;
    public ConnectorHole secondTransistorHole;
    public RectTransform transistorLight;
    public Image fingerImg;
    public Image touchShield;

    //PRIVATE MEMBERS
    private RectTransform fingerImgRT;

    //Message members
    public GameObject textBox;

    // Use this for initialization
    private void Start () {
        // PromptWireConnect in the base class stretches arrowRT between a wire end and a hole, so
        // this has to be set before any prompt runs.
        arrowRT = arrowImg.rectTransform;
        fingerImgRT = fingerImg.rectTransform;
    }

    // Update is called once per frame
    private void Update () {

    }

    //HELPER FUNCTIONS ------------------------------------------------ 
    private bool RequirementsComplete() {
        //Nothing incomplete
        if (firstWire.end1.curConnectedHole != initialHole) {
            // All four ends must sit in their target holes for this to return true. These are the
            // same four checks, in the same order, that drive the prompts in RunTutorial_CR.
            return false;
        }
        if (firstWire.end2.curConnectedHole != firstTransistorHole) {
            return false;
        }
        if (secondWire.end1.curConnectedHole != secondTransistorHole) {
            return false;
        }
        if (secondWire.end2.curConnectedHole != recipHole) {
            return false;
        }

        //If we made it all the way here, then everything's been 
        //connected right.
        return true;
    }

    //CORE TUTORIAL ---------------------------------------------------
    protected override IEnumerator RunTutorial_CR() {
        //Wait for levelmanager to start up
        yield return TimeTools.WaitForSeconds_FramerateIndependent(1.0f, true);

        //Messages from the A.I.
        levelManager.SetPaused(true, false, true);
        // The pause button stays disabled for the whole tutorial and is only re-enabled after the
        // last message.
        levelManager.SetPauseButtonEnabled(false);
        textBox.SetActive(true);
        TMPro.TextMeshProUGUI tmp 
            = textBox.GetComponentInChildren<TMPro.TextMeshProUGUI>();
        tmp.text = "This Call Dot has a distortion particle orbiting it.";
        // WaitForInput first waits for current touches and keys to be released, then waits for a
        // fresh press, so each tap advances exactly one message.
        yield return WaitForInput();
        tmp.text = "If a distorted Call Dot reaches its recipient, the call will fail!";
        yield return WaitForInput();
        tmp.text = 
            "You must pass the Call Dot through a Transistor to remove the " + 
            "distortion particle.";
        yield return WaitForInput();
        //...Then we can go into the level, I think
        levelManager.SetPaused(false, false, false);
        textBox.SetActive(false);

        //While stuff still isn't complete...
        LevelManager.SetSoftPaused(true);
        // Each pass prompts only the ends that are still wrong, in a fixed order. If the player
        // pulls out an earlier end during a later prompt, the next pass prompts it again.
        while (!RequirementsComplete()) {
            //Normal wire connections
            //From wire end 1 to the initial hole
            if (firstWire.end1.curConnectedHole != initialHole) {
                // Returns only once this end's connected hole is the target hole.
                yield return PromptWireConnect(firstWire.end1, initialHole);
                yield return null;
            }
            if (firstWire.end2.curConnectedHole != firstTransistorHole) {
                yield return PromptWireConnect(firstWire.end2, 
                    firstTransistorHole);
                yield return null;
            }
            if (secondWire.end1.curConnectedHole != secondTransistorHole) {
                yield return PromptWireConnect(secondWire.end1, 
                    secondTransistorHole);
                yield return null;
            }
            if (secondWire.end2.curConnectedHole != recipHole) {
                yield return PromptWireConnect(secondWire.end2, 
                    recipHole);
                yield return null;
            }
            yield return null;
        }

        // ============================================
        // TRANSISTOR EXPLAINER
        // ============================================
        //Messages from the A.I.
        textBox.SetActive(true);
        tmp.text = "Transistors will lose battery charge when used.  " + 
                   "Transistors have between one and three charges.";
        // Point at transistor
        pointer.StartBehavior_Point(transistorLight);
        // The pointer stays on the transistor light until this tap and is stopped right after it.
        yield return WaitForInput();
        pointer.EndBehavior();
        tmp.text = "Once a Transistor is fully depleted, it will go inactive " + 
                   "for a time until it recharges automatically.";
        yield return WaitForInput();
        tmp.text =
            "Some calls have more than one distortion particle.  " + 
            "Each pass through a transistor removes one particle.";
        yield return WaitForInput();
        textBox.SetActive(false);

        // Releases the soft pause that was held during the wiring prompts.
        LevelManager.SetSoftPaused(false);
        levelManager.SetPauseButtonEnabled(true);
        pointer.EndBehavior();
        // Once this is set, later RunTutorial calls on this instance do not start the coroutine
        // again.
        completed = true;
        yield return null;
    }
}
