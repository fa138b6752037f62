using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Subclasses supply the tutorial coroutine, and RunTutorial starts it. The helpers below drive the
/// arrow and the AutoPointer.
/// </summary>
public abstract class TutorialBase : MonoBehaviour {
    //INSPECTOR MEMBERS ------------------------------------
    public Image arrowImg;
    /// <summary>
    /// This is not set here. A subclass must assign it before PromptWireConnect runs.
    /// </summary>
    protected RectTransform arrowRT;
    public AutoPointer pointer;
    public LevelManager levelManager;


    //UTILITY MEMBERS --------------------------------------
    protected bool completed;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    //UBER IMPORTANT FUNCTION: RUN TUTORIAL ===================
    public void RunTutorial() {
        //Only do the full tutorial thing if we've not started a checkpoint,
        //AND we've not completed this tutorial before.
        if (GameManager.GetCurrentStartCheckpointIndex() == -1 
            && !completed) {
            //Replacing this with abstract to do the coroutine for
            //the specific tutorial.
            StartCoroutine(RunTutorial_CR());
        }
    }

    //ABSTRACT FUNCTIONS =====================================
    protected abstract IEnumerator RunTutorial_CR();

    //HELPER FUNCTIONS =======================================
    //Prompts wire connect
    protected IEnumerator PromptWireConnect(
        WireEnd wireEnd, ConnectorHole hole)
    {
        // Runs until this wire end sits in this hole. Connections to other holes in the meantime
        // don't end it.
        RectTransform wireEndRT 
            = wireEnd.GetComponent<RectTransform>();
        RectTransform holeRT 
            = hole.GetComponent<RectTransform>();

        //while not done, keep trying this stuff...
        while (wireEnd.curConnectedHole != hole) {
            //While the wire end is being dragged, hide the arrow and stop
            //pointing; otherwise point from the wire end to the hole.
            if (wireEnd.GetState() != WireEnd.WireEndState.BEING_DRAGGED){
                arrowImg.color = Color.white;
                // The arrow is re-stretched every frame, so it follows the wire end and hole as
                // they move.
                ImageUtils.StretchBetweenEnds_World(
                    arrowRT, wireEndRT, holeRT, 30f);
                // The pointer is started only when idle, so its drag animation is not restarted
                // every frame.
                if (!pointer.BehaviorRunning()) {
                    pointer.StartBehavior_OneWayDrag(
                        wireEndRT, holeRT, 3f, false);
                }
            }
            else {
                // Color.clear hides the arrow without deactivating it.
                arrowImg.color = Color.clear;
                if (pointer.BehaviorRunning()) {
                    pointer.EndBehavior();
                }
            }
            yield return null;
        }

        // Stops the pointer so it doesn't keep animating into the next prompt.
        pointer.EndBehavior();
        yield return null;
    }

    /// <summary>
    /// The first loop drains a touch or key still down from the previous message. Without it, one
    /// tap would skip several messages in a row.
    /// </summary>
    protected IEnumerator WaitForInput() {
        //Wait for any initial messages to finish quickly.
        while (Input.touchCount > 0 || Input.anyKeyDown) {
            yield return null;
        }

        //Wait for a new touch
        while (Input.touchCount < 1 ||
               Input.touches[0].phase != TouchPhase.Began) {
            // anyKeyDown also reports mouse buttons, so a click dismisses too.
            if (Input.anyKeyDown) break;
            yield return null;
        }

    }
}
