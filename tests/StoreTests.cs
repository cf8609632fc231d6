/*
 * Tests the home screen's bottom navigation, store purchases with and without payment, and the
 * music and sound switches in the options tab.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class StoreTests
{
    [Fact]
    public void TabsShowOneAtATimeAndAnUnpaidPurchaseChangesNothing()
    {
        using (Game g = new Game())
        {
            g.Home();
            g.Click("HomePanel/BottomNav/Btn_Store");
            Assert.False(g.Shows("HomePanel/Home/Des/Info/Btn_Enter"));
            int chickens = PlayerInfo.Chicken;
            // Five store buttons are pressed while payment stays unfinished, and each must show
            // the unpaid tip.
            foreach (string item in new[] { "Item_0", "Item_10", "Btn_AllUnlock", "Btn_ChickenMax", "Btn_Chicken" })
            {
                g.Click("HomePanel/Store/" + item);
                Assert.Equal("支付未完成", g.Label("TipPanel/Label"));
            }
            // After the failed purchases the chicken count, story 2's pay flag and MaxChicken must
            // all be unchanged.
            Assert.Equal(chickens, PlayerInfo.Chicken);
            Assert.False(PlotManage.GetStory(2).isPay);
            Assert.False(PlayerInfo.MaxChicken);
            // Each tab switch hides the previous tab's content, so only one of Home, Store and
            // Option shows at a time.
            g.Click("HomePanel/BottomNav/Btn_Option");
            Assert.False(g.Shows("HomePanel/Store/Item_0"));
            Assert.True(g.Shows("HomePanel/Option/Btn_Music"));
            g.Click("HomePanel/BottomNav/Btn_Home");
            Assert.False(g.Shows("HomePanel/Option/Btn_Music"));
            Assert.True(g.Shows("HomePanel/Home/Des/Info/Btn_Enter"));
            // The navigation closed on another tab opens on Home alone.
            g.Click("HomePanel/BottomNav/Btn_Store");
            ViewNav.Close();
            ViewNav.Open();
            Assert.False(g.Shows("HomePanel/Store/Item_0"));
        }
    }

    [Fact]
    public void APaidPurchaseFillsTheChickensAndRefreshesFromTheServer()
    {
        using (Game g = new Game())
        {
            g.Home();
            PlayerInfo.ChickenSub();
            // The server's plot is changed to complete 40 directly, so that value can only reach
            // the client through a refresh after the purchase.
            g.Post("/Game/DataSave/", new Hashtable { { "ID", PlayerInfo.ID }, { "plotStr", PlotManage.Instance.GetPlotStr().Replace("\"complete\":0", "\"complete\":40") }, { "girlStr", "[]" } });
            Activity.paid = true;
            g.Click("HomePanel/BottomNav/Btn_Store");
            g.Click("HomePanel/Store/Btn_Chicken");
            // Idle lets the paid purchase and the refresh finish before the restored count of
            // seven and story 1's progress are checked.
            g.Idle();
            Assert.Equal(7, PlayerInfo.Chicken);
            Assert.Equal(40, PlotManage.GetStory(1).complete);
        }
    }

    [Fact]
    public void MusicAndSoundSwitchOffAndOn()
    {
        using (Game g = new Game())
        {
            g.Home();
            g.Click("HomePanel/BottomNav/Btn_Option");
            g.Click("HomePanel/Option/Btn_Music");
            // Screen is checked as text, and with music off no track plays, shown as a dash.
            Assert.Contains("BGM off, playing -", g.Screen);
            g.Click("HomePanel/Option/Btn_Sound");
            SoundManage.SoundPlay("sound_bad");
            Assert.Contains("Sound off", g.Screen);
            // With sound off, a played sound is not recorded as the last sound.
            Assert.DoesNotContain("last sound sound_bad", g.Screen);
            g.Click("HomePanel/Option/Btn_Music");
            g.Click("HomePanel/Option/Btn_Sound");
            SoundManage.SoundPlay("sound_bad");
            // Turning both back on resumes sound_main and records the newly played sound.
            Assert.Contains("BGM on, playing sound_main", g.Screen);
            Assert.Contains("Sound on, playing -, last sound sound_bad", g.Screen);
        }
    }
}
