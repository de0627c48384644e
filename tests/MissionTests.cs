/*
 * Tests the mission manager through each of its states: the objective screen with time frozen,
 * play, death with a one-time revive offer, the fail and complete dialogs, pause, leaving to other
 * scenes, the rate prompt and screen fades. Tests build a scene with MissionScene or Playing and
 * advance time with Host.RunFrame or Run. The 2.1 s waits outlast the delay before the revive and
 * complete panels appear. Besides the panels shown, tests check the time scale, audio mute, saved
 * progress, player stats, analytics events and the ad requests made on each path.
 */
using System.Linq;
using CoverShooter;
using DRAVOLIN.Managers;
using GameAnalyticsSDK;
using HeistGame;
using mManagers;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MissionTests : SceneTest
{
    [Fact]
    public void Start_ShowsTheObjectiveWithTimeFrozen_StartGameRunsTheMission()
    {
        // Before StartGame the objective dialog is up, time is frozen at scale 0, the controls are
        // hidden and a Start Level1 event is logged.
        var gm = new MissionScene().manager;
        Host.RunFrame(Frame);
        Assert.True(gm.ObjectiveDLG.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.False(gm.PlayerControls.activeSelf);
        Assert.Contains("Start Level1", GameAnalytics.events);
        gm.SetObjectiveString("Crack the vault");
        Assert.Equal("Crack the vault", gm.ObjectiveText.text);

        gm.StartGame();
        Assert.False(gm.ObjectiveDLG.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.True(gm.PlayerControls.activeSelf);
        Assert.True(gm.MiniMap.activeSelf);
    }

    [Fact]
    public void Objective_TypesACharacterEveryTwoFrames_WithTheDemoKey()
    {
        // With the demo key set, the objective text is typed out: one frame after
        // SetObjectiveString only G shows, and after another the whole word.
        PlayerPrefs.SetInt(GameConstants.DemoPref, 1);
        var gm = new MissionScene().manager;
        Host.RunFrame(Frame);
        gm.SetObjectiveString("Go");
        Host.RunFrame(Frame);
        Assert.Equal("G", gm.ObjectiveText.text);
        Host.RunFrame(Frame);
        Assert.Equal("Go", gm.ObjectiveText.text);
    }

    [Fact]
    public void Start_WithoutAnObjectiveDialog_StartsAtOnce()
    {
        var gm = new MissionScene().manager;
        // With no objective dialog there is nothing to wait on, so the first frame already starts
        // the game.
        gm.ObjectiveDLG = null;
        Host.RunFrame(Frame);
        Assert.True(GameConstants.isGameStarted);
        Assert.True(gm.PlayerControls.activeSelf);
    }

    [Fact]
    public void Death_OffersTheReviveOnce_RefusingItShowsTheFailDialog()
    {
        var scene = Playing();
        var gm = scene.manager;
        // The first death opens the revive panel, not the fail dialog, and freezes time.
        gm.LevelFailReciever((int)FailReason.Spotted);
        gm.LevelFailed();
        Run(2.1f);
        Assert.True(gm.RevivePanel.activeSelf);
        Assert.False(gm.LevelFailDLG.activeSelf);
        Assert.Equal(0, Time.timeScale);

        // Refusing the revive shows the fail dialog. The music source is muted while the button
        // click source stays audible, the kill count reads 0, both ad kinds are requested and one
        // heist fail is counted.
        gm.DontRevive();
        Host.RunFrame(Frame);
        Assert.True(gm.LevelFailDLG.activeSelf);
        Assert.False(gm.RevivePanel.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.True(gm.GetComponent<AudioSource>().mute);
        Assert.False(gm.ButtonClickAudioSource.mute);
        Assert.Equal("0", scene.objectives.levelFailFields.killCount.text);
        Assert.Contains("ShowBanner", ConsoliAds.Instance.asked);
        Assert.Contains("ShowInterstitial", ConsoliAds.Instance.asked);
        Assert.Contains("Fail Level1", GameAnalytics.events);
        Assert.Equal(1, PlayerStatsManager.instance.playerStats.heistFails);

        // A second death after refusing counts no further fail.
        gm.LevelFailed();
        Run(2.1f);
        Assert.Equal(1, PlayerStatsManager.instance.playerStats.heistFails);
    }

    [Fact]
    public void Failing_WithAdsRemoved_ShowsNoAds()
    {
        // With RemoveAds at 1, the fail path requests neither a banner nor an interstitial.
        PlayerPrefs.SetInt("RemoveAds", 1);
        var gm = Playing().manager;
        gm.LevelFailed();
        Run(2.1f);
        gm.DontRevive();
        Host.RunFrame(Frame);
        Assert.True(gm.LevelFailDLG.activeSelf);
        Assert.DoesNotContain("ShowInterstitial", ConsoliAds.Instance.asked);
        Assert.DoesNotContain("ShowBanner", ConsoliAds.Instance.asked);
    }

    [Fact]
    public void RewardedVideo_RevivesThePlayer_ASecondDeathFails()
    {
        var scene = Playing();
        var gm = scene.manager;
        int revives = 0;
        gm.onRevive.AddListener(() => revives++);
        var health = scene.player.GetComponent<CharacterHealth>();
        var motor = scene.player.GetComponent<CharacterMotor>();
        // Health 0 and a dead motor stand for a real death. The rewarded video restores 100
        // health, marks the motor alive, hides the panel, resumes time and raises onRevive once.
        health.Health = 0;
        motor.IsAlive = false;
        gm.LevelFailed();
        Run(2.1f);

        gm.ShowRewaredVideo();
        Assert.Equal(100, health.Health);
        Assert.True(motor.IsAlive);
        Assert.False(gm.RevivePanel.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, revives);

        // The revive is offered only once: a second death goes straight to the fail dialog.
        gm.LevelFailed();
        Run(2.1f);
        Assert.False(gm.RevivePanel.activeSelf);
        Assert.True(gm.LevelFailDLG.activeSelf);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void RevivedPlayer_CanStillCompleteTheMission(bool fromTheFailDialog)
    {
        var gm = Playing().manager;
        gm.LevelFailed();
        Run(2.1f);
        // Covers reviving from the revive panel and reviving from the fail dialog after first
        // refusing.
        if (fromTheFailDialog)
            gm.DontRevive();
        Host.RunFrame(Frame);
        gm.ShowRewaredVideo();
        gm.LevelCompleted();
        Run(2.1f);
        Assert.True(gm.LevelCompleteDLG.activeSelf);
    }

    [Fact]
    public void Completing_SavesProgress_ThenShowsTheScoreAndTheRatePrompt()
    {
        GameConstants.LEVELNO = 3;
        PlayerPrefs.SetInt(GameConstants.LevelNoPref, 3);
        var scene = Playing();
        var gm = scene.manager;
        // Completion runs once, and the second call changes nothing. The saved level goes from 3
        // to 4, one heist complete is counted and analytics records Complete Level4.
        gm.LevelCompleted();
        gm.LevelCompleted();
        Assert.Equal(4, PlayerPrefs.GetInt(GameConstants.LevelNoPref));
        Assert.Equal(1, PlayerStatsManager.instance.playerStats.heistCompletes);
        Assert.Equal(1050, EXPManager.instance.XP);
        Assert.Contains("Complete Level4", GameAnalytics.events);

        // After 2.1 s the complete dialog shows with the music muted. The rate prompt waits
        // another 2.1 s, by which point levelCount is saved and an interstitial has been
        // requested.
        Run(2.1f);
        Assert.True(gm.LevelCompleteDLG.activeSelf);
        Assert.True(gm.GetComponent<AudioSource>().mute);
        Assert.Equal("0", scene.objectives.levelCompleteFields.killCount.text);
        Assert.False(gm.RateUSDLG.activeSelf);
        Run(2.1f);
        Assert.True(gm.RateUSDLG.activeSelf);
        Assert.True(PlayerPrefs.HasKey("levelCount"));
        Assert.Contains("ShowInterstitial", ConsoliAds.Instance.asked);
    }

    /// <summary>
    /// Playing level 1 with level 3 unlocked keeps the saved 3. With no saved level, finishing
    /// level 1 saves 2.
    /// </summary>
    [Theory]
    [InlineData(1, 3, 3)]
    [InlineData(1, null, 2)]
    public void SavedLevel_AdvancesOnlyWhenTheUnlockedLevelIsPlayed(int levelNo, int? saved, int expected)
    {
        GameConstants.LEVELNO = levelNo;
        if (saved.HasValue) PlayerPrefs.SetInt(GameConstants.LevelNoPref, saved.Value);
        Playing().manager.LevelCompleted();
        Assert.Equal(expected, PlayerPrefs.GetInt(GameConstants.LevelNoPref));
    }

    [Fact]
    public void LastMission_SwapsNextForHome_AndSavesNoFurtherLevel()
    {
        // At the last mission there is no next level: Next is swapped for Home, finalCompleted
        // records MAX_MISSIONS, and the saved level stays at MAX_MISSIONS.
        GameConstants.LEVELNO = GameConstants.MAX_MISSIONS;
        PlayerPrefs.SetInt(GameConstants.LevelNoPref, GameConstants.MAX_MISSIONS);
        var gm = Playing().manager;
        gm.LevelCompleted();
        Assert.False(gm.NextButton.activeSelf);
        Assert.True(gm.HomeButton.activeSelf);
        Assert.Equal(GameConstants.MAX_MISSIONS, PlayerPrefs.GetInt("finalCompleted"));
        Assert.Equal(GameConstants.MAX_MISSIONS, PlayerPrefs.GetInt(GameConstants.LevelNoPref));
    }

    [Fact]
    public void BackKey_Pauses_ResumeRestores()
    {
        var gm = Playing().manager;
        // Escape during play shows the pause dialog, freezes time and mutes the music. Resume
        // undoes all three, restarts the music and brings back the controls and the minimap.
        Host.PressKey(KeyCode.Escape);
        Host.RunFrame(Frame);
        Assert.True(gm.PauseDLG.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.True(gm.GetComponent<AudioSource>().mute);

        gm.Resume();
        Assert.False(gm.PauseDLG.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.False(gm.GetComponent<AudioSource>().mute);
        Assert.True(gm.GetComponent<AudioSource>().isPlaying);
        Assert.True(gm.PlayerControls.activeSelf);
        Assert.True(gm.MiniMap.activeSelf);
    }

    [Fact]
    public void BackKey_DoesNotPause_BeforeTheStartOrAfterTheEnd()
    {
        var gm = new MissionScene().manager;
        Host.RunFrame(Frame);
        // Escape is ignored on the objective screen, and again after completion.
        Host.PressKey(KeyCode.Escape);
        Host.RunFrame(Frame);
        Assert.False(gm.PauseDLG.activeSelf);

        gm.StartGame();
        gm.LevelCompleted();
        Host.PressKey(KeyCode.Escape);
        Host.RunFrame(Frame);
        Assert.False(gm.PauseDLG.activeSelf);
    }

    [Fact]
    public void Leaving_LoadsTheNextScene_AndZeroesHeadshots()
    {
        // Makes gameplay the active scene, so Restart can be seen reloading it.
        SceneManager.LoadScene("gameplay");
        var gm = Playing().manager;
        mHeadshotManager.headCount = 3;
        gm.Restart();
        Assert.Equal(0, mHeadshotManager.headCount);
        Assert.True(gm.Loading.activeSelf);
        Assert.Equal("gameplay", SceneManager.GetActiveScene().name);
        Assert.Contains("ShowInterstitial", ConsoliAds.Instance.asked);

        // Home loads MainMenu and counts one heist attempt.
        gm.Home();
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal(1, PlayerStatsManager.instance.playerStats.heistAttempts);

        GameConstants.LEVELNO = GameConstants.MAX_MISSIONS - 1;
        mHeadshotManager.headCount = 3;
        // Next from one below the last mission reaches MAX_MISSIONS, and the second call goes no
        // further.
        gm.Next();
        gm.Next();
        Assert.Equal(GameConstants.MAX_MISSIONS, GameConstants.LEVELNO);
        Assert.Equal(0, mHeadshotManager.headCount);
        Assert.Equal("gameplay", SceneManager.GetActiveScene().name);

        gm.continueToGame();
        Assert.Equal("openWorld", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Leaving_AfterTheEnd_ShowsNoInterstitialAndCountsNoAttempt()
    {
        var gm = Playing().manager;
        gm.LevelCompleted();
        // Clearing the recorded requests leaves only those made by Restart and Home after
        // completion.
        ConsoliAds.Instance.asked.Clear();
        gm.Restart();
        gm.Home();
        Assert.DoesNotContain("ShowInterstitial", ConsoliAds.Instance.asked);
        Assert.Equal(0, PlayerStatsManager.instance.playerStats.heistAttempts);
    }

    [Fact]
    public void RateUs_OpensTheStore_AndThePromptNeverShowsAgain()
    {
        var gm = Playing().manager;
        // rateUsCo shows the prompt and RateUsLater only hides it. RateUs opens the store page and
        // saves rateus as -1, after which neither rateUsCo nor a later completion shows the prompt
        // again.
        gm.rateUsCo();
        Assert.True(gm.RateUSDLG.activeSelf);
        gm.RateUsLater();
        Assert.False(gm.RateUSDLG.activeSelf);

        gm.rateUsCo();
        gm.RateUs();
        Assert.False(gm.RateUSDLG.activeSelf);
        Assert.Contains("details?id=", Host.openedURLs.Single());
        Assert.Equal(-1, PlayerPrefs.GetInt("rateus"));
        gm.rateUsCo();
        gm.LevelCompleted();
        // 4.5 s covers both 2.1 s delays, so the prompt would have appeared by now if it still
        // could.
        Run(4.5f);
        Assert.True(gm.LevelCompleteDLG.activeSelf);
        Assert.False(gm.RateUSDLG.activeSelf);
    }

    [Fact]
    public void CompleteFlag_StoresTheBountyAndProgress()
    {
        Playing().manager.completeFlag(3);
        Assert.Equal(3, PlayerPrefs.GetInt("bounty"));
        Assert.Equal(3, PlayerPrefs.GetInt("progress"));
    }

    [Fact]
    public void Fade_InRaisesAlpha_OutAndAutoLowerItAndHideThePanel()
    {
        var gm = Playing().manager;
        var panel = gm.FadePanel;
        // With 0.5 passed, alpha is between 0.4 and 0.6 after 0.5 s and reaches at least 1 by 1.1
        // s; the panel stays shown.
        gm.Fade(0.5f, FadeType.In);
        Run(0.5f);
        Assert.InRange(panel.color.a, 0.4f, 0.6f);
        Run(0.6f);
        Assert.True(panel.color.a >= 1);
        Assert.True(panel.gameObject.activeSelf);

        // A fade out keeps the panel up at 0.5 s and hides it by 0.7 s. The default type shows the
        // panel at once and has hidden it 0.7 s later.
        gm.Fade(0.5f, FadeType.Out);
        Run(0.5f);
        Assert.True(panel.gameObject.activeSelf);
        Run(0.2f);
        Assert.False(panel.gameObject.activeSelf);

        gm.Fade(0.5f);
        Assert.True(panel.gameObject.activeSelf);
        Run(0.7f);
        Assert.False(panel.gameObject.activeSelf);
    }
}
