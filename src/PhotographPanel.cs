/*
 * Slides and tilts a photograph panel between fixed off-screen and on-screen poses, and swaps its
 * sprite. SetState starts the movement and records the new state at once, so GetState reports the
 * target rather than whether the slide has finished.
 */
using UnityEngine;
using UnityEngine.UI;

public class PhotographPanel : MonoBehaviour
{
    public Vector2 offscreenPos;
    public Vector2 onscreenPos;
    public float lerpSpeed = 900;

    public float offscreenRotZ;
    public float onscreenRotZ;
    public float rotLerpSpeed = 0.5f;
    public Image img;

    private RectTransform rt;
    private OnscreenOffscreenState curState = OnscreenOffscreenState.OFFSCREEN;

    private void Awake()
    {
        // Cached in Awake so SetState works even when it is called before this object's Start.
        this.rt = GetComponent<RectTransform>();
    }

    void Update()
    {
        
    }

    private void MoveOnscreen()
    {
        // The slide starts from the current position, so a panel caught mid-slide continues from
        // where it is. The rotation, by contrast, is given the fixed off-screen angle as its
        // start.
        LerpTools.Lerp_BounceAtEnd(this.rt, this.rt.localPosition, this.onscreenPos, this.lerpSpeed, .1f);
        LerpTools.Lerp_RotationZ(this.rt, this.offscreenRotZ, this.onscreenRotZ, this.rotLerpSpeed);
    }
    
    private void MoveOffscreen()
    {
        LerpTools.Lerp_BounceAtBeginning(this.rt, this.rt.localPosition, this.offscreenPos, this.lerpSpeed, .1f);
        LerpTools.Lerp_RotationZ(this.rt, this.onscreenRotZ, this.offscreenRotZ, this.rotLerpSpeed);
    }

    public OnscreenOffscreenState GetState()
    {
        return this.curState;
    }

    public void SetState(OnscreenOffscreenState s)
    {
        switch (s)
        {
            case OnscreenOffscreenState.OFFSCREEN:
                MoveOffscreen();
                break;

            case OnscreenOffscreenState.ONSCREEN:
                MoveOnscreen();
                break;

            default:
                throw new System.Exception("Invalid OnscreenOffscreenState passed to PhotographPanel!");
        }

        this.curState = s;
    }

    public void SetImage(Sprite spr)
    {
        this.img.sprite = spr;
    }
}
