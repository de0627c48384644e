/*
 * Runs one mission scene from start to end. Start resets the shared started and game-over flags in
 * GameConstants, then either freezes time behind the objective dialog or starts play at once and
 * shows the controls. A death reaches LevelFailed, which offers a revive panel the first time; the
 * rewarded-video completion event restores the player, while a refusal or a later death runs a
 * delayed coroutine that mutes audio, shows the fail dialog and stops time. LevelCompleted may
 * unlock the next level, adds stats and XP, and runs a similar delayed completion coroutine.
 * Button handlers pause, resume, reload or switch scenes, each setting the time scale back as
 * needed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
using GameAnalyticsSDK;

namespace DRAVOLIN.Managers
{
    public class GameManager : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Start rather than Awake, so it holds the latest GameManager whose Start has
        /// run; CompleteReward reaches the panels through it.
        /// </summary>
        public static GameManager instance;
        [Header("Player")]
        public GameObject playerGo;
        [Header("Mobile Controlls")]
        [Space(10)]
        public GameObject PlayerControls;

        public GameObject SKIPButton;

        public CoverShooter.ThirdPersonCamera camAim;

        [Header("Game Dialouges")]
        [Space(10)]
        public GameObject ObjectiveDLG;
        public GameObject PauseDLG;
        public GameObject LevelCompleteDLG;
        public GameObject LevelFailDLG;
        public GameObject MiniMap;
        public GameObject RateUSDLG;
        public GameObject Loading;
        public GameObject NextButton, HomeButton;
        public GameObject RevivePanel;

        public GameObject shootButton;

        public Text headshotCount;
        public Image FadePanel;
        public Text ObjectiveText;
        [Space(10)]
        public float WaitBeforeLF;
        /// <summary>
        /// Used twice in LevelCompleteCo: once before the complete dialog and again before the rate
        /// dialog.
        /// </summary>
        public float WaitBeforeLC;
        /// <summary>
        /// False at Start and set by CompleteReward; LevelFailed reads it to choose between
        /// offering a revive and failing the mission.
        /// </summary>
        public bool revived;
        public bool directGameply;
        AudioSource GamePlaySound;
        /// <summary>
        /// Set only by LevelFailReciever by casting its int, so until then it holds the enum's zero
        /// value.
        /// </summary>
        FailReason DefaultFailReason;
        public AudioSource ButtonClickAudioSource;
        /// <summary>
        /// onStart fires in Start before the canvas is cleared, onFail and onComplete right after
        /// their dialogs are shown, and onRevive at the end of CompleteReward.
        /// </summary>
        public UnityEvent onComplete, onFail, onStart, onRevive;

        /// <summary>
        /// Both this and ShowControlls tolerate an unassigned PlayerControls.
        /// </summary>
        public void HideControlls()
        {
            if (PlayerControls != null)
            {
                PlayerControls.SetActive(false);
            }
        }

        public void ShowControlls()
        {
            if (PlayerControls != null)
            {
                PlayerControls.SetActive(true);
            }
        }

        /// <summary>
        /// Hides every end-of-mission dialog and the loading overlay but not ObjectiveDLG.
        /// FadePanel and MiniMap may be unassigned; the other references must be set.
        /// </summary>
        void ClearCanvas()
        {

            LevelCompleteDLG.SetActive(false);
            LevelFailDLG.SetActive(false);
            PauseDLG.SetActive(false);
            RateUSDLG.SetActive(false);
            RevivePanel.SetActive(false);
            if (FadePanel != null)
                FadePanel.gameObject.SetActive(false);
            if (MiniMap != null)
            {
                MiniMap.SetActive(false);
            }
            Loading.SetActive(false);
        }

        /// <summary>
        /// Types the text one character per two end-of-frame waits, so a 30-character objective
        /// takes 60 frames. These waits ignore timeScale, so typing still runs while Start holds
        /// time at 0. The type sound is only started when the previous one has finished, so clips
        /// do not stack. ObjectiveText needs an AudioSource.
        /// </summary>
        private IEnumerator ObjectiveRoutine(string Obj)
        {
            AudioSource TypeAudio = ObjectiveText.GetComponent<AudioSource>();
            AudioClip typeclip = TypeAudio.clip;
            ObjectiveText.text = string.Empty;
            for (int i = 0; i < Obj.Length; i++)
            {
                if (!TypeAudio.isPlaying)
                    TypeAudio.PlayOneShot(typeclip);
                ObjectiveText.text += Obj[i];
                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();
            }

            yield return null;
        }

        /// <summary>
        /// Animates the text only when the demo key exists in PlayerPrefs; otherwise it sets the
        /// text at once.
        /// </summary>
        public void SetObjectiveString(string obj)
        {
            if(PlayerPrefs.HasKey(GameConstants.DemoPref))
            StartCoroutine(ObjectiveRoutine(obj));
            else
            ObjectiveText.text = obj;
        }

        /// <summary>
        /// Restores the time scale and hides the dialog, but unlike StartGame it leaves
        /// isGameStarted and the controls as they are.
        /// </summary>
        public void HideObjective()
        {
            Time.timeScale = 1;
            ObjectiveDLG.SetActive(false);
        }

        void Update()
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                // The back key pauses a mission in play, as the pause button does.
                if (GameConstants.isGameStarted && !GameConstants.isGameOver)
                    Pause();
            }
        }


        /// <summary>
        /// The flags are reset before the objective check, so the Escape pause in Update stays off
        /// until StartGame runs. With an objective dialog, time stays at 0 until StartGame or
        /// HideObjective sets it back to 1.
        /// </summary>
        void Start()
        {

            ConsoliAds.Instance.HideBanner();
            Handheld.Vibrate();
            LevelSelectionScript.next = false;
            instance = this;
            revived = false;
            onStart.Invoke();
            GamePlaySound = GetComponent<AudioSource>();
            HideControlls();
            ClearCanvas();
            GameConstants.isGameOver = false;
            GameConstants.isGameStarted = false;
            if (ObjectiveDLG != null)
            {
                Time.timeScale = 0;
                ObjectiveDLG.SetActive(true);
            }
            else
            {
                StartGame();
            }
            
            // The level name is one-based, for example LEVELNO 0 is sent as "Level1".
            GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "Level" + (GameConstants.LEVELNO + 1).ToString());
            if (ConsoliAds.Instance != null)
                ConsoliAds.Instance.HideBanner();
        }



        /// <summary>
        /// Setting isGameStarted here is what enables the Escape pause in Update.
        /// </summary>
        public void StartGame()
        {
            Time.timeScale = 1;
            if (MiniMap != null)
            {
                MiniMap.SetActive(true);
            }

            GameConstants.isGameStarted = true;
            if (ObjectiveDLG != null)
            {
                ObjectiveDLG.SetActive(false);
            }
            ShowControlls();
        }
        /// <summary>
        /// Waits in scaled time, then freezes the game behind the revive panel until CompleteReward
        /// or DontRevive.
        /// </summary>
        IEnumerator ReviveOfferCo(float wait)
        {
            yield return new WaitForSeconds(wait);
            RevivePanel.SetActive(true);
            Time.timeScale = 0;

        }
        /// <summary>
        /// The fail count and the hidden controls take effect at once. The dialog, muting and ads
        /// follow the wait, and ads are shown only when ad removal has not been bought.
        /// </summary>
        IEnumerator LevelFailedCo(float wait, FailReason reason)
        {
            if(HeistGame.PlayerStatsManager.instance!=null)
                HeistGame.PlayerStatsManager.instance.playerStats.heistFails += 1;
            HideControlls();
            ClearCanvas();
            yield return new WaitForSeconds(wait);
            MuteAllAudio();
            if (GamePlaySound != null)
                GamePlaySound.Stop();


            LevelFailDLG.SetActive(true);
            onFail.Invoke();
            Time.timeScale = 0;
            if (!InAppConsoli.Instance.isAdPurchased())
            {
                ConsoliAds.Instance.ShowBanner(0);
                ConsoliAds.Instance.ShowInterstitial(1);
            }

            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, "Level" + (GameConstants.LEVELNO + 1).ToString());
        }


        /// <summary>
        /// Skips any object named "ButtonPress", so that source keeps playing clicks on the
        /// dialogs.
        /// </summary>
        private void MuteAllAudio()
        {
            AudioSource[] allAudioSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
            foreach (AudioSource audioS in allAudioSources)
            {
                if (audioS.gameObject.name != "ButtonPress")
                    audioS.mute = true;
            }
        }
        /// <summary>
        /// Unmutes every source in the scene, with no exceptions.
        /// </summary>
        private void UnMuteAllAudio()
        {
            AudioSource[] allAudioSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
            foreach (AudioSource audioS in allAudioSources)
            {
                audioS.mute = false;
            }
        }

        /// <summary>
        /// Stores the reason before calling LevelFailed, so a later fail dialog gets this reason.
        /// </summary>
        public void LevelFailReciever(int val)
        {
            DefaultFailReason = (FailReason)val;
            LevelFailed();
        }
        /// <summary>
        /// Subscribing in OnEnable and unsubscribing in OnDisable ties the static ad event to this
        /// component's enabled state, so a disabled or destroyed manager is not called.
        /// </summary>
        void OnEnable()
        {
            ConsoliAds.onRewardedVideoAdCompletedEvent += CompleteReward;

        }
        void OnDisable()
        {
            ConsoliAds.onRewardedVideoAdCompletedEvent -= CompleteReward;
        }

        /// <summary>
        /// Restores the player to 100 health, marks the motor alive, hides both panels and resumes
        /// time. Because revived becomes true, the next death skips the revive offer and goes to
        /// the fail dialog. The Invoke call sets revived again after one second of scaled time.
        /// </summary>
        void CompleteReward()
        {
            playerGo.GetComponent<CoverShooter.CharacterHealth>().Health = 100;
            playerGo.GetComponent<CoverShooter.CharacterHealth>().MaxHealth = 100;
            playerGo.GetComponent<CoverShooter.CharacterMotor>().IsAlive = true;

            instance.RevivePanel.SetActive(false);
            instance.LevelFailDLG.SetActive(false);
            Time.timeScale = 1;
            revived = true;
            // Clearing these lets LevelFailed get past its guards again on a later death, and
            // LevelCompleted run, also after a revive from the fail dialog.
            executed = false;
            GameConstants.isGameOver = false;
            playerGo.GetComponent<CoverShooter.CharacterHealth>().Health = 100;
            playerGo.GetComponent<CoverShooter.CharacterHealth>().MaxHealth = 100;
            playerGo.GetComponent<CoverShooter.CharacterMotor>().IsAlive = true;
            instance.RevivePanel.SetActive(false);
            instance.LevelFailDLG.SetActive(false);
            Invoke("Revive", 1);
            onRevive.Invoke();
        }

        /// <summary>
        /// Placement 2; the rewarded-video completion event calls CompleteReward.
        /// </summary>
        public void ShowRewaredVideo()
        {
            ConsoliAds.Instance.ShowRewardedVideo(2);
        }
        void Revive()
        {
            revived = true;
        }

        /// <summary>
        /// Makes LevelFailed run once per death: repeated reports return early until CompleteReward
        /// clears it.
        /// </summary>
        bool executed = false;
        /// <summary>
        /// Worked trace: on the first death executed turns true and revived is false, so the revive
        /// panel opens after WaitBeforeLF. After a watched ad, executed is false and revived is
        /// true, so the next death sets isGameOver and runs the fail coroutine. The isGameOver
        /// check also stops a failure after the mission was completed.
        /// </summary>
        public void LevelFailed()
        {
            if (!executed)
            {
                executed = true;
            }
            else
            {
                return;
            }
            if (GameConstants.isGameOver)
                return;

            // The revive is offered once per mission. Refusing it, or a death after a revive,
            // goes on to the fail dialog.
            if (!revived)
            {
                StartCoroutine(ReviveOfferCo(WaitBeforeLF));
                return;
            }
            GameConstants.isGameOver = true;
            StartCoroutine(LevelFailedCo(WaitBeforeLF, DefaultFailReason));
        }
        /// <summary>
        /// Handler for refusing the revive; it goes straight to the fail coroutine with no wait.
        /// </summary>
        public void DontRevive()
        {
            RevivePanel.SetActive(false);

            GameConstants.isGameOver = true;
            StartCoroutine(LevelFailedCo(0, DefaultFailReason));
        }

        /// <summary>
        /// On the final mission (LEVELNO equal to MAX_MISSIONS) it hides Next, shows Home and
        /// stores finalCompleted. Analytics are sent before the wait. The rate dialog follows a
        /// second wait unless "rateus" holds -1, which RateUs stores. "levelCount" is reset to 0.
        /// </summary>
        IEnumerator LevelCompleteCo(float wait)
        {
            HideControlls();
            ClearCanvas();


            if (GameConstants.LEVELNO == GameConstants.MAX_MISSIONS)
            {
                NextButton.SetActive(false);
                HomeButton.SetActive(true);
                PlayerPrefs.SetInt("finalCompleted", GameConstants.MAX_MISSIONS);
            }
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "Level" + (GameConstants.LEVELNO + 1).ToString());

            yield return new WaitForSeconds(wait);
            MuteAllAudio();
            if (GamePlaySound != null)
                GamePlaySound.Stop();

            if (headshotCount != null)
            {
                headshotCount.text = string.Empty;
            }

            Debug.Log("lclclclcl");
            LevelCompleteDLG.SetActive(true);
            onComplete.Invoke();
            if (PlayerPrefs.GetInt("rateus", 0) != -1)
            {
                yield return new WaitForSeconds(wait);
                RateUSDLG.SetActive(true);

            }
            PlayerPrefs.SetInt("levelCount", 0);


            if (!InAppConsoli.Instance.isAdPurchased())
            {
                ConsoliAds.Instance.ShowBanner(0);
                ConsoliAds.Instance.ShowInterstitial(1);
            }
            
        }

        /// <summary>
        /// The isGameOver guard makes a second completion, or a completion after a failure, do
        /// nothing.
        /// </summary>
        public void LevelCompleted()
        {
            if (GameConstants.isGameOver)
                return;

            GameConstants.isGameOver = true;

            // Unlocks the next level only when the player is on the highest unlocked one: with a
            // stored value of 3 (default 1), LEVELNO 3 and MAX_MISSIONS 10, it stores 4; replaying
            // level 2 leaves it at 3.
            if (GameConstants.LEVELNO < GameConstants.MAX_MISSIONS && GameConstants.LEVELNO == PlayerPrefs.GetInt(GameConstants.LevelNoPref, 1))
                PlayerPrefs.SetInt(GameConstants.LevelNoPref, GameConstants.LEVELNO + 1);

            StartCoroutine(LevelCompleteCo(WaitBeforeLC));

            if(HeistGame.PlayerStatsManager.instance!=null)
            HeistGame.PlayerStatsManager.instance.playerStats.heistCompletes += 1;

            // Each completion adds a fixed 1050 XP and saves it straight away.
            if (EXPManager.instance != null)
            {
                EXPManager.instance.AddXP(1050);
                EXPManager.instance.SaveXPManager();
            }
        }


        /// <summary>
        /// Uses the same "rateus" gate as the completion coroutine, but shows the dialog with no
        /// wait.
        /// </summary>
        public void rateUsCo()
        {
           
            if (PlayerPrefs.GetInt("rateus", 0) != -1)
            {
                RateUSDLG.SetActive(true);
            }
           
        }
        /// <summary>
        /// Time stops and every source except "ButtonPress" is muted; Resume undoes each step. The
        /// controls stay visible.
        /// </summary>
        public void Pause()
        {
            ButtonClickAudioSource.Play();
            MuteAllAudio();
            if (GamePlaySound != null)
                GamePlaySound.Pause();
            Time.timeScale = 0;
            PauseDLG.SetActive(true);
        }

        /// <summary>
        /// Writes the same value to both keys.
        /// </summary>
        public void completeFlag(int i)
        {
            PlayerPrefs.SetInt("bounty", i);
            PlayerPrefs.SetInt("progress", i);

        }
        /// <summary>
        /// Shows the loading overlay, which stays up until the async load switches scenes.
        /// </summary>
        public void continueToGame()
        {
            Loading.SetActive(true);
            SceneManager.LoadSceneAsync("openWorld");
        }

        /// <summary>
        /// The interstitial is shown only mid-mission, since the fail and complete coroutines show
        /// their own. The head count is reset before the current scene reloads by name.
        /// </summary>
        public void Restart()
        {
            Loading.SetActive(true);
            ButtonClickAudioSource.Play();
            Time.timeScale = 1;
            
            if (!GameConstants.isGameOver && InAppConsoli.Instance != null &&!InAppConsoli.Instance.isAdPurchased())
            {
                ConsoliAds.Instance.ShowInterstitial(1);
            }

            mManagers.mHeadshotManager.headCount = 0;
            if (ConsoliAds.Instance != null)
                ConsoliAds.Instance.HideBanner();

            SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().name);
        }

        /// <summary>
        /// Unmutes all sources, plays the gameplay track, brings back the controls and minimap, and
        /// restarts time.
        /// </summary>
        public void Resume()
        {
            UnMuteAllAudio();
            ButtonClickAudioSource.Play();
            GamePlaySound.Play();
            ShowControlls();
            if (MiniMap != null)
            {
                MiniMap.SetActive(true);
            }
            PauseDLG.SetActive(false);
            Time.timeScale = 1;

        }
        /// <summary>
        /// Leaving before the mission ends counts as a heist attempt and may show an interstitial;
        /// the load is synchronous.
        /// </summary>
        public void Home()
        {
            Loading.SetActive(true);
            ButtonClickAudioSource.Play();
            Time.timeScale = 1;
            mManagers.mHeadshotManager.headCount = 0;
            if (!GameConstants.isGameOver)
            {
				if(HeistGame.PlayerStatsManager.instance!=null)
                HeistGame.PlayerStatsManager.instance.playerStats.heistAttempts += 1;
                if (!InAppConsoli.Instance.isAdPurchased())
                {
                    ConsoliAds.Instance.ShowInterstitial(1);
                }
            }
            SceneManager.LoadScene("MainMenu");
        }

        /// <summary>
        /// Storing -1 stops both the completion coroutine and rateUsCo from showing the dialog
        /// again; Save writes it to disk at once.
        /// </summary>
        public void RateUs()
        {
            ButtonClickAudioSource.Play();
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.shootergame");
            PlayerPrefs.SetInt("rateus", -1);
            PlayerPrefs.Save();
            RateUSDLG.SetActive(false);
        }

        public void RateUsLater()
        {
            ButtonClickAudioSource.Play();
            RateUSDLG.SetActive(false);
        }

        /// <summary>
        /// Increments then clamps the level: with MAX_MISSIONS 10, LEVELNO 10 becomes 11 and is
        /// clamped back to 10, and then the gameplay scene loads.
        /// </summary>
        public void Next()
        {
            ButtonClickAudioSource.Play();

            Loading.SetActive(true);
            GameConstants.LEVELNO++;
            if (GameConstants.LEVELNO >= GameConstants.MAX_MISSIONS)
            {
                GameConstants.LEVELNO = GameConstants.MAX_MISSIONS;
            }
            mManagers.mHeadshotManager.headCount = 0;
            ConsoliAds.Instance.HideBanner();
            Time.timeScale = 1;
            if (GameConstants.LEVELNO <= GameConstants.MAX_MISSIONS)
            {
                SceneManager.LoadScene("gameplay");
            }

            else
            {
                SceneManager.LoadScene("safeHouse");
            }
        }
        /// <summary>
        /// Both overloads double the duration, so Fade(0.5f) runs a one-second routine; the
        /// single-argument overload uses Auto.
        /// </summary>
        public void Fade(float duration, FadeType fadeType)
        {
            StartCoroutine(FadeInRoutine(duration * 2, fadeType));
        }
        public void Fade(float duration)
        {
            StartCoroutine(FadeInRoutine(duration * 2, FadeType.Auto));
        }
        /// <summary>
        /// In: alpha rises linearly from 0, for example reaching 0.5 after 1 second when duration
        /// is 2, stepping once per fixed update; the panel stays shown at the end. Out: starts
        /// opaque, falls linearly, and leaves the loop once alpha drops below 0.4 (about 1.2
        /// seconds when duration is 2), then hides the panel. Auto runs Out with the same duration
        /// and waits for it.
        /// </summary>
        public IEnumerator FadeInRoutine(float duration, FadeType type)
        {
            float time = 0;
            switch (type)
            {
                case FadeType.In:
                    Color tempColor = FadePanel.color;
                    tempColor.a = 0;
                    FadePanel.color = tempColor;
                    FadePanel.gameObject.SetActive(true);
                    time = 0;
                    while (time <= duration)
                    {
                        time += Time.deltaTime;
                        tempColor.a = (1 / duration) * time;
                        FadePanel.color = tempColor;
                        yield return new WaitForFixedUpdate();

                    }
                    break;
                case FadeType.Out:
                    tempColor = FadePanel.color;
                    tempColor.a = 1;
                    FadePanel.color = tempColor;
                    FadePanel.gameObject.SetActive(true);
                    time = 0;
                    while (time <= duration)
                    {
                        yield return new WaitForEndOfFrame();
                        time += Time.deltaTime;
                        tempColor.a = 1 - ((1 / duration) * time);
                        FadePanel.color = tempColor;
                        if (tempColor.a < .4f)
                        {
                            break;
                        }

                    }
                    FadePanel.gameObject.SetActive(false);
                    break;
                case FadeType.Auto:

                    yield return StartCoroutine(FadeInRoutine(duration, FadeType.Out));

                    break;
            }
            yield return null;
        }
    }
}
