/*
 * Checks how PlayerInfo.Init refills a saved four chickens by the time spent away.
 */
using System;
using UnityEngine;
using Xunit;

public class BuildTests
{
    [Theory]
    [InlineData(2, 6)]
    [InlineData(30, 7)]
    public void PlayerInfoInitRefillsAChickenAMinuteAwayUpToSeven(int minutesAway, int chickens)
    {
        using (new Game())
        {
            PlayerPrefs.SetInt("Chicken", 4);
            // Half a minute more keeps clear of a minute boundary: 2.5 minutes gives 4+2=6, and
            // 30.5 gives 4+30, held at 7.
            PlayerPrefs.SetString("LeaveTime", DateTime.Now.AddMinutes(-minutesAway - 0.5).ToString("yyyy-MM-dd HH:mm:ss"));
            PlayerInfo.Init();
            Assert.Equal(chickens, PlayerInfo.Chicken);
        }
    }
}
