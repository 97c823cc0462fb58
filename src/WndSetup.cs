/*
 * Settings popup loaded from gui_setup, with music and sound toggles and a team credits button.
 * Create builds the single instance once, binds widgets and runs OnEnter. OnEnter copies the saved
 * settings into the toggles, applies them, and only then attaches change listeners. ShowMe shows
 * the canvas, restarts its animation and pauses the scene. CloseMe hides it, unpauses and calls
 * RuntimeData.SaveData after the toggles have already updated the in-memory settings.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("Game/States/WndSetup")]
public class WndSetup : SceneState
{
    //- new code -----------------

    public Image Image_bak;                   // Auto-generated UI widget by tool. 
    public Button Button_team;                   // Auto-generated UI widget by tool. 
    public Toggle Toggle_music;                   // Auto-generated UI widget by tool. 
    public Toggle Toggle_sound;                   // Auto-generated UI widget by tool. 
    public Button Button_close;                   // Auto-generated UI widget by tool. 

    protected static WndSetup m_instance = null;
    /// <summary>
    /// Set in OnEnter, together with m_animator, so ShowMe and CloseMe need Create to have run
    /// first.
    /// </summary>
    private Canvas m_canvas;
    private Animator m_animator;

    public void InitStates()
    {

    }

    public void InitGUI()
    {
        Transform[] tList = this.uiroot.GetComponentsInChildren<Transform>(true);
        foreach (Transform t in tList)
        {
            if (t.name.CompareTo("Image_bak") == 0)
            {
                Image_bak = t.GetComponent<Image>();
            }
            else
            if (t.name.CompareTo("Button_team") == 0)
            {
                Button_team = t.GetComponent<Button>();
            }
            else
            if (t.name.CompareTo("Toggle_music") == 0)
            {
                Toggle_music = t.GetComponent<Toggle>();
            }
            else
            if (t.name.CompareTo("Toggle_sound") == 0)
            {
                Toggle_sound = t.GetComponent<Toggle>();
            }
            else
            if (t.name.CompareTo("Button_close") == 0)
            {
                Button_close = t.GetComponent<Button>();
            }
        }
    }

    public static WndSetup Get
    {
        get
        {
            return m_instance;
        }
    }

    public override void OnEnter()
    {

        m_canvas = uiroot.GetComponent<Canvas>();
        m_animator = Image_bak.GetComponent<Animator>();
        // Collapses the background panel to zero scale before it is first shown.
        m_animator.transform.localScale = new Vector3();

        AutoScrollRect.SetButtonAction(Button_close, CloseMe);
        AutoScrollRect.SetButtonAction(Button_team, OnShowTeam);

        
        Toggle_music.isOn = RuntimeData.userData.usersettings.use_music;
        Toggle_sound.isOn = RuntimeData.userData.usersettings.use_sound;

        // Applies the saved state directly once, since no listener is attached yet.
        OnMusicOnOff(Toggle_music.isOn);
        OnSoundOnOff(Toggle_sound.isOn);

        // Attached only after the initial apply, so from here on user changes are what trigger
        // these handlers.
        Toggle_music.onValueChanged.AddListener(OnMusicOnOff);
        Toggle_sound.onValueChanged.AddListener(OnSoundOnOff);
    }

    public override void OnUpdate()
    {
    }

    public override void OnLeave()
    {
    }

    public static WndSetup Create()
    {
        if (m_instance == null)
        {
            GameObject go = new GameObject("WndSetup");
            m_instance = go.AddComponent<WndSetup>();
            m_instance.uiroot = UILoader.CreateUI("gui_setup");
            m_instance.InitGUI();
            m_instance.OnEnter();

        }
        return m_instance;
    }

    public void ShowMe()
    {
        // Rebind resets the Animator's state so its animation replays on each show.
        m_canvas.enabled = true;
        m_animator.Rebind();
        SceneMain.Get.pause = true;
    }

    public void CloseMe()
    {
        m_canvas.enabled = false;
        SceneMain.Get.pause = false;
        // Saves on every close, persisting whatever the toggles wrote while the window was open.
        RuntimeData.SaveData();
    }

    /// <summary>
    /// Writes the new state to the in-memory settings, then stops or restarts looping background
    /// audio through SoundPlayer2D. The toggle's image is enabled when music is off and disabled
    /// when it is on.
    /// </summary>
    private void OnMusicOnOff(bool ison)
    {

        RuntimeData.userData.usersettings.use_music = ison;

        if (ison == false)
        {
            SoundPlayer2D.Get.Stop();
            Toggle_music.image.enabled = true;
        }
        else
        {
            Toggle_music.image.enabled = false;
            SoundPlayer2D.Get.Loop();
        }
    }

    /// <summary>
    /// Records the flag and flips the toggle image, enabled when off and disabled when on. No audio
    /// call is made here.
    /// </summary>
    private void OnSoundOnOff(bool ison)
    {
        RuntimeData.userData.usersettings.use_sound = ison;
        if (ison == false)
        {
            Toggle_sound.image.enabled = true;
        }
        else
        {
            Toggle_sound.image.enabled = false;
        }
    }

    /// <summary>
    /// Opens a message box with a team heading and the credits text, passing a callback that does
    /// nothing.
    /// </summary>
    private void OnShowTeam()
    {
        MessageBox.Create("制作组", "制作人：白云\n全能开发：小李\n超级美术：阿明\n众筹设计：林木\n音乐制作：星河工作室" + "\n\n特别感谢：Example Studio", delegate()
        {
        }, true);
    }
}
