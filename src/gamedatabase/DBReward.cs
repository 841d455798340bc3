using System.Xml.Serialization;

namespace gamedatabase
{
    /// <summary>
    /// A reward of a level, given when it is completed for the first time, as
    /// LevelScoreRewards.RewardStruct holds it: its kind and amount (a count, a power-up code or
    /// comma-separated item codes).
    /// </summary>
    public class DBReward
    {
        [XmlAttribute]
        public MissionRewardTypes rewardType;
        [XmlAttribute]
        public string rewardAmount;
    }
}
