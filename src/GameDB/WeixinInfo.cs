using System.Collections.Generic;

namespace GameDB
{
    /// <summary>
    /// Root of the weixin data (weixin.json); field names must match the JSON keys.
    /// </summary>
    public class WeixinInfo
    {
        public List<WeiFriend> weifriend;
    }
}
