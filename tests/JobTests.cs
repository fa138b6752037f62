// One test for each job in ../shared/jobs.md, run from the start as a player runs it.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Every test starts a fresh scene through NewRun or Level, then moves game time forward with Wait
/// and Do. Each assertion therefore checks the state at a fixed time since that start. The waits
/// add up, so lengthening or shortening one shifts every later check.
/// </summary>
public class JobTests : Harness
{
    [Fact]
    public void TitleScreenPlaysTheOpeningMovieFirstThenSwitchesViews()
    {
        // A new run opens on the title screen with the opening movie already playing and no
        // options view.
        NewRun();
        Assert.True(MovieManager.MovieInProgress());
        Assert.NotNull(GameObject.Find("TitleView"));
        Assert.Null(GameObject.Find("OptionsView"));
        // One second into the movie the black screen is mid-fade, with its alpha between 0.3 and
        // 0.7.
        Wait(1);
        Assert.InRange(Get<Image>("BlackScreen").color.a, 0.3f, 0.7f);
        // Nine seconds in all let the opening movie finish, and the black screen is then fully
        // transparent.
        Wait(8);
        Assert.False(MovieManager.MovieInProgress());
        Assert.Equal(0, Get<Image>("BlackScreen").color.a);
        // The options view replaces the title view rather than opening over it.
        Do("click OpenOptions");
        Assert.NotNull(GameObject.Find("OptionsView"));
        Assert.Null(GameObject.Find("TitleView"));
        // Credits toggles: the click here shows the message, and the click below hides it again.
        Do("click BackToTitle", "click Credits");
        Assert.NotNull(GameObject.Find("CreditsMessage"));
        Do("click Credits");
        Assert.Null(GameObject.Find("CreditsMessage"));
        // Reloading the menu in the same run does not replay the opening movie, and the title
        // music keeps looping.
        SceneManager.LoadScene("MainMenu");
        Wait(0.1f);
        Assert.False(MovieManager.MovieInProgress());
        Assert.Equal("TitleScreen", Get<AudioSource>("MusicManager").clip.name);
        Assert.True(Get<AudioSource>("MusicManager").loop);
        // Quit ends the run by setting the engine's quit flag.
        Do("click Quit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void StartScreenShowsLevelSelectAndMessagesAfterTheFirstVisit()
    {
        // On a first visit to the start screen, the black screen is fully opaque at 0.4 s and gone
        // by 0.6 s, while the level select stays hidden.
        NewRun("StartScreen");
        Assert.True(MovieManager.MovieInProgress());
        Wait(0.4f);
        Assert.Equal(1, Get<Image>("BlackScreen").color.a);
        Wait(0.2f);
        Assert.Null(GameObject.Find("BlackScreen"));
        Assert.Null(GameObject.Find("LevelSelectPanel"));
        // Once the movie has played, a second load of the same scene shows the level select
        // together with a thank-you message.
        Wait(9);
        SceneManager.LoadScene("StartScreen");
        Wait(0.1f);
        Assert.NotNull(GameObject.Find("LevelSelectPanel"));
        Assert.NotNull(GameObject.Find("ThankYouMessage"));
        Assert.Equal("TitleScreen", Get<AudioSource>("MusicManager").clip.name);
        // Any key press dismisses the thank-you message, and the credits message below closes the
        // same way.
        Do("key");
        Assert.Null(GameObject.Find("ThankYouMessage"));
        Do("click CloseLevelSelect", "click ShowCredits");
        Assert.Null(GameObject.Find("LevelSelectPanel"));
        Assert.NotNull(GameObject.Find("CreditsMessage"));
        Do("key");
        Assert.Null(GameObject.Find("CreditsMessage"));
        Do("click Quit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void LevelSelectOpensMainLevelWithTheChosenScript()
    {
        NewRun();
        // Nine seconds clear the opening movie so the level select can be clicked. The trailing
        // 0.1 s wait gives the scene load time to finish.
        Wait(9);
        Do("click OpenLevelSelect", "click W2_3", "wait 0.1");
        Assert.Equal("MainLevel", Engine.currentScene);
        // The W2_3 button chooses layout 3, which is read back through the out parameter of
        // GetLevelData.
        Get<LevelManager>("LevelManager").GetLevelData(out LevelData data);
        Assert.Equal(LevelLayout.LAYOUT_3, data.levelLayout);

        // From the start screen, the main level button picks the World2Level1 script instead.
        NewRun("StartScreen");
        Wait(9);
        Do("click OpenLevelSelect", "click PlayMainLevel", "wait 0.1");
        Assert.Equal("MainLevel", Engine.currentScene);
        Assert.Equal("World2Level1", GameManager.GetCurrentLevelScriptFilename());
    }

    [Fact]
    public void OptionsChangeTheSettingsShowThemAndSlide()
    {
        NewRun();
        Wait(9);
        SceneManager.LoadScene("MainMenu");
        // The reload and the 2.1 s wait bring the menu back without the movie before options open.
        // A slide takes up to 3 s to bring the panel to the origin.
        Do("wait 2.1", "click OpenOptions", "click SlideOptions", "wait 3");
        Assert.Equal(new Vector3(0, 0), GameObject.Find("OptionsPanel").transform.localPosition);
        // Each click moves a setting by one step. Text speed goes from 1.0 up to 1.5, and both
        // volumes go from 1.0 down to 0.9. Game speed goes up once and down twice, a net step down
        // that reads 0.5. The music volume reaches the playing source at once without stopping it.
        Do("click TextSpeedUp", "click SFXVolumeDown", "click MusicVolumeDown", "click GameSpeedUp", "click GameSpeedDown", "click GameSpeedDown", "click NoDamageToggle");
        Assert.Equal("1.5", Get<Text>("TextSpeedValue").text);
        Assert.Equal("0.9", Get<Text>("SFXVolumeValue").text);
        Assert.Equal("0.9", Get<Text>("MusicVolumeValue").text);
        Assert.Equal("0.5", Get<Text>("GameSpeedValue").text);
        Assert.Equal(0.9f, Get<AudioSource>("MusicManager").volume, 3);
        Assert.True(MusicManager.IsPlaying());
        Assert.Equal(1, GlobalGameSettings.noDamageMode);
        // The opposite buttons undo each change, and a second slide sends the panel back down to y
        // = -800.
        Do("click TextSpeedDown", "click SFXVolumeUp", "click MusicVolumeUp", "click NoDamageToggle", "click SlideOptions", "wait 3");
        Assert.Equal("1.0", Get<Text>("TextSpeedValue").text);
        Assert.Equal("1.0", Get<Text>("SFXVolumeValue").text);
        Assert.Equal("1.0", Get<Text>("MusicVolumeValue").text);
        Assert.Equal(0, GlobalGameSettings.noDamageMode);
        Assert.Equal(new Vector3(0, -800), GameObject.Find("OptionsPanel").transform.localPosition);
    }

    [Fact]
    public void LevelAppliesItsLayoutPlugsEveryEndAndRunsEventsOnTime()
    {
        // World2Level1's layout removes HoleB1 and the distortion tutorial, both from the scene
        // and from the level's hole list, but keeps the first-call tutorial.
        LevelManager lm = Level("World2Level1");
        Assert.Null(GameObject.Find("TutorialDistortion"));
        Assert.Null(GameObject.Find("HoleB1"));
        Assert.NotNull(GameObject.Find("TutorialFirstCall"));
        Assert.DoesNotContain(lm.connectorHoles, h => h.name == "HoleB1");
        // The hole of each wire end is collected. Six distinct non-null holes mean six plugged
        // ends, with no two sharing a hole.
        ConnectorHole[] plugged = Object.FindObjectsOfType<WireEnd>().Select(e => e.curConnectedHole).ToArray();
        Assert.Equal(6, plugged.Where(h => h != null).Distinct().Count());
        // The script's first order is not active at 0.9 s but is active by 1.2 s.
        Wait(0.9f);
        Assert.Equal(0, Orders.GetActiveOrderCount());
        Wait(0.3f);
        Assert.Equal(1, Orders.GetActiveOrderCount());
        // Exiting through the pause menu returns to the main menu within 2 s.
        Do("click PauseButton", "click ExitButton", "wait 2");
        Assert.Equal("MainMenu", Engine.currentScene);
    }

    [Fact]
    public void CallRingsShowsPortraitsAndSucceedsAlongThePluggedWires()
    {
        // Two calls are set up: NIXON to STALIN at 1 s and LINCOLN to JFK at 9 s. The sound effect
        // multiplier is set to 0.5 before the level starts.
        LevelManager lm = Level("[" + Call(1, "NIXON", "STALIN") + "," + Call(9, "LINCOLN", "JFK") + "]", setup: () => GlobalGameSettings.soundEffectVolumeMultiplier = 0.5f);
        WireNixonTo("STALIN");
        Wait(1.5f);
        // At 1.5 s the first call has rung, with its recorded one-shot volume at 0.25, and slot 1
        // shows both portraits.
        Assert.Equal("PhoneRing", Get<AudioSource>("SoundEffectPlayer").lastOneShot.name);
        Assert.Equal(0.25f, Get<AudioSource>("SoundEffectPlayer").lastOneShotVolume);
        Assert.Equal("Portrait_NIXON", Get<Image>("Slot1Caller").sprite.name);
        Assert.Equal("Portrait_STALIN", Get<Image>("Slot1Recipient").sprite.name);
        Wait(1.2f);
        // At 2.7 s exactly one call dot is travelling, coloured with the recipient's character
        // colour.
        CallDot dot = Object.FindObjectsOfType<CallDot>().Single();
        Assert.Equal(SpriteManager.GetCharacterColor(CharacterEnum.STALIN), dot.img.color);
        // At 8.7 s the call has arrived, giving a best streak of 1 and leaving no dots.
        Wait(6);
        Assert.Equal(1, Completed);
        Assert.Equal(1, Private<LevelManager.LevelResults>(lm, "curLevelResults").bestStreak);
        Assert.Empty(Object.FindObjectsOfType<CallDot>());
        // At 11.7 s slot 1 has been reused by the second call and now shows JFK.
        Wait(3);
        Assert.Equal("Portrait_JFK", Get<Image>("Slot1Recipient").sprite.name);
    }

    [Fact]
    public void WireEndIsDraggedShowsItsIndicatorsAndSnapsOrDropsLoose()
    {
        Level("[]");
        WireEnd end = Get<WireEnd>("Wire1End1");
        // The press starts a drag, and the pointer is then held at (505, 505), nearest to HoleB1.
        Do("press Wire1End1");
        Input.SetPointer(new Vector2(505, 505), true);
        Wait(0.1f);
        Assert.Equal(WireEnd.WireEndState.BEING_DRAGGED, end.GetState());
        // During the drag, the nearest-hole marker sits on HoleB1 at alpha 0.75 and the hover
        // marker shows at 0.5.
        Assert.Equal(0.75f, Get<Image>("Wire1End1NearestHole").color.a);
        Assert.Equal(GameObject.Find("HoleB1").transform.position, GameObject.Find("Wire1End1NearestHole").transform.position);
        Assert.Equal(0.5f, Get<Image>("Wire1End1Hover").color.a);
        // Releasing snaps the end into HoleB1 and frees HoleA1, the hole it started in.
        Do("release");
        Assert.Equal("HoleB1", end.curConnectedHole.name);
        Assert.Null(Get<ConnectorHole>("HoleA1").connectedWireEnd);
        // Dropped on the speed button, which is not a hole, the end stays loose and HoleB1 is left
        // empty.
        Do("drag Wire1End1 SpeedButton");
        Assert.Equal(WireEnd.WireEndState.LOOSE, end.GetState());
        Assert.Null(Get<ConnectorHole>("HoleB1").connectedWireEnd);
    }

    [Fact]
    public void ConsoleButtonsSetTheModifiersAndSpeed()
    {
        LevelManager lm = Level("[]");
        // Magenta is a hold button that is on only while pressed, whereas cyan is a switch that
        // flips on each click.
        Do("press MagentaButton");
        Assert.True(lm.MagentaModifierOn());
        Do("release", "click CyanSwitch");
        Assert.False(lm.MagentaModifierOn());
        Assert.True(lm.CyanModifierOn());
        Do("click CyanSwitch");
        Assert.False(lm.CyanModifierOn());
        // Holding the speed button triples the speed. Pausing releases the button, so after
        // unpausing the multiplier is back at 1.
        Do("press SpeedButton");
        Assert.Equal(3f, lm.speedButton.speedMult);
        lm.SetPaused(true);
        lm.SetPaused(false);
        Assert.False(lm.speedButton.IsPressed());
        Assert.Equal(1f, lm.speedButton.speedMult);
        // While the game is paused, the cyan switch and the magenta button have no effect.
        Do("release", "click PauseButton", "click CyanSwitch", "press MagentaButton");
        Assert.False(lm.CyanModifierOn());
        Assert.False(lm.MagentaModifierOn());
    }

    [Fact]
    public void TransistorCuresADistortedCallForACharge()
    {
        // The last argument gives the call one distortion. The route runs through Transistor2 and
        // then on along Wire3.
        Level("[" + Call(1, "NIXON", "STALIN", 1) + "]");
        WireNixonThrough("Transistor2", "Wire3", "STALIN");
        Wait(9);
        Assert.Equal(1, Completed);
        // Curing the distortion turns off only the second light, and the transistor stays active
        // with charge left.
        Assert.Equal("LightOff", Get<Animator>("Transistor2_Light2").lastTrigger);
        Assert.Null(Get<Animator>("Transistor2_Light1").lastTrigger);
        Assert.True(Get<Transistor>("Transistor2").IsActive());
    }

    [Fact]
    public void PauseDimsAndFreezesAndTheMenuResumes()
    {
        // Two calls are set up, at 1 s and 2.5 s. Pausing at 0.5 s and waiting 2 s activates
        // neither, because paused time does not count.
        LevelManager lm = Level("[" + Call(1, "NIXON", "STALIN") + "," + Call(2.5f, "REAGAN", "LENIN") + "]");
        Do("wait 0.5", "click PauseButton", "wait 2");
        Assert.Equal(0, Orders.GetActiveOrderCount());
        Assert.True(LevelManager.levelPaused);
        Assert.NotNull(GameObject.Find("PauseMenu"));
        Assert.Equal(0.5f, lm.pauseDimBG.color.a);
        Assert.False(Get<Rigidbody2D>("Wire1End1").simulated);
        Assert.False(Get<Animator>("Slot1Panel").enabled);
        // After resuming, 0.7 s brings level time to about 1.2 s, past the first call's 1 s.
        Do("click ResumeButton", "wait 0.7");
        Assert.False(LevelManager.levelPaused);
        Assert.Null(GameObject.Find("PauseMenu"));
        Assert.Equal(0, lm.pauseDimBG.color.a);
        Assert.True(Get<Rigidbody2D>("Wire1End1").simulated);
        Assert.True(Get<Animator>("Slot1Panel").enabled);
        Assert.Equal(1, Orders.GetActiveOrderCount());
        // A soft pause holds back the second call for 2 s. Then 1.5 s after it is lifted, level
        // time is about 2.7 s, past 2.5 s.
        LevelManager.SetSoftPaused(true);
        Wait(2);
        Assert.Equal(1, Orders.GetActiveOrderCount());
        LevelManager.SetSoftPaused(false);
        Wait(1.5f);
        Assert.Equal(2, Orders.GetActiveOrderCount());
    }

    [Fact]
    public void MoviePlaysItsStepsPausingTheLevelAndIsMarkedPlayed()
    {
        // The movie pauses the level at once and types its first text at 0.1 s per character. It
        // fades an image in over 1 s, plays a sound at 1 s and starts music that outlives the
        // movie. It also shows a photograph through a cutscene and plain text at 2 s; its last
        // event ends at 4 s.
        Movie("TestMovie", "{'skipType':'NOT_SKIPPABLE','subEvents':[" +
            "{'$type':'SetLevelPausedEvent, Assembly-CSharp','startTime':0,'pauseState':true}," +
            "{'$type':'MovieTextEvent, Assembly-CSharp','startTime':0,'totalDuration':4,'text':'Typed words here','typingText':true,'typingSoundName':'Typewriter','typingCharTime':0.1}," +
            "{'$type':'MovieImageEvent, Assembly-CSharp','startTime':0,'totalDuration':4,'fadeInTime':1,'imageName':'Kremlin','scale':1,'movementSpeed':100,'endPointX':100}," +
            "{'$type':'MovieSoundClipEvent, Assembly-CSharp','startTime':1,'totalDuration':1,'soundName':'Explosion'}," +
            "{'$type':'MovieMusicEvent, Assembly-CSharp','startTime':0,'totalDuration':0,'musicName':'Suspense','loop':true,'continueAfterMovie':true}," +
            "{'$type':'MovieCutsceneEvent, Assembly-CSharp','startTime':0,'totalDuration':1,'cutsceneEvent':{'cutsceneSubEvents':[" +
            "{'$type':'PhotographEvent, Assembly-CSharp','enterOrExit':'ENTER','photographName':'WhiteHouse'}]}}," +
            "{'$type':'MovieTextEvent, Assembly-CSharp','startTime':2,'totalDuration':2,'text':'Plain words'}]}");
        Level("[" + Event("MovieEvent", 0, ",'movieDataName':'TestMovie'") + "]");
        // At 0.5 s about five characters are typed, so the length check allows 2 to 8, and the
        // image is about half faded in.
        Wait(0.5f);
        Assert.True(LevelManager.levelPaused);
        Text typed = Object.FindObjectsOfType<Text>().First(t => t.name == "MovieText(Clone)");
        Assert.InRange(typed.text.Length, 2, 8);
        Assert.InRange(Object.FindObjectsOfType<Image>().First(i => i.name == "MovieImage(Clone)").color.a, 0.3f, 0.7f);
        Wait(1);
        Assert.Equal("Explosion", Get<AudioSource>("SoundEffectPlayer").lastOneShot.name);
        Assert.Equal("WhiteHouse", Get<Image>("PhotoPanel").sprite.name);
        Wait(1);
        Assert.Contains(Object.FindObjectsOfType<Text>(), t => t.text == "Plain words");
        // At 5 s the movie is over and the level runs again. The music keeps playing, and the save
        // file records the movie as played.
        Wait(2.5f);
        Assert.False(MovieManager.MovieInProgress());
        Assert.False(LevelManager.levelPaused);
        Assert.Equal("Suspense", Get<AudioSource>("MusicManager").clip.name);
        Assert.Contains("\"TestMovie\": true", File.ReadAllText(Path.Combine(saves, "SaveData.json")));
    }

    [Fact]
    public void LincolnTeaserRingsRunsBothDialoguesAndShowsTheLogo()
    {
        Level("[" + Event("MovieEvent", 0, ",'movieDataName':'LincolnTeaserMovie'") + "," + Hold + "]");
        // The teaser rings with a bubble by 3 s and shows its first dialogue line by 8 s. After
        // that, each key press advances one line.
        Wait(3);
        Assert.True(Get<Animator>("LincolnStage").GetBool("IsRinging"));
        Assert.Equal("Ring ring!", Get<Text>("BubbleText").text);
        Wait(5);
        Assert.Equal("Hello? Who is calling at this hour?", Get<Text>("DialogueText").text);
        Do("key", "wait 2");
        Assert.Equal("Mr. Lincoln, it's the future calling.", Get<Text>("DialogueText").text);
        Do("key", "wait 4");
        Assert.Equal(Color.white, Get<Image>("LincolnSilhouette").color);
        Assert.Equal("Then the future had better speak up.", Get<Text>("DialogueText").text);
        Do("key", "wait 3");
        // At 17 s the logo is triggered while the movie still runs. Twelve seconds later the movie
        // has ended, its objects are gone, and the continuing music is still audible.
        Assert.Equal("ShowLogo", Get<Animator>("LincolnStage").lastTrigger);
        Assert.True(MovieManager.MovieInProgress());
        Wait(12);
        Assert.Equal("MainLevel", Engine.currentScene);
        Assert.False(MovieManager.MovieInProgress());
        Assert.Null(GameObject.Find("LincolnTeaser(Clone)"));
        Assert.Null(GameObject.Find("TeaserBlackScreen(Clone)"));
        Assert.Null(GameObject.Find("LeftPortrait2"));
        Assert.Equal("Suspense", Get<AudioSource>("MusicManager").clip.name);
        Assert.True(Get<AudioSource>("MusicManager").volume > 0);
    }

    [Fact]
    public void MelvinNewsTypesItsLinesAndChangesThePicture()
    {
        Level("[" + Event("MovieEvent", 0, ",'movieDataName':'MelvinNewsMovie'") + "]");
        // The news movie types its headline by 7 s under the news theme and switches the inset
        // picture at 9 s and again by 27 s. It has ended by 47 s.
        Wait(7);
        Assert.StartsWith("Breaking news", Get<Text>("NewsText").text);
        Assert.Equal("NewsTheme", Get<AudioSource>("MusicManager").clip.name);
        Wait(2);
        Assert.Equal("PipRocket1", Get<Image>("PictureInPicture").sprite.name);
        Wait(18);
        Assert.StartsWith("PipKnock", Get<Image>("PictureInPicture").sprite.name);
        Wait(20);
        Assert.False(MovieManager.MovieInProgress());
    }

    [Fact]
    public void MusicPlaysFadesAndStops()
    {
        NewRun("GameOver");
        AudioSource music = Get<AudioSource>("MusicManager");
        // This track is not looped, and its volume rises: mid-range at 0.5 s, full at 1.5 s.
        MusicManager.PlayMusic("NewsTheme", false, 1, 1);
        Wait(0.5f);
        Assert.InRange(music.volume, 0.3f, 0.7f);
        Wait(1);
        Assert.Equal(1, music.volume);
        // Halving the music multiplier only reaches the source once RefreshVolumeMultiplier is
        // called.
        GlobalGameSettings.musicVolumeMultiplier = 0.5f;
        MusicManager.RefreshVolumeMultiplier();
        Assert.Equal(0.5f, music.volume);
        // After 20.5 s in all, the unlooped track has stopped, while a looped one is still playing
        // after 100 s.
        Wait(19);
        Assert.False(MusicManager.IsPlaying());
        MusicManager.PlayMusic("TitleScreen", true);
        Wait(100);
        Assert.True(MusicManager.IsPlaying());
        // Fading out over 1 s brings the volume to 0 by 1.1 s, and stopping then ends playback.
        MusicManager.FadeMusicOut(1);
        Wait(1.1f);
        Assert.Equal(0, music.volume);
        MusicManager.StopMusic();
        Assert.False(MusicManager.IsPlaying());
        // A new track started during a fade-out is not faded with the old one.
        MusicManager.PlayMusic("NewsTheme", false);
        MusicManager.FadeMusicOut(2);
        Wait(0.5f);
        MusicManager.PlayMusic("TitleScreen", true);
        // The old 2 s fade would have reached zero by 2.5 s, yet the new track keeps the 0.5
        // multiplier volume.
        Wait(2);
        Assert.Equal(0.5f, music.volume);
    }

    [Fact]
    public void CutsceneTypesDialogueSlidesAPhotographAndShowsABubble()
    {
        // Starting at checkpoint 0 plays the opening cutscene, and text speed 2 has the first line
        // fully typed by 1.9 s.
        Level("World2Level1", checkpoint: 0, setup: () => GlobalGameSettings.textSpeedMultiplier = 2);
        CutsceneManager cm = Get<CutsceneManager>("CutsceneManagerObj");
        Wait(1.9f);
        Assert.True(cm.CutsceneOngoing());
        Assert.Equal("Operator, the line to the Kremlin keeps crackling.", Get<Text>("DialogueText").text);
        // Each key press advances the cutscene one step, and each wait gives the next step time to
        // appear.
        Do("key", "wait 2");
        Assert.Equal("We hear you well enough, Mr. Lincoln.", Get<Text>("DialogueText").text);
        Do("key", "wait 3");
        Assert.Null(GameObject.Find("DialogueBox"));
        // The photograph enters to (640, 420) and is tilted 5 degrees.
        Transform photo = GameObject.Find("PhotoPanel").transform;
        Assert.Equal(new Vector3(640, 420), photo.localPosition);
        Assert.Equal(5f, photo.localRotation.eulerAngles.z, 2);
        Assert.Equal("Kremlin", Get<Image>("PhotoPanel").sprite.name);
        // The next key press ends the cutscene with a speech bubble. A second later the photograph
        // has moved off to (-400, 400).
        Do("key", "wait 1");
        Assert.StartsWith("Hello?", Get<Text>("BubbleText").text);
        Assert.False(cm.CutsceneOngoing());
        Wait(1);
        Assert.Equal(new Vector3(-400, 400), photo.localPosition);
        // Five seconds after that, the overlay text is gone and the first order is active in a
        // running level.
        Wait(5);
        Assert.Null(GameObject.Find("OverlayTextPrefab_Small(Clone)"));
        Assert.Equal(1, Orders.GetActiveOrderCount());
        Assert.False(LevelManager.levelPaused);
    }

    [Fact]
    public void FirstCallTutorialPointsAtEachEndAndReleasesTheLevel()
    {
        Level("World2Level1");
        // The text is looked up including inactive children, because it is read before the
        // tutorial shows it.
        TMPro.TextMeshProUGUI text = Orders.tutorialFirstCall.textBox.GetComponentInChildren<TMPro.TextMeshProUGUI>(true);
        Wait(4);
        // At 4 s the tutorial has paused the level. Three key presses step on to the wiring part,
        // which only soft-pauses it.
        Assert.True(LevelManager.levelPaused);
        Assert.Equal("This blue circle is a Call Dot.", text.text);
        Keys(3);
        Assert.True(LevelManager.softPaused);
        Assert.Equal(1, Get<Image>("TutorialFinger").color.a);
        Assert.Equal(1, Get<Image>("TutorialArrow").color.a);
        // The arrow sits halfway between the end to move and the hole it should go into.
        Vector3 wireEnd = GameObject.Find("Wire1End1").transform.position, hole = GameObject.Find("Caller_LINCOLN").transform.position;
        Assert.Equal((wireEnd + hole) / 2, GameObject.Find("TutorialArrow").transform.position);
        // After the first drag, the arrow moves on to the next pair, Wire1End2 and HoleA1.
        Do("drag Wire1End1 Caller_LINCOLN", "wait 0.1");
        Assert.Equal((GameObject.Find("Wire1End2").transform.position + GameObject.Find("HoleA1").transform.position) / 2,
            GameObject.Find("TutorialArrow").transform.position);
        // The full route runs LINCOLN, HoleA1, HoleA2, JFK across two wires.
        Do("drag Wire1End2 HoleA1", "drag Wire2End1 HoleA2", "drag Wire2End2 Recipient_JFK", "wait 0.5");
        Assert.Equal("Good work!  The Call Dot is on its way to Kennedy.", text.text);
        // Four more presses lift the soft pause and place the finger over the speed button.
        // Pressing the button hides the finger.
        Keys(4);
        Assert.False(LevelManager.softPaused);
        Assert.Equal(GameObject.Find("SpeedButton").transform.position.x, GameObject.Find("TutorialFinger").transform.position.x);
        Do("press SpeedButton", "wait 0.1", "release", "wait 6");
        Assert.Equal(0, Get<Image>("TutorialFinger").color.a);
        Assert.Equal(1, Completed);
        Wait(5);
        Assert.Equal(1, Orders.GetActiveOrderCount());
        Assert.False(LevelManager.levelPaused);

        // World2Level2's distortion tutorial runs the same way, with a route through Transistor1.
        Level("World2Level2");
        text = Orders.tutorialDistortion.textBox.GetComponentInChildren<TMPro.TextMeshProUGUI>(true);
        Wait(4);
        Assert.Equal("This Call Dot has a distortion particle orbiting it.", text.text);
        Keys(3);
        Do("drag Wire2End1 Caller_NIXON", "drag Wire2End2 Transistor1_In", "drag Wire3End1 Transistor1_Out", "drag Wire3End2 Recipient_STALIN", "wait 0.5");
        Assert.StartsWith("Transistors will lose battery charge", text.text);
        Keys(3);
        Wait(7);
        Assert.False(LevelManager.softPaused);
        Assert.Equal(1, Completed);
    }

    [Fact]
    public void SmallPartsDoTheirOneThing()
    {
        NewRun();
        Wait(9);
        // Clicking Page1 opens Page2 and plays Page1's sound, and Page1 is removed after 1.1 s.
        Do("click Page1");
        Assert.NotNull(GameObject.Find("Page2"));
        Assert.True(Get<AudioSource>("Page1").isPlaying);
        Wait(1.1f);
        Assert.Null(GameObject.Find("Page1"));
        // With the main camera, screen point (650, 360) maps to (10, 20) in the label's canvas
        // space.
        Assert.Equal(new Vector2(10, 20), MathUtils.WorldToCanvasPosition((RectTransform)GameObject.Find("OpenOptionsLabel").transform, new Vector2(650, 360), Camera.main));
        // Clamp returns the upper bound for a larger value and throws when the lower bound exceeds
        // the upper.
        Assert.Equal(2f, MathUtils.Clamp(5, 0, 2));
        Assert.Throws<System.Exception>(() => MathUtils.Clamp(1, 2, 0));

        LevelManager lm = Level("[]");
        // A level holds one camera singleton, and the gameplay canvas renders through the main
        // camera.
        Assert.Single(Object.FindObjectsOfType<MainCameraSingleton>());
        Assert.Same(Camera.main, lm.gameplayCanvas.worldCamera);
        Transform satellite = GameObject.Find("Satellite").transform;
        Vector3 start = satellite.position;
        // The satellite drifts by about (-5, +5) per second and stays still while the game is
        // paused.
        Wait(1);
        Assert.Equal(-5, satellite.position.x - start.x, 0);
        Assert.Equal(5, satellite.position.y - start.y, 0);
        Do("click PauseButton");
        start = satellite.position;
        Wait(1);
        Assert.Equal(start, satellite.position);
        // A drag spawns a click effect that is gone within 0.6 s.
        Do("click ResumeButton", "drag Wire1End1 HoleB1");
        Assert.NotNull(GameObject.Find("ClickEffect(Clone)"));
        Wait(0.6f);
        Assert.Null(GameObject.Find("ClickEffect(Clone)"));
    }

    [Fact]
    public void SaveDataKeepsThePlayedMoviesAcrossRuns()
    {
        // A run without kept saves starts with no save data. After the opening movie, the save
        // marks it as played, and a later run that keeps saves reads the mark back.
        NewRun(keepSaves: false);
        Wait(9);
        Assert.True(GameManager.GetSaveData().moviesPlayed["OpeningTitlesMovieData"]);
        NewRun();
        Assert.True(GameManager.GetSaveData().moviesPlayed["OpeningTitlesMovieData"]);
    }
}
