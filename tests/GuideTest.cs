/*
 * Plays a first run with a plain Boot, so the guide starts from its beginning. It follows the
 * guide with timed frames and clicks through the Weixin news until IsAllFinish holds and the send
 * button and money text appear.
 */
using Xunit;

public class GuideTest : GameTest
{
    [Fact]
    public void FirstRunGuideRunsToItsEndThroughWeixin()
    {
        Boot();
        Assert.Contains("Text_desc(Clone): 魔都，地铁站口。\n", Screen);
        Assert.False(Visible("but_send"));

        Frames(14f);
        Assert.Contains("萎信响了", Screen);
        Click("Button_close");
        Click("but_weixin");
        Assert.True(Visible("Text_news_title"));
        Click("Button_close");

        Frames(3f);
        Assert.Contains("Texts_1: 萎信那头", Screen);
        Frames(15f);
        Assert.Contains("你终于有传单了", Screen);
        Assert.False(Visible("but_send"));
        Click("Button_close");

        Assert.True(User.userGuide.IsAllFinish());
        Assert.True(Visible("but_send"));
        Assert.True(Visible("txt_money"));
    }
}
