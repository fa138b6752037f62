/*
 * One draggable plug of a wire, driven by touch or mouse through TouchRegistree callbacks and
 * moved through a Rigidbody2D. SetState switches among LOOSE (dynamic physics), BEING_DRAGGED
 * (kinematic, following the pointer in FixedUpdate) and PLUGGED_IN (static at a ConnectorHole),
 * updating the body type, sprite, scale and pivot for each. Trigger callbacks keep a list of holes
 * the end overlaps, and on release it snaps to the nearest one the other end can reach. Dragging
 * too far from the other end clamps this end; if the other end is plugged in, a timer starts that
 * can pop it loose. Setup must run before any state change or FixedUpdate, since only Setup
 * assigns wireEndImgRT, which they use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class WireEnd : TouchRegistree
{
    Rigidbody2D rb;
    public GameObject wireNodePrefab;
    public ConnectorHole initialConnectedHole;
    public ConnectorHole curConnectedHole;
    public WireEnd otherEnd;

    public Wire myWire;
    public GameObject clickEffectPrefab;

    public Image selectionIndicatorImg;
    public Image nearestHoleIndicatorImg;

    public Image wireEndImg;
    RectTransform wireEndImgRT;
    Quaternion wireEndImgRotOffset = new Quaternion(0, 0, 1.5707964f, 0);

    RectTransform nearestHoleIndicatorRT;
    public float nearestHoleIndicatorWidth = 10;

    DotNode dotNode;
    LevelManager levelManager;

    RectTransform connectedWireSegmentRT;

    public AudioClip snapSound;

    /// <summary>
    /// Change this through SetState so the body and image settings follow it.
    /// </summary>
    public WireEndState state = WireEndState.LOOSE;

    public RectTransform connectedRT;

    Vector2 lastPosition;
    private RectTransform rTrans;
    /// <summary>
    /// Largest allowed distance to the other end. It clamps dragging and filters candidate holes in
    /// FindNearestConnectorHole.
    /// </summary>
    public float maxDistanceBetween;

    public Sprite unpluggedSprite;
    public Sprite pluggedInSprite;

    /// <summary>
    /// Multiplies the 90-degree offset added to the attached segment's rotation when the unplugged
    /// image is turned.
    /// </summary>
    public float plugImgRotFactor = 1.0f;

    public Vector3 pluggedInImgScale = new Vector3(1.0f, 1.0f, 1.0f);
    public Vector3 unpluggedImgScale = new Vector3(0.7f, 1.4f, 1f);

    public Vector2 pluggedInImgPivot = new Vector2(0.5f, 0.5f);
    public Vector2 unpluggedImgPivot = new Vector2(0.5f, 0.9f);

    /// <summary>
    /// Set on every drag step in FixedUpdate and cleared by the plugged and loose handlers;
    /// OverstretchedTimer polls it to cancel.
    /// </summary>
    bool overstretched = false;

    /// <summary>
    /// Seconds the drag must stay overstretched before the other end pops out.
    /// </summary>
    private float overstretchedTime = 0.4f;

    private AudioClip popSound;

    private Vector2 popVector = new Vector2(0, 100);

    /// <summary>
    /// Holds the running timer so that only one starts at a time; it is reset to null whenever the
    /// timer ends.
    /// </summary>
    IEnumerator overstretchedCoroutine;

    /// <summary>
    /// Holes whose triggers currently overlap this end, maintained by OnTriggerEnter2D and
    /// OnTriggerExit2D.
    /// </summary>
    private List<ConnectorHole> curTouchingHoles;

    public enum WireEndState
    {
        PLUGGED_IN, BEING_DRAGGED, LOOSE
    }

    void Awake()
    {
        curTouchingHoles = new List<ConnectorHole>();
        rb = GetComponent<Rigidbody2D>();
        rTrans = GetComponent<RectTransform>();

        dotNode = GetComponent<DotNode>();
        // Needs an object tagged LevelManager in the scene; without one the lookup returns null
        // and GetComponent throws.
        levelManager = GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManager>();
        snapSound = SoundClipManager.GetSoundClip("WireSnap");
        popSound = SoundClipManager.GetSoundClip("WirePop");
    }

    void Start()
    {
        nearestHoleIndicatorRT = nearestHoleIndicatorImg.GetComponent<RectTransform>();
        selectionIndicatorImg.color = ColorUtils.transparent;
        nearestHoleIndicatorImg.color = ColorUtils.transparent;
        // The body this end's HingeJoint2D hangs from; its rotation drives the unplugged image
        // rotation in FixedUpdate.
        connectedWireSegmentRT = GetComponent<HingeJoint2D>().connectedBody.GetComponent<RectTransform>();
        RegisterForTouchNotifs();
    }

    public void Setup()
    {
        wireEndImgRT = wireEndImg.gameObject.GetComponent<RectTransform>();
    }

    protected void Update()
    {
        if(LevelManager.levelPaused)
        {
            return;
        }

        if (state == WireEndState.BEING_DRAGGED)
        {
            // Highlights the hole this end would snap to if it were released now.
            ConnectorHole nh = FindNearestConnectorHole();
            if (nh)
            {
                nearestHoleIndicatorImg.color = ColorUtils.threeQuartersTranslucent;
                nearestHoleIndicatorImg.rectTransform.position = nh.GetRectTransform().position;
            }
            else
            {
                nearestHoleIndicatorImg.color = ColorUtils.transparent;
            }
        }
    }

    void FixedUpdate()
    {
        // Pausing mid-drag drops the end, which also unplugs it and kills the wire's dots through
        // OnChangeToLooseState.
        if(LevelManager.levelPaused)
        {
            if(state == WireEndState.BEING_DRAGGED)
            {
                SetState(WireEndState.LOOSE);
            }
            return;
        }

        if (state == WireEndState.BEING_DRAGGED)
        {
            Vector2 newPos;

            if (beingTouched)
            {
                newPos = Camera.main.ScreenToWorldPoint(myTouchInput.position);
            }
            else
            {
                newPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            }

            float dist = Vector2.Distance(newPos, otherEnd.transform.position);
            // The move is free within maxDistanceBetween. There is no limit at all when the other
            // end is neither touched nor plugged in.
            if (dist < maxDistanceBetween || (!otherEnd.beingTouched && otherEnd.curConnectedHole == null))
            {
                Debug.Log("Distance: " + Vector2.Distance(transform.position, otherEnd.transform.position));
                overstretched = false;
                rb.MovePosition(newPos);
                lastPosition = rb.position;
            }
            else
            {
                // Out of range, the end is put on the circle of radius maxDistanceBetween around
                // the other end, in the pointer's direction, and frozen. For example, with a
                // maximum of 2, the other end at (0,0) and the pointer at (3,4), the direction is
                // (0.6,0.8) and the end lands at (1.2,1.6).
                overstretched = true;
                if(otherEnd.curConnectedHole != null && overstretchedCoroutine == null)
                {
                    overstretchedCoroutine = OverstretchedTimer();
                    StartCoroutine(overstretchedCoroutine);
                }
                
                Vector2 dirVector = newPos - (Vector2)otherEnd.transform.position;
                dirVector.Normalize();
                Vector2 scaledVector = Vector2.Scale(dirVector, new Vector2(maxDistanceBetween, maxDistanceBetween));
                rb.position = (Vector2)otherEnd.transform.position + scaledVector;
                // Only a state handler resets these constraints, for example when OnTouchContinue
                // re-enters BEING_DRAGGED.
                rb.constraints = RigidbodyConstraints2D.FreezeAll;
                rb.angularVelocity = 0;
                rb.velocity = Vector2.zero;
            }
        }
        // An unplugged end keeps its image aligned to the attached wire segment; the plugged-in
        // handler resets it to identity instead.
        if (state != WireEndState.PLUGGED_IN)
        {
            wireEndImgRT.localRotation = connectedWireSegmentRT.localRotation * Quaternion.Euler(0, 0, 90 * plugImgRotFactor);
        }
    }

    /// <summary>
    /// The entry handler runs even when the state is unchanged, so calling SetState with the
    /// current state reapplies its settings, as OnTouchContinue does on every touch step.
    /// </summary>
    void SetState(WireEndState s)
    {
        state = s;
        switch (state)
        {
            case WireEndState.LOOSE:
                OnChangeToLooseState();
                break;
            case WireEndState.BEING_DRAGGED:
                OnChangeToBeingDraggedState();
                break;
            case WireEndState.PLUGGED_IN:
                OnChangeToPluggedInState();
                break;
            default:
                throw new System.Exception("Invalid parameter passed to WireEnd.SetState");
        }
    }

    public WireEndState GetState()
    {
        return state;
    }

    void OnChangeToBeingDraggedState()
    {
        // Kinematic, so forces and gravity do not fight the drag position set in FixedUpdate.
        rb.bodyType = RigidbodyType2D.Kinematic;
        wireEndImg.sprite = unpluggedSprite;
        rb.constraints = RigidbodyConstraints2D.None;
        wireEndImgRT.localScale = unpluggedImgScale;
        wireEndImgRT.pivot = unpluggedImgPivot;
    }

    void OnChangeToPluggedInState()
    {
        // A static body pins the end at the hole position set in SnapToConnectorHole.
        rb.bodyType = RigidbodyType2D.Static;
        rb.constraints = RigidbodyConstraints2D.FreezeRotation;
        overstretched = false;
        nearestHoleIndicatorImg.color = ColorUtils.transparent;
        wireEndImg.sprite = pluggedInSprite;
        wireEndImgRT.localRotation = Quaternion.identity;
        wireEndImgRT.localScale = pluggedInImgScale;
        wireEndImgRT.pivot = pluggedInImgPivot;
    }

    void OnChangeToLooseState()
    {
        rb.bodyType = RigidbodyType2D.Dynamic;
        rb.constraints = RigidbodyConstraints2D.None;
        // An end no longer dragged is no longer overstretched, so a running timer stops.
        overstretched = false;
        // Clears the link on both the hole side and the end side before the wire's dots are
        // killed.
        if (curConnectedHole != null)
        {
            curConnectedHole.SetConnectedWireEnd(null);
            curConnectedHole = null;
        }
        myWire.KillMyDot();
        nearestHoleIndicatorImg.color = ColorUtils.transparent;
        wireEndImg.sprite = unpluggedSprite;
        wireEndImgRT.localScale = unpluggedImgScale;
        wireEndImgRT.pivot = unpluggedImgPivot;
    }

    /// <summary>
    /// Counts while the drag stays overstretched; any frame back in range, or the end dropped or
    /// plugged, cancels it. If time runs out the other end pops loose.
    /// </summary>
    IEnumerator OverstretchedTimer()
    {
        float curTime = 0;
        while(curTime < overstretchedTime)
        {
            if(!overstretched)
            {
                overstretchedCoroutine = null;
                yield break;
            }

            // Counts scaled time, so the timeout stretches or shrinks with Time.timeScale.
            curTime += Time.deltaTime;
            yield return null;
        }

        // Checked again because the other end may have been unplugged during the wait.
        if(otherEnd.curConnectedHole != null)
        {
            // Unlike PopOutLoose, this goes straight to LOOSE; OnChangeToLooseState does the same
            // hole cleanup.
            otherEnd.SetState(WireEndState.LOOSE);
            otherEnd.rb.AddForce(popVector);
            SoundEffectPlayer.PlaySound(popSound);
        }

        overstretchedCoroutine = null;
        yield return null;
    }

    public DotNode GetDotNode()
    {
        return dotNode;
    }

    public RectTransform GetConnectedRT()
    {
        return connectedRT;
    }

    public void OnMouseOver()
    {
        if(!LevelManager.levelPaused && GlobalGameSettings.useSelectionIndicators)
        {
            selectionIndicatorImg.color = ColorUtils.halfTranslucent;
        }
    }

    public void OnMouseExit()
    {
        if (!LevelManager.levelPaused && GlobalGameSettings.useSelectionIndicators)
        {
            selectionIndicatorImg.color = ColorUtils.transparent;
        }
    }

    /// <summary>
    /// Grabbing an end unplugs it, kills the wire's dots and starts dragging. It then moves the
    /// wire and the end last among their siblings so they draw on top.
    /// </summary>
    public override void OnTouchBegin()
    {
        if (LevelManager.levelPaused)
        {
            return;
        }

        if (curConnectedHole != null)
        {
            curConnectedHole.SetConnectedWireEnd(null);
            curConnectedHole = null;
        }
        myWire.KillMyDot();
        SetState(WireEndState.BEING_DRAGGED);
        myWire.transform.SetAsLastSibling();
        transform.SetAsLastSibling();
    }

    public void PopOutLoose()
    {
        // Clearing the hole here means OnChangeToLooseState finds no hole left to clear.
        if (curConnectedHole != null)
        {
            curConnectedHole.SetConnectedWireEnd(null);
            curConnectedHole = null;
        }
        myWire.KillMyDot();
        SetState(WireEndState.LOOSE);
        // The ejected end itself is pushed upward by popVector.
        rb.AddForce(popVector);
        SoundEffectPlayer.PlaySound(popSound);
    }

    public override void OnTouchContinue()
    {
        if (LevelManager.levelPaused)
        {
            return;
        }

        // The unplug and state entry repeat on every touch step, and then the body moves to the
        // touch point.
        if (curConnectedHole != null)
        {
            curConnectedHole.SetConnectedWireEnd(null);
            curConnectedHole = null;
        }
        myWire.KillMyDot();
        SetState(WireEndState.BEING_DRAGGED);
        rb.MovePosition(Camera.main.ScreenToWorldPoint(myTouchInput.position));
    }

    public override void OnTouchEnd()
    {
        if (LevelManager.levelPaused)
        {
            return;
        }

        // A release snaps only from a drag that overlaps at least one hole.
        // FindNearestConnectorHole can still return null when the other end reaches none of them,
        // and SnapToConnectorHole then goes LOOSE.
        if (state == WireEndState.BEING_DRAGGED && curTouchingHoles.Count > 0)
        {
            ConnectorHole touchingHole = FindNearestConnectorHole();
            SnapToConnectorHole(touchingHole);
        }
        else
        {
            SetState(WireEndState.LOOSE);
        }
        selectionIndicatorImg.color = ColorUtils.transparent;
    }

    public Wire GetMyWire()
    {
        return myWire;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Connector_Hole")
        {
            Debug.Log("Wire End entered connector hole trigger");
            curTouchingHoles.Add(collision.gameObject.GetComponent<ConnectorHole>());
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Connector_Hole")
        {
            Debug.Log("Wire End exited connector hole trigger");
            ConnectorHole touchingHole = collision.gameObject.GetComponent<ConnectorHole>();
            curTouchingHoles.Remove(touchingHole);
        }
    }

    public WireEnd GetOtherEnd()
    {
        return otherEnd;
    }

    /// <summary>
    /// An end already in the hole is popped out first. The position is set before the hole link and
    /// the PLUGGED_IN state, and isLevelInit skips the sound and click effect for placement during
    /// setup.
    /// </summary>
    public void SnapToConnectorHole(ConnectorHole hole, bool isLevelInit = false)
    {
        if (hole != null)
        {
            if (hole.connectedWireEnd != null)
            {
                hole.connectedWireEnd.PopOutLoose();
            }
            curConnectedHole = hole;
            rb.position = curConnectedHole.GetComponent<RectTransform>().position;
            curConnectedHole.SetConnectedWireEnd(this);
            SetState(WireEndState.PLUGGED_IN);

            Debug.Log("Snapping to connector hole");

            if (!isLevelInit)
            {
                SoundEffectPlayer.PlaySound(snapSound);
                Instantiate(clickEffectPrefab, rTrans);
            }
        }
        else
        {
            SetState(WireEndState.LOOSE);
            Debug.Log("Hole was null, going to LOOSE state.");
        }
    }

    // used for when the wire is dragged through the layout when the level is ending
    public void ForceDrop()
    {
        if(state == WireEndState.BEING_DRAGGED)
        {
            SetState(WireEndState.LOOSE);
        }
    }

    /// <summary>
    /// Scans levelManager.connectorHoles and keeps the closest candidate; with touchingOnly false,
    /// every hole is a candidate. When the other end is plugged in, a hole counts only if it lies
    /// within maxDistanceBetween of that end. The comparison is strict, so on a tie the first hole
    /// found wins.
    /// </summary>
    public ConnectorHole FindNearestConnectorHole(bool touchingOnly = true)
    {
        ConnectorHole foundHole = null;
        float foundHoleDist = float.MaxValue;

        foreach (ConnectorHole hole in levelManager.connectorHoles)
        {
            if (curTouchingHoles.Contains(hole) || !touchingOnly)
            {
                float tempdist = Vector2.Distance(rTrans.position, hole.GetRectTransform().position);
                if (tempdist < foundHoleDist)
                {
                    if (otherEnd.curConnectedHole != null)
                    {
                        float otherEndDist = Vector2.Distance(otherEnd.transform.position, hole.transform.position);
                        if (otherEndDist < maxDistanceBetween)
                        {
                            foundHoleDist = tempdist;
                            foundHole = hole;
                        }
                    }
                    else
                    {
                        foundHoleDist = tempdist;
                        foundHole = hole;
                    }
                }
            }
        }

        if (foundHole)
        {
            Debug.Log("Found nearby connector hole!");
            return foundHole;
        }
        else
        {
            Debug.Log("Couldn't find nearby connector hole!");
        }

        return null;
    }
}
