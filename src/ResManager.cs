using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loads assets from Resources and keeps each one, so a name is read from disk once. The cache
/// is per type, since a sprite and a prefab may share a name. Missing assets are not cached.
/// </summary>
public class ResManager
{
    private static Dictionary<string, Object> m_cache = new Dictionary<string, Object>();

    public static T Load<T>(string resname) where T : Object
    {
        string key = typeof(T).Name + "/" + resname;
        Object cached = null;
        if (m_cache.TryGetValue(key, out cached) && cached != null)
        {
            return cached as T;
        }

        T res = Resources.Load<T>(resname);
        if (res == null)
        {
            Debug.LogError("can not find resource " + resname);
        }
        else
        {
            m_cache[key] = res;
        }
        return res;
    }

    public static Sprite LoadSprite(string resname)
    {
        return Load<Sprite>(resname);
    }

    /// <summary>
    /// The prefab itself, not an instance of it.
    /// </summary>
    public static GameObject LoadObject(string resname)
    {
        return Load<GameObject>(resname);
    }

    /// <summary>
    /// A new instance of the prefab, or null when there is no such prefab.
    /// </summary>
    public static GameObject CreateObject(string resname)
    {
        GameObject prefab = LoadObject(resname);
        if (prefab == null)
        {
            return null;
        }
        return GameObject.Instantiate(prefab) as GameObject;
    }
}
