/*
 * Holds the player's saved progress as serializable classes: level and experience, nested ad,
 * settings and guide objects, and lists of records for actors, locations, dorms, jobs, trainings,
 * skills, tricks, companies and stocks. Only actorList and the nested objects are created up
 * front; the other lists stay null until assigned. Level growth goes through EarnExp, capped at
 * MAX_LEVEL.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class UserData
{
    public int level = 1;
    public int exp = 0;
	public int share_point;
    public UserAD userAd = new UserAD();
    public UserSettings usersettings = new UserSettings();
    public UserGuide userGuide = new UserGuide();

    public long start_play;

    public long userHandbillStamp = 0;
    public GameDB.UserMain usermain;

    public List<UserActor> actorList = new List<UserActor>();
    public List<UserLocation> userLocation;
    public List<UserDormData> dormDataList;
    public List<UserJobData> jobDataList;
    public List<UserTraining> trainingDataList;
    public List<UserSkill> skillDataList;
    public List<UserTrick> trickDataList;
    public List<UserCompany> userCompany;
    public List<UserStock> userStocks;

    int MAX_LEVEL = 16;//等级上限

    public int get_next_level()
    {
        // At the cap of 16 the current level is returned, so callers get 16 again.
        if (level + 1 <= MAX_LEVEL)
            return level + 1;
        else
            return level;
    }

    /// <summary>
    /// Adds exp only below the cap and raises at most one level per call; on a level-up below 16
    /// exp resets to 0, dropping any excess. Example: level 3, exp 50, add 60, next 100 gives level
    /// 4, exp 0, true. Reaching 16 keeps exp; later calls with exp still at or above nextexp push
    /// level to 17, clamp it back and return false.
    /// </summary>
    public bool EarnExp(int add_exp,int nextexp)
    {
        if (level < MAX_LEVEL)
            exp += add_exp;
        if(exp >= nextexp)
        {
            level++;
            if (level > MAX_LEVEL)
            {
                level = MAX_LEVEL;
                return false;
            }
            else
            {
                if (level < MAX_LEVEL)
                    exp = 0;

                return true;
            }          
        }
        return false;
    }
}

[Serializable]
public class UserDormData
{
    public int id;
    public int level = 1;//房间等级
    public DataStatus status = DataStatus.IDLE;//房间出租状态 1出租 2租满 -1未解锁
    public long timestamp;
}

[Serializable]
public class UserGuide
{
    public int index = 0;    
    public int step = 0;

    public bool levelup2 = false;
    public bool levelup3 = false;
    public bool levelup4 = false;
    public bool levelup5 = false;
    public bool levelup6 = false;
    public bool level3click = false;
    public bool level4click = false;
    public bool level5click = false;
    public bool level6click = false;
    public bool IsAllFinish()
    {
        // Finished once index reaches 2, regardless of step or the level flags.
        if (index >= 2)
            return true;
        return false;
    }
}

[Serializable]
public class UserJobData
{
    public int id;
    public int level = 1;//职业等级 -1 锁 0 可解锁 1 simple
    public DataStatus status = DataStatus.IDLE;
    public bool unlocked;

    public long timestamp;

    public static int PROCESSING_NUMBER = 2;
}

[Serializable]
public class UserLocation {
    public int id;
    public float warning;
}

[Serializable]
public class UserSettings {
    public bool use_music = true;
    public bool use_sound = true;
}

[Serializable]
public class UserSkill
{
    public int id;
    public int level = 1;
}

[Serializable]
public class UserStock
{
    public int id;
    public float buy_price;
    public int number;
    public float last_price;
    public float today_price;
    public float target_price;
    public long increase_timer;
    
}

[Serializable]
public class UserTraining
{
    public int id;
    public int level = 1;
    public DataStatus status = DataStatus.IDLE;
    public long timestamp;
}

[Serializable]
public class UserTrick
{
    public int id;
    public int level = 1;//技能等级
    public bool unlocked; //是否解锁了东西呢     
}
