/*
 * Create instantiates the window's UI and binds its children by name; Init then wires the five
 * buttons and hides the window. Show takes the row that opened it, copies that row's stock and
 * resets the quantity, and the add and sub buttons change that quantity. Buy and sell pass the
 * quantity to RuntimeData. OnTraded then refreshes this window, the opening row and the main
 * scene, and plays the money sound. Close hides the window and sets SceneStock's status back to 0.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The stock trade window: buys or sells a quantity of one stock at today's price. Prices stand
/// still while it is open (SceneStock.status 1) and move again when it closes.
/// </summary>
[AddComponentMenu("Game/Control/ControlStockBuy")]
public class ControlStockBuy : MonoBehaviour
{
    /// <summary>
    /// Builds the window hidden; SceneStock makes it once and keeps it.
    /// </summary>
    public static ControlStockBuy Create()
    {
        GameObject go = UILoader.CreateUI("gui_stock_buy");
        ControlStockBuy wnd = go.AddComponent<ControlStockBuy>();
        wnd.Init();
        return wnd;
    }

    void Init()
    {
        // Passing true includes inactive children, so a control under a hidden child is still
        // found; if a name appears twice, the last match is kept.
        Transform[] allTransform = this.gameObject.GetComponentsInChildren<Transform>(true);
        foreach (Transform child in allTransform)
        {
            if (child.name.CompareTo("Image_bak") == 0)
            {
                Image_bak = child.GetComponent<Image>();
            }
            else if (child.name.CompareTo("Text_stock_name") == 0)
            {
                Text_stock_name = child.GetComponent<Text>();
            }
            else if (child.name.CompareTo("Text_stock_price") == 0)
            {
                Text_stock_price = child.GetComponent<Text>();
            }
            else if (child.name.CompareTo("Text_have") == 0)
            {
                Text_have = child.GetComponent<Text>();
            }
            else if (child.name.CompareTo("Text_number") == 0)
            {
                Text_number = child.GetComponent<Text>();
            }
            else if (child.name.CompareTo("Button_add") == 0)
            {
                Button_add = child.GetComponent<Button>();
            }
            else if (child.name.CompareTo("Button_sub") == 0)
            {
                Button_sub = child.GetComponent<Button>();
            }
            else if (child.name.CompareTo("Button_purchase") == 0)
            {
                Button_purchase = child.GetComponent<Button>();
            }
            else if (child.name.CompareTo("Button_sell") == 0)
            {
                Button_sell = child.GetComponent<Button>();
            }
            else if (child.name.CompareTo("Button_close") == 0)
            {
                Button_close = child.GetComponent<Button>();
            }
        }

        // Each of the five buttons named above must exist as a child with a Button component,
        // since the lookup leaves a missing one null.
        AutoScrollRect.SetButtonAction(Button_add, OnAdd);
        AutoScrollRect.SetButtonAction(Button_sub, OnSub);
        AutoScrollRect.SetButtonAction(Button_purchase, OnBuy);
        AutoScrollRect.SetButtonAction(Button_sell, OnSell);
        AutoScrollRect.SetButtonAction(Button_close, Close);

        gameObject.SetActive(false);
    }

    /// <summary>
    /// The row that opened the window; it is refreshed after each trade so its holdings match.
    /// </summary>
    ControlStock m_control;
    GameDB.Stock m_stock;
    int m_number;

    /// <summary>
    /// Opens the window for the row's stock with a quantity of 1.
    /// </summary>
    public void Show(ControlStock cs)
    {
        m_control = cs;
        m_stock = cs.m_stock;
        // Every Show starts from 1, whatever quantity the last use left.
        m_number = 1;

        UpdateUI();
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
        SceneStock.share.status = 0;
    }

    void OnAdd()
    {
        m_number++;
        UpdateUI();
    }

    void OnSub()
    {
        m_number--;
        // The quantity never goes below 1 and has no upper bound here; how much can be bought is
        // left to OnBuyStock.
        if (m_number < 1)
        {
            m_number = 1;
        }
        UpdateUI();
    }

    /// <summary>
    /// OnBuyStock itself refuses when money is short.
    /// </summary>
    void OnBuy()
    {
        RuntimeData.OnBuyStock(m_stock, m_number);
        OnTraded();
    }

    /// <summary>
    /// Sells at most the shares held, since OnSellStock does not check them.
    /// </summary>
    void OnSell()
    {
        // Holding 3 shares with a quantity of 5 sells 3; holding none returns here with no refresh
        // and no sound.
        int number = Math.Min(m_number, RuntimeData.stock_number(m_stock.id));
        if (number <= 0)
        {
            return;
        }
        RuntimeData.OnSellStock(m_stock, number);
        OnTraded();
    }

    void OnTraded()
    {
        UpdateUI();
        m_control.UpdateUI();
        // Trades change money and holdings, so the main scene is refreshed along with the window
        // and the row.
        SceneMain.Get.UpdateUI();
        SoundPlayer2D.Get.PlayOnce(ActorRes.LoadClip("se_money"), 0);
    }

    void UpdateUI()
    {
        Text_stock_name.text = m_stock.name;
        // Prints two decimals, so a price of 12.5 shows as "12.50".
        Text_stock_price.text = string.Format("{0:F2}", RuntimeData.stock_price(m_stock.id, 0));
        // The holding count goes through the same formatter as money amounts.
        Text_have.text = string.Format("当前持仓:{0}", RuntimeData.get_money_str(RuntimeData.stock_number(m_stock.id)));
        Text_number.text = m_number.ToString();
    }

    public Image Image_bak;
    public Text Text_stock_name;
    public Text Text_stock_price;
    public Text Text_have;
    public Text Text_number;
    public Button Button_add;
    public Button Button_sub;
    public Button Button_purchase;
    public Button Button_sell;
    public Button Button_close;
}
