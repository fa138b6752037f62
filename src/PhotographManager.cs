using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PhotographManager : MonoBehaviour
{
    public PhotographPanel photoPanel;

    DialogueManager dialogueManager;
    CutsceneManager cutsceneManager;


    // Start is called before the first frame update
    void Start()
    {
        this.dialogueManager = GetComponent<DialogueManager>();
        this.cutsceneManager = GetComponent<CutsceneManager>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public bool PhotoOnscreen()
    {
        return this.photoPanel.GetState() == OnscreenOffscreenState.ONSCREEN;
    }


    /// <summary>
    /// Always sends the panel offscreen first, so a new photo always slides in fresh. EXIT only
    /// takes it away.
    /// </summary>
    public IEnumerator ExecutePhotographEvent(PhotographEvent pe)
    {

        bool wasOnscreen = this.photoPanel.GetState() != OnscreenOffscreenState.OFFSCREEN;
        if (wasOnscreen)
        {
            this.photoPanel.SetState(OnscreenOffscreenState.OFFSCREEN);
        }

        if (pe.enterOrExit == EnterExit.ENTER)
        {
            // A photo on screen slides all the way out before the new one is set and slides in.
            while (wasOnscreen && (Vector2)this.photoPanel.transform.localPosition != this.photoPanel.offscreenPos)
            {
                yield return null;
            }
            this.photoPanel.SetImage(SpriteManager.GetPhotograph(pe.photographName));
            this.photoPanel.SetState(OnscreenOffscreenState.ONSCREEN);
        }

        if (pe.requireClickToContinue)
        {
            // The wait ends on a touch or key press, or when the cutscene stops accepting input.
            while (this.cutsceneManager.AcceptingInput() && Input.touchCount < 1 && !Input.anyKeyDown)
            {
                yield return null;
            }
        }

        yield return null;
    }

}
