using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pooled loader of the game's prefabs by numeric id. The prefab of an id is loaded from
/// Resources at "Assets/&lt;id&gt;".
/// </summary>
public class AssetLoaderSDL
{
    static AssetLoaderSDL instance;

    readonly Dictionary<int, List<GameObject>> pool = new Dictionary<int, List<GameObject>>();

    readonly Dictionary<GameObject, int> idOf = new Dictionary<GameObject, int>();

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

    /// <summary>Returns an active instance of the prefab, reusing one handed back before.</summary>
    public GameObject GetAsset(int id)
    {
        List<GameObject> instances;
        if (!pool.TryGetValue(id, out instances))
        {
            instances = new List<GameObject>();
            pool.Add(id, instances);
        }
        instances.RemoveAll(go => !go);
        foreach (GameObject go in instances)
        {
            if (!go.activeSelf)
            {
                go.SetActive(true);
                return go;
            }
        }
        GameObject prefab = Resources.Load<GameObject>("Assets/" + id);
        if (prefab == null)
        {
            Debug.LogError("AssetLoaderSDL: no asset " + id);
            return null;
        }
        GameObject clone = (GameObject)Object.Instantiate(prefab);
        clone.SetActive(true);
        instances.Add(clone);
        idOf[clone] = id;
        return clone;
    }

    /// <summary>
    /// Hands an instance back (it is deactivated, which runs its OnDisable); with detach it also
    /// leaves the parent it was put under. An object that is not from the pool is destroyed.
    /// </summary>
    public void RemoveAsset(GameObject go, bool detach = false)
    {
        if (!go)
        {
            return;
        }
        if (!idOf.ContainsKey(go))
        {
            Object.Destroy(go);
            return;
        }
        go.SetActive(false);
        if (detach)
        {
            go.transform.parent = null;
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
        idOf.Clear();
    }
}
