using System.Xml.Serialization;
using gamedatabase;

/// <summary>
/// An entry of the game database: a level, an airport or a customization item.
/// </summary>
public class DBItem
{
    [XmlAttribute]
    public int code;
    [XmlAttribute]
    public string name;
    [XmlAttribute]
    public int subcategory;
    /// <summary>How a level plays; null for airports and items.</summary>
    public DBLevelType levelType;
    public DBItemType itemType = new DBItemType();

    public DBItemType GetItemType()
    {
        return itemType;
    }
}
