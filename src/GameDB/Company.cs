/*
 * Plain data record for a company entry, with public fields only and no behavior.
 */
using System.Collections.Generic;
using GameDB;

namespace GameDB
{
	public class Company {
		public int id;
		public string name;
		public string desc;
		public string icon;
		public int level;
		/// <summary>
		/// price is a long, while the other counts in this record are int.
		/// </summary>
		public long price;
		public float price_mul;
		public float upgradetime;
		public float upgradetime_mul;
		public int reward;
		public float reward_mul;
		public int reward_time;
		public float reward_time_mul;
		/// <summary>
		/// The two Dictionary fields and the two List fields stay null until assigned.
		/// </summary>
		public Dictionary<int, int> skill1;
		public Dictionary<int, int> skill2;
		public List<int> effects;
		public List<int> effects_level;
		public int share_point;
	}
}
