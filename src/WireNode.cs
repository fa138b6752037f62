/*
 * Wire segment node that caches its hinge's connected body, its own Rigidbody2D and its
 * RectTransform at Start, and exposes its previous and next neighbors.
 */
using UnityEngine;

public class WireNode : MonoBehaviour
{
    HingeJoint2D myHinge;

    Rigidbody2D connectedRB;
    Rigidbody2D myRB;

    public RectTransform rt;

    public RectTransform prevRT;
    public RectTransform nextRT;

    public float maxDist = 0.3f;
    public float maxDistanceBetween = 0.01f;

    // Start is called before the first frame update
    void Start()
    {
        myHinge = GetComponent<HingeJoint2D>();
        if (myHinge)
        {
            connectedRB = myHinge.connectedBody;
        }
        myRB = GetComponent<Rigidbody2D>();
        rt = GetComponent<RectTransform>();
        // Moving to first sibling draws the node behind later siblings, such as the wire ends that
        // move themselves last.
        rt.SetAsFirstSibling();
    }

    public RectTransform GetPrevRT()
    {
        return prevRT;
    }

    public RectTransform GetNextRT()
    {
        return nextRT;
    }
}
