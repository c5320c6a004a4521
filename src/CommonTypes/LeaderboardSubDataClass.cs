/*
 * Serializable row pairing a user with one data value; userID and standing start at -1.
 */
using System;


namespace CommonTypes {
	[Serializable]
	public class LeaderboardSubDataClass {

		public int userID;
		public string userName;
		public int data;
		public int house;
		public int standing;


		public LeaderboardSubDataClass() {
			userID = -1;
			userName = string.Empty;
			data = 0;
			house = 0;
			standing = -1;
		}
	}
}
