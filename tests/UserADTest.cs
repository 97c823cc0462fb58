/*
 * Tests UserData and UserAD directly, without booting the game.
 */
using System;
using Xunit;

/// <summary>The rules the flyer game rests on: the level cap, the ad counters and timers.</summary>
public class UserADTest
{
    [Fact]
    public void EarnExpStopsAtTheLevelCap()
    {
        UserData user = new UserData { level = 15, exp = 90 };
        // With a cap of 100, 90 + 20 = 110 crosses it, so level 15 becomes 16; a second call
        // returns false and changes nothing.
        Assert.True(user.EarnExp(20, 100));
        Assert.Equal(16, user.level);
        Assert.Equal(110, user.exp);

        Assert.False(user.EarnExp(20, 100));
        Assert.Equal(16, user.level);
        Assert.Equal(110, user.exp);
    }

    [Fact]
    public void CountersCountDownAndRefillWithAHandbillWhileFewerThanFive()
    {
        UserAD ad = new UserAD { handbill_times = 2, work_times = 1, training_times = 1 };
        Assert.False(ad.OnResetHandbillTimes());
        Assert.Equal(1, ad.handbill_times);
        // Counting down from 1 to zero returns true and refills the counter at random: 150–300
        // handbill, 20–40 work, 5–15 training.
        Assert.True(ad.OnResetHandbillTimes());
        Assert.InRange(ad.handbill_times, 150, 300);
        Assert.True(ad.OnResetWorkTimes());
        Assert.InRange(ad.work_times, 20, 40);
        Assert.True(ad.OnResetTrainingTimes());
        Assert.InRange(ad.training_times, 5, 15);

        for (int i = 0; i < 6; i++)
            ad.NewHandbill();
        // Six NewHandbill calls stop at 5. With five held, the handbill counter still refills but
        // returns false, and the work and training counters also return false.
        Assert.Equal(5, ad.handbill_count);
        ad.handbill_times = ad.work_times = ad.training_times = 1;
        Assert.False(ad.OnResetHandbillTimes());
        Assert.InRange(ad.handbill_times, 150, 300);
        Assert.False(ad.OnResetWorkTimes());
        Assert.False(ad.OnResetTrainingTimes());

        for (int i = 0; i < 10; i++)
            Assert.False(ad.OnClickBar());
        // OnClickBar returns true only on the eleventh click.
        Assert.True(ad.OnClickBar());
        Assert.False(ad.OnClickBar());
    }

    [Fact]
    public void TimersAllowOncePerPeriod()
    {
        long now = GenericHelper.Ticks2Secs(DateTime.Now.Ticks);
        UserAD ad = new UserAD { revhandbill_timer = now - 1 };
        // Each reward is granted once and then held back for 24 hours; the passed rev-handbill
        // timer resets to 3 hours ahead, and the +1 s range allows for a clock tick.
        Assert.True(ad.OnRecoverMoney());
        Assert.InRange(ad.money_timestamp - now, 24 * 3600, 24 * 3600 + 1);
        Assert.False(ad.OnRecoverMoney());
        Assert.True(ad.OnRecoverPopular());
        Assert.InRange(ad.popular_timestamp - now, 24 * 3600, 24 * 3600 + 1);
        Assert.False(ad.OnRecoverPopular());

        Assert.True(ad.OnResetRevHandbillTimer());
        Assert.InRange(ad.revhandbill_timer - now, 3 * 3600, 3 * 3600 + 1);
        Assert.False(ad.OnResetRevHandbillTimer());
    }
}
