/// <summary>
/// A mission of a level in the save: it stays available until it is done.
/// </summary>
[System.Serializable]
public class LevelMission
{
    [System.Serializable]
    public class MissionPriority
    {
        public bool availability = true;
    }

    public MissionPriority priority = new MissionPriority();
}
