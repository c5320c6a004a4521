// Stand-in for the analytics service SDK: nothing is collected or sent.
using System.Collections.Generic;

namespace Kingdoms.Unity.Helper
{
	public class AnalyticsStandIn : IAnalyticsBehaviour
	{
		public void linkIdentity(string userGUID, string username)
		{
		}

		public void logScreen(string screenName)
		{
		}

		public void logEvent(string category)
		{
		}

		public void logEvent(string category, string action)
		{
		}

		public void logEvent(string category, string action, string label)
		{
		}

		public void logMajorEvent(string eventName)
		{
		}

		public void logMajorEvent(string eventName, Dictionary<string, object> eventData)
		{
		}

		public void startTimingProcess(string category, string name)
		{
		}

		public void endTimingProcess(string category, string name)
		{
		}
	}
}
