/*
 * A one-off popup built from the gui_revhandbill object. Create instantiates it, adds this
 * component and runs Init, which binds widgets by child name, wires the close button and plays a
 * popup sound. The scene is paused while it is up. Closing unpauses the scene and destroys the
 * whole popup, so each Create makes a new instance.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("Game/AD/WndHandbillEvent")]
public class WndHandbillEvent : MonoBehaviour
{
    //- new code -----------------

    public Button Button_close;                   // Auto-generated UI widget by tool. 
    public Image Image_bak;                   // Auto-generated UI widget by tool. 
    public Button Button_video;                   // Auto-generated UI widget by tool. 
    public Text Text_desc;                   // Auto-generated UI widget by tool. 
    public Text Text_desc2;                   // Auto-generated UI widget by tool.

    /// <summary>
    /// Pauses the scene when Unity calls Start, after Init has already run from Create.
    /// </summary>
    void Start()
    {
        SceneMain.Get.pause = true;
    }

    void Update()
    {

    }

    public static WndHandbillEvent Create()
    {
        GameObject go = ResManager.CreateObject("gui_revhandbill");
        WndHandbillEvent wnd = go.AddComponent<WndHandbillEvent>();
        wnd.Init();
        return wnd;
    }

    /// <summary>
    /// Searches all children, inactive ones included. Only Button_close gets a handler here.
    /// </summary>
    public void Init()
    {
        Transform[] tList = GetComponentsInChildren<Transform>(true);
        foreach (Transform t in tList)
        {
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
            if (t.name.CompareTo("Button_video") == 0)
            {
                Button_video = t.GetComponent<Button>();
            }
            else
            if (t.name.CompareTo("Text_desc") == 0)
            {
                Text_desc = t.GetComponent<Text>();
            }
            else
            if (t.name.CompareTo("Text_desc2") == 0)
            {
                Text_desc2 = t.GetComponent<Text>();
            }
        }

        AutoScrollRect.SetButtonAction(Button_close, OnClose);

        SoundPlayer2D.Get.PlayOnce(ActorRes.LoadClip("se_window_popup"), 0f);
    }

    private void OnClose()
    {
        SceneMain.Get.pause = false;
        // Destroying the GameObject removes this component too, so callers should drop their
        // reference after closing.
        GameObject.Destroy(gameObject);
    }
}
