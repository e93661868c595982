/*
 * A static holder for one shared string value, set where it is declared.
 */
namespace com.syderex.ShootAndDunk
{
    public static class KMGlobalVar
    {
        public static string rateURL = "market://details?id=com.syderex.ShootAndDunk";
    }
}
