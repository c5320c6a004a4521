/*
 * Serializable leaderboard row pairing a house id with its points, both 0 by default.
 */
using System;

namespace CommonTypes {
	[Serializable]
	public class HouseLeaderboardInfo {

		public int houseID;
		public int housePoints;


		public HouseLeaderboardInfo() {
			houseID = 0;
			housePoints = 0;
		}
	}
}
