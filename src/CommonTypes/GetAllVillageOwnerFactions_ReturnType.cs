/*
 * Serializable result carrying a village owner faction table, the faction list, their two position
 * counters and a sendIndex.
 */
using System;
using System.Collections.Generic;


namespace CommonTypes {

	[Serializable]
	public class GetAllVillageOwnerFactions_ReturnType : Common_ReturnData {

		public int[,] villageOwnerFactions;
		public long currentVillageChangePos;
		public List<FactionData> factionsList;
		public long currentFactionChangePos;
		public int sendIndex;


		public GetAllVillageOwnerFactions_ReturnType() {
			villageOwnerFactions = null;
			currentVillageChangePos = 0;
			factionsList = null;
			currentFactionChangePos = 0;
			// sendIndex starts at -1, while both position counters start at 0.
			sendIndex = -1;
		}
	}
}
