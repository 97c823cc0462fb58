/*
 * Shows one stock row in the stock scene. Attach stores the stock config and its SceneStock, binds
 * child widgets by name and then calls Set. Set hides the detail panel and wires the row's own
 * Button to toggle details and the buy button to open the scene's buy window, both through the
 * scene. UpdateUI fills in the current price, the percent change from the previous price, the
 * holding, the profit and the owned and rising hint icons.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("Game/States/ControlStock")]
public class ControlStock : MonoBehaviour {
	public Text Text_name;
	public Text text_stock_num;
	public Image image_stock_down;
	public Image Image_hint_rise;
	public Image Image_hint_have;
	public Image Image_title;
	public GridLayoutGroup grid_stock;
	public Text Text_price;
	public Text Text_stock_interest;
	public GameObject panel_main;
	public Button Button_buy;
	public ScrollRect wnd_scroll;
	public GameObject item_detail;
	public GameObject item_empty;
	public Button Button_inner_info;
	public Button button_stock;

	public Text Text_rate;

	public GameDB.Stock m_stock;
	/// <summary>
	/// Owning scene; the detail toggle and the buy window are both routed through it.
	/// </summary>
	SceneStock m_scene;
	
	public static ControlStock Attach(GameObject go, GameDB.Stock stock, SceneStock scenestock) {
		ControlStock ctrl = go.AddComponent<ControlStock>();
		
		ctrl.m_stock = stock;
		ctrl.m_scene = scenestock;
		ctrl.InitGUI();
		ctrl.Set();
		return ctrl;
	}
	
	public void InitGUI() {
		// GetComponentsInChildren includes this object's own Transform and inactive children; if
		// two share a name, the one visited last wins.
		Transform[] transforms = base.GetComponentsInChildren<Transform>(true);

		foreach(Transform obj in transforms)
		{
			if(obj.name.CompareTo("Text_name") == 0)
			{
				Text_name = obj.GetComponent<Text>();
			}
			if(obj.name.CompareTo("text_stock_num") == 0)
			{
				text_stock_num = obj.GetComponent<Text>();
			}
			if(obj.name.CompareTo("image_stock_down") == 0)
			{
				image_stock_down = obj.GetComponent<Image>();
			}
			if(obj.name.CompareTo("Image_hint_rise") == 0)
			{
				Image_hint_rise = obj.GetComponent<Image>();
			}
			if(obj.name.CompareTo("Image_hint_have") == 0)
			{
				Image_hint_have = obj.GetComponent<Image>();
			}
			if(obj.name.CompareTo("Image_title") == 0)
			{
				Image_title = obj.GetComponent<Image>();
			}
			if(obj.name.CompareTo("grid_stock") == 0)
			{
				grid_stock = obj.GetComponent<GridLayoutGroup>();
			}
			if(obj.name.CompareTo("Text_price") == 0)
			{
				Text_price = obj.GetComponent<Text>();
			}
			if(obj.name.CompareTo("Text_stock_interest") == 0)
			{
				Text_stock_interest = obj.GetComponent<Text>();
			}
			if(obj.name.CompareTo("panel_main") == 0)
			{
				panel_main = obj.gameObject;
			}
			if(obj.name.CompareTo("Button_buy") == 0)
			{
				Button_buy = obj.GetComponent<Button>();
			}
			if(obj.name.CompareTo("wnd_scroll") == 0)
			{
				wnd_scroll = obj.GetComponent<ScrollRect>();
			}
			if(obj.name.CompareTo("item_detail") == 0)
			{
				item_detail = obj.gameObject;
			}
			if(obj.name.CompareTo("item_empty") == 0)
			{
				item_empty = obj.gameObject;
			}
			if(obj.name.CompareTo("Button_inner_info") == 0)
			{
				Button_inner_info = obj.GetComponent<Button>();
			}
			if(obj.name.CompareTo("button_stock") == 0)
			{
				button_stock = obj.GetComponent<Button>();
			}
			if(obj.name.CompareTo("Text_rate") == 0)
			{
				Text_rate = obj.GetComponent<Text>();
			}
		}
	}
	
	public void Set() {
		Text_name.text = m_stock.name;
		
		item_detail.SetActive(false);
		
		// This replaces any button bound by name in InitGUI with the Button on this row's own
		// object, so a click anywhere on the row toggles the details.
		button_stock = this.GetComponent<Button>();
		AutoScrollRect.SetButtonAction(button_stock, () => {
			OnShowDetail();
		});

		AutoScrollRect.SetButtonAction(Button_buy, () => {
			OnShowBuyWindow();
		});

		UpdateUI();
	}
	
	public bool showDetail = false;
	/// <summary>
	/// Opening refreshes the holding and profit text so the panel shows the current values; closing
	/// only hides it, and the scene is told either way.
	/// </summary>
	public void OnShowDetail() {
		if(!showDetail) {
			item_detail.SetActive(true);
			showDetail = true;
			m_scene.ShowDetail(this, true);
			
			text_stock_num.text = string.Format("当前持仓:{0}", RuntimeData.get_money_str(RuntimeData.stock_number(m_stock.id)));
			Text_stock_interest.text = string.Format("盈利:{0:F2}", RuntimeData.get_money_str((int)RuntimeData.stock_interest(m_stock.id)));
			
		}else {
			item_detail.SetActive(false);
			showDetail = false;
			m_scene.ShowDetail(this, false);
		}
	}
	
	public void OnShowBuyWindow() {
		m_scene.OnShowBuyWindow(this);
	}
	
	public void UpdateUI() {
		Text_price.text = string.Format("{0:F2}", RuntimeData.stock_price(m_stock.id, 0));
		
		// The change is measured against the price at offset -1: 10 then 11 gives 0.1, shown as
		// "10.00%". A zero change counts as not falling, so the down icon stays hidden.
		float rate = (RuntimeData.stock_price(m_stock.id, 0) - RuntimeData.stock_price(m_stock.id, -1))
			/ RuntimeData.stock_price(m_stock.id, -1);
		Text_rate.text = string.Format("{0:F2}%", rate * 100.0f);
		//图标
		if(rate >= 0) {
			image_stock_down.gameObject.SetActive(false);
		}else {
			image_stock_down.gameObject.SetActive(true);
		}
		
		text_stock_num.text = string.Format("当前持仓:{0}", RuntimeData.get_money_str(RuntimeData.stock_number(m_stock.id)));
		Text_stock_interest.text = string.Format("盈利:{0:F2}", RuntimeData.get_money_str((int)RuntimeData.stock_interest(m_stock.id)));
		
		// With no holding record, or one with number 0, the owned hint is hidden; the rise hint
		// shows only while increase_timer is above 0.
		UserStock us = RuntimeData.userData.userStocks.Find(x => x.id == m_stock.id);
		if (us != null && us.number > 0)
		{
			Image_hint_have.enabled = true;
		}
		else
		{
			Image_hint_have.enabled = false;
		}
		
		if (us != null && us.increase_timer > 0)
		{
			Image_hint_rise.enabled = true;
		}
		else
		{
			Image_hint_rise.enabled = false;
		}
	}
}
