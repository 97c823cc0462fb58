/*
 * Holds a single message window loaded from gui_messages, with widgets bound by exact child name.
 * Create builds a GameObject the first time, assigns uiroot, runs InitGUI and then OnEnter. Get
 * returns that same shared instance afterwards.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("Game/States/WndMessage")]
public class WndMessage : SceneState
{
    //- new code -----------------

    public Button Button_video;                   // Auto-generated UI widget by tool. 
    public Image Image_bak;                   // Auto-generated UI widget by tool. 
    public Text Text_desc;                   // Auto-generated UI widget by tool. 
    public Text Text_desc2;                   // Auto-generated UI widget by tool. 
    public Image Image_title;                   // Auto-generated UI widget by tool. 
    public Button Button_close;                   // Auto-generated UI widget by tool. 

    /// <summary>
    /// Set only by Create and never cleared here, so Get returns null until Create has run.
    /// </summary>
    protected static WndMessage m_instance = null;

    public void InitStates()
    {

    }

    /// <summary>
    /// Each child whose name exactly matches a field fills that field, inactive children included.
    /// Children with other names are ignored, and a missing child leaves its field null.
    /// </summary>
    public void InitGUI()
    {
        Transform[] tList = this.uiroot.GetComponentsInChildren<Transform>(true);
        foreach (Transform t in tList)
        {
            if (t.name.CompareTo("Button_video") == 0)
            {
                Button_video = t.GetComponent<Button>();
            }
            else
            if (t.name.CompareTo("Image_bak") == 0)
            {
                Image_bak = t.GetComponent<Image>();
            }
            else
            if (t.name.CompareTo("Text_desc") == 0)
            {
                Text_desc = t.GetComponent<Text>();
            }
            else
            if (t.name.CompareTo("Text_desc2") == 0)
            {
                Text_desc2 = t.GetComponent<Text>();
            }
            else
            if (t.name.CompareTo("Image_title") == 0)
            {
                Image_title = t.GetComponent<Image>();
            }
            else
            if (t.name.CompareTo("Button_close") == 0)
            {
                Button_close = t.GetComponent<Button>();
            }
        }
    }

    public static WndMessage Get
    {
        get
        {
            return m_instance;
        }
    }

    public override void OnEnter()
    {
    }

    public override void OnUpdate()
    {
    }

    public override void OnLeave()
    {
    }

    /// <summary>
    /// Only the first call runs this setup.
    /// </summary>
    public static WndMessage Create()
    {
        if (m_instance == null)
        {
            GameObject go = new GameObject("WndMessage");
            m_instance = go.AddComponent<WndMessage>();
            // uiroot is assigned before InitGUI because InitGUI searches its children.
            m_instance.uiroot = UILoader.CreateUI("gui_messages");
            m_instance.InitGUI();
            m_instance.OnEnter();
        }
        return m_instance;
    }

    public void ShowMe()
    {
        
    }

    public void CloseMe()
    {

    }
}
