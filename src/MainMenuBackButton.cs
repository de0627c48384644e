/*
 * Handles the back key in the main menu: each Escape press goes through OnBackButtonPress, which
 * may show an interstitial ad and opens the exit panel. LoadGameScene shows the loading panel and
 * loads "safeHouse" asynchronously.
 */
using ExtendedUnityEngine;
using UnityEngine;
using UnityEngine.UI;


public class MainMenuBackButton : MonoBehaviour ,IBackButtonBehavior
{

    public GameObject ExitPanel;
    public GameObject LoadingPanel;

	void Start ()
    {
        // Resets game speed to normal when the menu starts.
        Time.timeScale = 1;

   }
    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackButtonPress();
        }
    }

    public void LoadGameScene()
    {
            LoadingPanel.SetActive(true);
            if (PlayerPrefs.GetInt("HasSelectedPlayer", 0) == 0)
            {
                GameSceneManager.instance.LoadSceneAsync("safeHouse");
            }
            else
            {

                GameSceneManager.instance.LoadSceneAsync("safeHouse");
            }
    }


    public void OnBackButtonPress()
    {
        // With the exit panel already open, a further press shows no ad and leaves the panel open.
        if (ExitPanel && ExitPanel.activeSelf)
        {
            return;
        }

        if (ConsoliAds.Instance)
        {
            ConsoliAds.Instance.ShowInterstitial(1); 
        }

        if (!ExitPanel)
        {
            XDebug.LogRed("Exit Panel Refference not Set OR Exit Panel Null", "***** OnBackButtonPress *****");
        }
        else
        {
            // After the early return above, this toggle only opens the panel.
            ExitPanel.SetActive(!ExitPanel.activeSelf);
        }
    }
}
