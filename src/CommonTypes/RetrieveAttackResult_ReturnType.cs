/*
 * Serializable attack outcome bundle. It holds army data, a village update list with its position
 * counter and owner faction table, and the user's village ids and names. It also holds gold and
 * honour levels and rates, points, card data, reinforcements and a captain count.
 */
using System;
using System.Collections.Generic;


namespace CommonTypes {

	[Serializable]
	public class RetrieveAttackResult_ReturnType : Common_ReturnData {

		public ArmyReturnData armyData;
		public AreaUpdateListItem[] villageUpdateList;
		public long currentVillageChangePos;
		public int[,] villageOwnerFactions;
		public List<int> userVillageList;
		public List<string> userVillageNameList;
		public double currentGoldLevel;
		public double currentGoldRate;
		public double currentHonourLevel;
		public double currentHonourRate;
		public int currentPoints;
		public CardData cardData;
		public List<ArmyReturnData> reinforcementData;
		public int numMadeCaptains;


		public RetrieveAttackResult_ReturnType() {
			armyData = null;
			villageUpdateList = null;
			currentVillageChangePos = 0;
			villageOwnerFactions = null;
			userVillageList = null;
			userVillageNameList = null;
			currentGoldLevel = 0;
			currentGoldRate = 0;
			currentHonourLevel = 0;
			currentHonourRate = 0;
			currentPoints = 0;
			cardData = null;
			reinforcementData = null;
			// numMadeCaptains starts at -1 here, while FullTick_ReturnType starts the same field
			// at 0.
			numMadeCaptains = -1;
		}
	}
}
