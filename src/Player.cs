/*
 * Player actor with a small state machine driven from outside. OnUpdate is called each frame to
 * advance timed states, and the To methods switch animation and state. CheckWalker compares
 * walkers' x positions with the player's to hand out handbills, to catch the player with a police
 * walker, or to mark walkers that got past. The Wrong state blocks other transitions until its
 * punish timer runs out.
 */
using UnityEngine;
using System.Collections.Generic;
[AddComponentMenu("Game/Actor/Player")]
public class Player : Actor2D
{
	/// <summary>
	/// Numbering starts at 1. Idle is the state that the timed states return to.
	/// </summary>
	public enum State
	{
		Idle = 1,       //默认状态
		Send,           //发送状态
        Whisple,        //吹哨状态
        Miss,           //未抢到传单
        Wrong,           //国法抢传单
    }

	public State state = State.Idle;
    /// <summary>
    /// Set when a send reaches a walker, so one Send gives out at most one handbill.
    /// </summary>
    private bool hand_over = false;
    /// <summary>
    /// Init replaces wrong_time with the user's punish_time, and wrong_timer counts it down while
    /// in Wrong.
    /// </summary>
    float wrong_time = 3.0f;
    float wrong_timer = 3.0f;
    public static Player Create()
    {
        GameObject obj = new GameObject("Player");
        Player player = obj.AddComponent<Player>();
        player.Init();
        return player;
    }

    void Init()
    {
        //基础角色数据
        BaseInit();
        //设置自定义角色数据
        foreach (string actor in AutoNames.actor)
        {
            // Every actor resource whose name starts with actor_player becomes an animation, so
            // the idle, send, miss, wrong and whisple names used below must be among them.
            if (actor.StartsWith("actor_player"))
            {
                GameObject ani_prefab = ActorRes.LoadActor(actor);
                CreateAnimation(actor, ani_prefab);
            }
        }

        PlayAnimation("actor_player_idle");
        wrong_time = RuntimeData.userData.usermain.punish_time;
    }

    public void DestroyMe()
    {
        ClearAnimation();
        Object.Destroy(gameObject);
    }

	public void OnUpdate ()
    {
		if(state==State.Idle)
        {

        }else if(state==State.Miss)
        {
            // Miss and Send go back to Idle once their one-shot animation finishes. Idle and
            // Whisple stay until another call changes them.
            if (!IsPlaying())
            {
				ToIdle();
            }
        }
        else if (state == State.Send)
        {
            if (!IsPlaying())
            {
                ToIdle();
            }
        }
        else if (state == State.Whisple)
        {

        }
        else if (state == State.Wrong)
        {
            // Counts down by frame time. With a punish time of 2 s, Wrong ends after about 2 s of
            // updates, and the timer is reset for the next time.
            wrong_timer -= Time.deltaTime;
            if (wrong_timer < 0.0f)
            {
                wrong_timer = wrong_time;
                ToIdle(true);
            }
        }

        UpdateAnimation();
	}

	public bool ToSend()
    {
		// Returns false without changing anything while already sending or being punished, so
		// callers can tell whether the send started.
		if (state == State.Send || state==State.Wrong)
        {
            return false;
        }

        PlayAnimation("actor_player_send");
        state = State.Send;
        hand_over = false;
        return true;
	}

    public void ToIdle(bool force = false)
    {
        // Only the Wrong timer passes force, so other callers can't cut a punishment short.
        if (state == State.Wrong && !force)
        {
            return;
        }
        PlayAnimation("actor_player_idle");
		state = State.Idle;
	}

	public void ToMiss()
    {
        if (state == State.Wrong)
        {
            return;
        }
        PlayAnimation("actor_player_miss");
		state = State.Miss;
	}

	public void ToWhisple()
    {
        if(state == State.Wrong)
        {
            return;
        }
        PlayAnimation("actor_player_whisple");
        SoundPlayer2D.Get.PlayOnce(ActorRes.LoadClip("se_whistle"),0);
		state = State.Whisple;
	}

    public void ToWrong()
    {
        if (state == State.Wrong)
        {
            return;
        }
        // Entering Wrong resets the timer, breaks the combo, applies the popularity penalty and
        // refreshes both scenes' UI. A second call while in Wrong does nothing.
        PlayAnimation("actor_player_wrong");
        state = State.Wrong;
        wrong_timer = wrong_time;
        SceneHandbill.Get.BreakCombo();
        RuntimeData.PunishPopular();
        SceneHandbill.Get.UpdateUI();
        SceneMain.Get.UpdateUI();
    }
    //检查actor_list中是否任意其他角色抢夺传单 若任意其他角色抢夺传单，则判断玩家行为
    public void CheckWalker(List<Walker> actor_list)
    {
        // Unless whistling, the first police walker with no handbill within 1.4 units ahead
        // catches the player, takes a handbill and triggers the penalty. Only x counts, since y
        // and z are zeroed. Player at x 2.0 and police at x 3.2 gives 1.2, a catch.
        if(state != State.Whisple)
        {
            foreach (Walker walk in actor_list)
            {
                if (walk == null || !walk.ispolice || walk.get_handbill || walk.m_transform.position.x < m_transform.position.x)
                {
                    continue;
                }
                else
                {
                    Vector3 a = m_transform.position;
                    Vector3 b = walk.m_transform.position;
                    a.z = 0.0f;
                    a.y = 0.0f;
                    b.z = 0.0f;
                    b.y = 0.0f;
                    float l = Vector3.Distance(a, b);
                    if (l < 1.4f)
                    {
                        ToWrong();
                        walk.get_handbill = true;
                        walk.Play_get();
                        RuntimeData.UpdatePopularFromHandbill(walk.people_config);
                        SoundPlayer2D.Get.PlayOnce(ActorRes.LoadClip("se_guard"), 0);
                        SoundPlayer2D.Get.PlayOnce(ActorRes.LoadClip("se_caught"), 0);
                        break;
                    }
                }
            }
        }
        // While sending, and before a handover, the nearest walker ahead within 1.4 on x gets the
        // handbill. Police can receive it here too, but only non-police walkers add to the combo.
        // A catch above has already switched the state to Wrong, so that frame skips this branch.
        if (state==State.Send && hand_over==false)
        {
            Walker min_distance_people = null;
            float min_distance_value = 0.0f;
            foreach (Walker walk in actor_list)
            {
                if (walk == null || walk.get_handbill || walk.m_transform.position.x < m_transform.position.x)
                {
                    continue;
                }
                else
                {
                    Vector3 a = m_transform.position;
                    Vector3 b = walk.m_transform.position;
                    a.z = 0.0f;
                    a.y = 0.0f;
                    b.z = 0.0f;
                    b.y = 0.0f;
                    float l = Vector3.Distance(a, b);
                    if (l < 1.4f)
                    {
                        if (min_distance_people == null || l < min_distance_value)
                        {
                            min_distance_people = walk;
                            min_distance_value = l;
                        }
                    }
                }
            }

            if (min_distance_people != null)
            {
                min_distance_people.get_handbill = true;
                min_distance_people.Play_get();
                if(!min_distance_people.ispolice)
                    SceneHandbill.Get.ShowCombo();
                RuntimeData.UpdatePopularFromHandbill(min_distance_people.people_config);
                SceneMain.Get.UpdateUI();
                SoundPlayer2D.Get.PlayOnce(ActorRes.LoadClip("se_send"),0);
                hand_over = true;
            }
        }else
        {
            // Otherwise, each walker with no handbill that is already left of the player is marked
            // as having one, so it is counted only once. A non-police walker passing while the
            // player is Idle turns the player to Miss.
            foreach (Walker walk in actor_list)
            {
                if (walk == null)
                {
                    continue;
                }
                if (walk.get_handbill)
                {
                    continue;
                }
                if (walk.m_transform.position.x >= m_transform.position.x)
                {
                    continue;
                }
                else
                {
                    walk.get_handbill = true;
                    if (walk.ispolice)
                    {
                        continue;
                    }
                    if (state == State.Idle)
                    {
                        ToMiss();
                    }
                }
            }
        }

    }
}
