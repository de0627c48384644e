/*
 * Hides its own object at start when no bounty is saved or the saved bounty is below 1; otherwise
 * it leaves the object's active state unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO.IsolatedStorage;
using UnityStandardAssets.CrossPlatformInput;

public class barGirlDLG : MonoBehaviour
{
    private void Start()
    {
        if (!PlayerPrefs.HasKey("bounty"))
        {
            this.gameObject.SetActive(false);
        }

        if (PlayerPrefs.HasKey("bounty"))
        {
            if(PlayerPrefs.GetInt("bounty") == 0) {
                this.gameObject.SetActive(false);
            }
            if(PlayerPrefs.GetInt("bounty") < 1) {
                this.gameObject.SetActive(false);
            }
        }
    }
}
