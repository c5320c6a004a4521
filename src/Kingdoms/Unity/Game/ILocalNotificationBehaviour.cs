/*
 * Contract for scheduling local notifications: enabling them, queuing timed reminders for
 * buildings, research, free cards and sales, refreshing map activity, and cancelling a pending one
 * by type.
 */
namespace Kingdoms.Unity.Game
{
	public interface ILocalNotificationBehaviour
	{
		void RegisterNotifications(bool enabled);

		bool NotificationsEnabled();
		
		void addBuildingToQueue(string buildingName, double delaySeconds);
		
		void addResearchToQueue(string researchName, double delaySeconds, int worldID);
		
		void SetNextFreeCard(double delaySeconds);
		
		void UpdateMapActivity();

		void SetUpcomingSale(double delaySeconds, int percentage);

		void CancelPendingNotification(int notificationType);
	}
}
