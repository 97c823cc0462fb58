/*
 * Plain data record for a location; people is a List of ints that stays null until assigned.
 */
using System.Collections.Generic;
using GameDB;

namespace GameDB
{
	public class Location {
		public int id;
		public string name;
		public string image;
		public string icon;
		public List<int> people;
		public float refresh_interval;
		public int bound;
		public int amount;
		public float punish;
		public int jailtime;
	}
}
