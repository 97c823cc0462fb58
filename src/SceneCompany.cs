/*
 * Drives the company screen, where each entry in the company config gets one row in a grid. On the
 * first entry, Init finds the widgets by child name under the UI root, hides the go_item template
 * and clones it once per config entry, with each clone driven by a ControlCompany. On every entry
 * the title and hint are reset, the UI is shown, the animator is rebound and each row refreshes.
 * The flash effect is removed from the main scene's company image. OnUpdate passes every tick to
 * the rows, so it needs itemlist, which Init builds during OnEnter.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("Game/Tools/SceneCompany")]
public class SceneCompany : SceneState
{
    /// <summary>
    /// InitGUI overwrites each of these when a child with the same name exists; if none does, any
    /// value set in the inspector stays.
    /// </summary>
    public UnityEngine.UI.Image ima_panel;
    public UnityEngine.UI.Text txt_controltitle;
    public UnityEngine.UI.Text txt_lv;
    public UnityEngine.UI.Image ima_icon;
    public UnityEngine.UI.Text Text_extends;
    public UnityEngine.UI.Button but_extends;
    public UnityEngine.UI.Text txt_title;
    public UnityEngine.GameObject panel_main;
    public UnityEngine.UI.Button but_upgrade;
    public UnityEngine.UI.Text txt_hint;
    public UnityEngine.UI.GridLayoutGroup grid_layout;
    public UnityEngine.UI.Text Text_effect;
    public UnityEngine.GameObject go_item;
    public UnityEngine.UI.Image ima_process;

    /// <summary>
    /// Guards Init so the grid is built once per instance; itemlist stays null until CreateItems
    /// runs.
    /// </summary>
    bool is_init = false;
    GameObject prefab;
    List<ControlCompany> itemlist;


    public void InitStates()
    {
        
    }

    public void InitGUI()
    {
        // Passing true includes inactive children, so widgets under hidden panels are still found;
        // the checks below don't stop at the first match, so when two children share a name the
        // later one wins.
        Transform[] coms = uiroot.GetComponentsInChildren<Transform>(true);
        foreach (Transform com in coms)
        {
            if (com.name.CompareTo("ima_panel") == 0)
            {
                ima_panel = com.GetComponent<Image>();
            }

            if (com.name.CompareTo("txt_controltitle") == 0)
            {
                txt_controltitle = com.GetComponent<Text>();
            }

            if (com.name.CompareTo("txt_lv") == 0)
            {
                txt_lv = com.GetComponent<Text>();
            }

            if (com.name.CompareTo("ima_icon") == 0)
            {
                ima_icon = com.GetComponent<Image>();
            }

            if (com.name.CompareTo("Text_extends") == 0)
            {
                Text_extends = com.GetComponent<Text>();
            }

            if (com.name.CompareTo("but_extends") == 0)
            {
                but_extends = com.GetComponent<Button>();
            }

            if (com.name.CompareTo("txt_title") == 0)
            {
                txt_title = com.GetComponent<Text>();
            }

            if (com.name.CompareTo("panel_main") == 0)
            {
                panel_main = com.gameObject;
            }

            if (com.name.CompareTo("but_upgrade") == 0)
            {
                but_upgrade = com.GetComponent<Button>();
            }

            if (com.name.CompareTo("txt_hint") == 0)
            {
                txt_hint = com.GetComponent<Text>();
            }

            if (com.name.CompareTo("grid_layout") == 0)
            {
                grid_layout = com.GetComponent<GridLayoutGroup>();
            }

            if (com.name.CompareTo("Text_effect") == 0)
            {
                Text_effect = com.GetComponent<Text>();
            }

            if (com.name.CompareTo("go_item") == 0)
            {
                go_item = com.gameObject;
            }

            if (com.name.CompareTo("ima_process") == 0)
            {
                ima_process = com.GetComponent<Image>();
            }
        }
    }

    public override void OnEnter()
    {
        Debug.Log("SceneCompany");
        // Does real work only on the first entry; later entries reuse the rows built then.
        Init();
        
        // Unlike in SceneDorm, the title is hidden and the hint cleared on every entry, not just
        // the first.
        txt_title.enabled = false;
        txt_hint.text = string.Empty;

        SetUIActiv(true);
        // Resets the animator so the opening animation starts over on each entry.
        m_uiani.Rebind();

        // Rows are refreshed so they show data that changed while the screen was closed.
        foreach(ControlCompany cc in itemlist)
        {
            cc.UpdateUI();
        }

        // When the main scene's company image carries a FlashImage, it is stopped, its colour
        // reset and the component destroyed, so later entries find none and skip this.
        FlashImage flashimg = SceneMain.Get.Image_company.GetComponent<FlashImage>();
        if (flashimg != null)
        {
            flashimg.done = true;
            flashimg.ResetColor();
            GameObject.Destroy(flashimg);
        }

    }

    public override void OnUpdate()
    {
        foreach (ControlCompany cc in itemlist)
        {
            cc.OnUpdate();
        }
    }

    public override void OnLeave()
    {
        SetUIActiv(false);
    }

    //----------------------------------------------------------------
    void OnLevelLoaded()
    {

    }

    public void Init()
    {
        if (is_init == true) return;

        is_init = true;

        InitGUI();
        // The first Animator under the UI root is used, and only after InitGUI has run.
        m_uiani = m_uiroot.GetComponentInChildren<Animator>();

        // The template is go_item itself; deactivating it keeps the original hidden in the grid,
        // and clones made from it start inactive, so each is activated explicitly.
        prefab = go_item;
        prefab.SetActive(false);
        CreateItems();
    }

    protected void CreateItems()
    {
        // One row per config entry, in config order; an empty config gives an empty list and a
        // grid sized for zero rows.
        int num = RuntimeData.gameinfo.company.Count;
        itemlist = new List<ControlCompany>();
        for (int i = 0; i < num; i++)
        {
            GameObject obj = (GameObject)Instantiate(prefab);
            obj.transform.SetParent(grid_layout.transform);
            // Copies the template's local scale so the clone keeps its size after reparenting into
            // the grid.
            obj.transform.localScale = prefab.transform.localScale;
            obj.SetActive(true);
            // All three callbacks are wired in, but only OnShowEffect does anything here.
            ControlCompany cc = ControlCompany.Attach(obj, OnControlTaskStart, OnControlTaskEnd, OnShowEffect);
            cc.Set(RuntimeData.gameinfo.company[i]);

            itemlist.Add(cc);
        }

        // Sizes the grid to fit num rows, then resets its vertical scroll position.
        AutoScrollRect.SetFitHeight(grid_layout.gameObject, num);
        AutoScrollRect.ResetVerticalPosition(grid_layout);
    }

    string GetTaskNumber()
    {
        int runtimenum = 0;
        // List.FindAll returns an empty list rather than null, so runtimenum is simply the number
        // of companies at level 1 or higher.
        List<UserCompany> lst = RuntimeData.userData.userCompany.FindAll(x=>x.level >= 1);
        if (lst != null)
        {
            runtimenum = lst.Count;
        }

        int totalnum = 0;
        // For example, flags true, true, false with levels 0, 1, 3 give totalnum 2 and runtimenum
        // 2.
        foreach (UserCompany uc in RuntimeData.userData.userCompany)
        {
            if (uc.unlocked == true)
            {
                totalnum += 1;
            }
        }

        // The unlocked count is passed as the first format argument and the levelled count as the
        // second.
        return string.Format(Str.txt_000012, totalnum, runtimenum);
    }

    protected void OnShowEffect(ControlCompany cc)
    {
        // Opens the effect window under the UI root for the clicked row's config and plays the
        // popup sound once.
        WndEffect.Open(uiroot, cc.companyConfig);

        SoundPlayer2D.Get.PlayOnce(ActorRes.LoadClip("se_window_popup"), 0f);
    }

    void OnControlTaskStart (ControlCompany cc)
    {
    }

    void OnControlTaskEnd(ControlCompany cc)
    {
    }
}
