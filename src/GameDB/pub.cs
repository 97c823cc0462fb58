/*
 * Same two fields as Const: id and max_level.
 */
using GameDB;
namespace GameDB
{
	public class pub {
		public int id;
		public int max_level;
	}
}
