/*
 * Plain data record made of float, string and id fields.
 */
using GameDB;

namespace GameDB
{
	public class Traffic {
		public int id;
		public string name;
		public float effect;
		public string desc;
		public float time;
		public float delay;
		public float duration;
		public string sound;
	}
}
