namespace DRAVOLIN.Managers
{
    /// <summary>
    /// Values shared across scenes: the mission being played and the state of the running one.
    /// </summary>
    public static class GameConstants
    {
        /// <summary>Zero-based: 0 is the first mission.</summary>
        public static int LEVELNO;
        public const int MAX_MISSIONS = 10;
        public static bool isGameOver;
        public static bool isGameStarted;

        // PlayerPrefs keys
        public const string LevelNoPref = "LevelNo";
        public const string DemoPref = "Demo";

        public const string MOREAPPS = "https://play.google.com/store/apps/developer?id=com.example";
    }

    public enum FailReason { PlayerDied, Spotted, TargetEscaped, TimeUp }

    public enum FadeType { In, Out, Auto }
}
