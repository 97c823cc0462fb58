using UnityEngine;

/// <summary>
/// Every method here has an empty body, so calling any of them has no effect on this platform.
/// </summary>
public class ADIOSNative {
    //有米广告相关
    public static void InitYoumiAD(string appId, string appidsecret) { }
    //有米-check视频资源
    public static void NTYoumiCheckAD() { }
    //有米-显示视频
    public static void NTYoumiShowAD() { }

    /////AD相关
    ///init AD server
    ////参数一：AD业务的key
    ////参数二：AD提供的业务ID
    public static void NTGDTInitBanner(string appkey,string placementId,int ios,int screenwidth,int screenheight) { }
    ///show AD banner
    public static void NTGDTShowBanner() { }
    ///100%拦截
    public static void NTGDTShowBannerTry() { }

    ///初始化广告
    ////参数一：AD业务的key
    ////参数二：AD提供的业务ID
    public static void NTGDTInterstitialInitAD(string appkey, string placementId) { }
    /// <summary>
    /// 检查全局广告是否准备好
    /// </summary>
    public static void NTGDTInterstitialCheckAD() { }
    ///展示广告
    public static void NTGDTInterstitialShowAD() { }

    //微信分享
    public static void NTWeiInit(string shareappkey, string shareappsecret, string appid, string appsecret) { }
    ////微信分享
    ////参数一：title，标题
    ////参数二：sharetxt，文本
    ////参数三：appurl，图片下载地址
    ////参数四：imagename，图片名
    public static void NTWeiShare(string title, string sharetxt, string appurl, string imagename) { }
}
