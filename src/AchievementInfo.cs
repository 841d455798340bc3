/// <summary>
/// Achievement events sent to AchievementController.
/// </summary>
public class AchievementInfo
{
    /// <summary>
    /// One event: what happened and its numbers (a count, a distance, a level index, ...); the
    /// arguments may be none or null.
    /// </summary>
    public class AchievementSendInfo
    {
        public enum Target
        {
            Beard,
            Cloth,
            Hair,
            Mask,
            Piercing,
            CountryPlayed,
            Star,
            Frame,
            GuitarSlide,
            PianoKey,
            HeadBump,
            LevelPlayed
        }

        public Target target;
        public float[] arguments;

        public AchievementSendInfo(Target target, params float[] arguments)
        {
            this.target = target;
            this.arguments = arguments ?? new float[0];
        }
    }
}
