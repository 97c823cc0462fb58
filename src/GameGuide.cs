/*
 * Runs the tutorial as a state machine keyed by RuntimeData.userData.userGuide.index and step.
 * OnEnterGame builds the "guide_text" UI once and, for index 0, hides the main and handbill UI.
 * OnUpdateGame is polled each frame and dispatches on index. Stage 0 plays lines from the guide
 * text table with guide_id 1, then shows a message box. It then starts GameGuideTxt, whose
 * fade-out calls back OnGuideTextFinish to move on. Awake publishes the instance through share, so
 * the last instance to wake is the one others reach.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System;
using UnityEngine.UI;
using GameDB;

[AddComponentMenu("Game/GameGuide")]
public class GameGuide : MonoBehaviour
{
	protected static GameGuide m_instance = null;
	public static GameGuide share{
		get
		{
			return m_instance;
		}
	}
	/// <summary>
	/// share stays null until some instance has run Awake.
	/// </summary>
	void Awake(){
		m_instance = this;
	}
	GameObject m_uiroot;
	public GameObject go_root;
	public Text Text_desc;
	int m_speakIndex=0;
	float m_speakTimer=0;
	public bool lock_winxin;
	public bool runlevelup2;
	public bool runlevelup3;
	public bool runlevelup4;
	public bool runlevelup5;
	public bool runlevelup6;
	int m_state=0;
	bool m_resLoaded;
	/// <summary>
	/// Needs m_uiroot, which only OnEnterGame sets before calling this.
	/// </summary>
	public void InitGUI(){
		Transform[] transforms=m_uiroot.GetComponentsInChildren<Transform>(true);
		foreach(Transform t in transforms){
			if(t.name.CompareTo("go_root")==0){
				go_root=t.gameObject;
			}else if(t.name.CompareTo("Text_desc")==0){
				Text_desc=t.GetComponent<Text>();
			}
		}
		// Text_desc acts as a hidden template; each spoken line is a clone that is activated
		// separately.
		Text_desc.gameObject.SetActive (false);
	}
	public void OnEnterGame(){
		if (RuntimeData.userData.userGuide.IsAllFinish()) {
			return;
		}
		// The guard stops the UI from being created twice if OnEnterGame runs again on this
		// instance.
		if(!m_resLoaded){
			m_resLoaded=true;
			m_uiroot=UILoader.CreateUI ("guide_text");
			InitGUI ();
		}
		// Indexes 1 and 2 need no setup on entry.
		if (RuntimeData.userData.userGuide.index == 0) {
			OnEnterStage0 ();
		} else if (RuntimeData.userData.userGuide.index == 1) {
		} else if (RuntimeData.userData.userGuide.index == 2) {
		}
	}

	void OnEnterStage0(){
		SceneMain.Get.Guide_HideAllUI ();
		SceneHandbill.Get.Guide_HideAllUI ();
	}
	/// <summary>
	/// Returns true when index is 0, 1 or 2, or when any runlevelup flag is set, even though those
	/// flag branches do nothing. It returns false otherwise.
	/// </summary>
	public bool OnUpdateGame(){
		if (RuntimeData.userData.userGuide.index == 0) {
			OnUpdateStage0();
		}else if(RuntimeData.userData.userGuide.index == 1) {
			OnUpdateStage1();
		}else if (RuntimeData.userData.userGuide.index == 2) {
			OnUpdateStage2();
		}else if(runlevelup2){
		}else if(runlevelup3){
		}else if(runlevelup4){
		}else if(runlevelup5){
		}else if(runlevelup6){
		}else{
			return false;
		}
		return true;
	}

	bool soundplayed=false;

	void OnUpdateStage0(){
		// The flag limits these clips to the first stage-0 frame of this instance.
		if (!soundplayed) {
			UnityEngine.AudioClip radioClip = ActorRes.LoadClip ("se_train_coming");
			SoundPlayer2D.Get.PlayOnce (radioClip, 0.1f);
			SoundPlayer2D.Get.PlayOnce (ActorRes.LoadClip ("se_announcer"), radioClip.length);
			soundplayed = true;
		}
		if (RuntimeData.userData.userGuide.step == 0) {
			m_speakTimer -= Time.deltaTime;
			List<GuideTxt> lsGuideTxt = RuntimeData.gameinfo.guidetxt.FindAll (x => x.guide_id == 1);
			if(m_speakTimer < 0f && m_speakIndex < lsGuideTxt.Count)
			{
				m_speakTimer = 2.5f;
				GameObject new_txt = GenericHelper.AddChild(go_root.transform, Text_desc.gameObject, false);
				new_txt.SetActive (true);
				new_txt.GetComponent<Text> ().text = lsGuideTxt[m_speakIndex].content;
				m_speakIndex ++;
				Destroy (new_txt, 4.0f);
			}else if(m_speakTimer < 0f && m_speakIndex == lsGuideTxt.Count){
				m_speakTimer = 1.5f;
				m_speakIndex ++;
			}else if(m_speakTimer<0f){
				// The 2 s left on the timer becomes the delay before the step-1 popup.
				m_speakTimer = 2f;
				m_speakIndex = 0;
				RuntimeData.userData.userGuide.step++;	
				SceneHandbill.Get.Guide_ShowWeixin(); // 显示绿色萎信捷径
				SoundPlayer2D.Get.PlayOnce(ResManager.Load<AudioClip> ("se_weixin_alarm"), 0);
			}
		} else if (RuntimeData.userData.userGuide.step == 1) {
			m_speakTimer -= Time.deltaTime;
			if(m_speakTimer<0f){
				// Step moves to 2 before the box opens, so the popup is created only once. The
				// move from 2 to 3 happens only in the box's close callback.
				RuntimeData.userData.userGuide.step++;	
				SoundPlayer2D.Get.PlayOnce (ResManager.Load<AudioClip>  ("se_window_popup"), 0f);
				MessageBox.Create ("温馨提示", "萎信响了，快看看有什么消息吧！你现在身边只有1块钱，说不定可以通过萎信找人给你转点钱救急一下。", () => {
					RuntimeData.userData.userGuide.step++;	
					lock_winxin=true;
					SceneHandbill.Get.Guide_EnableWeixin();
				}, true);
			}
		} else if (RuntimeData.userData.userGuide.step == 2) {

		} else if (RuntimeData.userData.userGuide.step == 3) {

		} else if (RuntimeData.userData.userGuide.step == 4) {
			// Closes stage 0 by moving index to 1 and releasing lock_winxin. It then starts the
			// fading text overlay, which later calls OnGuideTextFinish.
			RuntimeData.userData.userGuide.step = 0;
			RuntimeData.userData.userGuide.index++;
			lock_winxin = false;
			GameGuideTxt.Create();
		}
		// Walkers are spawned and updated on every stage-0 frame, whatever the step.
		SceneHandbill.Get.Guide_SpawnWalkers ();
		SceneHandbill.Get.GuideUpdateWalkers ();
	}

	/// <summary>
	/// index is raised twice: from 1 to 2 here and to 3 when the box closes. After that,
	/// OnUpdateGame only reacts to the runlevelup flags. Saving comes last, so the stored data
	/// includes the advanced index.
	/// </summary>
	public void OnGuideTextFinish(){
		RuntimeData.userData.userGuide.step = 0;
		RuntimeData.userData.userGuide.index++;
		MessageBox.Create ("温馨提示", "你终于有传单了！但还不要高兴的太早。只有把他们发出去，才有可能找到工作。看到路人，点击“发”就能把传单发出去。但要小心城管，遇到他们的时候，点住“不发”，等到他们离开后才安全。", () => {
			SceneMain.Get.Guide_ShowAllUI();
			SceneHandbill.Get.Guide_ShowAll();
			SceneMain.Get.pause=false;
			RuntimeData.userData.userGuide.index++;
			SceneMain.Get.UpdateUI ();
			RuntimeData.SaveWeixinData ();
			RuntimeData.SaveData ();
		}, true);
	}
	/// <summary>
	/// Stages 1 and 2 only keep the walkers moving while step is 0.
	/// </summary>
	void OnUpdateStage1(){
		if (RuntimeData.userData.userGuide.step == 0) {
			SceneHandbill.Get.GuideUpdateWalkers ();
		}
	}
	void OnUpdateStage2(){
		if (RuntimeData.userData.userGuide.step == 0) {
			SceneHandbill.Get.GuideUpdateWalkers ();
		}
	}
}
