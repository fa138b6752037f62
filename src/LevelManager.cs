/*
 * Runs one level. Start loads its JSON data, removes layout objects and connector holes the
 * current layout doesn't use, snaps wire ends to holes, queues the level events and may skip to a
 * saved checkpoint. Each unpaused frame advances a wave clock and releases the head event once
 * ReadyToProcess allows, handing calls to the order manager and other events to their handlers.
 * OnCallSuccess and OnCallFail update results and health. Zero health leads to Death and the
 * GameOver scene, and an empty queue with no calls left leads to Victory and the main menu. Other
 * components read the static pause flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour {
    public string levelToLoad;

    public DotSpawner dotSpawner;

    public GameObject minuteHand;
    /// <summary>
    /// Degrees the minute hand turns clockwise (negative Z) for each damaging failure; the fatal
    /// one turns it at once, earlier ones after the delayed tick.
    /// </summary>
    private float minuteHandTurnAngle = 45f;
    public Image blackScreenImg;
    public Image pauseDimBG;

    public ModifierButton magentaButton;
    public SpeedButton speedButton;

    public bool debugSkipCutscenes;
    private AudioClip successClip;
    private AudioClip failClip;
    private AudioClip clockTick;
    private AudioClip airRaidSound;
    /// <summary>
    /// Starts at maxHP. Only OnCallFail lowers it, and not in no-damage mode.
    /// </summary>
    private int curHP;

    [SerializeField]
    public int maxHP = 3;
    public float spawnTime;
    public GameObject clockEffect;
    public GameObject clockEffectHand;

    private LevelData levelData;
    private OrderManager orderManager;
    private CutsceneManager cutsceneManager;

    /// <summary>
    /// Collected once in Start. SetPaused freezes and resumes each body through its RigidBodyPauser
    /// and skips ones destroyed since; bodies created later are not in this array.
    /// </summary>
    private Rigidbody2D[] levelRBs;

    /// <summary>
    /// Scaled play time since the level start or the last wave separator, which sets it negative to
    /// open a gap before the next wave.
    /// </summary>
    private float waveTime;

    /// <summary>
    /// Consumed strictly in order: only the head is checked each frame, so an event that isn't
    /// ready holds back every later one, even ones already due.
    /// </summary>
    private Queue<LevelEvent> levelEvents;

    private bool hasLost;

    public Button pauseButton;
    public GameObject pauseMenu;
    public GameObject damageClock;

    /// <summary>
    /// Holds the most recent damage-clock coroutine; the counter below counts overlapping runs, so
    /// two quick failures keep it set until the second run ends.
    /// </summary>
    private Coroutine newestDamageClockCR;
    private int runningDamageClockCRs;

    private List<CallDot> activeCallDots = new List<CallDot>();
    private List<WireEnd> wireEnds = new List<WireEnd>();
    private List<AnimPauser> animsToPause = new List<AnimPauser>();

    private bool cyanModOn;
    private bool magentaModOn;

    public List<ConnectorHole> connectorHoles = new List<ConnectorHole>();

    /// <summary>
    /// Static so objects without a reference, such as the console buttons, can check it; Start
    /// resets levelPaused through SetPaused. softPaused only stops the event clock in Update and
    /// leaves physics and animations running.
    /// </summary>
    public static bool levelPaused = false;
    public static bool softPaused = false;

    public Canvas gameplayCanvas;
    public Canvas cutsceneCanvas;

    private LevelResults curLevelResults;
    private int curCallStreak;

    public struct LevelResults {
        public bool levelCompleted;
        public bool completedWiretap;

        public int numCallsCompleted;
        public int numCallsFailed;
        public int bestStreak;
    }

	// Use this for initialization
	void Start () {
        DebugPanel.LogText("LevelManager Start()");
        MovieManager.RegisterLevelManager(this);
        GameManager.RegisterLevelManager(this);
        MainCameraSingleton.RegisterAsEventCamera(gameplayCanvas);
        TouchProxy.SetCurrentRaycaster(gameplayCanvas.GetComponent<GraphicRaycaster>());

        curHP = maxHP;

        StartCoroutine(ImageUtils.FadeImageAlpha(blackScreenImg, 1f, 1f, 0f));

        orderManager =
                GameObject.FindGameObjectWithTag("OrderManager").GetComponent<OrderManager>();

        cutsceneManager = GameObject.FindGameObjectWithTag("CutsceneManager").GetComponent<CutsceneManager>();

        successClip = SoundClipManager.GetSoundClip("CallSuccess");
        failClip = SoundClipManager.GetSoundClip("CallFail");
        clockTick = SoundClipManager.GetSoundClip("ClockTickEcho");
        airRaidSound = SoundClipManager.GetSoundClip("AirRaidSiren");

        if(damageClock && GlobalGameSettings.noDamageMode == 1) {
            damageClock.SetActive(false);
        }

        Debug.Log("Loading level " + levelToLoad);
        // The level data comes from the file name GameManager holds; levelToLoad is only logged.
        levelData = FileManager.LoadLevelDataFromJSON(GameManager.GetCurrentLevelScriptFilename());

        // Holes are gathered before layout pruning because Destroy takes effect only at the end of
        // the frame, so the pruning must remove holes of destroyed objects from this list itself.
        connectorHoles = new List<ConnectorHole>(FindObjectsOfType<ConnectorHole>());

        ConfigureLevelLayout();

        wireEnds = new List<WireEnd>(FindObjectsOfType<WireEnd>());

        foreach(WireEnd wEnd in wireEnds) {
            wEnd.Setup();
            Debug.Log("Num connector holes: " + connectorHoles.Count);
            wEnd.SnapToConnectorHole(wEnd.FindNearestConnectorHole(false), true);
        }
        
        levelEvents = new Queue<LevelEvent>();
        // The queue must be filled before JumpToStartCheckpoint, which skips ahead by dequeuing
        // from it.
        PopulateLevelEventsList();

        JumpToStartCheckpoint(GameManager.GetCurrentStartCheckpointIndex());

        levelRBs = FindObjectsOfType<Rigidbody2D>();

        curLevelResults = new LevelResults();
        curLevelResults.numCallsCompleted = 0;
        curLevelResults.numCallsFailed = 0;
        curLevelResults.bestStreak = 0;
        curLevelResults.completedWiretap = false;
        curLevelResults.levelCompleted = false;

        waveTime = 0;

        DebugPanel.LogText("LevelManager unpausing, end of Start()");
        // Starts the level unpaused and fades the dim away; the unpause branch resumes registered
        // animations whatever pauseAnims is.
        SetPaused(false, true, false);
    }

    // Update is called once per frame
    void Update () {
        if (!levelPaused && !softPaused) {
            // The global multiplier is divided back out in ReadyToProcess, so event timing follows
            // only the speed button: with speedMult 2, global 1.5 and a 0.1 s frame, waveTime
            // grows by 0.3 but is compared as 0.2.
            waveTime += (Time.deltaTime*speedButton.speedMult*GlobalGameSettings.gameSpeedMultiplier);
            if (levelEvents.Count > 0) {
                if (ReadyToProcess(levelEvents.Peek())) {
                    ProcessNextLevelEvent();
                }
            } else {
                CheckForVictory();
            }

        }
    }

    private void OnDestroy() {
        MovieManager.DeregisterLevelManager();
        TouchProxy.ClearCurrentRaycaster();
    }

    /// <summary>
    /// Destroys each LevelSpecificObject whose layouts exclude the loaded one and drops its child
    /// holes from connectorHoles, so that list holds only holes of kept objects.
    /// </summary>
    private void ConfigureLevelLayout() {
        LevelSpecificObject[] layoutObjs = FindObjectsOfType<LevelSpecificObject>();

        foreach (LevelSpecificObject obj in layoutObjs) {
            if (obj.DestroyIfNotNeeded(levelData.levelLayout)) {
                ConnectorHole[] holesToRemove = obj.gameObject.GetComponentsInChildren<ConnectorHole>();

                foreach(ConnectorHole curHole in holesToRemove) {
                    if (curHole != null && connectorHoles.Contains(curHole)) {
                        connectorHoles.Remove(curHole);
                    }
                }

            }
        }
    }

    /// <summary>
    /// Discards events up to and including the checkpoint with this zero-based index; -1 means
    /// start from the top. For index 1 and a queue Call, Checkpoint, Call, Checkpoint, Call, the
    /// second checkpoint matches and only the last Call remains. Running out of events without a
    /// match throws.
    /// </summary>
    private void JumpToStartCheckpoint(int checkpointID) {
        if(checkpointID == -1) {
            Debug.Log("Starting at beginning of level");
            return;
        }

        bool foundCheckpoint = false;
        int curCheckpointID = -1;
        while (!foundCheckpoint) {
            if(levelEvents.Count == 0) {
                throw new Exception("Didn't find requested checkpoint in level events!");
            }

            LevelEvent levelEvent = levelEvents.Peek();
            if(levelEvent is CheckpointEvent) {
                curCheckpointID++;
                if(curCheckpointID == checkpointID) {
                    Debug.Log("Found checkpoint "+curCheckpointID);
                    foundCheckpoint = true;
                }
            }
            levelEvents.Dequeue();
        }
    }

    public void RegisterAnimToPause(AnimPauser ap) {
        animsToPause.Add(ap);
    }

    public void DeregisterAnimToPause(AnimPauser ap) {
        if (animsToPause.Contains(ap)) {
            animsToPause.Remove(ap);
        }
    }

    public void SetPauseButtonEnabled(bool b) {
        DebugPanel.LogText("SetPauseButtonEnabled(" + b + ")");
        pauseButton.gameObject.SetActive(b);
    }

    public void TogglePause() {
        DebugPanel.LogText("TogglePause()");
        SetPaused(!levelPaused, true, true);
    }

    public static void SetSoftPaused(bool b) {
        DebugPanel.LogText("Soft Paused: " + b);
        softPaused = b;
    }

    /// <summary>
    /// Pausing fades the dim to half alpha over 0.4 s and freezes the collected bodies, freezing
    /// registered animations only if pauseAnims is set; resuming fades the dim away and resumes
    /// bodies and all registered animations.
    /// </summary>
    public void SetPaused(bool b, bool affectScreenDarkened = true, bool pauseAnims = false) {
        DebugPanel.LogText("SetPaused("+b+")");
        levelPaused = b;
        if (levelPaused) {
            if (affectScreenDarkened) {
                StartCoroutine(ImageUtils.FadeImageAlpha(pauseDimBG, 0.4f, pauseDimBG.color.a, 0.5f));
            }
            foreach(Rigidbody2D curRB in levelRBs) {
                if (curRB) {
                    RigidBodyPauser rbPauser = curRB.GetComponent<RigidBodyPauser>();
                    rbPauser.PauseRB();
                }
            }

            if (pauseAnims) {
                foreach(AnimPauser ap in animsToPause) {
                    if (ap) {
                        ap.SetPaused(true);
                    }
                }
            }
        } else {
            if (affectScreenDarkened) {
                StartCoroutine(ImageUtils.FadeImageAlpha(pauseDimBG, 0.4f, pauseDimBG.color.a, 0));
            }
            foreach (Rigidbody2D curRB in levelRBs) {
                if (curRB) {
                    RigidBodyPauser rbPauser = curRB.GetComponent<RigidBodyPauser>();
                    rbPauser.UnpauseRB();
                }
            }

            foreach (AnimPauser ap in animsToPause) {
                if (ap) {
                    ap.SetPaused(false);
                }
            }

            // Runs after levelPaused is cleared, because the buttons' OnMouseUp ignores calls
            // while paused; a button held when the game paused would otherwise stay down with its
            // modifier on.
            ForceConsoleButtonsUp();
        }
    }

    public void TogglePauseMenuActive() {
        DebugPanel.LogText("TogglePauseMenuActive()");
        SetPauseMenuActive(!pauseMenu.activeInHierarchy);
    }

    public void SetPauseMenuActive(bool b) {
        DebugPanel.LogText("SetPauseMenuActive("+b+")");
        pauseMenu.SetActive(b);
    }

    /// <summary>
    /// True only when no CallEvent remains queued and the order manager has no active or queued orders.
    /// </summary>
    private bool AllCallsDone() {
        LevelEvent[] leArr = levelEvents.ToArray();
        foreach (LevelEvent le in leArr) {
            if (le is CallEvent) {
                return false;
            }
        }
        if (orderManager.GetActiveOrderCount() > 0) {
            return false;
        }
        // Orders still queued behind a busy character or a full panel are calls to come too.
        orderManager.GetQueuedOrders(out Queue<Order> queuedOrders);

        return queuedOrders.Count == 0;
    }

    /// <summary>
    /// Also called right after each call result, so the queue-empty test matters for those callers
    /// even though Update only calls it on an empty queue.
    /// </summary>
    private void CheckForVictory() {
        if(curHP > 0 && AllCallsDone() && MovieManager.MovieInProgress()==false 
            && cutsceneManager.CutsceneOngoing()==false && levelEvents.Count == 0) {

            Victory();
        }
    }

    private void ProcessNextLevelEvent() {
        DebugPanel.LogText("Processing next level event");
        LevelEvent le = levelEvents.Dequeue();

        // With debugSkipCutscenes set, cutscene and movie events are dequeued without playing.
        if (!debugSkipCutscenes) {
            if (le is CutsceneEvent) {
                ForceDropWireEnds();
                CutsceneEvent cutsceneEvent = le as CutsceneEvent;
                cutsceneManager.ProcessCutsceneEvent(cutsceneEvent);
            }
            else if (le is MovieEvent) {
                MovieEvent movieEvent = le as MovieEvent;
                MovieManager.ProcessMovieEvent(movieEvent);
            }
        }

        if (le is CallEvent) {
            CallEvent ce = le as CallEvent;
            orderManager.AddOrderToQueue(ce.callOrder);
        }
        else if (le is WaveSeparatorEvent) {
            WaveSeparatorEvent wse = le as WaveSeparatorEvent;
            ProcessWaveSeparatorEvent(wse.timeToNextWave);
        }
        else if(le is CheckpointEvent) {
            // Advancing the saved index makes a restart begin after this checkpoint: from -1 it
            // becomes 0, and JumpToStartCheckpoint(0) skips through the first checkpoint.
            GameManager.SetCurrentStartCheckpointIndex(GameManager.GetCurrentStartCheckpointIndex()+1);
            Debug.Log("Reached checkpoint event.  Current index: "+GameManager.GetCurrentStartCheckpointIndex());
        }
        else if(le is PrefabEvent){
            SpawnPrefabFromResources((le as PrefabEvent).prefabName);
        }
    }

    public void SpawnPrefabFromResources(string name) {
        Instantiate(Resources.Load("Prefabs/" + name));
    }

    public bool MagentaModifierOn() {
        return magentaModOn;
    }

    public bool CyanModifierOn() {
        return cyanModOn;
    }

    private bool ReadyToProcess(LevelEvent levelEvent) {
        float modifiedTime = waveTime / GlobalGameSettings.gameSpeedMultiplier;

        // Nothing is processed while a movie plays; calls, movies and prefabs otherwise start on time.
        bool isReady = (modifiedTime > levelEvent.eventTime) && (MovieManager.MovieInProgress()==false);
        // Cutscenes and checkpoints further wait until no order is active, the level is not lost
        // and no damage clock is running; wave separators wait the same way but ignore the loss
        // flag.
        if(isReady) {
            if (levelEvent is CallEvent || levelEvent is MovieEvent || levelEvent is PrefabEvent) {
                return true;
            } else if((levelEvent is CutsceneEvent || levelEvent is CheckpointEvent) && 
                orderManager.GetActiveOrderCount() == 0 && hasLost==false && newestDamageClockCR == null) {

                return true;
            } else if (levelEvent is WaveSeparatorEvent && orderManager.GetActiveOrderCount() == 0 && newestDamageClockCR == null) {
                return true;
            }
         }
        return false;
    }

    /// <summary>
    /// Later event times count from the separator: with duration 3 and both multipliers at 1, an
    /// event with eventTime 2 is released about 5 seconds after the separator.
    /// </summary>
    private void ProcessWaveSeparatorEvent(float duration) {
        waveTime = -duration;
    }

    private void PopulateLevelEventsList() {
        for(int i=0; i<levelData.levelEvents.Length; i++) {
            levelEvents.Enqueue(levelData.levelEvents[i]);
        }
    }

    public void GetLevelData(out LevelData lData) {
        lData = levelData;
    }

    public int GetNumActiveCallDots() {
        return activeCallDots.Count;
    }

    public void RegisterActiveCallDot(CallDot cd) {
        activeCallDots.Add(cd);
    }

    public void DeregisterActiveCallDot(CallDot cd) {
        if (activeCallDots.Contains(cd)) {
            activeCallDots.Remove(cd);
        }
    }

    public void ForceDropWireEnds() {
        foreach(WireEnd wEnd in wireEnds) {
            wEnd.ForceDrop();
        }
    }

    public void RegisterWireEnd(WireEnd wen) {
        wireEnds.Add(wen);
    }

    public void SetCyanMod(bool b) {
        cyanModOn = b;
    }

    public void SetMagentaMod(bool b) {
        magentaModOn = b;
    }

    public void Victory() {
        // Guards against a win after health has run out, and against a second win while the first
        // one fades out, since Update checks for victory every frame until the scene loads.
        if (curHP <= 0 || curLevelResults.levelCompleted) {
            return;
        }

        // Set before reporting, so the results GameManager receives mark the level completed.
        curLevelResults.levelCompleted = true;

        GameManager.OnLevelEnd(curLevelResults, levelData);

        StartCoroutine(ImageUtils.FadeImageAlpha(blackScreenImg, 1f, 0f, 1f));
        StartCoroutine(OnVictory_Coroutine());
    }

    private IEnumerator OnVictory_Coroutine() {
        GameManager.DeregisterLevelManager(this);

        // WaitForSeconds follows Time.timeScale, unlike the framerate-independent waits used
        // elsewhere here.
        yield return new WaitForSeconds(3f);

        UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");

        yield return null;
    }

    /// <summary>
    /// For example, three successes after a failure make curCallStreak 3 and raise bestStreak to 3
    /// if it was lower.
    /// </summary>
    public void OnCallSuccess() {
        SoundEffectPlayer.PlaySound(successClip, 0.35f);

        curLevelResults.numCallsCompleted++;
        curCallStreak++;
        if (curCallStreak > curLevelResults.bestStreak) {
            curLevelResults.bestStreak = curCallStreak;
        }

        CheckForVictory();
    }

    public void OnCallFail() {
        SoundEffectPlayer.PlaySound(failClip, 0.2f);

        // In no-damage mode a failure only plays the sound; health, the failure count and the
        // streak stay unchanged.
        if(GlobalGameSettings.noDamageMode == 1) {
            return;
        }

        curHP--;
        curLevelResults.numCallsFailed++;
        curCallStreak = 0;
        
        // With maxHP 3, the first two damaging failures tick the clock after a delay and the third
        // turns the hand at once, since Death ends the level immediately.
        if (curHP == 0) {
            minuteHand.transform.Rotate(new Vector3(0f, 0f, -minuteHandTurnAngle));
            Death();
        }
        else {
            // While this is set, cutscenes, checkpoints and wave separators wait; it is cleared at
            // the end of the last running coroutine.
            runningDamageClockCRs++;
            newestDamageClockCR = StartCoroutine(WaitThenTickClockDramatically());
        }

        // A failure may have ended the last call; the health check inside keeps a lost level from
        // winning.
        CheckForVictory();
    }

    /// <summary>
    /// Waits one second, then waits out any pause, plays the tick, turns the hand, spawns the clock
    /// effects at a fixed world point and waits 1.3 s more before releasing held events.
    /// </summary>
    private IEnumerator WaitThenTickClockDramatically() {
        //Delay the reveal of the clock by 1.0s
        yield return TimeTools.WaitForSeconds_FramerateIndependent(1f);

        while (levelPaused == true) {
            yield return null;
        }

        SoundEffectPlayer.PlaySound(clockTick);
        minuteHand.transform.Rotate(new Vector3(0f, 0f, -minuteHandTurnAngle));

        Instantiate(clockEffect, new Vector3(7.89f, -4.28f, 0f), new Quaternion());
        Instantiate(clockEffectHand, new Vector3(7.89f, -4.28f, 0f), new Quaternion());

        //Wait a bit after the second hand effect, then the rest of the level proceeds
        yield return TimeTools.WaitForSeconds_FramerateIndependent(1.3f);

        // Only the last overlapping run clears the handle, so an earlier run ending can't release
        // events while a later one still plays.
        if (--runningDamageClockCRs == 0) {
            newestDamageClockCR = null;
        }
    }

    /// <summary>
    /// Reports the failed result, sets hasLost, hides the pause button, fades to black and fades
    /// the music over two seconds; the coroutine plays the siren and loads GameOver after 5.5 s.
    /// </summary>
    private void Death() {
        curLevelResults.levelCompleted = false;
        GameManager.OnLevelEnd(curLevelResults, levelData);

        Debug.Log("Nuclear armageddon!");
        hasLost = true;
        SetPauseButtonEnabled(false);

        StartCoroutine(ImageUtils.FadeImageAlpha(blackScreenImg, 1f, 0f, 1f));
        StartCoroutine(OnDeath_Coroutine());

        MusicManager.FadeMusicOut(2f);
    }

    private IEnumerator OnDeath_Coroutine() {
        SoundEffectPlayer.PlaySound(airRaidSound, 0.7f);

        GameManager.DeregisterLevelManager(this);

        yield return TimeTools.WaitForSeconds_FramerateIndependent(5.5f);

		UnityEngine.SceneManagement.SceneManager.LoadScene("GameOver");

		yield return null;
	}

    /// <summary>
    /// Fades to black over one second and waits 1.5 s, then returns to the main menu through
    /// GameManager.EnterLevel instead of loading the scene directly.
    /// </summary>
    public void ExitLevel() {
        StartCoroutine(ExitLevel_Coroutine());
    }

    private IEnumerator ExitLevel_Coroutine() {

        StartCoroutine(ImageUtils.FadeImageAlpha(blackScreenImg, 1f, 0f, 1f));

        yield return TimeTools.WaitForSeconds_FramerateIndependent(1.5f);

        GameManager.EnterLevel("MainMenu", "", true);
    }

    /// <summary>
    /// Releases the speed and magenta buttons if they are held; the cyan switch is a toggle and is
    /// left as it is.
    /// </summary>
    public void ForceConsoleButtonsUp() {
        if (speedButton.IsPressed()) {
            speedButton.OnMouseUp();
        }
        if (magentaButton.IsPressed()) {
            magentaButton.OnMouseUp();
        }
    }
}
