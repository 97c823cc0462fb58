/*
 * Drives one dorm entry in the UI, from starting a timed upgrade to finishing it. Attach adds the
 * component, stores the start and finish callbacks and binds the child widgets by name. Set must
 * run next: it stores the config and finds the player's dorm record by id, and UpdateUI, OnUpdate
 * and the button handler all read both. Pressing the upgrade button starts a task through
 * RuntimeData when the dorm is IDLE and its unlock rule is met. OnUpdate is not a Unity message,
 * so the owner must call it; once elapsed time passes the processing time it finishes the task,
 * fires the finish callback and redraws.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("Game/Control/ControlDorm")]
public class ControlDorm : MonoBehaviour {
	/// <summary>
	/// Signature shared by the start and finish callbacks; each receives the control that raised
	/// it.
	/// </summary>
	public delegate void Callback(ControlDorm controlldorm);
	protected event Callback taskStart;
	protected event Callback taskFinish;
	public  static ControlDorm Attach(GameObject go, Callback taskstart, Callback taskfinish)
    {
		ControlDorm control = go.AddComponent<ControlDorm>();

		// Both callbacks are invoked without a null check, so callers must pass non-null
		// delegates.
		control.taskStart = taskstart;
        control.taskFinish = taskfinish;
		control.Init(go);
        return control;
    }

	public void DestroyMe()
	{
		if(this.gameObject != null)
		{
			Destroy(this.gameObject);
		}
	}
	
	public GameObject uiroot;
	public Text txt_title;
	public Image ima_icon;
	public Text txt_time;
	public Text txt_status;
	public Text txt_desc;
	public Text txt_desc2;
	public Text txt_lv;
	public Image ima_process;
	public Button but_upgrade;
	
	public GameDB.Dorm dormConfig;
	public UserDormData dormdata;
	
	public void Init(GameObject go)
	{
		uiroot = go;
		// Passing true includes inactive children, so widgets hidden at attach time are still
		// found; if two children share a name, the one visited last wins.
		Transform[] transforms = uiroot.GetComponentsInChildren<Transform>(true);

		foreach(Transform obj in transforms)
		{
			if(obj.name.CompareTo("txt_title") == 0)
			{
				txt_title = obj.GetComponent<Text>();
			}
			if(obj.name.CompareTo("ima_icon") == 0)
			{
				ima_icon = obj.GetComponent<Image>();
			}
			if(obj.name.CompareTo("txt_time") == 0)
			{
				txt_time = obj.GetComponent<Text>();
			}
			if(obj.name.CompareTo("txt_status") == 0)
			{
				txt_status = obj.GetComponent<Text>();
			}
			if(obj.name.CompareTo("txt_desc") == 0)
			{
				txt_desc = obj.GetComponent<Text>();
			}
			if(obj.name.CompareTo("txt_desc2") == 0)
			{
				txt_desc2 = obj.GetComponent<Text>();
			}
			if(obj.name.CompareTo("ima_process") == 0)
			{
				ima_process = obj.GetComponent<Image>();
			}
			if(obj.name.CompareTo("but_upgrade") == 0)
			{
				but_upgrade = obj.GetComponent<Button>();
            	// The listener is added on every Init call, so running Init twice on one object
            	// would start a task twice per click.
            	but_upgrade.onClick.AddListener(OnStartTaskCallback);
			}
			if(obj.name.CompareTo("txt_lv") == 0)
			{
				txt_lv = obj.GetComponent<Text>();
			}
		}
	}
	
	public void Set(GameDB.Dorm act)
	{
		dormConfig = act;
        // Find returns null when the player has no record with this id; UpdateUI below reads
        // dormdata.level, so such a record has to exist.
        dormdata = RuntimeData.userData.dormDataList.Find(x => x.id == act.id);
		
		txt_title.text = act.name;
		txt_title.enabled = true;
		
        txt_desc.text = act.desc;
		
        ima_icon.sprite = Resources.Load<Sprite>(act.icon);
		
		this.UpdateUI();
	}
	
	public void OnUpdate () {
		UpdateTime();
	}
	
	public long GetProcessingSeconds()
	{
		// Time grows geometrically with level: cost_time 60, cost_time_mul 1.5, level 3 gives 60 *
		// 1.5^2 = 135 s. Unlocked tricks 7 and 8 each cut 20%, so both give 135 * 0.64 = 86.4,
		// truncated to 86.
		float tsecend = Mathf.Pow(dormConfig.cost_time_mul, dormdata.level - 1);
		tsecend *= dormConfig.cost_time;

		if (RuntimeData.is_trick_unlock(7))
		{
			tsecend *= 0.8f;
		}
		if (RuntimeData.is_trick_unlock(8))
		{
			tsecend *= 0.8f;
		}
		return (long)tsecend;
	}

	/// <summary>
	/// Popularity is popular * popular_mul^(level-1), truncated: popular 10, mul 2, level 3 gives
	/// 40.
	/// </summary>
	public static int GetPopular(GameDB.Dorm act, UserDormData dorm, int level) {
		double g = Math.Pow(act.popular_mul, level - 1);
		return (int)(g * act.popular);
	}
	
	void UpdateTime()
	{
		if(dormdata.status == DataStatus.PROCESSING)
		{
			// Progress is elapsed ticks since the stored start second divided by total ticks:
			// started 30 s ago on a 120 s task gives 0.25.
			double ratio = (double)(DateTime.Now.Ticks - GenericHelper.Secs2Ticks(dormdata.timestamp))/(double)GenericHelper.Secs2Ticks(this.GetProcessingSeconds());
			if(ratio > 1.0)
			{
				// The finish is recorded in RuntimeData first, so the callback and the redraw see
				// the updated data.
				UpradeLevel();
				taskFinish(this);
				this.UpdateUI();
				// The finish sound plays only while the dorm scene is showing.
				if (SceneMain.Get.current is SceneDorm)
				{
					SoundPlayer2D.Get.PlayOnce(ActorRes.LoadClip("se_finish"), 0f);
				}
			}
			else
			{
				ima_process.fillAmount = (float)ratio;
				// Remaining seconds use whole seconds and are clamped at 0 so rounding near the
				// end never shows a negative time.
				long remainedseconds = dormdata.timestamp + this.GetProcessingSeconds() - GenericHelper.Ticks2Secs(DateTime.Now.Ticks);
				if(remainedseconds < 0)
				{
					remainedseconds = 0;
				}
				txt_time.text = GenericHelper.GetFormatTime(remainedseconds, true);
			}
		}
	}
	
	void UpradeLevel()
	{
		if(dormdata == null)
		{
			return;
		}
        RuntimeData.DormTaskFinish(dormdata.id);
        SceneMain.Get.UpdateUI();
	}

	/// <summary>
	/// Only the first entry of dormConfig.unlock is checked, as {required dorm id: required level}.
	/// With no entries the dorm counts as unlocked and the out values stay 0, 0 and null.
	/// </summary>
	public bool GetUnlockInfo(out int unlockid, out int unlocklevel, out UserDormData unlockinfo)
	{
		unlockid = 0;
		unlocklevel = 0;
		unlockinfo = null;
		// 需要解锁信息的
		if(dormConfig.unlock.Count > 0)
		{
			foreach(int key in dormConfig.unlock.Keys)
			{
				unlockid = key;
				unlocklevel = dormConfig.unlock[key];
				break;
			}
			
			// Copied to a local because an out parameter cannot be captured by a lambda.
			int i = unlockid;
			unlockinfo = RuntimeData.userData.dormDataList.Find(x => x.id == i);
			// 条件未到达
			if(unlockinfo.level < unlocklevel)
			{
				return false;
			}
		}
		return true;
	}

	void OnStartTaskCallback()
	{

		if(dormdata == null)
		{
			return;
		}
		// Only an idle dorm starts a task; a locked dorm leaves the press without effect.
		if(dormdata.status == DataStatus.IDLE)
		{
			int unlockid;
			int unlocklevel;
			UserDormData unlockinfo;
			GameDB.Dorm unlockdormConfig = null;
			bool unlocked = GetUnlockInfo(out unlockid, out unlocklevel, out unlockinfo);
			if(!unlocked)
			{
				unlockdormConfig = RuntimeData.gameinfo.dorm.Find(x => x.id == unlockid);
			}else
			{
				
				// The start is recorded before the redraw and the callback, so both see the
				// processing state.
				RuntimeData.DormTaskStart(dormdata.id);
				this.UpdateUI();
				taskStart(this);
			}
		}

	}

	public void UpdateUI()
	{

		int unlockid;
		int unlocklevel;
		UserDormData unlockinfo;
		GameDB.Dorm unlockdormConfig = null;
		bool unlocked = GetUnlockInfo(out unlockid, out unlocklevel, out unlockinfo);
		if(!unlocked)
		{
			unlockdormConfig = RuntimeData.gameinfo.dorm.Find(x => x.id == unlockid);
		}
		

		txt_lv.text = string.Format("LV {0}", dormdata.level);
		if(unlocked)
		{
			int popular1 = ControlDorm.GetPopular(dormConfig, dormdata, dormdata.level);
			// Dorm id 1 uses its own text format for the popularity line.
			if (dormConfig.id == 1)
			{
				txt_desc2.text = string.Format(Str.txt_000007, popular1);
			}
			else
			{
				txt_desc2.text = string.Format(Str.txt_000007a, popular1);
			}
		}else
		{
			// When locked, the line names the required dorm and the level it must reach.
			txt_desc2.text = string.Format(Str.txt_000010, unlockdormConfig.name,  unlocklevel);
		}
		

		// Idle shows an empty bar and the full processing time; processing hands bar and countdown
		// to UpdateTime.
		if(dormdata.status == DataStatus.IDLE)
		{
			ima_process.fillAmount = 0;
			if(unlocked)
			{
				txt_status.text = string.Format(Str.txt_000009, dormConfig.name);
			}else
			{
				txt_status.text = Str.txt_000018;
			}
			
			long tsecond = GetProcessingSeconds();
			txt_time.text = GenericHelper.GetFormatTime(tsecond, true);
		}else if(dormdata.status == DataStatus.PROCESSING)
		{
			txt_status.text = string.Format(Str.txt_000008, dormConfig.name);
			
			this.UpdateTime();
		}
	}
}
