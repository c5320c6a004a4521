/*
 * Three parish flag leaderboard shapes: a working row with flag and building counts, a
 * serializable ranked row, and a serializable login row with a region name and house.
 */
using System;

namespace CommonTypes {
	/// <summary>
	/// This type lacks [Serializable], unlike the other two.
	/// </summary>
	public class tempParishFlagLeaderboardInfo {

		public int regionID;
		public int numFlags;
		public int numBuildings;
		public int points;


		public tempParishFlagLeaderboardInfo() {
			regionID = 0;
			numFlags = 0;
			numBuildings = 0;
			points = 0;
		}
	}

	[Serializable]
	public class ParishFlagLeaderboardInfo {
		
		public int regionID;
		public int points;
		public int standing;


		public ParishFlagLeaderboardInfo() {
				regionID = 0;
				points = 0;
				standing = -1;
		}
	}

	[Serializable]
	public class ParishFlagLoginLeaderboardInfo {

		public string regionName;
		public int houseID;
		public int numFlags;


		public ParishFlagLoginLeaderboardInfo() {
			regionName = string.Empty;
			houseID = 0;
			numFlags = 0;
		}
	}
}
