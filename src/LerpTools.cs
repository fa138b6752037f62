using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent singleton that runs the slides, bounces, scales and turns started by its static
/// calls. Speeds are in units a second, except turns, which take 1 / speed seconds.
/// </summary>
public class LerpTools : MonoBehaviour
{
    public static LerpTools instance;

    // The move of each kind (position, rotation, scale) now running on each RectTransform.
    private readonly Dictionary<(RectTransform, string), Coroutine> running = new Dictionary<(RectTransform, string), Coroutine>();

    void Awake()
    {
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public static void Lerp_RT(RectTransform rt, Vector2 from, Vector2 to, float speed)
    {
        Run(rt, "position", Move(rt, v => rt.localPosition = v, from, to, speed));
    }

    /// <summary>
    /// Overshoots the end by the bounce fraction of the way, then settles back on it.
    /// </summary>
    public static void Lerp_BounceAtEnd(RectTransform rt, Vector2 from, Vector2 to, float speed, float bounce)
    {
        Run(rt, "position", Bounce(rt, v => rt.localPosition = v, from, to, speed, bounce, true));
    }

    /// <summary>
    /// First backs away from the end by the bounce fraction of the way, then goes.
    /// </summary>
    public static void Lerp_BounceAtBeginning(RectTransform rt, Vector2 from, Vector2 to, float speed, float bounce)
    {
        Run(rt, "position", Bounce(rt, v => rt.localPosition = v, from, to, speed, bounce, false));
    }

    public static void LerpScale_BounceAtEnd(RectTransform rt, Vector3 fromScale, Vector3 toScale, float speed, float bounce)
    {
        Run(rt, "scale", instance.LerpScale_BounceAtEnd_Coroutine(rt, fromScale, toScale, speed, bounce));
    }

    public IEnumerator LerpScale_BounceAtEnd_Coroutine(RectTransform rt, Vector3 fromScale, Vector3 toScale, float speed, float bounce)
    {
        return Bounce(rt, v => rt.localScale = v, fromScale, toScale, speed, bounce, true);
    }

    public static void Lerp_RotationZ(RectTransform rt, float fromZ, float toZ, float speed)
    {
        Run(rt, "rotation", Move(rt, v => rt.localRotation = Quaternion.Euler(0f, 0f, v.x), new Vector3(fromZ, 0f), new Vector3(toZ, 0f), Mathf.Abs(toZ - fromZ) * speed));
    }

    /// <summary>
    /// Starts a move, first stopping the earlier move of the same kind on that RectTransform.
    /// </summary>
    private static void Run(RectTransform rt, string kind, IEnumerator move)
    {
        if (instance.running.TryGetValue((rt, kind), out Coroutine earlier))
        {
            instance.StopCoroutine(earlier);
        }
        instance.running[(rt, kind)] = instance.StartCoroutine(move);
    }

    private static IEnumerator Bounce(RectTransform rt, Action<Vector3> set, Vector3 from, Vector3 to, float speed, float bounce, bool atEnd)
    {
        Vector3 way = (to - from) * bounce;
        if (atEnd)
        {
            yield return Move(rt, set, from, to + way, speed);
            yield return Move(rt, set, to + way, to, speed);
        }
        else
        {
            yield return Move(rt, set, from, from - way, speed);
            yield return Move(rt, set, from - way, to, speed);
        }
    }

    private static IEnumerator Move(RectTransform rt, Action<Vector3> set, Vector3 from, Vector3 to, float speed)
    {
        float duration = speed > 0 ? Vector3.Distance(from, to) / speed : 0f;
        for (float t = 0; t < duration && rt; t += Time.deltaTime)
        {
            set(Vector3.LerpUnclamped(from, to, t / duration));
            yield return null;
        }
        if (rt)
        {
            set(to);
        }
    }
}
