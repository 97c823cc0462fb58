/*
 * Tracks per-player ad and reward counters: countdowns for handbills, work and training that
 * refill by a random amount, a handbill count capped at 5, daily money and popularity recovery
 * stamps, a three-hour handbill timer, and click and stock-view counters. Times are whole seconds
 * from Ticks2Secs of local now.
 */
using UnityEngine;
using System;

public class UserAD
{
	public int handbill_times = 150;//剩余多少次发传单机会
	public int work_times = 20;//剩余多少次打工机会
	public int training_times = 5;//剩余多少次特训机会
	public long money_timestamp = 0;//金币次数恢复时间
	public long popular_timestamp = 0;//人缘次数恢复时间
	public int stock_times; //看股票的次数，2次后提示一次广告

    public long revhandbill_timer = 0;
    public int handbill_count = 0;
    public int click_times = 0;
    public float price_money = 18f;
    public float price_popular = 12f;
    public bool OnRecoverMoney()
    {
        // Recovery is allowed once now has reached the stamp, so the initial 0 grants the first
        // call; the stamp then moves 24 hours (86400 s) ahead.
        long time_elap = GenericHelper.Ticks2Secs(System.DateTime.Now.Ticks);
        if (time_elap < money_timestamp)
            return false;

        money_timestamp = time_elap + 24 * 3600;
        return true;
    }
    public bool OnRecoverPopular()
    {
        long time_elap = GenericHelper.Ticks2Secs(System.DateTime.Now.Ticks);
        if (time_elap < popular_timestamp)
            return false;

        popular_timestamp = time_elap + 24 * 3600;
        return true;
    }

	public int OnLookStock(){
		// Returns 1 on the first call and 2 on the second, which also resets the count to 0.
		stock_times++;
		if (stock_times >= 2){
			stock_times = 0;
			return 2;
		}
		return stock_times;
	}

    public void NewHandbill()
    {
        handbill_count++;
        if (handbill_count >= 5)
        {
            handbill_count = 5;
        }
    }

    public bool OnResetHandbillTimes()
    {
        handbill_times--;

        if (handbill_times <= 0)
        {
            // Refills to 150 plus up to 150 more; true only on the refill call while
            // handbill_count is under 5, and the work and training counters follow the same rule.
            handbill_times = 150 + (int)(UnityEngine.Random.value * 150);
            if (handbill_count < 5)
                return true;
        }
        return false;
    }
    public bool OnResetWorkTimes()
    {
        work_times--;

        if (work_times <= 0)
        {
            work_times = 20 + (int)(UnityEngine.Random.value * 20);
            if (handbill_count < 5)
                return true;
        }
        return false;
    }
    public bool OnResetTrainingTimes()
    {
        training_times--;

        if (training_times <= 0)
        {
            training_times = 5 + (int)(UnityEngine.Random.value * 10);
            if (handbill_count < 5)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Once the timer has passed it is pushed 3 hours (10800 s) ahead and true is returned.
    /// </summary>
    public bool OnResetRevHandbillTimer()
    {
        long time_elap = GenericHelper.Ticks2Secs(System.DateTime.Now.Ticks);
        if (time_elap > revhandbill_timer)
        {
            revhandbill_timer = GenericHelper.Ticks2Secs(System.DateTime.Now.Ticks) + 3 * 3600;
            return true;
        }
        return false;
    }

    public bool OnClickBar()//10次则出现导航箭头
    {
        bool show_arrow = false;
        click_times++;
        // Strictly above 10, so true on the 11th call, after which the count restarts.
        if (click_times > 10)
        {
            click_times = 0;
            show_arrow = true;
        }
        return show_arrow;
    }

}
