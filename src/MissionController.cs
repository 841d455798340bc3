using System.Collections.Generic;
using gamedatabase;
using UnityEngine;

/// <summary>
/// The missions of the level being played: it counts the events of the run for them and, when the
/// run ends, records the completed ones in the save (a star each).
/// </summary>
public class MissionController
{
    public static MissionController instance = new MissionController();

    private List<Mission> activeMissions = new List<Mission>();
    private int activeLevel = -1;

    /// <summary>
    /// One entry per mission slot of the current level, with what the level's database entry says
    /// it counts; null where the mission is done.
    /// </summary>
    public List<Mission> GetActiveMissions()
    {
        LevelSaveData level = GameController.Instance.GetCurrentLevelData();
        if (level.code != activeLevel)
        {
            activeLevel = level.code;
            activeMissions = new List<Mission>();
            for (int i = 0; i < level.missions.Count; i++)
            {
                activeMissions.Add(level.missions[i].priority.availability ? Create(level.code, i) : null);
            }
        }
        return activeMissions;
    }

    static Mission Create(int levelCode, int slot)
    {
        Mission mission = new Mission(levelCode, slot);
        DBMission[] missions = DB.instance.GetItem(levelCode).levelType.missions;
        if (slot < missions.Length)
        {
            mission.target = missions[slot].target;
            mission.goal = missions[slot].goal;
        }
        return mission;
    }

    /// <summary>The text of a level's mission, e.g. "Collect 3 records".</summary>
    public static string Describe(int levelCode, int slot)
    {
        Mission mission = Create(levelCode, slot);
        return mission.target == null ? string.Empty : string.Format(galrerel.Language.Get("T_MISSION_" + mission.target), mission.goal);
    }

    /// <summary>Fills a panel's rows of the level's missions: each mission's text, and its star once done.</summary>
    public static void ShowMissions(LevelSaveData level, UILabel[] labels, GameObject[] stars)
    {
        for (int i = 0; i < labels.Length && i < level.missions.Count; i++)
        {
            labels[i].text = Describe(level.code, i);
            stars[i].SetActive(!level.missions[i].priority.availability);
        }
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
            HOFController.instance.SendInfo(new HOFInfo.HOFGameInfo(HOFInfo.HOFGameInfo.Target.Missions));
        }
    }
}
