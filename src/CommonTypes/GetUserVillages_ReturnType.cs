/*
 * Serializable result holding the user's village ids and names as two separate lists, levels and
 * rates for gold, honour and faith points, and a rank with a sub-level.
 */
using System;
using System.Collections.Generic;


namespace CommonTypes {

	[Serializable]
	public class GetUserVillages_ReturnType : Common_ReturnData {

		public List<int> userVillageList;
		public List<string> userVillageNameList;
		public double currentGoldLevel;
		public double currentGoldRate;
		public double currentHonourLevel;
		public double currentHonourRate;
		public double currentFaithPointsLevel;
		public double currentFaithPointsRate;
		public int rank;
		public int rankSubLevel;

    
		public GetUserVillages_ReturnType() {
			// Both lists start null, and every level, rate and rank starts at 0.
			userVillageList = null;
			userVillageNameList = null;
			currentGoldLevel = 0.0;
			currentGoldRate = 0.0;
			currentHonourLevel = 0.0;
			currentHonourRate = 0.0;
			currentFaithPointsLevel = 0.0;
			currentFaithPointsRate = 0.0;
			rank = 0;
			rankSubLevel = 0;
		}
	}
}
