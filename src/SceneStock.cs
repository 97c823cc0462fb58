/*
 * Runs the stock screen as a scene state. On first entry it binds named UI children, clones a
 * hidden template button once per entry of RuntimeData.gameinfo.stock into a grid, creates one
 * shared buy window, and registers OnRefreshStockPrice as RuntimeData's stock update callback.
 * Each entry redraws every item and clears the flash on the main scene's stock icon. While status
 * is 0, OnUpdate asks RuntimeData to refresh prices every frame; OnShowBuyWindow sets status to 1,
 * which stops that refresh. Opening an item's detail moves the item_empty spacer in after it and
 * pushes later items one slot down.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Common.Res;

[AddComponentMenu("Game/States/SceneStock")]
public class SceneStock : SceneState {
	/// <summary>
	/// Set to this on every OnEnter, so static callers reach the most recently entered instance; it
	/// stays null until the first entry.
	/// </summary>
	public static SceneStock share = null;
	public GridLayoutGroup grid_stock;
	public GameObject panel_main;
	public GameObject item_empty;
	public Image image_stock_down;
	public Button button_stock;
	public Text Text_rate;
	public Text Text_price;
    public Button Button_buy;
    public Text Text_name;
    public Text Text_stock_interest;
    public Text text_stock_num;
    public ScrollRect wnd_scroll;
    public Image Image_hint_rise;
    public GameObject item_detail;
    public Image Image_hint_have;
    public Image Image_title;
    public Button Button_inner_info;
    /// <summary>
    /// Guards Init so binding, cloning and callback registration happen once per component, however
    /// often the state is entered.
    /// </summary>
    bool is_init = false;
    Text txt_title;
    List<ControlStock> itemlist;
    /// <summary>
    /// The item whose detail is open, kept so that opening another item first closes this one;
    /// cleared when a detail is hidden.
    /// </summary>
    ControlStock last_select_stock;
    ControlStockBuy stockbuyWnd;
    /// <summary>
    /// 0 lets OnUpdate refresh prices each frame; OnShowBuyWindow sets it to 1, which pauses the
    /// refresh.
    /// </summary>
    public int status = 0;

    public void InitStates() {

	}
    /// <summary>
    /// Walks every descendant, inactive ones included because of the true argument, and assigns a
    /// field on an exact name match. A name that is not found leaves the field as it was; if two
    /// children share a name, the later one in traversal order wins.
    /// </summary>
    public void InitGUI() {
        Transform[] children = this.uiroot.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < children.Length; i++)
        {
            if (children[i].name.CompareTo("grid_stock") == 0)
            {
                this.grid_stock = children[i].GetComponent<GridLayoutGroup>();
            }
            else if (children[i].name.CompareTo("panel_main") == 0)
            {
                this.panel_main = children[i].gameObject;
            }
            else if (children[i].name.CompareTo("item_empty") == 0)
            {
                this.item_empty = children[i].gameObject;
            }
            else if (children[i].name.CompareTo("image_stock_down") == 0)
            {
                this.image_stock_down = children[i].GetComponent<Image>();
            }
            else if (children[i].name.CompareTo("button_stock") == 0)
            {
                this.button_stock = children[i].GetComponent<Button>();
            }
            else if (children[i].name.CompareTo("Text_rate") == 0)
            {
                this.Text_rate = children[i].GetComponent<Text>();
            }
            else if (children[i].name.CompareTo("Text_price") == 0)
            {
                this.Text_price = children[i].GetComponent<Text>();
            }
            else if (children[i].name.CompareTo("Button_buy") == 0)
            {
                this.Button_buy = children[i].GetComponent<Button>();
            }
            else if (children[i].name.CompareTo("Text_name") == 0)
            {
                this.Text_name = children[i].GetComponent<Text>();
            }
            else if (children[i].name.CompareTo("Text_stock_interest") == 0)
            {
                this.Text_stock_interest = children[i].GetComponent<Text>();
            }
            else if (children[i].name.CompareTo("text_stock_num") == 0)
            {
                this.text_stock_num = children[i].GetComponent<Text>();
            }
            else if (children[i].name.CompareTo("wnd_scroll") == 0) {
                this.wnd_scroll = children[i].GetComponent<ScrollRect>();
            }
            else if (children[i].name.CompareTo("Image_hint_rise") == 0) {
                this.Image_hint_rise = children[i].GetComponent<Image>();
            }
            else if (children[i].name.CompareTo("item_detail") == 0) {
                this.item_detail = children[i].gameObject;
            }
            else if (children[i].name.CompareTo("Image_hint_have") == 0) {
                this.Image_hint_have = children[i].GetComponent<Image>();
            }
            else if (children[i].name.CompareTo("Image_title") == 0) {
                this.Image_title = children[i].GetComponent<Image>();
            }
            else if (children[i].name.CompareTo("Button_inner_info") == 0) {
                this.Button_inner_info = children[i].GetComponent<Button>();
            }

        }
    }

    /// <summary>
    /// Init must run first: on the first entry it assigns m_uiani from panel_main, which the Rebind
    /// below needs. Rebind resets the animator, so the panel animation replays on every entry.
    /// </summary>
    public override void OnEnter() {
        SceneStock.share = this;
        Debug.Log("SceneStock");
        Init();
        this.SetUIActiv(true);
        this.m_uiani.Rebind();

        // Redraws each item so that prices changed while the screen was closed show at once.
        foreach (ControlStock c in this.itemlist) {
            c.UpdateUI();
        }

        // The main scene flashes its stock icon; entering here marks the flash done, restores the
        // colour and removes the component so it stops. If no FlashImage is present, nothing
        // happens.
        FlashImage fi = SceneMain.Get.Image_stock.GetComponent<FlashImage>();
        if (fi != null) {
            fi.done = true;
            fi.ResetColor();
            GameObject.Destroy(fi);
        }
    }

    public override void OnUpdate() {
        if (this.status == 0) {
            RuntimeData.RefreshStockPrice();
        }
    }

    public override void OnLeave() {
        this.SetUIActiv(false);
    }

    void OnLevelLoaded() {
        
    }

    /// <summary>
    /// The flag is set before any work, so a second call returns at once even if the first call is
    /// still running.
    /// </summary>
    protected void Init() {
        if (this.is_init == true) {
            return;
        }
        this.is_init = true;
        this.InitGUI();

        // Scans m_uiroot rather than uiroot and hides the txt_hint and txt_title children,
        // including inactive ones.
        Transform[] children = this.m_uiroot.GetComponentsInChildren<Transform>(true);
        for (int i=0;i<children.Length;i++) {
            if(children[i].name.CompareTo("txt_hint")==0) {
                children[i].gameObject.SetActive(false);
            }
            else if (children[i].name.CompareTo("txt_title")==0) {
                children[i].gameObject.SetActive(false);
            }
        }

        CreateItems();

        // One buy window is created here and reused for every stock item.
        this.stockbuyWnd = ControlStockBuy.Create();

        this.m_uiani = this.panel_main.GetComponent<Animator>();
        // Plain assignment replaces any callback registered earlier, so only this scene's handler
        // receives the price updates.
        RuntimeData.stock_update_callback = new RuntimeData.VoidCallback(OnRefreshStockPrice);

        AutoScrollRect.SetButtonAction(Button_inner_info, OnStockTrick);
    }

    /// <summary>
    /// Hides the template button and the spacer so only clones show. For 5 stock entries it makes 5
    /// clones and sizes the grid for 5 rows, then scrolls back to the top.
    /// </summary>
    protected void CreateItems() {
        this.button_stock.gameObject.SetActive(false);
        this.item_empty.SetActive(false);
        int count = RuntimeData.gameinfo.stock.Count;
        this.itemlist = new List<ControlStock>();
        for (int i = 0; i < count; i++)
        {
            GameObject go = GameObject.Instantiate(this.button_stock.gameObject) as GameObject;
            go.transform.SetParent(this.grid_stock.transform);
            // SetParent keeps world scale by default, which can alter local scale; copying the
            // template's local scale makes clones match it.
            go.transform.localScale = this.button_stock.transform.localScale;
            go.SetActive(true);
            ControlStock cs = ControlStock.Attach(go, RuntimeData.gameinfo.stock[i], this);
            this.itemlist.Add(cs);
        }

        AutoScrollRect.SetFitHeight(this.grid_stock.gameObject, count, wnd_scroll);
        AutoScrollRect.ResetVerticalPosition(this.grid_stock);
	}

    /// <summary>
    /// On show, any other open detail is closed first, then the spacer is placed right after the
    /// chosen item and later items are pushed one index on. For an item at index 2, the spacer goes
    /// to 3 and each item found past 2 is moved one later. The height is then fitted for count + 1
    /// rows to make room for the spacer.
    /// </summary>
    public void ShowDetail(ControlStock currentstock, bool show) {
        int count = RuntimeData.gameinfo.stock.Count;

        if(show == true) {
            if(last_select_stock != null && last_select_stock != currentstock && last_select_stock.showDetail == true) {
                last_select_stock.OnShowDetail();
            }
            last_select_stock = currentstock;

            this.item_empty.transform.SetSiblingIndex(currentstock.transform.GetSiblingIndex() + 1);
            this.item_empty.SetActive(true);

            foreach(ControlStock cs in this.itemlist) {
                if(cs.transform.GetSiblingIndex() > currentstock.transform.GetSiblingIndex()) {
                    cs.transform.SetSiblingIndex(cs.transform.GetSiblingIndex() + 1);
                }
            }
            AutoScrollRect.SetFitHeight(this.grid_stock.gameObject, count + 1, wnd_scroll);

        } else {
            // Hiding reverses this: it clears the selection, hides the spacer, moves every later
            // item one index back and fits the height to count rows again.
            last_select_stock = null;
            this.item_empty.SetActive(false);
            foreach(ControlStock cs in this.itemlist) {
                if(cs.transform.GetSiblingIndex() > currentstock.transform.GetSiblingIndex()) {
                    cs.transform.SetSiblingIndex(cs.transform.GetSiblingIndex() - 1);
                }
            }
            AutoScrollRect.SetFitHeight(this.grid_stock.gameObject, count, wnd_scroll);
        }

    }

    /// <summary>
    /// Pauses the per-frame price refresh before opening the shared buy window for the chosen
    /// stock.
    /// </summary>
    public void OnShowBuyWindow(ControlStock cs) {
        status = 1;

        stockbuyWnd.Show(cs);
    }

    void OnStockTrick() {
        WndStockTrick.Get.ShowMe();
    }

    /// <summary>
    /// Called through RuntimeData.stock_update_callback; redraws every item from its current data.
    /// </summary>
    void OnRefreshStockPrice() {
        for(int i = 0; i < itemlist.Count; i++) {
            ControlStock ci = itemlist[i];
            ci.UpdateUI();
        }
    }

}
