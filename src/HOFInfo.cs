/// <summary>
/// A hall-of-fame event sent to HOFController; each nested kind names its targets, and args may
/// carry an amount (e.g. the coins spent).
/// </summary>
public class HOFInfo
{
    /// <summary>
    /// Shared by every nested kind; it may be null, and only its first element is read here.
    /// </summary>
    public object[] args;

    /// <summary>
    /// Protected, so events are made through the nested kinds, each of which adds its own target.
    /// </summary>
    protected HOFInfo(object[] args)
    {
        this.args = args;
    }

    /// <summary>The first argument as a number; 1 when none is given.</summary>
    public float GetAmount()
    {
        // A null array, an empty one or a null first element all count as one event, so a caller
        // can leave out args for a plain count.
        if (args == null || args.Length == 0 || args[0] == null)
        {
            return 1f;
        }
        // Converts any numeric type, e.g. an int 250 becomes 250f; a value that cannot be
        // converted makes Convert throw instead of falling back to 1.
        return System.Convert.ToSingle(args[0]);
    }

    public class HOFGameInfo : HOFInfo
    {
        public enum Target { Expenses, ItemsUnlocked, Missions }
        public Target target;
        /// <summary>
        /// Args defaults to null, so new HOFGameInfo(Target.Missions) reports an amount of 1.
        /// </summary>
        public HOFGameInfo(Target target, object[] args = null) : base(args) { this.target = target; }
    }

    public class HOFCollectionInfo : HOFInfo
    {
        public enum Target { Frame }
        public Target target;
        public HOFCollectionInfo(Target target, object[] args = null) : base(args) { this.target = target; }
    }

    public class HOFMiniGameInfo : HOFInfo
    {
        public enum Target { Plays, StringBreak }
        public Target target;
        public HOFMiniGameInfo(Target target, object[] args = null) : base(args) { this.target = target; }
    }

    public class HOFCollisionInfo : HOFInfo
    {
        public enum Target { Scaffold, Bomb, Glass, Puddle, Banana }
        public Target target;
        public HOFCollisionInfo(Target target, object[] args = null) : base(args) { this.target = target; }
    }

    public class HOFDeathInfo : HOFInfo
    {
        public enum Target { Electro, Fire, Gap }
        public Target target;
        public HOFDeathInfo(Target target, object[] args = null) : base(args) { this.target = target; }
    }

    public class HOFDistanceInfo : HOFInfo
    {
        public enum Target { Scaffold }
        public Target target;
        public HOFDistanceInfo(Target target, object[] args = null) : base(args) { this.target = target; }
    }
}
