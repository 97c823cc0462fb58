/*
 * Plays the flyer loop on a saved game, stepping frames in 0.1 s slices and pressing send as a
 * player would. The tests check what one flyer changes, a guard's popularity loss, reaching level
 * three through the Weixin cover, the Weixin hint, and the rev-handbill event with the restore
 * button. State is set through BootSaved's setup, or by writing User fields between frames, before
 * User and Screen are read.
 */
using System;
using UnityEngine;
using Xunit;

public class HandbillTest : GameTest
{
    /// <summary>Steps frames until cond holds, at most that many seconds; whether it held.</summary>
    static bool WaitFor(Func<bool> cond, float seconds)
    {
        // cond is tested before each step, so a condition that already holds costs no frame; the
        // last cond() reports the state after the final step.
        for (float t = 0; t < seconds && !cond(); t += 0.1f)
            EngineHost.Step(0.1f);
        return cond();
    }

    /// <summary>Waits for a passer-by just in front of the player, then taps "send", as a player does.</summary>
    static void SendToPasserBy()
    {
        Assert.True(WaitFor(() => {
            float px = EngineHost.FindVisible("Player").transform.position.x;
            // Passers-by are walked by index until FindVisible returns null; one from px up to px
            // + 1 counts as in front, e.g. px 2 accepts x from 2.0 to just under 3.0.
            for (int n = 0; EngineHost.FindVisible("people", n) != null; n++) {
                float x = EngineHost.FindVisible("people", n).transform.position.x;
                if (x >= px && x < px + 1f)
                    return true;
            }
            return false;
        }, 10f), "no passer-by came");
        Click("but_send");
        Frames(0.5f);
    }

    [Fact]
    public void FlyersWinPopularityAndAGuardCatchesAPlayerWhoIsNotWhistling()
    {
        BootSaved();
        SendToPasserBy();
        // A fresh save holds 50 flyers, so one sent leaves 49 and gives 1 exp.
        Assert.Equal(49, User.usermain.handbill);
        Assert.Equal(1, User.exp);
        Assert.True(User.usermain.popular > 0);
        Assert.Contains("txt_polular: " + User.usermain.popular + "\n", Screen);

        // Only guards pass by now.
        BootSaved(u => {
            u.actorList.ForEach(a => a.isunlocked = a.id == 2);
            u.usermain.popular = 100;
        });
        // While but_notsend is held, a guard can come for six seconds with no loss; popularity
        // drops from 100 to 90 only after the release.
        Assert.True(EngineHost.Press("but_notsend"));
        Frames(6f);
        Assert.NotNull(EngineHost.FindVisible("police"));
        Assert.Equal(100, User.usermain.popular);
        Assert.True(EngineHost.Release("but_notsend"));
        Assert.True(WaitFor(() => User.usermain.popular != 100, 6f));
        Assert.Equal(90, User.usermain.popular);
        Assert.Contains("txt_polular: 90\n", Screen);
    }

    [Fact]
    public void LevelThreeIsEndedThroughWeixinAndUnlocksTheJobs()
    {
        // One flyer's exp takes level 2 to 3, so only the level-three alert is left unread.
        BootSaved(u => { u.level = 2; u.exp = 7; u.userGuide.levelup2 = true; });
        Assert.True(Visible("Image_job_lock"));
        SendToPasserBy();
        Assert.Equal(3, User.level);
        Assert.True(Visible("go_winxincover"));
        // While the cover shows, the passer-by keeps its x through a second of frames.
        float x = EngineHost.FindVisible("people").transform.position.x;
        Frames(1f);
        Assert.Equal(x, EngineHost.FindVisible("people").transform.position.x);

        Click("but_weixin");
        Click("Button_close");
        Assert.True(User.userGuide.levelup3);
        Assert.False(Visible("go_winxincover"));
        Assert.True(Visible("image_icon_job"));
        Assert.Contains("“打工”已开启", Screen);
        Click("Button_close");

        Assert.False(Visible("Image_job_lock"));
        Click("but_job");
        Assert.Contains("txt_title: 餐厅洗碗\n", Screen);
    }

    [Fact]
    public void WeixinHintShowsUntilTheNewsIsRead()
    {
        BootSaved();
        Assert.True(Visible("Image_weixin_hint"));
        Click("but_weixin");
        Assert.Contains("Text_news_title: 老妈：儿子，到魔都了吗？\n", Screen);
        Assert.DoesNotContain("老妈：妈放心了", Screen);
        Assert.False(Visible("Image_weixin_hint"));
        Click("Button_close");

        Boot();
        Assert.False(Visible("Image_weixin_hint"));
    }

    [Fact]
    public void HandbillEventRevHandbillAndRestoreButtons()
    {
        BootSaved(u => {
            u.userAd.handbill_times = 1;
            // With revhandbill_timer one second past, the boot adds one rev-handbill, so
            // handbill_count becomes 1; with one flyer left, the later send empties the stack.
            u.userAd.revhandbill_timer = Now - 1;
            u.usermain.handbill = 1;
        });
        // The 3-hour stamp had passed: one more rev-handbill, the button shows.
        Assert.Equal(1, User.userAd.handbill_count);
        Assert.True(Visible("ima_handbillrev_hint"));
        Assert.False(Visible("but_restore"));

        // Its image takes the click: the offer's share pays money or popularity and uses the rev-handbill.
        long money = User.usermain.money, popular = User.usermain.popular;
        Click("ima_handbillrev_hint");
        Assert.Equal(0, User.userAd.handbill_count);
        Click("Button_share");
        Assert.Contains("Text_title: 获得奖励\n", Screen);
        Assert.True(User.usermain.money > money || User.usermain.popular > popular);
        Click("Button_close");
        Assert.False(Visible("ima_handbillrev_hint"));

        // The event's rev-handbill shows the button at once.
        Click("but_send");
        Assert.Contains("Text_desc: 路人往你手里塞了一张神秘传单！\n", Screen);
        Assert.Equal(1, User.userAd.handbill_count);
        Click("Button_close");
        Assert.False(Visible("gui_revhandbill(Clone)"));
        Assert.True(Visible("ima_handbillrev_hint"));

        // The last flyer is out: restore shows while the refill counts down.
        Assert.True(Visible("but_restore"));
        // Setting the refill stamp one second in the past lets the next frames refill to 50 and
        // hide restore.
        User.userHandbillStamp = Now - 1;
        Frames(0.2f);
        Assert.False(Visible("but_restore"));
        Assert.Contains("txt_remain: 剩余50张\n", Screen);
    }
}
