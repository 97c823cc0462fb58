/*
 * Attach adds the row component, stores the three callbacks and binds the row's children by name
 * through Init. Set then ties the row to one training entry and to the player's record for that
 * entry, fills in the fixed texts, wires both buttons and refreshes. An upgrade asks
 * RuntimeData.DoTraining to buy the next level. On success, the start and finish callbacks run
 * back to back, the row refreshes and a handbill event may open. On failure, the row shows either
 * a message or the money advert, chosen by money_timestamp. UpdateUI recomputes the level, the
 * price and the three trick markers from the current data.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One training row: its level, the price of the next level and its three tricks. Training is
/// bought at once; a click on the row itself opens the trick window.
/// </summary>
[AddComponentMenu("Game/Control/ControlTraining")]
public class ControlTraining : MonoBehaviour
{
    public delegate void Callback(ControlTraining controltraining);
    /// <summary>
    /// Attach sets each event by assignment, so each event holds exactly the one callback passed
    /// in.
    /// </summary>
    protected event Callback trainingStart;
    protected event Callback trainingFinish;
    protected event Callback showTrick;

    /// <summary>
    /// The callbacks are invoked without a null check. Call Set before UpdateUI.
    /// </summary>
    public static ControlTraining Attach(GameObject go, Callback taskstart, Callback taskfinish, Callback showtrick)
    {
        ControlTraining control = go.AddComponent<ControlTraining>();

        control.trainingStart = taskstart;
        control.trainingFinish = taskfinish;
        control.showTrick = showtrick;
        // Init runs after the callbacks are stored; Set must follow before any UI refresh.
        control.Init();
        return control;
    }

    public GameObject uiroot;
    public Button button_training;
    public Image ima_icon;
    public Image ima_process;
    public Text txt_title;
    public Text txt_trainning_desc;
    public Text txt_lv;
    public Text txt_cost;
    public Text txt_status;
    public Text txt_trick1;
    public Text txt_trick2;
    public Text txt_trick3;
    public Image ima_trick_bak1;
    public Image ima_trick_bak2;
    public Image ima_trick_bak3;
    public Button but_upgrade;

    public GameDB.Training trainingConfig;
    public UserTraining trainingData;

    public void Init()
    {
        uiroot = this.gameObject;
        Transform[] transforms = uiroot.GetComponentsInChildren<Transform>(true);

        // Every name is tested separately rather than in an else-if chain; when a name appears
        // twice, the last match wins.
        foreach (Transform obj in transforms)
        {
            if (obj.name.CompareTo("ima_icon") == 0)
            {
                ima_icon = obj.GetComponent<Image>();
            }
            if (obj.name.CompareTo("ima_process") == 0)
            {
                ima_process = obj.GetComponent<Image>();
            }
            if (obj.name.CompareTo("txt_title") == 0)
            {
                txt_title = obj.GetComponent<Text>();
            }
            if (obj.name.CompareTo("txt_trainning_desc") == 0)
            {
                txt_trainning_desc = obj.GetComponent<Text>();
            }
            if (obj.name.CompareTo("txt_lv") == 0)
            {
                txt_lv = obj.GetComponent<Text>();
            }
            if (obj.name.CompareTo("txt_cost") == 0)
            {
                txt_cost = obj.GetComponent<Text>();
            }
            if (obj.name.CompareTo("txt_status") == 0)
            {
                txt_status = obj.GetComponent<Text>();
            }
            if (obj.name.CompareTo("txt_trick1") == 0)
            {
                txt_trick1 = obj.GetComponent<Text>();
            }
            if (obj.name.CompareTo("txt_trick2") == 0)
            {
                txt_trick2 = obj.GetComponent<Text>();
            }
            if (obj.name.CompareTo("txt_trick3") == 0)
            {
                txt_trick3 = obj.GetComponent<Text>();
            }
            if (obj.name.CompareTo("ima_trick_bak1") == 0)
            {
                ima_trick_bak1 = obj.GetComponent<Image>();
            }
            if (obj.name.CompareTo("ima_trick_bak2") == 0)
            {
                ima_trick_bak2 = obj.GetComponent<Image>();
            }
            if (obj.name.CompareTo("ima_trick_bak3") == 0)
            {
                ima_trick_bak3 = obj.GetComponent<Image>();
            }
            if (obj.name.CompareTo("but_upgrade") == 0)
            {
                but_upgrade = obj.GetComponent<Button>();
            }
        }
    }

    public void Set(GameDB.Training training)
    {
        trainingConfig = training;
        // Find returns null when the player's list has no entry with this id, and the level reads
        // below need one, so the entry must exist before Set.
        trainingData = RuntimeData.userData.trainingDataList.Find(x => x.id == trainingConfig.id);

        txt_title.text = trainingConfig.name;
        txt_trainning_desc.text = trainingConfig.brief;
        ima_icon.sprite = ResManager.LoadSprite(trainingConfig.icon);

        // The row is a copy of button_training, so its own Button opens the trick window.
        button_training = this.GetComponent<Button>();
        AutoScrollRect.SetButtonAction(button_training, OnShowTrick);
        // SetButtonAction replaces any earlier listener, so calling Set again on a reused row does
        // not stack clicks.
        AutoScrollRect.SetButtonAction(but_upgrade, OnUpgradeTraining);

        UpdateUI();
    }

    /// <summary>
    /// The price DoTraining charges for the next level at the current one.
    /// </summary>
    long GetPrice()
    {
        // The price, its multiplier and the current level go to GetMulValue; the cast to long
        // drops any fraction.
        return (long)GenericHelper.GetMulValue(trainingConfig.price, trainingConfig.price_mul, trainingData.level);
    }

    void OnShowTrick()
    {
        showTrick(this);
    }

    void OnUpgradeTraining()
    {
        // A true result means the level was bought.
        if (RuntimeData.DoTraining(trainingData.id))
        {
            // Start and finish fire one right after the other, in that order, because the level is
            // granted at once.
            trainingStart(this);
            trainingFinish(this);
            UpdateUI();
            SoundPlayer2D.Get.PlayOnce(ActorRes.LoadClip("se_levelup"), 0);

            // When OnResetTrainingTimes returns true, a new handbill is made and its event window
            // opens.
            if (RuntimeData.userData.userAd.OnResetTrainingTimes())
            {
                RuntimeData.userData.userAd.NewHandbill();
                WndHandbillEvent.Create();
            }
        }
        else
        {
            // With too little money, the money reward is offered only once money_timestamp has
            // passed. Before then, a plain message is shown.
            long now = GenericHelper.Ticks2Secs(DateTime.Now.Ticks);
            if (now < RuntimeData.userData.userAd.money_timestamp)
            {
                MessageBox.Create("培训", "没有足够的软妹币!", null, true);
            }
            else
            {
                // The money reward window opens with 1 as its second argument.
                ADVideoWindow.share.Show(ADStatus.MAIN_REWARD, 1);
            }
            // The alarm sound plays in both failure branches.
            SoundPlayer2D.Get.PlayOnce(ActorRes.LoadClip("se_alarm"), 0);
        }
    }

    public void UpdateUI()
    {
        txt_lv.text = string.Format("LV {0}", trainingData.level);
        // The newline puts the price on a second line under its label.
        txt_cost.text = string.Format("消耗软妹币\n{0}", RuntimeData.get_money_str(GetPrice()));
        // The training's name fills slot {0} of the shared status text.
        txt_status.text = string.Format(Str.txt_000009, trainingConfig.name);
        // Training is bought at once, so the bar never runs.
        ima_process.fillAmount = 0;

        UpdateTrick(0, txt_trick1, ima_trick_bak1);
        UpdateTrick(1, txt_trick2, ima_trick_bak2);
        UpdateTrick(2, txt_trick3, ima_trick_bak3);
    }

    /// <summary>
    /// Shows the trick's name; its backing image marks it unlocked.
    /// </summary>
    void UpdateTrick(int index, Text txt_trick, Image ima_trick_bak)
    {
        // The training's trick list needs at least three ids, each present in gameinfo.trick,
        // since a failed Find returns null and trick.name would then be read from null.
        GameDB.Trick trick = RuntimeData.gameinfo.trick.Find(x => x.id == trainingConfig.trick[index]);
        txt_trick.text = trick.name;
        // The backing image is shown only for unlocked tricks; for locked ones only the name
        // appears.
        ima_trick_bak.enabled = RuntimeData.is_trick_unlock(trick.id);
    }
}
