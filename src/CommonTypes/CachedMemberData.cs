/*
 * Two holders for faction membership: a serializable record per member, and a per-faction cache
 * that pairs an array of those records with the time it was last refreshed.
 */
using System;


namespace CommonTypes {
	[Serializable]
	public class FactionMemberData {
		
		// Member status by faction rank: owner is the faction's leader, leader one of its officers.
		public const int STATUS_MEMBER = FactionRanks.COMMONER, STATUS_OWNER = FactionRanks.LEADER, STATUS_LEADER = FactionRanks.OFFICER;
		/// <summary>
		/// Being const, these are static and are not serialized with each record.
		/// </summary>
		public const int STATUS_INVITE_SENT = FactionRanks.INVITE_PENDING, STATUS_APPLIED = FactionRanks.APPLICATION_PENDING;

		public int userID;
		public string userName;
		public int rank;
		public int status;
		public bool male;
		public int numVillages;
		public int totalPoints;
		public DateTime dateJoined;
		public bool online;


		public FactionMemberData() {
			userID = 0;
			userName = string.Empty;
			// rank and numVillages start at -1 rather than 0, unlike the other counts.
			rank = -1;
			status = 0;
			male = true;
			numVillages = -1;
			totalPoints = 0;
			dateJoined = DateTime.MinValue;
			online = false;
		}
	}


	/// <summary>
	/// Unlike the member record, this class has no [Serializable] attribute.
	/// </summary>
	public class FactionCachedMemberData {

		public int factionID;
		public FactionMemberData[] memberData;
		public DateTime lastRefreshed;


		public FactionCachedMemberData() {
			factionID = -1;
            memberData = null;
            lastRefreshed = DateTime.MinValue;
		}
	}
}
