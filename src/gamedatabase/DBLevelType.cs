using System.Collections.Generic;
using System.Xml.Serialization;

namespace gamedatabase
{
    /// <summary>
    /// How a level plays: endless (scored by distance) or timed (duration in seconds), its scroll
    /// speed, the asset ids of the pieces a run meets, in order, its three missions and the rewards
    /// of its first completion.
    /// </summary>
    public class DBLevelType
    {
        [XmlAttribute]
        public bool endlessLevel;
        [XmlAttribute]
        public float scrollSpeed = 8f;
        [XmlAttribute]
        public float duration;
        [XmlAttribute]
        public int[] pieces;
        [XmlElement("mission")]
        public DBMission[] missions = new DBMission[0];
        [XmlElement("reward")]
        public List<DBReward> rewards = new List<DBReward>();
    }
}
