/*
 * Plain data record of limits and speed values.
 */
using GameDB;

namespace GameDB
{
	public class GameDefine {
		public int id;
		public int max_level;
		public int max_skill_level;
		public int max_money;
		public int max_popular;
		public float news_speed;
	}
}
