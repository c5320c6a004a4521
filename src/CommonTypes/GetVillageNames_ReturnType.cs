/*
 * Serializable result carrying village and area name lists and the renamed villages with their
 * position counter. It also holds a cached world map byte array, the current time, resource levels
 * and rates, points and a sendIndex.
 */
using System;
using System.Collections.Generic;


namespace CommonTypes {
	[Serializable]
	public class GetVillageNames_ReturnType : Common_ReturnData {

		public List<string> villageNames;
		/// <summary>
		/// The constructor does not set regionNames, countyNames, provinceNames or countryNames, so
		/// they start null by the language default.
		/// </summary>
		public List<string> regionNames;
		public List<string> countyNames;
		public List<string> provinceNames;
		public List<string> countryNames;
		public long currentVillageNameChangePos;
		public List<NameUpdateListItem> villageChangedNames;
		public byte[] worldMapCachedData;
		public DateTime currentTime;
		public double currentGoldLevel;
		public double currentGoldRate;
		public double currentHonourLevel;
		public double currentHonourRate;
		public double currentFaithPointsLevel;
		public double currentFaithPointsRate;
		public int currentPoints;
		public int sendIndex;
    

		public GetVillageNames_ReturnType() {
			villageNames = null;
			currentVillageNameChangePos = 0;
			villageChangedNames = null;
			worldMapCachedData = null;
			currentTime = DateTime.MinValue;
			currentGoldLevel = 0;
			currentGoldRate = 0;
			currentHonourLevel = 0;
			currentHonourRate = 0;
			currentFaithPointsLevel = 0;
			currentFaithPointsRate = 0;
			currentPoints = 0;
			sendIndex = -1;
		}
	}
}
