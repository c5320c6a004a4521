namespace Kingdoms.Unity.Helper
{
    public class KingdomsAnalytics
    {
        /// <summary>
        /// Set once at start; every screen change logs through it, so it must be assigned before
        /// the first state change.
        /// </summary>
        public static IAnalyticsBehaviour behaviour;
    }
}
