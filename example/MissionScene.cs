/*
 * Builds a playable mission in code. Each support component goes on its own new GameObject, then
 * the player is made, then a GameManager whose dialog, label and sound fields get fresh objects,
 * then the objective manager. AddComponent runs Awake at once, so the support objects have set
 * their static instance fields before GameManager is added. The public fields give the caller the
 * manager, the objectives, the shot counters and the stars.
 */
using CoverShooter;
using DRAVOLIN.Managers;
using HeistGame;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: one mission scene built from the game's classes, wired as the editor's
/// scene wires them: GameManager with its dialogs and audio, the player, the stats, timer and
/// score screens, with onComplete and onFail calling the score methods.
/// </summary>
public class MissionScene
{
    public readonly GameManager manager;
    public readonly GameObject player;
    public readonly InGameObjectiveManager objectives;
    public readonly mBulletEfficiency bullets;
    /// <summary>
    /// The three stars are handed to starFxController and hidden at once, so how many are active
    /// later is whatever ShowStars last set; the caller counts them.
    /// </summary>
    public readonly GameObject[] stars = { new GameObject("Star1"), new GameObject("Star2"), new GameObject("Star3") };

    /// <summary>
    /// Each call makes a separate GameObject whose Text starts empty, so no two fields share a
    /// label unless handed the same one, as the timer text is.
    /// </summary>
    static Text Label(string name) => new GameObject(name).AddComponent<Text>();

    public MissionScene()
    {
        new GameObject("InApp").AddComponent<InAppConsoli>();
        new GameObject("PlayerStats").AddComponent<PlayerStatsManager>();
        new GameObject("EXP").AddComponent<EXPManager>();
        var timer = new GameObject("Timer").AddComponent<TimerCounter>();
        timer.timerText = Label("TimerText");
        bullets = new GameObject("BulletEfficiency").AddComponent<mBulletEfficiency>();
        new GameObject("StarFx").AddComponent<starFxController>().stars = stars;
        foreach (var star in stars) star.SetActive(false);

        player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<CharacterHealth>();
        player.AddComponent<CharacterMotor>();

        var go = new GameObject("GameManager");
        go.AddComponent<AudioSource>();
        manager = go.AddComponent<GameManager>();
        manager.playerGo = player;
        // New GameObjects start active, so each dialog counts as up in DialogUp until the game's
        // code turns it off.
        manager.PlayerControls = new GameObject("PlayerControls");
        manager.ObjectiveDLG = new GameObject("ObjectiveDLG");
        manager.PauseDLG = new GameObject("PauseDLG");
        manager.LevelCompleteDLG = new GameObject("LevelCompleteDLG");
        manager.LevelFailDLG = new GameObject("LevelFailDLG");
        manager.MiniMap = new GameObject("MiniMap");
        manager.RateUSDLG = new GameObject("RateUSDLG");
        manager.Loading = new GameObject("Loading");
        manager.NextButton = new GameObject("NextButton");
        manager.HomeButton = new GameObject("HomeButton");
        manager.RevivePanel = new GameObject("RevivePanel");
        manager.ObjectiveText = Label("ObjectiveText");
        manager.ObjectiveText.gameObject.AddComponent<AudioSource>();
        manager.headshotCount = Label("HeadshotCount");
        manager.FadePanel = new GameObject("FadePanel").AddComponent<Image>();
        manager.ButtonClickAudioSource = new GameObject("ButtonPress").AddComponent<AudioSource>();
        manager.WaitBeforeLF = 2;
        manager.WaitBeforeLC = 2;

        objectives = new GameObject("InGameObjectives").AddComponent<InGameObjectiveManager>();
        objectives.otherObjectives = Label("OtherObjectives");
        // Both field sets are non-null here because AddComponent gives a [Serializable] public
        // field left null a new instance. Each set gets its own labels and ticks, but both show
        // the same timer text.
        foreach (var fields in new LevelCompleteFields[] { objectives.levelCompleteFields, objectives.levelFailFields })
        {
            fields.headshotMissionCount = Label("HeadshotMissionCount");
            fields.timeMissionCount = Label("TimeMissionCount");
            fields.inGameTimerUI = timer.timerText;
            fields.EfficienyScore = Label("EfficienyScore");
            fields.killCount = Label("KillCount");
            fields.obj2Tick = new GameObject("Obj2Tick");
            fields.obj3Tick = new GameObject("Obj3Tick");
            fields.obj2Tick.SetActive(false);
            fields.obj3Tick.SetActive(false);
        }
        manager.onComplete.AddListener(objectives.LevelCompletedUpdateScore);
        manager.onFail.AddListener(objectives.LevelFailedUpdateScore);
    }

    /// <summary>The dialog a player sees, or "none".</summary>
    public string DialogUp()
    {
        // The order sets priority: with the rating and level complete dialogs both active,
        // "RateUSDLG" is returned. Dialog fields left unset are skipped by the null check.
        foreach (var dialog in new[] { manager.RateUSDLG, manager.LevelCompleteDLG, manager.LevelFailDLG, manager.RevivePanel, manager.PauseDLG, manager.ObjectiveDLG })
            if (dialog != null && dialog.activeSelf) return dialog.name;
        return "none";
    }
}
