/*
 * Plays one movie image. ProcessEvent starts a coroutine that brings the image to the front, sets
 * its sprite, scale and start position, starts a move toward the end point, then fades in, holds
 * and fades out. The image counts as occupied for that span. EndImage stops the coroutine early
 * and hides the image.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MovieImage : MonoBehaviour {
    Image img;

    AvailabilityState curState;

    /// <summary>
    /// Kept so StopCoroutine in EndImage can stop this same run.
    /// </summary>
    IEnumerator curCoroutine;

    private void Awake() {
        img = GetComponent<Image>();
        // Raycasts are turned off so the image doesn't take clicks meant for UI beneath it.
        img.raycastTarget = false;
    }

    void Update () {
		
	}

    public void ProcessEvent(MovieImageEvent imgEvent) {
        curCoroutine = ProcessEvent_Coroutine(imgEvent);
        StartCoroutine(curCoroutine);
    }

    private IEnumerator ProcessEvent_Coroutine(MovieImageEvent imgEvent) {
        curState = AvailabilityState.OCCUPIED;

        transform.SetAsLastSibling();

        img.sprite = MovieManager.GetMovieSprite(imgEvent.imageName);

        RectTransform imgRT = img.GetComponent<RectTransform>();
        imgRT.localScale = Vector3.one * imgEvent.scale;
        img.preserveAspect = true;

        Vector2 startPoint = new Vector2(imgEvent.startPointX, imgEvent.startPointY);
        Vector2 endPoint = new Vector2(imgEvent.endPointX, imgEvent.endPointY);
        imgRT.localPosition = startPoint;

        LerpTools.Lerp_RT(imgRT, startPoint, endPoint, imgEvent.movementSpeed);

        yield return ImageUtils.FadeImageAlpha(img, imgEvent.fadeInTime, 0f, 1f);

        // The hold is what remains of totalDuration after both fades: 5 s total with 1 s in and 1
        // s out holds 3 s.
        yield return TimeTools.WaitForSeconds_FramerateIndependent(imgEvent.totalDuration - imgEvent.fadeInTime - imgEvent.fadeOutTime);
        yield return ImageUtils.FadeImageAlpha(img, imgEvent.fadeOutTime, 1f, 0);

        curState = AvailabilityState.FREE;

        yield return null;
    }

    public AvailabilityState GetAvailabilityState() {
        return curState;
    }

    public void EndImage() {
        if (curState == AvailabilityState.OCCUPIED) {
            if(curCoroutine != null) {
                StopCoroutine(curCoroutine);
            }
            curCoroutine = null;

            img.color = ColorUtils.transparent;
            curState = AvailabilityState.FREE;
        }
    }
}
