using UnityEngine;

/// <summary>
/// Marks a wire end as a node call dots travel through.
/// </summary>
public class DotNode : MonoBehaviour
{
}
