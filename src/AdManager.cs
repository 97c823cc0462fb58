/*
 * Singleton MonoBehaviour that runs rewarded-video and interstitial ads and grants the in-game
 * reward. A request starts in ShowVideo, ShowGDTAD or ShowIntersitial, which store the caller's
 * callback and reward type in shared fields. String handlers such as OnCheckVideo and OnADFinish
 * then walk m_videos or report an outcome, and every outcome ends in OnVideoResult. OnVideoResult
 * shows a message, grants money, popularity, handbills or a stock tip, invokes the stored callback
 * and restores the saved music setting. Update removes the loading window if a video request waits
 * more than 30 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;

[AddComponentMenu("Game/AD/AdManager")]
public class AdManager: MonoBehaviour {
    public const string sharesdk_id = "SHARESDK_APP_KEY";
    public const string sharesdk_secret = "SHARESDK_APP_SECRET";
    /// <summary>
    /// Set only in Start, so share returns null to anything that reads it before this component's
    /// Start has run.
    /// </summary>
    protected static AdManager m_instance;
    
	private static string adUnitId = "ADMOB_INTERSTITIAL_UNIT_ID";

    /// <summary>
    /// Provider chosen by the last CheckVideoAvailable or ShowGDTAD call; OnCheckVideo acts on it,
    /// and OnVideoResult checks its id to halve the main reward.
    /// </summary>
    protected ADVideo m_current_video;
    /// <summary>
    /// Order matters: the ShowVideo chain tries entries from index 1 upward and never reaches entry
    /// 0, while ShowGDTAD picks its entry by id.
    /// </summary>
    public List<ADVideo> m_videos = new List<ADVideo>();
    /// <summary>
    /// Kept between a Show call and the later handlers OnADFinish and HandleOnAdClosed, which get
    /// no reward type of their own.
    /// </summary>
    protected ADStatus m_reward = ADStatus.MAIN_REWARD;

    /// <summary>
    /// OnVideoResult invokes this without a null check, so a Show method must set it before any
    /// result arrives.
    /// </summary>
    private Action<ADStatus> m_showAdCallback;
    /// <summary>
    /// Next m_videos index CheckVideoAvailable will try; ShowVideo resets it and each try advances
    /// it by one.
    /// </summary>
    private int m_ad_index = 1; // 从1开始的

    private bool m_musicstate = true;
    /// <summary>
    /// ShowVideo arms this at 30 seconds and OnVideoResult sets it to -1; any value at or below 0
    /// means the countdown is off.
    /// </summary>
    private float m_showvedio_timeout = -1; // 防止卡死

    private float m_banner_check_tick = 0;
    private bool m_banner_checking = true; //默认开启微博广告
    /// <summary>
    /// OnApplicationPause offers the share window only while this is null; OnShare invokes it and
    /// then clears it.
    /// </summary>
    private Action<bool> m_share_callback;

    public const string weixin_id = "WEIXIN_APP_ID";
    public const string weixinsecret_id = "WEIXIN_APP_SECRET";

	/// <summary>
	/// HandleOnAdClosed loads each new ad into this same object.
	/// </summary>
	private InterstitialAd interstitial;
    
    public static AdManager share
    {
        get
        {
            return AdManager.m_instance;
        }
    }   

    /// <summary>
    /// DontDestroyOnLoad keeps the manager across scene loads, and the first interstitial starts
    /// loading here so ShowIntersitial can find one ready.
    /// </summary>
    private void Start()
    {
        this.name = "ADManager";
        AdManager.m_instance = this;
        GameObject.DontDestroyOnLoad(this.gameObject);

        RequestInterstitial();
    }

    private void Update()
    {
        // When the countdown expires, only the loading window is removed. No result is reported,
        // so the stored callback is not invoked.
        if (m_current_video != null && m_showvedio_timeout > 0)
        {
            m_showvedio_timeout -= Time.deltaTime;
            if (m_showvedio_timeout <= 0)
            {
                WndLoading.DestroyMe();
            }
        }

        // The banner timer advances only after every guide step is finished, and it resets to 0
        // every 10 seconds.
        if (RuntimeData.userData.userGuide.IsAllFinish())
        {
            m_banner_check_tick += Time.deltaTime;
            if (m_banner_check_tick > 10f)
            {
                m_banner_check_tick = 0;
                if (!m_banner_checking && CheckInternet())
                {
                }
            }
        }
    }

    /// <summary>
    /// pause is false when the app returns to the foreground. The share window is offered only if
    /// no share is pending, the guide is finished and the level is above 6. An existing window is
    /// shown again instead of creating a second one.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if(!pause)
        {
            if (m_share_callback == null && RuntimeData.userData.userGuide.IsAllFinish() && RuntimeData.userData.level > 6)
            {
                if (WndShare.Get != null)
                {
                    WndShare.Get.ShowMe();
                }
                else
                {
                    WndShare.Create();
                }
            }
        }
    }

    protected void InitVideos()
    {
    }


	public void ShowBanner()
	{
    }

    private void OnBanner(string msg)
    {
        if (msg.CompareTo(ADCode.ok) == 0)
        {
            m_banner_checking = true;
        }
        else
        {
            m_banner_checking = false;
        }
    }    

    public void Share(Action<bool> callback)
    {
        if (!CheckInternet())
        {
            callback(false);
            return;
        }

        callback(false);
    }

    /// <summary>
    /// Any message other than ADCode.ok counts as failure. Clearing the callback afterwards lets
    /// OnApplicationPause offer the share window again.
    /// </summary>
    public void OnShare(string msg)
    {
        if (msg.CompareTo(ADCode.ok) == 0)
        {
            m_share_callback(true);
        }
        else
        {
            m_share_callback(false);
        }

        m_share_callback = null;
    }

    /// <summary>
    /// Plays the entry whose id equals ADType.GDTAD directly and skips the fallback chain.
    /// List.Find yields null if no entry has that id, so m_videos must contain one. Unlike
    /// ShowVideo, this leaves use_music unchanged and does not arm the timeout.
    /// </summary>
    public void ShowGDTAD(Action<ADStatus> adcallback, ADStatus status = ADStatus.MAIN_REWARD)
    {
        m_musicstate = RuntimeData.userData.usersettings.use_music;
        SoundPlayer2D.Get.Stop();

        m_showAdCallback = adcallback;
        m_reward = status;

        m_current_video = m_videos.Find(x => x.id == (int)ADType.GDTAD);
        m_current_video.Available();
    }

    /// <summary>
    /// Mutes music in the saved settings, arms the 30-second timeout and restarts the chain at
    /// index 1. When offline it reports NO_INTERNET at once, and OnVideoResult still invokes the
    /// callback and restores the music.
    /// </summary>
    public void ShowVideo(Action<ADStatus> adcallback, ADStatus rewardtype, string extra_info = "")
    {
        m_musicstate = RuntimeData.userData.usersettings.use_music;
        RuntimeData.userData.usersettings.use_music = false;
        SoundPlayer2D.Get.Stop();

        m_showvedio_timeout = 30;
        m_ad_index = 1;
        m_showAdCallback = adcallback;        
        m_reward = rewardtype;
        if (!CheckInternet())
        {
            OnVideoResult(ADStatus.NO_INTERNET, rewardtype, extra_info); return;
        }
        else
        {
            Debug.Log("network is ok");
        }

        CheckVideoAvailable();
    }


	//判断网络是否可用
    public Boolean CheckInternet()
    {
        NetworkReachability state = Application.internetReachability;//获取网络状态
        if (state == NetworkReachability.NotReachable)//检查网络是否连接
        {
            return false;
        }
        else if (state == NetworkReachability.ReachableViaCarrierDataNetwork)//检查是否通过移动数据（3G/4G）连接互联网
        {
            return true;
        }
        else if (state == NetworkReachability.ReachableViaLocalAreaNetwork)//检查本地局域网状态
        {
            return true;
        }


        return false;
    }

    /// <summary>
    /// Tries the next provider; its reply arrives in OnCheckVideo, which comes back here on
    /// novideo. With three entries the calls try indexes 1 and 2, and the third call finds 3 not
    /// below 3 and reports NO_AD.
    /// </summary>
    protected void CheckVideoAvailable()
    {
        if(m_ad_index < m_videos.Count)
        {
            m_current_video = m_videos[m_ad_index];
            m_ad_index++;
            m_current_video.Available();

            Debug.Log("CheckVideoAvailable");
        }
        else
        {
            this.OnVideoResult(ADStatus.NO_AD, m_reward, string.Empty);
        }
    }
    
    /// <summary>
    /// ADCode.have plays the current provider and novideo moves to the next one. Any other message
    /// is ignored, which leaves only the Update timeout to remove the loading window.
    /// </summary>
    private void OnCheckVideo(string msg)
    {
        if (msg.CompareTo(ADCode.have) == 0)
        {
            //广告可用
            m_current_video.Process();
        }
        else if(msg.CompareTo(ADCode.novideo) == 0)
        {
            //这个广告不可用
            CheckVideoAvailable();
        }
    }

    private void OnPlayVideo(string msg)
    {

        WndLoading.DestroyMe();
    }

    /// <summary>
    /// ok and any unrecognised message both become MAIN_REWARD as the status; only ADCode.fail
    /// becomes FAILED. The kind of reward comes from m_reward.
    /// </summary>
    private void OnADFinish(string msg)
    {
        ADStatus ret = ADStatus.MAIN_REWARD;

		if (msg.CompareTo (ADCode.ok) == 0) {
			ret = ADStatus.MAIN_REWARD;
		} else if (msg.CompareTo (ADCode.fail) == 0) {
			ret = ADStatus.FAILED;
		}

        OnVideoResult(ret, m_reward);
    }

    /// <summary>
    /// NO_INTERNET, NO_AD and FAILED only show a message. Any other status, including NO_REWARD
    /// from HandleOnAdClosed, falls through to the reward branch picked by rewardtype. Every path
    /// then refreshes SceneMain, invokes the callback, restores music and disarms the timeout.
    /// </summary>
    public void OnVideoResult(ADStatus status, ADStatus rewardtype, string extra_info = "")
    {
		if (status == ADStatus.NO_INTERNET) {
            MessageBox.Create("没有网络", "只有联网才能观看广告,\n获得奖励喔！", null, true);
		} else if (status == ADStatus.NO_AD) {
            MessageBox.Create("没有广告", "不好意思，最近没有什么广告,\n请稍后再来！", null, true);
		} else if(status==ADStatus.FAILED) {
            MessageBox.Create("反馈", "不好意思，您没有成功观看广告,\n请重新再试！", null, true);
        }
        else if (rewardtype == ADStatus.MAIN_REWARD)
        {
            int ret = RuntimeData.GetMoneyFromLevel();
            // The halved amount is truncated: 101 becomes (int)50.5f, which is 50.
            if (m_current_video != null && m_current_video.id == (int) ADType.GDTAD)//App推广减半(3)
            {
                ret = (int)(ret/2f);
            }
            RuntimeData.userData.userAd.OnRecoverMoney();
            RuntimeData.UpdateMoney(ret);
            MessageBox.Create("获得奖励", string.Format("获得{0}软妹币！", ret), null, true);

            ADVideoWindow.share.OnClose();
        }
        else if(rewardtype == ADStatus.EXTRA_REWARD1)              
        {
            int ret = RuntimeData.GetPopularFromLevel();

            RuntimeData.userData.userAd.OnRecoverPopular();
            RuntimeData.UpdatePopular(ret);
            MessageBox.Create("获得奖励", string.Format("获得{0}人气！", ret), null, true);
            ADVideoWindow.share.OnClose();
        }
        else if (rewardtype == ADStatus.EXTRA_REWARD2)
        {
            // 传单满
            RuntimeData.OnHandbillRecover();
            MessageBox.Create("获得奖励", "补满传单！", null, true);
            ADVideoWindow.share.OnClose();

            SceneHandbill.Get.UpdateHandbillCount();

            SceneHandbill.Get.but_restore.gameObject.SetActive(false);
        }
        else if (rewardtype == ADStatus.EXTRA_REWARD3)
        {
            // A stock tip is generated only when OnLookStock returns 1 or more; otherwise data is
            // just saved. Unlike the other reward branches, this one does not close ADVideoWindow.
            int ret = RuntimeData.userData.userAd.OnLookStock();
            if(ret>=1)
            {
                UserStock us = RuntimeData.GenerateSuperStock();
				GameDB.Stock stock = RuntimeData.gameinfo.stock.Find(x => x.id == us.id);
				// The hour count is stock_burst_time / 3600 from the first usermain entry. With
				// the long field of GameDB.UserMain this truncates, so 5400 shows as 1.
				string msg = string.Format("{0}\n将在未来 {1} 小时内持续上涨!\n请务必多多关注!", stock.name, RuntimeData.gameinfo.usermain[0].stock_burst_time / 3600);
                MessageBox.Create("获得内幕消息", msg, null, true);
            }
            else
            {
                RuntimeData.SaveData();
            }
        }

        SceneMain.Get.UpdateUI();

        m_showAdCallback(status);

        RuntimeData.userData.usersettings.use_music = m_musicstate;
        SoundPlayer2D.Get.Loop();

        m_showvedio_timeout = -1;

    }

	/// <summary>
	/// Builds a fresh InterstitialAd, attaches HandleOnAdClosed and loads it with an empty request.
	/// It is called only from Start; later reloads go through HandleOnAdClosed.
	/// </summary>
	public void RequestInterstitial()
	{
		interstitial = new InterstitialAd(adUnitId);
		// Called when the ad is closed.
		interstitial.OnAdClosed += HandleOnAdClosed;

		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();
		// Load the interstitial with the request.
		interstitial.LoadAd(request);
	}
	/// <summary>
	/// If no ad has finished loading, nothing is shown and the stored callback is never invoked.
	/// </summary>
	public void  ShowIntersitial(Action<ADStatus> adcallback, ADStatus status = ADStatus.MAIN_REWARD)
	{
		m_showAdCallback = adcallback;
		m_reward = status;

		if(interstitial!=null&&interstitial.IsLoaded())
		{
            WndLoading.Create ();
			interstitial.Show();
		}
	}	
		
	/// <summary>
	/// Removes the loading window that ShowIntersitial created, reports NO_REWARD with the stored
	/// reward type, then loads the next ad into the same object.
	/// </summary>
	public void HandleOnAdClosed(object sender, EventArgs args)
	{
		print("OnAdClosed event received.");
		WndLoading.DestroyMe ();

		OnVideoResult (ADStatus.NO_REWARD, this.m_reward);

		AdRequest request = new AdRequest.Builder ().Build ();
		interstitial.LoadAd(request);
	}
}
