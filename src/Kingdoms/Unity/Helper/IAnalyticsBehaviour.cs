namespace Kingdoms.Unity.Helper
{
    /// <summary>
    /// Contract for the analytics service: screens, events, timings and the player's identity.
    /// The active implementation is registered on KingdomsAnalytics.behaviour.
    /// </summary>
    public interface IAnalyticsBehaviour
    {
        void linkIdentity(string userGUID, string username);
        void logScreen(string screenName);
        void logEvent(string category);
        void logEvent(string category, string action);
        void logEvent(string category, string action, string label);
        void logMajorEvent(string eventName);
        void logMajorEvent(string eventName, System.Collections.Generic.Dictionary<string, object> eventData);
        void startTimingProcess(string category, string name);
        void endTimingProcess(string category, string name);
    }
}
