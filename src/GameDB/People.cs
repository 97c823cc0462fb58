/*
 * Plain data record made of string, float and int fields.
 */
using GameDB;

namespace GameDB
{
	public class People {
		public int id;
		public string type;
		public string name;
		public string desc;
		public string pic_name;
		public float rate;
		public float speed;
		public float bonus;
		public float warningeffects;
		public int exp;
		public float rev_speed;
	}
}
