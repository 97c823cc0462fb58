/*
 * Runs the jobs screen as a scene state. On first entry it binds named UI children, finds a child
 * named "item" to use as a hidden template, finds the grid, and adds one clone per entry of
 * RuntimeData.gameinfo.job with OnJobStart and OnJobFinish as callbacks. Every frame OnUpdate
 * forwards to each job item. A hint line shows how many of the user's jobs are PROCESSING next to
 * RuntimeData.get_total_can_do_jobs(); it is recomputed at init, on each entry and whenever a job
 * starts or finishes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Common.Res;

[AddComponentMenu("Game/State/SceneWorks")]
public class SceneWorks : SceneState {
    public Text txt_time;
    public Text txt_xuyao;
    public Image ima_panel;
    public Text txt_title;
    public Text txt_status;
    public Image Image_skill2;
    public Image ima_process;
    public Image ima_icon;
    public Image Image_skillicon1;
    public Button but_upgrade;
    public Text txt_require_lv2;
    public Text txt_hint;
    public Text txt_lv;
    public Text txt_money_desc;
    public Text txt_require_lv;
    public GameObject panel_main;
    public Image Image_skillicon2;
    public Image Image_skill1;
    bool is_init = false;
    /// <summary>
    /// Child named "item", hidden in Init so only its clones are visible in the grid.
    /// </summary>
    GameObject prefab;
    GridLayoutGroup grid;
    /// <summary>
    /// Created only in CreateItems, so OnEnter must have run before the first OnUpdate, which
    /// iterates it.
    /// </summary>
    List<ControlJob> itemlist;
    
    public void InitStates() {

	}
    /// <summary>
    /// Assigns fields from descendants, inactive ones included, by exact name. A missing child
    /// leaves its field unchanged; duplicate names keep the last match.
    /// </summary>
    public void InitGUI() {
        Transform[] children = this.uiroot.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < children.Length; i++)
        {
            if (children[i].name.CompareTo("txt_time") == 0)
            {
                this.txt_time = children[i].GetComponent<Text>();
            }
            else if (children[i].name.CompareTo("txt_xuyao") == 0)
            {
                this.txt_xuyao = children[i].GetComponent<Text>();
            }
            else if (children[i].name.CompareTo("ima_panel") == 0)
            {
                this.ima_panel = children[i].GetComponent<Image>();
            }
            else if (children[i].name.CompareTo("txt_title") == 0)
            {
                this.txt_title = children[i].GetComponent<Text>();
            }
            else if (children[i].name.CompareTo("txt_status") == 0)
            {
                this.txt_status = children[i].GetComponent<Text>();
            }
            else if (children[i].name.CompareTo("Image_skill2") == 0)
            {
                this.Image_skill2 = children[i].GetComponent<Image>();
            }
            else if (children[i].name.CompareTo("ima_process") == 0)
            {
                this.ima_process = children[i].GetComponent<Image>();
            }
            else if (children[i].name.CompareTo("ima_icon") == 0)
            {
                this.ima_icon = children[i].GetComponent<Image>();
            }
            else if (children[i].name.CompareTo("Image_skillicon1") == 0)
            {
                this.Image_skillicon1 = children[i].GetComponent<Image>();
            }
            else if (children[i].name.CompareTo("but_upgrade") == 0)
            {
                this.but_upgrade = children[i].GetComponent<Button>();
            }
            else if (children[i].name.CompareTo("txt_require_lv2") == 0)
            {
                this.txt_require_lv2 = children[i].GetComponent<Text>();
            }
            else if (children[i].name.CompareTo("txt_hint") == 0)
            {
                this.txt_hint = children[i].GetComponent<Text>();
            }
            else if (children[i].name.CompareTo("txt_lv") == 0)
            {
                this.txt_lv = children[i].GetComponent<Text>();
            }
            else if (children[i].name.CompareTo("txt_money_desc") == 0)
            {
                this.txt_money_desc = children[i].GetComponent<Text>();
            }
            else if (children[i].name.CompareTo("txt_require_lv") == 0)
            {
                this.txt_require_lv = children[i].GetComponent<Text>();
            }
            else if (children[i].name.CompareTo("panel_main") == 0)
            {
                this.panel_main = children[i].gameObject;
            }
            else if (children[i].name.CompareTo("Image_skillicon2") == 0)
            {
                this.Image_skillicon2 = children[i].GetComponent<Image>();
            }
            else if (children[i].name.CompareTo("Image_skill1") == 0)
            {
                this.Image_skill1 = children[i].GetComponent<Image>();
            }

        }
    }

    /// <summary>
    /// On each entry, Init runs first because it builds itemlist and m_uiani. The hint is then
    /// recomputed, which repeats the work Init already did on the first entry, and every item
    /// redraws.
    /// </summary>
    public override void OnEnter() {
        Init();
        UpdateHint();
        this.SetUIActiv(true);
        this.m_uiani.Rebind();
        foreach (ControlJob c in this.itemlist) {
            c.UpdateUI();
        }

        // Entering this screen ends the main scene's job-icon flash: marked done, colour reset,
        // component destroyed. Without a FlashImage nothing happens.
        FlashImage fi = SceneMain.Get.Image_job.GetComponent<FlashImage>();
        if (fi != null) {
            fi.done = true;
            fi.ResetColor();
            GameObject.Destroy(fi);
        }
    }

    /// <summary>
    /// Each job item gets its own per-frame update from this loop; this scene keeps no timing of
    /// its own.
    /// </summary>
    public override void OnUpdate() {
        foreach (ControlJob c in this.itemlist) {
            c.OnUpdate();
        }
    }

    public override void OnLeave() {
        this.SetUIActiv(false);
    }

    void OnLevelLoaded() {
        
    }

    public void Init() {
        if (this.is_init == true) {
            return;
        }
        this.is_init = true;
        this.InitGUI();

        // Takes the first Animator found under m_uiroot; this search skips inactive objects,
        // unlike the scan below.
        this.m_uiani = this.m_uiroot.GetComponentInChildren<Animator>();

        Transform[] children = this.m_uiroot.GetComponentsInChildren<Transform>(true);
        for (int i=0;i<children.Length;i++) {
            if (children[i].name.CompareTo("item")==0) {
                this.prefab = children[i].gameObject;
                this.prefab.SetActive(false);
            }
            else if (children[i].name.CompareTo("txt_title")==0) {
                // Rebinds txt_title and disables only its Text component, so the object stays
                // active while the title is not drawn.
                this.txt_title = children[i].GetComponent<Text>();
                this.txt_title.enabled = false;
            }
            else if (children[i].name.CompareTo("grid")==0) {
                this.grid = children[i].GetComponent<GridLayoutGroup>();
            }
        }

        // The hint depends only on RuntimeData, so it can be computed before any item exists.
        UpdateHint();

        CreateItems();
    }

    /// <summary>
    /// Clones the inactive template under the grid once per job entry, activates each clone, wires
    /// both callbacks and fills it with that entry's data. The grid is then sized for that many
    /// rows and scrolled to the top.
    /// </summary>
    protected void CreateItems() {
        int count = RuntimeData.gameinfo.job.Count;

        this.itemlist = new List<ControlJob>();
        for (int i = 0; i < count; i++)
        {
            GameObject go = GenericHelper.AddChild(this.grid.transform, this.prefab, false);
            go.SetActive(true);
            ControlJob cj = ControlJob.Attach(go, OnJobStart, OnJobFinish);
            cj.Set(RuntimeData.gameinfo.job[i]);
            this.itemlist.Add(cj);
        }

        AutoScrollRect.SetFitHeight(this.grid.gameObject, count);
        AutoScrollRect.ResetVerticalPosition(this.grid);
    }

    /// <summary>
    /// Starting a job changes the processing count, so the main scene's UI and the hint are
    /// refreshed.
    /// </summary>
    void OnJobStart(ControlJob job) {
        SceneMain.Get.UpdateUI();

        UpdateHint();
    }

    /// <summary>
    /// Finishing does the same refresh as starting, since the job leaves the processing count.
    /// </summary>
    void OnJobFinish(ControlJob job) {
        SceneMain.Get.UpdateUI();

        UpdateHint();
    }

    /// <summary>
    /// Counts the user's jobs whose status is PROCESSING and formats them with the total from
    /// RuntimeData into Str.txt_000012. For example, 2 processing out of 3 fills {0} with 2 and {1}
    /// with 3. With an empty job list, {0} is 0.
    /// </summary>
    void UpdateHint() {
        int processing_count = 0;
        int total_count = RuntimeData.get_total_can_do_jobs();

        foreach (UserJobData j in RuntimeData.userData.jobDataList)
        {
            if (j.status == DataStatus.PROCESSING)
            {
                processing_count++;
            }
        }

        this.txt_hint.text = string.Format(Str.txt_000012, processing_count, total_count);
    }
}
