namespace GameDB
{
    /// <summary>
    /// A weixin news row; it arrives when the player reaches level. Field names must match the
    /// JSON keys.
    /// </summary>
    public class WeiNews
    {
        public int level;
        public string title;
        public string content;
    }
}
