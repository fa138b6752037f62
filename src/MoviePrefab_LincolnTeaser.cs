/*
 * Plays a fixed teaser sequence on its own clock: a pause in darkness, arena lights, a ringing
 * phone, two dialogue exchanges with a portrait fade between them, then a logo. Timing comes from
 * the inspector fields and fixed waits. The sequence reads dialogueEvents[0] and [1], so it needs
 * at least two dialogue events.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MoviePrefab_LincolnTeaser : MoviePrefabBase
{
    private Animator anim;
    private Image img;

    public float timeBeforeLightsOn;
    public float timeBeforeRingingStarts;
    public GameObject blackScreenPrefab;
    private bool ringing = false;
    public float ringingDuration = 6f;

    // Called when the script instance is being loaded
    void Awake()
    {
        anim = GetComponentInChildren<Animator>();
        img = GetComponentInChildren<Image>();
    }

    // Called once at the beginning of the scene.
    void Start()
    {
    }

    // Called once per frame
    void Update()
    {
    }


    protected override IEnumerator RunMovie()
    {
        MusicManager.FadeMusicOut(2f);
        yield return TimeTools.WaitForSeconds_FramerateIndependent(timeBeforeLightsOn);
        GameObject gameplayCanvas = GameObject.Find("GameplayCanvas");
        // The black screen is parented to the gameplay canvas rather than this object, so it stays
        // when this prefab is destroyed at the end.
        GameObject blackScreen = Instantiate(blackScreenPrefab, new Vector3(0f, 0f), new Quaternion(), gameplayCanvas.transform);
        blackScreen.transform.SetAsLastSibling();
        SoundEffectPlayer.PlaySound(SoundClipManager.GetSoundClip("ArenaLights"));
        anim.SetTrigger("LightOn");
        yield return TimeTools.WaitForSeconds_FramerateIndependent(timeBeforeRingingStarts);
        anim.SetBool("IsRinging", true);
        ringing = true;
        // The ring loop and the ringing wait share the ringing flag, and the loop checks it only
        // between its 2-second waits.
        StartCoroutine(LoopRingSound());
        yield return TimeTools.WaitForSeconds_FramerateIndependent(ringingDuration);
        ringing = false;
        anim.SetBool("IsRinging", false);
        SoundEffectPlayer.PlaySound(SoundClipManager.GetSoundClip("PhonePickUp"));
        yield return RunDialogueEvent(dialogueEvents[0]);
        GameObject leftPortrait = GameObject.Find("LeftPortrait2");
        PortraitRig pr = leftPortrait.GetComponentInChildren<PortraitRig>();
        yield return pr.FadePortraitColor(2.5f, Color.white);
        yield return RunDialogueEvent(dialogueEvents[1]);
        yield return TimeTools.WaitForSeconds_FramerateIndependent(2.1f);
        SoundEffectPlayer.PlaySound(SoundClipManager.GetSoundClip("DramaticBoom"));
        anim.SetTrigger("ShowLogo");
        // Moving the image last among its siblings draws the logo above the rest of the prefab.
        img.transform.SetAsLastSibling();
        yield return TimeTools.WaitForSeconds_FramerateIndependent(4f);
        anim.SetTrigger("FadeOutLogo");
        yield return TimeTools.WaitForSeconds_FramerateIndependent(7f);
        yield return null;
    }


    IEnumerator LoopRingSound()
    {
        // With the default 6 seconds of ringing, rings start at 0, 2 and 4 seconds; whether one
        // more starts near 6 depends on which coroutine resumes first in that frame.
        while (ringing)
        {
            SoundEffectPlayer.PlaySound(SoundClipManager.GetSoundClip("PhoneRing"));
            yield return TimeTools.WaitForSeconds_FramerateIndependent(2f);
        }
        yield return null;
    }
}
