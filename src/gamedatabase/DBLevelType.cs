using System.Xml.Serialization;

namespace gamedatabase
{
    /// <summary>
    /// How a level plays: endless (scored by distance) or timed (duration in seconds), and its
    /// scroll speed.
    /// </summary>
    public class DBLevelType
    {
        [XmlAttribute]
        public bool endlessLevel;
        [XmlAttribute]
        public float scrollSpeed = 8f;
        [XmlAttribute]
        public float duration;
    }
}
