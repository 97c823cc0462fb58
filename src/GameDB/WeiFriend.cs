using System.Collections.Generic;

namespace GameDB
{
    /// <summary>
    /// A weixin friend row and the news it posts; field names must match the JSON keys. A news row
    /// shows the sprite named icon + "0".
    /// </summary>
    public class WeiFriend
    {
        public int id;
        public string name;
        public string icon;
        public List<WeiNews> news;
    }
}
