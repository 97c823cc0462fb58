/*
 * Shared animation handling for 2D actors. Each named animation is its own instantiated child
 * object, and playing one hides the current child and shows the chosen one. BaseInit must run
 * before CreateAnimation, since children are parented to the cached m_transform. PlayAnimation
 * expects its name to have been created first.
 */
using UnityEngine;
using System.Collections.Generic;

////
///actor基础数据-用于将共用方法抽离出来
////
[AddComponentMenu("Game/Actors/Actor2D")]
public class Actor2D : MonoBehaviour{
    public Transform m_transform;
	protected GameObject currentAniObj;
    protected Transform currentAniTransform;
    protected Animator currentAni;
	public Dictionary<string,GameObject> aniStates;  //动画播放列表
    protected string currentState = string.Empty;  //动画播放状态
    //基础的数据
    protected void BaseInit()
    {
        m_transform = transform;
    }    
    //基础创建动画数据
    public void CreateAnimation(string aniname,GameObject prefab,bool loop=true)
    {
        // Each call instantiates a fresh, inactive copy under this actor. Dictionary.Add throws if
        // the same name is created twice.
        GameObject aniobj = (GameObject)Object.Instantiate(prefab);

        aniobj.transform.parent = m_transform;
        aniobj.SetActive(false);
        if (aniStates == null)
        {
            aniStates = new Dictionary<string, GameObject>();
        }
        aniStates.Add(aniname,aniobj);
    }

    //播放动作
    public void PlayAnimation(string aniname)
    {
        // Asking for the current name again does nothing, so calling this every frame doesn't
        // restart the animation.
        if (currentState.CompareTo(aniname) == 0)
        {
            return;
        }
        if(currentAniObj!=null)
            currentAniObj.SetActive(false);
        aniStates.TryGetValue(aniname,out currentAniObj);
        if(currentAniObj!=null)
            currentAniObj.SetActive(true);
        currentState = aniname;
        currentAniTransform = currentAniObj.transform;
        //获得动画组件
        currentAni = currentAniObj.GetComponent<Animator>();
        if (currentAni)
        {
            AnimatorStateInfo t_ani = currentAni.GetCurrentAnimatorStateInfo(0);
            currentAni.Play(t_ani.shortNameHash);
        }
    }
    //暂停动画播放
    public void PauseAnimation()
    {
        // Pausing and speed changes act on the Animator of the animation last played, so
        // PlayAnimation must first have shown an object that has an Animator.
        currentAni.speed = 0.0f;
    }
    //动画播放速度
    public void SetAnimationSpeed(float speed)
    {
        currentAni.speed = speed;
    }
    public void SetAnimationSpeed(string aniname,float speed)
    {
        // Changes the speed of one named animation whether or not it is playing. An unknown name
        // is logged and ignored.
        GameObject animationObj=null;
        aniStates.TryGetValue(aniname,out animationObj);
        if(animationObj==null){
            Debug.LogError("no animation "+aniname);
            return;
        }
        animationObj.GetComponent<Animator>().speed = speed;   
    }
    //清除动画
    public void ClearAnimation()
    {
        if (aniStates == null)
        {
            return;
        }
        foreach(var obj in aniStates.Values)
        {
            if(obj != null)
            {
                Object.Destroy(obj);
            }
        }
        // Resetting currentState lets the next PlayAnimation run for any name, including the one
        // that was playing.
        aniStates.Clear();
        currentState = string.Empty;
    }
    //更新动画
    public void UpdateAnimation()
    {

    }
    
    public bool IsPlaying()
    {
        // An actor with no Animator counts as not playing. A looping state always counts as
        // playing, and a one-shot state stops once normalizedTime reaches 1: 0.8 is playing, 1.0
        // is finished.
        if(currentAni == null)
        {
            return false;
        }
        AnimatorStateInfo info = currentAni.GetCurrentAnimatorStateInfo(0);
        if (info.loop)
        {
            return true;
        }
        if(info.normalizedTime>= 1.0f)
        {
            return false;
        }
        return true;
    }
}
