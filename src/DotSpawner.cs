/*
 * Puts a CallDot at the caller's starting jack for the order of a display slot. The dot is set up,
 * registered with the LevelManager and returned.
 */
using UnityEngine;

public class DotSpawner : MonoBehaviour
{
    public GameObject callDotPrefab;
    public Transform dotParent;

    /// <summary>
    /// Puts a call dot for the slot's order at its caller's jack, in its recipient's colour.
    /// </summary>
    public GameObject SpawnDot(CharacterSlotPair csp)
    {
        LevelManager levelManager = GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManager>();
        Order order = csp.GetCurrentOrder();

        ConnectorHole startHole = null;
        // If several initial holes match the caller, the last one in the list is used.
        foreach (ConnectorHole hole in levelManager.connectorHoles)
        {
            if (hole.holeType == ConnectorHoleType.INITIALHOLE && hole.character == order.caller)
            {
                startHole = hole;
            }
        }

        // The dot appears at the hole's world position under dotParent. Setup then gives it the
        // order, start hole and the recipient's colour before it is registered.
        GameObject dot = Instantiate(callDotPrefab, startHole.transform.position, Quaternion.identity, dotParent);
        CallDot callDot = dot.GetComponent<CallDot>();
        callDot.Setup(order, startHole, SpriteManager.GetCharacterColor(order.recipient));
        levelManager.RegisterActiveCallDot(callDot);
        Debug.Log("Call dot from " + order.caller + " to " + order.recipient + " at " + startHole.name);
        return dot;
    }
}
