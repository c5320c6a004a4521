/*
 * Serializable per-user tax row; numVillages starts at 1, userID at -1, and the other numbers at
 * 0.
 */
using System;

namespace CommonTypes {

	[Serializable]
	public class ParishTaxCalc {

		public int userID;
		public string userName;
		public int numVillages;
		public int gold;
		public int rank;
		public int tax;


		public ParishTaxCalc() {
			userID = -1;
			userName = string.Empty;
			numVillages = 1;
			gold = 0;
			rank = 0;
			tax = 0;
		}
	}
}
