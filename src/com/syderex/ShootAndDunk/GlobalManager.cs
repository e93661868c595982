namespace com.syderex.ShootAndDunk
{
    /// <summary>
    /// State kept across games for the whole session.
    /// </summary>
    public static class GlobalManager
    {
        public static int curDeathTime;

        public static bool isBackFromGame;

        public static void Init()
        {
            curDeathTime = 0;
            isBackFromGame = false;
        }
    }
}
