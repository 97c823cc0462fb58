/*
 * Plain data record holding an id, a type id and display text.
 */
using GameDB;

namespace GameDB
{
	public class Skill {
		public int id;
		public int type_id;
		public string icon_sm;
		public string name;
		public string desc;
	}
}
