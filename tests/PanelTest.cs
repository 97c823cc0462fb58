/*
 * Opens each bottom-bar panel on a saved game whose level, money or popularity is set by
 * BootSaved's setup, clicks as a player would, and checks User and the Screen dump. Timed work is
 * finished by moving a record's timestamp back by its cost and stepping 0.2 s, not by waiting out
 * the real seconds. Dorms, jobs, trainings, stock trades and companies each get one or two tests.
 */
using Xunit;

/// <summary>The panels' jobs, played through the bottom bar as a player does.</summary>
public class PanelTest : GameTest
{
    [Fact]
    public void DormUpgradeFinishesWhenItsTimeHasPassed()
    {
        BootSaved(u => u.dormDataList[0].level = 3); // 青年旅舍 unlocks at 桥洞 LV 3
        Click("but_dorm");
        // Index 1 is the second row's button, which matches dormDataList[1] read below.
        Click("but_upgrade", 1);
        UserDormData dorm = User.dormDataList[1];
        Assert.Equal(DataStatus.PROCESSING, dorm.status);
        Frames(1f);
        // One second is short of the 8 s cost, so the level is still 1 while the upgrade runs.
        Assert.Equal(1, dorm.level);

        dorm.timestamp -= 8; // cost_time 8 s at LV 1
        Frames(0.2f);
        Assert.Equal(DataStatus.IDLE, dorm.status);
        Assert.Equal(2, dorm.level);
        Assert.Contains("txt_polular: 10\n", Screen); // the dorm's popularity at LV 1
    }

    [Fact]
    public void JobSpendsPopularityThenPays()
    {
        BootSaved(u => { u.level = 3; u.usermain.popular = 10; });
        Click("but_job");
        Click("but_upgrade"); // 餐厅洗碗: 5 popularity, 5 s, pays 10
        UserJobData job = User.jobDataList[0];
        Assert.Equal(DataStatus.PROCESSING, job.status);
        // The 5 popularity is taken when the job starts, so 10 leaves 5.
        Assert.Contains("txt_polular: 5\n", Screen);

        job.timestamp -= 5;
        Frames(0.2f);
        Assert.Equal(DataStatus.IDLE, job.status);
        Assert.Equal(2, job.level);
        // A fresh save starts with money 1, so the pay of 10 shows 11.
        Assert.Contains("txt_money: 11\n", Screen);
    }

    [Fact]
    public void JobShortOfPopularityOffersItsRewardUnlessTakenToday()
    {
        // A money reward was taken today: it does not hold back the popularity offer.
        BootSaved(u => { u.level = 3; u.userAd.money_timestamp = Now + 86400; });
        // A fresh save's popularity of 0 is below the job's 5, so the click opens the
        // no-popularity offer instead of starting the job.
        Click("but_job");
        Click("but_upgrade");
        Assert.True(Visible("image_no_renqi"));
        Assert.Contains("Text_desc2: 发送之后，您可以获得\\n25人气\n", Screen);
        Click("Button_close");

        // A popularity stamp a day ahead marks that reward as taken, so the next try shows only
        // the shortage message and the job stays idle.
        User.userAd.popular_timestamp = Now + 86400;
        Click("but_upgrade");
        Assert.False(Visible("gui_video(Clone)"));
        Assert.Contains("Text_desc: 人气不足!\n", Screen);
        Assert.Equal(DataStatus.IDLE, User.jobDataList[0].status);
    }

    [Fact]
    public void TrainingBoughtRaisesItsSkillAndShowsItsTricks()
    {
        BootSaved(u => { u.level = 4; u.usermain.money = 100; });
        Click("but_training");
        Click("but_upgrade"); // 时间管理特训: 30, trick 兼职达人 at LV 2
        Assert.Equal(2, User.trainingDataList[0].level);
        Assert.Contains("txt_slv_1: LV.2\n", Screen);
        Assert.Contains("txt_money: 70\n", Screen);
        Assert.True(Visible("ima_trick_bak1")); // the row marks its first trick unlocked

        // The row's detail shows the LV 2 trick as unlocked and lists the next trick's unmet
        // condition in red.
        Click("button_training(Clone)");
        string screen = Screen;
        Assert.Contains("Text_desc1: 兼职达人\\n可以同时多打1份工\\n<color=green>已解锁</color>\n", screen);
        Assert.Contains("Text_desc2: 分身有术\\n可以同时多打2份工\\n解锁条件:<color=red>时间管理 LV4</color>\n", screen);
    }

    [Fact]
    public void StockBoughtAndSoldThroughTheTradeWindow()
    {
        BootSaved(u => { u.level = 5; u.usermain.money = 100; });
        Click("but_stock");
        Click("button_stock(Clone)");
        Click("Button_buy");
        Assert.Equal(1, SceneStock.share.status);
        // Two adds and one sub leave a count of 2; at 10.00 each, the purchase takes 20 from 100.
        Click("Button_add");
        Click("Button_add");
        Click("Button_sub");
        Click("Button_purchase"); // 2 at 10.00
        Assert.Equal(2, RuntimeData.stock_number(1));
        Assert.Contains("txt_money: 80\n", Screen);
        Assert.Contains("Text_have: 当前持仓:2\n", Screen);

        Click("Button_add");
        Click("Button_add");
        // Asking for 4 while holding 2 sells the 2 held and brings back 20 rather than being
        // refused.
        Click("Button_sell"); // 4 asked, the 2 held sold
        Assert.Equal(0, RuntimeData.stock_number(1));
        Assert.Contains("txt_money: 100\n", Screen);

        Click("Button_close");
        Assert.False(Visible("Text_have"));
        Assert.Equal(0, SceneStock.share.status);
    }

    [Fact]
    public void CompanyOpenedPaysIncomeAndShowsItsEffects()
    {
        // 煎饼摊, open from the start, pays nothing during the test.
        BootSaved(u => { u.level = 6; u.usermain.money = 1000; u.userCompany[1].unlocked = true; u.userCompany[0].income_timestamp = Now + 3600; });
        Click("but_company");
        Click("but_extends", 1); // 奶茶店: opens for 100, pays 12 each 8 s
        UserCompany shop = User.userCompany[1];
        Assert.Equal(1, shop.level);
        Assert.Contains("txt_money: 900\n", Screen);

        // Effect 11 (装修公司 LV4) halves 装修公司's interval, not this one's.
        User.userCompany[3].unlocked = true;
        User.userCompany[3].level = 4;
        User.userCompany[3].income_timestamp = Now + 3600;
        // After the first 4 s the shop has not paid, so its 8 s interval is not halved; after the
        // second 4 s it pays 12.
        shop.income_timestamp -= 4;
        Frames(0.2f);
        Assert.Contains("txt_money: 900\n", Screen);
        shop.income_timestamp -= 4;
        Frames(0.2f);
        Assert.Contains("txt_money: 912\n", Screen);

        // Index 1 opens the second company's detail, which names its locked effect.
        Click("but_upgrade", 1);
        string screen = Screen;
        Assert.Contains("Text_title: 奶茶店\n", screen);
        Assert.Contains("解锁条件:<color=red>奶茶店 LV2</color>\n", screen);
    }
}
