/*
 * Serializable wrapper for one faction id, zero by default.
 */
using System;


namespace CommonTypes {
	[Serializable]
	public class FactionInviteData {

		public int factionID;


		public FactionInviteData() {
			factionID = 0;
		}
	}
}
