/*
 * Data classes for the kinds of timed movie parts. Each kind adds its own fields to the start
 * time, total duration and fade times that MovieSubEvent gives them all.
 */
using UnityEngine;
using UnityEngine.UI;

public class MovieSubEvent {
    public float startTime;
    public float totalDuration;
    public float fadeInTime;
    public float fadeOutTime;
}

public class SetLevelPausedEvent : MovieSubEvent {
    public bool pauseState;
}

public class MovieTextEvent : MovieSubEvent {
    public int fontSize = 28;
    public int charsPerLine = 60;

    public string text;

    public bool typingText;
    public string typingSoundName;
    public float typingCharTime;

    public float textBoxWidth;
    public float textBoxHeight;

    public float textBoxPosX;
    public float textBoxPosY;

    public bool textInterruptSound;
}

public class MovieImageEvent : MovieSubEvent {
    public string imageName;

    public float scale;

    public float movementSpeed;

    public float startPointX;
    public float startPointY;
    public float endPointX;
    public float endPointY;
}

public class MoviePrefabEvent : MovieSubEvent {
    public string prefabName;

    public float startPointX;
    public float startPointY;

    public DialogueEvent[] dialogueEvents;
}

/// <summary>
/// Wraps a CutsceneEvent, so a movie can carry the same cutscene data that a level uses.
/// </summary>
public class MovieCutsceneEvent : MovieSubEvent {
    public CutsceneEvent cutsceneEvent;
}

public class MovieSoundClipEvent : MovieSubEvent {
    public string soundName;
}

public class MovieMusicEvent : MovieSubEvent {
    public string musicName;

    public bool loop;

    public bool continueAfterMovie;
}

public class MovieOverlayTextEvent : MovieSubEvent {
    public string dLine;
    public CharacterEnum speakerChar;
    public float xPos;
    public float yPos;

    /// <summary>
    /// Starts at 0.6 unless set otherwise.
    /// </summary>
    public float waitAfterTextTime = 0.6f;
}
