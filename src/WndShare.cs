/*
 * Builds and runs the share window. Create loads the "gui_share" UI once, binds its child widgets
 * by name in InitGUI, wires the close and share buttons in OnEnter, and fills the tier labels and
 * hint texts in UpdateMyUI. ShowMe pauses the main scene and refreshes the tiers, and CloseMe
 * unpauses and saves. Pressing share sends image content to WeChat Moments through ShareSDK, and
 * only a Success result adds the current tier's reward to popularity and refreshes the main
 * scene's UI. The one instance is held in the static m_instance and exposed through Get.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System;
using cn.sharesdk.unity3d;


[AddComponentMenu("Game/States/WndShare")]
public class WndShare : SceneState
{
    /// <summary>
    /// Set once by Create and never cleared, so every later Create call returns this same window.
    /// </summary>
    static protected WndShare m_instance = null;

    public void InitStates()
    {
    }

    public void InitGUI()
    {

        // Passing true includes inactive children, so widgets that start hidden are still found
        // and bound.
        Transform[] allTransform = uiroot.GetComponentsInChildren<Transform>(true);
        foreach (Transform child in allTransform)
        {
            // Each child whose name starts with "Texts" is appended to Texts_list, which
            // UpdateMyUI later indexes in step with the weishare table.
            if (child.name.StartsWith ("Texts"))
            {
                Texts_lv3 = child.GetComponent<Text>(); 
                Texts_list.Add (Texts_lv3);
            }else
            if (child.name.CompareTo ("panel_main") == 0)
            {
                panel_main = child.gameObject;
            }else
            if (child.name.StartsWith ("Texts"))
            {
                Texts_lv2 = child.GetComponent<Text>(); 
                Texts_list.Add (Texts_lv2);
            }else
            if (child.name.StartsWith ("Texts"))
            {
                Texts_lv1 = child.GetComponent<Text>(); 
                Texts_list.Add (Texts_lv1);
            }else
            if (child.name.StartsWith ("Texts"))
            {
                Texts_lv4 = child.GetComponent<Text>(); 
                Texts_list.Add (Texts_lv4);
            }else
            if (child.name.CompareTo ("Image_hint") == 0)
            {
                Image_hint = child.GetComponent<Image>();
            }else
            if (child.name.StartsWith ("Texts"))
            {
                Texts_lv5 = child.GetComponent<Text>(); 
                Texts_list.Add (Texts_lv5);
            }else
            if (child.name.CompareTo ("Button_share") == 0)
            {
                Button_share = child.GetComponent<Button>();
            }else
            if (child.name.CompareTo ("Text_dtitle") == 0)
            {
                Text_dtitle = child.GetComponent<Text>();
            }else
            if (child.name.CompareTo ("Text_desc") == 0)
            {
                Text_desc = child.GetComponent<Text>();
            }else
            if (child.name.CompareTo ("Image_graph") == 0)
            {
                Image_graph = child.GetComponent<Image>();
            }else
            if (child.name.CompareTo ("Text_hint") == 0)
            {
                Text_hint = child.GetComponent<Text>();
            }else
            if (child.name.StartsWith ("Texts"))
            {
                Texts_lv7 = child.GetComponent<Text>(); 
                Texts_list.Add (Texts_lv7);
            }else
            if (child.name.CompareTo ("Button_close") == 0)
            {
                Button_close = child.GetComponent<Button>();
            }else
            if (child.name.CompareTo ("ima_panel") == 0)
            {
                ima_panel = child.GetComponent<Image>();
            }else
            if (child.name.StartsWith ("Texts"))
            {
                Texts_lv6 = child.GetComponent<Text>(); 
                Texts_list.Add (Texts_lv6);
            }else
            if (child.name.CompareTo ("Image_title") == 0)
            {
                Image_title = child.GetComponent<Image>();
            }

        }
        // Sorting by name replaces traversal order with name order, so the label names must sort
        // in the same order as the weishare entries for Texts_list[i] to match weishare[i].
        Texts_list.Sort ((Text x, Text y) => {
            return x.name.CompareTo (y.name);
        });
    }

    public static WndShare Get
    {
        get{ return m_instance; }
    }

    public override void OnEnter()
    {   
        // These are cached for ShowMe and CloseMe, and InitGUI must already have bound panel_main
        // for this lookup to work.
        m_canvas = uiroot.GetComponent<Canvas> ();
        m_animator = panel_main.GetComponent<Animator> ();

        // Create calls OnEnter only while building the instance, so these bindings are made once
        // per window.
        AutoScrollRect.SetButtonAction (Button_close, CloseMe);
        AutoScrollRect.SetButtonAction (Button_share, OnShare);
    }

    public override void OnUpdate ()
    {
    }

    public override void OnLeave ()
    {
    }

    /// <summary>
    /// Order matters. uiroot must exist before InitGUI binds children, InitGUI must run before
    /// OnEnter reads panel_main and the buttons, and UpdateMyUI needs Texts_list already filled and
    /// sorted.
    /// </summary>
    public static WndShare Create()
    {
        if (m_instance == null)
        {
            GameObject go = new GameObject ("ShareManager");
            m_instance = go.AddComponent<WndShare>();

            m_instance.uiroot = UILoader.CreateUI ("gui_share");
            m_instance.InitGUI ();
            m_instance.OnEnter ();
            m_instance.UpdateMyUI ();
        }
        return m_instance;
    }

    public void ShowMe()
    {
        // Toggling the canvas hides and shows the same instance without rebuilding it, and Rebind
        // resets the panel's Animator before each showing.
        m_canvas.enabled = true;
        m_animator.Rebind();
        // The main scene stays paused while the window is open, and CloseMe clears the flag.
        SceneMain.Get.pause  = true;
        m_instance.UpdateMyUI ();
    }

    public void CloseMe()
    {
        m_canvas.enabled = false;
        SceneMain.Get.pause = false;
        // Saving on close writes runtime data after any reward granted while the window was open.
        RuntimeData.SaveData ();
    }

    /// <summary>
    /// Returns the reward of the first weishare entry in table order whose unlock_point is at or
    /// below share_point, or 0 if none qualifies or the table is empty. For example, unlock points
    /// 100, 50, 0 with share_point 60 skip the first entry and return the second entry's reward.
    /// </summary>
    int GetSharePopular()
    {
        int reward = 0;
        for(int i=1;i<=RuntimeData.gameinfo.weishare.Count;i++)
        {
            GameDB.WeiShare ws = RuntimeData.gameinfo.weishare [i-1];
            if(RuntimeData.userData.share_point >= ws.unlock_point)
            {
                reward = ws.reward;
                break;
            }
        }
        return reward;
    }
    void UpdateMyUI()
    {
        // The loop below picks the first unlocked tier by the same rule as GetSharePopular, so the
        // tier shown and the reward granted come from one entry.
        m_share = null;

        int share_point = RuntimeData.userData.share_point;
        // Index i-1 reads both tables, so Texts_list needs at least as many labels as weishare has
        // entries. The first unlocked entry is drawn white and every other entry grey.
        for (int i = 1; i <= RuntimeData.gameinfo.weishare.Count; i++) {
            GameDB.WeiShare ws = RuntimeData.gameinfo.weishare [i-1];
            if (share_point >= ws.unlock_point) {
                if (m_share == null) {
					m_share = ws;
					Texts_list [i - 1].enabled = true;
					Texts_list [i - 1].color = new Color (1, 1, 1, 1);
				} else {
					Texts_list [i - 1].color = new Color (0.5f, 0.5f, 0.5f, 1);
				}
			} else {
				Texts_list [i - 1].color = new Color (0.5f, 0.5f, 0.5f, 1);
			}
			Texts_list [i - 1].enabled = true;
        }

        // The elapsed value since start_play is divided by 86400 (24*60*60) with integer division
        // to count whole days, so 200000 gives 2.
        long days = GenericHelper.Ticks2Secs(DateTime.Now.Ticks) - RuntimeData.userData.start_play;
        days /= (24*60*60);
		// The selected tier's desc is a format string whose {0} receives the day count. These
		// lines rely on the loop having found an unlocked tier, because m_share is read directly.
		Text_hint.text = string.Format (m_share.desc, days);
        // Shows the popularity a successful share would grant.
        Text_desc.text = string.Format("分享后得人气 {0}",GetSharePopular());
        Text_dtitle.text = m_share.title2;
    }

    void OnShare()
    {
        ShareSDK ssdk = GameObject.Find("ADManager").GetComponent<ShareSDK>();
        if (ssdk != null) {
            // The handler is set before sending, so the result of this request comes back to this
            // window.
            ssdk.shareHandler = OnShareResultHandler;

            ShareContent content = new ShareContent();
            content.SetText("this is a test string.");
            content.SetImageUrl("http://images.example/share.png");
            content.SetTitle("test title");
            content.SetShareType(ContentType.Image);
            ssdk.ShareContent(PlatformType.WeChatMoments, content);
        } else {
            Debug.LogError ("Can't get ShareSDK!!!");
        }
    }

    /// <summary>
    /// Only Success grants a reward. Fail logs the "stack" and "msg" entries of result, Cancel only
    /// logs, and any other state does nothing.
    /// </summary>
    void OnShareResultHandler (int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        if (state == ResponseState.Success) {
            Debug.Log ("shared successful");
            OnShareCallback(true);
        } else if (state == ResponseState.Fail) {
            Debug.Log ("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
            OnShareCallback(false);
        } else if (state == ResponseState.Cancel) {
            Debug.Log ("cancel !");
            OnShareCallback(false);
        }
    }

    void OnShareCallback(bool result)
    {
        if (result) {
            // The reward is recomputed at callback time from the current share_point, then the
            // main scene's UI is refreshed to show it.
            RuntimeData.UpdatePopular (GetSharePopular());
            SceneMain.Get.UpdateUI ();
        }
    }

    Canvas m_canvas;
    Animator m_animator;

    public List<Text> Texts_list = new List<Text>();
    public Text Texts_lv3;
    public GameObject panel_main;
    public Text Texts_lv2;
    public Text Texts_lv1;
    public Text Texts_lv4;
    public Image Image_hint;
    public Text Texts_lv5;
    public Button Button_share;
    public Text Text_dtitle;
    public Text Text_desc;
    public Image Image_graph;
    public Text Text_hint;
    public Text Texts_lv7;
    public Button Button_close;
    public Image ima_panel;
    public Text Texts_lv6;
    public Image Image_title;

    /// <summary>
    /// Holds the tier chosen by the last UpdateMyUI call, whose desc and title2 fill the hint and
    /// title texts.
    /// </summary>
    GameDB.WeiShare m_share;
}
