/*
 * Groups shared delegate types, JSON conversion helpers built on LitJson's JsonMapper, and static
 * text templates for the UI.
 */
using UnityEngine;

public class GameAction
{
    public delegate void VoidDelegate();
    public delegate void StrDelegate(string str);
    public delegate void IntDelegate(int n);
    public delegate void ObjDelegate(object obj);
};

public class ProtoWorker
{
    /// <summary>
    /// There is no error handling here, so anything the mapper throws on bad JSON reaches the
    /// caller.
    /// </summary>
    public static T LoadJson<T>(string stream)
    {
        T ret = LitJson.JsonMapper.ToObject<T>(stream);

        return ret;
    }

    public static string DumpJson(object t)
    {
        string json = LitJson.JsonMapper.ToJson(t);

        return json;
    }
}

/// <summary>
/// Templates for string.Format, where {0} and {1} take the arguments. The fields are static but not
/// const, so they can be reassigned at runtime.
/// </summary>
public class Str
{
    public static string txt_000001 = "{0} 月";
    public static string txt_000002 = "宿 舍";
    public static string txt_000003 = "公 司";
    public static string txt_000004 = "培 训";
    public static string txt_000005 = "股 票";
    public static string txt_000006 = "打 工";
    public static string txt_000007 = "{0}人气/张";
    public static string txt_000007a = "{0}人气/次";
    public static string txt_000008 = "{0}\n进行中";
    public static string txt_000009 = "开始{0}";
    /// <summary>
    /// Needs two arguments; passing only one makes string.Format throw.
    /// </summary>
    public static string txt_000010 = "{0} 达到 {1} 级解锁";        
    public static string txt_000011 = "{0}";
    public static string txt_000012 = "{0}/{1}项正在进行";
    public static string txt_000013 = "魔都地铁";

    public static string txt_000014 = "在这个demo1中，你将会体验到一些游戏的基本功能。\n\n有许多功能还没完成，但你也可以点几下看看。\n\n首先，你可以发几下传单获得些人气。\n\n有了人气后，别人知道你的存在了，就能去打工赚小钱钱了。\n\n你还可以在宿舍里面改进自己的传单，或者上个微博搞个微信什么的，更快更多的积攒人气。";
    public static string txt_000015 = "欢迎体验《魔都浮生记》";

    public static string txt_000016 = "条件";
    public static string txt_000017 = "条件:无";
    public static string txt_000018 = "未解锁";
}
