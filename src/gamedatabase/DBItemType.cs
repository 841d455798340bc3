using System.Collections.Generic;
using System.Xml.Serialization;

namespace gamedatabase
{
    /// <summary>
    /// The type data of a database item. Levels: the required level codes (comma separated) and
    /// the country (ISO 3166 number). Customization items: price, sprites, gender (a PlayerGender)
    /// and colour (a SpriteColor).
    /// </summary>
    public class DBItemType
    {
        [XmlAttribute]
        public string levelRequirement = string.Empty;
        [XmlAttribute]
        public int country;
        [XmlAttribute]
        public int price;
        [XmlAttribute]
        public int customizableSpriteCount;
        [XmlAttribute]
        public int gender;
        [XmlAttribute]
        public bool colorizeSprite;
        [XmlAttribute]
        public int spritecolor;
        [XmlElement("customizable")]
        public List<CustomizableSerialized> customizables = new List<CustomizableSerialized>();
    }
}
