/*
 * Serializable result of buying a village, carrying village update lists, the user's village ids
 * and names, army data, and gold and point figures.
 */
using System;


namespace CommonTypes {
	[Serializable]
	public class BuyVillage_ReturnType : Common_ReturnData {

		public AreaUpdateListItem[] villageUpdateList;
		public long currentVillageChangePos;
		public int[] userVillageList;
		public string[] userVillageNameList;
		public ArmyReturnData armyData;
		public int m_villageID;
		public double currentGoldLevel;
		public double currentGoldRate;
		public int currentPoints;


		public BuyVillage_ReturnType() {
			villageUpdateList = null;
			currentVillageChangePos = 0;
			userVillageList = null;
			userVillageNameList = null;
			armyData = null;
			// m_villageID starts at -1, every other number at 0, and every reference at null.
			m_villageID = -1;
			currentGoldLevel = 0;
			currentGoldRate = 0;
			currentPoints = 0;
		}
	}
}
