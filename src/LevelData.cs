/// <summary>
/// Read from JSON by FileManager: a level's layout and its timed events.
/// </summary>
public class LevelData
{
    public LevelLayout levelLayout;
    public LevelEvent[] levelEvents;
}
