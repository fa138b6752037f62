/*
 * Plays the music that movie events ask for, as one scene-surviving instance reached through
 * static calls. MovieManager hands each music sub-event to ProcessEvent, which replaces any
 * running music coroutine with a new one. That coroutine fades out the current music, starts the
 * new track, and, unless the event continues after the movie, times its fade-out against
 * MovieManager's static clock. SkipMusic is the skip path: it cancels that coroutine and fades the
 * music out over one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MovieMusicManager : MonoBehaviour
{
    private static MovieMusicManager instance;
    private MovieMusicEvent curEvent;
    private Coroutine curEventCoroutine;

    // Called on Awake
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

    // Called once per frame
    void Update()
    {
    }

    public static void ProcessEvent(MovieMusicEvent mEvent)
    {
        // A newer event takes over the music, so the older one's track and fade-out are dropped.
        if (instance.curEventCoroutine != null)
        {
            instance.StopCoroutine(instance.curEventCoroutine);
        }
        instance.curEventCoroutine = instance.StartCoroutine(instance.ProcessMovieMusicEvent_Coroutine(mEvent));
    }

    private IEnumerator ProcessMovieMusicEvent_Coroutine(MovieMusicEvent mEvent)
    {
        curEvent = mEvent;
        if (MusicManager.IsPlaying())
        {
            MusicManager.FadeMusic(1f, MusicManager.GetVolume(), 0f);
            yield return TimeTools.WaitForSeconds_FramerateIndependent(1f);
        }

        MusicManager.PlayMusic(curEvent.musicName, curEvent.loop, 1f, curEvent.fadeInTime);
        if (!curEvent.continueAfterMovie)
        {
            // The fade-out is timed to end with the movie: for a 20-second movie and a 3-second
            // fade, it begins when curMovieTime reaches 17 seconds.
            float startFadeTime = MovieManager.curMovieDuration - curEvent.fadeOutTime;
            while (MovieManager.curMovieTime < startFadeTime)
            {
                yield return null;
            }

            MusicManager.FadeMusic(curEvent.fadeOutTime, 1f, 0f);
            yield return TimeTools.WaitForSeconds_FramerateIndependent(curEvent.fadeOutTime);
            MusicManager.StopMusic();
        }
        yield return null;
    }

    public static void SkipMusic()
    {
        instance.StartCoroutine(instance.SkipMusic_Coroutine());
    }

    private IEnumerator SkipMusic_Coroutine()
    {
        // A skip leaves music marked continueAfterMovie playing, and it does nothing if no music
        // event has run yet.
        if (curEvent != null && !curEvent.continueAfterMovie)
        {
            // The skipped event's wait for its fade-out time ends here, not in a later movie.
            StopCoroutine(curEventCoroutine);
            MusicManager.FadeMusic(1f, MusicManager.GetVolume(), 0f);
            yield return TimeTools.WaitForSeconds_FramerateIndependent(1f);
            MusicManager.StopMusic();
        }
        yield return null;
    }
}
