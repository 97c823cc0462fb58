/*
 * Shows a training's description and its three tricks with their unlock state. Create instantiates
 * a new "gui_trick" UI on every call. Init binds the children by name, wires the close button to
 * Hide and starts the window hidden. Show fills icons and texts from the training config and the
 * trick and skill tables, then activates the window. Hide deactivates it and calls the callback
 * stored by the last Show.
 */
using UnityEngine.UI;
using UnityEngine;
using System;

[AddComponentMenu("Game/Wnd/WndTrick")]
public class WndTrick : MonoBehaviour
{
    public static WndTrick Create()
    {
        GameObject go = UILoader.CreateUI ("gui_trick");
        WndTrick wnd  = go.AddComponent<WndTrick> ();
        wnd.Init ();
        return wnd;
    }

    void Init()
    {
        // Passing true includes inactive children, so widgets that start hidden are still bound.
        Transform[] allTransform = this.gameObject.GetComponentsInChildren<Transform>(true);
        foreach (Transform child in allTransform) {
            if (child.name.CompareTo ("Image_icon3") == 0) {
                Image_icon3 = child.GetComponent<Image> ();
            } else if (child.name.CompareTo ("Image_bak") == 0) {
                Image_bak = child.GetComponent<Image> ();
            } else if (child.name.CompareTo ("Image_icon") == 0) {
                Image_icon = child.GetComponent<Image> ();
            } else if (child.name.CompareTo ("Button_close") == 0) {
                Button_close = child.GetComponent<Button> ();
                Button_close.onClick.AddListener (Hide);
            } else if (child.name.CompareTo ("Text_desc1") == 0) {
                Text_desc1 = child.GetComponent<Text> ();
            } else if (child.name.CompareTo ("Text_desc2") == 0) {
                Text_desc2 = child.GetComponent<Text> ();
            } else if (child.name.CompareTo ("Image_icon2") == 0) {
                Image_icon2 = child.GetComponent<Image> ();
            } else if (child.name.CompareTo ("Text_title") == 0) {
                // Text_title is left unbound, and continue moves on to the next child.
                continue;
            } else if (child.name.CompareTo ("Image_icon1") == 0) {
                Image_icon1 = child.GetComponent<Image> ();
            } else if (child.name.CompareTo ("Text_desc") == 0) {
                Text_desc = child.GetComponent<Text> ();
            } else if (child.name.CompareTo ("Text_desc3") == 0) {
                Text_desc3 = child.GetComponent<Text> ();
            }

        }

        // The window starts hidden, and callback is still null here, so no callback fires.
        Hide ();
    }

    GameAction.VoidDelegate callback;
	public void Show(ControlTraining ct, GameAction.VoidDelegate callback)
    {
        this.callback = callback;

        // The skill is needed only for the locked-trick text, where its name is shown as the
        // unlock requirement. A missing skill is only logged.
        GameDB.Skill skill = RuntimeData.gameinfo.skill.Find (x => x.type_id == ct.trainingConfig.skill);
        if (skill == null) {
            Debug.LogError("can not find skill from Training.skill id " + ct.trainingConfig.skill);
        }

        this.Image_icon.sprite = ResManager.LoadSprite (ct.trainingConfig.icon);
        this.Text_desc.text = string.Format("{0}\n{1}", ct.trainingConfig.name, ct.trainingConfig.desc);

        // Each of the three slots reads trick[k] and trick_unlock_lv[k] for k = 0, 1, 2, so both
        // arrays need at least three entries. The unlocked text is written first and is replaced
        // when the unlock level is strictly above the training level. With unlock level 5, level 3
        // shows the red "LV5" requirement and level 5 shows unlocked.
        GameDB.Trick trick = RuntimeData.gameinfo.trick.Find (x => x.id == ct.trainingConfig.trick[0]);
        Text_desc1.text = string.Format("{0}\n{1}\n<color=green>已解锁</color>", trick.name, trick.desc);
        if (ct.trainingConfig.trick_unlock_lv [0] > ct.trainingData.level) {
            Text_desc1.text = string.Format ("{0}\n{1}\n解锁条件:<color=red>{2} LV{3}</color>", trick.name, trick.desc, skill.name, ct.trainingConfig.trick_unlock_lv [0]);
        }
        Image_icon1.sprite = ResManager.LoadSprite (trick.icon);

        GameDB.Trick trick1 = RuntimeData.gameinfo.trick.Find (x => x.id == ct.trainingConfig.trick[1]);
        Text_desc2.text = string.Format("{0}\n{1}\n<color=green>已解锁</color>", trick1.name, trick1.desc);
        if (ct.trainingConfig.trick_unlock_lv [1] > ct.trainingData.level) {
            Text_desc2.text = string.Format("{0}\n{1}\n解锁条件:<color=red>{2} LV{3}</color>", trick1.name, trick1.desc, skill.name, ct.trainingConfig.trick_unlock_lv [1]);
        }
        Image_icon2.sprite = ResManager.LoadSprite (trick1.icon);


        GameDB.Trick trick2 = RuntimeData.gameinfo.trick.Find (x => x.id == ct.trainingConfig.trick[2]);
        Text_desc3.text = string.Format("{0}\n{1}\n<color=green>已解锁</color>", trick2.name, trick2.desc);
        if (ct.trainingConfig.trick_unlock_lv [2] > ct.trainingData.level) {
            Text_desc3.text = string.Format("{0}\n{1}\n解锁条件:<color=red>{2} LV{3}</color>", trick2.name, trick2.desc, skill.name, ct.trainingConfig.trick_unlock_lv [2]);
        }
        Image_icon3.sprite = ResManager.LoadSprite (trick2.icon);

        // The window is activated only after every text and sprite is filled.
        gameObject.SetActive (true);
    }

    /// <summary>
    /// The close button also runs this method. The callback is kept after it fires, so each later
    /// Hide calls it again until Show stores a new one.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive (false);
        if(callback != null)
            callback ();
    }

    public Image Image_icon3;
    public Image Image_bak;
    public Image Image_icon;
    public Button Button_close;
    public Text Text_desc1;
    public Text Text_desc2;
    public Image Image_icon2;
    public Image Image_icon1;
    public Text Text_desc;
    public Text Text_desc3;
}
