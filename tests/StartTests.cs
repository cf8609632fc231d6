/*
 * Tests start-up work: the copy of twelve story folders on a first start only, and the chicken
 * counter that refills one per minute while playing and catches up on the minutes since the last
 * quit.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartCopiesEveryStoryBeforeTheLoginScreenAndASecondStartDoesNot()
    {
        using (Game g = new Game())
        {
            g.Until(() => g.Shows("LoginPanel/Btn_Login"));
            for (int i = 1; i <= 12; i++)
            {
                // Each story logs its name followed by two spaces and OK, and must leave a
                // Progress.txt under dynamicPath.
                Assert.Contains("story_" + i + "  OK", Debug.Lines);
                Assert.True(File.Exists(DataBase.dynamicPath + "GameAsset/story_" + i + "/Progress.txt"));
            }
            // The config label keeps the last copied story's line but is hidden by the time the
            // login button shows.
            Assert.Equal("story_12  OK", g.Label("ConfigPanel/Label"));
            Assert.False(g.Shows("ConfigPanel/Label"));

            using (Game again = g.Restart())
            {
                again.Until(() => again.Shows("LoginPanel/Btn_Login"));
                // No copy line after the restart shows that the folders are copied only on the
                // first start.
                Assert.DoesNotContain("story_1  OK", Debug.Lines);
                // The Test component's fast login.
                Host.Key("C");
                again.Until(() => Debug.Lines.Contains("haha"));
            }
        }
    }

    [Fact]
    public void WhilePlayingAChickenComesEveryMinuteUpToSeven()
    {
        using (Game g = new Game())
        {
            g.Login();
            Assert.Equal(6, PlayerInfo.Chicken);
            g.Run(30);
            // After 30 seconds the time label parses as a TimeSpan of 28 to 31 seconds, which
            // leaves slack for timing.
            Assert.InRange(TimeSpan.Parse(g.Label("HomePanel/Home/Top/Time/Time")).TotalSeconds, 28, 31);
            g.Run(31);
            Assert.Equal(7, PlayerInfo.Chicken);
            // At seven the label reads Max, and the next 61 seconds add no chicken.
            Assert.Equal("Max", g.Label("HomePanel/Home/Top/Time/Time"));
            g.Run(61);
            Assert.Equal(7, PlayerInfo.Chicken);
        }
    }

    [Fact]
    public void AStartRefillsAChickenForEveryMinuteSinceTheQuit()
    {
        using (Game g = new Game())
        {
            g.Login();
            PlayerInfo.ChickenSub();
            PlayerInfo.ChickenSub();
            Application.Quit();
            DateTime left = DateTime.Parse(PlayerPrefs.GetString("LeaveTime", null));
            Assert.InRange((DateTime.Now - left).TotalMinutes, 0, 1);
            // Moving the stored leave time back two minutes makes the restart refill the two
            // chickens just taken, so 6 becomes 4 and then 6 again.
            PlayerPrefs.SetString("LeaveTime", left.AddMinutes(-2).ToString("yyyy-MM-dd HH:mm:ss"));
            using (g.Restart())
                Assert.Equal(6, PlayerInfo.Chicken);
        }
    }
}
