/*
 * Drives a mission by hand, stepping frames through Host at 30 per second. Shots, hits, kills and
 * headshots are fed straight into the counters that the score screen reads, then the level is
 * completed and the score results are printed.
 */
using System;
using System.Linq;
using DRAVOLIN.Managers;
using HeistGame;
using UnityEngine;
using UnityEngine.SceneManagement;

// The start: builds the second mission's scene and runs its frames, as the engine would,
// playing the mission through to its score screen.
const float frame = 1 / 30f;
GameConstants.LEVELNO = 1;
SceneManager.LoadScene("gameplay");
var scene = new MissionScene();
// This first frame runs the behaviours' Start methods before the objective is set.
Host.RunFrame(frame);
scene.manager.SetObjectiveString("Crack the vault, take the cash and get out.");
Console.WriteLine("Objective: " + scene.manager.ObjectiveText.text);
Console.WriteLine("Dialog: " + scene.DialogUp() + ", time scale " + Time.timeScale);

scene.manager.StartGame();
// This is 95 seconds of frames. At 3 shots and 2 hits a second, that is 285 fired and 190 hit,
// about 66.7 percent by CalculateEfficieny. Seconds 0, 15 and so on up to 90 add 7 kills and 7
// headshots.
for (int second = 0; second < 95; second++)
{
    Host.RunFrames(30, frame);
    scene.bullets.shotsFired += 3;
    scene.bullets.shotsHit += 2;
    if (second % 15 == 0)
    {
        scene.objectives.killed();
        mManagers.mHeadshotManager.headCount++;
    }
}
Console.WriteLine("Kills: " + scene.objectives._totalKills + ", headshots: " + mManagers.mHeadshotManager.headCount);

scene.manager.LevelCompleted();
Host.RunFrames(150, frame);
var fields = scene.objectives.levelCompleteFields;
Console.WriteLine("Dialog: " + scene.manager.LevelCompleteDLG.name + (scene.manager.LevelCompleteDLG.activeSelf ? " up" : " not up") + ", then " + scene.DialogUp());
Console.WriteLine("Time " + fields.timeMissionCount.text + ", efficiency " + fields.EfficienyScore.text + ", kills " + fields.killCount.text + ", headshots " + fields.headshotMissionCount.text);
Console.WriteLine("Stars: " + scene.stars.Count(s => s.activeSelf) + " of 3");
Console.WriteLine("Cash: " + PlayerStatsManager.instance.playerStats.offShoreAccount);
Console.WriteLine("Saved level: " + PlayerPrefs.GetInt(GameConstants.LevelNoPref));
