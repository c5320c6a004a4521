/*
 * Serializable leaderboard search result: the search string, five kinds of leaderboard list, a max
 * value, a two-dimensional standings table and a leaderboard type.
 */
using System;
using System.Collections.Generic;


namespace CommonTypes {

	[Serializable]
	public class LeaderBoardSearch_ReturnType : Common_ReturnData {

		public DateTime lastUpdate;
		public string searchString;
		public List<LeaderboardDataMainClass> mainLeaderboard;
		public List<LeaderboardSubDataClass> subLeaderboard;
		public List<FactionLeaderboardInfo> factionLeaderboard;
		public List<HouseLeaderboardInfo> houseLeaderboard;
		public List<ParishFlagLeaderboardInfo> parishLeaderboard;
		public int maxValue;
		public int[,] ownStandings;
		public int leaderboardType;


		public LeaderBoardSearch_ReturnType() {
			// lastUpdate starts at DateTime.MaxValue, not MinValue as in most types here; maxValue
			// is left at the language default of 0.
			lastUpdate = DateTime.MaxValue;
			searchString = string.Empty;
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
