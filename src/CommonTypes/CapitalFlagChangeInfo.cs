/*
 * Serializable pair of an area id and its flag count, both zero by default.
 */
using System;


namespace CommonTypes {
	[Serializable]
	public class CapitalFlagChangeInfo {

		public int areaID;
		public int numFlags;


		public CapitalFlagChangeInfo() {
			areaID = 0;
			numFlags = 0;
		}
	}
}
