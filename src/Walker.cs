/*
 * Passer-by actor that walks left at its configured speed and reacts when handed a handbill. Init
 * builds animations from resources whose names start with the config's pic_name and picks the walk
 * and get ones by suffix. Play_get records the handbill and plays the get animation. Non-police
 * walkers return to walking when that animation ends; police types wait out a three second angry
 * timer.
 */
using UnityEngine;
////
///角色walk（账房先生或路人，抢夺玩家传单）
////
[AddComponentMenu("Game/Actor/Walker")]
public class Walker : Actor2D{
    public enum Status
    {
        walk = 1,           //正常行走状态
        getbill,            //获取传单状态
        angery,             //愤怒状态
    }
    /// <summary>
    /// People config id treated specially: a walker with this id plays a car-pass sound on its
    /// first walking update and a whistle sound when handed a handbill.
    /// </summary>
    public const int  heiche_id = 7;
    public GameDB.People people_config;
    public bool get_handbill = false;

    public string ani_walk=string.Empty;
    public string ani_get=string.Empty;

    public bool ispolice
    {
        get
        {
            // Counts as police when the config type is exactly police or duizhang.
            if (people_config.type.CompareTo("police") == 0 || people_config.type.CompareTo("duizhang") == 0)
            {
                return true;
            }
            return false;
        }
    }

    protected Status m_status = Status.walk;
    /// <summary>
    /// Set to 3 s at each angry spell (Play_get) and counted down in the angry state.
    /// </summary>
    protected float angery_timer = 3.0f;  //当各种原因，获取传单失败时翻脸计时器
    /// <summary>
    /// Starts true and is set false in Init only for the heiche id, so only that walker plays the
    /// car-pass sound, and only once.
    /// </summary>
    private bool is_show_car = true;

    public static Walker Create(GameDB.People config)
    {
        GameObject obj = new GameObject(config.type);
        Walker walk = obj.AddComponent<Walker>();
        walk.people_config = config;
        walk.Init();
        return walk;
    }

    void Init()
    {
        //基础角色数据
        BaseInit();
        //设置自定义角色数据
        foreach(string actor in AutoNames.actor)
        {
            if (actor.StartsWith(people_config.pic_name))
            {
                GameObject ani_prefab = ActorRes.LoadActor(actor);
                CreateAnimation(actor, ani_prefab);
                // Names ending in walk or get fill ani_walk and ani_get. If several match, the
                // last one in AutoNames.actor wins.
                if (actor.EndsWith("walk"))
                {
                    ani_walk = actor;
                }else  if(actor.EndsWith("get"))
                {
                    ani_get = actor;
                }
            }
        }
        if(ani_get==null || ani_walk == null)
        {
            Debug.LogError(name + " animation is null");
        }
        // rev_speed sets the playback speed of this walker's get animation.
        SetAnimationSpeed(ani_get,people_config.rev_speed);
        PlayAnimation(ani_walk);
        if (people_config.id == heiche_id)
        {
            is_show_car = false;
        }
    }
    
    public void DestroyMe()
    {
        ClearAnimation();
        Object.Destroy(gameObject);
    }

    public void OnUpdate()
    {
        // getbill ends when the get animation finishes, and angery ends when its timer drops below
        // zero. Only the walk state moves the walker.
        if (m_status == Status.getbill)
        {
            if (!IsPlaying())
            {
                PlayAnimation(ani_walk);
                m_status = Status.walk;
            }
        }
        if (m_status == Status.angery)
        {
            angery_timer -= Time.deltaTime;
            if (angery_timer < 0.0f)
            {
                PlayAnimation(ani_walk);
                m_status = Status.walk;
            }
        }
        else if (m_status == Status.walk)
        {
            // Moves left along x by speed times frame time: speed 2 at 0.02 s per frame moves 0.04
            // units.
            m_transform.Translate(-Time.deltaTime * people_config.speed, 0, 0);
            if (people_config.id == heiche_id)
            { 
                if (is_show_car == false)
                {
                    SoundPlayer2D.Get.PlayOnce(ActorRes.LoadClip("se_car_pass"), 0);
                    is_show_car = true;
                }
            }
        }
        UpdateAnimation();
    }

    public void Play_get()
    {
        if (!ispolice)
        {
            m_status = Status.getbill;
        }
        else
        {
            m_status = Status.angery;
            angery_timer = 3.0f;
        }
        RuntimeData.OnReceiveHandBill(people_config.id);
        PlayAnimation(ani_get);
        if (people_config.id == heiche_id)
        {
            SoundPlayer2D.Get.PlayOnce(ActorRes.LoadClip("se_car_whistle"), 0);
        }
    }
}
