using System.Collections.Generic;

/// <summary>
/// The record of an unlocked level: its three missions (a star each once done) and how the world
/// map shows it.
/// </summary>
[System.Serializable]
public class LevelSaveData
{
    public const int MissionCount = 3;

    public int code;
    public bool completed;
    public bool levelPlayed;
    /// <summary>The map plays the unlock animation until the level is picked.</summary>
    public bool unlockAnimation;
    /// <summary>Stars still to animate on the map, per mission; null when none.</summary>
    public bool[] starAnimation;
    /// <summary>Best distance in meters.</summary>
    public int highscore;
    public List<LevelMission> missions = new List<LevelMission>();

    /// <summary>A new record with its missions; the XML reader fills loaded ones itself.</summary>
    public static LevelSaveData Create(int code)
    {
        LevelSaveData data = new LevelSaveData();
        data.code = code;
        for (int i = 0; i < MissionCount; i++)
        {
            data.missions.Add(new LevelMission());
        }
        return data;
    }
}
