/*
 * Picks the next step along a chain of links. With no wire end attached, it returns the neighbor
 * opposite the one the route came from. With an end attached, a null origin starts at nextLink, or
 * at prevLink if nextLink is absent, and any non-null origin leads to the attached end.
 */
using UnityEngine;

public class WireLink : MonoBehaviour
{
    public RectTransform prevLink;
    public RectTransform nextLink;
    public RectTransform connectedWireEnd; // holds a reference to a WireEnd anchor if one is attached.

    public RectTransform GetNextLinkTransform(RectTransform comingFrom)
    {
        if (connectedWireEnd == null)
        {
            if (comingFrom == nextLink)
            {
                return prevLink;
            }
            else if (comingFrom == prevLink)
            {
                return nextLink;
            }
        }
        else
        {
            if(comingFrom == null)
            {
                if (nextLink != null)
                {
                    return nextLink;
                }
                else if (prevLink != null)
                {
                    return prevLink;
                }
            }
            else
            {
                return connectedWireEnd;
            }
        }

        // Reached when the origin matches neither neighbor, or when there is an attached end but
        // both neighbors are null.
        Debug.Log("Problem: WireLink passed invalid comingFrom RectTransform!");
        return null;
    }
}
