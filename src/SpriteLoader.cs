using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named sprite pages, loaded on first use and kept until flushed.
/// </summary>
public static class SpriteLoader
{
    static readonly Dictionary<string, Object> pages = new Dictionary<string, Object>();

    /// <summary>Releases every loaded page, before a scene load.</summary>
    public static void Flush()
    {
        pages.Clear();
    }
}
