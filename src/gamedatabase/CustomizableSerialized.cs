using System.Xml.Serialization;

namespace gamedatabase
{
    /// <summary>
    /// One sprite of a customization item: the Customizable slot it goes on, the sprite name and
    /// the page ("Shop" + spritePage in the shop).
    /// </summary>
    public class CustomizableSerialized
    {
        [XmlAttribute]
        public int customizableType;
        [XmlAttribute]
        public string spriteName;
        [XmlAttribute]
        public int spritePage;
    }
}
