/*
 * Training record; trick and trick_unlock_lv are separate lists, and nothing here checks their
 * lengths against each other.
 */
using System.Collections.Generic;

namespace GameDB
{
    public class Training
    {
        public int id;
        public string name;
        public string brief;
        public string desc;
        public string icon;
        public int price;
        public float price_mul;
        public int skill;
        public List<int> trick;
        public List<int> trick_unlock_lv;
    }

}
