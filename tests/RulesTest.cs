/*
 * Each test boots a fresh game through GameTest and checks rule methods of RuntimeData and of the
 * dorm and job panels against numbers worked out by hand: company revenue and upgrade price under
 * tricks and company effects, stock price bounds and catch-up refreshes, training costs and
 * unlocks, and processing times. Tests change user data directly between asserts, so each assert
 * rests on the changes made above it.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules the panels rest on.</summary>
public class RulesTest : GameTest
{
    [Fact]
    public void CompanyRevenueAndUpgradePriceWithTricksAndEffects()
    {
        Boot();
        GameDB.Company stall = RuntimeData.gameinfo.company[0]; // reward 5 ×1.3, price 50 ×1.5
        UserCompany owned = User.userCompany[0];
        // The three levels are worth 5, 6.5 and 8.45, which the assert expects as 5, 6 and 8.
        Assert.Equal(5 + 6 + 8, RuntimeData.get_company_revenue(stall, 3)); // each level's value
        // Every trick is set here, so only tricks 16 to 18 end up unlocked, whatever the save
        // held.
        foreach (UserTrick t in User.trickDataList)
            t.unlocked = t.id >= 16 && t.id <= 18;
        Assert.Equal(24, RuntimeData.get_company_revenue(stall, 3)); // +10% three times: 20, 22, 24
        owned.level = 2; // effect 1: the stall's revenue doubled
        Assert.Equal(48, RuntimeData.get_company_revenue(stall, 3));

        owned.level = 0;
        Assert.Equal(50, RuntimeData.get_upgrade_company_price(stall, owned)); // priced as LV 1
        owned.level = 3;
        // 50 ×1.5² is 112.5, expected as 112, with tricks 16 to 18 still unlocked from above.
        Assert.Equal(112, RuntimeData.get_upgrade_company_price(stall, owned));
        User.userCompany[9].unlocked = true;
        User.userCompany[9].level = 4; // effect 29: every price halved
        Assert.Equal(56, RuntimeData.get_upgrade_company_price(stall, owned));
        User.userCompany[2].unlocked = true;
        User.userCompany[2].level = 2; // effect 7: company 4's price halved again
        // Both halvings apply to this company, so 75 is a quarter of its unhalved price.
        Assert.Equal(75, RuntimeData.get_upgrade_company_price(RuntimeData.gameinfo.company[3], User.userCompany[3]));
    }

    [Fact]
    public void StockPricesAreHeldWithinTheTablesBoundsAndMissedRefreshesAreMade()
    {
        BootSaved(u =>
        {
            u.level = 5;
            u.userStocks[0].today_price = 100f; // bounds 2..50
            u.userStocks[1].today_price = 0.5f; // bounds 1..40
            // One second overdue, so opening the stock panel makes a refresh.
            u.usermain.stock_refresh = Now - 1;
        });
        Click("but_stock"); // a move of up to 10% either way
        // Even a 10% fall from 100 leaves 90, above the bound of 50, and a 10% rise from 0.5 gives
        // 0.55, still under 1, so both prices end at a bound whatever the move.
        Assert.Equal(50f, User.userStocks[0].today_price);
        Assert.Equal(1f, User.userStocks[1].today_price);
        Assert.Contains("Text_price: 50.00\n", Screen);

        // 20 intervals of 30 s missed: 21 rises while the tip holds, where one rise is at most 10%.
        User.userStocks[2].today_price = 20f;
        User.userStocks[2].increase_timer = Now + 3600;
        User.usermain.stock_refresh = Now - 600;
        Frames(0.2f);
        // A single rise takes 20 to at most 22, so this holds only if more than one rise was made.
        Assert.True(User.userStocks[2].today_price > 22f);
    }

    [Fact]
    public void TrainingUnlocksJobsAndCompaniesAtTheirSkillLevelsAndIsRefusedWithoutMoney()
    {
        BootSaved(u => u.usermain.money = 150);
        Assert.True(RuntimeData.DoTraining(8)); // 60: skill 8 LV 2, which job 3 needs
        Assert.True(User.jobDataList[2].unlocked);
        Assert.Equal(1, User.share_point);
        Assert.True(RuntimeData.DoTraining(1)); // 30: skill 1 LV 2; company 2 needs skill 7 LV 2 too
        Assert.False(User.userCompany[1].unlocked);
        Assert.True(RuntimeData.DoTraining(7)); // 50
        Assert.True(User.userCompany[1].unlocked);
        Assert.False(User.jobDataList[7].unlocked); // needs skills 7 and 8 at LV 3
        // 150 less 60, 30 and 50 leaves 10.
        Assert.Equal(10, User.usermain.money);

        // 45 is more than the 10 left, so the training is refused and the levels and money stay as
        // they were.
        Assert.False(RuntimeData.DoTraining(1)); // 45 at LV 2
        Assert.Equal(2, User.trainingDataList[0].level);
        Assert.Equal(2, User.skillDataList[0].level);
        Assert.Equal(10, User.usermain.money);
    }

    [Fact]
    public void TricksCutDormAndJobTimes()
    {
        BootSaved(u => { u.level = 3; u.dormDataList[0].level = 3; });
        Click("but_dorm");
        ControlDorm dorm = EngineHost.FindVisible("item(Clone)").GetComponent<ControlDorm>();
        Assert.Equal(11, dorm.GetProcessingSeconds()); // 5 s ×1.5²
        User.trickDataList[6].unlocked = true;
        Assert.Equal(9, dorm.GetProcessingSeconds());
        User.trickDataList[7].unlocked = true;
        Assert.Equal(7, dorm.GetProcessingSeconds());

        Click("but_job");
        ControlJob job = EngineHost.FindVisible("item(Clone)").GetComponent<ControlJob>();
        Assert.Equal(5, job.GetProcessingSeconds());
        User.trickDataList[3].unlocked = true;
        Assert.Equal(4, job.GetProcessingSeconds());
        User.trickDataList[4].unlocked = true;
        Assert.Equal(3, job.GetProcessingSeconds());
    }
}
