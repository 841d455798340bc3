using System.Collections.Generic;

/// <summary>
/// The missions of the level being played: it counts the events of the run for them and, when the
/// run ends, records the completed ones in the save (a star each).
/// </summary>
public class MissionController
{
    public static MissionController instance = new MissionController();

    private List<Mission> activeMissions = new List<Mission>();
    private int activeLevel = -1;

    /// <summary>One entry per mission slot of the current level; null where the mission is done.</summary>
    public List<Mission> GetActiveMissions()
    {
        LevelSaveData level = GameController.Instance.GetCurrentLevelData();
        if (level.code != activeLevel)
        {
            activeLevel = level.code;
            activeMissions = new List<Mission>();
            for (int i = 0; i < level.missions.Count; i++)
            {
                activeMissions.Add(level.missions[i].priority.availability ? new Mission(level.code, i) : null);
            }
        }
        return activeMissions;
    }

    public void SendInfo(MissionInfo info)
    {
        foreach (Mission mission in GetActiveMissions())
        {
            if (mission != null)
            {
                mission.Count(info);
            }
        }
    }

    public void GameEnded()
    {
        LevelSaveData level = GameController.Instance.GetCurrentLevelData();
        List<Mission> missions = GetActiveMissions();
        for (int i = 0; i < missions.Count; i++)
        {
            Mission mission = missions[i];
            if (mission == null || !mission.IsCompleted())
            {
                continue;
            }
            level.missions[mission.slot].priority.availability = false;
            if (level.starAnimation == null)
            {
                level.starAnimation = new bool[level.missions.Count];
            }
            // The world map animates the new star once.
            level.starAnimation[mission.slot] = true;
            missions[i] = null;
        }
    }
}
