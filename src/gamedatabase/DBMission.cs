using System.Xml.Serialization;

namespace gamedatabase
{
    /// <summary>A mission of a level: the key of the events it counts (MissionInfo.GetKey) and how many it needs.</summary>
    public class DBMission
    {
        [XmlAttribute]
        public string target;
        [XmlAttribute]
        public int goal = 1;
    }
}
