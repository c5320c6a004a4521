/*
 * Serializable set of five counts of user activity over widening time windows, from users
 * currently logged in up to seven days, all starting at 0.
 */
using System;


namespace CommonTypes {

	[Serializable]
	public class GetAdminStats_ReturnType : Common_ReturnData {

		public int usersLoggedIn;
		public int usersActiveLastHour;
		public int usersLogged24Hours;
		public int usersLogged3Days;
		public int usersLogged7Days;

		public GetAdminStats_ReturnType() {
			usersLoggedIn = 0;
			usersActiveLastHour = 0;
			usersLogged24Hours = 0;
			usersLogged3Days = 0;
			usersLogged7Days = 0;
		}
	}
}
