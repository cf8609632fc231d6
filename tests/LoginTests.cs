/*
 * Tests the login flow end to end, from a first login through the guide to the home screen, a
 * later login, SDK and forced IDs, a server version check, an error reply, and a retry after the
 * server could not be reached. Each test builds a Game in a using block so it is disposed when the
 * test ends. Restart returns a second Game that is used inside the first, so the assertions on ID
 * and story progress show what a first start leaves for the next one.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class LoginTests
{
    [Fact]
    public void AFirstLoginMakesAUserPlaysTheGuideAndShowsHomeWithChapterOneOpen()
    {
        using (Game g = new Game())
        {
            g.Login();
            // The null default makes the assertion fail if the first login stored no ID under
            // "ID".
            Assert.Equal("10001", PlayerPrefs.GetString("ID", null));
            Assert.True(PlotManage.InGame);
            g.Play("1");
            Assert.True(g.Shows("GamePanel/ResultPanel/Success"));
            g.Click("GamePanel/ResultPanel/Btn_Home");
            Assert.True(g.Shows("HomePanel/Home/Grid/Item_1/Icon"));
            // Only item 1 shows its icon after the guide, and each of items 2 through 12, eleven
            // in all, must show a lock.
            for (int i = 2; i <= 12; i++)
                Assert.True(g.Shows("HomePanel/Home/Grid/Item_" + i + "/Lock"));
            Assert.Equal("金牛座", g.Label("HomePanel/Home/Des/Info/Constellation"));
        }
    }

    [Fact]
    public void ALaterLoginKeepsTheIdAndWhatWasSavedAndSkipsTheGuide()
    {
        using (Game g = new Game())
        {
            // Reaching home in the first game leaves a saved user, so the restarted game's login
            // finds story 0 passed and does not enter the guide.
            g.Home();
            using (Game again = g.Restart())
            {
                again.Login();
                Assert.Equal("10001", PlayerInfo.ID);
                Assert.True(PlotManage.GetStory(0).isPass);
                Assert.False(PlotManage.InGame);
            }
        }
    }

    [Fact]
    public void SdkAndForcedLoginsLogInAsTheirIds()
    {
        // With the XIAOMI channel argument the ID is "sdk-guest" rather than a number, and the
        // later login shows that ID in a tip and keeps it.
        using (Game g = new Game("--channel", "XIAOMI"))
        {
            g.Home();
            Assert.Equal("sdk-guest", PlayerInfo.ID);
            using (Game again = g.Restart("--channel", "XIAOMI"))
            {
                again.Login();
                Assert.Equal("sdk-guest", again.Label("TipPanel/Label"));
                Assert.Equal("sdk-guest", PlayerInfo.ID);
                Assert.True(PlotManage.GetStory(0).isPass);
                Assert.False(PlotManage.InGame);
            }
        }
        // The forced login argument decides the ID, so the test expects 10002 rather than the
        // 10001 that a plain fresh start gets.
        using (Game g = new Game("--force-login", "10002"))
        {
            g.ServerData("-1");
            g.ServerData("-1");
            g.Login();
            Assert.Equal("10002", PlayerInfo.ID);
        }
    }

    [Fact]
    public void ANewerServerVersionWarnsAndItsOnlyButtonQuits()
    {
        using (Game g = new Game())
        {
            // The default server is stopped and one reporting version 2.0 is started before login,
            // so the client meets a newer server version.
            g.Server.Stop();
            g.StartServer("2.0");
            g.Login();
            Assert.Equal("当前版本过低，请更新", g.Message);
            // The warning has no close button, so confirm is the only way out, and it quits the
            // application.
            Assert.False(g.Shows("MsgPanel/Content/btn_Close"));
            g.Click("MsgPanel/Content/btn_Confirm");
            Assert.True(Application.isQuitting);
        }
    }

    [Fact]
    public void AnErrorReplyShowsItsMessageAndChangesNothing()
    {
        using (Game g = new Game())
        {
            g.Login();
            // A server that has lost its users answers the guide's save with an error.
            g.Server.Stop();
            g.StartServer();
            g.Play("1");
            Assert.Equal("用户不存在", g.Message);
            Assert.Equal("10001", PlayerInfo.ID);
            // PlotStr is still an empty JSON array, so the rejected save left no local change.
            Assert.Equal("[]", PlayerInfo.PlotStr);
        }
    }

    [Fact]
    public void ALoginThatFindsNoServerCanBeRetriedAndAnswersReachTheirOwnCallers()
    {
        using (Game g = new Game())
        {
            g.Server.Stop();
            // Waiting on a condition instead of asserting once allows for the login panel and the
            // failure message appearing only after the failed request.
            g.Until(() => g.Shows("LoginPanel/Btn_Login"));
            g.Click("LoginPanel/Btn_Login");
            g.Until(() => g.Message == "同步失败！保持网络通畅哦！");
            g.StartServer();
            // Confirming the failure message after the server is back retries the login, which
            // then reaches the guide.
            g.Click("MsgPanel/Content/btn_Confirm");
            g.Until(() => PlotManage.InGame);
            Assert.Equal("10001", PlayerInfo.ID);
            // A save and the test key's login (answered with "haha") go out at once.
            int answers = Debug.Lines.FindAll(line => line.StartsWith("respond:")).Count;
            MainControl.DataSave();
            Host.Key("C");
            // Exactly two new responses and a single "haha" line show that each reply reached the
            // request that made it, not the other one.
            g.Until(() => Debug.Lines.FindAll(line => line.StartsWith("respond:")).Count == answers + 2);
            Assert.Single(Debug.Lines.FindAll(line => line == "haha"));
        }
    }
}
