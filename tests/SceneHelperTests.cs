/*
 * Tests small scene helpers one at a time. They cover a blinking image that hides itself even with
 * time stopped, event lists raised on enable, after a delay and on disable, a cover collider
 * restored only while its cover stands, a character reset on enable, and delayed level-start
 * calls.
 */
using CoverShooter;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneHelperTests : SceneTest
{
    [Fact]
    public void Blinker_BlinksItsImage_AndHidesAfterItsDurationInRealTime()
    {
        var go = new GameObject("Blink");
        var image = go.AddComponent<Image>();
        go.AddComponent<blinker>();
        // The image is off after four frames and back on two frames later.
        Host.RunFrames(4, Frame);
        Assert.False(image.enabled);
        Host.RunFrames(2, Frame);
        Assert.True(image.enabled);

        // With time scale 0 the object still hides, somewhere between 12 and 15 further frames, so
        // its lifetime is counted in unscaled time.
        Time.timeScale = 0;
        Host.RunFrames(12, Frame);
        Assert.True(go.activeSelf);
        Host.RunFrames(3, Frame);
        Assert.False(go.activeSelf);
    }

    [Fact]
    public void ChainEN_RaisesItsEnableEvents_TheDelayedOnesOnce_AndItsDisableEvents()
    {
        var go = new GameObject("Chain");
        go.SetActive(false);
        var chain = go.AddComponent<chainEN>();
        chain.delay = 0.5f;
        int enabled = 0, delayed = 0, disabled = 0;
        chain.onEnableEvents.AddListener(() => enabled++);
        chain.delayedEnableEvents.AddListener(() => delayed++);
        chain.onDisableEvents.AddListener(() => disabled++);
        go.SetActive(true);
        Assert.Equal(1, enabled);
        // The delayed events fire once, between 0.4 and 0.9 s after enabling; the enable and
        // disable events fire at once.
        Run(0.4f);
        Assert.Equal(0, delayed);
        Run(0.5f);
        Assert.Equal(1, delayed);
        go.SetActive(false);
        Assert.Equal(1, disabled);
    }

    static colis Cover()
    {
        var go = new GameObject("Cover");
        go.AddComponent<BoxCollider>();
        go.AddComponent<DistructableCover>();
        return go.AddComponent<colis>();
    }

    [Fact]
    public void Colis_TurnsTheCoverColliderBackOn3sLater_OnlyIfTheCoverStands()
    {
        var standing = Cover();
        var destroyed = Cover();
        Host.RunFrame(Frame);
        // ReEnable turns the collider off and back on about 3 s later. The cover whose Health is
        // set to 0 in the meantime stays off.
        standing.ReEnable();
        destroyed.ReEnable();
        destroyed.GetComponent<DistructableCover>().Health = 0;
        Run(2.9f);
        Assert.False(standing.GetComponent<BoxCollider>().enabled);
        Run(0.2f);
        Assert.True(standing.GetComponent<BoxCollider>().enabled);
        Assert.False(destroyed.GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void Enabler_SwitchesToTheFirstCharacter_AndRefillsHealth_OnEachEnable()
    {
        var switcher = new GameObject("Switcher").AddComponent<CharachterSwithcer>();
        switcher.characters = new[] { new GameObject("Character0"), new GameObject("Character1") };
        switcher.characters[0].SetActive(false);
        var health = new GameObject("Hero").AddComponent<CharacterHealth>();
        var go = new GameObject("Enabler");
        go.SetActive(false);
        var e = go.AddComponent<enabler>();
        e.mang = switcher.gameObject;
        e.players = new[] { health };
        health.Health = 10;
        // Enabling activates character 0, deactivates character 1 and refills each listed health
        // to 100; the refill repeats on every enable.
        go.SetActive(true);
        Assert.True(switcher.characters[0].activeSelf);
        Assert.False(switcher.characters[1].activeSelf);
        Assert.Equal(100, health.Health);

        health.Health = 20;
        go.SetActive(false);
        go.SetActive(true);
        Assert.Equal(100, health.Health);
    }

    [Fact]
    public void LevelStartCalls_AreRaisedOnce_AfterTheDelay_OnEachEnable()
    {
        var calls = new GameObject("LevelStart").AddComponent<lvlstartcalls>();
        int raised = 0;
        calls.calls.AddListener(() => raised++);
        // No call in the first three frames, one after a further second, and one more after each
        // re-enable.
        Host.RunFrames(3, Frame);
        Assert.Equal(0, raised);
        Run(1);
        Assert.Equal(1, raised);

        calls.gameObject.SetActive(false);
        calls.gameObject.SetActive(true);
        Run(1);
        Assert.Equal(2, raised);
    }
}
