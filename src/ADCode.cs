/*
 * Holds the string result codes sent with ad video check messages.
 */
using UnityEngine;

public class ADCode
{
    public const string ok = "ok";
    public const string fail = "fail";
    public const string have = "have";          //视频已经存在
    public const string novideo = "novideo";     //视频不存在
}
