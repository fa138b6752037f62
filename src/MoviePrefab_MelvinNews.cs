/*
 * Plays a scripted news broadcast: a theme, a newscaster reading lines into a typed text box with
 * mouth animation, and a picture-in-picture image whose sprite changes to follow the story.
 * RunMovie drives everything in order, while two side coroutines run beside it. One configures the
 * text box once its audio is ready, and the other swaps the inset sprite partway through the first
 * line. The turn-and-knock middle section is a chain of fixed waits and sprite swaps, with a hit
 * sound on each knock.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class MoviePrefab_MelvinNews : MoviePrefabBase
{
    public GameObject tvObjsParent;
    public GameObject breakingObj;
    public Image pip;
    public Sprite pipRocket1;
    public Sprite pipKnock1;
    public Sprite pipKnock2;
    public Sprite pipShrug;
    public Sprite pipRocket2;
    public Sprite pipNews;


    public TextBox textBox;
    public Animator mouthAnim;
    public Animator newscasterAnim;
    public AudioClip metalHit;
    private GameObject mouthObj;

    // Called when the script instance is being loaded
    void Awake()
    {
        // Awake enlarges the prefab to 1.5 times and draws it above its siblings, with the TV
        // objects hidden until RunMovie shows them 0.8 seconds in.
        transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        transform.SetAsLastSibling();
        tvObjsParent.SetActive(false);
        pip.sprite = pipNews;
        mouthObj = mouthAnim.gameObject;
    }

    // Called once at the beginning of the scene.
    void Start()
    {
    }

    protected override IEnumerator RunMovie()
    {
        MusicManager.PlayMusic("NewsTheme", false, 0.6f);
        yield return TimeTools.WaitForSeconds_FramerateIndependent(0.8f);
        tvObjsParent.SetActive(true);
        StartCoroutine(SetUpTextBox());
        yield return TimeTools.WaitForSeconds_FramerateIndependent(4f);
        // The theme fades out over 15 seconds, starting about 4.8 seconds into the movie, under
        // the first lines.
        MusicManager.FadeMusicOut(15f);
        breakingObj.SetActive(false);
        yield return TimeTools.WaitForSeconds_FramerateIndependent(1f);
        mouthAnim.SetTrigger("Talk");
        // Writing waits on the same audio readiness check that SetUpTextBox waits on before
        // configuring the box.
        while (!textBox.IsAudReady())
        {
            yield return null;
        }

        // This is started just before the first line, so the inset switches 2 seconds into its
        // typing.
        StartCoroutine(WaitThenShowMelvin());

        yield return textBox.WriteText("Breaking news: Melvin, a government intern, was found mysteriously dead this morning in Czechoslovakia.", false);
        mouthAnim.SetTrigger("Idle");
        yield return TimeTools.WaitForSeconds_FramerateIndependent(1.5f);
        mouthAnim.SetTrigger("Talk");
        yield return textBox.WriteText("There were no witnesses to this unfortunate accident.", false);
        mouthAnim.SetTrigger("Idle");
        yield return TimeTools.WaitForSeconds_FramerateIndependent(1.5f);
        pip.sprite = pipRocket2;
        mouthAnim.SetTrigger("Talk");
        yield return textBox.WriteText("Our correspondent is on the scene, trying to reach out to the residents of this nearby house.  Jim?", false);
        mouthAnim.SetTrigger("Idle");
        yield return TimeTools.WaitForSeconds_FramerateIndependent(1.8f);
        textBox.ClearText();
        // The mouth is hidden while the newscaster turns away and shown again before the closing
        // line.
        mouthObj.SetActive(false);
        newscasterAnim.SetTrigger("Turn");

        yield return TimeTools.WaitForSeconds_FramerateIndependent(1f);
        
        pip.sprite = pipKnock1;
        yield return TimeTools.WaitForSeconds_FramerateIndependent(1f);
        
        // Three knocks follow, each a swap to the second knock sprite with the hit sound, 0.6
        // seconds apart, then a 1.5-second hold before the shrug.
        pip.sprite = pipKnock2;
        SoundEffectPlayer.PlaySound(metalHit, 0.7f);
        yield return TimeTools.WaitForSeconds_FramerateIndependent(0.3f);
        
        pip.sprite = pipKnock1;
        yield return TimeTools.WaitForSeconds_FramerateIndependent(0.3f);
        
        pip.sprite = pipKnock2;
        SoundEffectPlayer.PlaySound(metalHit, 0.7f);
        yield return TimeTools.WaitForSeconds_FramerateIndependent(0.3f);
        
        pip.sprite = pipKnock1;
        yield return TimeTools.WaitForSeconds_FramerateIndependent(0.3f);
        
        pip.sprite = pipKnock2;
        SoundEffectPlayer.PlaySound(metalHit, 0.7f);
        yield return TimeTools.WaitForSeconds_FramerateIndependent(0.3f);
        
        pip.sprite = pipKnock1;
        yield return TimeTools.WaitForSeconds_FramerateIndependent(1.5f);
        
        pip.sprite = pipShrug;
        yield return TimeTools.WaitForSeconds_FramerateIndependent(2f);
        
        mouthObj.SetActive(true);
        newscasterAnim.SetTrigger("Idle");
        yield return TimeTools.WaitForSeconds_FramerateIndependent(0.7f);
        mouthAnim.SetTrigger("Talk");
        yield return textBox.WriteText("More on this story as it develops.", false);
        mouthAnim.SetTrigger("Idle");
        yield return TimeTools.WaitForSeconds_FramerateIndependent(2f);
        yield return null;
    }

    IEnumerator SetUpTextBox()
    {
        while (!textBox.IsAudReady())
        {
            yield return null;
        }
        // Configures typing at 0.05 seconds per character, with the newscaster sound and no sound
        // interruption.
        textBox.ConfigureTextBox(false, 0.05f, SoundClipManager.GetCharacterSoundClip(CharacterEnum.NEWSCASTER), false, 0.85f, 1.15f);
    }

    IEnumerator WaitThenShowMelvin()
    {
        yield return TimeTools.WaitForSeconds_FramerateIndependent(2f);
        pip.sprite = pipRocket1;
    }
}
