/// <summary>
/// A mission event sent to MissionController; each nested kind names its targets. A mission counts
/// the events whose key it holds.
/// </summary>
public class MissionInfo
{
    /// <summary>Kind and target, e.g. "Touch.Record".</summary>
    public virtual string GetKey()
    {
        return GetType().Name;
    }

    /// <summary>The player touched something.</summary>
    public class MissionTouchInfo : MissionInfo
    {
        public enum Target
        {
            Record,
            HeadBump,
            Scaffold,
            Volcano,
            Bomb,
            Glass,
            ThrownBanana,
            ThrownBottle,
            ThrownBowling,
            ThrownRugby,
            ThrownShoe,
            ThrownTomato,
            ThrownIceSkate,
            ThrownCurl,
            Thrown,
            ElectricCable,
            Trash,
            RolledRope,
            Puddle,
            Banana,
            Drum,
            AtticBox,
            Elastic
        }

        public Target target;

        public MissionTouchInfo(Target target)
        {
            this.target = target;
        }

        public override string GetKey()
        {
            return "Touch." + target;
        }
    }

    /// <summary>The player let something pass.</summary>
    public class MissionMissInfo : MissionInfo
    {
        public enum Target
        {
            Gap
        }

        public Target target;

        public MissionMissInfo(Target target)
        {
            this.target = target;
        }

        public override string GetKey()
        {
            return "Miss." + target;
        }
    }
}
