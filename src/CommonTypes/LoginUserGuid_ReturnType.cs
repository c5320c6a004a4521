/*
 * Serializable login result carrying the state a session starts with. It holds user and session
 * identity, admin, moderator and verification flags, world data and age flags, report filters,
 * village layout and building data, and six village history and favourite lists. It also holds
 * leader, research, avatar, house, glory, card and option data, quests, achievements,
 * relationships, messages and treasure wheel counters. Most references start null and most numbers
 * start at 0.
 */
using System;
using System.Collections.Generic;


namespace CommonTypes {
	[Serializable]
	public class LoginUserGuid_ReturnType : Common_ReturnData {

		public int m_userID;
		public int m_userFactionID;
		/// <summary>
		/// m_realName, m_userName and m_worldIdentity start null rather than empty, unlike the
		/// message strings, so read them with a null check.
		/// </summary>
		public string m_realName;
		public string m_userName;
		public bool m_admin;
		public bool m_moderator;
		public bool m_requiresVerification;
		public int m_sessionID;
		public int m_worldMapType;
		public string m_worldIdentity;

		public WorldData m_worldData;
		public int m_worldID;
		public string m_ipAddress;
		public bool m_showAdminMessage;
		/// <summary>
		/// Four age message flags, which match the four age world flags further down; all eight are
		/// false by default.
		/// </summary>
		public bool m_show2ndAgeMessage;
		public bool m_show3rdAgeMessage;
		public bool m_show4thAgeMessage;
		public bool m_show5thAgeMessage;

		public ReportFilterList m_reportFilters;
		public VillageLayoutNew[] m_villageLayoutData;
		public VillageBuildingDataNew[] m_villageBuildingData;
		/// <summary>
		/// These history and favourite lists are List&lt;T&gt; here but arrays in
		/// LoginUser_ReturnType, so code shared by the two cannot treat them alike.
		/// </summary>
		public List<GenericVillageHistoryData> m_tradeVillageHistory;
		public List<GenericVillageHistoryData> m_stockExchangeHistory;
		public List<GenericVillageHistoryData> m_attackTargetHistory;
		public List<GenericVillageHistoryData> m_tradeVillageFavourites;
		public List<GenericVillageHistoryData> m_stockExchangeFavourites;
		public List<GenericVillageHistoryData> m_attackTargetFavourites;
		public LoginLeadersInfo m_leaderInfo;
		public DateTime m_currentTime;
		public DateTime m_gameStartDate;
		public ResearchData m_researchData;
		public AvatarData m_avatarData;
		public HouseData[] m_houseData;
		public HouseVoteData m_houseVoteData;
		public int[] m_gloryPoints;
		public GloryRoundData gloryRoundData;
		public CardData m_cardData;
		public string m_adminMessage;
		public GameOptionsData m_gameOptions;
		public int m_numMadeCaptains;
		public QuestsAndTutorialInfo m_questsAndTutorialInfo;
		public string[] words;
		public List<int> m_achievements;
		public NewQuestsData m_newQuestsData;
		public int m_numQuestTickets;
		public bool m_newPlayer;
		public List<UserRelationship> m_userRelationships;
		public bool m_secondAgeWorld;
		public bool m_thirdAgeWorld;
		public bool m_fourthAgeWorld;
		public bool m_fifthAgeWorld;
		public string m_maintenanceMessage;
		public int tryingToJoinCounty;
		public DateTime serverDownTime;
		public int[] m_RecentCards;
		public bool m_PremiumExpired;
		public int m_questCompleted;
		public int mostAge4Villages;
		public int wheel_Treasure1Tickets;
		public int wheel_Treasure2Tickets;
		public int wheel_Treasure3Tickets;
		public int wheel_Treasure4Tickets;
		public int wheel_Treasure5Tickets;
		public string m_lastAttacker;
		public bool m_chatBanned;
		public DateTime lastTreasureCastleAttackTime;
		public int m_treasureCastle_AttackGap;


		public LoginUserGuid_ReturnType() {
			m_userID = 0;
			m_userFactionID = 0;
			m_realName = null;
			m_userName = null;
			m_admin = false;
			m_moderator = false;
			m_requiresVerification = false;
			m_sessionID = 0;
			m_worldMapType = 0;
			m_worldIdentity = null;
			m_worldData = null;
			// m_worldID starts at -1, while the user, faction and session ids start at 0.
			m_worldID = -1;
			m_ipAddress = "0.0.0.0";
			m_showAdminMessage = false;
			m_show2ndAgeMessage = false;
			m_show3rdAgeMessage = false;
			m_show4thAgeMessage = false;
			m_show5thAgeMessage = false;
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
			m_gloryPoints = null;
			gloryRoundData = null;
			m_cardData = null;
			m_gameOptions = null;
			m_numMadeCaptains = 0;
			m_questsAndTutorialInfo = null;
			words = null;
			m_achievements = null;
			m_newQuestsData = null;
			m_numQuestTickets = 0;
			m_newPlayer = false;
			m_userRelationships = null;
			m_secondAgeWorld = false;
			m_thirdAgeWorld = false;
			m_fourthAgeWorld = false;
			m_fifthAgeWorld = false;
			m_maintenanceMessage = string.Empty;
			// tryingToJoinCounty and m_questCompleted start at -1, not 0.
			tryingToJoinCounty = -1;
			serverDownTime = DateTime.MinValue;
			m_RecentCards = null;
			m_PremiumExpired = false;
			m_questCompleted = -1;
			mostAge4Villages = 0;
			wheel_Treasure1Tickets = 0;
			wheel_Treasure2Tickets = 0;
			wheel_Treasure3Tickets = 0;
			wheel_Treasure4Tickets = 0;
			wheel_Treasure5Tickets = 0;
			m_lastAttacker = string.Empty;
			m_chatBanned = false;
			// lastTreasureCastleAttackTime starts at DateTime.MinValue, and the attack gap below
			// starts at 86400, as in FullTick_ReturnType.
			lastTreasureCastleAttackTime = DateTime.MinValue;
			m_treasureCastle_AttackGap = 24*60*60; // 1 day
		}
	}
}
