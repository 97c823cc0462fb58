/*
 * Holds the game's static table data and the player's mutable state, and applies gameplay changes
 * to that state. Awake builds a default player state from two JSON text assets and then replaces
 * it with each saved file that loads and passes its hash check. Gameplay methods look up a table
 * row by id in gameinfo and the matching player record in userData, change the record, and usually
 * call SaveData. SaveData rewrites the whole player file with a device-salted hash appended. Money
 * changes made through UpdateMoney apply only while a hash of the current money matches the one
 * recorded at the last accepted change.
 */
using UnityEngine;
using System.Collections.Generic;
using GameDB;
using System;
using System.IO;
using PelreVik;
using System.Text;

[AddComponentMenu("Game/Data/RuntimeData")]
public class RuntimeData : MonoBehaviour {
    /// <summary>
    /// Points to the component whose Awake ran most recently.
    /// </summary>
    public static RuntimeData share; //Singleton

    /// <summary>
    /// JSON text that InitData parses into gameinfo; every player list is built from its rows.
    /// </summary>
    public TextAsset m_rawdata;
    /// <summary>
    /// JSON text that InitData parses into weixininfo, whose friend entries seed userWeixin.
    /// </summary>
    public TextAsset m_weixin;

    /// <summary>
    /// Awake forces this and the next two flags to false outside the editor, so they only take
    /// effect when playing in the editor.
    /// </summary>
    public bool m_debug_skill;
    public bool m_debug_money;
    public bool m_disable_sound;

    /// <summary>
    /// Load and Save join this folder name to the persistent data path, or to "../" in the editor,
    /// so renaming it stops existing saves from being found.
    /// </summary>
    protected const string m_save_path = "Document"; //Don't change this!
    /// <summary>
    /// Save and Load append ".dat" to this name; it is used for the userData file.
    /// </summary>
    protected const string m_save_file_name = "fish";
    protected const string m_saveweixin_file_name = "wei";

    public const int WEIXIN_INTROL_UNLOCK_LEVEL = 7;

	public static GameDB.GameInfo gameinfo {
		get;
		set;
	}
    public static GameDB.WeixinInfo weixininfo {
        get;
        set;
    }

    static float update_timer = 1f; 

    public static UserData userData {
		get;
		set;
	}
    public static UserWeixin userWeixin {
        get;
        set;
    }

    public delegate void VoidCallback();

    /// <summary>
    /// RefreshStockPrice invokes this only after at least one price cycle has run; a null value
    /// means nobody is listening.
    /// </summary>
    public static VoidCallback stock_update_callback;

    private const string secode = "sdfdf0923471213ksdfhasoir";
    /// <summary>
    /// Hash of the money value recorded at the last accepted change. InitData sets it before any
    /// UpdateMoney call can run.
    /// </summary>
    static string mcode = string.Empty;

    /// <summary>
    /// This must run after every accepted assignment to money, because otherwise the next
    /// UpdateMoney sees a mismatch and discards its change. LoadData calls it again after swapping
    /// in saved data.
    /// </summary>
    static void updateMCode() {
        mcode = HashHelper.MD5(userData.usermain.money.ToString(), "sfs0237840sdfs023");
    }

    /// <summary>
    /// Re-hashes the current money and compares it with mcode. If money was changed without
    /// updateMCode running afterwards, this returns false, and UpdateMoney ignores every change
    /// until the hash is refreshed.
    /// </summary>
    static bool CompaireMCode() {
        string ref_code = HashHelper.MD5(userData.usermain.money.ToString(), "sfs0237840sdfs023");
        if (ref_code.CompareTo(mcode) != 0) {
            return false;
        }
        return true;
    }
    
    /// <summary>
    /// The order matters here. The debug flags are cleared before InitData because InitData reads
    /// m_debug_skill, and LoadData must follow InitData because it only replaces the defaults when
    /// a save file verifies.
    /// </summary>
    void Awake() {
		share = this;

        if (!Application.isEditor) {
            m_debug_skill = false;
            m_debug_money = false;
            m_disable_sound = false;
        }

        InitData();
        LoadData();

        // clear the ad click record
        userData.userAd.click_times = 0;

        //for debug
        if (m_debug_skill &&Application.isEditor) {
            // Debug path: unlocks every trick, then UpdateTrainingEffect re-evaluates job and
            // company unlocks against the current skill levels.
            foreach (UserTrick trick in userData.trickDataList) {
                trick.unlocked = true;
            }

            UpdateTrainingEffect();
        }
        if (m_debug_money && Application.isEditor) {
            userData.usermain.popular = 99999999;
            // Adds to whatever money is present. It passes the hash check because InitData or
            // LoadData has just refreshed mcode.
            UpdateMoney(99999999);
        }
    }
    /// <summary>
    /// The table data is parsed first because each player list below holds one record per table
    /// row, keyed by that row's id.
    /// </summary>
    void InitData() {
        weixininfo = ProtoWorker.LoadJson<WeixinInfo>(m_weixin.text);
        userWeixin = new UserWeixin();
        userWeixin.InitFriends(weixininfo.weifriend);

        gameinfo = ProtoWorker.LoadJson<GameInfo>(m_rawdata.text);

        userData = new UserData();
        userData.start_play = GenericHelper.Ticks2Secs(System.DateTime.Now.Ticks);
        // Serializes the first usermain row to JSON and parses it back, so the player's UserMain
        // is built from the table's starting values.
        string raw_usermain = ProtoWorker.DumpJson(gameinfo.usermain[0]);
        userData.usermain = ProtoWorker.LoadJson<UserMain>(raw_usermain);
        // The table's stock_refresh is an interval, and this turns it into an absolute due time in
        // Ticks2Secs units. For example, now = 1000 with an interval of 600 gives a due time of
        // 1600.
        userData.usermain.stock_refresh = GenericHelper.Ticks2Secs(System.DateTime.Now.Ticks) + gameinfo.usermain[0].stock_refresh;
        userData.usermain.stock_price_reset = GenericHelper.Ticks2Secs(System.DateTime.Now.Ticks);
        userData.userAd.OnResetRevHandbillTimer();
        // The recorded hash must match the starting money; otherwise the first UpdateMoney call
        // would be discarded.
        updateMCode();

        userData.actorList = new List<UserActor>();
        foreach (People people in gameinfo.people) {
            UserActor act = new UserActor();
            act.id = people.id;
            act.unlock_gallery = false;
            // Only person 1 starts unlocked. OnReceiveHandBill unlocks the others as levels are
            // reached.
            if (act.id == 1) {
                 act.isunlocked = true;
            } else {
                act.isunlocked = false;
            }
            
            userData.actorList.Add(act);
        }


        userData.userLocation = new List<UserLocation>();

        foreach (GameDB.Location location in gameinfo.location) {
            UserLocation uLocation = new UserLocation();
            uLocation.id = location.id;
            uLocation.warning = 0f;
            userData.userLocation.Add(uLocation);
        }

        userData.dormDataList = new List<UserDormData>();
        foreach (GameDB.Dorm dorm in gameinfo.dorm) {
            UserDormData dormData = new UserDormData();
            dormData.id = dorm.id;
            dormData.level = 1;
            userData.dormDataList.Add(dormData);
        }

        userData.jobDataList = new List<UserJobData>();
        foreach (GameDB.Job job in gameinfo.job) {
            UserJobData jobData = new UserJobData();
            jobData.id = job.id;
            jobData.level = 1;
            jobData.unlocked = false;
            userData.jobDataList.Add(jobData);
        }

        userData.trainingDataList = new List<UserTraining>();
        foreach (GameDB.Training training in gameinfo.training) {
            UserTraining trainingData = new UserTraining();
            trainingData.id = training.id;
            trainingData.level = 1;
            if (m_debug_skill && Application.isEditor) {
                trainingData.level = 99;
            }
            userData.trainingDataList.Add(trainingData);
        }

        userData.skillDataList = new List<UserSkill>();
        foreach (GameDB.Skill skill in gameinfo.skill) {
            UserSkill skillData = new UserSkill();
            // Skill records are keyed by the row's type_id, which is the key UpdateTrainingEffect
            // searches on. DoTraining instead reaches them by position (config.skill - 1), so that
            // code relies on the list following the table order.
            skillData.id = skill.type_id;
            skillData.level = 1;
            if (m_debug_skill && Application.isEditor) {
                skillData.level = gameinfo.gamedefine[0].max_level;
            }
            userData.skillDataList.Add(skillData);
        }

        userData.trickDataList = new List<UserTrick>();
        foreach (Trick trick in gameinfo.trick) {
            UserTrick trickdata = new UserTrick();
            trickdata.id = trick.id;
            trickdata.level = 1;
            userData.trickDataList.Add(trickdata);
        }

        userData.userCompany = new List<UserCompany>();
        foreach (GameDB.Company CompanyConfig in gameinfo.company) {
            UserCompany userComapny = new UserCompany();
            userComapny.id = CompanyConfig.id;
            userComapny.level = CompanyConfig.level;
            // A company with a starting level above zero is owned from the start, and its income
            // timestamp begins now.
            if (CompanyConfig.level > 0) {
                userComapny.unlocked = true;
                userComapny.income_timestamp = GenericHelper.Ticks2Secs(System.DateTime.Now.Ticks);
            } else {
                userComapny.unlocked = false;
            }
            userData.userCompany.Add(userComapny);
        }

        userData.userStocks = new List<UserStock>();
        foreach (GameDB.Stock stock in gameinfo.stock) {
            UserStock userStock = new UserStock();
            userStock.id = stock.id;
            // Last, today and target prices all start at the table's base price.
            userStock.last_price = stock.base_price;
            userStock.today_price = stock.base_price;
            userStock.target_price = stock.base_price;
            userData.userStocks.Add(userStock);
        }
        // GetKeyValue yields a pair: the skill id at index 0 and the required level at index 1.
        // Every skill starts at level 1, so a job whose two requirements are both level 1 or lower
        // is unlocked immediately.
        foreach (UserJobData userJob in userData.jobDataList) {
            Job job_t = gameinfo.job.Find(x =>
            {
                return x.id == userJob.id;
            });

            int[] skill1 = GenericHelper.GetKeyValue(job_t.skill1_level);
            int[] skill2 = GenericHelper.GetKeyValue(job_t.skill2_level);
            if (skill1[1] <= 1 && skill2[1] <= 1)
            {
                userJob.unlocked = true;
            }
        }
    
    }

    /// <summary>
    /// Each file replaces its default independently. A missing or failing file leaves InitData's
    /// default in place, because Load returns null for both. The mcode refresh lets the loaded
    /// money pass UpdateMoney's check.
    /// </summary>
    static void LoadData() {
        UserData tmp_data = Load<UserData>(m_save_file_name);
        UserWeixin userWeixinData = Load<UserWeixin>(m_saveweixin_file_name);
        if (tmp_data!=null) {
            userData = tmp_data;
            updateMCode();
        }
        if (userWeixinData!=null)
        {
            userWeixin = userWeixinData;
        }
    }

    /// <summary>
    /// Expects UTF-8 text made of JSON followed by the hash that Save appends, and treats the last
    /// 32 characters as that hash. The salt includes SystemInfo.deviceUniqueIdentifier, so a file
    /// written under a different identifier fails the comparison. A missing file, a mismatch or any
    /// exception all return default(T); a file shorter than 32 characters throws inside Substring
    /// and lands in the catch.
    /// </summary>
    static T Load<T>(string save_file_name) {
        string external_path = Application.persistentDataPath;
        if (Application.isEditor) {
            // In the editor, saves go to a folder relative to the working directory instead of the
            // persistent data path.
            external_path = "../";
        }
        print(external_path);
        string save_path = Path.Combine(external_path, RuntimeData.m_save_path);
        save_path = Path.Combine(save_path, save_file_name) + ".dat";

        if (File.Exists(save_path)) {
            try {
                byte[] data = File.ReadAllBytes(save_path);
                string str = Encoding.UTF8.GetString(data);
                string raw_data = str.Substring(0, str.Length - 32);
                string code = str.Substring(str.Length - 32, 32);
                string str_salt = "sdfdf0923471213ksdfhasoirg" + SystemInfo.deviceUniqueIdentifier;
                string str_code = HashHelper.MD5(raw_data, str_salt);

                // A result of 0 from CompareTo means the stored and recomputed hashes are the same
                // string. Only then is the JSON parsed.
                if (code.CompareTo(str_code) == 0) {
                    return ProtoWorker.LoadJson<T>(raw_data);
                }
                else {
                    return default(T);
                }
            }
            catch (Exception) {
                return default(T);
            }
        }
        return default(T);
    }

    public static void SaveData() {
        Save(RuntimeData.m_save_file_name, userData);
    }
    public static void SaveWeixinData() {
        Save(RuntimeData.m_saveweixin_file_name,userWeixin);
    }

    /// <summary>
    /// Writes the layout that Load reads back: JSON plus a hash of that JSON under the
    /// device-salted string. The folder is created if it is missing, and WriteAllBytes replaces the
    /// whole file on each call.
    /// </summary>
    public static void Save<T>(string filename, T obj) {
        string external_path = Application.persistentDataPath;
        if (Application.isEditor) {
            external_path = "../";
        }
        string save_path = Path.Combine(external_path, RuntimeData.m_save_path);
        if (!Directory.Exists(save_path)) {
            Directory.CreateDirectory(save_path);
        }
        save_path = Path.Combine(save_path, filename) + ".dat";
        string raw = ProtoWorker.DumpJson(obj);
        string str_salt = "sdfdf0923471213ksdfhasoirg" + SystemInfo.deviceUniqueIdentifier;

        string str_code = HashHelper.MD5(raw, str_salt);
        string str_save = raw + str_code;
        byte[] data = UTF8Encoding.UTF8.GetBytes(str_save);
        File.WriteAllBytes(save_path, data);
    }

    public static void OnUpdate() {

    }


	/// <summary>
	/// Returns the table row for the player's current location, or null if no row has that id.
	/// </summary>
	public static GameDB.Location getLocation() {

		return gameinfo.location.Find(x => {
			return x.id == userData.usermain.location;
		});
	}

    /// <summary>
    /// Starts from UserJobData.PROCESSING_NUMBER and adds 1, 2 and 5 for unlocked tricks 1, 2 and
    /// 3. With all three unlocked the result is the base plus 8.
    /// </summary>
    public static int get_total_can_do_jobs() {
        
        int total_can_do_jobs = UserJobData.PROCESSING_NUMBER;
        foreach (UserTrick trick in userData.trickDataList) {
            if (trick.id == 1
                && trick.unlocked == true) {
                total_can_do_jobs++;
            }
            if (trick.id == 2
                && trick.unlocked == true) {
                total_can_do_jobs += 2;
            }
            if (trick.id == 3
                && trick.unlocked == true) {
                total_can_do_jobs += 5;
            }
        }
        return total_can_do_jobs;
    }

    /// <summary>
    /// Returns false for both a locked trick and an id with no record.
    /// </summary>
    public static bool is_trick_unlock(int trickid) {
        UserTrick t = userData.trickDataList.Find(x =>
        {
            return x.id == trickid;
        });

        if (t != null && t.unlocked)
                { return true; }

        return false;
    }

    /// <summary>
    /// Sums popularity over all dorms. A dorm is skipped when its unlock pair names another dorm
    /// whose level is below the required value. For example, an unlock of [2, 5] with dorm 2 at
    /// level 3 skips that dorm.
    /// </summary>
    static double get_popular_per_handbill() {
        double popular_per_handbill = 0;

        foreach (UserDormData dorm in userData.dormDataList) {
            GameDB.Dorm dormConfig = gameinfo.dorm.Find(x => {
                return x.id == dorm.id;
            });


            if (dormConfig.unlock.Count > 0) {
                int[] unlock_info = GenericHelper.GetKeyValue(dormConfig.unlock);
                UserDormData dormLocked = userData.dormDataList.Find(x => {
                    return x.id == unlock_info[0];
                });

                if (dormLocked.level < unlock_info[1]) {
                    continue;
                }
            }
            popular_per_handbill += GenericHelper.GetMulValue(dormConfig.popular, dormConfig.popular_mul, dorm.level);
        }
        return popular_per_handbill;
    }

    /// <summary>
    /// Uses only dorm 1's popularity value at its current level; UpdatePopularFromHandbill scales
    /// this by the person's bonus.
    /// </summary>
    public static double get_popular_per_handbill2() {
        double popular_per_handbill = 0;

        UserDormData dorm = userData.dormDataList.Find(x => {
            return x.id == 1;
        });


        GameDB.Dorm dormConfig = gameinfo.dorm.Find(x => {
            return x.id == 1;
        });

        popular_per_handbill = GenericHelper.GetMulValue(dormConfig.popular, dormConfig.popular_mul, dorm.level);

        return popular_per_handbill; 
    }

    /// <summary>
    /// Popularity for a single dorm at its current level, from the table's base value and
    /// multiplier; DormTaskFinish pays this out.
    /// </summary>
    public static double get_popular_from_dorm(int dormid) {
        double popular = 0;

        UserDormData dorm = userData.dormDataList.Find(x => {
            return x.id == dormid;
        });


        GameDB.Dorm dormConfig = gameinfo.dorm.Find(x => {
            return x.id == dormid;
        });

        popular = GenericHelper.GetMulValue(dormConfig.popular, dormConfig.popular_mul, dorm.level);

        return popular; 
    }


    /// <summary>
    /// Stops at the first record with this id and returns 0 when there is none.
    /// </summary>
    public static int stock_number(int stock_id) {
        int stock_num = 0;
        foreach (UserStock stock in userData.userStocks) {
            if (stock.id == stock_id) {
                stock_num += stock.number;
                break;
            }
        }
        return stock_num;
    }

    /// <summary>
    /// Divides the held average buy price by today's price, so a result below 1 means the price has
    /// risen. For example, buying at 10 with a price of 12 now gives about 0.833.
    /// </summary>
    public static float stock_interest_rate(int stock_id) {
        float stock_buy_price =0;
        int stock_num = 0;
        foreach (UserStock stock in userData.userStocks) {
            if (stock.id == stock_id) {
                stock_buy_price += stock.buy_price * stock.number;
                stock_num += stock.number;
                break;
            }
        }
        float avg_buy_price = stock_buy_price / stock_num;
        float now_price = stock_price(stock_id,0);

        return avg_buy_price/now_price;
    }

    /// <summary>
    /// Current value of the holding minus what it cost. For example, 5 shares at an average of 10
    /// with a price of 12 now gives 60 - 50 = 10.
    /// </summary>
    public static float stock_interest(int stock_id) {
        float stock_buy_price = 0;
        int stock_num = 0;

        foreach (UserStock stock in userData.userStocks) {
            if (stock.id == stock_id) {
                stock_buy_price += stock.buy_price * stock.number;
                stock_num += stock.number;
                break;
            }
        }
        
        float now_price = stock_price(stock_id,0) * stock_num;

        return now_price - stock_buy_price;

    }
    /// <summary>
    /// An offset of 0 returns today's price; any other offset returns the previous cycle's price.
    /// </summary>
    public static float stock_price(int stock_id, int offset = 0) {
        UserStock stock =userData.userStocks.Find(x => {
            return x.id == stock_id;
        });

        if (offset == 0) {
            return stock.today_price;
        }

        return stock.last_price;
    }

    /// <summary>
    /// Random.value can return exactly 1, which would index one past the end, so the index is
    /// clamped. For example, 4 stocks and a value of 1.0 give 4, which is clamped to 3. The chosen
    /// stock's increase_timer becomes a due time, and RefreshStockPrice forces that stock to rise
    /// until the time passes.
    /// </summary>
    public static UserStock GenerateSuperStock() {
        int ridx = (int)(UnityEngine.Random.value * userData.userStocks.Count);

        if (ridx >= userData.userStocks.Count) {
            ridx = userData.userStocks.Count - 1;
        }

        userData.userStocks[ridx].increase_timer = GenericHelper.Ticks2Secs(DateTime.Now.Ticks) + gameinfo.usermain[0].stock_burst_time;

        SaveData();

        return userData.userStocks[ridx];
    }

    public static void RefreshStockPrice() {

        // A negative value means the refresh due time has passed, and its magnitude is how far
        // past it is.
        long duration = userData.usermain.stock_refresh - GenericHelper.Ticks2Secs(DateTime.Now.Ticks);
        
        
        if (duration < 0) {
            // One cycle for the refresh that is due, and one more for each whole interval missed
            // since then.
            long cycle = 1 - duration / gameinfo.usermain[0].stock_refresh;

            for (; cycle > 0; cycle--) {
                foreach (UserStock stock in userData.userStocks) {
                    GameDB.Stock stockCfg = gameinfo.stock.Find(x => {
                        return x.id == stock.id;
                    });

                    // Keeps the previous cycle's price for stock_price with a nonzero offset.
                    stock.last_price = stock.today_price;
                    
                    // Each cycle moves the price by up to 10 percent, up or down.
                    float percentage = UnityEngine.Random.value * 0.1f;
                    float change_mode =UnityEngine.Random.value;

                    // A nonzero increase_timer forces a rise. Once its time has passed, the timer
                    // is reset to 0 inside that same cycle, so that cycle still rises. Every
                    // catch-up cycle checks the timer against the current time.
                    if (change_mode > 0.5f || stock.increase_timer > 0) {
                        stock.today_price = stock.today_price + stock.today_price * percentage;

                        long left = stock.increase_timer - GenericHelper.Ticks2Secs(DateTime.Now.Ticks);
                        if (left <= 0) {
                            stock.increase_timer = 0;
                        }
                    }
                    else {
                        stock.today_price = stock.today_price - stock.today_price * percentage;
                    }
                    // today_price is held within the table's min and max.
                    if (stock.today_price >= stockCfg.max_price) {
                        stock.today_price = stockCfg.max_price;
                    }
                    else if (stock.today_price <= stockCfg.min_price) {

                        stock.today_price = stockCfg.min_price;
                    }
                }

            }
           		
            // The next due time counts from now, not from the missed due time, so catch-up cycles
            // do not accumulate.
            userData.usermain.stock_refresh = GenericHelper.Ticks2Secs(DateTime.Now.Ticks) + gameinfo.usermain[0].stock_refresh;
            SaveData();
        }

        if (duration < 0 && stock_update_callback != null) {
            stock_update_callback();
        }
    }

    /// <summary>
    /// Level 1 pays the base reward; each further level adds the multiplied value at that
    /// level. Tricks 16, 17 and 18 then each add 10% in turn, so all three
    /// give about 1.331 times.
    /// </summary>
    public static long get_company_revenue(GameDB.Company companyConfig, int level) {
        long amount = 0;
        // Level 1 sets the base reward and each later level adds that level's multiplied value.
        // For example, level 3 gives reward + Mul(reward, mul, 2) + Mul(reward, mul, 3).
        for (int levelcounter = 1; levelcounter <= level; levelcounter++) {
            if (levelcounter == 1) {
                amount = companyConfig.reward;
            }
            else {
                amount += (long)GenericHelper.GetMulValue(companyConfig.reward, companyConfig.reward_mul, levelcounter);
            }
        }

        foreach (UserTrick trick in userData.trickDataList) {
            if (trick.id == 16 && trick.unlocked) {
                amount += (long)(amount * 0.1f);
            }
            if (trick.id == 17 && trick.unlocked) {
                amount += (long)(amount * 0.1f);
            }
            if (trick.id == 18 && trick.unlocked) {
                amount += (long)(amount * 0.1f);
            }
        }
        
        // An effect's unlock pair is [company id, level], and the effect counts once that company
        // is owned and has reached the level. Effects apply in table order; most double only one
        // company's revenue, effect 9 multiplies company 3 by ten, 6 adds 10 percent to all, and
        // 24 and 30 double all. Ids with empty branches change nothing here; some of them, such as
        // 7, 16, 27 and 29, are read by the price and job code.
        foreach (GameDB.CompanyEffects effect in gameinfo.companyeffects) {
            int[] unlock = GenericHelper.GetKeyValue(effect.unlock);
            UserCompany comp = userData.userCompany.Find(x => {
                return x.id == unlock[0];
            });

            if (!comp.unlocked || comp.level < unlock[1]) {
                continue;
            }
            if (effect.id == 1) {
                if (companyConfig.id == 1) {
                    amount *= 2;
                }
            }
            else if (effect.id == 2) {
                if (companyConfig.id == 1) {
                    amount *= 2;
                }
            }
            else if (effect.id == 3) {
            }
            else if (effect.id == 4) {
                if (companyConfig.id == 2) {
                    amount *= 2;
                }
            }
            else if (effect.id == 5) {
                if (companyConfig.id == 2) {
                    amount *= 2;
                }
            }
            else if (effect.id == 6) {
                amount += (long)(amount * 0.1f);
            }
            else if (effect.id == 7) {
                
            }
            else if (effect.id == 8) {
                if (companyConfig.id == 1) {
                    amount *= 2;
                }
            }
            else if (effect.id == 9) {
                if (companyConfig.id == 3) {
                    amount *= 10;
                }
            }
            else if (effect.id == 10) {
                if (companyConfig.id == 4) {
                    amount *= 2;
                }
            }
            else if (effect.id == 11) {}
            else if (effect.id == 12) {
                if (companyConfig.id == 7) {
                    amount *= 2;
                }
            }
            else if (effect.id == 13) { }
            else if (effect.id == 14) {
                if (companyConfig.id == 5)
                {
                    amount *= 2;
                }
            }
            else if (effect.id == 15) {
                if (companyConfig.id == 5) {
                    amount *= 2;
                }
            }
            else if (effect.id == 16) { }
            else if (effect.id == 17) {
                if (companyConfig.id == 9) {
                    amount *= 2;
                }
            }
            else if (effect.id == 18) {
                if (companyConfig.id == 10) {
                    amount *= 2;
                }
            }
            else if (effect.id == 19) { }
            else if (effect.id == 20) {
                if (companyConfig.id == 7) {
                    amount *= 2;
                }
            }
            else if (effect.id == 21) {
                if (companyConfig.id == 7) {
                    amount *= 2;
                }
            }
            else if (effect.id == 22) {
                if (companyConfig.id == 8) {
                    amount *= 2;
                }
            }
            else if (effect.id == 23) {
                if (companyConfig.id == 8) {
                    amount *= 2;
                }
            }
            else if (effect.id == 24) {
                amount *= 2;
            }
            else if (effect.id == 25) {
                if (companyConfig.id == 9) {
                    amount *= 2;
                }
            }
            else if (effect.id == 26) {
                if (companyConfig.id == 9) {
                    amount *= 2;
                }
            }
            else if (effect.id == 27) { }
            else if (effect.id == 28) {
                if (companyConfig.id == 10) {
                    amount *= 2;
                }
            }
            else if (effect.id == 29) { }
            else if (effect.id == 30) {
                amount *= 2;
            }
        }

        return amount;
    }

    /// <summary>
    /// Uses the same unlock test as the effect loop in get_company_revenue, applied to a single
    /// effect id.
    /// </summary>
    public static bool Is_comany_effect_unlocked(int companyeffect_id) {
        GameDB.CompanyEffects effect = gameinfo.companyeffects.Find(x => {
            return x.id == companyeffect_id;
        });
        int[] unlock = GenericHelper.GetKeyValue(effect.unlock);
        UserCompany comp = userData.userCompany.Find(x => {
            return x.id == unlock[0];
        });

        if (!comp.unlocked || comp.level < unlock[1]) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Prices a level below 1 as level 1. Effect 7 halves the price for company 4 only, and effect
    /// 29 halves it for every company, so both together leave a quarter. For example, 1000 becomes
    /// 500 and then 250.
    /// </summary>
    public static long get_upgrade_company_price(GameDB.Company companyConfig, UserCompany userCompany) {
        int level = userCompany.level;
        if (level < 1) level = 1;
        long amount = (long)GenericHelper.GetMulValue(companyConfig.price, companyConfig.price_mul, level);

        if (Is_comany_effect_unlocked(7) && companyConfig.id == 4) {
            amount -= (long)(amount * 0.5);
        }
        if (Is_comany_effect_unlocked(29)) {
            amount -= (long)(amount * 0.5);
        }
        return amount;
    }

    public static string get_money_str(long money) {
        return money.ToString();
    }

    /// <summary>
    /// Returns the ad money for the row matching the player's current level.
    /// </summary>
    public static int GetMoneyFromLevel() {
        LevelConfig levelCfg = gameinfo.levelconfig.Find(
            x => x.level == userData.level
        );
        return levelCfg.ad_money;
    }

    /// <summary>
    /// Returns the ad_popolar value for the row matching the player's current level.
    /// </summary>
    public static int GetPopularFromLevel() {
        LevelConfig levelCfg = gameinfo.levelconfig.Find(
            x => x.level == userData.level
        );
        return levelCfg.ad_popolar;
    }

    /// <summary>
    /// Unlocks the person's gallery entry and computes experience from that person's value scaled
    /// by unlocked tricks. Because the tricks only multiply, their order does not matter. For
    /// example, base 10 for person 9 with tricks 11 and 12 gives 10 × 2 × 5 = 100, and trick 26
    /// raises that to 200.
    /// </summary>
    public static void OnReceiveHandBill(int people_id) {

        UserActor actor = userData.actorList.Find(x => {
            return x.id == people_id;
        });
        if (actor != null) {
            actor.unlock_gallery = true;
        }

		int nextlevel = userData.get_next_level ();
		// Looked up before any experience is earned, so the person unlocked below is the one named
		// by the level that was next when the call began.
		LevelConfig nextlevelconfig = gameinfo.levelconfig.Find(
			x => x.level == nextlevel
		);

        People people = gameinfo.people.Find(
            x => x.id == people_id
            );

        int exp = people.exp;

        //trick is act, add exp to it specifically
        foreach (UserTrick trick in userData.trickDataList) {
            if (trick.id == 11 && trick.unlocked == true) {
                if (people_id == 9 || people_id == 12) {
                    exp = exp * 2;
                }
            }
            if (trick.id == 12 && trick.unlocked == true) {
                if (people_id == 9 || people_id == 12) {
                    exp = exp * 5;
                }
            }
            //world meet


            if (trick.id == 26 && trick.unlocked == true) {
                exp = exp * 2;
            }
            //composer

            if (trick.id == 27 && trick.unlocked == true) {
                exp = exp * 2;
            }
        }

        // When EarnExp returns true, that level's person is unlocked and the data is saved;
        // otherwise nothing is saved here.
        bool expEnough = userData.EarnExp(exp,nextlevelconfig.exp);


        if (expEnough) {
			UserActor act = userData.actorList.Find (x => {
				return x.id == nextlevelconfig.people;
			});
			act.isunlocked = true;

			SaveData ();
		}

    }

    /// <summary>
    /// Does nothing when no handbills are left. Using the last one sets the recovery due time and
    /// saves; other sends are not saved here.
    /// </summary>
    public static void OnSendHandBill() {

        if (userData.usermain.handbill <= 0) {
            return;
        }

        userData.usermain.handbill--;

        if (userData.usermain.handbill == 0) {
            userData.userHandbillStamp = GenericHelper.Ticks2Secs(DateTime.Now.Ticks) + gameinfo.usermain[0].handbill_recover_tm;
            SaveData();
        }

    }

    /// <summary>
    /// Adds the table's recovery count with no upper limit.
    /// </summary>
    public static void OnHandbillRecover() {
        userData.usermain.handbill += gameinfo.usermain[0].handbill_recover_count;

        SaveData();
    }

    /// <summary>
    /// The base value is dorm 1's popularity times the person's bonus. Tricks 22, 23 and 24 then
    /// apply in list order; with all three in that order, 100 becomes 110, then 132, then 264. The
    /// person's warning effect is added to the current location.
    /// </summary>
    public static void UpdatePopularFromHandbill(GameDB.People people) {
        long change = (long)(get_popular_per_handbill2() * people.bonus);

        foreach (UserTrick trick in userData.trickDataList) {
            if (trick.id == 22 && trick.unlocked == true) {
                change += (long)(change * 0.1f);
            }
            if (trick.id == 23 && trick.unlocked == true) {
                change += (long)(change * 0.2f);
            }
            if (trick.id == 24 && trick.unlocked == true) {
                change *= 2;
            }
        }

        userData.usermain.popular += change;

        UserLocation ULocation = userData.userLocation.Find(
            x => {
                return x.id == userData.usermain.location;
            }
        );

        ULocation.warning += people.warningeffects;

            SaveData();
    }
    /// <summary>
    /// Applies the change only when the money hash matches, clamps money at zero, then re-hashes
    /// and saves. If the check fails, the change is dropped and nothing is saved.
    /// </summary>
    public static void UpdateMoney(long change) {
        //mcode check
        if (CompaireMCode()) {
            userData.usermain.money += change;
            if (userData.usermain.money < 0) {
                userData.usermain.money = 0;
            }
            updateMCode();
            SaveData();
        }
    }

    /// <summary>
    /// Unlike money, popularity has no hash check; it is clamped at zero and saved.
    /// </summary>
    public static void UpdatePopular(long change) {
        userData.usermain.popular += change;
        if (userData.usermain.popular < 0) {
            userData.usermain.popular = 0;
        }

        SaveData();
    }

    /// <summary>
    /// Removes 10 percent, truncated, and does not save. For example, 1005 loses 100 and becomes
    /// 905.
    /// </summary>
    public static void PunishPopular() {
        userData.usermain.popular -= (int)(userData.usermain.popular * 0.1f);
        if (userData.usermain.popular < 0) {
            userData.usermain.popular = 0;
        }
    }

    /// <summary>
    /// Marks the dorm as processing and stamps the start time; the status is reset in
    /// DormTaskFinish.
    /// </summary>
    public static void DormTaskStart(int dorm_id) {
        UserDormData dorm = userData.dormDataList.Find(x => {
            return x.id == dorm_id;
        });

        dorm.status = DataStatus.PROCESSING;
        dorm.timestamp = GenericHelper.Ticks2Secs(System.DateTime.Now.Ticks);
        SaveData();
    }

    public static void DormTaskFinish(int dorm_id) {
        UserDormData dorm = userData.dormDataList.Find(x => {
            return x.id == dorm_id;
        });

        // Dorms other than 1 pay their popularity at the current level before levelling up; dorm 1
        // pays nothing here.
        if (dorm_id != 1) {
			int popular = (int)RuntimeData.get_popular_from_dorm(dorm_id);
            userData.usermain.popular += popular;
        }
        
        dorm.level++;
        // The level is capped at the table's max_level.
        if (dorm.level > gameinfo.gamedefine[0].max_level) {
            dorm.level = gameinfo.gamedefine[0].max_level;
        }
        dorm.status = DataStatus.IDLE;
        SaveData();
    }

    /// <summary>
    /// The job is marked processing and timestamped before the popularity check, so a false return
    /// still leaves it processing, with no cost taken.
    /// </summary>
    public static bool OnStartJob(int jobid) {
        GameDB.Job jobCfg = gameinfo.job.Find(x => {
            return x.id == jobid;
        });

        UserJobData jobData = userData.jobDataList.Find(x => {
            return x.id == jobid;
        });
        jobData.status = DataStatus.PROCESSING;
        jobData.timestamp = GenericHelper.Ticks2Secs(System.DateTime.Now.Ticks);

        if (userData.usermain.popular >= jobCfg.cost_popular) {
            userData.usermain.popular -= jobCfg.cost_popular;
            SaveData();
            return true;
        }
        SaveData();

        return false;
    }

    public static void OnEndJob(int jobid) {
        GameDB.Job jobCfg = gameinfo.job.Find(x => {
            return x.id == jobid;
        });

        UserJobData jobData = userData.jobDataList.Find(x => {
            return x.id == jobid;
        });

        // Pay is computed at the current level, and the level rises only after the reward is
        // fixed.
        long money_earn = (long)GenericHelper.GetMulValue(jobCfg.pay, jobCfg.pay_mul, jobData.level);

        //tricks
        if (is_trick_unlock(9)) {
            money_earn = money_earn * 2;
        }
        if (jobCfg.id == 5 && is_trick_unlock(13)) {
            money_earn = money_earn * 2;
        }
        else if (jobCfg.id == 7 && is_trick_unlock(14)) {
            money_earn = money_earn * 2;
        }
        else if ((jobCfg.id == 6 || jobCfg.id == 28) && is_trick_unlock(15)) {
            money_earn = money_earn * 2;
        }

        if (is_trick_unlock(20)) {
            money_earn = money_earn * 2;
        }
        if (is_trick_unlock(21)) {
            money_earn = money_earn * 2;
        }

        if (jobCfg.id == 3 && is_trick_unlock(22)) {
            money_earn = money_earn * 2;
        }
        else if (jobCfg.id == 8 && is_trick_unlock(23)) {
            money_earn = money_earn * 2;
        }

        if (is_trick_unlock(24)) {
            money_earn = money_earn * 2;
        }

        //company
        foreach (GameDB.CompanyEffects effect in gameinfo.companyeffects) {
            int[] unlock = GenericHelper.GetKeyValue(effect.unlock);
            UserCompany comp = userData.userCompany.Find(x => {
                return x.id == unlock[0];
            });

            if (!comp.unlocked || comp.level < unlock[1]) {
                continue;
            }

            // Effect 16 doubles job 24 and effect 27 multiplies job 26 by ten, using the same
            // company unlock test as revenue.
            if (effect.id == 16) {
                if (jobCfg.id == 24) {
                    money_earn = money_earn * 2;
                }
            }
            else if (effect.id == 27) {
                if (jobCfg.id == 26) {
                    money_earn = money_earn * 10;
                }
            }

        }

        jobData.level++;
        if (jobData.level > gameinfo.gamedefine[0].max_level) {
            jobData.level = gameinfo.gamedefine[0].max_level;
        }
        // Goes through UpdateMoney, so the payment depends on the money hash check while the level
        // increase above does not.
        UpdateMoney(money_earn);
    }

    /// <summary>
    /// Costs the price at the current training level and returns false with nothing changed when
    /// money is short. An unlocked trick 6 grants a second level per purchase.
    /// </summary>
    public static bool DoTraining(int training_id) {

        GameDB.Training config = gameinfo.training.Find(x => {
            return x.id == training_id;
        });

        UserTraining train = userData.trainingDataList.Find(x =>
        {
            return x.id == training_id;
        });
        long cost = (long)GenericHelper.GetMulValue(config.price, config.price_mul, train.level);
        if (userData.usermain.money < cost) {
            return false;
        }
        train.level++;
        // Reaches the skill by position, so table skill n maps to index n - 1.
        userData.skillDataList[config.skill - 1].level++;

        UserTrick t = userData.trickDataList.Find(x =>
        {
            return x.id == 6;
        });
        if (t != null && t.unlocked)
        {
            train.level++;
            userData.skillDataList[config.skill - 1].level++;
        }


        // Only a training level above the cap also sets the linked skill to the cap.
        if (train.level > gameinfo.gamedefine[0].max_level) {
            train.level = gameinfo.gamedefine[0].max_level;
            userData.skillDataList[config.skill - 1].level = gameinfo.gamedefine[0].max_level;
        }
        UpdateMoney(-cost);

        //trick unlock
        for (int i = 0, l = config.trick.Count; i < l; i++) {
            UserTrick trick = userData.trickDataList.Find(x => {
                return x.id == config.trick[i];
            });
            if (trick.unlocked == false && train.level >= config.trick_unlock_lv[i]) {
                trick.unlocked = true;
            }
        }


        UpdateTrainingEffect();

        SaveData();

        return true;
    }

    /// <summary>
    /// Unlocks jobs and companies whose two skill requirements are now met. Each newly unlocked job
    /// adds one share point; companies add none here.
    /// </summary>
    static void UpdateTrainingEffect() {
        foreach (UserJobData userJob in userData.jobDataList) {
            if (userJob.unlocked) {
                continue;
            }

            Job job_tcfg = gameinfo.job.Find(x => {
                return x.id == userJob.id;
            });
            int[] unlock_skill1 = GenericHelper.GetKeyValue(job_tcfg.skill1_level);
            int[] unlock_skill2 = GenericHelper.GetKeyValue(job_tcfg.skill2_level);

            UserSkill userSkill1 = userData.skillDataList.Find(x => {
                return x.id == unlock_skill1[0];
            });
            UserSkill userSkill2 = userData.skillDataList.Find(x => {
                return x.id == unlock_skill2[0];
            });

            // A requirement whose skill id has no record counts as met, so a job with neither
            // skill found is unlocked.
            if ((userSkill1 == null && userSkill2 == null) || 
                ((userSkill1 == null ? true : userSkill1.level >= unlock_skill1[1]) && 
                (userSkill2==null? true:userSkill2.level >= unlock_skill2[1] )))
            {
                userJob.unlocked = true;
                userData.share_point++;
            }

        }
        //purchase company
        foreach (UserCompany uc in userData.userCompany) {
            if (uc.unlocked) {
                continue;
            }

            GameDB.Company company_cfg = gameinfo.company.Find(x => {
                return x.id == uc.id;
            });
            int[] s1 = GenericHelper.GetKeyValue(company_cfg.skill1);
            int[] s2 = GenericHelper.GetKeyValue(company_cfg.skill2);

            UserSkill us1 = userData.skillDataList.Find(x => {
                return x.id == s1[0];
            });
            UserSkill us2 = userData.skillDataList.Find(x => {
                return x.id == s2[0];
            });

            if (us1.level >= s1[1] && us2.level >= s2[1]) {
                uc.unlocked = true;
            }
        }
        SaveData();
    }


    /// <summary>
    /// Charges the price computed at the level before the upgrade, through UpdateMoney, and returns
    /// true in every case.
    /// </summary>
    public static bool OnStartUpgradeCompany(int com_id) {
        GameDB.Company companyCfg = gameinfo.company.Find(x => {
            return x.id == com_id;
        });

        UserCompany userCompany = userData.userCompany.Find(x => {
            return x.id == com_id;
        });

        userCompany.status = DataStatus.PROCESSING;
        userCompany.timestamp = GenericHelper.Ticks2Secs(System.DateTime.Now.Ticks);

		UpdateMoney(-get_upgrade_company_price(companyCfg,userCompany));
        SaveData();
        return true;
    }

    public static void OnEndUpgradeCompany(int com_id) {
        GameDB.Company companyCfg = gameinfo.company.Find(x => {
            return x.id == com_id;
        });

        UserCompany userCompany = userData.userCompany.Find(x => {
            return x.id == com_id;
        });
        // The level is capped at 200, and share points are granted only when the new level is
        // within the cap. For example, going from 199 to 200 grants them, but from 200 it does
        // not.
        userCompany.level++;
        if (userCompany.level > 200) {
            userCompany.level = 200;
        }
        else {
            userData.share_point += companyCfg.share_point;
        }
        
        SaveData();
    }

    /// <summary>
    /// The total is today's price times the count, compared and charged as a truncated int.
    /// buy_price becomes a weighted average; for example, 10 held at 5 plus 10 bought for 70 gives
    /// 120 / 20 = 6.
    /// </summary>
    public static void OnBuyStock(GameDB.Stock stock, int number) {
        float price = RuntimeData.stock_price(stock.id, 0);
        price *= number;

        if (userData.usermain.money >= (int)price) {
            UpdateMoney((int)(-price));

            UserStock bought = userData.userStocks.Find(x => {
                return x.id == stock.id;
            });
            if (bought == null) {
				bought = new UserStock();
                bought.id = stock.id;
                bought.last_price = stock.base_price;
                bought.today_price = stock.base_price;
                userData.userStocks.Add(bought);
            }

            bought.buy_price = (bought.buy_price * bought.number + price) / (bought.number + number);
            bought.number += number;
        }

        SaveData();
    }

    /// <summary>
    /// Credits today's price times the count, truncated to int, through UpdateMoney, and reduces
    /// the held number.
    /// </summary>
    public static void OnSellStock(GameDB.Stock stock, int number) {
        float price = RuntimeData.stock_price(stock.id, 0);
        price *= number;
        UpdateMoney((int)price);

        UserStock bought = userData.userStocks.Find(x => {
            return x.id == stock.id;
        });

        bought.number -= number;

        SaveData();
    }
}
