/*
 * Integer codes for faction membership and rank; the negative values mark the dismissed and
 * pending states.
 */
namespace CommonTypes
{
	public class FactionRanks
	{
		public const int DISMISS = -2;
		public const int INVITE_PENDING = -1;
		public const int APPLICATION_PENDING = -3;
		public const int COMMONER = 0;
		public const int LEADER = 1;
		public const int OFFICER = 2;
		public const int OBSOLETE_SERGEANT = 3;
		
		public const int HOUSE_MARSHALL = 10; // required to send reinfocements into battled villages
		/// <summary>
		/// Same value as COMMONER, so a stored 0 cannot tell the two apart.
		/// </summary>
		public const int HOUSE_MEMBER = 0;
	}
}
