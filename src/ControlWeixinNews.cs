/*
 * Binds and fills the widgets of one news entry. Attach adds the component to a GameObject and
 * runs InitGUI at once. InitGUI walks the whole child hierarchy and assigns each public field from
 * the child with exactly that name. Set then keeps the news item and friend and writes the title,
 * content and icon into the bound widgets. Set needs InitGUI to have bound Text_news_title,
 * Text_news_content and Image_news_icon, so the order is Attach (or InitGUI) and then Set.
 */
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.UI;
using GameDB;

public class ControlWeixinNews : MonoBehaviour
{
	/// <summary>
	/// Assigned by Set along with weifriend, to record which entry and sender this widget is
	/// showing.
	/// </summary>
	WeiNews weinews=null;
	WeiFriend weifriend=null;
	public Text Text_name;
	public Text Text_b_chat_content;
	public Text Text_news_title;
	public Image Image_b_icon;
	public Button button_a_chat;
	public Text Text_time;
	public GameObject panel_main;
	public Text Text_title;
	public Text Text_news_content;
	public Image ima_panel;
	public ScrollRect wnd_news;
	public GridLayoutGroup grid_stock;
	public Button button_msg;
	public ScrollRect wnd_scroll;
	public Button button_news;
	public Button button_b_chat;
	public Image Image_a_chat_frame;
	public Image Image_news_icon;
	public Button Button_close;
	public GridLayoutGroup grid_chat;
	public Text Text_a_chat_content;
	public Image Image_a_icon;
	public ScrollRect wnd_chat;
	public Image Image_icon;
	public Image Image_b_chat_frame;
	public GridLayoutGroup grid_news;
	public void InitGUI()
	{
		// Passing true also returns inactive children and this object's own transform. Later
		// matches overwrite earlier ones, so if two children share a name the last one visited
		// wins. A field whose name is not found keeps its previous value.
		Transform[] transforms=this.GetComponentsInChildren<Transform>(true);
		foreach(Transform t in transforms)
		{
			if(t.name.CompareTo("Text_name")==0)
			{
				// GetComponent yields null if the child with this name has no Text, and a later
				// Set would then fail on it.
				Text_name=t.GetComponent<Text>();
			}
			else if(t.name.CompareTo("Text_b_chat_content")==0)
			{
				Text_b_chat_content=t.GetComponent<Text>();
			}
			else if(t.name.CompareTo("Text_news_title")==0)
			{
				Text_news_title=t.GetComponent<Text>();
			}
			else if(t.name.CompareTo("Image_b_icon")==0)
			{
				Image_b_icon=t.GetComponent<Image>();
			}
			else if(t.name.CompareTo("button_a_chat")==0)
			{
				button_a_chat=t.GetComponent<Button>();
			}
			else if(t.name.CompareTo("Text_time")==0)
			{
				Text_time=t.GetComponent<Text>();
			}
			else if(t.name.CompareTo("panel_main")==0)
			{
				// Only this field stores the GameObject itself rather than a component on it.
				panel_main=t.gameObject;
			}
			else if(t.name.CompareTo("Text_title")==0)
			{
				Text_title=t.GetComponent<Text>();
			}
			else if(t.name.CompareTo("Text_news_content")==0)
			{
				Text_news_content=t.GetComponent<Text>();
			}
			else if(t.name.CompareTo("ima_panel")==0)
			{
				ima_panel=t.GetComponent<Image>();
			}
			else if(t.name.CompareTo("wnd_news")==0)
			{
				wnd_news=t.GetComponent<ScrollRect>();
			}
			else if(t.name.CompareTo("grid_stock")==0)
			{
				grid_stock=t.GetComponent<GridLayoutGroup>();
			}
			else if(t.name.CompareTo("button_msg")==0)
			{
				button_msg=t.GetComponent<Button>();
			}
			else if(t.name.CompareTo("wnd_scroll")==0)
			{
				wnd_scroll=t.GetComponent<ScrollRect>();
			}
			else if(t.name.CompareTo("button_news")==0)
			{
				button_news=t.GetComponent<Button>();
			}
			else if(t.name.CompareTo("button_b_chat")==0)
			{
				button_b_chat=t.GetComponent<Button>();
			}
			else if(t.name.CompareTo("Image_a_chat_frame")==0)
			{
				Image_a_chat_frame=t.GetComponent<Image>();
			}
			else if(t.name.CompareTo("Image_news_icon")==0)
			{
				Image_news_icon=t.GetComponent<Image>();
			}
			else if(t.name.CompareTo("Button_close")==0)
			{
				Button_close=t.GetComponent<Button>();
			}
			else if(t.name.CompareTo("grid_chat")==0)
			{
				grid_chat=t.GetComponent<GridLayoutGroup>();
			}
			else if(t.name.CompareTo("Text_a_chat_content")==0)
			{
				Text_a_chat_content=t.GetComponent<Text>();
			}
			else if(t.name.CompareTo("Image_a_icon")==0)
			{
				Image_a_icon=t.GetComponent<Image>();
			}
			else if(t.name.CompareTo("wnd_chat")==0)
			{
				wnd_chat=t.GetComponent<ScrollRect>();
			}
			else if(t.name.CompareTo("Image_icon")==0)
			{
				Image_icon=t.GetComponent<Image>();
			}
			else if(t.name.CompareTo("Image_b_chat_frame")==0)
			{
				Image_b_chat_frame=t.GetComponent<Image>();
			}
			else if(t.name.CompareTo("grid_news")==0)
			{
				grid_news=t.GetComponent<GridLayoutGroup>();
			}
		}
	}
	/// <summary>
	/// Calls InitGUI straight after AddComponent, so every field is bound before the caller gets
	/// the control and can call Set.
	/// </summary>
	public static ControlWeixinNews Attach(GameObject go)
	{
		ControlWeixinNews control=go.AddComponent<ControlWeixinNews>();
		control.InitGUI();
		return control;
	}

	/// <summary>
	/// Fields are written in order, so if f is null the title and content are already set when
	/// f.icon throws.
	/// </summary>
	public void Set(WeiNews wn, WeiFriend f){
		weinews = wn;
		weifriend = f;
		Text_news_title.text = wn.title;
		Text_news_content.text = wn.content;
		// Appends the character 0 to the friend's icon name. An icon named "x" loads the sprite
		// resource "x0".
		Image_news_icon.sprite = ResManager.Load<Sprite> (f.icon + "0");
	}
}
