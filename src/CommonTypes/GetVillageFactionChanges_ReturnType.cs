/*
 * Serializable village faction change result: an update list, an owner faction table, the faction
 * list, two position counters and a sendIndex.
 */
using System;
using System.Collections.Generic;


namespace CommonTypes {

	[Serializable]
	public class GetVillageFactionChanges_ReturnType : Common_ReturnData {

		public AreaUpdateListItem[] villageUpdateList;
		public long currentVillageChangePos;
		public int[,] villageOwnerFactions;
		public List<FactionData> factionsList;
		public long currentFactionChangePos;
		public int sendIndex;


		public GetVillageFactionChanges_ReturnType() {
			villageUpdateList = null;
			currentVillageChangePos = 0;
			villageOwnerFactions = null;
			factionsList = null;
			currentFactionChangePos = 0;
			// sendIndex starts at -1 rather than 0.
			sendIndex = -1;
		}
	}
}
