/*
 * Plain data record for a job entry; both Dictionary fields stay null until assigned, and nothing
 * here enforces rules on their keys.
 */
using System.Collections.Generic;
using GameDB;

namespace GameDB
{
	public class Job {
		public int id;
		public string type;
		public string name;
		public string icon;
		public int time;
		public float time_mul;
		public int pay;
		public float pay_mul;
		public Dictionary<int, int> skill1_level;
		public Dictionary<int, int> skill2_level;
		public int cost_popular;
	}
}
