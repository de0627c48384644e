/*
 * When the player enters the trigger it shows the station text and logs whether a bounty is saved.
 * While the player stays inside, pressing Action either opens the no-mission dialog or pays loot
 * for the saved bounty and resets it to zero. Leaving hides the text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.IO.IsolatedStorage;
using UnityStandardAssets.CrossPlatformInput;

public class barGirl : MonoBehaviour
{

    public economyManager emi;
    public GameObject stationText;
    public GameObject noMissionDLG;
    public GameObject lootCollected;

    /// <summary>
    /// Indexed by the saved bounty value, so entry n is the loot paid for bounty n; entry 0 is
    /// never read here.
    /// </summary>
    public int []missionLoot;

    public void OnTriggerEnter(Collider other)
    {       // check player
            if (other.CompareTag("Player"))
            {
                stationText.SetActive(true);
                //check if players bounty exist
                if (PlayerPrefs.HasKey("bounty"))
                {
                    Debug.Log("bounty exist == "+ PlayerPrefs.GetInt("bounty"));

                }
                else if (!PlayerPrefs.HasKey("bounty"))
                {
                    Debug.Log("bounty doesnt exixst");
                } 
            }
    }
     private void OnTriggerExit(Collider other)
    {       // check player
            if (other.CompareTag("Player"))
            {
            
                stationText.SetActive(false);
            
            }
    }
     private void OnTriggerStay(Collider other)
    {
    // check if player in collidor- 
        if (other.CompareTag("Player"))
        {
            if (CrossPlatformInputManager.GetButtonDown("Action"))
            {
                  // A missing key and a stored 0 both mean no active mission and open the same
                  // dialog.
                  if (!PlayerPrefs.HasKey("bounty"))
                {
                    noMissionDLG.SetActive(true);

                }
                 else if (PlayerPrefs.GetInt("bounty") == 0)
                {
                    noMissionDLG.SetActive(true);

                }
                 else if (PlayerPrefs.GetInt("bounty") > 0)
                {
                    // The bounty value picks the loot, e.g. bounty 2 passes missionLoot[2] to
                    // emi.addLoot; resetting to 0 makes a second Action press show the no-mission
                    // dialog instead of paying again.
                    emi.addLoot(missionLoot[PlayerPrefs.GetInt("bounty")]);
                    PlayerPrefs.SetInt("bounty", 0);
                    lootCollected.SetActive(true);
                }
                
           
            }
        }
    }
}
