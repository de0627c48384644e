/*
 * Drives the mission scene through kills, headshots, shots and elapsed time, then completes or
 * fails the level and checks the panel texts, objective ticks, paid cash and saved stars. Each
 * test starts from Playing(), sets counters directly on the shared headshot manager and bullet
 * tracker, and waits 2.1 seconds after the end call so the result panel is filled before it is
 * read.
 */
using System.Linq;
using HeistGame;
using mManagers;
using UnityEngine;
using Xunit;

public class ScoreTests : SceneTest
{
    [Fact]
    public void Kills_AreCounted_AndTheOtherObjectiveIsShown()
    {
        var objectives = Playing().objectives;
        objectives.killed();
        objectives.killed();
        objectives.SetOtherObjective("Take out the guards");
        Assert.Equal(2, objectives._totalKills);
        Assert.Equal("Take out the guards", objectives.otherObjectives.text);
    }

    [Fact]
    public void Completing_PaysCash_FillsTheScore_AndAwardsTheStars()
    {
        var scene = Playing();
        // Adding the 0.05 s start frame and the 2.1 s wait after completion gives about 62.15 s,
        // which the clock below shows as 01:02.
        Host.RunFrame(60);
        mHeadshotManager.headCount = 4;
        scene.objectives.killed();
        scene.objectives.killed();
        scene.objectives.killed();
        // Five hits out of ten shots give the 50% efficiency checked below.
        scene.bullets.shotsFired = 10;
        scene.bullets.shotsHit = 5;
        scene.manager.LevelCompleted();
        Run(2.1f);

        var stats = PlayerStatsManager.instance.playerStats;
        var fields = scene.objectives.levelCompleteFields;
        // Four headshots at 520 plus three kills at 200 give 2080 + 600 = 2680, the same amount
        // logged to analytics.
        Assert.Equal(520 * 4 + 200 * 3, stats.offShoreAccount);
        Assert.Contains("Source OffShoreAccount 2680 Cash 1", GameAnalyticsSDK.GameAnalytics.events);
        Assert.Equal("4", fields.headshotMissionCount.text);
        Assert.Equal("01:02", fields.timeMissionCount.text);
        Assert.Equal("50%", fields.EfficienyScore.text);
        Assert.Equal("3", fields.killCount.text);
        Assert.True(fields.obj2Tick.activeSelf);
        Assert.True(fields.obj3Tick.activeSelf);
        Assert.Equal(3, stats.starEarnedPerLevel[0]);
        Assert.Equal(3, scene.stars.Count(s => s.activeSelf));
    }

    /// <summary>
    /// Each row gives the level, the headshot count, the seconds played before completion and the
    /// number of stars expected to show.
    /// </summary>
    [Theory]
    [InlineData(3, 8, 150, 3)]
    [InlineData(0, 4, 150, 2)]
    [InlineData(6, 20, 10, 1)]
    public void Stars_FollowTheLevelsTargets(int levelNo, int headshots, float seconds, int stars)
    {
        DRAVOLIN.Managers.GameConstants.LEVELNO = levelNo;
        var scene = Playing();
        Host.RunFrame(seconds);
        mHeadshotManager.headCount = headshots;
        scene.manager.LevelCompleted();
        Run(2.1f);
        Assert.Equal(stars, scene.stars.Count(s => s.activeSelf));
    }

    [Fact]
    public void Stars_OnlyABetterResultIsSaved()
    {
        var scene = Playing();
        // A stored three-star best for level 0 must survive this weaker run.
        PlayerStatsManager.instance.playerStats.starEarnedPerLevel[0] = 3;
        Host.RunFrame(150);
        scene.manager.LevelCompleted();
        Run(2.1f);
        Assert.Equal(1, scene.stars.Count(s => s.activeSelf));
        Assert.Equal(3, PlayerStatsManager.instance.playerStats.starEarnedPerLevel[0]);
    }

    [Fact]
    public void Failing_FillsTheScore_AndTicksTheMetHeadshotTarget()
    {
        var scene = Playing();
        mHeadshotManager.headCount = 4;
        scene.objectives.killed();
        scene.manager.LevelFailed();
        Run(2.1f);
        // The fail panel is read only after the revive is declined and one more frame has run.
        scene.manager.DontRevive();
        Host.RunFrame(Frame);

        var fields = scene.objectives.levelFailFields;
        Assert.Equal("4", fields.headshotMissionCount.text);
        Assert.Equal("00:02", fields.timeMissionCount.text);
        // No shots were fired, so efficiency reads 0%.
        Assert.Equal("0%", fields.EfficienyScore.text);
        Assert.Equal("1", fields.killCount.text);
        Assert.True(fields.obj3Tick.activeSelf);
        Assert.False(fields.obj2Tick.activeSelf);
    }
}
