/*
 * Serializable user summary: name, id, village count, area counts at four levels, and gold level.
 */
using System;


namespace CommonTypes {

	[Serializable]
	public class UserInfo_ReturnType : Common_ReturnData {

		public string userName;
		public int userID;
		public int numVillages;
		public int numRegions;
		public int numCounties;
		public int numProvinces;
		public int numCountries;
		public double goldLevel;


		public UserInfo_ReturnType() {
			// userName starts null rather than empty.
			userName = null;
			userID = 0;
			numVillages = 0;
			numRegions = 0;
			numCounties = 0;
			numProvinces = 0;
			numCountries = 0;
			goldLevel = 0;
		}
	}
}
