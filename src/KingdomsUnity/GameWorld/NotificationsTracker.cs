using UnityEngine;
using Kingdoms;
using CommonTypes;

namespace KingdomsUnity.GameWorld
{
	/// <summary>
	/// Drives the mail, reports and attacks indicators. Mail and reports flash while there is
	/// unread mail or new reports. Attacks put the incoming army count in dr and flash on
	/// NewArmiesSeen, independent of that count. GetString returns a fixed label for each of the
	/// three and "-" for any other resource.
	/// </summary>
	public class NotificationsTracker : ResourceTracker
	{
		bool stuffPending = false;
		
		public NotificationsTracker ()
		{
		}
		
		public override void Update ()
		{
			if (m_resource == GameResource.MAIL)
			{
				stuffPending = flashing = MailManager.HasUnreadMail;
			}
			if (m_resource == GameResource.REPORTS)
			{
				stuffPending = flashing = ReportsManager.instance.HasNewReports;
			}
			if (m_resource == GameResource.ATTACKS)
			{
				stuffPending = GameEngine.Instance.IncomingArmies > 0;
				
				dr = GameEngine.Instance.IncomingArmies;
				flashing = GameEngine.Instance.NewArmiesSeen;
			}
		}
		
		public override string GetString ()
		{
			if (m_resource == GameResource.MAIL) {
				return SK.Text ("MailScreen_Mail", "Mail");
			} else if (m_resource == GameResource.REPORTS) {
				return SK.Text ("Reports_Reports", "Reports");
			} else if (m_resource == GameResource.ATTACKS) {
				return SK.Text ("AllArmiesPanel_Attacks", "Attacks");
			}
			return "-";
		}	
	}
}
