/*
 * Plays a full-screen text sequence. Create loads "guide_text2", attaches this component and
 * gathers every child whose name starts with "Texts_". Each gathered text is made active but fully
 * transparent. Update fades the texts in one at a time, holds them, fades them and the background
 * out, then calls GameGuide.share.OnGuideTextFinish and destroys the UI.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[AddComponentMenu("Game/Guide/GameGuideTxt")]
public class GameGuideTxt : MonoBehaviour
{
	public List<Text> Texts_list = new List<Text>();
	public Image image_background;
	public GameObject go_root;
	public float alpha= 0;
	public float timer = 2.0f;
	private float speed = 0.8f;
	private int text_index = 0;

	protected int state = 0;
	void Start() {

	}
	public static GameGuideTxt Create() {
		GameObject go = UILoader.CreateUI ("guide_text2");
		GameGuideTxt mb=go.AddComponent<GameGuideTxt> ();
		mb.InitGUI();
		return mb;
	}

	public void InitGUI(){
		Transform[] transforms=this.GetComponentsInChildren<Transform>(true);
		foreach(Transform t in transforms){
			// List order follows the hierarchy traversal, and that order is the order the texts
			// fade in.
			if(t.name.StartsWith("Texts_")){
				Text txt=t.GetComponent<Text>();
				Texts_list.Add(txt);
				txt.gameObject.SetActive(true);
				txt.color=new Color (1f, 1f, 1f, 0f );
			}else if(t.name.CompareTo("go_root")==0){
				go_root=t.gameObject;
			}else if(t.name.CompareTo("image_background")==0){
				image_background=t.GetComponent<Image>();
			}
		}
	}

	// Update is called once per frame
	void Update() {
		if (state == 0) {
			 timer -= Time.deltaTime;
			// Each text gets 2 s. At speed 0.8 it reaches full alpha after 1.25 s and stays there
			// until the timer switches to the next text.
			if (text_index < Texts_list.Count) {
				alpha += speed * Time.deltaTime;
				if (alpha >= 1.0f) {
					alpha = 1.0f;
				}
				Texts_list[text_index].color= new Color(1f, 1f, 1f, alpha );
				if(timer < 0f){
					timer=2f;
					text_index+=1;
					alpha=0f;	
				}
			}else{
				// After the last text, everything holds for 3 s.
				timer=3.0f;
				state=1;
			}
		} else if (state == 1) {
			timer-=Time.deltaTime;
			if(timer<0f){
				state=2;
				alpha=1.0f;
			}
		} else if (state == 2) {
			// Fades from 1 to 0 in 1.25 s. The background only ever darkens toward transparent
			// black; it is never raised.
			alpha-=speed*Time.deltaTime;
			if(alpha<=0f){
				state=3;
			}
			foreach(Text text in Texts_list){
				text.color=new Color (1f, 1f, 1f, alpha);
				if(alpha<image_background.color.a){
					image_background.color=new Color (0f, 0f, 0f, alpha);
				}
			}
		} else if (state == 3) {
			GameGuide.share.OnGuideTextFinish();
			Destroy(this.gameObject,0.1f);
			// Moving past 3 makes the callback run once while the 0.1 s delayed Destroy is
			// pending.
			state ++;
		}
	}
}
