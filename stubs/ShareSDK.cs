// Stand-in for the ShareSDK Unity plugin (namespace cn.sharesdk.unity3d), which shares to WeChat
// Moments through the phone's native SDK. The share service isn't rebuilt: ShareContent prints
// what would be shared and reports Success to shareHandler at once, with a new request id.
using System.Collections;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public class ShareSDK : MonoBehaviour
    {
        public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

        public EventHandler shareHandler;

        private int reqID = 0;

        public int ShareContent(PlatformType platform, ShareContent content)
        {
            reqID++;
            Debug.Log("ShareSDK: share to " + platform + ": title \"" + content.title + "\", text \"" + content.text
                + "\", image " + content.imageUrl + ", type " + content.shareType);
            if (shareHandler != null)
            {
                shareHandler(reqID, ResponseState.Success, platform, new Hashtable());
            }
            return reqID;
        }
    }

    public class ShareContent
    {
        internal string text;
        internal string imageUrl;
        internal string title;
        internal int shareType;

        public void SetText(string text)
        {
            this.text = text;
        }

        public void SetImageUrl(string imageUrl)
        {
            this.imageUrl = imageUrl;
        }

        public void SetTitle(string title)
        {
            this.title = title;
        }

        public void SetShareType(int shareType)
        {
            this.shareType = shareType;
        }
    }

    public class ContentType
    {
        public const int Image = 2;
    }

    public enum PlatformType
    {
        WeChatMoments = 23,
    }

    public enum ResponseState
    {
        Success = 1,
        Fail = 2,
        Cancel = 3,
    }
}
