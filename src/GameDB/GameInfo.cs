/*
 * Container with one List per data table. Each list is null until assigned and none is keyed, so
 * finding an entry by id means scanning the list.
 */
using System.Collections.Generic;
using GameDB;

namespace GameDB
{
	public class GameInfo {
		public List<UserMain> usermain;
		public List<GameDefine> gamedefine;
		public List<Dorm> dorm;
		public List<Job> job;
		public List<Location> location;
		public List<People> people;
		public List<Training> training;
		public List<Skill> skill;
		public List<Trick> trick;
		public List<Company> company;
		public List<CompanyEffects> companyeffects;
		public List<Stock> stock;
		public List<Traffic> traffic;
		public List<News> news;
        public List<LevelConfig> levelconfig;
        public List<WeiShare> weishare;
        public List<GuideTxt> guidetxt;
    }
}
