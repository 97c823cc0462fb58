/*
 * Runs a news ticker that scrolls headlines leftward across a bar. When the timer is negative,
 * Update clones the template text under the bar with the next headline. Each frame every item
 * moves left at 50 units per second. Once the newest item's right edge passes the template's x
 * position, the timer goes back to -1 and another headline is spawned the next frame. Items far
 * off the left edge are removed and destroyed. PendingNews hands out headlines in random order
 * without repeats until the pool is empty, then refills it from all configured news.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

[AddComponentMenu("Game/Control/ControlJob")]
public class ControlNews : MonoBehaviour
{
    private Transform newsbar;
    private Text news_txt;

    public class NewsElement
    {
        public GameDB.News news;
        public Text txt;
        public Transform transform;
    }
    /// <summary>
    /// Used as a flag: -1 asks for a new headline, and 1.5 means one was just spawned.
    /// </summary>
    private float timer = -1;
    private List<GameDB.News> newpending = new List<GameDB.News>();
    private List<NewsElement> news_element = new List<NewsElement>();

    //工厂
    public static ControlNews Attach(Image bar, Text newstext)
    {
        ControlNews cont = bar.gameObject.AddComponent<ControlNews>();

        cont.newsbar = bar.transform;
        cont.news_txt = newstext;
        return cont;
    }

    void Start()
    {
    }
    
    // Update is called once per frame
    public void Update()
    {
        float speed = 50;
        if (timer < 0)
        {
            //出新闻
            GameDB.News news = PendingNews();
            
            GameObject go = GenericHelper.AddChild(newsbar, news_txt.gameObject, false);
            Text txt = go.GetComponent<Text>();
            txt.text = "   " + news.desc + "  |";
            
            NewsElement node = new NewsElement();
            node.news = news;
            node.txt = txt;
            node.transform = go.transform;
            news_element.Add(node);

            timer = 1.5f;
        }

        // The index only advances when nothing was removed, because RemoveAt shifts the next item
        // into slot i.
        for (int i=0; i<news_element.Count;)
        {
            NewsElement node = news_element[i];
            node.transform.Translate(-speed * Time.deltaTime, 0, 0);

            if (i == news_element.Count - 1)
            {
                if (node.transform.localPosition.x + node.txt.preferredWidth < news_txt.transform.localPosition.x)
                {
                    timer = -1;
                }
            }
            
            // The cutoff adds ten units per character past the text width, so longer headlines
            // must move further off before they are destroyed.
            if (node.transform.position.x < -node.txt.preferredWidth - node.news.desc.Length * 10)
            {
                news_element.RemoveAt(i);
                Destroy(node.transform.gameObject);

                continue;
            }
            i++;
        }
    }
        
    GameDB.News PendingNews()
    {
        if (newpending.Count == 0)
        {
            foreach (GameDB.News item in RuntimeData.gameinfo.news)
            {
                newpending.Add(item);
            }
        }
        
        // Random.value can return exactly 1.0, which would give index == Count; the check below
        // clamps it, so with 5 items a 1.0 gives 4.
        int index = (int)(UnityEngine.Random.value * newpending.Count);
        
        if (index >= newpending.Count)
        {
            index = newpending.Count - 1;
        }
        
        GameDB.News news = newpending[index];
        
        newpending.Remove(news);
        
        return news;
    }
}
