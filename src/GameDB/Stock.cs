/*
 * Stock holds an id, a name and float price values; StockConfig declares no members.
 */
using GameDB;

namespace GameDB
{
	public class Stock {
		public int id;
		public string name;
        public float base_price;
        public float min_price;
        public float max_price;
    }

    public class StockConfig
    {
    }
}
