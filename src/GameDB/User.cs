/*
 * Three plain player-state records with public fields and no behavior.
 */
using GameDB;

namespace GameDB
{
	public class UserData {
		public int id;
		public int popular;
		public int money;
		public int intel;
		public int computer;
		public int drive;
		public int English;
		public int Lead;
		public int Charm;
	}

	public class UserDorm {
		public int id;
		public int handbill;
		public int popular;
		public float popular_bonus;
		public float upgrade_money;
		public float upgrade_bonus;
		public float warning;
		public int handbill_number;
		public int handbill_recover;
	}

	/// <summary>
	/// Stores popular, money and the three stock timing fields as long, unlike the int and float
	/// fields of UserData and UserDorm.
	/// </summary>
	public class UserMain
	{
		public int id;
		public long popular;
		public long money;
		public int handbill;
		public int handbill_recover_count;
		public int handbill_recover_tm;
		public int location;
		public float punish_time;
		public long stock_refresh;
		public long stock_price_reset;
		public long stock_burst_time;
	}
}
