/*
 * Plain data record of seven int fields with no behavior.
 */
namespace GameDB
{
	public class LevelConfig {
		public int id;
		public int level;
		public int exp;
		public int people;
		public int weixin;
		public int ad_money;
		public int ad_popolar;
	}
}
