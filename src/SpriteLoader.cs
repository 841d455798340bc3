using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named sprite pages, loaded on first use and kept until flushed. A page is every sprite under
/// Resources "Sprites/&lt;page&gt;".
/// </summary>
public static class SpriteLoader
{
    static readonly Dictionary<string, Dictionary<string, Sprite>> pages = new Dictionary<string, Dictionary<string, Sprite>>();

    /// <summary>Returns the sprite, or null when the page has none of that name.</summary>
    public static Sprite GetSprite(string page, string spriteName, bool logMissing = true)
    {
        Sprite sprite;
        if (GetPage(page).TryGetValue(spriteName, out sprite))
        {
            return sprite;
        }
        if (logMissing)
        {
            Debug.LogWarning("SpriteLoader: no sprite " + spriteName + " on page " + page);
        }
        return null;
    }

    public static bool SpriteExists(string page, string spriteName)
    {
        return GetPage(page).ContainsKey(spriteName);
    }

    static Dictionary<string, Sprite> GetPage(string page)
    {
        Dictionary<string, Sprite> sprites;
        if (!pages.TryGetValue(page, out sprites))
        {
            sprites = new Dictionary<string, Sprite>();
            foreach (Sprite sprite in Resources.LoadAll<Sprite>("Sprites/" + page))
            {
                sprites[sprite.name] = sprite;
            }
            pages.Add(page, sprites);
        }
        return sprites;
    }

    /// <summary>Releases every loaded page, before a scene load.</summary>
    public static void Flush()
    {
        pages.Clear();
    }
}
