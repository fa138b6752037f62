using UnityEngine;

/// <summary>
/// A jack on the switchboard. Calls start at a caller's INITIALHOLE and end at a recipient's
/// ENDHOLE; a call that reaches a NORMAL hole leaves by its partner hole.
/// </summary>
public class ConnectorHole : MonoBehaviour
{
    public ConnectorHoleType holeType;
    /// <summary>
    /// Whose jack it is, for INITIALHOLE and ENDHOLE.
    /// </summary>
    public CharacterEnum character;
    public ConnectorHole partnerHole;

    public WireEnd connectedWireEnd;

    public void SetConnectedWireEnd(WireEnd wEnd)
    {
        connectedWireEnd = wEnd;
    }

    public RectTransform GetRectTransform()
    {
        return GetComponent<RectTransform>();
    }
}
