using System.Collections.Generic;

/// <summary>
/// One mission of a level while it is open: the events it counts, how many it needs and what it
/// gives. A mission without a target counts nothing.
/// </summary>
public class Mission
{
    /// <summary>The level and the slot of its record (LevelSaveData.missions).</summary>
    public int levelCode;
    public int slot;
    /// <summary>Key of the events that count (MissionInfo.GetKey), e.g. "Touch.Record".</summary>
    public string target;
    public int goal = 1;
    public int progress;
    /// <summary>"Coins" and "Hearts" hold a count, "Start" the name of a StateSwitcher.PowerUps.</summary>
    public Dictionary<string, string> reward = new Dictionary<string, string>();

    public Mission(int levelCode, int slot)
    {
        this.levelCode = levelCode;
        this.slot = slot;
    }

    public bool IsCompleted()
    {
        return target != null && progress >= goal;
    }

    /// <summary>Counts the event if it is this mission's; true when that completes the mission.</summary>
    public bool Count(MissionInfo info)
    {
        if (target == null || IsCompleted() || info.GetKey() != target)
        {
            return false;
        }
        progress++;
        return IsCompleted();
    }
}
