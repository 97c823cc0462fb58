/*
 * Restarts from dataPath/Document/fish.dat. A plain restart keeps the spent flyer and its stamp,
 * but a save whose money text was edited is ignored and the game starts fresh at the guide's
 * start.
 */
using System.IO;
using Xunit;

public class SaveTest : GameTest
{
    [Fact]
    public void SavedGameIsFoundAndATamperedSaveIgnored()
    {
        BootSaved(u => u.usermain.handbill = 1);
        Click("but_send");
        long stamp = User.userHandbillStamp;
        Boot();
        Assert.Equal(0, User.usermain.handbill);
        Assert.Equal(stamp, User.userHandbillStamp);
        Assert.True(Visible("but_send"));

        string file = Path.Combine(dataPath, "Document", "fish.dat");
        string save = File.ReadAllText(file);
        Assert.Contains("\"money\":1,", save);
        // Only the money value is changed, yet the reload shows fresh defaults: money 1, 50 flyers
        // and guide index 0.
        File.WriteAllText(file, save.Replace("\"money\":1,", "\"money\":99999,"));
        Boot();
        Assert.Equal(1, User.usermain.money);
        Assert.Equal(50, User.usermain.handbill);
        Assert.Equal(0, User.userGuide.index);
        Assert.False(Visible("but_send"));
    }

    [Fact]
    public void MoneyCheckRefusesAChangeMadeOutsideUpdateMoney()
    {
        BootSaved(u => u.usermain.money = 500);
        RuntimeData.UpdateMoney(-600);
        Assert.Equal(0, User.usermain.money);
        RuntimeData.UpdateMoney(70);
        Assert.Equal(70, User.usermain.money);

        // Money written outside UpdateMoney makes the next UpdateMoney leave it at 5000.
        User.usermain.money = 5000;
        RuntimeData.UpdateMoney(100);
        Assert.Equal(5000, User.usermain.money);
    }
}
