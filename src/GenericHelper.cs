using UnityEngine;
using System;
using System.Collections.Generic;

[AddComponentMenu("Game/Misc/GenericHelper")]
public class GenericHelper : MonoBehaviour
{
    public static GameObject FindChildByName(GameObject go, string childname, bool include_deactiv=true)
    {
        if (go == null)
            return null;

        Transform[] childlist = go.GetComponentsInChildren<Transform>(include_deactiv);
        foreach (Transform tr in childlist)
        {
            if (tr.name.CompareTo(childname)==0)
                return tr.gameObject;
        }

        return null;
    }

    public static T FindChildControlByName<T>(GameObject go, string childname, bool include_deactiv=true)
    {
        if (go == null)
            return default(T);

        Transform[] childlist = go.GetComponentsInChildren<Transform>(include_deactiv);
        foreach (Transform tr in childlist)
        {
            if (tr.name.CompareTo(childname) == 0)
            {
                T button = tr.GetComponent<T>();
                if (button != null)
                    return button;
            }
                
        }

        return default(T);
    }

	// for UI GameObject, 
    public static GameObject AddChild(Transform p, GameObject prefab, bool first=false)
    {
        GameObject go = (GameObject)GameObject.Instantiate(prefab);
		Transform tr = go.transform;

		Vector3 o_lpos = tr.position;
		Vector3 o_lang = tr.eulerAngles;
		Vector3 o_lsc = tr.localScale;
		
		tr.SetParent(p);//set新的parent
		
		tr.localPosition = o_lpos;
		tr.eulerAngles = o_lang;
		tr.localScale = o_lsc;

		if(first)
			tr.SetAsFirstSibling();//最先渲染

        return go;
    }


    public static void PlayParticles(ParticleSystem[] particles, bool play)
    {
		if (particles == null)
			return;

		foreach (ParticleSystem ps in particles)
		{
			if(ps == null)
				continue;

			if (play)
				ps.Play(true);
			else
				ps.Stop(true);
		}
    }

    public static LayerMask GetLayerMask(string ln)
    {
        return (LayerMask)(int)Mathf.Pow(2f, (float)LayerMask.NameToLayer(ln));
    }

    public static string GetFormatTime(long secs,bool use_hour=true)
    {
        if (secs <= 0)
            return string.Format("{0:D2}:{1:D2}:{2:D2}",0, 0, 0);

        long hour = (long)(secs / 3600.0f);
        int min = (int)(secs % 3600f / 60f);
        int sec = (int)(secs % 60f);

        if (use_hour)
            return string.Format("{0:D2}:{1:D2}:{2:D2}", hour, min, sec);
        else
            return string.Format("{0:D2}:{1:D2}", min, sec);
    }
    public static long Ticks2Secs(long ticks)
    {
        return (long)(ticks / 10e+6);       
    }

    public static long Secs2Ticks(long secs)
    {
        return secs * 10000000;
    }
    public static int[] GetKeyValue(Dictionary<int, int> dic)
    {
        int[] keyvalue= new int[2];

        try{
            foreach (int key in dic.Keys)
            { 
                keyvalue[0] = key;
                keyvalue[1] = dic[key];
                break;
            }
        }
        catch(Exception e)
        {
            Debug.LogError(e.Message);
        }
        return keyvalue;
    }
    public static int GetValueFromSuffix(string name, char suffix_sep)
    {
        int pos_nsep = name.LastIndexOf(suffix_sep);
        string snum = name.Substring(pos_nsep + 1, name.Length - pos_nsep - 1);

        return int.Parse(snum);
    }

    public static double GetMulValue(float basevalue, float mulvalue, int level)
    {
        double tmpmul = Math.Pow(mulvalue, level - 1);
        return (float)(basevalue * tmpmul);
    }


    public static int IsIphone(){
#if UNITY_IPHONE
		return 1;
#else
		return 0;
#endif
	}
}//end class
