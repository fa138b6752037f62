/// <summary>
/// One step of a cutscene.
/// </summary>
public class CutsceneSubEvent
{
}

/// <summary>
/// DialogueManager types the lines in order and hides the box afterward unless keepLastLineOnscreen
/// is set.
/// </summary>
public class DialogueEvent : CutsceneSubEvent
{
    public DialogueLine[] lines;
    public bool keepLastLineOnscreen;
}

public class DialogueLine
{
    public CharacterEnum speakerChar;
    public string dLine;
}

/// <summary>
/// CutsceneManager builds an EXIT event of this kind to close a photo left on screen.
/// </summary>
public class PhotographEvent : CutsceneSubEvent
{
    public EnterExit enterOrExit;
    public string photographName;
    public bool requireClickToContinue;
}

/// <summary>
/// CutsceneManager passes this event to TVScreenManager.ExecuteTVScreenEvent without fields of its
/// own.
/// </summary>
public class TVScreenEvent : CutsceneSubEvent
{
}

public class OverlayTextOneOffEvent : CutsceneSubEvent
{
    public string dLine;
    public CharacterEnum speakerChar;
    /// <summary>
    /// A JSON entry without this field keeps 0.6 s.
    /// </summary>
    public float waitAfterTextTime = 0.6f;
    public float xPos;
    public float yPos;
}
