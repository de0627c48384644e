/*
 * Keeps career stats in a serializable PlayerStats object on a singleton. Awake reads each counter
 * and each mission's stars from PlayerPrefs, and a missing key reads as 0. SaveDBData writes them
 * back under the same keys and saves, so changes made in between live only in memory.
 */
using System;
using DRAVOLIN.Managers;
using UnityEngine;

namespace HeistGame
{
    [Serializable]
    public class PlayerStats
    {
        public int heistFails;
        public int heistCompletes;
        public int heistAttempts;
        public int offShoreAccount;
        /// <summary>One slot per LEVELNO, 0 to MAX_MISSIONS.</summary>
        public int[] starEarnedPerLevel = new int[GameConstants.MAX_MISSIONS + 1];
    }

    /// <summary>
    /// The player's career stats, kept in PlayerPrefs: loaded in Awake, stored by SaveDBData.
    /// </summary>
    public class PlayerStatsManager : MonoBehaviour
    {
        public static PlayerStatsManager instance;
        public PlayerStats playerStats = new PlayerStats();

        void Awake()
        {
            instance = this;
            playerStats.heistFails = PlayerPrefs.GetInt("heistFails");
            playerStats.heistCompletes = PlayerPrefs.GetInt("heistCompletes");
            playerStats.heistAttempts = PlayerPrefs.GetInt("heistAttempts");
            playerStats.offShoreAccount = PlayerPrefs.GetInt("offShoreAccount");
            // Star keys are the prefix plus the slot index: starEarnedPerLevel0 through
            // starEarnedPerLevel10 for the 11 slots that MAX_MISSIONS of 10 gives.
            for (int i = 0; i < playerStats.starEarnedPerLevel.Length; i++)
                playerStats.starEarnedPerLevel[i] = PlayerPrefs.GetInt("starEarnedPerLevel" + i);
        }

        public void SaveDBData()
        {
            PlayerPrefs.SetInt("heistFails", playerStats.heistFails);
            PlayerPrefs.SetInt("heistCompletes", playerStats.heistCompletes);
            PlayerPrefs.SetInt("heistAttempts", playerStats.heistAttempts);
            PlayerPrefs.SetInt("offShoreAccount", playerStats.offShoreAccount);
            for (int i = 0; i < playerStats.starEarnedPerLevel.Length; i++)
                PlayerPrefs.SetInt("starEarnedPerLevel" + i, playerStats.starEarnedPerLevel[i]);
            PlayerPrefs.Save();
        }
    }
}
