/*
 * Serializable leaderboard result with the same fields as LeaderBoardSearch_ReturnType except the
 * search string.
 */
using System;
using System.Collections.Generic;


namespace CommonTypes {

	[Serializable]
	public class LeaderBoard_ReturnType : Common_ReturnData {

		public DateTime lastUpdate;
		public List<LeaderboardDataMainClass> mainLeaderboard;
		public List<LeaderboardSubDataClass> subLeaderboard;
		public List<FactionLeaderboardInfo> factionLeaderboard;
		public List<HouseLeaderboardInfo> houseLeaderboard;
		public List<ParishFlagLeaderboardInfo> parishLeaderboard;
		public int maxValue;
		public int[,] ownStandings;
		public int leaderboardType;


		public LeaderBoard_ReturnType() {
			// lastUpdate starts at DateTime.MaxValue and leaderboardType at -1; maxValue is never
			// set here, so it is 0.
			lastUpdate = DateTime.MaxValue;
			mainLeaderboard = null;
			subLeaderboard = null;
			factionLeaderboard = null;
			houseLeaderboard = null;
			parishLeaderboard = null;
			ownStandings = null;
			leaderboardType = -1;
		}
	}
}
