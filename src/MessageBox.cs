/*
 * Shows a popup window with a title, body and close callback. Create makes a host GameObject,
 * stores the arguments, records the box as the static instance and calls OnEnter. OnEnter
 * instantiates "gui_window", binds the named children and wires the close button. Closing runs the
 * callback, then destroys the window and the host.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using UnityEngine.Events;


[AddComponentMenu("Game/States/MessageBox")]
public class MessageBox : SceneState
{
	public Image Image_bak;
	public Button Button_close;
	public Text Text_title;
	public Text Text_desc;
	public GameObject uiprefab;
	protected static MessageBox m_instance = null;

	static public MessageBox Get {get {return m_instance;}}


	private string title;
	private string body;
	private bool center_txt;
	private System.Action onClose;

	public static MessageBox Create(string title, string body,System.Action onClose, bool center_txt=false){
		GameObject container = new GameObject("MessageBox");
		MessageBox mb=container.AddComponent<MessageBox>();
		// Each Create replaces the instance, so Get refers to the most recent box.
		m_instance = mb;
		mb.title = title;
		mb.body = body;
		mb.center_txt = center_txt;
		mb.onClose = onClose;

		mb.OnEnter();
		return mb;

	}


	public void InitStates()
	{
	}

	public void InitGUI()
	{
		Transform[] transforms=uiroot.GetComponentsInChildren<Transform>(true);
		foreach(Transform t in transforms)
		{
			if(t.name.CompareTo("Image_bak")==0)
			{
				Image_bak=t.GetComponent<Image>();
			}
			else if(t.name.CompareTo("Button_close")==0)
			{
				Button_close=t.GetComponent<Button>();
			}
			else if(t.name.CompareTo("Text_title")==0)
			{
				Text_title=t.GetComponent<Text>();
			}
			else if(t.name.CompareTo("Text_desc")==0)
			{
				Text_desc=t.GetComponent<Text>();
			}
		}
	}

	public override void OnEnter()
	{
		uiprefab = ResManager.LoadObject ("gui_window");
		uiroot=GameObject.Instantiate (uiprefab) as GameObject;
		// The animated part of the window starts at zero scale.
		uiroot.GetComponentInChildren<Animator>().transform.localScale = new Vector3(0f, 0f, 0f);
		InitGUI ();

		Button_close.onClick.AddListener(CloseWindow);

		Text_title.text = title;
		// Without center_txt, the body keeps the alignment set in the prefab.
		if(center_txt){
			Text_desc.alignment = TextAnchor.MiddleCenter;
		}
		Text_desc.text = body;
	}
	
	public override void OnUpdate()
	{
	}
	
	public override void OnLeave()
	{
	}


	/// <summary>
	/// The callback runs before destruction, so it can open the next box, as the guide's chained
	/// popups do.
	/// </summary>
	void CloseWindow(){
		if (onClose != null){
			onClose();
		}
		Destroy(uiroot);
		Destroy(gameObject);
	}
}
