using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// A category of the game database. Its subcategories are named by index (for levels: the
/// continents, index 0 unused).
/// </summary>
public class DBCategory
{
    [XmlAttribute]
    public uint id;
    [XmlAttribute]
    public string name;
    [XmlElement("SubCategory")]
    public List<string> subCategory = new List<string>();
    [XmlElement("Item")]
    public List<DBItem> items = new List<DBItem>();

    public List<DBItem> getItemsFromSubCategory(int sub)
    {
        return items.FindAll(x => x.subcategory == sub);
    }
}
