// The rules and error paths the jobs rest on, grouped by part.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Unless noted, each call here runs NIXON to STALIN from 1 s. A misrouted or unfit call counts as
/// failed.
/// </summary>
public class CallDotRules : Harness
{
    [Fact]
    public void WrongRecipientFailsAndTurnsTheClock()
    {
        Level("[" + Call(1, "NIXON", "STALIN") + "]");
        // Wired to LENIN, the call reaches the wrong recipient and fails. One failure turns the
        // clock to 315, and each further one takes 45 more, giving 270 and 225 as the tests below
        // show.
        WireNixonTo("LENIN");
        Wait(9);
        Assert.Equal(0, Completed);
        Assert.Equal(1, Failed);
        Assert.Equal(315, ClockTurn, 1);
        // The failed order sits in the manager's failed list with state FAILED.
        Assert.Equal(OrderState.FAILED, Private<System.Collections.Generic.List<Order>>(Orders, "failedOrders")[0].curState);
    }

    [Fact]
    public void DistortionLeftFails()
    {
        // The call carries one distortion but has no transistor on its route, so it fails.
        Level("[" + Call(1, "NIXON", "STALIN", 1) + "]");
        WireNixonTo("STALIN");
        Wait(9);
        Assert.Equal(1, Failed);
    }

    [Fact]
    public void WantedModifiersMustBeOnAtArrival()
    {
        // All three calls share NIXON, so they run one at a time: the first wants magenta, the
        // second cyan, and the third both.
        Level("[" + Call(1, "NIXON", "STALIN", magenta: true) + "," + Call(1, "NIXON", "STALIN", cyan: true) + "," + Call(1, "NIXON", "STALIN", magenta: true, cyan: true) + "," + Hold + "]");
        WireNixonTo("STALIN");
        // With no modifier on, the first call fails. Holding magenta fails the second, which wants
        // cyan. Switching cyan on while magenta is held lets the third complete.
        Wait(8);
        Assert.Equal(1, Failed);
        Do("press MagentaButton", "wait 7", "release");
        Assert.Equal(2, Failed);
        Do("click CyanSwitch", "press MagentaButton", "wait 6", "release");
        Assert.Equal(1, Completed);
        Assert.Equal(2, Failed);
    }

    [Fact]
    public void TheSpeedButtonHastensTheDots()
    {
        Level("[" + Call(1, "NIXON", "STALIN") + "]");
        WireNixonTo("STALIN");
        // With the speed button held, the call lands within 3.5 s. Without it, the call takes
        // until about 8.7 s.
        Do("press SpeedButton", "wait 3.5");
        Assert.Equal(1, Completed);
    }

    [Fact]
    public void LooseFarEndFails()
    {
        Level("[" + Call(1, "NIXON", "STALIN") + "]");
        // The far end is dropped on the magenta button rather than a hole, so the route ends loose
        // and the call fails.
        Do("drag Wire1End1 Caller_NIXON", "drag Wire1End2 MagentaButton", "wait 8");
        Assert.Equal(1, Failed);
    }

    [Fact]
    public void LiftingTheWireUnderTheDotFailsTheCallOnce()
    {
        // Two identical calls are set up, and the second waits while NIXON is busy with the first.
        Level("[" + Call(1, "NIXON", "STALIN") + "," + Call(1, "NIXON", "STALIN") + "," + Hold + "]");
        WireNixonTo("STALIN");
        Wait(3);
        // Lifting the end that the dot travels toward fails the first call at once.
        Do("press Wire1End2");
        Assert.Equal(1, Failed);
        // Released where it was, the end goes back into HoleA2, and the second call's dot is then
        // the only one.
        Do("release", "wait 2.5");
        Assert.Same(Get<ConnectorHole>("HoleA2"), Get<WireEnd>("Wire1End2").curConnectedHole);
        Assert.Single(Object.FindObjectsOfType<CallDot>());
        // Popping the end out of its hole loses the call through Die twice in one frame.
        Do("drag Wire3End1 HoleA2");
        // Failed rises by one only, to two in all, and the clock turns to 270 with no dots left on
        // Wire1.
        Assert.Equal(2, Failed);
        Wait(2.5f);
        Assert.Equal(270, ClockTurn, 1);
        Assert.Empty(Get<Wire>("Wire1").myDots);
    }

    [Fact]
    public void NoDamageModeCostsNoHealth()
    {
        // With no-damage mode on before the level starts, no damage clock is made.
        LevelManager lm = Level("[" + Call(1, "NIXON", "STALIN") + "]", setup: () => GlobalGameSettings.noDamageMode = 1);
        Assert.Null(GameObject.Find("DamageClock"));
        WireNixonTo("LENIN");
        Wait(9);
        // The failure is still counted on the orders, but it costs no health, which stays at 3,
        // and the level results record zero failed calls.
        Assert.Equal(1, Failed);
        Assert.Equal(3, Private<int>(lm, "curHP"));
        Assert.Equal(0, Private<LevelManager.LevelResults>(lm, "curLevelResults").numCallsFailed);
    }
}

public class OrderRules : Harness
{
    [Fact]
    public void OrdersWaitForAFreeSlotThatOpensOnlyOutsideAPause()
    {
        // Four calls come at 1 s with four different callers. Three take slots, and ROOSEVELT is
        // queued.
        Level("[" + Call(1, "NIXON", "STALIN") + "," + Call(1, "REAGAN", "LENIN") + "," + Call(1, "LINCOLN", "PUTIN") + "," + Call(1, "ROOSEVELT", "RASPUTIN") + "]");
        Wait(2);
        Assert.Equal(3, Orders.GetActiveOrderCount());
        Orders.GetQueuedOrders(out var queued);
        Assert.Equal(CharacterEnum.ROOSEVELT, queued.Single().caller);
        WireNixonTo("STALIN");
        // Frames are stepped, up to 1000 of them, until the completed call frees a slot.
        for (int frame = 0; frame < 1000 && Orders.GetActiveOrderCount() == 3; frame++) Engine.Step();
        // During a pause the freed slot takes nothing, so ROOSEVELT stays queued. The list from
        // GetQueuedOrders shows later changes, and 0.1 s after resuming it is empty.
        Do("click PauseButton", "wait 3");
        Assert.Single(queued);
        Do("click ResumeButton", "wait 0.1");
        Assert.Empty(queued);
    }

    [Fact]
    public void ABusyCharacterHoldsBackTheOrdersBehindIt()
    {
        // NIXON is busy with STALIN, so NIXON to LENIN waits. REAGAN to PUTIN waits behind it,
        // even though REAGAN is free.
        LevelManager lm = Level("[" + Call(1, "NIXON", "STALIN") + "," + Call(1, "NIXON", "LENIN") + "," + Call(1, "REAGAN", "PUTIN") + "]");
        Wait(2);
        Assert.Equal(1, Orders.GetActiveOrderCount());
        Orders.GetQueuedOrders(out var queued);
        Assert.Equal(new[] { CharacterEnum.LENIN, CharacterEnum.PUTIN }, queued.Select(o => o.recipient));
        // The last call waits in the queue, so the level is not won yet, and the freed panel takes
        // the next order while its clear still runs and keeps it.
        WireNixonTo("STALIN");
        Wait(8);
        Assert.Equal(1, Completed);
        Assert.False(Private<LevelManager.LevelResults>(lm, "curLevelResults").levelCompleted);
        // Slot1Panel now carries the LENIN call and is marked as in use by it.
        Assert.Equal(CharacterEnum.LENIN, Get<OrderPanel>("Slot1Panel").myOrder.recipient);
        Assert.Equal(OrderPanel.PanelState.IN_USE_BY_ORDER, Get<OrderPanel>("Slot1Panel").myState);
    }
}

public class LevelEventRules : Harness
{
    /// <summary>
    /// A wave separator at 0 s holds the next wave for 3 s, and an alarm prefab is due 1 s into
    /// that wave.
    /// </summary>
    const string Wave = "[{'$type':'WaveSeparatorEvent, Assembly-CSharp','eventTime':0,'timeToNextWave':3},{'$type':'PrefabEvent, Assembly-CSharp','eventTime':1,'prefabName':'AlarmLight'}]";

    [Fact]
    public void AWaveSeparatorDelaysTheNextWaveAndTheSpeedButtonHastensIt()
    {
        Level(Wave);
        // At 3.7 s the alarm has not appeared, but by 4.2 s it has, so it comes about 3 + 1 s in.
        Wait(3.7f);
        Assert.Null(GameObject.Find("AlarmLight(Clone)"));
        Wait(0.5f);
        Assert.NotNull(GameObject.Find("AlarmLight(Clone)"));

        Level(Wave);
        // With the speed button held, 1.5 s is enough, since level time then runs about three
        // times faster.
        Do("press SpeedButton", "wait 1.5");
        Assert.NotNull(GameObject.Find("AlarmLight(Clone)"));
    }

    [Fact]
    public void CheckpointsAreCountedAndALevelStartsAfterOne()
    {
        // The script has checkpoint 0 at 0 s, an alarm at 1 s, checkpoint 1 at 1.5 s and a call at
        // 2 s.
        string script = "[" + Event("CheckpointEvent", 0) + "," + Event("PrefabEvent", 1, ",'prefabName':'AlarmLight'") + ","
            + Event("CheckpointEvent", 1.5f) + "," + Call(2, "NIXON", "STALIN") + "]";
        Level(script);
        // Passing a checkpoint raises the start checkpoint index: it is 0 at 1.2 s and 1 at 1.7 s.
        Wait(1.2f);
        Assert.Equal(0, GameManager.GetCurrentStartCheckpointIndex());
        Assert.NotNull(GameObject.Find("AlarmLight(Clone)"));
        Wait(0.5f);
        Assert.Equal(1, GameManager.GetCurrentStartCheckpointIndex());

        // Starting from checkpoint 1 skips the alarm before it, yet the call after it still
        // becomes active.
        Level(script, checkpoint: 1);
        Wait(1.2f);
        Assert.Null(GameObject.Find("AlarmLight(Clone)"));
        Wait(1);
        Assert.Equal(1, Orders.GetActiveOrderCount());
        Assert.Equal(1, GameManager.GetCurrentStartCheckpointIndex());
    }

    [Fact]
    public void VictoryWaitsForTheCutsceneAndResetsTheCheckpoint()
    {
        // The cutscene's single dialogue line waits for a key, so the level cannot be won before
        // that line is dismissed.
        LevelManager lm = Level("[" + Event("CheckpointEvent", 0) + "," + Event("CutsceneEvent", 0.5f,
            ",'cutsceneSubEvents':[{'$type':'DialogueEvent, Assembly-CSharp','lines':[{'speakerChar':'JFK','dLine':'Hold on.'}]}]") + "]");
        Wait(3);
        Assert.False(Private<LevelManager.LevelResults>(lm, "curLevelResults").levelCompleted);
        // Once the line is dismissed, the level completes and the start checkpoint resets to -1.
        // The screen is black 1.5 s later, and the menu loads by 3.1 s.
        Do("key", "wait 0.1");
        Assert.True(Private<LevelManager.LevelResults>(lm, "curLevelResults").levelCompleted);
        Assert.Equal(-1, GameManager.GetCurrentStartCheckpointIndex());
        Wait(1.5f);
        Assert.Equal(1, Get<Image>("LevelBlackScreen").color.a);
        Wait(1.6f);
        Assert.Equal("MainMenu", Engine.currentScene);
    }

    [Fact]
    public void VictoryWaitsForTheMovie()
    {
        // Three seconds of text keep the level from completing at 2.5 s, and it completes by 3.5
        // s.
        Movie("Short", "{'skipType':'NOT_SKIPPABLE','subEvents':[{'$type':'MovieTextEvent, Assembly-CSharp','startTime':0,'totalDuration':3,'text':'Wait'}]}");
        LevelManager lm = Level("[" + Event("MovieEvent", 0, ",'movieDataName':'Short'") + "]");
        Wait(2.5f);
        Assert.False(Private<LevelManager.LevelResults>(lm, "curLevelResults").levelCompleted);
        Wait(1);
        Assert.True(Private<LevelManager.LevelResults>(lm, "curLevelResults").levelCompleted);
    }

    [Fact]
    public void ThreeFailsEndTheLevelAtGameOverKeepingTheCheckpoint()
    {
        // Three misrouted calls fail one after another. Three failures leave the clock at 225 and
        // hide the pause button. Game over follows, with the checkpoint index kept at 0.
        Level("[" + Event("CheckpointEvent", 0) + "," + string.Join(",", Enumerable.Repeat(Call(1, "NIXON", "STALIN"), 3)) + "," + Hold + "]");
        WireNixonTo("LENIN");
        Wait(20);
        Assert.Equal(3, Failed);
        Assert.Equal(225, ClockTurn, 1);
        Assert.False(Get<LevelManager>("LevelManager").pauseButton.gameObject.activeSelf);
        Wait(6);
        Assert.Equal("GameOver", Engine.currentScene);
        Assert.Equal(0, GameManager.GetCurrentStartCheckpointIndex());
    }
}

public class WireRules : Harness
{
    [Fact]
    public void AnOccupiedHolePopsItsEnd()
    {
        Level("[]");
        // Pushing Wire3End1 into HoleA1 pops out Wire1End1, which was there, leaving it loose.
        Do("drag Wire3End1 HoleA1");
        Assert.Equal(WireEnd.WireEndState.LOOSE, Get<WireEnd>("Wire1End1").GetState());
        Assert.Null(Get<WireEnd>("Wire1End1").curConnectedHole);
        Assert.Same(Get<WireEnd>("Wire3End1"), Get<ConnectorHole>("HoleA1").connectedWireEnd);
    }

    [Fact]
    public void PullingTooFarForTooLongPopsTheOtherEnd()
    {
        Level("[]");
        WireEnd other = Get<WireEnd>("Wire3End2");
        // Let go before the time is up, the other end stays in.
        Do("press Wire3End1");
        // The pointer is held far away at (100, 650), which stretches the wire.
        Input.SetPointer(new Vector2(100, 650), true);
        Wait(0.2f);
        // Released after 0.2 s, the other end stays plugged in.
        Do("release", "wait 0.5");
        Assert.Equal(WireEnd.WireEndState.PLUGGED_IN, other.GetState());
        Do("press Wire3End1");
        Input.SetPointer(new Vector2(100, 650), true);
        Wait(0.2f);
        Assert.Equal(WireEnd.WireEndState.PLUGGED_IN, other.GetState());
        // Held for 0.6 s in all, the pull pops the other end, so the time limit lies between 0.2
        // and 0.6 s.
        Wait(0.4f);
        Assert.Equal(WireEnd.WireEndState.LOOSE, other.GetState());
        Do("release");
    }
}

public class TransistorRules : Harness
{
    [Fact]
    public void OnlyDistortionCostsAChargeAndARechargeFillsThemAll()
    {
        // One clean call and three distorted ones come at 1 s, all from NIXON so they run one at a
        // time, followed by a distorted call at 40 s.
        Level("[" + Call(1, "NIXON", "STALIN") + "," + string.Join(",", Enumerable.Repeat(Call(1, "NIXON", "STALIN", 1), 3)) + "," +
            Call(40, "NIXON", "STALIN", 1) + "," + Hold + "]");
        WireNixonThrough("Transistor2", "Wire3", "STALIN");
        Transistor transistor = Get<Transistor>("Transistor2");
        Animator light2 = Get<Animator>("Transistor2_Light2");
        // The clean call, done by 9 s, spends no charge, so the second light gets no trigger.
        Wait(9);
        Assert.Equal(1, Completed);
        Assert.Null(light2.lastTrigger);
        // By 26 s two distorted calls have used up both lights, and the transistor is charging.
        Wait(17);
        Assert.Equal(3, Completed);
        Assert.False(transistor.IsActive());
        Assert.Equal("Charging...", Get<Text>("Transistor2_Status").text);
        Assert.Equal("LightOff", Get<Animator>("Transistor2_Light1").lastTrigger);
        // The third distorted call fails while the transistor charges. By 34 s the recharge has
        // turned the second light back on.
        Wait(8);
        Assert.Equal(1, Failed);
        Assert.True(transistor.IsActive());
        Assert.Equal("LightOn", light2.lastTrigger);
        // The call at 40 s spends a charge again and completes as the fourth.
        Wait(20);
        Assert.Equal(4, Completed);
        Assert.Equal("LightOff", light2.lastTrigger);
    }
}

public class MovieRules : Harness
{
    /// <summary>A movie in a level, its typed text running from 3 s to its end.</summary>
    void Play(string name, string skipType, float seconds)
    {
        // The image shows from 1 to 2 s, and the music is set to continue after the movie. The
        // level plays the movie at 0 s.
        Movie(name, "{'skipType':'" + skipType + "','subEvents':[" +
            "{'$type':'MovieTextEvent, Assembly-CSharp','startTime':3,'totalDuration':" + (seconds - 3) + ",'text':'Long words typed slowly','typingText':true,'typingSoundName':'Typewriter','typingCharTime':0.2}," +
            "{'$type':'MovieImageEvent, Assembly-CSharp','startTime':1,'totalDuration':1,'imageName':'Kremlin','scale':1}," +
            "{'$type':'MovieMusicEvent, Assembly-CSharp','startTime':0,'totalDuration':99,'musicName':'Suspense','continueAfterMovie':true}]}");
        Level("[" + Event("MovieEvent", 0, ",'movieDataName':'" + name + "'") + "," + Hold + "]");
    }

    [Fact]
    public void DurationIsTheLatestEndLeavingOutContinuingMusic()
    {
        Play("Timed", "NOT_SKIPPABLE", 7);
        Wait(0.1f);
        // The text's end at 7 s sets the duration, not the music's 99 s, because the music
        // continues after the movie.
        Assert.Equal(7, MovieManager.curMovieDuration);
        Assert.Null(GameObject.Find("PauseButton"));
        // Key presses do not end a NOT_SKIPPABLE movie. It runs to about 7.2 s, and the pause
        // button stays hidden until then.
        Do("key", "wait 0.1", "key", "wait 3");
        Assert.True(MovieManager.MovieInProgress());
        Wait(4);
        Assert.False(MovieManager.MovieInProgress());
        Assert.NotNull(GameObject.Find("PauseButton"));
    }

    [Fact]
    public void ASkipNeedsASecondPressWhileThePromptShowsAndIsNotMarkedPlayed()
    {
        Play("Skippy", "SKIPPABLE", 20);
        // One key press only shows the skip prompt, and 3 s later the movie is still running.
        Do("wait 0.5", "key", "wait 0.5");
        Assert.Equal(1, Get<Text>("TapToSkipText").color.a);
        Wait(3);
        Assert.True(MovieManager.MovieInProgress());
        // Two presses 0.2 s apart skip the movie. 1.2 s later the black screen is clear, the movie
        // is not marked as played, and the pause button is back.
        Do("key", "wait 0.2", "key", "wait 1.2");
        Assert.False(MovieManager.MovieInProgress());
        Assert.Equal(0, Get<Image>("MovieBlackScreen").color.a);
        Assert.False(GameManager.GetSaveData().moviesPlayed.ContainsKey("Skippy"));
        Assert.NotNull(GameObject.Find("PauseButton"));
        // The typed text stops with the skip and stays empty.
        Wait(3);
        Assert.Equal("", Get<Text>("MovieText(Clone)").text);
    }

    [Fact]
    public void TypingThatOutlastsItsTextStopsBeforeTheSlotIsUsedAgain()
    {
        // The first text needs 23 characters at 0.2 s each, 4.6 s, inside a 1 s slot. The second
        // text uses the same object at 2 s.
        Movie("Reused", "{'skipType':'NOT_SKIPPABLE','subEvents':[" +
            "{'$type':'MovieTextEvent, Assembly-CSharp','startTime':0,'totalDuration':1,'text':'Long words typed slowly','typingText':true,'typingSoundName':'Typewriter','typingCharTime':0.2}," +
            "{'$type':'MovieTextEvent, Assembly-CSharp','startTime':2,'totalDuration':3,'text':'Next'}]}");
        Level("[" + Event("MovieEvent", 0, ",'movieDataName':'Reused'") + "," + Hold + "]");
        Wait(4);
        // At 4 s the object reads "Next", so the leftover typing did not overwrite it.
        Assert.Equal("Next", Get<Text>("MovieText(Clone)").text);
    }

    /// <summary>A music event at a time, continuing after its movie or fading out a second before its end.</summary>
    static string Music(float t, string name, bool continues) =>
        $"{{'$type':'MovieMusicEvent, Assembly-CSharp','startTime':{t},'musicName':'{name}','loop':true,'continueAfterMovie':{continues.ToString().ToLower()},'fadeOutTime':1}}";

    [Fact]
    public void MusicEventsEndWithTheirOwnMovie()
    {
        const string text = "{'$type':'MovieTextEvent, Assembly-CSharp','startTime':0,'totalDuration':10,'text':'Words'}";
        // TwoTracks starts OpeningTheme at 0 s and the continuing Suspense at 2 s. The level
        // starts TwoTracks, Skipped and the news movie at 0, 1 and 2 s.
        Movie("TwoTracks", "{'skipType':'NOT_SKIPPABLE','subEvents':[" + Music(0, "OpeningTheme", false) + "," + Music(2, "Suspense", true) + "," + text + "]}");
        Movie("Skipped", "{'skipType':'SKIPPABLE','subEvents':[" + Music(0, "OpeningTheme", false) + "," + text + "]}");
        Level("[" + string.Join(",", new[] { "TwoTracks", "Skipped", "MelvinNewsMovie" }.Select((m, i) => Event("MovieEvent", i, ",'movieDataName':'" + m + "'"))) + "," + Hold + "]");
        AudioSource music = Get<AudioSource>("MusicManager");
        // A newer music event takes over: the first one's fade-out time does not stop it.
        Wait(10.5f);
        Assert.Equal("Suspense", music.clip.name);
        Assert.True(MusicManager.IsPlaying());
        // A skipped movie's music waits no more, so it does not stop the news theme later on.
        Do("wait 2", "key", "wait 0.2", "key", "wait 15");
        Assert.True(MovieManager.MovieInProgress());
        Assert.Equal("NewsTheme", music.clip.name);
        Assert.True(MusicManager.IsPlaying());
    }

    [Fact]
    public void SkippableAfterTheFirstTimeOnceTheSaveDataMarksIt()
    {
        // On the first play the double press does not skip, and the movie runs to about 5.7 s.
        Play("Once", "SKIPPABLE_AFTER_FIRST_TIME", 5);
        Do("wait 0.5", "key", "wait 0.2", "key", "wait 2");
        Assert.True(MovieManager.MovieInProgress());
        Wait(3);
        Assert.False(MovieManager.MovieInProgress());
        // On a second play in the same run, the same presses skip the movie within 1.9 s.
        Play("Once", "SKIPPABLE_AFTER_FIRST_TIME", 5);
        Do("wait 0.5", "key", "wait 0.2", "key", "wait 1.2");
        Assert.False(MovieManager.MovieInProgress());
    }
}

public class TouchRules : Harness
{
    static void Touch(TouchPhase phase, Vector3 at)
    {
        // Sets a single touch with finger id 2, then steps one frame so the game reads it.
        Input.SetTouches(new Touch { fingerId = 2, phase = phase, position = at });
        Engine.Step();
    }

    [Fact]
    public void ATouchGoesToTheRegistreeItHit()
    {
        Level("[]");
        // A touch at (300, 650) hits no wire end and drags nothing.
        Touch(TouchPhase.Began, new Vector2(300, 650));
        Assert.All(Object.FindObjectsOfType<WireEnd>(), e => Assert.Equal(WireEnd.WireEndState.PLUGGED_IN, e.GetState()));
        Touch(TouchPhase.Ended, new Vector2(300, 650));

        Vector3 from = GameObject.Find("Wire1End1").transform.position, to = GameObject.Find("HoleB1").transform.position;
        // A touch on Wire1End1 starts a drag, and ten moves carry it to HoleB1. Lifting the touch
        // plugs the end in there, while every other end stays plugged.
        Touch(TouchPhase.Began, from);
        Assert.Equal(WireEnd.WireEndState.BEING_DRAGGED, Get<WireEnd>("Wire1End1").GetState());
        for (int i = 1; i <= 10; i++) Touch(TouchPhase.Moved, Vector3.Lerp(from, to, i / 10f));
        Touch(TouchPhase.Ended, to);
        Assert.Equal("HoleB1", Get<WireEnd>("Wire1End1").curConnectedHole.name);
        Assert.All(Object.FindObjectsOfType<WireEnd>().Where(e => e.name != "Wire1End1"), e => Assert.Equal(WireEnd.WireEndState.PLUGGED_IN, e.GetState()));
    }
}

public class CutsceneRules : Harness
{
    static string Photograph(string name) =>
        "{'$type':'PhotographEvent, Assembly-CSharp','enterOrExit':'ENTER','photographName':'" + name + "','requireClickToContinue':true}";

    [Fact]
    public void ASecondPhotographTakesThePlaceOfTheFirst()
    {
        Level("[" + Event("CutsceneEvent", 0, ",'cutsceneSubEvents':[" + Photograph("Kremlin") + "," + Photograph("WhiteHouse") + "]") + "," + Hold + "]");
        // After 4 s and a key press, the first photograph is sliding in and is still left of x =
        // 500 at 0.6 s.
        Do("wait 4", "key", "wait 0.6");
        Assert.Equal("Kremlin", Get<Image>("PhotoPanel").sprite.name);
        Assert.True(GameObject.Find("PhotoPanel").transform.localPosition.x < 500);
        // 3.4 s later the second photograph has replaced it and rests at its on-screen position.
        Wait(3.4f);
        Assert.Equal("WhiteHouse", Get<Image>("PhotoPanel").sprite.name);
        Assert.Equal((Vector3)Get<PhotographPanel>("PhotoPanel").onscreenPos, GameObject.Find("PhotoPanel").transform.localPosition);
    }
}
