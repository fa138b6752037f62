/*
 * Base for scripted movie segments built as prefabs. MovieManager instantiates one, passes in its
 * dialogue events, then calls StartMovie. The wrapper runs the subclass's RunMovie to the end,
 * then signals MovieManager, whose movie cannot finish before that signal, and destroys the
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class MoviePrefabBase : MonoBehaviour
{
    protected DialogueEvent[] dialogueEvents;

    public void StartMovie()
    {
        StartCoroutine(RunMovieBehavior());
    }

    private IEnumerator RunMovieBehavior()
    {
        yield return RunMovie();
        MovieManager.SetPrefabBehaviorDone();
        Destroy(gameObject);
        yield return null;
    }

    protected abstract IEnumerator RunMovie();

    public void SetDialogueEvents(DialogueEvent[] de)
    {
        dialogueEvents = de;
    }


    public IEnumerator RunDialogueEvent(DialogueEvent de)
    {
        if (de != null)
        {
            GameObject cutsceneCanvasParent = GameObject.Find("CutsceneCanvasParent");
            GameObject cutsceneCanvasObj = GameObject.Find("CutsceneCanvas");
            GameObject cutsceneManagerObj = GameObject.Find("CutsceneManagerObj");


            // The cutscene canvas is moved under this object while the dialogue runs, and is moved
            // back only when the last line need not stay on screen.
            cutsceneCanvasObj.transform.SetParent(transform);
            DialogueManager dialogueManager = cutsceneManagerObj.GetComponent<DialogueManager>();
            yield return dialogueManager.ExecuteDialogueEvent(de);
            if (!de.keepLastLineOnscreen)
            {
                cutsceneCanvasObj.transform.SetParent(cutsceneCanvasParent.transform);
            }
        }
        yield return null;
    }
}
