/*
 * Serializable summary of one house: name, faction count, points, leading faction and its leader,
 * victories, last proclamation date and a loser flag.
 */
using System;


namespace CommonTypes {

	[Serializable]
	public class HouseData {

		public int houseID;
		public string houseName;
		public int numFactions;
		public int points;
		public int leadingFactionID;
		public string leaderUserName;
		public int leaderUserID;
		public int numVictories;
		public DateTime lastProclomationDate;
		public bool loser;


		public HouseData() {
			houseID = 0;
			houseName = string.Empty;
			numFactions = 0;
			points = 0;
			// Both leader ids start at -1, while houseID starts at 0.
			leadingFactionID = -1;
			leaderUserName = string.Empty;
			leaderUserID = -1;
			numVictories = 0;
			lastProclomationDate = DateTime.MinValue;
			loser = false;
		}
	}
}
