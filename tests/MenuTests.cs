/*
 * Tests small menu and economy scripts: the main menu's back key and scene load, the bar girl's
 * bounty payout, the start check on her dialog, the loot economy kept in PlayerPrefs, and the
 * feedback mail link. Each test builds only the objects it needs and uses Hidden for panels that
 * should start inactive.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class MenuTests : SceneTest
{
    /// <summary>
    /// Creates an inactive object, so a test can see a panel being switched on.
    /// </summary>
    static GameObject Hidden(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    [Fact]
    public void MainMenuBackKey_ShowsAnAdAndOpensTheExitPanel_Once()
    {
        new GameObject("GameSceneManager").AddComponent<GameSceneManager>();
        var menu = new GameObject("Menu").AddComponent<MainMenuBackButton>();
        menu.ExitPanel = Hidden("ExitPanel");
        menu.LoadingPanel = Hidden("LoadingPanel");
        Host.RunFrame(Frame);
        Host.PressKey(KeyCode.Escape);
        Host.RunFrame(Frame);
        Assert.True(menu.ExitPanel.activeSelf);
        // A second Escape keeps the exit panel open and asks for no second interstitial ad.
        Host.PressKey(KeyCode.Escape);
        Host.RunFrame(Frame);
        Assert.True(menu.ExitPanel.activeSelf);
        Assert.Single(ConsoliAds.Instance.asked, "ShowInterstitial");

        // Loading shows the loading panel and makes safeHouse the active scene.
        menu.LoadGameScene();
        Assert.True(menu.LoadingPanel.activeSelf);
        Assert.Equal("safeHouse", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void BarGirl_PaysTheBountysLoot_OrOpensTheNoMissionDialog()
    {
        var economy = new GameObject("Economy").AddComponent<economyManager>();
        var girl = new GameObject("BarGirl").AddComponent<barGirl>();
        girl.emi = economy;
        girl.stationText = Hidden("StationText");
        girl.noMissionDLG = Hidden("NoMission");
        girl.lootCollected = Hidden("LootCollected");
        // Loot is indexed by the saved bounty. Bounty 2 pays 800, which added to the 1000 the
        // economy seeds gives the 1800 checked below. Bounty 0, or no bounty key at all, opens the
        // no-mission dialog instead.
        girl.missionLoot = new[] { 0, 500, 800 };
        var player = new GameObject("Player") { tag = "Player" }.AddComponent<CapsuleCollider>();
        Host.RunFrame(Frame);
        // Holds Action down for one frame, then delivers a trigger stay from the player.
        void Action()
        {
            CrossPlatformInputManager.SetButtonDown("Action");
            Host.RunFrame(Frame);
            girl.SendMessage("OnTriggerStay", player);
        }

        girl.OnTriggerEnter(player);
        Assert.True(girl.stationText.activeSelf);
        Action();
        Assert.True(girl.noMissionDLG.activeSelf);
        girl.noMissionDLG.SetActive(false);
        PlayerPrefs.SetInt("bounty", 0);
        Action();
        Assert.True(girl.noMissionDLG.activeSelf);

        PlayerPrefs.SetInt("bounty", 2);
        Action();
        Assert.Equal(1800, economy.getLoot());
        // Paying out resets the bounty to 0 and shows the loot-collected panel.
        Assert.Equal(0, PlayerPrefs.GetInt("bounty"));
        Assert.True(girl.lootCollected.activeSelf);

        girl.SendMessage("OnTriggerExit", player);
        Assert.False(girl.stationText.activeSelf);
    }

    [Fact]
    public void BarGirlDialog_HidesAtStart_WhenThereIsNoBounty()
    {
        var without = new GameObject("Dialog").AddComponent<barGirlDLG>();
        Host.RunFrame(Frame);
        Assert.False(without.gameObject.activeSelf);

        PlayerPrefs.SetInt("bounty", 1);
        var with = new GameObject("Dialog").AddComponent<barGirlDLG>();
        Host.RunFrame(Frame);
        Assert.True(with.gameObject.activeSelf);
    }

    [Fact]
    public void Economy_SeedsOnTheFirstRun_SavesEachChange_AndNeverGoesBelowZero()
    {
        var economy = new GameObject("Economy").AddComponent<economyManager>();
        economy.lootText = new GameObject("LootText").AddComponent<Text>();
        // On a first run the first frame seeds the saved loot with 1000 and shows it in the text.
        Host.RunFrame(Frame);
        Assert.Equal(1000, PlayerPrefs.GetInt("Loot"));
        Assert.Equal("1000", economy.lootText.text);

        economy.addLoot(500);
        Assert.Equal(1500, PlayerPrefs.GetInt("Loot"));
        // Subtracting 2000 from 1500 would give -500, but the saved value is 0 instead; the text
        // shows it after the next frame.
        economy.subLoot(2000);
        Assert.Equal(0, PlayerPrefs.GetInt("Loot"));
        Host.RunFrame(Frame);
        Assert.Equal("0", economy.lootText.text);
    }

    [Fact]
    public void FeedbackMail_OpensAnEscapedMailtoUrl()
    {
        // Spaces in the subject and body must come out as %20 rather than '+', and the slash and
        // line break as %2F and %0A.
        new GameObject("Mail").AddComponent<mMailMessenger>().SendEmail();
        var url = Host.openedURLs.Single();
        Assert.StartsWith("mailto:feedback@studio.example?subject=FEEDBACK%2FSUGGESTION%20-%20West%20Bounty", url);
        Assert.Contains("&body=Please%20Enter%20your%20message%20here%0A", url);
        Assert.DoesNotContain("+", url);
        Assert.DoesNotContain(" ", url);
    }
}
