using System;
using System.Collections.Generic;

/// <summary>
/// The player's side of weixin, saved in its own file: which friends the player has and up to
/// which player level their news have been read.
/// </summary>
[Serializable]
public class UserWeixin
{
    public List<int> friends = new List<int>();   // ids of the friends whose news the player gets
    public int read_level = 0;                    // news of this level and below have been read

    public void InitFriends(List<GameDB.WeiFriend> weifriend)
    {
        friends = new List<int>();
        foreach (GameDB.WeiFriend friend in weifriend)
        {
            friends.Add(friend.id);
        }
    }

    /// <summary>
    /// True while a friend has a news of a level the player has reached that is above read_level.
    /// </summary>
    public bool has_new_message()
    {
        foreach (GameDB.WeiFriend friend in RuntimeData.weixininfo.weifriend)
        {
            if (!friends.Contains(friend.id))
            {
                continue;
            }
            foreach (GameDB.WeiNews news in friend.news)
            {
                if (news.level > read_level && news.level <= RuntimeData.userData.level)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
