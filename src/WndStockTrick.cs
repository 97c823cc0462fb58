/*
 * Builds the stock tip window as a single instance. Create loads "gui_stocktrick" once, InitGUI
 * binds the child widgets by name, and OnEnter wires the close and share buttons. Pressing share
 * posts image content to WeChat Moments through ShareSDK. A successful share generates a rising
 * stock and opens a message box naming it and the number of hours it keeps rising. ShowMe and
 * CloseMe only toggle the canvas and leave the main scene's pause flag and saved data untouched.
 */
using System.Collections;
using UnityEngine.UI;
using UnityEngine;
using System;
using cn.sharesdk.unity3d;


[AddComponentMenu("Game/States/WndStockTrick")]
public class WndStockTrick : SceneState
{
    static protected WndStockTrick m_instance = null;

    public void InitStates()
    {
    }

    public void InitGUI()
    {

        Transform[] allTransform = uiroot.GetComponentsInChildren<Transform>(true);
        foreach (Transform child in allTransform)
        {
            if (child.name.CompareTo ("Button_share") == 0)
            {
                Button_share = child.GetComponent<Button>();
            }else
            if (child.name.CompareTo ("Text_desc") == 0)
            {
                Text_desc = child.GetComponent<Text>();
            }else
            if (child.name.CompareTo ("Image_bak") == 0)
            {
                Image_bak = child.GetComponent<Image>();
            }else
            if (child.name.CompareTo ("Text_desc2") == 0)
            {
                Text_desc2 = child.GetComponent<Text>();
            }else
            if (child.name.CompareTo ("Image_title") == 0)
            {
                Image_title = child.GetComponent<Image>();
            }else
            if (child.name.CompareTo ("Button_close") == 0)
            {
                Button_close = child.GetComponent<Button>();
            }

        }
    }

    public static WndStockTrick Get
    {
        get{ return m_instance; }
    }

    public override void OnEnter()
    {   
        m_canvas = uiroot.GetComponent<Canvas> ();
        // The Animator is taken from Image_bak, so InitGUI must have bound that image before
        // OnEnter runs. ShowMe rebinds the Animator on each showing.
        m_animator = Image_bak.GetComponent<Animator> ();

        AutoScrollRect.SetButtonAction (Button_close, CloseMe);
        AutoScrollRect.SetButtonAction (Button_share, OnShare);
    }

    public override void OnUpdate ()
    {
    }

    public override void OnLeave ()
    {
    }

    void OnShare()
    {
        // The share flow matches the share window: the component comes from the "ADManager"
        // object, and the handler is set before sending so this window receives the result.
        ShareSDK ssdk = GameObject.Find("ADManager").GetComponent<ShareSDK>();
        if (ssdk != null) {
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
    /// Success leads to the stock reward. Fail logs the result's "stack" and "msg" entries, Cancel
    /// only logs, and other states do nothing.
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
            // The id of the generated stock is matched against the stock table to get the name
            // shown in the message.
            UserStock us = RuntimeData.GenerateSuperStock ();
            GameDB.Stock stock = RuntimeData.gameinfo.stock.Find (x => x.id == us.id);
            // stock_burst_time from the first usermain row is divided by 3600 with integer
            // division to give whole hours, so 7200 gives 2 and 5400 gives 1.
            string msg = string.Format ("{0}\n将在未来 {1} 小时内持续上涨!\n请务必多多关注!", stock.name, RuntimeData.gameinfo.usermain [0].stock_burst_time/3600);
            MessageBox.Create ("获得内幕消息", msg, null, true);
        }
    }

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
    /// <summary>
    /// Later calls return the existing instance. InitGUI must come before OnEnter, which reads
    /// Image_bak and the buttons.
    /// </summary>
    public static WndStockTrick Create()
    {
        if (m_instance == null)
        {
            GameObject go = new GameObject ("WndStockTrick");
            m_instance = go.AddComponent<WndStockTrick>();

            m_instance.uiroot = UILoader.CreateUI ("gui_stocktrick");
            m_instance.InitGUI ();
            m_instance.OnEnter ();
        }
        return m_instance;
    }

    public void CloseMe()
    {
        m_canvas.enabled = false;
    }

    public void ShowMe()
    {
        m_canvas.enabled = true;
        m_animator.Rebind();
    }

    void OnVideo()
    {
        WndLoading.Create ();
        AdManager.share.ShowVideo (OnFinishCallback, ADStatus.EXTRA_REWARD3, string.Empty);
    }

    void OnFinishCallback(ADStatus status)
    {
        WndLoading.DestroyMe ();
    }

    public Button Button_share;
    public Text Text_desc;
    public Image Image_bak;
    public Text Text_desc2;
    public Image Image_title;
    Canvas m_canvas;
    Animator m_animator;
    public Button Button_close;
}
