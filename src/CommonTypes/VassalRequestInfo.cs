/*
 * Serializable vassal request: requester and vassal village ids, user ids and names, and the time
 * the request was made.
 */
using System;


namespace CommonTypes {

	[Serializable]
	public class VassalRequestInfo {

		public int requesterVillageID;
		public int vassalVillageID;
		public int requesterUserID;
		public int vassalUserID;
		public string requesterUserName;
		public string vassalUserName;
		public DateTime requestMadeTime;


		public VassalRequestInfo() {
			// Ids start at -1, names start empty, and the request time starts at
			// DateTime.MinValue.
			requesterVillageID = -1;
			vassalVillageID = -1;
			requesterUserID = -1;
			vassalUserID = -1;
			requesterUserName = string.Empty;
			vassalUserName = string.Empty;
			requestMadeTime = DateTime.MinValue;
		}
	}
}
