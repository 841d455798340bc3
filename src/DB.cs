using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The game database: levels and customization items by category, read from the Resources file
/// GameDatabase the first time it is asked for.
/// </summary>
[XmlRoot("GameDatabase")]
public class DB
{
    public enum Category
    {
        Levels = 4
    }

    public enum CategoryIndex
    {
        Customizable = 3
    }

    const string ResourceName = "GameDatabase";

    static DB loaded;

    public static DB instance
    {
        get
        {
            if (loaded == null) loaded = Load();
            return loaded;
        }
    }

    [XmlElement("Category")]
    public List<DBCategory> categories = new List<DBCategory>();

    static DB Load()
    {
        TextAsset data = Resources.Load(ResourceName) as TextAsset;
        if (data == null)
        {
            Debug.LogError("Game database " + ResourceName + " not found");
            return new DB();
        }
        using (var reader = new StringReader(data.text))
        {
            return (DB)new XmlSerializer(typeof(DB)).Deserialize(reader);
        }
    }

    public DBCategory GetCategory(uint id)
    {
        return categories.Find(x => x.id == id);
    }

    /// <summary>The item of that code in any category, or null.</summary>
    public DBItem GetItem(int code)
    {
        foreach (DBCategory category in categories)
        {
            DBItem item = category.items.Find(x => x.code == code);
            if (item != null) return item;
        }
        return null;
    }
}
