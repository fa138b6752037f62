using UnityEngine;

// contains information for a cut to an overlay with a call
public struct GenericOverlayEvent
{
    /// <summary>
    /// Line text shown, followed by a pause of waitAfterTextTime.
    /// </summary>
    public string dLine;
    public CharacterEnum speakerChar;
    public float waitAfterTextTime;
    public float xPos;
    public float yPos;

}
