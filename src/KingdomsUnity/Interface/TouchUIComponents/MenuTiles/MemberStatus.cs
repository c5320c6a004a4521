using CommonTypes;

namespace KingdomsUnity.Interface.TouchUIComponents.MenuTiles
{
	/// <summary>
	/// A faction member's status (FactionMemberData.status), by faction rank.
	/// </summary>
	public enum MemberStatus
	{
		MEMBER = FactionRanks.COMMONER,
		LEADER = FactionRanks.LEADER,
		OFFICER = FactionRanks.OFFICER,
		INVITED = FactionRanks.INVITE_PENDING,
		APPLIED = FactionRanks.APPLICATION_PENDING
	}
}
