/*
 * A saved boot clears the splash and shows money 1, popularity 0 and the send button.
 */
using Xunit;

public class StartTest : GameTest
{
    [Fact]
    public void SplashGivesWayToTheFlyerGame()
    {
        BootSaved();
        Assert.False(Visible("gui_splash(Clone)"));
        Assert.Contains("txt_money: 1\n", Screen);
        Assert.Contains("txt_polular: 0\n", Screen);
        Assert.True(Visible("but_send"));
    }
}
