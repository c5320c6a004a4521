/*
 * Defines value types that carry the results of server-side operations. Nearly all start with an
 * errorCode, and several hold nothing else. CancelCardResponseType and SetAIInvasionType embed
 * other structs from this file, by value and as arrays. Because they are structs, assigning one
 * copies its fields, but any array fields still point to the same array objects.
 */
namespace CommonTypes
{
	public struct AIInvasionReturnData
	{
		public int invasionID;
		public string unixTimeStamp64;
		public int aiType;
		public int level;
		public int radius;
		public int numTargets;
		public int captainPercent;
		public int invasionPointID;
		public int targetVillageID;
	}

	public struct CancelCardResponseType
	{
		public int errorCode;
		/// <summary>
		/// Embedded by value, so a default CancelCardResponseType holds a zeroed
		/// CardsInPlayResponseType with null arrays.
		/// </summary>
		public CardsInPlayResponseType cardsInPlay;
	}

	public struct CardsInPlayResponseType
	{
		public int errorCode;
		public int ingameUserID;
		public int currentRank;
		public string premiumCardInPlay;
		public int secondsLeftOnPremiumCard;
		public int totalDurationPremiumCard;
		/// <summary>
		/// The fields ending in 1, 2 and 3 form three parallel groups. Nothing here ties an array's
		/// length to its group's timers.
		/// </summary>
		public string[] cardsInPlay1;
		public string[] cardsInPlay2;
		public string[] cardsInPlay3;
		public int secondsLeftOnCards1;
		public int secondsLeftOnCards2;
		public int secondsLeftOnCards3;
		public int totalDurationCard1;
		public int totalDurationCard2;
		public int totalDurationCard3;
		/// <summary>
		/// These two arrays start null in a default instance, and nothing keeps their lengths
		/// equal.
		/// </summary>
		public string[] villageNames;
		public int[] villageIDs;
	}
	
	public struct CreateUserResponseType
	{
		public int errorCode;
		public int createdUserID;
	}

	/// <summary>
	/// Like the other errorCode-only structs, a default instance reads errorCode 0.
	/// </summary>
	public struct DeleteUserType
	{
		public int errorCode;
	}

	public struct EmailChangeType
	{
		public int errorCode;
	}

	public struct GetActiveShieldPlayersInfoType
	{
		public int errorCode;
		public string[] userIDPairs;
	}

	public struct GetCompletedQuestInfoType
	{
		public int errorCode;
		/// <summary>
		/// Two pairs of arrays are split by prefix, and the struct does not check that paired
		/// arrays match in length.
		/// </summary>
		public int[] completedQuestsPerQuest_QuestID;
		public int[] completedQuestsPerQuest_Count;
		public int[] completedQuestsPerPlayerCount_NumCompleted;
		public int[] completedQuestsPerPlayerCount_NumPlayers;
	}

	public struct GetEraDetailsType
	{
		public int errorCode;
		public int houseID;
		public string winnersCSV;
		public string downtime;
	}

	public struct GetWorldStatsResponseType
	{
		public int errorCode;
		public int numPlayersWithVillages;
		public int userLoggedInLast7Days;
		public int availableVillages;
		public int availableVillagesPerCent;
	}
	
	public struct InactivePlayerInfoType
	{
		public int errorCode;
		public int daysPlayed;
		public int rank;
		public int numResearches;
		public int numVillages;
		public int inFaction;
	}

	public struct LagResponseType
	{
		public int errorCode;
		public int eventLag;
		public int armyLag;
		public int armyZ0Lag;
		public int traderLag;
	}

	public struct LoginToKingdomsResponseType
	{
		public int errorCode;
		public int rank;
		public int faction;
		public int donate;
	}

	public struct PlayCardResponseType
	{
		public int errorCode;
	}
	public struct PlayerLeaveStatsType
	{
		public int errorCode;
		/// <summary>
		/// Each rank from 2 through 23 has its own field, so covering another rank needs a new
		/// field rather than an index.
		/// </summary>
		public int Total_Players_Joined;
		public int Total_Players_With_Villages;
		public int Total_Players_ReachedRank_2;
		public int Total_Players_ReachedRank_3;
		public int Total_Players_ReachedRank_4;
		public int Total_Players_ReachedRank_5;
		public int Total_Players_ReachedRank_6;
		public int Total_Players_ReachedRank_7;
		public int Total_Players_ReachedRank_8;
		public int Total_Players_ReachedRank_9;
		public int Total_Players_ReachedRank_10;
		public int Total_Players_ReachedRank_11;
		public int Total_Players_ReachedRank_12;
		public int Total_Players_ReachedRank_13;
		public int Total_Players_ReachedRank_14;
		public int Total_Players_ReachedRank_15;
		public int Total_Players_ReachedRank_16;
		public int Total_Players_ReachedRank_17;
		public int Total_Players_ReachedRank_18;
		public int Total_Players_ReachedRank_19;
		public int Total_Players_ReachedRank_20;
		public int Total_Players_ReachedRank_21;
		public int Total_Players_ReachedRank_22;
		public int Total_Players_ReachedRank_23;
	}

	/// <summary>
	/// Byte fields limit each coordinate to 0 through 255.
	/// </summary>
	public struct RouteCoord
	{
		public byte xPos;
		public byte yPos;
	}

	public struct ScheduleDowntimeType
	{
		public int errorCode;
	}

	public struct SetAIInvasionType
	{
		public int errorCode;
		/// <summary>
		/// Copying this struct shares these two arrays rather than duplicating them.
		/// </summary>
		public AIInvasionReturnData[] upcomingInvasions;
		public AIInvasionReturnData[] historicInvasions;
	}

	public struct SetAIWorldValuesType
	{
		public int errorCode;
		public string paramString;
	}

	public struct SetAsAdminInfoType
	{
		public int errorCode;
	}

	public struct SetAsModInfoType
	{
		public int errorCode;
	}

	public struct SetCastleValuesType
	{
		public int errorCode;
	}

	public struct SetIngameBanInfoType
	{
		public int errorCode;
	}

	public struct SetVacationModeInfoType
	{
		public int errorCode;
	}

	/// <summary>
	/// Same layout as SetVacationModeInfoType, but it is a separate type, so values of one cannot
	/// be assigned to the other without copying errorCode across.
	/// </summary>
	public struct SetVacationModeInfoType2
	{
		public int errorCode;
	}

	public struct UserRenameType
	{
		public int errorCode;
	}
}
