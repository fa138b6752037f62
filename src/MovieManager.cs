using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Persistent singleton that plays movies from JSON movie data, pausing the registered level while
/// a movie runs and restoring it when the movie ends or is skipped.
/// </summary>
public class MovieManager : MonoBehaviour
{
    // Singleton
    static MovieManager instance;

    // Prefabs
    public GameObject movieTextObjPrefab;
    public GameObject movieImageObjPrefab;

    // Spawned stuff
    private List<MovieImage> movieImages = new List<MovieImage>();
    private List<MovieText> movieTexts = new List<MovieText>();

    // Transitioning
    public Image blackScreen;
    public float blackScreenFadeTime;

    // Tap to skip text
    public Text tapToSkipText;
    public float tapToSkipTextFadeTime;
    public float tapToSkipTextWaitTime;
    private IEnumerator waitForSkipCoroutine;

    // Level Manager
    LevelManager levelManager;

    // Canvas
    Canvas canvas;

    // Coroutines
    private IEnumerator curCoroutine;    
    private IEnumerator curTimerCoroutine;

    // State
    bool movieInProgress = false;
    bool recentInput = false;
    bool skipInProgress = false;
    bool lastEventDone = false;
    bool curMovieSkippable = false;
    bool prefabBehaviorDone = true;
    public static float curMovieTime;
    public static float curMovieDuration;


    // Assets
    public SpriteStringPair[] movieSprites;
    public PrefabStringPair[] moviePrefabs;
    Dictionary<string, Sprite> movieImageDict = new Dictionary<string, Sprite>();
    Dictionary<string, GameObject> moviePrefabDict = new Dictionary<string, GameObject>();

    // Called on Awake
    void Awake()
    {
        // The first instance survives scene loads; any later copy destroys itself, so OnStartup
        // and the asset dictionaries are built only once.
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            instance.OnStartup();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    [System.Serializable]
    public struct SpriteStringPair
    {
        public string name;
        public Sprite spr;
    }


    [System.Serializable]
    public struct PrefabStringPair
    {
        public string name;
        public GameObject prefab;
    }

    // Called when the movie manager is created. Only when the scene is loaded for the first time.
    void OnStartup()
    {
        canvas = GetComponent<Canvas>();
        foreach (SpriteStringPair ssp in movieSprites)
        {
            // Dictionary.Add throws on a duplicate key, so every name in movieSprites and
            // moviePrefabs must be unique.
            movieImageDict.Add(ssp.name, ssp.spr);
        }
        foreach (PrefabStringPair psp in moviePrefabs)
        {
            moviePrefabDict.Add(psp.name, psp.prefab);
        }
    }


    // Called once at the beginning of the scene.
    void Start()
    {
    }

    // Called once per frame
    void Update()
    {
        // Only a touch that has ended counts as a tap, so a finger held down does not fire once
        // per frame.
        bool screenTap = false;
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Ended)
            {
                screenTap = true;
                break;
            }
        }
        if (movieInProgress && curMovieSkippable)
        {
            if (Input.anyKeyDown || screenTap)
            {
                if (!skipInProgress)
                {
                    // Two-step skip: the first press shows the tap-to-skip text and opens a
                    // window; a second press before that window closes starts the skip.
                    if (recentInput)
                    {
                        recentInput = false;
                        StartCoroutine(SkipMovie_Coroutine());
                    }
                    else
                    {
                        // Every press outside the window starts a new confirmation coroutine, and
                        // only the latest one is kept in waitForSkipCoroutine.
                        waitForSkipCoroutine = WaitForSkipConfirmation();
                        StartCoroutine(waitForSkipCoroutine);
                    }
                }
            }
        }
    }

    public static Sprite GetMovieSprite(string name)
    {
        // The dictionary indexer throws KeyNotFoundException for a name that is not in
        // movieSprites.
        return instance.movieImageDict[name];
    }

    public static bool MovieInProgress()
    {
        return instance.movieInProgress;
    }

    // Called by clients to tell the movie manager to play the specified movie
    public static void PlayMovie(string movieDataName)
    {
        MovieData md = FileManager.LoadMovieDataFromJSON(movieDataName);
        // Set here before the coroutine first runs, so MovieInProgress() reports true in the same
        // frame as the call.
        instance.movieInProgress = true;
        instance.curCoroutine = instance.ProcessMovie_Coroutine(md, movieDataName);
        instance.StartCoroutine(instance.curCoroutine);
    }

    // Called by clients to tell the movie manager to play the specified movie
    public static void ProcessMovieEvent(MovieEvent mEvent)
    {
        DebugPanel.LogText("MovieManager ProcessMovieEvent()");
        // Unlike PlayMovie, movieInProgress is not set here; it only becomes true when
        // ProcessMovie_Coroutine runs its first step.
        MovieData md = FileManager.LoadMovieDataFromJSON(mEvent.movieDataName);
        instance.curCoroutine = instance.ProcessMovie_Coroutine(md, mEvent.movieDataName);
        instance.StartCoroutine(instance.curCoroutine);
    }

    public static void SkipMovie()
    {
        instance.StartCoroutine(instance.SkipMovie_Coroutine());
    }

    // Wait a few seconds. If the "confirm skip" button is pressed, go ahead with the quick skip!
    IEnumerator WaitForSkipConfirmation()
    {
        // While recentInput is true, the next press in Update counts as a confirmed skip. The
        // window lasts two fades plus the wait time.
        recentInput = true;
        tapToSkipText.transform.SetAsLastSibling();
        yield return ImageUtils.FadeTextAlpha(tapToSkipText, tapToSkipTextFadeTime, 0f, 1f);
        yield return TimeTools.WaitForSeconds_FramerateIndependent(tapToSkipTextWaitTime);
        yield return ImageUtils.FadeTextAlpha(tapToSkipText, tapToSkipTextFadeTime, 1f, 0f);
        recentInput = false;
        yield return null;
    }

    // Called by the movie manager to skip a movie
    IEnumerator SkipMovie_Coroutine()
    {
        // Guards against a second skip while one is fading, and against skipping after the movie
        // has already ended.
        if (movieInProgress && (!skipInProgress))
        {
            skipInProgress = true;

            blackScreen.transform.SetAsLastSibling();
            // Teardown happens only once the screen is fully black, so the player never sees
            // objects vanish.
            yield return ImageUtils.FadeImageAlpha(blackScreen, blackScreenFadeTime, 0f, 1f);


            // Stop all current stuff
            StopCoroutine(curCoroutine);
            // Stopping only the main coroutine leaves prefab behaviours and music coroutines
            // running; the music is handled by SkipMusic below.
            curCoroutine = null;
            if (waitForSkipCoroutine != null)
            {
                StopCoroutine(waitForSkipCoroutine);
                waitForSkipCoroutine = null;
                // Hides the prompt at once, because the fade-out would never run once its
                // coroutine is stopped.
                tapToSkipText.color = ColorUtils.transparent;
            }

            if (curTimerCoroutine != null)
            {
                StopCoroutine(curTimerCoroutine);
                curTimerCoroutine = null;
            }

            // Stop overlay images
            foreach (MovieImage mi in movieImages)
            {
                mi.EndImage();
            }

            foreach (MovieText mt in movieTexts)
            {
                mt.EndText();
            }

            // Skip music
            MovieMusicManager.SkipMusic();

            // Fade out of black screen
            yield return ImageUtils.FadeImageAlpha(blackScreen, blackScreenFadeTime, 1f, 0f);
            // Lets input reach the gameplay again once the black screen is gone.
            blackScreen.raycastTarget = false;
            movieInProgress = false;
            // A skipped movie is not marked as played in save data, because that step sits at the
            // end of ProcessMovie_Coroutine, which was stopped.
            lastEventDone = false;


            // Re-start gameplay
            if (levelManager != null)
            {
                levelManager.SetPaused(false);
                levelManager.SetPauseButtonEnabled(true);
            }
            skipInProgress = false;
        }
        yield return null;
    }

    // Called by the movie manager to process the movie data.
    public IEnumerator ProcessMovie_Coroutine(MovieData md, string movieDataName)
    {
        Debug.Log("ProcessMovie_Coroutine began");
        DebugPanel.LogText("ProcessMovie_Coroutine() begin");
        // levelManager is null between Deregister and Register; in that case the movie plays
        // without pausing anything.
        if (levelManager != null)
        {
            DebugPanel.LogText("Pausing for movie, levelManager != null");
            levelManager.SetPaused(true);
            levelManager.SetPauseButtonEnabled(false);
        }

        // Set variables
        movieInProgress = true;
        lastEventDone = false;
        // The black screen blocks gameplay raycasts for the whole movie, even while it is
        // transparent.
        blackScreen.raycastTarget = true;

        switch (md.skipType)
        {
            case MovieData.SkipType.NOT_SKIPPABLE:
                curMovieSkippable = false;
                break;
            case MovieData.SkipType.SKIPPABLE:
                curMovieSkippable = true;
                break;
            case MovieData.SkipType.SKIPPABLE_AFTER_FIRST_TIME:
                // Fetch save data
                SaveData playedData = GameManager.GetSaveData();
                // Skippable only if save data exists and the movie is already flagged as played; a
                // missing key means not skippable.
                curMovieSkippable = playedData != null && playedData.moviesPlayed.ContainsKey(movieDataName) && playedData.moviesPlayed[movieDataName];
                break;
        }

        // Calculate movie duration
        curMovieDuration = 0f;
        // The duration is the latest start plus length among the subevents. For example, events
        // ending at 3+4=7 and 5+1=6 give a duration of 7. Music that continues after the movie is
        // left out.
        foreach (MovieSubEvent mse in md.subEvents)
        {
            bool checkForMaxDuration = true;
            // If it's a continuous song, don't include it in the length calculation
            if (mse is MovieMusicEvent)
            {
                MovieMusicEvent mme = mse as MovieMusicEvent;
                if (mme.continueAfterMovie)
                {
                    checkForMaxDuration = false;
                }
            }

            if (checkForMaxDuration)
            {
                float endTime = mse.startTime + mse.totalDuration;
                if (endTime > curMovieDuration)
                {
                    curMovieDuration = endTime;
                }
            }
        }
        curMovieTime = 0f;
        curTimerCoroutine = WaitForEndOfMovie(curMovieDuration);
        // This timer advances curMovieTime; the subevent loop and the music fade-out both read it.
        StartCoroutine(curTimerCoroutine);
        // Process subevents
        foreach (MovieSubEvent mEvent in md.subEvents)
        {
            // Subevents fire in list order, so the list must be sorted by startTime. An earlier
            // startTime placed later in the list fires late, when its turn comes.
            while (mEvent.startTime > curMovieTime)
            {
                yield return null;
            }
            ProcessMovieSubEvent(mEvent);
        }

        // Wait until done with movie
        while (!lastEventDone)
        {
            yield return null;
        }

        // A prefab event can outlast the computed duration; the movie ends only after the prefab
        // calls SetPrefabBehaviorDone.
        while (!prefabBehaviorDone)
        {
            yield return null;
        }


        // We're done, so
        movieInProgress = false;


        // Get rid of tap-to-skip and the black screen, if they're still on
        if (waitForSkipCoroutine != null)
        {
            StopCoroutine(waitForSkipCoroutine);
            // The prompt fades from where it is, and the window closes, so the next movie needs
            // two presses again.
            waitForSkipCoroutine = null;
            recentInput = false;
            StartCoroutine(ImageUtils.FadeTextAlpha(tapToSkipText, tapToSkipTextFadeTime, tapToSkipText.color.a, 0f));
        }
        blackScreen.raycastTarget = false;


        // Update save data to reflect that we've finished this movie
        SaveData sd = GameManager.GetSaveData();
        if (sd != null)
        {
            // If the key is missing it is added, so a movie not listed in save data is still
            // recorded as played.
            if (sd.moviesPlayed.ContainsKey(movieDataName))
            {
                sd.moviesPlayed[movieDataName] = true;
            }
            else
            {
                Debug.Log("Trying to mark as played a movie that isn't in save data's movie dictionary!");
                sd.moviesPlayed.Add(movieDataName, true);
            }
            DebugPanel.LogText("Calling GameManager.SaveGame()");
            GameManager.SaveGame();
        }



        // Now we're allowed to un-pause
        if (levelManager != null)
        {
            DebugPanel.LogText("Unpausing, end of movie. LevelManager != null");
            levelManager.SetPaused(false);
            levelManager.SetPauseButtonEnabled(true);
        }

        DebugPanel.LogText("ProcessMovie_Coroutine() end");
        yield return null;
    }

    IEnumerator WaitForEndOfMovie(float duration)
    {
        lastEventDone = false;
        curMovieTime = 0f;



        DebugPanel.LogText("Beginning to wait for end of movie");
        DebugPanel.LogText("Movie Duration: " + curMovieDuration);
        while (curMovieTime < curMovieDuration)
        {
            // Uses scaled Time.deltaTime, so this timer depends on Time.timeScale.
            curMovieTime += Time.deltaTime;
            yield return null;
        }
        DebugPanel.LogText("Reached the end of movie!");
        lastEventDone = true;
        curTimerCoroutine = null;
        yield return null;
    }

    void ProcessMovieSubEvent(MovieSubEvent mSubEvent)
    {
        DebugPanel.LogText("ProcessMovieSubEvent() begin");
        if (mSubEvent is MovieTextEvent)
        {
            ProcessMovieTextEvent(mSubEvent as MovieTextEvent);
        }
        else if (mSubEvent is MovieImageEvent)
        {
            ProcessMovieImageEvent(mSubEvent as MovieImageEvent);
        }
        else if (mSubEvent is MovieSoundClipEvent)
        {
            ProcessMovieSoundClipEvent(mSubEvent as MovieSoundClipEvent);
        }
        else if (mSubEvent is MovieMusicEvent)
        {
            MovieMusicManager.ProcessEvent(mSubEvent as MovieMusicEvent);
        }
        else if (mSubEvent is MovieCutsceneEvent)
        {
            ProcessMovieCutsceneEvent(mSubEvent as MovieCutsceneEvent);
        }
        else if (mSubEvent is MoviePrefabEvent)
        {
            ProcessMoviePrefabEvent(mSubEvent as MoviePrefabEvent);
        }
        else if (mSubEvent is SetLevelPausedEvent)
        {
            ProcessSetLevelPausedEvent(mSubEvent as SetLevelPausedEvent);
        }
        else if (mSubEvent is MovieOverlayTextEvent)
        {
            SpawnOverlayText(mSubEvent as MovieOverlayTextEvent);
        }
    }

    void SpawnOverlayText(MovieOverlayTextEvent mote)
    {
        GameObject overlayText = Instantiate(Resources.Load("Prefabs/OverlayTextPrefab_Small")) as GameObject;
        OverlayTextOneOff otoo = overlayText.GetComponent<OverlayTextOneOff>();
        otoo.StartBehavior(mote);
    }
    void ProcessSetLevelPausedEvent(SetLevelPausedEvent pEvent)
    {
        if (levelManager != null)
        {
            DebugPanel.LogText("SetLevelPausedEvent(" + pEvent.pauseState + ")");
            levelManager.SetPaused(pEvent.pauseState);
        }
    }

    void ProcessMoviePrefabEvent(MoviePrefabEvent pEvent)
    {
        // Only one flag exists, so two overlapping prefab events share it, and the first one to
        // finish releases the wait.
        prefabBehaviorDone = false;
        // The dictionary indexer throws for an unknown prefabName.
        GameObject prefab = Instantiate(moviePrefabDict[pEvent.prefabName], new Vector3(pEvent.startPointX, pEvent.startPointY), new Quaternion(), canvas.transform);
        MoviePrefabBase mpb = prefab.GetComponent<MoviePrefabBase>();
        mpb.SetDialogueEvents(pEvent.dialogueEvents);
        mpb.StartMovie();
    }

    public static void SetPrefabBehaviorDone()
    {
        Debug.Log("setting prefab behavior done");
        instance.prefabBehaviorDone = true;
    }

    void ProcessMovieCutsceneEvent(MovieCutsceneEvent cEvent)
    {
        GameObject.FindGameObjectWithTag("CutsceneManager").GetComponent<CutsceneManager>().ProcessCutsceneEvent(cEvent.cutsceneEvent);
    }


    // Processes a movie image event.
    void ProcessMovieImageEvent(MovieImageEvent iEvent)
    {
        // Find the first free MovieImage, and use it
        foreach(MovieImage mi in movieImages)
        {
            // Pooled objects are reused: the first FREE one takes the event, and a new one is
            // created only when all are busy.
            if (mi.GetAvailabilityState() == AvailabilityState.FREE)
            {
                mi.ProcessEvent(iEvent);
                return;
            }
        }
        // If we've reached this point, there are no free MovieImages.
        // Instantiate a new one as a child of the canvas
        GameObject prefab = Instantiate(movieImageObjPrefab, canvas.transform);
        MovieImage mi2 = prefab.GetComponent<MovieImage>();
        movieImages.Add(mi2);
        mi2.ProcessEvent(iEvent);        
    }

    // Processes a text event.
    void ProcessMovieTextEvent(MovieTextEvent tEvent)
    {
        // Find the first free MovieText, and use it
        foreach (MovieText mt in movieTexts)
        {
            if (mt.GetAvailabilityState() == AvailabilityState.FREE)
            {
                mt.ProcessEvent(tEvent);
                return;
            }
        }
        // If we've reached this point, there are no free MovieTexts.
        // Instantiate a new one as a child of the canvas
        GameObject prefab = Instantiate(movieTextObjPrefab, canvas.transform);
        MovieText mt2 = prefab.GetComponent<MovieText>();
        movieTexts.Add(mt2);
        mt2.ProcessEvent(tEvent);
    }

    // Processes a sound clip event
    void ProcessMovieSoundClipEvent(MovieSoundClipEvent mEvent)
    {
        AudioClip ac = SoundClipManager.GetSoundClip(mEvent.soundName);
        
        SoundEffectPlayer.PlaySound(ac, 1f, false, 1f, 1f);
    }

    // Called by clients to tell the movie manager to pause the current level whenever the next
    // piece of dialogue begins.
    public static void RegisterLevelManager(LevelManager lm)
    {
        DebugPanel.LogText("Registered levelmanager to movie manager");
        instance.levelManager = lm;
    }

    // Called by clients to tell the movie manager to stop pausing levels
    public static void DeregisterLevelManager()
    {
        DebugPanel.LogText("Deregistered levelmanager from movie manager");
        instance.levelManager = null;
    }
}
