using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pooled loader of the game's prefabs by numeric id.
/// </summary>
public class AssetLoaderSDL
{
    static AssetLoaderSDL instance;

    readonly Dictionary<int, List<GameObject>> pool = new Dictionary<int, List<GameObject>>();

    public static AssetLoaderSDL Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AssetLoaderSDL();
            }
            return instance;
        }
    }

    /// <summary>Drops every pooled instance, before a scene load.</summary>
    public void Unload()
    {
        foreach (List<GameObject> instances in pool.Values)
        {
            foreach (GameObject go in instances)
            {
                if (go)
                {
                    Object.Destroy(go);
                }
            }
        }
        pool.Clear();
    }
}
