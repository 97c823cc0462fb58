/*
 * Plain data record holding titles, a description and two int values.
 */
namespace GameDB
{
    public class WeiShare
    {
        public int id;
        public string title;
        public string title2;
        public string desc;
        public int unlock_point;
        public int reward;
    }
}
