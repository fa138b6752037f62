/*
 * Moves a hidden-until-used pointer image with one coroutine at a time: it either drags from one
 * RectTransform to another or bobs over a target. Each start call first ends the running behavior,
 * which stops its coroutine and hides the image, then starts the new one. The running flag is what
 * callers poll: a drag without loop clears it when it finishes, while a looping drag or a point
 * only stop through EndBehavior.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tutorials' pointing finger: drags from one place to another, or bobs at a target.
/// </summary>
public class AutoPointer : MonoBehaviour
{
    public float bobHeight = 15f;

    private Image img;
    private Coroutine behavior;
    /// <summary>
    /// This is kept apart from behavior because a finished drag clears it while its Coroutine
    /// reference stays set.
    /// </summary>
    private bool running;

    void Awake()
    {
        img = GetComponent<Image>();
        // The pointer is hidden from the start, until a behavior shows it.
        img.color = Color.clear;
    }

    public void StartBehavior_OneWayDrag(RectTransform from, RectTransform to, float duration, bool loop)
    {
        EndBehavior();
        running = true;
        behavior = StartCoroutine(OneWayDrag(from, to, duration, loop));
    }

    public void StartBehavior_Point(RectTransform target)
    {
        EndBehavior();
        running = true;
        behavior = StartCoroutine(Point(target));
    }

    public bool BehaviorRunning()
    {
        return running;
    }

    public void EndBehavior()
    {
        if (behavior != null)
        {
            StopCoroutine(behavior);
            behavior = null;
        }
        running = false;
        img.color = Color.clear;
    }

    private IEnumerator OneWayDrag(RectTransform from, RectTransform to, float duration, bool loop)
    {
        img.color = Color.white;
        do
        {
            // With a duration of 0 or below, the loop body is skipped and the pointer jumps
            // straight to the target.
            for (float t = 0; t < duration; t += Time.deltaTime)
            {
                transform.position = Vector3.Lerp(from.position, to.position, t / duration);
                yield return null;
            }
            transform.position = to.position;
        } while (loop);
        img.color = Color.clear;
        running = false;
    }

    private IEnumerator Point(RectTransform target)
    {
        img.color = Color.white;
        for (float t = 0; ; t += Time.deltaTime)
        {
            // |sin(4t)| repeats every π/4 ≈ 0.785 s, so the pointer rises from 0 to 15 units above
            // the target and back about 1.3 times a second.
            transform.position = target.position + new Vector3(0f, bobHeight * Mathf.Abs(Mathf.Sin(t * 4f)), 0f);
            yield return null;
        }
    }
}
