/*
 * Carries one order as a dot across the switchboard. Setup must run first, as DotSpawner does.
 * Each unpaused frame, the dot spends a distance budget. At a hole, it takes the wire end plugged
 * there. Along a wire, it steps from link to link to the far end. A NORMAL hole hands it to that
 * hole's transistors and sends it out of the partner hole. Any other hole ends the call through
 * Arrive. The dot shares state with Wire.myDots, the LevelManager's list of active dots and the
 * OrderManager's order lists. It ends once, through End.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A call travelling from its caller's jack along the plugged wires. It succeeds at the
/// recipient's jack when its distortion is gone and the modifiers it wants are on.
/// </summary>
public class CallDot : MonoBehaviour
{
    public float speed = 150f;
    public Image img;
    public GameObject[] distortionParticles;

    private Order order;
    private int distortion;
    private LevelManager levelManager;
    private OrderManager orderManager;

    // At a hole, waiting to leave through the wire end plugged into it.
    private ConnectorHole curHole;

    // On a wire: the start end, the point moved to next and the link passed last.
    private Wire curWire;
    private WireEnd startEnd;
    private RectTransform target;
    private RectTransform prevLink;

    private bool ended;

    public void Setup(Order ord, ConnectorHole startHole, Color color)
    {
        levelManager = GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManager>();
        orderManager = GameObject.FindGameObjectWithTag("OrderManager").GetComponent<OrderManager>();
        order = ord;
        curHole = startHole;
        img.color = color;
        distortion = ord.distortionLevel;
        ShowDistortion();
    }

    void Update()
    {
        if (ended || LevelManager.levelPaused || LevelManager.softPaused)
        {
            return;
        }

        // The frame's travel distance: for example, 300 × 1 × 1 × 0.02 s gives 6 units.
        float step = speed * levelManager.speedButton.speedMult * GlobalGameSettings.gameSpeedMultiplier * Time.deltaTime;
        // Distance left after reaching a target carries on to the next one, so a fast dot loses no
        // distance at links or holes.
        while (step > 0 && !ended)
        {
            if (curWire == null)
            {
                WireEnd leavingEnd = curHole.connectedWireEnd;
                if (leavingEnd == null)
                {
                    // With no wire plugged in, the dot waits at the hole rather than failing, and
                    // tries again next frame.
                    return;
                }
                EnterWire(leavingEnd);
            }

            Vector2 pos = transform.position;
            Vector2 targetPos = target.position;
            float dist = Vector2.Distance(pos, targetPos);
            if (dist > step)
            {
                // The dot moves the fraction step/dist of the way: 6 of 20 units moves it 30%
                // toward the target.
                transform.position = pos + (targetPos - pos) * (step / dist);
                step = 0;
            }
            else
            {
                transform.position = targetPos;
                step -= dist;
                ReachTarget();
            }
        }
    }

    private void EnterWire(WireEnd wEnd)
    {
        curWire = wEnd.GetMyWire();
        curWire.myDots.Add(this);
        startEnd = wEnd;
        prevLink = null;
        target = wEnd.GetConnectedRT();
    }

    private void ReachTarget()
    {
        WireEnd reachedEnd = target.GetComponent<WireEnd>();
        // The start end is excluded, so the wire the dot entered by is not taken as its arrival.
        if (reachedEnd != null && reachedEnd != startEnd)
        {
            ReachFarEnd(reachedEnd);
            return;
        }

        WireLink link = target.GetComponent<WireLink>();
        RectTransform next = link.GetNextLinkTransform(prevLink);
        if (next == null)
        {
            // A link with no next link after prevLink fails the call.
            Die();
            return;
        }
        prevLink = target;
        target = next;
    }

    private void ReachFarEnd(WireEnd farEnd)
    {
        // The dot leaves the wire's list here, and curWire is cleared so the next loop pass looks
        // for a wire at the new hole.
        curWire.myDots.Remove(this);
        curWire = null;

        ConnectorHole hole = farEnd.curConnectedHole;
        if (hole == null)
        {
            // A far end plugged into nothing fails the call.
            Die();
            return;
        }

        transform.position = hole.GetRectTransform().position;
        if (hole.holeType != ConnectorHoleType.NORMAL)
        {
            Arrive(hole);
            return;
        }

        // Every transistor with either jack on this hole gets TreatCall before the dot moves on.
        foreach (Transistor transistor in FindObjectsOfType<Transistor>())
        {
            if (transistor.connectorHole1 == hole || transistor.connectorHole2 == hole)
            {
                transistor.TreatCall(this);
            }
        }
        // The rest of this frame's step continues from the partner hole in the same Update loop.
        curHole = hole.partnerHole;
        transform.position = curHole.GetRectTransform().position;
    }

    private void Arrive(ConnectorHole hole)
    {
        // The call succeeds only at an ENDHOLE of the order's recipient, with no distortion left,
        // and with each wanted modifier on. A wanted modifier that is off, or any INITIALHOLE,
        // fails.
        bool success = hole.holeType == ConnectorHoleType.ENDHOLE && hole.character == order.recipient
            && DistortionIsGone()
            && (!order.wantsMagentaModifier || levelManager.MagentaModifierOn())
            && (!order.wantsCyanModifier || levelManager.CyanModifierOn());

        if (!success)
        {
            Die();
            return;
        }

        Debug.Log("Call from " + order.caller + " to " + order.recipient + " succeeded");
        order.curState = OrderState.COMPLETED;
        orderManager.AddOrderToSuccessfulList(order);
        orderManager.ClearOrder(order);
        // End sets ended before OnCallSuccess runs, so the while loop in Update stops after this
        // step.
        End();
        levelManager.OnCallSuccess();
    }

    /// <summary>
    /// Fails the call. A dot ends only once, however often this is called.
    /// </summary>
    public void Die()
    {
        if (ended)
        {
            return;
        }

        Debug.Log("Call from " + order.caller + " to " + order.recipient + " failed");
        order.curState = OrderState.FAILED;
        orderManager.AddOrderToFailedList(order);
        orderManager.ClearOrder(order);
        End();
        levelManager.OnCallFail();
    }

    private void End()
    {
        ended = true;
        levelManager.DeregisterActiveCallDot(this);
        // Destroy takes effect at the end of the frame, and OnDestroy then takes the dot off its
        // wire.
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        // Left here, at the end of the frame, since Wire.KillMyDot may be iterating myDots when
        // Die is called.
        if (curWire != null)
        {
            curWire.myDots.Remove(this);
        }
    }

    public void DecreaseDistortion()
    {
        // Distortion stops at 0, so extra decreases do nothing.
        if (distortion > 0)
        {
            distortion--;
        }
        ShowDistortion();
    }

    public bool DistortionIsGone()
    {
        return distortion <= 0;
    }

    private void ShowDistortion()
    {
        for (int i = 0; i < distortionParticles.Length; i++)
        {
            // For example, a distortion of 2 with three particles leaves the first two on and the
            // third off.
            distortionParticles[i].SetActive(i < distortion);
        }
    }
}
