using System.Collections.Generic;
using UnityEngine;

public class Wire : MonoBehaviour
{
    public WireEnd end1;
    public WireEnd end2;
    public float wireWidth;
    RectTransform wireImgRT;
    public List<CallDot> myDots = new List<CallDot>();

    RectTransform end1RT;
    RectTransform end2RT;

    // Start is called before the first frame update
    void Start()
    {
        end1RT = end1.GetComponent<RectTransform>();
        end2RT = end2.GetComponent<RectTransform>();
        wireImgRT = GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Calls Die on every dot listed for this wire; the list itself is not cleared here.
    /// </summary>
    public void KillMyDot()
    {
        foreach (CallDot d in myDots)
        {
            d.Die();
        }
    }
}
