using DRAVOLIN.Managers;
using GameAnalyticsSDK;
using LHToolkit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty scene, empty PlayerPrefs and fresh statics.</summary>
public abstract class SceneTest
{
    protected const float Frame = 0.05f;

    protected SceneTest()
    {
        Host.Reset();
        PlayerPrefs.DeleteAll();
        GameConstants.LEVELNO = 0;
        GameConstants.isGameOver = false;
        GameConstants.isGameStarted = false;
        mManagers.mHeadshotManager.headCount = 0;
        LHLock.requiredToolIndex = 0;
        LHPanelLock.requiredToolIndex = 0;
        ConsoliAds.Instance.asked.Clear();
        GameAnalytics.events.Clear();
        IAPPlugin.requests.Clear();
    }

    /// <summary>The mission scene after its first frame, with the objective closed.</summary>
    protected static MissionScene Playing()
    {
        var scene = new MissionScene();
        Host.RunFrame(Frame);
        scene.manager.StartGame();
        return scene;
    }

    /// <summary>Runs frames of Frame length for about that many seconds.</summary>
    protected static void Run(float seconds) => Host.RunFrames((int)System.Math.Ceiling(seconds / Frame), Frame);
}
