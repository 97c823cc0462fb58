/*
 * Plain data record holding id, guide_id and content.
 */
namespace GameDB
{
    public class GuideTxt
    {
        public int id;
        public int guide_id;
        public string content;
    }
}
