/*
 * Drives one job entry in the UI: starting timed work, showing its pay and skill needs, and ending
 * it. Attach adds the component, stores the start and finish callbacks and binds the child widgets
 * under its own GameObject by name. Set must follow: it finds the player's job record by id, wires
 * the upgrade button and redraws. A press starts the job only when it is idle and unlocked,
 * popularity covers its cost and the number of running jobs is under the limit; otherwise a
 * message or an ad window appears. OnUpdate must be called by the owner; when time runs out it
 * sets the job idle, ends it in RuntimeData and fires the finish callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("Game/Control/ControlJob")]
public class ControlJob : MonoBehaviour
{
    /// <summary>
    /// Signature shared by the start and finish callbacks; each gets the control that raised it.
    /// </summary>
    public  delegate void Callback(ControlJob controlljob);
    protected event Callback jobtart;
    protected event Callback jobFinish;
    public  static ControlJob Attach(GameObject go, Callback taskstart, Callback taskfinish)
    {
        ControlJob control = go.AddComponent<ControlJob>();

        // Both callbacks are invoked without a null check, so callers must pass non-null
        // delegates.
        control.jobtart = taskstart;
        control.jobFinish = taskfinish;
        control.Init();
        return control;
    }

    public void DestroyMe()
    {
        if (this.gameObject != null)
        {
            Destroy(this.gameObject);
        }
    }

    public GameObject uiroot;
    public Text txt_money_desc;
    public GameObject panel_main;
    public Button but_upgrade;
    public Image Image_skill1;
    public Text txt_status;
    public Image Image_skillicon1;
    public Text txt_title;
    public Text txt_require_lv2;
    public Text txt_require_lv;
    public Text txt_xuyao;
    public Image ima_process;
    public Text txt_time;
    public Image Image_skillicon2;
    public Text txt_lv;
    public Image ima_icon;
    public Image Image_skill2;

    public GameDB.Job jobConfig;
    public UserJobData jobData;


    public void Init()
    {
        uiroot = this.gameObject;
        // Inactive children are included; if two children share a name, the one visited last wins.
        Transform[] transforms = uiroot.GetComponentsInChildren<Transform>(true);

        foreach (Transform obj in transforms)
        {
			if (obj.name.CompareTo("txt_money_desc") == 0)
			{
				txt_money_desc = obj.GetComponent<Text>();
			}
			if (obj.name.CompareTo("panel_main") == 0)
			{
				panel_main = obj.gameObject;
			}
			if (obj.name.CompareTo("but_upgrade") == 0)
			{
				but_upgrade = obj.GetComponent<Button>();
			}
			if (obj.name.CompareTo("Image_skill1") == 0)
			{
				Image_skill1 = obj.GetComponent<Image>();
			}
			if (obj.name.CompareTo("txt_status") == 0)
            {
                txt_status = obj.GetComponent<Text>();
            }
			if (obj.name.CompareTo("Image_skillicon1") == 0)
			{
				Image_skillicon1 = obj.GetComponent<Image>();
			}
			if (obj.name.CompareTo("txt_title") == 0)
			{
				txt_title = obj.GetComponent<Text>();
			}
			if (obj.name.CompareTo("txt_require_lv2") == 0)
			{
				txt_require_lv2 = obj.GetComponent<Text>();
			}
			if (obj.name.CompareTo("txt_require_lv") == 0)
			{
				txt_require_lv = obj.GetComponent<Text>();
			}
			if (obj.name.CompareTo("txt_xuyao") == 0)
			{
				txt_xuyao = obj.GetComponent<Text>();
			}
			if (obj.name.CompareTo("ima_process") == 0)
			{
				ima_process = obj.GetComponent<Image>();
			}
			if (obj.name.CompareTo("txt_time") == 0)
			{
				txt_time = obj.GetComponent<Text>();
			}
			if (obj.name.CompareTo("Image_skillicon2") == 0)
			{
				Image_skillicon2 = obj.GetComponent<Image>();
			}
			if (obj.name.CompareTo("txt_lv") == 0)
			{
				txt_lv = obj.GetComponent<Text>();
			}
			if (obj.name.CompareTo("ima_icon") == 0)
			{
				ima_icon = obj.GetComponent<Image>();
			}
			if (obj.name.CompareTo("Image_skill2") == 0)
			{
				Image_skill2 = obj.GetComponent<Image>();
			}
		}
    }

    public void Set(GameDB.Job jobconfig)
    {
        jobConfig = jobconfig;
        // Find returns null when the player has no record with this id; UpdateUI reads
        // jobData.level, so the record must exist.
        jobData = RuntimeData.userData.jobDataList.Find(x => x.id == jobConfig.id);

        txt_title.text = jobConfig.name;
		txt_title.enabled = true;

		ima_icon.sprite = ResManager.LoadSprite(jobConfig.icon);
		// The button handler is bound in Set rather than Init, through
		// AutoScrollRect.SetButtonAction.
		AutoScrollRect.SetButtonAction(but_upgrade, () => {
			OnStartTaskCallback();
		});

		this.UpdateUI();
	}
	
	public void OnUpdate () {
		UpdateTime();
	}
	
	public long GetProcessingSeconds()
	{
		// Each unlocked trick entry with id 4 or 5 cuts the time by 20%, truncating after each
		// step: 100 s becomes 80 and then 64.
		long time = (long)GenericHelper.GetMulValue(jobConfig.time, jobConfig.time_mul, jobData.level);
		List<UserTrick> list = RuntimeData.userData.trickDataList;
		foreach(UserTrick item in list) {
			if(item.id == 4 &&
			   item.unlocked == true) {
				time = (long)(time * 0.8f);
			} else if(item.id == 5 &&
					  item.unlocked == true) {
				time = (long)(time * 0.8f);
			}
		}
		return time;
	}
	
	public static int GetPay(GameDB.Job jobconfig, int level) {
		return (int)GenericHelper.GetMulValue(jobconfig.pay, jobconfig.pay_mul, level);
	}
	void UpdateTime()
	{
		if(jobData.status == DataStatus.PROCESSING)
		{
			// Progress is elapsed ticks since the stored start second over total ticks: 45 s into
			// a 90 s job gives 0.5.
			double ratio = (double)(DateTime.Now.Ticks - GenericHelper.Secs2Ticks(jobData.timestamp))/(double)GenericHelper.Secs2Ticks(this.GetProcessingSeconds());
			if(ratio > 1.0)
			{
				// The status is set to IDLE here, before RuntimeData.OnEndJob, so the callback and
				// the redraw see an idle job.
				jobData.status = DataStatus.IDLE;
				UpradeLevel();
				jobFinish(this);
				this.UpdateUI();
				// The finish sound plays only while the works scene is showing.
				if (SceneMain.Get.current is SceneWorks)
				{
					SoundPlayer2D.Get.PlayOnce(ActorRes.LoadClip("se_finish"), 0f);
				}
			}else
			{
				ima_process.fillAmount = (float)ratio;
				// Remaining seconds are clamped at 0 so the countdown never goes negative.
				long remainedseconds = jobData.timestamp + this.GetProcessingSeconds() - GenericHelper.Ticks2Secs(DateTime.Now.Ticks);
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
		if(jobData == null)
		{
			return;
		}
        RuntimeData.OnEndJob(jobData.id);
	}
	
	void OnStartTaskCallback()
	{
		if(jobData == null)
		{
			return;
		}
		if (jobData.status == DataStatus.IDLE)
		{
			bool unlocked = jobData.unlocked;
			if(!unlocked)
			{
				return;
			}
			// With too little popularity, an ad offer is shown only once popular_timestamp has
			// passed. Before then, a plain message is shown.
			if(RuntimeData.userData.usermain.popular < jobConfig.cost_popular)
			{
				long now = GenericHelper.Ticks2Secs(DateTime.Now.Ticks);
				if (now < RuntimeData.userData.userAd.popular_timestamp)
				{
					MessageBox.Create("打工",
					                  "人气不足!",
					                  null, true);
				}
				else
				{
					ADVideoWindow.share.Show(ADStatus.EXTRA_REWARD1, 2);
				}
				return;
			}
			// Running jobs are counted across every unlocked job record: with a limit of 2 and two
			// jobs running, a third start is refused.
			int jobcount = 0;
			foreach (UserJobData item in RuntimeData.userData.jobDataList)
			{
				if (item.unlocked && (item.status == DataStatus.PROCESSING))
                {
					jobcount++;
                }
			}
			int max_job = RuntimeData.get_total_can_do_jobs();
			if (jobcount >= max_job)
			{
				MessageBox.Create("打工",
					              string.Format("当前只能同时打{0}份工!", max_job),
				                  null, true);
				return;
			}
			// When OnResetWorkTimes returns true, a new handbill is made and its window opens
			// before the job starts.
			if (RuntimeData.userData.userAd.OnResetWorkTimes())
			{
				RuntimeData.userData.userAd.NewHandbill();
				WndHandbillEvent.Create();
			}
			// The start is recorded before the redraw and the callback, so both see the processing
			// state.
			RuntimeData.OnStartJob(jobData.id);
			UpdateUI();
			jobtart(this);
		}

	}

	public void UpdateUI()
	{
		txt_money_desc.text = string.Format("软妹币 {0}", GetPay(jobConfig, jobData.level));

		// Each skill requirement is read as [skill id, required level]; a level above 0 shows the
		// skill icon and its level.
		int[] unlock1 = GenericHelper.GetKeyValue(jobConfig.skill1_level);
		int[] unlock2 = GenericHelper.GetKeyValue(jobConfig.skill2_level);
		if (unlock1[1] > 0)
		{
			txt_xuyao.text = Str.txt_000016;
			Image_skill1.gameObject.SetActive(true);
			txt_require_lv.text = string.Format("LV {0}", unlock1[1]);
			GameDB.Skill skill1 = RuntimeData.gameinfo.skill.Find(x => x.id == unlock1[0]);
			Image_skillicon1.sprite = ResManager.Load<Sprite>(skill1.icon_sm);
		}
		else
		{
			// The requirement label switches only on the first skill; the second only shows or
			// hides its own icon.
			txt_xuyao.text = Str.txt_000017;
			txt_require_lv.text = string.Empty;
			Image_skill1.gameObject.SetActive(false);
		}
		if (unlock2[1] > 0)
		{
            Image_skill2.gameObject.SetActive(true);
            txt_require_lv2.text = string.Format("LV {0}", unlock2[1]);
			GameDB.Skill skill2 = RuntimeData.gameinfo.skill.Find(x => x.id == unlock2[0]);
			Image_skillicon2.sprite = ResManager.Load<Sprite>(skill2.icon_sm);
        }
        else
        {
            txt_require_lv2.text = string.Empty;
            Image_skill2.gameObject.SetActive(false);
        }

		txt_lv.text = string.Format("LV {0}", jobData.level);

		
		bool unlocked = jobData.unlocked;
		// Idle shows an empty bar, the popularity cost or a locked label, and the full time;
		// processing defers to UpdateTime.
		if(jobData.status == DataStatus.IDLE)
		{
			ima_process.fillAmount = 0;
			if(unlocked)
			{
                txt_status.text = string.Format("消耗人气\n-{0}", jobConfig.cost_popular);
            }else
			{
                txt_status.text = Str.txt_000018;
            }
            

            long tsecond = GetProcessingSeconds();

            txt_time.text = GenericHelper.GetFormatTime(tsecond, true);
		}else if(jobData.status == DataStatus.PROCESSING)
		{
			txt_status.text = string.Format(Str.txt_000008, jobConfig.name);
			UpdateTime();
		}
	}
}
