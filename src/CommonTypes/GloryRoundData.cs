/*
 * Serializable summary of one glory round: star count, winning house, its marshal and faction,
 * victory time, two eliminated houses and two houses that lost a star.
 */
using System;


namespace CommonTypes {
	[Serializable]
	public class GloryRoundData {

		public int numStars;
		public int winnerHouseID; // house that won
		public string marshallName;
		public int marshallUserID;
		public string factionName;
		public int factionID;
		public DateTime victoryTime;
		public int houseEliminated1;
		public int houseEliminated2;
		public int houseLostStar1; 
		public int houseLostStar2;


		public GloryRoundData() {
			numStars = 0;
			winnerHouseID = -1;
			marshallName = string.Empty;
			marshallUserID = -1;
			factionName = string.Empty;
			factionID = -1;
			victoryTime = DateTime.MinValue;
			// All four house slots start at -1, so an empty slot is distinct from a house id of 0.
			houseEliminated1 = -1;
			houseEliminated2 = -1;
			houseLostStar1 = -1;
			houseLostStar2 = -1;
		}
	}
}
