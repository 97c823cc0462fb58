using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The chat-app window: the friends' news of the levels the player has reached, newest first.
/// Closing it ends the guide's weixin step and the level-up alerts. One shared instance is shown
/// and hidden.
/// </summary>
[AddComponentMenu("Game/States/WndWeixin")]
public class WndWeixin : SceneState
{
    public Button Button_close;
    public ScrollRect wnd_news;
    public GridLayoutGroup grid_news;
    public Button button_news;

    protected static WndWeixin m_instance = null;
    private Canvas m_canvas;
    private bool m_shown;
    private List<ControlWeixinNews> m_newslist = new List<ControlWeixinNews>();

    public void InitGUI()
    {
        Transform[] tList = this.uiroot.GetComponentsInChildren<Transform>(true);
        foreach (Transform t in tList)
        {
            if (t.name.CompareTo("Button_close") == 0)
            {
                Button_close = t.GetComponent<Button>();
            }
            else
            if (t.name.CompareTo("wnd_news") == 0)
            {
                wnd_news = t.GetComponent<ScrollRect>();
            }
            else
            if (t.name.CompareTo("grid_news") == 0)
            {
                grid_news = t.GetComponent<GridLayoutGroup>();
            }
            else
            if (t.name.CompareTo("button_news") == 0)
            {
                button_news = t.GetComponent<Button>();
            }
        }
    }

    public static WndWeixin Get
    {
        get
        {
            return m_instance;
        }
    }

    public override void OnEnter()
    {
        m_canvas = uiroot.GetComponent<Canvas>();

        // The row is only a template; ShowMe lists copies of it.
        button_news.gameObject.SetActive(false);

        AutoScrollRect.SetButtonAction(Button_close, CloseMe);
    }

    public override void OnUpdate()
    {
    }

    public override void OnLeave()
    {
    }

    public static WndWeixin Create()
    {
        if (m_instance == null)
        {
            GameObject go = new GameObject("WndWeixin");
            m_instance = go.AddComponent<WndWeixin>();
            m_instance.uiroot = UILoader.CreateUI("gui_weixin");
            m_instance.InitGUI();
            m_instance.OnEnter();
        }
        return m_instance;
    }

    /// <summary>
    /// Lists the news, then marks everything up to the player's level as read and saves it.
    /// </summary>
    public void ShowMe()
    {
        m_canvas.enabled = true;
        m_shown = true;
        SceneMain.Get.pause = true;

        UpdateNews();

        if (RuntimeData.userWeixin.has_new_message())
        {
            SoundPlayer2D.Get.PlayOnce(ResManager.Load<AudioClip>("se_weixin_talk"), 0f);
        }
        RuntimeData.userWeixin.read_level = RuntimeData.userData.level;
        RuntimeData.SaveWeixinData();
        SceneHandbill.Get.UpdateWeixin();
    }

    /// <summary>
    /// CacheAssets closes the window once right after creating it; only a close after ShowMe ends
    /// the guide step or a level-up alert.
    /// </summary>
    public void CloseMe()
    {
        m_canvas.enabled = false;
        SceneMain.Get.pause = false;

        if (!m_shown)
        {
            return;
        }
        m_shown = false;

        UserGuide guide = RuntimeData.userData.userGuide;
        GameGuide gg = GameGuide.share;
        if (guide.index == 0 && guide.step == 3)
        {
            // The tip box asked the player to read weixin; GameGuide goes on to the story text.
            guide.step = 4;
        }
        else if (gg.runlevelup2)
        {
            guide.levelup2 = true;
            gg.runlevelup2 = false;
            OnEndLevelUp();
        }
        else if (gg.runlevelup3)
        {
            guide.levelup3 = true;
            gg.runlevelup3 = false;
            OnEndLevelUp();
            ShowGuideBox("恭喜你升到3级！\n有了人气，终于有人愿意找你打工了。打工会消耗人气，但能赚到软妹币。",
                         "“打工”已开启", 0);
        }
        else if (gg.runlevelup4)
        {
            guide.levelup4 = true;
            gg.runlevelup4 = false;
            OnEndLevelUp();
            ShowGuideBox("恭喜你升到4级！\n光会发传单可不够，花点软妹币去培训吧。技能等级上去了，就能解锁更好的工作和绝招。",
                         "“培训”已开启", 1);
        }
        else if (gg.runlevelup5)
        {
            guide.levelup5 = true;
            gg.runlevelup5 = false;
            OnEndLevelUp();
            ShowGuideBox("恭喜你升到5级！\n手上有了点闲钱，可以去炒炒股票了。低买高卖，小心被套牢哦。",
                         "“股票”已开启", 2);
        }
        else if (gg.runlevelup6)
        {
            guide.levelup6 = true;
            gg.runlevelup6 = false;
            OnEndLevelUp();
            ShowGuideBox("恭喜你升到6级！\n是时候当老板了！开一家公司，坐着就有软妹币进账。",
                         "“公司”已开启", 3);
        }
        else if (gg.lock_winxin)
        {
            // A plain level-up alert, without a guide step.
            OnEndLevelUp();
        }

        SceneMain.Get.UpdateUI();
        RuntimeData.SaveData();
    }

    /// <summary>
    /// Newest level first; within a level, in the order of the friends and their news.
    /// </summary>
    private void UpdateNews()
    {
        foreach (ControlWeixinNews cw in m_newslist)
        {
            Destroy(cw.gameObject);
        }
        m_newslist.Clear();

        for (int level = RuntimeData.userData.level; level >= 1; level--)
        {
            foreach (GameDB.WeiFriend friend in RuntimeData.weixininfo.weifriend)
            {
                if (!RuntimeData.userWeixin.friends.Contains(friend.id))
                {
                    continue;
                }
                foreach (GameDB.WeiNews news in friend.news)
                {
                    if (news.level != level)
                    {
                        continue;
                    }
                    GameObject go = GameObject.Instantiate(button_news.gameObject) as GameObject;
                    go.transform.SetParent(grid_news.transform);
                    go.transform.localScale = button_news.transform.localScale;
                    go.SetActive(true);
                    ControlWeixinNews cw = ControlWeixinNews.Attach(go);
                    cw.Set(news, friend);
                    m_newslist.Add(cw);
                }
            }
        }

        AutoScrollRect.SetFitHeight(grid_news.gameObject, m_newslist.Count, wnd_news);
        AutoScrollRect.ResetVerticalPosition(grid_news);
    }

    private void OnEndLevelUp()
    {
        GameGuide.share.lock_winxin = false;
        SceneHandbill.Get.Guide_HideWeixinMask();
        SceneMain.Get.pause = false;
    }

    private void ShowGuideBox(string body, string foot, int icon)
    {
        SoundPlayer2D.Get.PlayOnce(ResManager.Load<AudioClip>("se_window_popup"), 0f);
        MessageBoxGuide.Create("温馨提示", body, foot, icon, null, true);
    }
}
