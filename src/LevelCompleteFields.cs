/*
 * Groups the score screen's labels and tick objects. LevelFailFields adds no fields, so complete
 * and fail screens are wired alike.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The score screen's fields that InGameObjectiveManager fills.</summary>
[Serializable]
public class LevelCompleteFields
{
    public Text headshotMissionCount;
    public Text timeMissionCount;
    public Text inGameTimerUI;
    public Text EfficienyScore;
    public Text killCount;
    public GameObject obj2Tick;
    public GameObject obj3Tick;
}

[Serializable]
public class LevelFailFields : LevelCompleteFields
{
}
