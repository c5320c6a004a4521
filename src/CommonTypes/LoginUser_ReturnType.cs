/*
 * Serializable login result with identity and flags, world data, report filters, village layout
 * and building data, and six history and favourite arrays. It also holds leader, research, avatar,
 * house and card data and two message strings.
 */
using System;


namespace CommonTypes {

	[Serializable]
	public class LoginUser_ReturnType : Common_ReturnData {

		/// <summary>
		/// Compared with LoginUserGuid_ReturnType, it lacks the user name, the moderator flag, the
		/// world id and map type, and most game-state fields.
		/// </summary>
		public int m_userID;
		public int m_userFactionID;
		public string m_realName;
		public bool m_admin;
		public bool m_requiresVerification;
		public string m_ipAddress;
		public int m_sessionID;
		public WorldData m_worldData;
		public bool m_showAdminMessage;
		public ReportFilterList m_reportFilters;
		public VillageLayoutNew[] m_villageLayoutData;
		public VillageBuildingDataNew[] m_villageBuildingData;
		/// <summary>
		/// These six are arrays, while LoginUserGuid_ReturnType holds the same data as
		/// List&lt;T&gt;.
		/// </summary>
		public GenericVillageHistoryData[] m_tradeVillageHistory;
		public GenericVillageHistoryData[] m_stockExchangeHistory;
		public GenericVillageHistoryData[] m_attackTargetHistory;
		public GenericVillageHistoryData[] m_tradeVillageFavourites;
		public GenericVillageHistoryData[] m_stockExchangeFavourites;
		public GenericVillageHistoryData[] m_attackTargetFavourites;
		public LoginLeadersInfo m_leaderInfo;
		public DateTime m_currentTime;
		public DateTime m_gameStartDate;
		public ResearchData m_researchData;
		public AvatarData m_avatarData;
		public HouseData[] m_houseData;
		public HouseVoteData m_houseVoteData;
		public CardData m_cardData;
		public string m_adminMessage;
		public string m_maintenanceMessage;


		public LoginUser_ReturnType() {
			m_userID = 0;
			m_userFactionID = 0;
			m_realName = null;
			m_admin = false;
			m_requiresVerification = false;
			// m_ipAddress and m_realName start null, while both message strings start empty.
			m_ipAddress = null;
			m_sessionID = 0;
			m_worldData = null;
			m_showAdminMessage = false;
			m_adminMessage = string.Empty;
			m_reportFilters = null;
			m_villageLayoutData = null;
			m_villageBuildingData = null;
			m_tradeVillageHistory = null;
			m_stockExchangeHistory = null;
			m_attackTargetHistory = null;
			m_tradeVillageFavourites = null;
			m_stockExchangeFavourites = null;
			m_attackTargetFavourites = null;
			m_leaderInfo = null;
			m_currentTime = DateTime.MinValue;
			m_gameStartDate = DateTime.MinValue;
			m_researchData = null;
			m_avatarData = null;
			m_houseData = null;
			m_houseVoteData = null;
			m_cardData = null;
			m_maintenanceMessage = string.Empty;
		}
	}
}
