/*
 * Caches prefabs and audio clips loaded from Resources by name in two static dictionaries shared
 * by all callers, so each name is loaded at most once per run.
 */
using UnityEngine;
using System.Collections.Generic;

////
///角色资源管理-做一个节约的
////
public class ActorRes : MonoBehaviour
{
    /// <summary>
    /// A failed load is cached as null, and the name is not loaded again.
    /// </summary>
    private static Dictionary<string, GameObject> restlist;
    /// <summary>
    /// Works the same way as restlist but for clips. A missing clip is also stored as null, so the
    /// error is logged only on the first request.
    /// </summary>
    private static Dictionary<string, AudioClip> soundlist;

    public static GameObject LoadActor(string actorname)
    {
        if (restlist == null)
        {
            restlist = new Dictionary<string, GameObject>();
        }
        GameObject prefab = null;
        if (!restlist.TryGetValue(actorname, out prefab))
        {
            // Resources.Load returns null when nothing matches the path, and that null is returned
            // to the caller.
            prefab = Resources.Load<GameObject>(actorname);
            if (prefab == null)
            {
                Debug.LogError("can not find prefab "+ actorname);
            }
            restlist.Add(actorname, prefab);
        }
        return prefab;
    }

    public static AudioClip LoadClip(string clipname)
    {
        if (soundlist == null)
        {
            soundlist = new Dictionary<string, AudioClip>();
        }
        AudioClip clip = null;
        if (!soundlist.TryGetValue(clipname, out clip))
        {
            clip = Resources.Load<AudioClip>(clipname);
            if (clip == null)
            {
                Debug.LogError("can not find prefab " + clipname);
            }
            soundlist.Add(clipname, clip);
        }
        return clip;
    }
}
