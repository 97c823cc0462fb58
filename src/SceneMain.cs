/*
 * Top-level game state that owns nine sub-state panels and switches among them like tabs. OnEnter
 * starts an async load of the "mainmenu" scene; OnUpdate pumps that loader until OnLevelLoaded
 * clears it, and only then runs music, the first-play share prompt and the current sub-state.
 * OnLevelLoaded builds the sub-states, their UI and the button wiring while m_res_loaded is false,
 * then opens the handbill tab. Tab handlers keep one highlight image lit through
 * m_lastActivButton, ignore tabs locked by player level as UpdateUI shows them, and may show an
 * interstitial ad.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using PokeSlot;
using elvenix;
using DG.Tweening;

[AddComponentMenu("Game/State/SceneMain")]
public class SceneMain : SceneState
{
	/// <summary>
	/// Sub-state components added to this GameObject by InitStates and switched by the ToStateScene
	/// methods through ChangeState.
	/// </summary>
	public SceneCompany m_scenecompany;
	public SceneDorm m_scenedorm;
	public SceneGallery m_scenegallery;
	public SceneHandbill m_scenehandbill;
	public SceneLocation m_scenelocation;
	public SceneShop m_sceneshop;
	public SceneStock m_scenestock;
	public SceneTraining m_scenetraining;
	public SceneWorks m_sceneworks;

	/// <summary>
	/// Image_* fields double as tab highlights and unlock flashes; the *_lock images cover tabs
	/// above the player's level.
	/// </summary>
	public Image Image_training;
	public Image Image_job_lock;
	public Button but_gallery;
	public Button but_stock;
	public Image Image_training_lock;
	public Image Image_company;
	public Image Image_dorm;
	public Image ima_ad;
	public Image Image_bill;
	public Text txt_money;
	public Image ima_date;
	public Image Image_stock;
	public Button but_job;
	public Image ima_polular;
	public Button but_training;
	public Text txt_day;
	public Image Image_company_lock;
	public Button but_shop;
	public Image Image_dorm_lock;
	public Image Image_job;
	public Image Image_stock_lock;
	public GameObject go_main;
	public Image ima_money;
	public Text txt_time;
	public Button but_bill;
	public Button but_dorm;
	public Text txt_month;
	public Text Text_news;
	public Image Image_bill_lock;
	public Text txt_polular;
	public Button but_setup;
	public Button but_company;

    /// <summary>
    /// Set in Awake and read through Get, for example by SceneLocation to return to the handbill.
    /// </summary>
    private static SceneMain m_instance;
    /// <summary>
    /// Set on each resource load by ControlNews.Attach on the ad image and the news text.
    /// </summary>
    private ControlNews m_controlnews;
    /// <summary>
    /// Non-null only while the main menu scene is loading; OnUpdate uses this to tell loading from
    /// running.
    /// </summary>
    protected AsyncSceneLoader m_sceneLoader;
    /// <summary>
    /// Time.time of the last clock refresh; starting at 0 makes the first check in OnUpdate pass
    /// once more than 10 seconds have passed since startup.
    /// </summary>
    protected float m_date_tick = 0f;
    /// <summary>
    /// False until OnLevelLoaded has built the UI, and reset by OnLeave so the next entry builds it
    /// again.
    /// </summary>
    protected bool m_res_loaded = false;
    public GameObject main_panel;
    public GameObject main_background;
    /// <summary>
    /// When true, OnUpdate still refreshes the clock but skips the current sub-state and
    /// RuntimeData updates.
    /// </summary>
    public bool pause;
    protected float timer;
    /// <summary>
    /// Static, so it survives leaving and re-entering this state; the share prompt check runs once
    /// per app run.
    /// </summary>
    private static bool is_first_play = true;

    public void InitStates()
    {
    	// Each sub-state is a component on this same GameObject; these must exist before
    	// CacheAssets assigns their uiroot fields.
    	m_scenecompany = AddObject<SceneCompany>(gameObject);
    	m_scenedorm = AddObject<SceneDorm>(gameObject);
    	m_scenegallery = AddObject<SceneGallery>(gameObject);
    	m_scenehandbill = AddObject<SceneHandbill>(gameObject);
    	m_scenelocation = AddObject<SceneLocation>(gameObject);
    	m_sceneshop = AddObject<SceneShop>(gameObject);
    	m_scenestock = AddObject<SceneStock>(gameObject);
    	m_scenetraining = AddObject<SceneTraining>(gameObject);
    	m_sceneworks = AddObject<SceneWorks>(gameObject);

    }
    // -----------------------------------------
    // 切换场景状态
    // -----------------------------------------
    public void ToStateSceneCompany()
    {
    	ChangeState(m_scenecompany);
    }
    public void ToStateSceneDorm()
    {
    	ChangeState(m_scenedorm);
    }
    public void ToStateSceneGallery()
    {
    	ChangeState(m_scenegallery);
    }
    public void ToStateSceneHandbill()
    {
    	ChangeState(m_scenehandbill);
    }
    public void ToStateSceneLocation()
    {
    	ChangeState(m_scenelocation);
    }
    public void ToStateSceneShop()
    {
    	ChangeState(m_sceneshop);
    }
    public void ToStateSceneStock()
    {
    	ChangeState(m_scenestock);
    }
    public void ToStateSceneTraining()
    {
    	ChangeState(m_scenetraining);
    }
    public void ToStateSceneWorks()
    {
    	ChangeState(m_sceneworks);
    }
    public void InitGUI(){
        // Matches exact child names under uiroot, including inactive ones; a name that is absent
        // leaves its field at its current value, and later code such as CreateUI dereferences
        // several of these fields.
        Transform[] widgets = this.uiroot.GetComponentsInChildren<Transform>(true);
        foreach (Transform w in widgets) 
        {
			if (w.name.CompareTo("Image_training") == 0) {
				this.Image_training = w.GetComponent<Image>();

			} else if (w.name.CompareTo("Image_job_lock") == 0) {
				this.Image_job_lock = w.GetComponent<Image>();

			} else if (w.name.CompareTo("but_gallery") == 0) {
				this.but_gallery = w.GetComponent<Button>();

			} else if (w.name.CompareTo("but_stock") == 0) {
				this.but_stock = w.GetComponent<Button>();

			} else if (w.name.CompareTo("Image_training_lock") == 0) {
				this.Image_training_lock = w.GetComponent<Image>();

			} else if (w.name.CompareTo("Image_company") == 0) {
				this.Image_company = w.GetComponent<Image>();

			} else if (w.name.CompareTo("Image_dorm") == 0) {
				this.Image_dorm = w.GetComponent<Image>();

			} else if (w.name.CompareTo("ima_ad") == 0) {
				this.ima_ad = w.GetComponent<Image>();

			} else if (w.name.CompareTo("Image_bill") == 0) {
				this.Image_bill = w.GetComponent<Image>();

			} else if (w.name.CompareTo("txt_money") == 0) {
				this.txt_money = w.GetComponent<Text>();

			} else if (w.name.CompareTo("ima_date") == 0) {
				this.ima_date = w.GetComponent<Image>();

			} else if (w.name.CompareTo("Image_stock") == 0) {
				this.Image_stock = w.GetComponent<Image>();

			} else if (w.name.CompareTo("but_job") == 0) {
				this.but_job = w.GetComponent<Button>();

			} else if (w.name.CompareTo("ima_polular") == 0) {
				this.ima_polular = w.GetComponent<Image>();

			} else if (w.name.CompareTo("but_training") == 0) {
				this.but_training = w.GetComponent<Button>();

			} else if (w.name.CompareTo("txt_day") == 0) {
				this.txt_day = w.GetComponent<Text>();

			} else if (w.name.CompareTo("Image_company_lock") == 0) {
				this.Image_company_lock = w.GetComponent<Image>();

			} else if (w.name.CompareTo("but_shop") == 0) {
				this.but_shop = w.GetComponent<Button>();

			} else if (w.name.CompareTo("Image_dorm_lock") == 0) {
				this.Image_dorm_lock = w.GetComponent<Image>();

			} else if (w.name.CompareTo("Image_job") == 0) {
				this.Image_job = w.GetComponent<Image>();

			} else if (w.name.CompareTo("Image_stock_lock") == 0) {
				this.Image_stock_lock = w.GetComponent<Image>();

			} else if (w.name.CompareTo("go_main") == 0) {
				this.go_main = w.gameObject;

			} else if (w.name.CompareTo("ima_money") == 0) {
				this.ima_money = w.GetComponent<Image>();

			} else if (w.name.CompareTo("txt_time") == 0) {
				this.txt_time = w.GetComponent<Text>();

			} else if (w.name.CompareTo("but_bill") == 0) {
				this.but_bill = w.GetComponent<Button>();

			} else if (w.name.CompareTo("but_dorm") == 0) {
				this.but_dorm = w.GetComponent<Button>();

			} else if (w.name.CompareTo("txt_month") == 0) {
				this.txt_month = w.GetComponent<Text>();

			} else if (w.name.CompareTo("Text_news") == 0) {
				this.Text_news = w.GetComponent<Text>();

			} else if (w.name.CompareTo("Image_bill_lock") == 0) {
				this.Image_bill_lock = w.GetComponent<Image>();

			} else if (w.name.CompareTo("txt_polular") == 0) {
				this.txt_polular = w.GetComponent<Text>();

			} else if (w.name.CompareTo("but_setup") == 0) {
				this.but_setup = w.GetComponent<Button>();

			} else if (w.name.CompareTo("but_company") == 0) {
				this.but_company = w.GetComponent<Button>();

			}
        }
    }
	public static SceneMain Get{
        get{ return m_instance;}
    }
    void Awake()
    {
        // Get returns null until this runs.
        m_instance = this;
    }
    public override void OnEnter(){

        // DateTime.Millisecond is 0 to 999, so the seed takes one of 1000 values.
        UnityEngine.Random.seed = DateTime.Now.Millisecond;
        m_sceneLoader = new AsyncSceneLoader();
        // OnLevelLoaded runs when the loader finishes; until then OnUpdate only pumps the loader
        // in its first branch.
        m_sceneLoader.LoadScene("mainmenu", new AsyncSceneLoader.VoidDelegate(OnLevelLoaded));
    }
    public override void OnUpdate() { 

        if (m_sceneLoader != null)
        {
            // While loading, the frame still falls through to the clock check, the pause check and
            // the current sub-state below.
            m_sceneLoader.OnUpdate();
        }
        else
        {
            if (!RuntimeData.share.m_disable_sound)
            {
                // Loop is called on every frame after loading, whenever sound is enabled.
                SoundPlayer2D.Get.Loop(ActorRes.LoadClip("bgm_main"));
            }

            // 首次进入场景
            if (is_first_play)
            {
                is_first_play = false;

                // Example: with the guide finished at level 7 the share window opens and pauses
                // the game; at level 6, or before the guide is finished, nothing happens and the
                // flag is still spent.
                if (RuntimeData.userData.userGuide.IsAllFinish() && RuntimeData.userData.level > 6)
                {
                    WndShare.Create();
                    Get.pause = true;
                }
            }

        }

        // 10秒更新日期时间 
        if (Time.time - m_date_tick > 10f)
        {
           // UpdateDate returns early while txt_month is null without moving m_date_tick, so this
           // check keeps firing each frame until the UI exists.
           UpdateDate();
        }

        if (pause == true)
        {
            return;
        }

        if (current != null)
        {
            // Forwards the frame to the sub-state picked by the last ChangeState call.
            current.OnUpdate();
        }

        // Runs after the sub-state update and is skipped together with it while paused.
        RuntimeData.OnUpdate();

    }
    public override void OnLeave() { 

        // The open panel is left while its widgets still exist; the UI is built again on the
        // next entry.
        ChangeState(null);
        if (m_uiroot != null) { Destroy(m_uiroot); }
        // Forces OnLevelLoaded to run InitStates, CacheAssets and CreateUI again on the next
        // entry.
        m_res_loaded = false;

    }

    // --------------------------------------------------
    // 加载资源
    // --------------------------------------------------
    protected void CacheAssets()
    {
        // audio
        ActorRes.LoadClip("bgm");
        // Loaded for caching only; the return values are dropped.
        ResManager.LoadObject("gui_window");

        // UI
        m_uiroot = UILoader.CreateUI("gui_main");
        main_background = UILoader.CreateUI("gui_background");

        GameObject panel_main = null;
        // One prefab is loaded and handed to AddChild under panel_main of the dorm, works, stock
        // and company UIs; location, handbill and training get none.
        GameObject ima_panel = ResManager.Load <GameObject>("ima_panel");

        // SceneHandbill
        m_scenehandbill.uiroot = UILoader.CreateUI("gui_handbill");
        // Handbill is the only sub-state UI left visible, matching OnLevelLoaded opening the
        // handbill tab right after.
        m_scenehandbill.SetUIActiv(true);
        
        // SceneDorm
        m_scenedorm.uiroot = UILoader.CreateUI("gui_dorm");
        // The FindChildByName result is used without a null check, so each of these UIs needs a
        // panel_main child.
        panel_main = GenericHelper.FindChildByName(m_scenedorm.uiroot, "panel_main",true);
        GenericHelper.AddChild(panel_main.transform, ima_panel, true);
        // Each Init runs after its uiroot is assigned and its panel is added, and before its UI is
        // hidden.
        m_scenedorm.Init();
        m_scenedorm.SetUIActiv(false);

        // SceneLocation
        m_scenelocation.uiroot = UILoader.CreateUI("gui_location");
        m_scenelocation.SetUIActiv(false);

        // SceneWorks
        m_sceneworks.uiroot = UILoader.CreateUI("gui_job");
        panel_main = GenericHelper.FindChildByName(m_sceneworks.uiroot, "panel_main",true);
        GenericHelper.AddChild(panel_main.transform, ima_panel, true);
        m_sceneworks.Init();
        m_sceneworks.SetUIActiv(false);

        // SceneTraining
        m_scenetraining.uiroot = UILoader.CreateUI("gui_training");  
        
        // 加载技能窗口
        m_scenetraining.wndTrick = WndTrick.Create();
        m_scenetraining.Init();
        m_scenetraining.SetUIActiv(false);

        // SceneStock
        m_scenestock.uiroot = UILoader.CreateUI("gui_stock");
        panel_main = GenericHelper.FindChildByName(m_scenestock.uiroot, "panel_main",true);
        GenericHelper.AddChild(panel_main.transform, ima_panel, true);
        m_scenestock.SetUIActiv(false);

        // SceneCompany
        m_scenecompany.uiroot = UILoader.CreateUI("gui_company");
        panel_main = GenericHelper.FindChildByName(m_scenecompany.uiroot, "panel_main",true);
        GenericHelper.AddChild(panel_main.transform,ima_panel, true);
        m_scenecompany.Init();
        m_scenecompany.SetUIActiv(false);

		// These windows are created and closed at once; OnGallery and OnSetup later open them
		// through Get instead of creating them.
		WndGallery wndGallery = WndGallery.Create();
        wndGallery.CloseMe();
        WndStockTrick wndStockTrick = WndStockTrick.Create();
        wndStockTrick.CloseMe();
		WndWeixin wndweixin = WndWeixin.Create();
		wndweixin.CloseMe();
        WndSetup wndSetup = WndSetup.Create();
        wndSetup.CloseMe();
    }



    public void CreateUI()
    {
    	// InitGUI must run first so the buttons below are found before listeners are added to
    	// them.
    	InitGUI();
        this.but_bill.onClick.AddListener(OnSceneBill);
        this.but_dorm.onClick.AddListener(OnSceneDorm);
        this.but_training.onClick.AddListener(OnSceneTraining);
        this.but_job.onClick.AddListener(OnSceneJob);
        this.but_stock.onClick.AddListener(OnSceneStock);
        this.but_company.onClick.AddListener(OnSceneCompany);

        // These three go through AutoScrollRect.SetButtonAction instead of adding to onClick
        // directly.
        AutoScrollRect.SetButtonAction(but_gallery, OnGallery);
        AutoScrollRect.SetButtonAction(but_shop, OnShopping);
        AutoScrollRect.SetButtonAction(but_setup, OnSetup);

        Vector3 pos = go_main.transform.localPosition;
        // IsIphone returning 1 moves go_main up by 47 units; 2 and any other value leave the
        // position unchanged. Example: y of 0 becomes 47.
        if (GenericHelper.IsIphone() == 1) { 
            pos.y += 47f;
        }
        else if (GenericHelper.IsIphone() == 2) { 
        }
        go_main.transform.localPosition = pos;

        UpdateUI();
    }
    
    public void Guide_HideAllUI()
    {
		// Only toggles the main root's active flag; sub-state state and listeners are left as they
		// are.
		uiroot.gameObject.SetActive(false);
    }
    public void Guide_ShowAllUI()
    {
		uiroot.gameObject.SetActive(true);
    }
    public override void UpdateUI()
    {
        // 这个条件是判断GUI是否加载, 还没有加载GUI全部变量都为null
        if (txt_polular == null || txt_money == null) { return; }
        txt_polular.text = RuntimeData.userData.usermain.popular.ToString();
        txt_money.text = RuntimeData.userData.usermain.money.ToString();

        // Unlock thresholds are job 3, training 4, stock 5 and company 6. Example at level 4:
        // company and stock stay locked, while training and job show and flash their highlight
        // until their levelNclick flag is set by a first click.
        if (RuntimeData.userData.level < 6)
        {
            Image_company_lock.gameObject.SetActive(true);
        }
        else
        {
            // Only the guide flag is checked, so the flash is attached again on each UpdateUI
            // while the tab stays unclicked.
            if (RuntimeData.userData.userGuide.level6click == false)
            {
                Image_company.gameObject.SetActive(true);
                FlashImage.Attach(Image_company);
            }
            Image_company_lock.gameObject.SetActive(false);
        }
        if (RuntimeData.userData.level < 5)
        {
            Image_stock_lock.gameObject.SetActive(true);
        }
        else
        {
            if (RuntimeData.userData.userGuide.level5click == false)
            {
                Image_stock.gameObject.SetActive(true);
                FlashImage.Attach(Image_stock);
            }
            Image_stock_lock.gameObject.SetActive(false);
        }
        if (RuntimeData.userData.level < 4)
        {
            Image_training_lock.gameObject.SetActive(true);
        }
        else
        {
            if (RuntimeData.userData.userGuide.level4click == false)
            {
                Image_training.gameObject.SetActive(true);
                FlashImage.Attach(Image_training);
            }
            Image_training_lock.gameObject.SetActive(false);
        }
        if (RuntimeData.userData.level < 3)
        {
            Image_job_lock.gameObject.SetActive(true);
        }
        else
        {
            if (RuntimeData.userData.userGuide.level3click == false)
            {
                Image_job.gameObject.SetActive(true);
                FlashImage.Attach(Image_job);
            }
            Image_job_lock.gameObject.SetActive(false);
        }
    }
    public void UpdateDate(bool force=false)
    {
        // Without force nothing happens before the UI is built; force skips only this check, so
        // txt_month must still exist.
        if (txt_month == null && !force) { return; }
        // Resetting the tick here is what spaces refreshes 10 seconds apart in OnUpdate.
        m_date_tick = Time.time;
        System.DateTime dt = System.DateTime.Now;
        txt_month.text = string.Format(Str.txt_000001, dt.Month);
        txt_day.text = dt.Day.ToString();
        // D2 pads to two digits, so 9:05 shows as "09:05".
        txt_time.text = string.Format("{0:D2}:{1:D2}", dt.Hour, dt.Minute);
    }
    // --------------------------------------------------
    // 进入场景结束
    // --------------------------------------------------
    void OnLevelLoaded()
    {
        // Cleared first so OnUpdate stops pumping the loader and moves to its running branch.
        m_sceneLoader = null;

        // 只加载1次资源
        if (m_res_loaded == false)
        {
            // Order matters: states must exist before CacheAssets gives them UI roots, and
            // CacheAssets creates uiroot before CreateUI searches it.
            InitStates();

            CacheAssets();

            CreateUI();

            // ima_ad and Text_news are found by InitGUI inside CreateUI, so this must follow it.
            m_controlnews = ControlNews.Attach(ima_ad, Text_news);
        }

        UpdateDate();
        m_date_tick = Time.time;

        // Opens the handbill tab on every load; if it is already the lit tab the call does
        // nothing.
        OnSceneBill();

        m_res_loaded = true;
    }
    

    // -----------------------------------
    // 切换场景
    // -----------------------------------
    GameObject m_lastActivButton;  // 上一个点亮的按钮

    private void OnSceneBill()
    { 
        // Repeating the current tab returns before any state change, sound or ad.
        if (m_lastActivButton == this.Image_bill.gameObject) { return;}

        if (m_lastActivButton != null)
        {
            m_lastActivButton.SetActive(false);
        }
        this.Image_bill.gameObject.SetActive(true);
        m_lastActivButton = this.Image_bill.gameObject;

        ToStateSceneHandbill();
        SoundPlayer2D.Get.PlayOnce(ActorRes.LoadClip("se_window_slide"),0f);

        // Every successful tab switch may show an ad; ShowAD decides.
        ShowAD();
    }
    private void OnSceneDorm()
    {
        if (m_lastActivButton == this.Image_dorm.gameObject) { return;}
        
        if (m_lastActivButton != null)
        {
            m_lastActivButton.SetActive(false);
        }
        this.Image_dorm.gameObject.SetActive(true);
        m_lastActivButton = this.Image_dorm.gameObject;

        ToStateSceneDorm();
        SoundPlayer2D.Get.PlayOnce(ActorRes.LoadClip("se_window_slide"),0f);

                ShowAD();
    }
    private void OnSceneJob()
    {
        // Locked tabs, here below level 3, ignore clicks, matching the lock image shown by
        // UpdateUI.
        if (RuntimeData.userData.level < 3) { return;}

        if (m_lastActivButton == this.Image_job.gameObject) { return;}
        if (m_lastActivButton != null)
        {
            m_lastActivButton.SetActive(false);
        }
        this.Image_job.gameObject.SetActive(true);
        m_lastActivButton = this.Image_job.gameObject;

        ToStateSceneWorks();
        SoundPlayer2D.Get.PlayOnce(ActorRes.LoadClip("se_window_slide"),0f);

        // Setting the flag stops UpdateUI from re-showing and flashing this highlight as a new
        // unlock.
        RuntimeData.userData.userGuide.level3click = true;

                ShowAD();
    }
    private void OnSceneTraining()
    {
        if (RuntimeData.userData.level < 4) { return;}

        if (m_lastActivButton == this.Image_training.gameObject) { return;}
        if (m_lastActivButton != null)
        {
            m_lastActivButton.SetActive(false);
        }
        this.Image_training.gameObject.SetActive(true);
        m_lastActivButton = this.Image_training.gameObject;

        ToStateSceneTraining();
        SoundPlayer2D.Get.PlayOnce(ActorRes.LoadClip("se_window_slide"),0f);

        RuntimeData.userData.userGuide.level4click = true;

                ShowAD();
    }
    private void OnSceneStock()
    {
        if (RuntimeData.userData.level < 5) { return;}

        if (m_lastActivButton == this.Image_stock.gameObject) { return;}
        if (m_lastActivButton != null)
        {
            m_lastActivButton.SetActive(false);
        }
        this.Image_stock.gameObject.SetActive(true);
        m_lastActivButton = this.Image_stock.gameObject;

        ToStateSceneStock();
        SoundPlayer2D.Get.PlayOnce(ActorRes.LoadClip("se_window_slide"),0f);

        RuntimeData.userData.userGuide.level5click = true;

                ShowAD();
    }
    private void OnSceneCompany()
    {
        // Unlike the other gated tabs, the same-tab check comes before the level check; both just
        // return, so the result is the same.
        if (m_lastActivButton == this.Image_company.gameObject) { return;}
        if (RuntimeData.userData.level < 6) { return;}

        if (m_lastActivButton != null)
        {
            m_lastActivButton.SetActive(false);
        }
        this.Image_company.gameObject.SetActive(true);
        m_lastActivButton = this.Image_company.gameObject;

        ToStateSceneCompany();
        SoundPlayer2D.Get.PlayOnce(ActorRes.LoadClip("se_window_slide"),0f);

        RuntimeData.userData.userGuide.level6click = true;

                ShowAD();
    }
    
    // -----------------------------------
    // 显示组件
    // -----------------------------------
    private void OnGallery()
    {
        // Popups open over the current tab without changing state or the lit button.
        WndGallery.Get.ShowMe();
        SoundPlayer2D.Get.PlayOnce(ActorRes.LoadClip("se_window_popup"),0f);
    }
    private void OnShopping()
    {

    }
    private void OnSetup()
    {
        WndSetup.Get.ShowMe();
        SoundPlayer2D.Get.PlayOnce(ActorRes.LoadClip("se_window_popup"),0f);
    }

    private void ShowAD()
    {
        // AD
        if (AdManager.share.CheckInternet() && RuntimeData.userData.userAd.OnClickBar())
        {
            // Ads are shown only with internet and when userAd.OnClickBar returns true.
            AdManager.share.ShowIntersitial(ADCallback, ADStatus.NO_REWARD);
        }
    }
    void ADCallback(ADStatus status)
    {
        
    }
}
