using UnityEngine;

/// <summary>
/// One playable character. The two unlock flags are tracked independently.
/// </summary>
public class UserActor
{
	public int id;//表示是男还是女
	public bool isunlocked;//是否解锁
	public bool unlock_gallery;//是否解锁能力
}
