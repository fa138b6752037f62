/// <summary>
/// Times are in seconds of the current wave.
/// </summary>
public class LevelEvent
{
    public float eventTime;
}

public class CallEvent : LevelEvent
{
    public Order callOrder;
}

public class WaveSeparatorEvent : LevelEvent
{
    public float timeToNextWave;
}

public class CheckpointEvent : LevelEvent
{
}

/// <summary>
/// The cutscene's steps, run in order.
/// </summary>
public class CutsceneEvent : LevelEvent
{
    public CutsceneSubEvent[] cutsceneSubEvents;
}

public class MovieEvent : LevelEvent
{
    public string movieDataName;
}

public class PrefabEvent : LevelEvent
{
    public string prefabName;
}
