/*
 * Single popup that offers a reward for posting to WeChat Moments. The share property builds the
 * window on first use. Init loads the gui_video UI and wires its buttons, and Show picks the texts
 * and the reward kind from a code. Pressing share saves and mutes the music setting, then sends an
 * image through the ShareSDK component on the ADManager object. The result handler calls
 * OnShareCallback, which grants the reward held in m_reward and restores the music setting; for
 * money, popularity and handbill rewards it also closes the window, which clears the singleton.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[AddComponentMenu("Game/AD/ADVideoWindow")]
public class ADVideoWindow : MonoBehaviour {
    protected ADStatus m_reward;
    protected GameObject m_uiroot;
    protected Canvas m_canvas;
    public Text Text_desc2;
    public Button Button_share;
    public Image Image_bak;
	public Text Text_desc;
	public Image Image_title;
	public Button Button_close;
    public Image image_no_renqi;
    public Image image_no_money;
    protected bool m_musicstate;

    protected int m_code = 0;
    /// <summary>
    /// Created lazily. OnClose sets it back to null, so the next access to share builds a fresh
    /// window and a fresh UI.
    /// </summary>
    protected static ADVideoWindow m_share = null;
    public static ADVideoWindow share
    {
        get
        {
            if (m_share == null)
            {
                GameObject obj = new GameObject("ADVideoWindow");
                m_share = obj.AddComponent<ADVideoWindow>();
                m_share.Init();
            }
            return m_share;
        }
    }

    protected void Init()
    {
        // Runs once per instance, from the share getter. The UI root is kept so OnClose can
        // destroy it along with this object.
        m_uiroot = UILoader.CreateUI("gui_video");
        m_canvas = m_uiroot.GetComponent<Canvas>();

        // Passing true includes inactive children, so named widgets are found even when hidden.
        // Names must match exactly, and if a name appears more than once the last match wins.
        Transform[] items = m_uiroot.GetComponentsInChildren<Transform>(true);
        foreach(Transform item in items)
        {
            if (item.name.CompareTo("Text_desc2") == 0)
			{
                Text_desc2 = item.GetComponent<Text>();
            }
			else if(item.name.CompareTo("Button_share")==0)
			{
				Button_share = item.GetComponent<Button>();
			}
            else if(item.name.CompareTo("Image_bak")==0)
            {
				Image_bak = item.GetComponent<Image>();
            }
			else if(item.name.CompareTo("Text_desc")==0)
			{
				Text_desc = item.GetComponent<Text>();
			}
			else if(item.name.CompareTo("Image_title")==0)
			{
				Image_title = item.GetComponent<Image>();
			}
			else if(item.name.CompareTo("Button_close")==0)
			{
				Button_close = item.GetComponent<Button>();
			}
            else if (item.name.CompareTo("image_no_money") == 0)
            {
                image_no_money = item.GetComponent<Image>();
                // These objects are activated here, but their Image components are disabled at the
                // start of every Show, so only the one matching the code becomes visible.
                image_no_money.gameObject.SetActive(true);
            }
            else if (item.name.CompareTo("image_no_renqi") == 0)
            {
                image_no_renqi = item.GetComponent<Image>();
                image_no_renqi.gameObject.SetActive(true);
            }
		}

		// Share starts the share flow and close tears the window down.
		AutoScrollRect.SetButtonAction(Button_share,OnShare);
		AutoScrollRect.SetButtonAction(Button_close,OnClose);
    }

    /// <summary>
    /// Writes to the widgets found in Init. The reward is stored as given, except for code 3, which
    /// replaces it with a randomly chosen kind.
    /// </summary>
    public void Show(ADStatus reward,int code=0)
    {
        m_reward = reward;
        m_code = code;

        // All three images are hidden first, so a reused window doesn't keep the previous code's
        // picture. A code outside 0 to 3 leaves them hidden and the texts unchanged.
        Image_title.enabled = false;
        image_no_money.enabled = false;
        image_no_renqi.enabled = false;
        // Code 0 is the handbill refill prompt, 1 offers money and 2 offers popularity, each
        // amount taken from RuntimeData for the current level. Code 3 shows one of five random ad
        // texts.
        if (code == 0)
        {
            Image_title.enabled = true;
            Text_desc.text = "来自10088的提醒：\n对不起，您的已用完。\n您也可以选择发送一份小传单到您的微信朋友圈，我们会送您一个传单红包。";
            Text_desc2.text = string.Format("发送之后，立刻补满传单!");
        }else if (code == 1)
        {
            int money = RuntimeData.GetMoneyFromLevel();
            image_no_money.enabled = true;
            Text_desc.text= "来自10088的提醒：\n对不起，您的软妹币不足，请稍后再试。\n您也可以选择发送一份小传单到您的微信朋友圈，我们会送您一个软妹币红包。";
            Text_desc2.text = string.Format("发送之后，您可以获得\n{0}软妹币", money);
        }else if (code == 2)
        {
            int popular = RuntimeData.GetPopularFromLevel();
            image_no_renqi.enabled = true;
            Text_desc.text = "来自10088的提醒：\n对不起，您的人气不足，请稍后再试。\n您也可以选择发送一份小传单到您的微信朋友圈，我们会送您一个人气红包。";
            Text_desc2.text = string.Format("发送之后，您可以获得\n{0}人气", popular);
        }
        else if (code == 3)
        {
            Image_title.enabled = true;
            // Random.value lies in 0 to 1 inclusive, so value lies in 0 to 5 and reaches 5 only
            // when Random.value is exactly 1; that case is folded into 4, leaving five picks. For
            // example, 0.37 gives 1.85, which truncates to 1, a popularity ad.
            float value = Random.value*5.0f;
            if ((int)value == 5)
            {
                value = 4.0f;
            }
            if((int)value == 0)
            {
                // Even picks (0, 2, 4) set the money reward and odd picks (1, 3) set the
                // popularity reward, replacing whatever reward Show was given.
                m_reward = ADStatus.MAIN_REWARD;
                int money = RuntimeData.GetMoneyFromLevel();
                Text_desc.text = "魔都蔷薇诊所\n老中医坐诊\n专治脑残\n发一份小传单就能获得软妹币红包一个";
                Text_desc2.text = string.Format("看完之后，您可以获得\n{0}软妹币", money);
            }else if((int)value == 1)
            {
                m_reward = ADStatus.EXTRA_REWARD1;
                int popular = RuntimeData.GetPopularFromLevel();
                Text_desc.text = "魔都微商联盟 50万微商的选择\n30%加盟微商已经买了法拉利跑车\n50%加盟微商已经日入过万\n还在等什么？发一份小传单就能获得人气红包一个";
                Text_desc2.text = string.Format("看完之后，您可以获得\n{0}人气", popular);
            }
            else if ((int)value == 2)
            {
                m_reward = ADStatus.MAIN_REWARD;
                int money = RuntimeData.GetMoneyFromLevel();
                Text_desc.text = "38网页游戏平台 诚邀推广大神\n广告无下限 薪资无上限\n上市公司 福利可靠 更有美女相伴\n发一份小传单就能获得软妹币红包一个";
                Text_desc2.text = string.Format("看完之后，您可以获得\n{0}软妹币", money);
            }
            else if ((int)value == 3)
            {
                m_reward = ADStatus.EXTRA_REWARD1;
                int popular = RuntimeData.GetPopularFromLevel();
                Text_desc.text = "MNH48 新时代偶像组合等你来加入\n我们力图打造一个能够吸引全世界宅男腐女的团体\n即刻上传照片到萎信公众号 改变你的人生\n发一份小传单就能获得人气红包一个";
                Text_desc2.text = string.Format("看完之后，您可以获得\n{0}人气", popular);
            }
            else if ((int)value == 4)
            {
                m_reward = ADStatus.MAIN_REWARD;
                int money = RuntimeData.GetMoneyFromLevel();
                Text_desc.text = "饱了吗 等你来加入\n吃不饱？我们来补贴！已经为消费者补贴超过1亿软妹币！\n扫描二维码 下载APP 注册即得100现金红包\n发一份小传单就能获得软妹币红包一个";
                Text_desc2.text = string.Format("看完之后，您可以获得\n{0}软妹币", money);
            }
        }
    }

    protected void OnShare()
    {
        // The music setting is saved and switched off while the share runs. OnShareCallback puts
        // the saved value back on success and on failure.
        m_musicstate = RuntimeData.userData.usersettings.use_music;
        RuntimeData.userData.usersettings.use_music = false;

        // The ShareSDK component is looked up on the object named ADManager at each press rather
        // than cached.
        cn.sharesdk.unity3d.ShareSDK ssdk = GameObject.Find("ADManager").GetComponent<cn.sharesdk.unity3d.ShareSDK>();
        if (ssdk != null)
        {
            // The handler is set before ShareContent so that this share's result reaches
            // OnShareResultHandler. The content goes out as an image post to WeChat Moments.
            ssdk.shareHandler = OnShareResultHandler;
            cn.sharesdk.unity3d.ShareContent content = new cn.sharesdk.unity3d.ShareContent();
            content.SetText("this is a test string.");
            content.SetImageUrl("http://p1.bpimg.com/578541/5f8a909c877aae54.png");
            content.SetTitle("test title");
            content.SetShareType(cn.sharesdk.unity3d.ContentType.Image);
            ssdk.ShareContent(cn.sharesdk.unity3d.PlatformType.WeChatMoments, content);
        }
        else
        {
            Debug.LogError("Can't get ShareSDK!!!");
        }
    }
    //ShareSDK分享回调
    void OnShareResultHandler(int reqID, cn.sharesdk.unity3d.ResponseState state,
        cn.sharesdk.unity3d.PlatformType type, System.Collections.Hashtable result)
    {
        // Only Success grants the reward. Fail logs the stack and message from the result table,
        // and Cancel also counts as failure; any other state does nothing.
        if (state == cn.sharesdk.unity3d.ResponseState.Success)
        {
            Debug.Log("shared successful");
            OnShareCallback(true);
        }else if (state == cn.sharesdk.unity3d.ResponseState.Fail)
        {
            Debug.Log("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
            OnShareCallback(false);
        }
        else if (state == cn.sharesdk.unity3d.ResponseState.Cancel)
        {
            Debug.Log("cancel !");
            OnShareCallback(false);
        }
    }
    //分享事件回调
    protected void OnShareCallback(bool result)
    {
        // On success the stored reward is applied and m_reward is reset to NO_REWARD, so a
        // repeated success callback grants nothing more.
        if (result)
        {
            // Money and popularity rewards call the userAd recovery hook, add the level amount,
            // show a message and close the window through share, which is this instance while it
            // is open.
            if(m_reward == ADStatus.MAIN_REWARD)
            {
                int money = RuntimeData.GetMoneyFromLevel();
                RuntimeData.userData.userAd.OnRecoverMoney();
                RuntimeData.UpdateMoney(money);
                MessageBox.Create("获得奖励", string.Format("获得{0}软妹币！",money), null, true);
                share.OnClose();
            }else if(m_reward == ADStatus.EXTRA_REWARD1)
            {
                int popular = RuntimeData.GetPopularFromLevel();
                RuntimeData.userData.userAd.OnRecoverPopular();
                RuntimeData.UpdatePopular(popular);
                MessageBox.Create("获得奖励", string.Format("获得{0}人气！",popular), null, true);
                share.OnClose();
            }else if(m_reward == ADStatus.EXTRA_REWARD2)
            {
                // The handbill reward refills handbills through RuntimeData, then refreshes the
                // handbill scene's count and hides its restore button.
                RuntimeData.OnHandbillRecover();
                MessageBox.Create("获得奖励", "补满传单！", null, true);
                share.OnClose();
                SceneHandbill.Get.UpdateHandbillCount();
                SceneHandbill.Get.but_restore.gameObject.SetActive(false);
            }else if (m_reward == ADStatus.EXTRA_REWARD3)
            {
                // The stock reward counts views through OnLookStock. Once the returned count
                // reaches 3, a super stock is generated and announced by the name found in
                // gameinfo for its id; otherwise the data is only saved. This branch leaves the
                // window open.
                int look_count = RuntimeData.userData.userAd.OnLookStock();
                if(look_count >= 3)
                {
                    UserStock stock = RuntimeData.GenerateSuperStock();
                    GameDB.Stock gs = RuntimeData.gameinfo.stock.Find(x => x.id == stock.id);
                    // stock_burst_time is divided by 3600 to show hours, so 7200 shows as 2.
                    string msg = string.Format("{0}\n将在未来 {1} 小时内持续上涨!\n请务必多多关注!", gs.name, RuntimeData.gameinfo.usermain[0].stock_burst_time/3600);
                    MessageBox.Create("获得内幕消息", msg, null, true);
                }else
                {
                    RuntimeData.SaveData();
                }
            }else if (m_reward == ADStatus.NO_REWARD)
            {

            }

            // These steps run for every successful share, including the stock and no-reward cases:
            // the saved music setting comes back, the looping sound resumes and the main scene's
            // UI is refreshed.
            RuntimeData.userData.usersettings.use_music = m_musicstate;
            SoundPlayer2D.Get.Loop();
            SceneMain.Get.UpdateUI();
            m_reward = ADStatus.NO_REWARD;
        }
        else
        {
            // A failed or cancelled share only restores the music setting. The reward stays stored
            // and the window stays open, so sharing can be tried again.
            RuntimeData.userData.usersettings.use_music = m_musicstate;
        }
    }

    int GetSharePopular()
    {
        // Returns the reward of the first weishare entry, in list order, whose unlock_point
        // share_point has reached, or 0 if there is none. With unlock points 50, 20, 0 and
        // share_point 30, the first entry is skipped and the second's reward is returned.
        int ret = 0;
        for (int i = 1; i <= RuntimeData.gameinfo.weishare.Count; ++i)
        {
            var info = RuntimeData.gameinfo.weishare[i - 1];
            if (RuntimeData.userData.share_point >= info.unlock_point)
            {
                ret = info.reward;
                break;
            }
        }
        return ret;
    }

    protected void OnVideo()
    {
        // The loading window stays up until OnADFinish removes it. Code 3 also passes the handbill
        // tag to ShowVideo.
        WndLoading.Create();
        if(m_code == 3)
        {
            AdManager.share.ShowVideo(OnADFinish, m_reward, "handbill");
        }
        else
        {
            AdManager.share.ShowVideo(OnADFinish, m_reward);
        }
    }

    /// <summary>
    /// Only removes the loading window; the returned status is not used here.
    /// </summary>
    protected void OnADFinish(ADStatus status)
    {
        WndLoading.DestroyMe();
    }

    public void OnClose()
    {
        // Destroys the loaded UI and this object, and clears the singleton so share builds a new
        // window next time.
        Destroy(m_uiroot);
        Destroy(gameObject);
        m_share = null;
    }
}
