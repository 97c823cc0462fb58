/*
 * Runs the flyer-handing scene: each frame it spawns walkers at timed intervals, moves them across
 * the screen, lets the player send or withhold a flyer, and tracks experience, level and the flyer
 * stock. OnEnter binds the UI once, reads the current location and builds a weighted list of
 * walker ids that SpawnWalker draws from. A repeating rush cycle from the traffic table shortens
 * spawn gaps and plays crowd sounds while it lasts. A level change rebuilds the weighted list and
 * can start a guide sequence through OnLevelUP. The Guide_ methods let the guide system hide or
 * reveal UI groups and drive walkers without the rush logic.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

[AddComponentMenu("Game/States/SceneHandbill")]
public class SceneHandbill : SceneState {

	public UnityEngine.UI.Image Image_down;
	public UnityEngine.UI.Button but_restore;
	public UnityEngine.UI.Button but_chlocation;
	public GameObject go_winxincover;
	public UnityEngine.UI.Button but_handbillrev;
	public UnityEngine.UI.Image Image_weixin_hint;
	public UnityEngine.UI.Image Image_warningbar_value;
	public UnityEngine.UI.Text Text_exp;
	public UnityEngine.UI.Button but_weixin;
	public GameObject go_sub_handbill_top;
	public UnityEngine.UI.Image Image_warningbar_bak;
	public UnityEngine.UI.Image Image_warningbar;
	public GameObject go_sub_handbill_right;
	public UnityEngine.UI.Image ima_handbillrev_hint;
	public GameObject go_sub_handbill_bottom;
	public UnityEngine.UI.Text Text_lv;
	public UnityEngine.UI.Image Image_warningbar2;
	public UnityEngine.UI.Image Image_remain;
	public UnityEngine.UI.Text Text_combo;
	public GameObject go_sub_handbill_warningbar;
	public GameObject go_sub_handbill_left;
	public UnityEngine.UI.Button but_notsend;
	public UnityEngine.UI.Text txt_remain;
	public UnityEngine.UI.Button but_send;
	public UnityEngine.UI.Image Image_max;
	public UnityEngine.UI.Image Image_up;

	/// <summary>
	/// Id of the current location; it is read from the save data on every OnEnter.
	/// </summary>
	private int m_location_id;
	private GameDB.Location m_location;
	private UserLocation m_userLocation;
	private List<Walker> actor_list;
	/// <summary>
	/// Weighted draw pool: each unlocked walker id appears once per unit of its weight, so ids with
	/// more copies are drawn more often.
	/// </summary>
	private List<int> people_list = new List<int>();
	private Player player;
	/// <summary>
	/// Cached experience needed for the next level. OnUpdate divides by it, so its start value of 1
	/// avoids a division by zero before GetNextLevelExp runs.
	/// </summary>
	private int m_next_user_exp = 1;
	public Vector3 player_spawn = new Vector3(-1.8f, -2.15f, 0);
	/// <summary>
	/// Walkers start at x = 5 and move toward walker_end; they are removed once more than 2 units
	/// past its x, i.e. below x = -8.
	/// </summary>
	public Vector3 walker_spawn = new Vector3(5f, -1.8f, 1);
	public Vector3 walker_end = new Vector3(-6f, -1.8f, 1);
	/// <summary>
	/// Seconds until the next walker spawns; the first one appears half a second after the scene
	/// starts.
	/// </summary>
	private float spawn_interval = 0.5f;
	/// <summary>
	/// Seconds until the next rush begins, counted down in SpawnWalker.
	/// </summary>
	private float traffic_interval;
	private int next_traffic_id = 1;
	private GameDB.Traffic m_traffic;
	/// <summary>
	/// Seconds left in the current rush; a negative value means no rush is running.
	/// </summary>
	private float traffic_duration = -1f;
	/// <summary>
	/// Seconds between automatic saves; this only counts down while the player still has flyers.
	/// </summary>
	private float m_save_timer = 10f;
	private int combo_count;

	public void InitStates() {

	}

	private bool isloaded = false;

	/// <summary>
	/// Binds each public UI field by searching the whole UI tree, inactive objects included, for a
	/// Transform with exactly that name. If two objects share a name, the last one visited wins; a
	/// field with no match keeps the value set in the inspector.
	/// </summary>
	public void InitGUI()
	{
		Transform[] parts = uiroot.GetComponentsInChildren<Transform>(true);
		foreach( Transform part in parts ) {
			if(part.name.CompareTo("Image_down") == 0) {
				Image_down = part.GetComponent<UnityEngine.UI.Image>();
			}
			else if(part.name.CompareTo("but_restore") == 0) {
				but_restore = part.GetComponent<UnityEngine.UI.Button>();
			}
			else if(part.name.CompareTo("but_chlocation") == 0) {
				but_chlocation = part.GetComponent<UnityEngine.UI.Button>();
			}
			else if(part.name.CompareTo("go_winxincover") == 0) {
				go_winxincover = part.gameObject;
			}
			else if(part.name.CompareTo("but_handbillrev") == 0) {
				but_handbillrev = part.GetComponent<UnityEngine.UI.Button>();
			}
			else if(part.name.CompareTo("Image_weixin_hint") == 0) {
				Image_weixin_hint = part.GetComponent<UnityEngine.UI.Image>();
			}
			else if(part.name.CompareTo("Image_warningbar_value") == 0) {
				Image_warningbar_value = part.GetComponent<UnityEngine.UI.Image>();
			}
			else if(part.name.CompareTo("Text_exp") == 0) {
				Text_exp = part.GetComponent<UnityEngine.UI.Text>();
			}
			else if(part.name.CompareTo("but_weixin") == 0) {
				but_weixin = part.GetComponent<UnityEngine.UI.Button>();
			}
			else if(part.name.CompareTo("go_sub_handbill_top") == 0) {
				go_sub_handbill_top = part.gameObject;
			}
			else if(part.name.CompareTo("Image_warningbar_bak") == 0) {
				Image_warningbar_bak = part.GetComponent<UnityEngine.UI.Image>();
			}
			else if(part.name.CompareTo("Image_warningbar") == 0) {
				Image_warningbar = part.GetComponent<UnityEngine.UI.Image>();
			}
			else if(part.name.CompareTo("go_sub_handbill_right") == 0) {
				go_sub_handbill_right = part.gameObject;
			}
			else if(part.name.CompareTo("ima_handbillrev_hint") == 0) {
				ima_handbillrev_hint = part.GetComponent<UnityEngine.UI.Image>();
			}
			else if(part.name.CompareTo("go_sub_handbill_bottom") == 0) {
				go_sub_handbill_bottom = part.gameObject;
			}
			else if(part.name.CompareTo("Text_lv") == 0) {
				Text_lv = part.GetComponent<UnityEngine.UI.Text>();
			}
			else if(part.name.CompareTo("Image_warningbar2") == 0) {
				Image_warningbar2 = part.GetComponent<UnityEngine.UI.Image>();
			}
			else if(part.name.CompareTo("Image_remain") == 0) {
				Image_remain = part.GetComponent<UnityEngine.UI.Image>();
			}
			else if(part.name.CompareTo("Text_combo") == 0) {
				Text_combo = part.GetComponent<UnityEngine.UI.Text>();
			}
			else if(part.name.CompareTo("go_sub_handbill_warningbar") == 0) {
				go_sub_handbill_warningbar = part.gameObject;
			}
			else if(part.name.CompareTo("go_sub_handbill_left") == 0) {
				go_sub_handbill_left = part.gameObject;
			}
			else if(part.name.CompareTo("but_notsend") == 0) {
				but_notsend = part.GetComponent<UnityEngine.UI.Button>();
			}
			else if(part.name.CompareTo("txt_remain") == 0) {
				txt_remain = part.GetComponent<UnityEngine.UI.Text>();
			}
			else if(part.name.CompareTo("but_send") == 0) {
				but_send = part.GetComponent<UnityEngine.UI.Button>();
			}
			else if(part.name.CompareTo("Image_max") == 0) {
				Image_max = part.GetComponent<UnityEngine.UI.Image>();
			}
			else if(part.name.CompareTo("Image_up") == 0) {
				Image_up = part.GetComponent<UnityEngine.UI.Image>();
			}
		}
	}

	/// <summary>
	/// Set in Awake, so it points to the most recently woken instance.
	/// </summary>
	protected static SceneHandbill m_instance = null;
	public static SceneHandbill Get {
		get {
			return m_instance; 
		}
	}

	/// <summary>
	/// Clones the hidden Text_combo template under the same parent, shows the running count on the
	/// clone and destroys the clone after 3 seconds; each call adds one more floating label.
	/// </summary>
	public void ShowCombo() {
		combo_count++;
		GameObject obj = GenericHelper.AddChild(Text_combo.transform.parent, Text_combo.gameObject, false);
		obj.SetActive(true);
		Text txt = obj.GetComponent<Text>();
		txt.text = string.Format("{0}A", combo_count);
		Destroy(obj, 3);
	}

	public void BreakCombo() {
		combo_count = 0;
	}

	void Awake() {
		m_instance = this;
	}

	/// <summary>
	/// The isloaded guard makes UI binding and the two AutoScrollRect actions run only on the first
	/// entry. Listeners added with AddListener further down are added again on every entry, and
	/// OnLeave removes them with RemoveAllListeners.
	/// </summary>
	public override void OnEnter()
	{
		if(!isloaded) {
			isloaded = true;
			InitGUI();
			AutoScrollRect.SetButtonAction(but_weixin, this.OnWeixin);
			AutoScrollRect.SetButtonAction(but_handbillrev, this.OnRevHandbill);
		}

		SetUIActiv(true);
		m_location_id = RuntimeData.userData.usermain.location;
		m_location = RuntimeData.gameinfo.location.Find(x => x.id == m_location_id);
		if(m_location == null) {
			Debug.LogError("can not find location "+m_location_id);
		}

		// Preloads actor resources for the first people entry that exists in the game table, then
		// stops; every resource whose name starts with that entry's pic_name is loaded.
		foreach(int pid in m_location.people) {
			int id = pid;  //加错 pid 会被修改
			GameDB.People people = RuntimeData.gameinfo.people.Find(x => x.id == id);
			if(people != null) {
				foreach (string res in AutoNames.actor) {
					if(res.StartsWith(people.pic_name)) {
						ActorRes.LoadActor(res);
					}
				}
				break;
			}
		}

		// Looked up by usermain.location again instead of through m_location_id; both hold the
		// same value at this point.
		m_userLocation = RuntimeData.userData.userLocation.Find(x => x.id == RuntimeData.userData.usermain.location);
		but_chlocation.gameObject.SetActive(false);
		but_send.onClick.AddListener(OnButSend);
		UpdateHandbillCount();
		AutoScrollRect.SetButtonAction(but_restore	, this.OnRestore);
		but_restore.gameObject.SetActive(false);
		if(RuntimeData.userWeixin.has_new_message())
			Image_weixin_hint.gameObject.SetActive(true);
		else
			Image_weixin_hint.gameObject.SetActive(false);

		// The no-send button acts on press and release rather than on click: pointer down starts
		// the player's whistle and pointer up returns the player to idle. Replacing the triggers
		// list drops the entries added by earlier visits.
		EventTrigger.Entry entry= new EventTrigger.Entry();
		EventTrigger.Entry entry2 = new EventTrigger.Entry();
		entry.eventID = EventTriggerType.PointerDown;
		entry2.eventID = EventTriggerType.PointerUp;
		EventTrigger trigger = but_notsend.GetComponent<EventTrigger>();
		if(trigger == null) {
			trigger = but_notsend.gameObject.AddComponent<EventTrigger>();
		}
		trigger.triggers = new List<EventTrigger.Entry>();
		trigger.triggers.Add(entry);
		trigger.triggers.Add(entry2);
		entry.callback.AddListener(OnButNotSend);
		entry2.callback.AddListener(OnButCancelNotSend);

		// Calls GetNextLevelExp here, which also refreshes m_next_user_exp before OnUpdate first
		// divides by it.
		Image_warningbar_value.fillAmount = (float)RuntimeData.userData.exp / (float)GetNextLevelExp();
		Image_warningbar.gameObject.SetActive(false);
		RecaulatePoepleList();

		player = Player.Create();
		player.transform.position = player_spawn;
		actor_list = new List<Walker>();

		// Only traffic id 1 is loaded here, and its time becomes the first countdown to a rush.
		m_traffic = RuntimeData.gameinfo.traffic.Find(x => x.id == next_traffic_id);
		traffic_interval = m_traffic.time;
		Text_combo.gameObject.SetActive(false);
		combo_count = 0;
		// If the flyer-reward timer has reset, a new reward is granted before the button state
		// below is chosen from handbill_count.
		if(RuntimeData.userData.userAd.OnResetRevHandbillTimer()) {
			RuntimeData.userData.userAd.NewHandbill();
		}

		if(RuntimeData.userData.userAd.handbill_count > 0) {
			but_handbillrev.gameObject.SetActive(true);
			but_handbillrev.image.enabled = false;
		}
		else
			but_handbillrev.gameObject.SetActive(false);

		UpdateEXP();

		GameGuide.share.OnEnterGame();
	}

	/// <summary>
	/// At level 16 or above, the level number is blanked and the max badge is shown instead.
	/// Nothing here hides the badge again.
	/// </summary>
	void UpdateEXP() {
		Text_lv.text = string.Format("{0}", RuntimeData.userData.level);
		Text_exp.text = string.Format("{0}/{1}", RuntimeData.userData.exp, GetNextLevelExp());
		if(RuntimeData.userData.level >= 16) {
			Text_lv.text = string.Empty;
			Image_max.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// When get_next_level returns the current level, there is no higher level config, so the
	/// current exp is returned and the bar fills completely. That branch leaves m_next_user_exp
	/// unchanged; the other branch stores the config's exp in it and returns the same value.
	/// </summary>
	int GetNextLevelExp() {
		int next = RuntimeData.userData.get_next_level();
		if(RuntimeData.userData.level == next) {
			return RuntimeData.userData.exp;
		}
		else {
			GameDB.LevelConfig l = RuntimeData.gameinfo.levelconfig.Find(x => x.level == next);
			return m_next_user_exp = l.exp;
		}
	}

	/// <summary>
	/// Rebuilds the weighted pool. A walker counts only if unlocked; its weight is its rate
	/// truncated to int, then each company effect whose company is unlocked at the required level
	/// changes it. Example: rate 3 with effect 2 active gives ids 2 and 10 five copies each; with
	/// effects 2 and 3 both active they stay at 3. A weight of zero or less adds no copies.
	/// </summary>
	void RecaulatePoepleList() {
		people_list = new List<int>();
		for(int i=0;i<m_location.people.Count;i++) {
			int pid = m_location.people[i];
			GameDB.People ppl = RuntimeData.gameinfo.people.Find(x => x.id == pid);
			UserActor ua = RuntimeData.userData.actorList.Find(x => x.id == pid);
			if(ua.isunlocked) {
				int weight = (int)ppl.rate;
				foreach(GameDB.CompanyEffects e in RuntimeData.gameinfo.companyeffects)
				{
					// unlock is read as a pair: [0] is the company id and [1] is the minimum
					// company level.
					int[] unlock = GenericHelper.GetKeyValue(e.unlock);
					UserCompany uc = RuntimeData.userData.userCompany.Find(x => x.id == unlock[0]);
					if(uc.unlocked == false || uc.level < unlock[1])
					{
						continue;
					}
					else {
						if(e.id == 2) {
							if(ppl.id == 2 || ppl.id == 10) {
								weight += 2;
							}
						}

						if(e.id == 3) {
							if(ppl.id == 2 || ppl.id == 10) {
								weight -= 2;
							}
						}
					}
				}
				for(int j=0;j<weight;j++) {
					people_list.Add(pid);
				}
			}
		}
	}

	public void UpdateWeixin() {
		if(RuntimeData.userWeixin.has_new_message())
			Image_weixin_hint.gameObject.SetActive(true);
		else
			Image_weixin_hint.gameObject.SetActive(false);
	}

	/// <summary>
	/// Timeline: traffic_interval counts down; when it drops below zero and no rush is running, a
	/// rush of m_traffic.duration seconds starts. At the start, the train clip plays and the
	/// announcer clip is queued to start after it. When the rush ends, traffic_interval is reset
	/// and the cycle repeats.
	/// </summary>
	private void SpawnWalker() {
		if(traffic_interval > 0) {
			traffic_interval -= Time.deltaTime;
			if(traffic_interval < 0 && traffic_duration < 0) {
				traffic_duration = m_traffic.duration;
				AudioClip clip = ActorRes.LoadClip("se_train_coming");
				SoundPlayer2D.Get.PlayOnce(clip, 0f);
				SoundPlayer2D.Get.PlayOnce(ActorRes.LoadClip("se_announcer"), clip.length);
			}
		}

		if(traffic_duration > 0) {
			traffic_duration -= Time.deltaTime;
			SoundPlayer2D.Get.PlaySolo(ActorRes.LoadClip("se_crowd"));
			if(traffic_duration < 0) {
				traffic_interval = m_traffic.time;
			}
		}

		// A non-empty people_list is required here: with zero entries, index becomes -1 and the
		// list lookup fails.
		spawn_interval -= Time.deltaTime;
		if(spawn_interval < 0) {
			int total = people_list.Count;
			int index = (int)(UnityEngine.Random.value * (float)total);
			// Random.value can return exactly 1, which would give index == total, so it is clamped
			// to the last entry.
			if(index >= total) {
				index = total -1;
			}
			int next_guy_id = people_list[index];
			// During a rush a drawn heiche is swapped for id 6. The swap happens after the weighted
			// draw, so the heiche's weight is added to id 6 for as long as the rush lasts.
			if(traffic_duration > 0 && next_guy_id == Walker.heiche_id) {
				next_guy_id = 6;
			}
			GameDB.People guy = RuntimeData.gameinfo.people.Find(x => x.id == next_guy_id);
			if(guy == null) {
				Debug.LogError("can not find next guy from id "+next_guy_id);
			}
			Walker w = Walker.Create(guy);
			w.transform.position = walker_spawn;
			actor_list.Add(w);

			float effect = 1f;
			if(traffic_duration > 0) {
				effect = m_traffic.effect;
			}
			// The next gap is between half and all of refresh_interval, divided by the rush
			// effect. Example: refresh_interval 2 and effect 2 give a gap of 0.5 to 1 second
			// during a rush and 1 to 2 seconds otherwise.
			spawn_interval = (m_location.refresh_interval+ UnityEngine.Random.value*(-m_location.refresh_interval*0.5f))/effect;
		}
	}

	/// <summary>
	/// While the guide's update returns true, it has full control and the normal game step is
	/// skipped. old_lv is captured before any walker or player update, so a level gained during
	/// this frame is detected further down.
	/// </summary>
	public override void OnUpdate()
	{
		if(m_uiroot.activeSelf == false)
			SetUIActiv(true);

		if(GameGuide.share.OnUpdateGame()) {
			return;
		}

		int old_lv = RuntimeData.userData.level;
		SpawnWalker();
		player.OnUpdate();
		player.CheckWalker(actor_list);

		int index = 0;
		// The index advances only when nothing was removed, so RemoveAt does not skip the walker
		// that moves into the freed slot.
		while(index < actor_list.Count) {
			Walker w = actor_list[index];
			w.OnUpdate();
			if(walker_end.x - w.m_transform.position.x > 2f) {
				w.DestroyMe();
				actor_list.RemoveAt(index);
			}
			else {
				index ++;
			}
		}

		// m_next_user_exp starts at 1 and is only refreshed by GetNextLevelExp, so this ratio
		// depends on that having been called. It is clamped because exp can pass the target before
		// the level changes.
		float percent = (float)RuntimeData.userData.exp / (float)m_next_user_exp;
		if(percent > 1f) {
			percent = 1f;
		}
		Image_warningbar_value.fillAmount = percent;
		int new_lv = RuntimeData.userData.level;
		// The call refreshes m_next_user_exp for the new level.
		if(old_lv != new_lv) {
			GetNextLevelExp();
			RecaulatePoepleList();
		}
			
		// With no flyers left, the countdown to the next refill is shown and UpdateHandbillCount
		// runs each frame so it can grant the refill once the time stamp passes.
		if(RuntimeData.userData.usermain.handbill <= 0) { //check next handbill ready
			long secs = RuntimeData.userData.userHandbillStamp - GenericHelper.Ticks2Secs(DateTime.Now.Ticks);
			if(secs > 0) {
				string remain = GenericHelper.GetFormatTime(secs, false);
				txt_remain.text = string.Format("剩余 {0}", remain);
			}
			UpdateHandbillCount();
		}
		else {
			m_save_timer -= Time.deltaTime;
			if(m_save_timer < 0f) {
				RuntimeData.SaveData();
				m_save_timer = 10f;
			}
		}

		UpdateEXP();

		// Any level-up or pending guide step returned by OnLevelUP pauses the main scene.
		if(OnLevelUP(old_lv)) {
			SceneMain.Get.pause = true;
		}
	}

	/// <summary>
	/// The player and all walkers are destroyed and both lists are emptied, so a later OnEnter
	/// builds them again from scratch. Data is saved on every exit.
	/// </summary>
	public override void OnLeave()
	{
		SetUIActiv(false);
		but_chlocation.onClick.RemoveAllListeners();
		but_send.onClick.RemoveAllListeners();
		but_notsend.onClick.RemoveAllListeners();
		player.DestroyMe();
		foreach(Walker w in actor_list) {
			if(w != null) 
				w.DestroyMe();
		}
		actor_list.Clear();
		people_list.Clear();

		RuntimeData.SaveData();
	}

	/// <summary>
	/// Has three states: flyers in stock shows the remaining count; stock empty and the refill time
	/// reached calls OnHandbillRecover and shows the new count; otherwise it shows the time left
	/// together with the restore button.
	/// </summary>
	public void UpdateHandbillCount() {
		if(RuntimeData.userData.usermain.handbill > 0) {
			Image_remain.enabled = false;
			txt_remain.text = string.Format("剩余{0}张", RuntimeData.userData.usermain.handbill);
		}
		else {
			long secs = RuntimeData.userData.userHandbillStamp - GenericHelper.Ticks2Secs(DateTime.Now.Ticks);
			if(secs <= 0) {
				Image_remain.enabled = false;
				RuntimeData.OnHandbillRecover();
				txt_remain.text = string.Format("剩余{0}张", RuntimeData.userData.usermain.handbill);
				but_restore.gameObject.SetActive(false);
			}
			else {
				Image_remain.enabled = true;
				but_restore.gameObject.SetActive(true);
				string remain = GenericHelper.GetFormatTime(secs, false);
				txt_remain.text = string.Format("{0}", remain);
			}
		}
	}

	void OnRestore() {
		ADVideoWindow.share.Show(ADStatus.EXTRA_REWARD2, 0);
	}

	void OnButChangeLocation() {
		SceneMain.Get.ToStateSceneLocation();
	}

	/// <summary>
	/// Spends a flyer only when one is in stock and player.ToSend reports a change. Afterwards, if
	/// the send-count reward resets, a reward flyer is granted, its window opens and the reward
	/// button appears.
	/// </summary>
	void OnButSend() {
		if(RuntimeData.userData.usermain.handbill > 0) {
			bool changeset = player.ToSend();

			if(changeset) {
				RuntimeData.OnSendHandBill();
				UpdateHandbillCount();
				if(RuntimeData.userData.userAd.OnResetHandbillTimes()) {
					RuntimeData.userData.userAd.NewHandbill();
					WndHandbillEvent.Create();
					but_handbillrev.gameObject.SetActive(true);
					but_handbillrev.image.enabled = false;
				}
			}
		}
	}

	void OnButNotSend(BaseEventData data) {
		player.ToWhisple();
	}

	void OnButCancelNotSend(BaseEventData data) {
		player.ToIdle(false);
	}

	/// <summary>
	/// The ad window opens whenever a reward is pending, but the count is decreased only when
	/// CheckInternet returns true; the count is clamped at zero, and the button hides once it
	/// reaches zero.
	/// </summary>
	void OnRevHandbill() {
		Debug.Log("but_handbillrev");
		if(RuntimeData.userData.userAd.handbill_count > 0) {
			ADVideoWindow.share.Show(ADStatus.MAIN_REWARD, 3);
			SoundPlayer2D.Get.PlayOnce(ActorRes.LoadClip("se_window_popup"), 0);
			if(AdManager.share.CheckInternet()) {
				RuntimeData.userData.userAd.handbill_count--;
				if(RuntimeData.userData.userAd.handbill_count < 0) {
					RuntimeData.userData.userAd.handbill_count = 0;
				}

				if(RuntimeData.userData.userAd.handbill_count > 0) {
					but_handbillrev.gameObject.SetActive(true);
					but_handbillrev.image.enabled = false;
				}
				else
					but_handbillrev.gameObject.SetActive(false);
			}
		}
	}

	void OnWeixin() {
		WndWeixin.Get.ShowMe();
	}

	public void Guide_HideAllUI() {
		canvas.enabled = false;
	}

	/// <summary>
	/// Leaves only the top group and the weixin button visible. The button's Button component is
	/// disabled and its animator is put in guide mode until Guide_EnableWeixin turns the button
	/// back on.
	/// </summary>
	public void Guide_ShowWeixin() {
		canvas.enabled = true;
		go_sub_handbill_left.SetActive(false);
		go_sub_handbill_bottom.SetActive(false);
		go_sub_handbill_right.SetActive(false);
		go_sub_handbill_warningbar.SetActive(false);
		go_sub_handbill_top.SetActive(true);
		Text_combo.gameObject.SetActive(false);
		but_weixin.GetComponent<Animator>().enabled = true;
		but_weixin.gameObject.SetActive(true);
		Image_weixin_hint.gameObject.SetActive(true);
		but_weixin.enabled = false;
		Animator an = but_weixin.GetComponent<Animator>();
		an.enabled = true;
		an.SetBool("guide", true);
	}
	public void Guide_EnableWeixin() {
		but_weixin.enabled = true;
	}

	public void Guide_ShowAll() {
		canvas.enabled = true;
		go_sub_handbill_left.SetActive(true);
		go_sub_handbill_bottom.SetActive(true);
		go_sub_handbill_right.SetActive(true);
		go_sub_handbill_warningbar.SetActive(true);
		go_sub_handbill_top.SetActive(true);
	}

	/// <summary>
	/// The checks run in order, so the lowest level whose guide flag is unset fires first. Example:
	/// a jump from level 1 to 4 with no flags set runs the level 2 branch only. If none of those
	/// apply, any rise above lastlevel shows the alert. Returns true when a branch ran and false
	/// otherwise.
	/// </summary>
	public bool OnLevelUP(int lastlevel) {
		if(!RuntimeData.userData.userGuide.levelup2 && RuntimeData.userData.level >= 2) {
			Guide_ShowWeixinMask();
			GameGuide.share.lock_winxin = true;
			GameGuide.share.runlevelup2 = true;
			SoundPlayer2D.Get.PlaySolo(ResManager.Load<AudioClip>("se_weixin_alarm"));
			Animator an = but_weixin.GetComponent<Animator>();
			an.enabled = true;
			an.SetBool("guide", false);
			an.SetBool("alert", true);
			Image_weixin_hint.gameObject.SetActive(true);
		}
		else if(!RuntimeData.userData.userGuide.levelup3 && RuntimeData.userData.level >= 3) {
			Guide_ShowWeixinMask();
			GameGuide.share.lock_winxin = true;
			GameGuide.share.runlevelup3 = true;
			SoundPlayer2D.Get.PlaySolo(ResManager.Load<AudioClip>("se_weixin_alarm"));
			Animator an = but_weixin.GetComponent<Animator>();
			an.enabled = true;
			an.SetBool("guide", false);
			an.SetBool("alert", true);
			Image_weixin_hint.gameObject.SetActive(true);
		}
		else if(!RuntimeData.userData.userGuide.levelup4 && RuntimeData.userData.level >= 4) {
			Guide_ShowWeixinMask();
			GameGuide.share.lock_winxin = true;
			GameGuide.share.runlevelup4 = true;
			SoundPlayer2D.Get.PlaySolo(ResManager.Load<AudioClip>("se_weixin_alarm"));
			Animator an = but_weixin.GetComponent<Animator>();
			an.enabled = true;
			an.SetBool("guide", false);
			an.SetBool("alert", true);
			Image_weixin_hint.gameObject.SetActive(true);
		}
		else if(!RuntimeData.userData.userGuide.levelup5 && RuntimeData.userData.level >= 5) {
			Guide_ShowWeixinMask();
			GameGuide.share.lock_winxin = true;
			GameGuide.share.runlevelup5 = true;
			SoundPlayer2D.Get.PlaySolo(ResManager.Load<AudioClip>("se_weixin_alarm"));
			Animator an = but_weixin.GetComponent<Animator>();
			an.enabled = true;
			an.SetBool("guide", false);
			an.SetBool("alert", true);
			Image_weixin_hint.gameObject.SetActive(true);
		}
		else if(!RuntimeData.userData.userGuide.levelup6 && RuntimeData.userData.level >= 6) {
			Guide_ShowWeixinMask();
			GameGuide.share.lock_winxin = true;
			GameGuide.share.runlevelup6 = true;
			SoundPlayer2D.Get.PlaySolo(ResManager.Load<AudioClip>("se_weixin_alarm"));
			Animator an = but_weixin.GetComponent<Animator>();
			an.enabled = true;
			an.SetBool("guide", false);
			an.SetBool("alert", true);
			Image_weixin_hint.gameObject.SetActive(true);
		}
		else if(RuntimeData.userData.level > lastlevel) {
			Guide_ShowWeixinMask();
			GameGuide.share.lock_winxin = true;
			SceneMain.Get.pause = true;
			SoundPlayer2D.Get.PlaySolo(ResManager.Load<AudioClip>("se_weixin_alarm"));
			Animator an = but_weixin.GetComponent<Animator>();
			an.enabled = true;
			an.SetBool("guide", false);
			an.SetBool("alert", true);
			Image_weixin_hint.gameObject.SetActive(true);
		}
		else
			return false;
		return true;
	}

	public void Guide_ShowWeixinMask() {
		go_winxincover.SetActive(true);
	}

	public void Guide_HideWeixinMask() {
		go_winxincover.SetActive(false);
	}

	/// <summary>
	/// A guide-only spawner: it picks uniformly from the whole people table, ignoring unlocks,
	/// weights and rushes, swaps id 2 for 6 and id 10 for 8, and waits a random 0 to 1 second
	/// between spawns. The crowd sound is requested on every call.
	/// </summary>
	public void Guide_SpawnWalkers() {
		SoundPlayer2D.Get.PlaySolo(ActorRes.LoadClip("se_crowd"));
		spawn_interval -= Time.deltaTime;
		if(spawn_interval < 0) {
			int total = RuntimeData.gameinfo.people.Count;
			int index = (int)(UnityEngine.Random.value * (float)total);
			if(index >= total) {
				index = total -1;
			}
			int next_guy_id = RuntimeData.gameinfo.people[index].id;
			if(next_guy_id == 2) {
				next_guy_id = 6;
			}
			if(next_guy_id == 10) {
				next_guy_id = 8;
			}
			GameDB.People guy = RuntimeData.gameinfo.people.Find(x => x.id == next_guy_id);
			if(guy == null) {
				Debug.LogError("can not find next guy from id "+next_guy_id);
			}
			
			Walker w = Walker.Create(guy);
			w.transform.position = walker_spawn;
			actor_list.Add(w);
			spawn_interval = UnityEngine.Random.value;
		}
	}

	/// <summary>
	/// Uses the same removal rule and index handling as the walker loop in OnUpdate, so walkers
	/// spawned by the guide leave at the same point.
	/// </summary>
	public void GuideUpdateWalkers() {
		int index = 0;
		while(index < actor_list.Count) {
			Walker w = actor_list[index];
			w.OnUpdate();
			if(walker_end.x - w.m_transform.position.x > 2f) {
				w.DestroyMe();
				actor_list.RemoveAt(index);
			}
			else {
				index ++;
			}
		}
	}
}
