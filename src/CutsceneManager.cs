/*
 * Plays a cutscene by running its sub-events in order. It waits on the dialogue, photograph and TV
 * screen managers on the same object for each of their steps. Overlay text is spawned and not
 * waited for. Types it does not know are passed over. A photo still on screen at the end gets an
 * exit event. The ongoing flag is cleared only after that exit finishes.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs a cutscene's steps one after another through the managers beside it.
/// </summary>
public class CutsceneManager : MonoBehaviour
{
    private DialogueManager dialogueManager;
    private PhotographManager photographManager;
    private TVScreenManager tvScreenManager;

    private bool cutsceneOngoing;

    void Awake()
    {
        dialogueManager = GetComponent<DialogueManager>();
        photographManager = GetComponent<PhotographManager>();
        tvScreenManager = GetComponent<TVScreenManager>();
    }

    public void ProcessCutsceneEvent(CutsceneEvent cutsceneEvent)
    {
        // Set here so the cutscene counts as ongoing from the frame it is started.
        cutsceneOngoing = true;
        // Only the RunCutscene coroutine clears the flag, so two cutscenes started together can
        // overlap and the first to finish clears it.
        StartCoroutine(RunCutscene(cutsceneEvent));
    }

    private IEnumerator RunCutscene(CutsceneEvent cutsceneEvent)
    {
        cutsceneOngoing = true;
        foreach (CutsceneSubEvent subEvent in cutsceneEvent.cutsceneSubEvents)
        {
            if (subEvent is DialogueEvent)
            {
                // Yielding the manager's IEnumerator makes Unity run it to the end before the next
                // sub-event starts.
                yield return dialogueManager.ExecuteDialogueEvent(subEvent as DialogueEvent);
            }
            else if (subEvent is PhotographEvent)
            {
                yield return photographManager.ExecutePhotographEvent(subEvent as PhotographEvent);
            }
            else if (subEvent is TVScreenEvent)
            {
                yield return tvScreenManager.ExecuteTVScreenEvent(subEvent as TVScreenEvent);
            }
            else if (subEvent is OverlayTextOneOffEvent)
            {
                // The overlay is not yielded on, so the next sub-event starts in the same frame.
                GameObject overlayText = Instantiate(Resources.Load("Prefabs/OverlayTextPrefab_Small")) as GameObject;
                overlayText.GetComponent<OverlayTextOneOff>().StartBehavior(subEvent as OverlayTextOneOffEvent);
            }
        }

        // Closing the photo here means no cutscene leaves its photograph up.
        if (photographManager.PhotoOnscreen())
        {
            PhotographEvent exit = new PhotographEvent();
            exit.enterOrExit = EnterExit.EXIT;
            yield return photographManager.ExecutePhotographEvent(exit);
        }
        cutsceneOngoing = false;
    }

    public bool CutsceneOngoing()
    {
        return cutsceneOngoing;
    }

    public bool AcceptingInput()
    {
        return cutsceneOngoing;
    }
}
