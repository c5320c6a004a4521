/*
 * Serializable conversion result, with villageID at -1 and nextTime at DateTime.MinValue until
 * set.
 */
using System;


namespace CommonTypes {
	[Serializable]
	public class ConvertVillage_ReturnType : Common_ReturnData {

		public int villageID;
		public DateTime nextTime;

		public ConvertVillage_ReturnType() {
			villageID = -1;
			nextTime = DateTime.MinValue;
		}
	}
}
