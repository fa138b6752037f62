/*
 * Shared enumerations for dialogue emotions, characters, colors, level layouts, level IDs and the
 * states of orders, wires, holes and screen presence. The enums marked with StringEnumConverter
 * are written to and read from JSON by name rather than by number.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UnityEngine;

[JsonConverter(typeof(StringEnumConverter))]
public enum Emotion
{
    NEUTRAL, ANGRY, NERVOUS, HAPPY, ANNOYED
}

[JsonConverter(typeof(StringEnumConverter))]
public enum CharacterEnum
{
    NULL, NIXON, REAGAN, LINCOLN, ROOSEVELT, JFK, GORBACHEV, LENIN, PUTIN, RASPUTIN, STALIN, LBJ, BOBBY, KHRUSHCHEV, CASTRO, MAO, MELVIN, NIXONS_MOM, NEWSCASTER
}

[JsonConverter(typeof(StringEnumConverter))]
public enum EnterExit
{
    ENTER, EXIT
}

[JsonConverter(typeof(StringEnumConverter))]
public enum ColorEnum
{
    NULL, RED, GREEN, BLUE, WHITE, CYAN, MAGENTA
}

[JsonConverter(typeof(StringEnumConverter))]
public enum LeftRight
{
    LEFT, RIGHT
}

public enum OrderState
{
    UNPLACED,
    ACTIVE, 
    COMPLETED, 
    FAILED
}

public enum AvailabilityState
{
    FREE,
    OCCUPIED
}

public enum FirstMiddleLast
{
    FIRST, MIDDLE, LAST
}

[JsonConverter(typeof(StringEnumConverter))]
public enum LevelLayout
{
    LAYOUT_1, LAYOUT_2, LAYOUT_3, LAYOUT_4, LAYOUT_B1, LAYOUT_B2, LAYOUT_S
}

[JsonConverter(typeof(StringEnumConverter))]
public enum LevelID
{
    /// <summary>
    /// Numbering starts at 21, so W2_2 is 22 and W2_S is 27. JSON uses the names, but any cast to
    /// int sees these values.
    /// </summary>
    W2_1 = 21, W2_2, W2_3, W2_4, W2_B1, W2_B2, W2_S
}

public enum OnscreenOffscreenState
{
    ONSCREEN, OFFSCREEN
}

public enum ConnectorHoleType
{
    NORMAL, INITIALHOLE, ENDHOLE
}
