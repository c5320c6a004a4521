/*
 * Serializable result holding a list of village ids, which stays null until filled.
 */
using System;
using System.Collections.Generic;


namespace CommonTypes {

	[Serializable]
	public class GetOtherUserVillageIDList_ReturnType : Common_ReturnData {

		public List<int> userVillageList;


		public GetOtherUserVillageIDList_ReturnType() {
			userVillageList = null;
		}
	}
}
