/*
 * Keeps at most one loading indicator built from gui_loading. Create builds it only when none
 * exists and returns the shared instance. DestroyMe removes it and clears the reference so the
 * next Create builds a fresh one.
 */
using UnityEngine;
using UnityEngine.UI;

public class WndLoading : MonoBehaviour
{
    //- new code -----------------
    protected static WndLoading m_instance = null;

    public static WndLoading Create()
    {
        if (m_instance == null)
        {
            GameObject go = ResManager.CreateObject("gui_loading");
            m_instance = go.AddComponent<WndLoading>();
            Debug.Log("connecting...");
        }
        return m_instance;
    }

    public static void DestroyMe()
    {
        if (m_instance != null)
        {
            GameObject.Destroy(m_instance.gameObject);
            m_instance = null;
        }
    }
}
