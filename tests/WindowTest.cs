/*
 * Opens the windows outside the panels on a saved game: the gallery pages, the settings toggles,
 * the share window at first play, the reward offer, ShareMgr's callback and WndMessage. Each test
 * checks User and the Screen dump, and several check that the main scene's pause flag is set while
 * a window is open and cleared on close.
 */
using Xunit;

public class WindowTest : GameTest
{
    [Fact]
    public void GalleryPagesShowUnlockedActorsAndTheirDetail()
    {
        BootSaved(u => u.actorList.Find(a => a.id == 11).isunlocked = true);
        Click("but_gallery");
        Assert.Contains("txt_gallery_name: 路人学生\n[Button_gallery(Clone)]\ntxt_gallery_name: ?????\n", Screen);

        Click("Button_11_20");
        Assert.Contains("txt_gallery_name: 程序媛\n[Button_gallery(Clone)]\ntxt_gallery_name: ?????\n", Screen);
        // The locked slot at index 1 opens no detail; the unlocked one at index 0 shows its number
        // and name, and hides Button_close until Button_return is pressed.
        Click("Button_gallery(Clone)", 1);
        Assert.False(Visible("ima_panel_people"));
        Click("Button_gallery(Clone)", 0);
        Assert.Contains("Text_number: NO.11\nText_name: 程序媛\n", Screen);
        Assert.False(Visible("Button_close"));

        Click("Button_return");
        Assert.False(Visible("ima_panel_people"));
        Click("Button_close");
        Assert.False(Visible("Button_11_20"));
        Assert.False(SceneMain.Get.pause);
    }

    [Fact]
    public void SettingsTogglesAreKeptAfterARestart()
    {
        BootSaved();
        Click("but_setup");
        Assert.Contains("[Toggle_music: on]\n[Toggle_sound: on]\n", Screen);
        // Each click flips its setting; the restart below checks that the change was saved.
        Click("Toggle_music");
        Click("Toggle_sound");
        Click("Button_close");
        Assert.False(Visible("Toggle_music"));

        Boot();
        Click("but_setup");
        Assert.Contains("[Toggle_music: off]\n[Toggle_sound: off]\n", Screen);
        Assert.False(User.usersettings.use_music);
        Assert.False(User.usersettings.use_sound);
    }

    [Fact]
    public void ShareWindowAtFirstPlayGivesItsPopularity()
    {
        // At level 7 with share_point 12, the boot opens a share window offering 200 popularity
        // and pauses the scene.
        BootSaved(u => { u.level = 7; u.share_point = 12; });
        Assert.Contains("Text_dtitle: 地铁口的熟面孔\nText_desc: 分享后得人气 200\n", Screen);
        Assert.True(SceneMain.Get.pause);

        Click("Button_share");
        Assert.Equal(200, User.usermain.popular);
        Assert.Contains("txt_polular: 200\n", Screen);
        Click("Button_close");
        Assert.False(Visible("Button_share"));
        Assert.False(SceneMain.Get.pause);
    }

    [Fact]
    public void RewardOfferShareRefillsTheFlyers()
    {
        BootSaved(u => { u.usermain.handbill = 0; u.userHandbillStamp = Now + 100; });
        Click("but_restore");
        Assert.Contains("Text_desc2: 发送之后，立刻补满传单!\n", Screen);

        Click("Button_share");
        Assert.Equal(50, User.usermain.handbill);
        Assert.Contains("Text_desc: 补满传单！\n", Screen);
        Assert.Contains("txt_remain: 剩余50张\n", Screen);
        Assert.False(Visible("but_restore"));
        Assert.False(Visible("Text_desc2"));
        Assert.True(User.usersettings.use_music);
    }

    [Fact]
    public void ShareMgrAnswersTheCallbackOnce()
    {
        BootSaved();
        int answers = 0;
        bool shared = false;
        // The callback is expected at once with true, and a second share without a callback must
        // not call the first callback again.
        ShareMgr.Instance.ShareToWeChatMoments(result => { answers++; shared = result; });
        Assert.True(shared);
        ShareMgr.Instance.ShareToWeChatMoments();
        Assert.Equal(1, answers);
    }

    [Fact]
    public void WndMessageIsBuiltOnItsView()
    {
        BootSaved();
        WndMessage wnd = WndMessage.Create();
        // A second Create returns the same instance, and only one Button_video is on screen.
        Assert.Same(wnd, WndMessage.Create());
        Assert.True(Visible("Button_video"));
        Assert.Null(UnityEngine.EngineHost.FindVisible("Button_video", 1));
        Assert.NotNull(wnd.Image_bak);
        Assert.NotNull(wnd.Image_title);
        Assert.NotNull(wnd.Text_desc);
        Assert.NotNull(wnd.Text_desc2);
        Assert.NotNull(wnd.Button_video);
        Assert.NotNull(wnd.Button_close);
    }
}
