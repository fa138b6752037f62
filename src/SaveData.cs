using System.Collections.Generic;

/// <summary>
/// What is kept in the save file across runs.
/// </summary>
public class SaveData
{
    public Dictionary<string, bool> moviesPlayed = new Dictionary<string, bool>();
}
