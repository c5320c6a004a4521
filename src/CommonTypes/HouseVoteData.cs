/*
 * Holds one house's vote state and looks a faction up in its positive and negative vote arrays.
 */
using System;


namespace CommonTypes {

	[Serializable]
	public class HouseVoteData {

		public int houseID;
		public int factionID;
		public int[] positiveVotes;
		public int[] negativeVotes;
		public int[,] voteTotals;
		public int[] applications;
		public int appliedToHouseID;


		public HouseVoteData() {
			houseID = -1;
			factionID = -1;
			positiveVotes = null;
			negativeVotes = null;
			voteTotals = null;
			applications = null;
			appliedToHouseID = -1;
		}


		/// <summary>
		/// Scans positiveVotes first, then negativeVotes, skipping either array if null. If found,
		/// it returns true with vote set by the array that matched; otherwise it returns false with
		/// vote false. An id present in both arrays reports true.
		/// </summary>
		public bool contains(int factionID, ref bool vote) {
			if (positiveVotes != null) {
				foreach (int id in positiveVotes) {
					if (id == factionID) {
						vote = true;
						return true;
					}
				}
			}

			if (negativeVotes != null) {
				foreach (int id in negativeVotes) {
					if (id == factionID) {
						vote = false;
						return true;
					}
				}
			}

			vote = false;
			return false;
		}
	}
}
