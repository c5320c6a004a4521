/*
 * Serializable leaderboard row for one faction; standing starts at -1, the name starts empty, and
 * the other fields start at 0.
 */
using System;

namespace CommonTypes {
	[Serializable]
	public class FactionLeaderboardInfo {

		public int factionID;
		public int factionPoints;
		public int house;
		public int standing;
		public string factionname;


		public FactionLeaderboardInfo() {
			factionID = 0;
			factionPoints = 0;
			house = 0;
			standing = -1;
			factionname = string.Empty;
		}

	}
}
