/*
 * Location picker panel run as a sub-state of SceneMain. OnEnter finds its widgets by name, looks
 * up the saved location to show its background, and hangs one shared click entry on every location
 * button. OnLeave removes those triggers and the forward and close listeners, so the next entry
 * starts from a clean set. A button click reads a location id from the button's name, stores it in
 * the user data and swaps the background. The forward and close buttons both go to the handbill
 * state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.EventSystems;

[AddComponentMenu("Game/States/SceneLocation")]
public class SceneLocation : SceneState
{
    // ---------------------------------------
    // UI-Button
    // ---------------------------------------
    public Button Button_close;
    public Text txt_title;
    public Image ima_panel;
    public Image image_background;
    /// <summary>
    /// Filled by InitGUI with every child whose name starts with "buts", then sorted by name with
    /// string.CompareTo, so "buts_n_1" comes before "buts_n_2".
    /// </summary>
    public List<Button> buts_n_list = new List<Button>();
    public Button buts_n_5;
    public Button buts_n_2;
    public Button buts_n_3;
    public Button buts_n_1;
    public Button buts_n_4;
    public GameObject panel_main;
    public Button but_forward;
    /// <summary>
    /// Location currently shown; null when the saved or clicked id matches no entry in the location
    /// table.
    /// </summary>
    private GameDB.Location m_location;
    protected static SceneLocation m_instance = null;

    public void InitStates()
    {

    }

    // ---------------------------------------
    // GUI
    // ---------------------------------------
    public void InitGUI()
    {
        // Cleared first because InitGUI runs on every OnEnter; without this the list would gain
        // the same buttons again on each entry.
        this.buts_n_list.Clear();
        // Passing true includes inactive children, so widgets hidden at this point are still
        // found.
        Transform[] widgets = this.uiroot.GetComponentsInChildren<Transform>(true);
        foreach (Transform w in widgets)
        {
            if (w.name.CompareTo("ima_panel") == 0)
            {
                this.ima_panel = w.GetComponent<Image>();
            }
            else if (w.name.StartsWith("buts"))
            {
                // Any name starting with "buts" takes this branch, so every such button goes into
                // the list and buts_n_5 ends up holding the last one visited.
                this.buts_n_5 = w.GetComponent<Button>();
                this.buts_n_list.Add(this.buts_n_5);
            }
            else if (w.name.StartsWith("buts"))
            {
                this.buts_n_2 = w.GetComponent<Button>();
                this.buts_n_list.Add(this.buts_n_2);
            }
            else if (w.name.StartsWith("buts"))
            {
                this.buts_n_3 = w.GetComponent<Button>();
                this.buts_n_list.Add(this.buts_n_3);
            }
            else if (w.name.StartsWith("buts"))
            {
                this.buts_n_1 = w.GetComponent<Button>();
                this.buts_n_list.Add(this.buts_n_1);
            }
            else if (w.name.CompareTo("panel_main") == 0)
            {
                this.panel_main = w.gameObject;
            }
            else if (w.name.CompareTo("Button_close") == 0)
            {
                this.Button_close = w.GetComponent<Button>();
            }
            else if (w.name.CompareTo("txt_title") == 0)
            {
                this.txt_title = w.GetComponent<Text>();
            }
            else if (w.name.CompareTo("image_background") == 0)
            {
                this.image_background = w.GetComponent<Image>();
            }
            else if (w.name.StartsWith("buts"))
            {
                this.buts_n_4 = w.GetComponent<Button>();
                this.buts_n_list.Add(this.buts_n_4);
            }
            else if (w.name.CompareTo("but_forward") == 0)
            {
                this.but_forward = w.GetComponent<Button>();
            }
        }
        // 排序
        this.buts_n_list.Sort(delegate(Button x, Button y) { return x.name.CompareTo(y.name); });
    }

    public static SceneLocation Get
    {
        get{ return m_instance;}
    }
    public override void OnEnter()
    {
        SetUIActiv(true);
        InitGUI();
        // Find returns null when the saved location id has no entry; the background is then kept.
        m_location = RuntimeData.gameinfo.location.Find(delegate (GameDB.Location x) { return x.id == RuntimeData.userData.usermain.location; });

        // One entry object is shared by every button's trigger; the handler tells the buttons
        // apart by the selected object's name.
        EventTrigger.Entry entryClick = new EventTrigger.Entry();
        entryClick.eventID = EventTriggerType.PointerClick;
        entryClick.callback.AddListener(OnButChangeLocation);

        for (int i=0;i<this.buts_n_list.Count;i++)
        {
            // A fresh EventTrigger is added per button here and destroyed in OnLeave, so OnEnter
            // and OnLeave must stay paired or buttons gain extra triggers.
            EventTrigger trig = this.buts_n_list[i].gameObject.AddComponent<EventTrigger>();
            trig.triggers = new List<EventTrigger.Entry>();
            trig.triggers.Add(entryClick);
        }

        UnityEngine.Events.UnityAction action_forward = new UnityEngine.Events.UnityAction(OnForward);
        this.but_forward.onClick.AddListener(action_forward);
        // Close and forward share one action, so closing the panel also moves to the handbill
        // state.
        this.Button_close.onClick.AddListener(action_forward);

        this.txt_title.text = Str.txt_000013;
        if (m_location != null)
            this.image_background.sprite = ResManager.Load<Sprite>(m_location.icon);
    }
    public override void OnUpdate()
    {
 
    }
    public override void OnLeave()
    {
        SetUIActiv(false);
        for (int i = 0; i < this.buts_n_list.Count; i++)
        {
            // Relies on the trigger added in OnEnter; clearing the list first removes the entry at
            // once, since Destroy only takes effect at the end of the frame.
            EventTrigger trig = this.buts_n_list[i].GetComponent<EventTrigger>();
            trig.triggers.Clear();
            Destroy(trig);
        }
        this.but_forward.onClick.RemoveAllListeners();
        this.Button_close.onClick.RemoveAllListeners();
    }

    private void OnButChangeLocation(BaseEventData be)
    {
        // The id comes from the part of the clicked object's name after '_', read by
        // GetValueFromSuffix.
        int location_id = GenericHelper.GetValueFromSuffix(be.selectedObject.name, '_');
        GameDB.Location location = RuntimeData.gameinfo.location.Find(delegate (GameDB.Location x) { return x.id == location_id; });
        // An id with no matching location is ignored and not stored.
        if (location == null) return;
        // Stored only after the lookup succeeds, so a location saved here always names an existing
        // entry.
        RuntimeData.userData.usermain.location = location_id;

        m_location = location;
        this.image_background.sprite = ResManager.Load<Sprite>(m_location.icon);
    }
    private void OnForward()
    {
        // Leaves through SceneMain's static instance, which is set in its Awake.
        SceneMain.Get.ToStateSceneHandbill();
    }

}
