/*
 * Displays a paged gallery of characters. Ten buttons show names for the ids of the current page,
 * and clicking an unlocked one opens a detail panel with the character's sprite, number, name and
 * description. Create builds the single instance once, loads gui_gallery, binds widgets in InitGUI
 * and runs OnEnter, which clones the template button ten times into a two-column grid and wires
 * every handler. ShowMe and CloseMe toggle the canvas and the scene pause flag. base_number holds
 * the page and m_status records whether the list or the detail panel is showing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[AddComponentMenu("Game/States/WndGallery")]
public class WndGallery : SceneState
{
    //- new code -----------------

    public const int number_per_gallary = 10;

    public Button Button_return;                   // Auto-generated UI widget by tool. 
    public GameObject go_point;                   // Auto-generated UI widget by tool. 
    public Text Text_name;                   // Auto-generated UI widget by tool. 
    public Image ima_panel;                   // Auto-generated UI widget by tool. 
    public Text Text_number;                   // Auto-generated UI widget by tool. 
    public Button Button_close;                   // Auto-generated UI widget by tool. 
    public Text Text_desc;                   // Auto-generated UI widget by tool. 
    public Button Button_11_20;                   // Auto-generated UI widget by tool. 
    public GameObject go_camera;                   // Auto-generated UI widget by tool. 
    public Button Button_1_10;                   // Auto-generated UI widget by tool. 
    public GameObject panel_main;                   // Auto-generated UI widget by tool. 
    public RawImage RawImage_actor;                   // Auto-generated UI widget by tool. 
    public Button Button_gallery;                   // Auto-generated UI widget by tool. 
    public Image ima_panel_people;                   // Auto-generated UI widget by tool. 
    public Button Button_21_30;                   // Auto-generated UI widget by tool. 
    public List<Text> Texts_list;                   // Auto-generated UI widget by tool. 
    public Text Texts_name;                   // Auto-generated UI widget by tool. 

    /// <summary>
    /// Set only by Create. Get returns null until Create has run.
    /// </summary>
    protected static WndGallery m_instance;

    private Canvas m_canvas;
    private Animator m_animator;
    /// <summary>
    /// 0 while the grid is shown and 1 while the detail panel is open. CloseMe reads it to decide
    /// between hiding the canvas and closing only the panel.
    /// </summary>
    private int m_status;
    /// <summary>
    /// Zero-based page set by the three page buttons (0, 1 or 2). Ids are page times ten plus slot
    /// index plus one, so page 1 slot 3 gives 1*10+3+1 = 14.
    /// </summary>
    private int base_number;
    public static int current_people_id = 1;

    /// <summary>
    /// One control per cloned grid button, added in creation order so list order matches slot
    /// index. OnEnter rebuilds it.
    /// </summary>
    public List<ControlGallary> gallarylist;

    /// <summary>
    /// The sprite object shown in the detail panel. It is destroyed and replaced whenever another
    /// character is opened.
    /// </summary>
    public GameObject m_current_actor;

    /// <summary>
    /// Creates both lists up front so InitGUI can append to Texts_list before OnEnter runs.
    /// </summary>
    public WndGallery()
    {
        gallarylist = new List<ControlGallary>();
        Texts_list = new List<Text>();
    }

    public void InitStates()
    {

    }

    /// <summary>
    /// Exact names are tested first. Any other child whose name starts with Texts is appended to
    /// Texts_list, and Texts_name ends as the last such child visited.
    /// </summary>
    public void InitGUI()
    {
        Transform[] tList = this.uiroot.GetComponentsInChildren<Transform>(true);
        foreach (Transform t in tList)
        {
            if (t.name.CompareTo("Button_return") == 0)
            {
                Button_return = t.GetComponent<Button>();
            }
            else
            if (t.name.CompareTo("go_point") == 0)
            {
                go_point = t.gameObject;
            }
            else
            if (t.name.CompareTo("Text_name") == 0)
            {
                Text_name = t.GetComponent<Text>();
            }
            else
            if (t.name.CompareTo("ima_panel") == 0)
            {
                ima_panel = t.GetComponent<Image>();
            }
            else
            if (t.name.CompareTo("Text_number") == 0)
            {
                Text_number = t.GetComponent<Text>();
            }
            else
            if (t.name.CompareTo("Button_close") == 0)
            {
                Button_close = t.GetComponent<Button>();
            }
            else
            if (t.name.CompareTo("Text_desc") == 0)
            {
                Text_desc = t.GetComponent<Text>();
            }
            else
            if (t.name.CompareTo("Button_11_20") == 0)
            {
                Button_11_20 = t.GetComponent<Button>();
            }
            else
            if (t.name.CompareTo("go_camera") == 0)
            {
                go_camera = t.gameObject;
            }
            else
            if (t.name.CompareTo("Button_1_10") == 0)
            {
                Button_1_10 = t.GetComponent<Button>();
            }
            else
            if (t.name.CompareTo("panel_main") == 0)
            {
                panel_main = t.gameObject;
            }
            else
            if (t.name.CompareTo("RawImage_actor") == 0)
            {
                RawImage_actor = t.GetComponent<RawImage>();
            }
            else
            if (t.name.CompareTo("Button_gallery") == 0)
            {
                Button_gallery = t.GetComponent<Button>();
            }
            else
            if (t.name.CompareTo("ima_panel_people") == 0)
            {
                ima_panel_people = t.GetComponent<Image>();
            }
            else
            if (t.name.CompareTo("Button_21_30") == 0)
            {
                Button_21_30 = t.GetComponent<Button>();
            }
            else
            if (t.name.StartsWith("Texts"))
            {
                Texts_name = t.GetComponent<Text>();
                Texts_list.Add(Texts_name);
            }
        }

        // Sorts by name so the list order does not depend on hierarchy traversal. This is a string
        // comparison, so Texts10 sorts before Texts2.
        Texts_list.Sort(delegate (Text x, Text y)
        {
            return x.name.CompareTo( y.name);
        });
    }

    public static WndGallery Get
    {
        get
        {
            return m_instance;
        }
    }

    public override void OnEnter()
    {
        m_canvas = uiroot.GetComponent<Canvas>();

        m_animator = panel_main.GetComponent<Animator>();
        // Collapses the main panel to zero scale before it is first shown.
        m_animator.transform.localScale = new Vector3();

        AutoScrollRect.SetButtonAction(Button_close, CloseMe);
        AutoScrollRect.SetButtonAction(Button_1_10, OnChangeGallery1);
        AutoScrollRect.SetButtonAction(Button_11_20, OnChangeGallery2);
        AutoScrollRect.SetButtonAction(Button_21_30, OnChangeGallery3);
        AutoScrollRect.SetButtonAction(Button_return, OnReturnMain);

        // x1 is the left column. x2 is the right column, at the template's x plus its width plus a
        // 35-unit gap.
        float x1 = Button_gallery.transform.localPosition.x;
        float x2 = x1 + Button_gallery.GetComponent<RectTransform>().rect.width + 35;

        float xx = Button_gallery.transform.localPosition.x;

        float yy = Button_gallery.transform.localPosition.y;

        gallarylist = new List<ControlGallary>();

        // Buttons go left then right. After every second button (ii = 1, 3, 5 …), x returns to x1
        // and y drops by 83, giving five rows of two.
        for (int ii = 0; ii < number_per_gallary; ii++)
        {
            // Clones go under the template's parent so they share its coordinate space.
            GameObject go = GenericHelper.AddChild(Button_gallery.transform.parent.transform, Button_gallery.gameObject,false);
            go.transform.localPosition = new Vector3(xx, yy, 0);
            if ( (ii+1) % 2 == 0)
            {
                xx = x1;
                yy -= 83;
            }
            else
            {
                xx = x2;
            }

            //control
            ControlGallary cg = ControlGallary.Attach(go, ii);
            // All clones share one click handler, which recovers the slot from the clicked
            // object's ControlGallary.
            AutoScrollRect.SetButtonAction(go, EventTriggerType.PointerClick, OnSelectActorButton);
            gallarylist.Add(cg);
        }

        UpdateGalleryUI();

        // The template itself is hidden after cloning, so only the ten copies are visible.
        Button_gallery.gameObject.SetActive(false);
        m_status = 0;

        ima_panel_people.gameObject.SetActive(false);
    }

    public override void OnUpdate()
    {
    }

    public override void OnLeave()
    {
    }

    public static WndGallery Create()
    {
        if (m_instance == null)
        {
            GameObject go = new GameObject("Gallery");
            m_instance = go.AddComponent<WndGallery>();
            // uiroot is assigned before InitGUI and OnEnter because both read it.
            m_instance.uiroot = UILoader.CreateUI("gui_gallery");
            m_instance.InitGUI();
            m_instance.OnEnter();
        }
        return m_instance;
    }

    /// <summary>
    /// With the detail panel open, this closes only the panel. Otherwise it hides the whole canvas.
    /// Either way the scene is unpaused.
    /// </summary>
    public void CloseMe()
    {
        if (m_status == 0)
        {
            m_canvas.enabled = false;
        }
        else
        {
            ima_panel_people.gameObject.SetActive(false);
            m_status = 0;
        }

        SceneMain.Get.pause = false;
    }

    /// <summary>
    /// Goes back to the grid and restores the close button that OnShowPeopleInfo hid.
    /// </summary>
    private void OnReturnMain()
    {
        ima_panel_people.gameObject.SetActive(false);
        m_status = 0;
        Button_close.gameObject.SetActive(true);
    }

    /// <summary>
    /// A name is shown only when static data and a player record both exist and the record is
    /// unlocked. Every other case shows a row of question marks.
    /// </summary>
    private void UpdateGalleryUI()
    {
        foreach (ControlGallary _control in gallarylist)
        {
            int select_id = base_number * number_per_gallary + _control.index + 1;

            GameDB.People _p = RuntimeData.gameinfo.people.Find(delegate (GameDB.People x)
            {
                return x.id == select_id;
            });

            // The first Text under the button is taken as its label.
            Text t_name = _control.GetComponentInChildren<Text>();

            UserActor ua = RuntimeData.userData.actorList.Find(delegate (UserActor x)
            {
                return x.id == select_id;
            });

            if (_p != null && ua != null && ua.isunlocked)
            {
                t_name.text = _p.name;
            }
            else
            {
                t_name.text = "?????";
            }
        }
    }

    /// <summary>
    /// Create must have run first, because m_canvas and m_animator are only set in OnEnter.
    /// </summary>
    public void ShowMe()
    {
        m_canvas.enabled = true;

        m_animator.Rebind();

        UpdateGalleryUI();

        SceneMain.Get.pause = true;
    }

    /// <summary>
    /// Page 0 covers ids 1 to 10, page 1 ids 11 to 20 and page 2 ids 21 to 30.
    /// </summary>
    private void OnChangeGallery1()
    {
        base_number = 0;
        UpdateGalleryUI();
    }

    private void OnChangeGallery2()
    {
        base_number = 1;
        UpdateGalleryUI();
    }

    private void OnChangeGallery3()
    {
        base_number = 2;
        UpdateGalleryUI();
    }

    /// <summary>
    /// Reads the slot index from the event's selected object and converts it to an id with the same
    /// formula as UpdateGalleryUI.
    /// </summary>
    private void OnSelectActorButton(BaseEventData data)
    {
        ControlGallary cg = data.selectedObject.GetComponent<ControlGallary>();
        int index = cg.index;
        int select_id = base_number * number_per_gallary + index + 1;

        // select id == people id
        OnShowPeopleInfo(select_id);

    }



    /// <summary>
    /// Returns early for a missing, unowned or locked character, so the panel only opens for
    /// unlocked ones.
    /// </summary>
    private void OnShowPeopleInfo(int select_id)
    {
        GameDB.People actor = RuntimeData.gameinfo.people.Find(delegate (GameDB.People x)
        {
            return x.id == select_id;
        });

        UserActor ua = RuntimeData.userData.actorList.Find(delegate (UserActor x)
        {
            return x.id == select_id;
        });

        if (actor == null || ua == null || !ua.isunlocked)
        {
            return;
        }

        // The anchor is hidden. It only supplies the parent, position and base scale for the
        // loaded sprite.
        go_point.SetActive(false);
        
        // Loads the character's asset by its picture name with the _walk suffix appended.
        GameObject actorObj = ActorRes.LoadActor(actor.pic_name + "_walk");

        // Destroys the previous preview so only one actor exists at a time.
        if (m_current_actor != null)
        {
            GameObject.Destroy(m_current_actor);
        }
        
        m_current_actor = GenericHelper.AddChild(go_point.transform.parent, actorObj);
        m_current_actor.transform.position = go_point.transform.position;
                
        // The heiche and id 2 use a smaller scale than the anchor; every other id matches it exactly.
        if (select_id == Walker.heiche_id)
        {
            // Iris 有点大
            m_current_actor.transform.Translate(0, 0, 0);
            m_current_actor.transform.localScale = go_point.transform.localScale * 0.6f;
        }
        else if (select_id == 2)
        {
            m_current_actor.transform.localScale = go_point.transform.localScale * 0.9f;
        }
        else
        {
            m_current_actor.transform.localScale = go_point.transform.localScale;
        }

        m_current_actor.GetComponent<SpriteRenderer>().sortingOrder = number_per_gallary;
        m_current_actor.layer = LayerMask.NameToLayer("UI");

        // Hidden while the panel is open. OnReturnMain shows it again.
        Button_close.gameObject.SetActive(false);

        // RawImage_actor displays whatever go_camera renders into its target texture.
        RawImage_actor.texture = go_camera.GetComponent<Camera>().targetTexture;
        // For example, id 14 shows NO.14.
        Text_number.text = "NO." + select_id;
        Text_desc.text = actor.desc;
        Text_name.text = actor.name;

        // Marks the detail view as open so CloseMe closes only the panel.
        m_status = 1;
        ima_panel_people.gameObject.SetActive(true);
    }
}
