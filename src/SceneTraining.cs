/*
 * Runs the training screen as a scene state. On first entry it binds named UI children, clones the
 * button_training template once per entry of RuntimeData.gameinfo.training into grid_layout, and
 * gives each clone three callbacks: TrainingStart, TrainingFinish and ShowTrick. It then writes
 * the nine skill level labels from RuntimeData.userData.skillDataList. Each entry rebinds the main
 * and bottom panel animators and clears the flash on the main scene's training icon. When a
 * training finishes, the skill labels and the main scene's UI are refreshed; ShowTrick opens
 * wndTrick with a popup sound. OnUpdate does nothing, so items get no per-frame work from this
 * scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Common.Res;

[AddComponentMenu("Game/State/SceneTraining")]
public class SceneTraining : SceneState {
    public GameObject panel_bottom;
    /// <summary>
    /// The txt_slv_N labels, 1 to 9, show the level of the skill whose id is N; UpdateUI writes
    /// them.
    /// </summary>
    public Text txt_slv_9;
    public Text txt_slv_7;
    public Image ima_icon;
    public GameObject panel_main;
    public Text txt_wnd_hint;
    public Image ima_trick_bak3;
    public Button but_upgrade;
    public Text txt_lv;
    public Text txt_slv_6;
    public Text txt_slv_8;
    public Button button_training;
    public Image ima_trick_bak2;
    public Image ima_panel;
    public Text txt_wnd_title;
    public Image ima_trick_bak1;
    public Text txt_slv_4;
    public Text txt_cost;
    public Text txt_trick1;
    public Text txt_slv_1;
    public Text txt_slv_3;
    public GridLayoutGroup grid_layout;
    public Image ima_process;
    public Text txt_status;
    public Text txt_trick2;
    public Text txt_title;
    public Text txt_trick3;
    public Text txt_trainning_desc;
    public Text txt_slv_5;
    public Text txt_slv_2;
    /// <summary>
    /// Guards Init so the UI is bound and the items are cloned only once.
    /// </summary>
    bool is_init = false;
    List<ControlTraining> itemlist;
    /// <summary>
    /// InitGUI does not bind this window, so it has to be set on the component before ShowTrick
    /// runs.
    /// </summary>
    public WndTrick wndTrick;
    /// <summary>
    /// Animator of panel_bottom, taken in Init and rebound on each entry with the main panel's
    /// animator.
    /// </summary>
    Animator m_bottombarani;

    public void InitStates() {

	}
    /// <summary>
    /// Assigns each field from the descendant with exactly that name, searching inactive children
    /// too. A missing name leaves its field unchanged; with duplicate names, the last one visited
    /// wins.
    /// </summary>
    public void InitGUI() {
        Transform[] children = this.uiroot.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < children.Length; i++)
        {
            if (children[i].name.CompareTo("panel_bottom") == 0)
            {
                this.panel_bottom = children[i].gameObject;
            }
            else if (children[i].name.CompareTo("txt_slv_9") == 0)
            {
                this.txt_slv_9 = children[i].GetComponent<Text>();
            }
            else if (children[i].name.CompareTo("txt_slv_7") == 0)
            {
                this.txt_slv_7 = children[i].GetComponent<Text>();
            }
            else if (children[i].name.CompareTo("ima_icon") == 0)
            {
                this.ima_icon = children[i].GetComponent<Image>();
            }
            else if (children[i].name.CompareTo("panel_main") == 0)
            {
                this.panel_main = children[i].gameObject;
            }
            else if (children[i].name.CompareTo("txt_wnd_hint") == 0)
            {
                this.txt_wnd_hint = children[i].GetComponent<Text>();
            }
            else if (children[i].name.CompareTo("ima_trick_bak3") == 0)
            {
                this.ima_trick_bak3 = children[i].GetComponent<Image>();
            }
            else if (children[i].name.CompareTo("but_upgrade") == 0)
            {
                this.but_upgrade = children[i].GetComponent<Button>();
            }
            else if (children[i].name.CompareTo("txt_lv") == 0)
            {
                this.txt_lv = children[i].GetComponent<Text>();
            }
            else if (children[i].name.CompareTo("txt_slv_6") == 0)
            {
                this.txt_slv_6 = children[i].GetComponent<Text>();
            }
            else if (children[i].name.CompareTo("txt_slv_8") == 0)
            {
                this.txt_slv_8 = children[i].GetComponent<Text>();
            }
            else if (children[i].name.CompareTo("button_training") == 0)
            {
                this.button_training = children[i].GetComponent<Button>();
            }
            else if (children[i].name.CompareTo("ima_trick_bak2") == 0)
            {
                this.ima_trick_bak2 = children[i].GetComponent<Image>();
            }
            else if (children[i].name.CompareTo("ima_panel") == 0)
            {
                this.ima_panel = children[i].GetComponent<Image>();
            }
            else if (children[i].name.CompareTo("txt_wnd_title") == 0)
            {
                this.txt_wnd_title = children[i].GetComponent<Text>();
            }
            else if (children[i].name.CompareTo("ima_trick_bak1") == 0)
            {
                this.ima_trick_bak1 = children[i].GetComponent<Image>();
            }
            else if (children[i].name.CompareTo("txt_slv_4") == 0)
            {
                this.txt_slv_4 = children[i].GetComponent<Text>();
            }
            else if (children[i].name.CompareTo("txt_cost") == 0)
            {
                this.txt_cost = children[i].GetComponent<Text>();
            }
            else if (children[i].name.CompareTo("txt_trick1") == 0)
            {
                this.txt_trick1 = children[i].GetComponent<Text>();
            }
            else if (children[i].name.CompareTo("txt_slv_1") == 0)
            {
                this.txt_slv_1 = children[i].GetComponent<Text>();
            }
            else if (children[i].name.CompareTo("txt_slv_3") == 0)
            {
                this.txt_slv_3 = children[i].GetComponent<Text>();
            }
            else if (children[i].name.CompareTo("grid_layout") == 0)
            {
                this.grid_layout = children[i].GetComponent<GridLayoutGroup>();
            }
            else if (children[i].name.CompareTo("ima_process") == 0)
            {
                this.ima_process = children[i].GetComponent<Image>();
            }
            else if (children[i].name.CompareTo("txt_status") == 0)
            {
                this.txt_status = children[i].GetComponent<Text>();
            }
            else if (children[i].name.CompareTo("txt_trick2") == 0)
            {
                this.txt_trick2 = children[i].GetComponent<Text>();
            }
            else if (children[i].name.CompareTo("txt_title") == 0)
            {
                this.txt_title = children[i].GetComponent<Text>();
            }
            else if (children[i].name.CompareTo("txt_trick3") == 0)
            {
                this.txt_trick3 = children[i].GetComponent<Text>();
            }
            else if (children[i].name.CompareTo("txt_trainning_desc") == 0)
            {
                this.txt_trainning_desc = children[i].GetComponent<Text>();
            }
            else if (children[i].name.CompareTo("txt_slv_5") == 0)
            {
                this.txt_slv_5 = children[i].GetComponent<Text>();
            }
            else if (children[i].name.CompareTo("txt_slv_2") == 0)
            {
                this.txt_slv_2 = children[i].GetComponent<Text>();
            }

        }
    }

    /// <summary>
    /// Init has to come first because it assigns both m_uiani and m_bottombarani; the two Rebind
    /// calls restart their animations on each entry.
    /// </summary>
    public override void OnEnter() {
        Init();
        this.SetUIActiv(true);
        this.m_uiani.Rebind();
        this.m_bottombarani.Rebind();

        // Entering this screen stops the main scene's training-icon flash: it is marked done, its
        // colour restored and the component destroyed. Without a FlashImage nothing happens.
        FlashImage fi = SceneMain.Get.Image_training.GetComponent<FlashImage>();
        if (fi != null) {
            fi.done = true;
            fi.ResetColor();
            GameObject.Destroy(fi);
        }
    }

    public override void OnUpdate() {

    }

    public override void OnLeave() {
        this.SetUIActiv(false);
    }

    void OnLevelLoaded() {
        
    }

    /// <summary>
    /// Public and run-once: the flag is set before the work, so later calls, from OnEnter or
    /// elsewhere, return immediately.
    /// </summary>
    public void Init() {
        if (this.is_init == true) {
            return;
        }
        this.is_init = true;
        this.InitGUI();

        CreateItems();

        // Both animators are taken after InitGUI has bound panel_main and panel_bottom; otherwise
        // these lookups would find no panel.
        this.m_uiani = this.panel_main.GetComponent<Animator>();
        this.m_bottombarani = this.panel_bottom.GetComponent<Animator>();

        // The template is hidden only after CreateItems has cloned it, and each clone is activated
        // on its own, so hiding it here affects only the template.
        this.button_training.gameObject.SetActive(false);
        // Sets the window title from the Str table entry txt_000004.
        this.txt_wnd_title.text = Str.txt_000004;

        // Skill levels are written here once and afterwards only when a training finishes; OnEnter
        // does not rewrite them.
        UpdateUI();
    }

    /// <summary>
    /// Maps skill id N to label txt_slv_N, for example id 3 at level 5 becomes "LV.5" on txt_slv_3.
    /// Ids outside 1 to 9 are ignored, a label with no matching skill keeps its old text, and with
    /// a repeated id the last one in the list wins.
    /// </summary>
    void UpdateUI() {
        foreach(UserSkill us in RuntimeData.userData.skillDataList) {
            if(us.id == 1) {
                this.txt_slv_1.text = string.Format("LV.{0}", us.level);
            } else if(us.id == 2) {
                this.txt_slv_2.text = string.Format("LV.{0}", us.level);
            } else if(us.id == 3) {
                this.txt_slv_3.text = string.Format("LV.{0}", us.level);
            } else if(us.id == 4) {
                this.txt_slv_4.text = string.Format("LV.{0}", us.level);
            } else if(us.id == 5) {
                this.txt_slv_5.text = string.Format("LV.{0}", us.level);
            } else if(us.id == 6) {
                this.txt_slv_6.text = string.Format("LV.{0}", us.level);
            } else if(us.id == 7) {
                this.txt_slv_7.text = string.Format("LV.{0}", us.level);
            } else if(us.id == 8) {
                this.txt_slv_8.text = string.Format("LV.{0}", us.level);
            } else if(us.id == 9) {
                this.txt_slv_9.text = string.Format("LV.{0}", us.level);
            }
        }
    }

    /// <summary>
    /// Builds one item per training entry, in list order, wires its three callbacks and fills it
    /// with that entry's data. The grid is then sized for that many rows, without a scroll rect
    /// argument here, and scrolled to the top.
    /// </summary>
    protected void CreateItems() {
        this.itemlist = new List<ControlTraining>();
        
        int count = RuntimeData.gameinfo.training.Count;

        GameObject go = null;
        for (int i = 0; i < count; i++)
        {
            go = GameObject.Instantiate(this.button_training.gameObject) as GameObject;
            go.transform.SetParent(this.grid_layout.transform);
            // SetParent keeps world scale by default, so the template's local scale is copied back
            // to keep clones the same size.
            go.transform.localScale = this.button_training.transform.localScale;
            go.SetActive(true);
            // Attach takes the start, finish and show-trick handlers of this scene; Set then gives
            // the item its training data.
            ControlTraining ct = ControlTraining.Attach(go, TrainingStart, TrainingFinish, ShowTrick);
            ct.Set(RuntimeData.gameinfo.training[i]);
            this.itemlist.Add(ct);
        }

        AutoScrollRect.SetFitHeight(this.grid_layout.gameObject, RuntimeData.gameinfo.training.Count);
        AutoScrollRect.ResetVerticalPosition(this.grid_layout);
    }

    /// <summary>
    /// Nothing is refreshed when a training starts; labels only change once it finishes.
    /// </summary>
    void TrainingStart(ControlTraining ct) {

    }

    /// <summary>
    /// A finished training can raise a skill level, so the level labels are rewritten and the main
    /// scene's UI is updated to match.
    /// </summary>
    void TrainingFinish(ControlTraining ct) {
        this.UpdateUI();

        SceneMain.Get.UpdateUI();
    }

    /// <summary>
    /// Opens the shared trick window for the chosen item, with OnTrickClose as its close handler,
    /// then plays the popup clip loaded by name.
    /// </summary>
    void ShowTrick(ControlTraining ct) {
        wndTrick.Show(ct, OnTrickClose);

        SoundPlayer2D.Get.PlayOnce(ActorRes.LoadClip("se_window_popup"),0);
    }

    /// <summary>
    /// Empty close handler: closing the trick window changes nothing on this screen.
    /// </summary>
    void OnTrickClose() {

    }
}
