/*
 * Minimal record holding an id and a desc string.
 */
using GameDB;

namespace GameDB
{
	public class News {
		public int id;
		public string desc;
	}
}
