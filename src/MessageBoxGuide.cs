/*
 * Shows a guide popup with body text, footer text and one of four icons. Create stores the
 * arguments, records the box as its own static instance, separate from MessageBox, and calls
 * OnEnter. OnEnter instantiates "gui_guidewindow", binds the named children, wires the close
 * button and fills both texts. It then turns off every icon and re-enables only the one picked by
 * the icon number. Closing runs the callback first, then destroys the window and the host.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;


[AddComponentMenu("Game/States/MessageBox")]
public class MessageBoxGuide : SceneState
{
	public Image image_icon_trainning;
	public Button Button_close;
	public Image image_icon_company;
	public Image Image_bak;
	public Text Text_desc;
	public Text Text_desc2;
	public Image Image_title;
	public Image image_icon_job;
	public Image image_icon_stock;

	public GameObject uiprefab;
	protected static MessageBoxGuide m_instance = null;

	static public MessageBoxGuide Get {get {return m_instance;}}

	private string title;
	private string body;
	private string foot;
	private int icon;
	private bool center_txt;
	private System.Action onClose;
	/// <summary>
	/// icon 0 shows image_icon_job, 1 image_icon_trainning, 2 image_icon_stock and 3
	/// image_icon_company; any other value shows no icon. center_txt centres both the body and the
	/// footer.
	/// </summary>
	public static MessageBoxGuide Create(string title, string body,string foot, int icon, System.Action onClose, bool center_txt=false){
		GameObject container = new GameObject("MessageBoxGuide");
		MessageBoxGuide mb=container.AddComponent<MessageBoxGuide>();
		m_instance = mb;
		mb.title = title;
		mb.body = body;
		mb.foot = foot;
		mb.icon = icon;
		mb.center_txt = center_txt;
		mb.onClose = onClose;

		mb.OnEnter();
		return mb;
		
	}


	/// <summary>
	/// Private and run only from OnEnter, after uiroot exists.
	/// </summary>
	private void InitGUI()
	{
		Transform[] transforms=uiroot.GetComponentsInChildren<Transform>(true);
		foreach(Transform t in transforms)
		{
			if(t.name.CompareTo("image_icon_trainning")==0)
			{
				image_icon_trainning=t.GetComponent<Image>();
			}
			else if(t.name.CompareTo("Button_close")==0)
			{
				Button_close=t.GetComponent<Button>();
			}
			else if(t.name.CompareTo("image_icon_company")==0)
			{
				image_icon_company=t.GetComponent<Image>();
			}
			else if(t.name.CompareTo("Image_bak")==0)
			{
				Image_bak=t.GetComponent<Image>();
			}
			else if(t.name.CompareTo("Text_desc")==0)
			{
				Text_desc=t.GetComponent<Text>();
			}
			else if(t.name.CompareTo("Text_desc2")==0)
			{
				Text_desc2=t.GetComponent<Text>();
			}
			else if(t.name.CompareTo("Image_title")==0)
			{
				Image_title=t.GetComponent<Image>();
			}
			else if(t.name.CompareTo("image_icon_job")==0)
			{
				image_icon_job=t.GetComponent<Image>();
			}
			else if(t.name.CompareTo("image_icon_stock")==0)
			{
				image_icon_stock=t.GetComponent<Image>();
			}
		}
	}


	public override void OnEnter()
	{
		uiprefab = ResManager.LoadObject ("gui_guidewindow");
		uiroot=GameObject.Instantiate (uiprefab) as GameObject;
		// As in MessageBox, the animated part starts at zero scale.
		uiroot.GetComponentInChildren<Animator>().transform.localScale = new Vector3(0f, 0f, 0f);

		InitGUI ();

		Button_close.onClick.AddListener(CloseWindow);
		if(center_txt){
			Text_desc.alignment = TextAnchor.MiddleCenter;
			Text_desc2.alignment = TextAnchor.MiddleCenter;
		}
		Text_desc.text = body;
		Text_desc2.text = foot;

		// Clearing all four first means at most one icon ends up visible. For example, icon 2
		// leaves only image_icon_stock enabled.
		image_icon_job.enabled  = false;
		image_icon_trainning.enabled  = false;
		image_icon_stock.enabled  = false;
		image_icon_company.enabled  = false;

		if (icon == 0) {
			image_icon_job.enabled  = true;
		} else if (icon == 1) {
			image_icon_trainning.enabled  = true;
		} else if (icon == 2) {
			image_icon_stock.enabled  = true;
		} else if (icon == 3) {
			image_icon_company.enabled  = true;
		}

	}
	
	public override void OnUpdate()
	{
	}
	
	public override void OnLeave()
	{
	}
	
	
	/// <summary>
	/// The callback runs before the window and host are destroyed, so it may open another box.
	/// </summary>
	void CloseWindow(){
		if (onClose != null){
			onClose();
		}
		Destroy(uiroot);
		Destroy(gameObject);
	}
}
