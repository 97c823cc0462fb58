/*
 * Drives one business entry in a list UI. Attach adds the component, stores three callbacks and
 * runs Init, which binds child widgets by exact object name. Set must come next: it binds the
 * config row and the player's matching save record, wires both buttons and fills the labels. Each
 * OnUpdate call pays out income that has built up and refreshes the progress bar and the
 * countdown. Upgrades spend money through RuntimeData and then redraw both this entry and the main
 * scene.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

using GameDB;
#pragma warning disable 649
[AddComponentMenu("Game/Control/ControlCompany")]
public class ControlCompany : MonoBehaviour
{
	public delegate void Callback(ControlCompany controllcompany);
	/// <summary>
	/// Attach assigns these events directly, so each holds only the handler passed in. OnShowEffect
	/// raises showEffect with no null check, so a handler must be supplied for it.
	/// </summary>
	protected event Callback showEffect, taskstart, taskfinish;

	/// <summary>
	/// Init runs before the component is returned, so every widget field is bound before the caller
	/// calls Set.
	/// </summary>
	public static ControlCompany Attach(
		GameObject go,
		Callback taskstart, Callback taskfinish, Callback showEffect)
	{
		var cc = go.AddComponent<ControlCompany>();
		cc.taskstart = taskstart;
		cc.taskfinish = taskfinish;
		cc.showEffect = showEffect;
		cc.Init();
		return cc;
	}

	public void DestroyMe()
	{
		if (this.gameObject != null) {
			GameObject.Destroy(this.gameObject);
		}
	}

	public GameObject uiroot;
	public Image ima_process_bak;
	public Button but_upgrade;
	public Text txt_lv;
	public Image ima_icon;
	public GameObject panel_main;
	public Text txt_controltitle;
	public Image Image_skill2;
	public GameObject go_item;
	public GridLayoutGroup grid_layout;
	public Text Text_extends;
	public Image Image_skill1;
	public Image ima_process;
	public Text txt_skilllv2;
	public Button but_extends;
	public Text txt_skilllv1;
	public void Init()
	{
		uiroot = this.gameObject;
		
		// Passing true includes inactive children, so widgets under hidden panels are found. If
		// two children share a name, the last one visited wins. A name that matches nothing leaves
		// its field unchanged.
		Transform[] ts = uiroot.GetComponentsInChildren<Transform>(true);
		foreach (var item in ts)
		{
			if (item.name.CompareTo("ima_process_bak") == 0)
			{
				this.ima_process_bak = item.GetComponent<Image>();
			}
			else if (item.name.CompareTo("but_upgrade") == 0)
			{
				this.but_upgrade = item.GetComponent<Button>();
			}
			else if (item.name.CompareTo("txt_lv") == 0)
			{
				this.txt_lv = item.GetComponent<Text>();
			}
			else if (item.name.CompareTo("ima_icon") == 0)
			{
				this.ima_icon = item.GetComponent<Image>();
			}
			else if (item.name.CompareTo("panel_main") == 0)
			{
				this.panel_main = item.gameObject;
			}
			else if (item.name.CompareTo("txt_controltitle") == 0)
			{
				this.txt_controltitle = item.GetComponent<Text>();
			}
			else if (item.name.CompareTo("Image_skill2") == 0)
			{
				this.Image_skill2 = item.GetComponent<Image>();
			}
			else if (item.name.CompareTo("go_item") == 0)
			{
				this.go_item = item.gameObject;
			}
			else if (item.name.CompareTo("grid_layout") == 0)
			{
				this.grid_layout = item.GetComponent<GridLayoutGroup>();
			}
			else if (item.name.CompareTo("Text_extends") == 0)
			{
				this.Text_extends = item.GetComponent<Text>();
			}
			else if (item.name.CompareTo("Image_skill1") == 0)
			{
				this.Image_skill1 = item.GetComponent<Image>();
			}
			else if (item.name.CompareTo("ima_process") == 0)
			{
				this.ima_process = item.GetComponent<Image>();
			}
			else if (item.name.CompareTo("txt_skilllv2") == 0)
			{
				this.txt_skilllv2 = item.GetComponent<Text>();
			}
			else if (item.name.CompareTo("but_extends") == 0)
			{
				this.but_extends = item.GetComponent<Button>();
			}
			else if (item.name.CompareTo("txt_skilllv1") == 0)
			{
				this.txt_skilllv1 = item.GetComponent<Text>();
			}
		}
	}
	#region
	public Company companyConfig;
	public UserCompany userCompany;
	public void Set(Company c)
	{
		companyConfig = c;
		// The rest of the class reads userCompany without checks, so the save data must hold a
		// record with this config's id.
		userCompany = RuntimeData.userData.userCompany.Find(x => x.id == companyConfig.id);
		ima_icon.sprite = ResManager.Load<Sprite>(c.icon);
		AutoScrollRect.SetButtonAction(but_upgrade, OnShowEffect);
		AutoScrollRect.SetButtonAction(but_extends, OnUpgradeCompany);

		UpdateUI();

	}
	#endregion

	#region  UpdateTime
	public void OnUpdate()
	{
		UpdateTime();
	}
	void UpdateTime()
	{
		// A locked business, or one still at level 0, earns nothing, and its bar is left as it is.
		if (!userCompany.unlocked || userCompany.level < 1) return;
		float reward_time = (float)GenericHelper.GetMulValue(companyConfig.reward_time, companyConfig.reward_time_mul, userCompany.level);
		foreach (var item in RuntimeData.gameinfo.companyeffects)
		{
			// unlock is a pair. keys[0] is a company id and keys[1] is the level it needs. The
			// effect counts only once that company is unlocked and has reached that level.
			int[] keys = GenericHelper.GetKeyValue(item.unlock);
			var unlockcompany = RuntimeData.userData.userCompany.Find(x => x.id == keys[0]);
			if (!unlockcompany.unlocked || unlockcompany.level < keys[1])
				continue;
			// Each of these effects halves the interval of its own business only.
			if (item.id == 11)
			{
				if (userCompany.id == 4) reward_time *= 0.5f;
			}
			else if (item.id == 13)
			{
				if (userCompany.id == 5) reward_time *= 0.5f;
			}
			else if (item.id == 19)
			{
				if (userCompany.id == 7) reward_time *= 0.5f;
			}
		}
		// Timestamps are kept in whole seconds.
		long now = GenericHelper.Ticks2Secs(System.DateTime.Now.Ticks);
		if (now - userCompany.income_timestamp >= reward_time)
		{
			long reward = RuntimeData.get_company_revenue(companyConfig, userCompany.level);
			// Several intervals can pass between calls, for example while the game was closed.
			// With 25 s elapsed and a 10 s interval, count is 2.5 and pays 2 rewards. The surplus
			// is 5, so the timestamp becomes now − 5 and the partial interval carries over.
			float count = (now - userCompany.income_timestamp) / reward_time;
			float surplus = (now - userCompany.income_timestamp) % reward_time;
			RuntimeData.UpdateMoney(reward * (int)count);
			userCompany.income_timestamp = GenericHelper.Ticks2Secs(System.DateTime.Now.Ticks) - (int)surplus;
			SceneMain.Get.UpdateUI();
		}
		// Elapsed ticks are divided by the interval's ticks. With 4 s elapsed on a 10 s interval,
		// the fill is 0.4. The result is clamped so fillAmount stays at or below 1.
		float rate = (float)(System.DateTime.Now.Ticks - GenericHelper.Secs2Ticks(userCompany.income_timestamp)) / (float)GenericHelper.Secs2Ticks((int)reward_time);
		if (rate > 1) rate = 1;
		ima_process.fillAmount = rate;
		// Seconds left are split into hours, minutes and seconds: 3725 shows as 1时2分5秒.
		long last_sec = (long)reward_time - (GenericHelper.Ticks2Secs(System.DateTime.Now.Ticks) - userCompany.income_timestamp);
		if (last_sec < 0) last_sec = 0;
		long do_reward = RuntimeData.get_company_revenue(companyConfig, userCompany.level);
		txt_controltitle.text = string.Format("{0}时{1}分{2}秒后获得软妹币{3}",
			last_sec / 3600, last_sec % 3600 / 60, last_sec % 3600 % 60, RuntimeData.get_money_str(do_reward));
	}
	#endregion

	#region base func

	public void OnShowEffect()
	{
		showEffect(this);
	}

	void OnUpgradeCompany()
	{
		bool unlock = userCompany.unlocked;
		if (!unlock) return;
		// When money is short, a message appears while the ad cooldown timestamp is still in the
		// future. Otherwise the reward video window opens. The alarm sound plays in both cases.
		if (RuntimeData.userData.usermain.money < RuntimeData.get_upgrade_company_price(companyConfig, userCompany))
		{
			//看视频获得
			long now = GenericHelper.Ticks2Secs(System.DateTime.Now.Ticks);
			if (now < RuntimeData.userData.userAd.money_timestamp)
			{
				MessageBox.Create("实业", "没有足够的软妹币!", null, true);
			}
			else
			{
				ADVideoWindow.share.Show(ADStatus.MAIN_REWARD, 1);
			}
			SoundPlayer2D.Get.PlayOnce(ActorRes.LoadClip("se_alarm"), 0);
		}
		else
		{
			// Start and end run back to back, so the upgrade completes at once.
			RuntimeData.OnStartUpgradeCompany(userCompany.id);
			RuntimeData.OnEndUpgradeCompany(userCompany.id);
			// Level 1 right after an upgrade means the business was just opened. Its income timer
			// starts now, so no income is paid for the time before it existed.
			if (userCompany.level == 1)
			{
				userCompany.income_timestamp = GenericHelper.Ticks2Secs(System.DateTime.Now.Ticks);
			}
			SceneMain.Get.UpdateUI();

			UpdateUI();
			SoundPlayer2D.Get.PlayOnce(ActorRes.LoadClip("se_levelup"), 0);
		}
	}
	
	public void UpdateUI()
	{
		// Each skill field holds a skill id and a level, which are shown as unlock requirements.
		int[] keys1 = GenericHelper.GetKeyValue(companyConfig.skill1);
		int[] keys2 = GenericHelper.GetKeyValue(companyConfig.skill2);
		Skill skill1 = RuntimeData.gameinfo.skill.Find(x => x.id == keys1[0]);
		Skill skill2 = RuntimeData.gameinfo.skill.Find(x => x.id == keys2[0]);
		if (!userCompany.unlocked)
		{
			txt_controltitle.text = string.Format("{0}  解锁条件:", companyConfig.name);
			Image_skill1.sprite = ResManager.Load<Sprite>(skill1.icon_sm);
			Image_skill2.sprite = ResManager.Load<Sprite>(skill2.icon_sm);
			txt_skilllv1.text = "LV" + keys1[1];
			txt_skilllv2.text = "LV" + keys2[1];
		}
		else
		{
			Image_skill1.gameObject.SetActive(false);
			Image_skill2.gameObject.SetActive(false);
			txt_skilllv1.text = String.Empty;
			txt_skilllv2.text = String.Empty;
		}
		// The button reads as an upgrade once level > 0, as opening an unlocked level-0 business,
		// and otherwise as "未解锁" (locked).
		if (userCompany.level > 0)
		{
			Text_extends.text = string.Format("扩大规模\n消耗软妹币 {0}", RuntimeData.get_upgrade_company_price(companyConfig, userCompany));
		}
		else if (userCompany.unlocked)
		{
			Text_extends.text = string.Format("开启实业\n消耗软妹币 {0}", RuntimeData.get_upgrade_company_price(companyConfig, userCompany));
		}
		else
		{
			Text_extends.text = string.Format("未解锁");
		}
		txt_lv.text = string.Format("LV {0}", userCompany.level);
		// The bar is reset to empty, and the next UpdateTime refills it from the timestamp.
		ima_process.fillAmount = 0;
	}
	#endregion

}
