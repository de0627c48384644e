using UnityEngine;

namespace ExtendedUnityEngine
{
    /// <summary>A screen that handles the device's back button.</summary>
    public interface IBackButtonBehavior
    {
        void OnBackButtonPress();
    }

    public static class XDebug
    {
        /// <summary>Logs the message in red (Unity rich text) under its title.</summary>
        public static void LogRed(string message, string title)
        {
            Debug.Log(title + "\n<color=red>" + message + "</color>");
        }
    }
}
