/*
 * Loads a prefab by Resources path and can instantiate it. Both methods return null instead of
 * throwing when the load fails or finds nothing; LoadUI catches exceptions and logs their message.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("Game/GameManager/UILoader")]
public class UILoader :MonoBehaviour {
    public static GameObject LoadUI(string uiname)
    {
        GameObject ret = null;
        try
        {
            ret = Resources.Load<GameObject>(uiname);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);            
        }

        return ret;
    }

    public static GameObject CreateUI(string uiname)
    {
        GameObject ret = null;

        GameObject prefab = LoadUI(uiname);

        if (prefab != null)
        {
            ret = GameObject.Instantiate(prefab) as GameObject;
        }

        return ret;
    }
}
