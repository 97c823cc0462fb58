/*
 * Plain data record; unlock stays null until assigned.
 */
using System.Collections.Generic;
using GameDB;

namespace GameDB
{
	public class CompanyEffects {
		public int id;
		public string name;
		public string icon;
		public Dictionary<int, int> unlock;
		public string desc;
	}
}
