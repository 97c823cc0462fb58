/*
 * Shows a popup for one company with its name, description and icon, plus three effects that are
 * each marked unlocked or show what unlocks them. Open keeps one shared instance, stores the
 * chosen company and the player's matching record, then calls OnEnter and makes the UI visible.
 * OnEnter builds the UI from the gui_effect prefab only on its first run. On every run it reads
 * the company's first three effect ids, parses each effect's unlock field into a company id and a
 * level, and compares that level with the player's level for that company. Close and the close
 * button both only hide the UI, so the instance is reused.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("Game/States/WndEffect")]
public class WndEffect : SceneState
{
    //- new code -----------------

    public Text Text_desc1;                   // Auto-generated UI widget by tool. 
    public Image Image_icon1;                   // Auto-generated UI widget by tool. 
    public Button Button_close;                   // Auto-generated UI widget by tool. 
    public Image Image_bak;                   // Auto-generated UI widget by tool. 
    public Text Text_desc;                   // Auto-generated UI widget by tool. 
    public Text Text_title;                   // Auto-generated UI widget by tool. 
    public Image Image_icon;                   // Auto-generated UI widget by tool. 
    public Image Image_icon2;                   // Auto-generated UI widget by tool. 
    public Image Image_icon3;                   // Auto-generated UI widget by tool. 
    public Text Text_desc2;                   // Auto-generated UI widget by tool. 
    public Text Text_desc3;                   // Auto-generated UI widget by tool. 

    /// <summary>
    /// Shared by Get, Open and Close. Only Open sets it, and nothing here clears it, so every later
    /// Open reuses the same GameObject and UI.
    /// </summary>
    protected static WndEffect m_instance = null;
    /// <summary>
    /// Guards the one-time prefab load, widget lookup and listener hookup in OnEnter, so reopening
    /// neither stacks another UI copy nor adds a second close listener.
    /// </summary>
    private bool m_init;
    /// <summary>
    /// The player's record for the shown company, found by id in Open. It is null when the player
    /// has no record with that id.
    /// </summary>
    private UserCompany m_userCompany;
    private GameDB.Company m_company;
    public void InitStates()
    {

    }

    /// <summary>
    /// Walks every child transform of uiroot, inactive ones included, and fills each field whose
    /// name exactly matches a child's name. A matching child without the component leaves the field
    /// null, and if several children share a name the last one visited wins.
    /// </summary>
    public void InitGUI()
    {
        Transform[] tList = this.uiroot.GetComponentsInChildren<Transform>(true);
        foreach (Transform t in tList)
        {
            if (t.name.CompareTo("Text_desc1") == 0)
            {
                Text_desc1 = t.GetComponent<Text>();
            }
            else
            if (t.name.CompareTo("Image_icon1") == 0)
            {
                Image_icon1 = t.GetComponent<Image>();
            }
            else
            if (t.name.CompareTo("Button_close") == 0)
            {
                Button_close = t.GetComponent<Button>();
            }
            else
            if (t.name.CompareTo("Image_bak") == 0)
            {
                Image_bak = t.GetComponent<Image>();
            }
            else
            if (t.name.CompareTo("Text_desc") == 0)
            {
                Text_desc = t.GetComponent<Text>();
            }
            else
            if (t.name.CompareTo("Text_title") == 0)
            {
                Text_title = t.GetComponent<Text>();
            }
            else
            if (t.name.CompareTo("Image_icon") == 0)
            {
                Image_icon = t.GetComponent<Image>();
            }
            else
            if (t.name.CompareTo("Image_icon2") == 0)
            {
                Image_icon2 = t.GetComponent<Image>();
            }
            else
            if (t.name.CompareTo("Image_icon3") == 0)
            {
                Image_icon3 = t.GetComponent<Image>();
            }
            else
            if (t.name.CompareTo("Text_desc2") == 0)
            {
                Text_desc2 = t.GetComponent<Text>();
            }
            else
            if (t.name.CompareTo("Text_desc3") == 0)
            {
                Text_desc3 = t.GetComponent<Text>();
            }
        }
    }

    public static WndEffect Get
    {
        get
        {
            return m_instance;
        }
    }

    /// <summary>
    /// Each call overwrites the company and looks up the player's record again before OnEnter, so
    /// one window can be reopened for any company.
    /// </summary>
    public static WndEffect Open(GameObject uiroot, GameDB.Company com)
    {
        if (m_instance == null)
        {
            GameObject go = new GameObject("wndEffect");
            m_instance = go.AddComponent<WndEffect>();
        }

        m_instance.m_company = com;

        // List.Find returns null when no player company has this id.
        m_instance.m_userCompany = RuntimeData.userData.userCompany.Find(delegate (UserCompany x)
        {
            return x.id == com.id;
        });

        // OnEnter runs before SetUIActiv so the texts and icons are refreshed before the window is
        // shown.
        m_instance.OnEnter();

        m_instance.SetUIActiv(true);

        return m_instance;
    }

    /// <summary>
    /// Hides the UI without destroying it. Open must have run at least once so that m_instance
    /// exists.
    /// </summary>
    public static void Close()
    {
        m_instance.SetUIActiv(false);
    }

    public override void OnEnter()
    {
        if (m_init == false)
        {
            m_init = true;
            // The prefab is loaded and parented under this GameObject only on the first entry, and
            // InitGUI runs after it so the widgets exist to be found.
            GameObject prefab = UILoader.LoadUI("gui_effect");
            this.m_uiroot = GenericHelper.AddChild(this.transform, prefab , false);
            InitGUI();

            // Inside the guard, so exactly one listener is attached however often the window
            // opens.
            Button_close.onClick.AddListener(OnClose);
        }

        Text_title.text = m_company.name;

        // Each effect id comes from a fixed slot of the company's effects list, so the company
        // must list at least three ids and each must exist in companyeffects.
        GameDB.CompanyEffects e1 = RuntimeData.gameinfo.companyeffects.Find(delegate (GameDB.CompanyEffects x)
        {
            return x.id == m_company.effects[0];
        });

        GameDB.CompanyEffects e2 = RuntimeData.gameinfo.companyeffects.Find(delegate (GameDB.CompanyEffects x)
        {
            return x.id == m_company.effects[1];
        });

        GameDB.CompanyEffects e3 = RuntimeData.gameinfo.companyeffects.Find(delegate (GameDB.CompanyEffects x)
        {
            return x.id == m_company.effects[2];
        });

        // GetKeyValue turns the unlock field into an int array. Index 0 is matched as a company id
        // and index 1 is the required level. For example, {4, 3} means the effect unlocks once the
        // player's company 4 reaches level 3.
        int[] uc1 = GenericHelper.GetKeyValue(e1.unlock);
        int[] uc2 = GenericHelper.GetKeyValue(e2.unlock);
        int[] uc3 = GenericHelper.GetKeyValue(e3.unlock);

        UserCompany comp1 = RuntimeData.userData.userCompany.Find(delegate (UserCompany x)
        {
            return x.id == uc1[0];
        });

        UserCompany comp2 = RuntimeData.userData.userCompany.Find(delegate (UserCompany x)
        {
            return x.id == uc2[0];
        });

        UserCompany comp3 = RuntimeData.userData.userCompany.Find(delegate (UserCompany x)
        {
            return x.id == uc3[0];
        });

        // Static company data for the unlocking company, used only for its name in the requirement
        // line.
        GameDB.Company c1 = RuntimeData.gameinfo.company.Find(delegate (GameDB.Company x)
        {
            return x.id == comp1.id;
        });

        GameDB.Company c2 = RuntimeData.gameinfo.company.Find(delegate (GameDB.Company x)
        {
            return x.id == comp2.id;
        });

        GameDB.Company c3 = RuntimeData.gameinfo.company.Find(delegate (GameDB.Company x)
        {
            return x.id == comp3.id;
        });

        Text_desc.text = m_company.desc;

        // A level below the requirement shows the effect's name and description followed by a red
        // unlock requirement. An equal or higher level shows them marked unlocked in green. With a
        // requirement of 3, level 2 gets the red line and level 3 the green one.
        if (comp1.level < uc1[1])
        {
            Text_desc1.text = string.Format("{0}\n{1}\n解锁条件:<color=red>{2} LV{3}</color>", e1.name, e1.desc, c1.name, uc1[1]);
        }
        else
        {
            Text_desc1.text = string.Format("{0}\n{1}\n<color=green>已解锁</color>", e1.name , e1.desc);
        }

        if (comp2.level < uc2[1])
        {
            Text_desc2.text = string.Format("{0}\n{1}\n解锁条件:<color=red>{2} LV{3}</color>", e2.name, e2.desc, c2.name, uc2[1]);
        }
        else
        {
            Text_desc2.text = string.Format("{0}\n{1}\n<color=green>已解锁</color>", e2.name, e2.desc);
        }

        if (comp3.level < uc3[1])
        {
            Text_desc3.text = string.Format("{0}\n{1}\n解锁条件:<color=red>{2} LV{3}</color>", e3.name, e3.desc, c3.name, uc3[1]);
        }
        else
        {
            Text_desc3.text = string.Format("{0}\n{1}\n<color=green>已解锁</color>", e3.name, e3.desc);
        }

        // One sprite from the shown company's icon goes to the header and to all three effect
        // icons.
        Sprite sp = ResManager.LoadSprite(m_company.icon);
        Image_icon.sprite = sp;
        Image_icon1.sprite = sp;
        Image_icon2.sprite = sp;
        Image_icon3.sprite = sp;

        // Rebind resets the Animator's state so its animation starts over each time the window is
        // entered.
        Animator animator = GetComponentInChildren<Animator>();
        animator.Rebind();
    }

    public override void OnUpdate()
    {
     
    }

    public override void OnLeave()
    {
    }

    /// <summary>
    /// Button handler with the same effect as the static Close: the UI is hidden and the instance
    /// stays alive.
    /// </summary>
    public void OnClose()
    {
        SetUIActiv(false);
    }
}
