/*
 * Same fields as Dorm but without icon; unlock stays null until assigned.
 */
using System.Collections.Generic;
using GameDB;

namespace GameDB
{
	public class DormAct {
		public int id;
		public string name;
		public string desc;
		public int popular;
		public float popular_mul;
		public int cost_time;
		public float cost_time_mul;
		public Dictionary<int, int> unlock;
	}
}
