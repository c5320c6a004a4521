/*
 * Serializable result of creating a user, carrying ids, session and admin flags, world data,
 * report filters and two message strings.
 */
using System;


namespace CommonTypes {
	[Serializable]
	public class CreateNewUser_ReturnType : Common_ReturnData {

		public int m_userID;
		public int m_userFactionID;
		public int m_sessionID;
		public bool m_admin;
		public bool m_requiresVerification;
		public WorldData m_worldData;
		public bool m_showAdminMessage;
		public ReportFilterList m_reportFilters;
		public string m_adminMessage;
		public string m_maintenanceMessage;


		public CreateNewUser_ReturnType() {
			m_userID = 0;
			m_userFactionID = 0;
			m_sessionID = 0;
			m_admin = false;
			m_requiresVerification = false;
			m_worldData = null;
			m_showAdminMessage = false;
			// Both message strings start empty rather than null, while world data and report
			// filters start null.
			m_adminMessage = string.Empty;
			m_reportFilters = null;
			m_maintenanceMessage= string.Empty;
		}
	}
}
