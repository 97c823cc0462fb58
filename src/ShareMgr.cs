/*
 * Wraps the ShareSDK component on the same GameObject. Awake registers the singleton and the
 * callback table, and Start hooks the SDK's result handler. ShareToWeChatMoments posts fixed
 * content and parks the caller's callback under WeChatMoments. OnShareResultHandler invokes and
 * removes the parked callback, with true on Success and false on Fail or Cancel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using cn.sharesdk.unity3d;

public class ShareMgr : MonoBehaviour
{
    private static ShareMgr instance_ = null;
    private ShareSDK ssdk_ = null;
    /// <summary>
    /// Holds at most one pending callback per platform. A second share before a reply replaces the
    /// first callback, and a share with a null callback leaves any older one to receive this reply.
    /// </summary>
    private Dictionary<PlatformType, Action<bool>> dictShareCallback_ = null;

    public static ShareMgr Instance
    {
        get
        {
            return instance_;
        }
    }

    void Awake()
    {
        instance_ = this;
        dictShareCallback_ = new Dictionary<PlatformType, Action<bool>>();
    }

    void Start()
    {
        // ShareSDK must sit on this same GameObject; if it is absent, only an error is logged and
        // ssdk_ stays null.
        ssdk_ = this.gameObject.GetComponent<ShareSDK>();
        if (ssdk_ != null)
            ssdk_.shareHandler = OnShareResultHandler;
        else
            Debug.LogError("Can't get ShareSDK!!!");
    }

    public void ShareToWeChatMoments(Action<bool> callback = null)
    {
        ShareContent content = new ShareContent();
        content.SetText("this is a test string.");
        content.SetImageUrl("http://img.example/share/test.png");
        content.SetTitle("test title");
        content.SetShareType((int)ContentType.Image);
        if (callback != null)
            dictShareCallback_[PlatformType.WeChatMoments] = callback;
        ssdk_.ShareContent(PlatformType.WeChatMoments, content);
    }

    /// <summary>
    /// Any state other than these three leaves a parked callback in place.
    /// </summary>
    void OnShareResultHandler(int reqID, ResponseState state, PlatformType type, System.Collections.Hashtable result)
    {
        if (state == ResponseState.Success)
        {
            print("shared successful");
            if (dictShareCallback_.ContainsKey(type))
            {
                dictShareCallback_[type](true);
                dictShareCallback_.Remove(type);
            }
        }
        else if (state == ResponseState.Fail)
        {
            print("fail! throwable stack = " + result["stack"] + "; error msg = " + result["msg"]);
            if (dictShareCallback_.ContainsKey(type))
            {
                dictShareCallback_[type](false);
                dictShareCallback_.Remove(type);
            }
        }
        else if (state == ResponseState.Cancel)
        {
            print("cancel !");
            if (dictShareCallback_.ContainsKey(type))
            {
                dictShareCallback_[type](false);
                dictShareCallback_.Remove(type);
            }
        }
    }
}
