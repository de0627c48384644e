using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the mission's time in scaled time, so it stands still while the game is frozen, and
/// shows it as minutes:seconds.
/// </summary>
public class TimerCounter : MonoBehaviour
{
    public static TimerCounter instance;
    public Text timerText;
    float totalTime;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        totalTime += Time.deltaTime;
        if (timerText != null)
        {
            int seconds = (int)totalTime;
            timerText.text = (seconds / 60).ToString("00") + ":" + (seconds % 60).ToString("00");
        }
    }

    public float getTotalTime()
    {
        return totalTime;
    }
}
