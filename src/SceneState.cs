/*
 * Abstract scene-state base holding a UI root that callers can reparent, destroy, or show and hide
 * through its Canvas; UpdateUI is an empty hook.
 */
using UnityEngine;
using System;

//you can inherit from this one and make more complicated state.
[AddComponentMenu("Game/State/SceneState")]
public abstract class SceneState : BaseState
{
    protected GameObject m_uiroot;
    protected Animator m_uiani;//animator

    protected Canvas canvas;

    public GameObject uiroot
    {
        set { m_uiroot = value; }
		get { return m_uiroot;}
    }

	//激活和关闭UI之类以改进性能
    public void SetUIActiv(bool isactive)
    {
		// Hiding disables only the Canvas, so the root object is kept active and its Canvas is
		// fetched once and cached.
		if(!m_uiroot.activeSelf)
			m_uiroot.SetActive(true);
        if (canvas == null)
        {
            canvas = m_uiroot.GetComponent<Canvas>();
        }
        canvas.enabled = isactive;
    }

    public void SetUIParent(GameObject p)
    {
        if (m_uiroot != null)
			m_uiroot.transform.parent = p.transform;
    }
    public void DestroyUI()
    {
        if(m_uiroot != null)
            UnityEngine.Object.Destroy(m_uiroot);
    }
    public virtual void UpdateUI()
    {

    }
}
