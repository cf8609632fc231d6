/*
 * Covers the companion screen that a passed chapter 1 opens: which chapters and girls stay locked
 * and the message each gives, the touch rules with their power cost and intimacy gain, power
 * coming back over time or for a chicken, the secret and picture gates, and the girls being saved
 * on the way home and restored at the next login. Most tests start from Companion, which plays
 * chapter 1 to its pass ending and opens the screen. Fields such as intimacy, intimacyLevel, power
 * and complete are set directly to reach a case without playing for it.
 */
using UnityEngine;
using Xunit;

public class CompanionTests
{
    /// <summary>
    /// Touch areas are this path plus a number, 1 to 5 in these tests.
    /// </summary>
    const string Touch = "InteractPanel/Des/Picture/touch_";

    /// <summary>Chapter 1 passed, its girl open on the companion screen.</summary>
    static Game Companion()
    {
        // The caller owns the returned Game and must dispose it, as each test does with using.
        Game g = new Game();
        g.Home();
        g.PlayChapter1("1");
        g.Click("HomePanel/Home/Des/Info/Btn_Favorite");
        return g;
    }

    [Fact]
    public void ALockedChapterShowsTheHintForTheChapterBeforeItAndKeepsWhatIsShownAndActedOn()
    {
        using (Game g = new Game())
        {
            g.Home();
            // Before chapter 1 is passed, the favourite button only gives a message.
            g.Click("HomePanel/Home/Des/Info/Btn_Favorite");
            Assert.Equal("过关后解锁", g.Message);
            g.Click("MsgPanel/Content/btn_Confirm");
            g.PlayChapter1("1");
            // Each click on a locked chapter gives its own message, and the selection stays on
            // chapter 1, as the head sprite and the girl's name show afterwards.
            g.Click("HomePanel/Home/Grid/Item_2");
            Assert.Equal("到商店购买解锁", g.Message);
            g.Click("MsgPanel/Content/btn_Confirm");
            g.Click("HomePanel/Home/Grid/Item_3");
            Assert.Equal("过关前一个剧情解锁", g.Message);
            g.Click("MsgPanel/Content/btn_Confirm");
            // A second click on the same locked item gives the same message again.
            g.Click("HomePanel/Home/Grid/Item_3");
            Assert.Equal("过关前一个剧情解锁", g.Message);
            g.Click("MsgPanel/Content/btn_Confirm");
            Assert.True(g.Shows("HomePanel/Home/Des/Info/Head  sprite 1"));
            g.Click("HomePanel/Home/Des/Info/Btn_Favorite");
            Assert.True(g.Shows("InteractPanel/GirlInfo/Name  \"小满\""));
        }
    }

    [Fact]
    public void TouchesFollowTheRulesRaiseIntimacyAndItsLevelAndALockedGirlChangesNothing()
    {
        using (Game g = Companion())
        {
            // Girl 1 is locked: her head carries a lock, clicking it gives a message, and her
            // intimacy stays 0 through the touches below.
            Assert.True(g.Shows("InteractPanel/HeadView/HeadGrid/Item_2/Lock"));
            g.Click("InteractPanel/HeadView/HeadGrid/Item_2");
            Assert.Equal("过关后解锁", g.Message);
            g.Click("MsgPanel/Content/btn_Confirm");
            Girl girl = GirlManage.Instance.GetGirl(0), other = GirlManage.Instance.GetGirl(1);
            // Touch 3 is refused at intimacy level 0 and costs no power.
            g.Click(Touch + "3");
            Assert.Equal("亲密等级不够", g.Label("TipPanel/Label"));
            Assert.Equal(100, girl.power);
            // Touch 1 costs 10 power and adds 1 to 5 intimacy, shown on the heart as +gain because
            // intimacy started at 0.
            g.Click(Touch + "1");
            Assert.InRange(girl.intimacy, 1, 5);
            Assert.Equal(90, girl.power);
            Assert.Equal(0, other.intimacy);
            Assert.Contains("InteractPanel/Heart/Value  \"+" + girl.intimacy + "\"", g.Screen);
            // After two seconds the dialog area shows one of the two lines kept for this touch.
            g.Run(2);
            Assert.Contains(g.Label("InteractPanel/DialogArea/Item/Label"), new[] { GirlManage.Instance.GetDialog(10110), GirlManage.Instance.GetDialog(10111) });
            // At 100 intimacy, the next touch raises the level to 1 and sets intimacy back to 0,
            // whatever the gain.
            girl.intimacy = 100;
            g.Click(Touch + "1");
            Assert.Equal(1, girl.intimacyLevel);
            Assert.Equal(0, girl.intimacy);
            Assert.True(g.Shows("InteractPanel/GirlInfo/Intimacy  sprite icon_lev_1"));
            g.Click(Touch + "5");
            Assert.Equal("亲密等级不够", g.Label("TipPanel/Label"));
            // Power so far: 100, then 90 after the first touch 1, 80 after the second, unchanged
            // by the refused touch 5, and 70 after touch 3, which is allowed at level 1.
            g.Click(Touch + "3");
            Assert.Equal(70, girl.power);
            // With 5 power, below the 10 a touch costs, touch 1 is refused and power stays at 5.
            girl.power = 5;
            g.Click(Touch + "1");
            Assert.Equal("女友体力不够了", g.Label("TipPanel/Label"));
            Assert.Equal(5, girl.power);
        }
    }

    [Fact]
    public void PowerComesBackOnePerTenSecondsOrFullForAChicken()
    {
        using (Game g = Companion())
        {
            Girl girl = GirlManage.Instance.GetGirl(0);
            // At full power, confirming the add offer only gives a message.
            g.Click("InteractPanel/GirlInfo/PhyProgress/Btn_Add");
            g.Click("MsgPanel/Content/btn_Confirm");
            Assert.Equal("女友体力充沛", g.Message);
            g.Click("MsgPanel/Content/btn_Confirm");
            // Touch 1 drops power to 90 and starts the hourglass.
            g.Click(Touch + "1");
            Assert.True(g.Shows("InteractPanel/GirlInfo/PhyProgress/HourGlass"));
            // 10.5 seconds of frames bring back one point, from 90 to 91, which the bar shows as
            // 0.91.
            g.Run(10.5f);
            Assert.Equal(91, girl.power);
            Assert.True(g.Shows("InteractPanel/GirlInfo/PhyProgress  value 0.91"));
            int chickens = PlayerInfo.Chicken;
            // Paying a chicken fills power to 100 at once.
            g.Click("InteractPanel/GirlInfo/PhyProgress/Btn_Add");
            g.Click("MsgPanel/Content/btn_Confirm");
            Assert.Equal(100, girl.power);
            Assert.Equal(chickens - 1, PlayerInfo.Chicken);
            // Once power is full, eleven more seconds pass and the hourglass is hidden.
            g.Run(11);
            Assert.False(g.Shows("InteractPanel/GirlInfo/PhyProgress/HourGlass"));
            // At 50 power with no chickens left, the add offer ends in a message instead.
            girl.power = 50;
            while (PlayerInfo.Chicken > 0)
                PlayerInfo.ChickenSub();
            g.Click("InteractPanel/GirlInfo/PhyProgress/Btn_Add");
            g.Click("MsgPanel/Content/btn_Confirm");
            Assert.Equal("你没有多余的鸡腿了", g.Message);
        }
    }

    [Fact]
    public void TheSecretOpensFromLevelTwoAndThePictureFromFullProgress()
    {
        using (Game g = Companion())
        {
            // At intimacy level 0 the secret button gives a requirement message; at level 2, set
            // directly, it opens and shows dialog 101.
            g.Click("InteractPanel/GirlInfo/Btn_Secret");
            Assert.Equal("需要：亲密度达到【亲密】", g.Message);
            g.Click("MsgPanel/Content/btn_Confirm");
            GirlManage.Instance.GetGirl(0).intimacyLevel = 2;
            g.Click("InteractPanel/GirlInfo/Btn_Secret");
            Assert.True(g.Shows("InteractPanel/GirlInfo/Btn_Secret/Label  \"" + GirlManage.Instance.GetDialog(101) + "\""));
            // The picture needs story 1's complete at 100, set directly here, and then shows
            // CG_01.
            g.Click("InteractPanel/GirlInfo/Btn_SecretPhoto");
            Assert.Equal("需要：剧情完成100%", g.Message);
            g.Click("MsgPanel/Content/btn_Confirm");
            PlotManage.GetStory(1).complete = 100;
            g.Click("InteractPanel/GirlInfo/Btn_SecretPhoto");
            Assert.True(g.Shows("InteractPanel/Des/CG  texture CG_01"));
        }
    }

    [Fact]
    public void BackHomeSavesTheGirlsAndTheNextLoginBringsThemBack()
    {
        using (Game g = Companion())
        {
            // Touch 2 costs 10 power, which leaves the 90 checked after the restart.
            g.Click(Touch + "2");
            int intimacy = GirlManage.Instance.GetGirl(0).intimacy;
            // Idle waits for the net box to hide, so any request sent on the way home is done
            // before the restart.
            g.Click("InteractPanel/Btn_Back");
            g.Idle();
            Assert.True(g.Shows("HomePanel/Home/Des/Info/Btn_Enter"));
            // Restart quits and builds a new game on the same save folder and server with the
            // static state reset, so the values checked come back through the login.
            using (Game again = g.Restart())
            {
                again.Login();
                Assert.Equal(intimacy, GirlManage.Instance.GetGirl(0).intimacy);
                Assert.Equal(90, GirlManage.Instance.GetGirl(0).power);
            }
        }
    }
}
