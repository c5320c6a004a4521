/*
 * Serializable leaderboard row for one user; userID, faction and standing start at -1, male at
 * true, and the counts at 0.
 */
using System;


namespace CommonTypes {
    
    [Serializable]
	public class LeaderboardDataMainClass {

		public int userID;
		public string userName;
		public int faction;
		public int numVillages;
		public int numPoints;
		public int rank;
        public int house;
		public bool male;
		public int numQuests;
		public int standing;


		public LeaderboardDataMainClass() {
			userID = -1;
			userName = string.Empty;
			faction = -1;
			numVillages = 0;
			numPoints = 0;
			rank = 0;
			house = 0;
			male = true;
			numQuests = 0;
			standing = -1;
		}
	}
}
