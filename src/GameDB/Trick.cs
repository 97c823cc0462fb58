/*
 * Plain data record holding an id, a name, an icon and a description.
 */
using GameDB;

namespace GameDB
{
	public class Trick {
		public int id;
		public string name;
		public string icon;
		public string desc;
	}
}
