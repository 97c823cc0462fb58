/*
 * Data record holding just an id and max_level.
 */
using GameDB;

namespace GameDB
{
	public class Const {
		public int id;
		public int max_level;
	}
}
