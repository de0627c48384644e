using UnityEngine;
using HeistGame;
using mManagers;
using GameAnalyticsSDK;
using UnityEngine.UI;
using DRAVOLIN.Managers;

public class InGameObjectiveManager : MonoBehaviour {
	public Text otherObjectives;
	public int _totalKills;
	public int[] levelBasedKills; 

	public LevelCompleteFields levelCompleteFields;
	public LevelFailFields levelFailFields;

	public Text Obj1;
	public Text Obj2;
	public Text Obj3;

	private int starsEarned;

	void Start()
	{
		_totalKills = 0;
	}

	void updateObjectives()
	{
	}

	public void SetOtherObjective(string txt)
	{
		// Concatenating with string.Empty turns a null argument into an empty string instead of
		// assigning null.
		otherObjectives.text = string.Empty + txt;
	}

	public void killed()
	{
		_totalKills ++;
	}

	public void LevelCompletedUpdateScore() {

		if (PlayerStatsManager.instance != null)
		{
			// Cash reward, e.g. 3 headshots and 10 kills add 3*520 + 10*200 = 3560.
			PlayerStatsManager.instance.playerStats.offShoreAccount += 520*mManagers.mHeadshotManager.headCount;
			PlayerStatsManager.instance.playerStats.offShoreAccount += 200*_totalKills;

			// The amount reported is the whole balance after the reward, not the reward itself.
			GameAnalytics.NewResourceEvent( GAResourceFlowType.Source, "OffShoreAccount", PlayerStatsManager.instance.playerStats.offShoreAccount,  "Cash", "1");
		}

		levelCompleteFields.headshotMissionCount.text = mManagers.mHeadshotManager.headCount.ToString();

		levelCompleteFields.timeMissionCount.text = levelCompleteFields.inGameTimerUI.text;
		levelCompleteFields.EfficienyScore.text = Mathf.RoundToInt(mBulletEfficiency.instance.CalculateEfficieny()).ToString() + "%";
		levelCompleteFields.killCount.text = _totalKills.ToString();

		// Completing the level gives one star; each met objective below adds one, for at most
		// three per call.
		starsEarned++;

		// LEVELNO is zero based, so case 1 is the first level. Levels past 6 match no case and
		// earn only the completion star.
		switch (GameConstants.LEVELNO + 1)
		{

		case 1://levelNo is ZERO BASED: this is the new structure of the levels
			if (mManagers.mHeadshotManager.headCount >= 4)
			{
				levelCompleteFields.obj3Tick.SetActive(true);
				starsEarned++;
			}

			if (TimerCounter.instance.getTotalTime() <= 120f)
			{
				levelCompleteFields.obj2Tick.SetActive(true);
				starsEarned++;
			}

			break;

		case 2://levelNo is ZERO BASED: this is the new structure of the levels
			if (mManagers.mHeadshotManager.headCount >= 5)
			{
				levelCompleteFields.obj3Tick.SetActive(true);
				starsEarned++;
			}

			if (TimerCounter.instance.getTotalTime() <= 120f)
			{
				levelCompleteFields.obj2Tick.SetActive(true);
				starsEarned++;
			}


			break;

		case 3://levelNo is ZERO BASED: this is the new structure of the levels
			if (mManagers.mHeadshotManager.headCount >= 7)
			{
				levelCompleteFields.obj3Tick.SetActive(true);
				starsEarned++;
			}

			if (TimerCounter.instance.getTotalTime() <= 120f)
			{
				levelCompleteFields.obj2Tick.SetActive(true);
				starsEarned++;
			}


			break;

		case 4://levelNo is ZERO BASED: this is the new structure of the levels
			if (mManagers.mHeadshotManager.headCount >= 8)
			{
				levelCompleteFields.obj3Tick.SetActive(true);
				starsEarned++;
			}

			if (TimerCounter.instance.getTotalTime() <= 180f)
			{
				levelCompleteFields.obj2Tick.SetActive(true);
				starsEarned++;
			}

			break;

		case 5://levelNo is ZERO BASED: this is the new structure of the levels
			if (mManagers.mHeadshotManager.headCount >= 5)
			{
				levelCompleteFields.obj3Tick.SetActive(true);
				starsEarned++;
			}

			if (TimerCounter.instance.getTotalTime() <= 120f)
			{
				levelCompleteFields.obj2Tick.SetActive(true);
				starsEarned++;
			}

			break;

		case 6://levelNo is ZERO BASED: this is the new structure of the levels
			if (mManagers.mHeadshotManager.headCount >= 5)
			{
				levelCompleteFields.obj3Tick.SetActive(true);
				starsEarned++;
			}

			if (TimerCounter.instance.getTotalTime() <= 120f)
			{
				levelCompleteFields.obj2Tick.SetActive(true);
				starsEarned++;
			}

			break;
		}


		// Only a higher star count is stored and saved, so a weaker replay never lowers a level's
		// record.
		if (PlayerStatsManager.instance != null && PlayerStatsManager.instance.playerStats.starEarnedPerLevel[GameConstants.LEVELNO] < starsEarned)
		{
			PlayerStatsManager.instance.playerStats.starEarnedPerLevel[GameConstants.LEVELNO] = starsEarned;
			PlayerStatsManager.instance.SaveDBData();
		}

		starFxController.myStarFxController.ShowStars(starsEarned);

	}

	public void LevelFailedUpdateScore() {
		
		levelFailFields.headshotMissionCount.text = mManagers.mHeadshotManager.headCount.ToString();
		
		levelFailFields.timeMissionCount.text = levelFailFields.inGameTimerUI.text;
		levelFailFields.EfficienyScore.text = Mathf.RoundToInt(mBulletEfficiency.instance.CalculateEfficieny()).ToString() + "%";
		levelFailFields.killCount.text = _totalKills.ToString();
		// On failure the time objective is never ticked; only the headshot tick can show, using
		// the same thresholds as on completion.
		levelFailFields.obj2Tick.SetActive(false);

		switch (GameConstants.LEVELNO + 1)
		{
		case 1://levelNo is ZERO BASED: this is the new structure of the levels
			if (mManagers.mHeadshotManager.headCount >= 4)
			{
				levelFailFields.obj3Tick.SetActive(true);
			}

			break;
		case 2://levelNo is ZERO BASED: this is the new structure of the levels
			if (mManagers.mHeadshotManager.headCount >= 5)
			{
				levelFailFields.obj3Tick.SetActive(true);
			}
			break;
		case 3://levelNo is ZERO BASED: this is the new structure of the levels
			if (mManagers.mHeadshotManager.headCount >= 7)
			{
				levelFailFields.obj3Tick.SetActive(true);
			}
			break;
		case 4://levelNo is ZERO BASED: this is the new structure of the levels
			if (mManagers.mHeadshotManager.headCount >= 8)
			{
				levelFailFields.obj3Tick.SetActive(true);
			}
			break;
		case 5://levelNo is ZERO BASED: this is the new structure of the levels
			if (mManagers.mHeadshotManager.headCount >= 5)
			{
				levelFailFields.obj3Tick.SetActive(true);
			}
			break;
		case 6://levelNo is ZERO BASED: this is the new structure of the levels
			if (mManagers.mHeadshotManager.headCount >= 5)
			{
				levelFailFields.obj3Tick.SetActive(true);
			}
			break;

		}

	}
}
