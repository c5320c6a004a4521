// Stand-in for the game server: every ServerInterface.IService call answered successfully with a filled-in return object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using CommonTypes;

namespace GameServer
{
	/// <summary>
	/// The request is the BinaryFormatter form of { method name, object[] arguments }; the answer
	/// is the call's return object. Its reference fields are filled with empty objects and lists,
	/// fields named like an argument take that argument (sendIndex, villageID, ...), and the
	/// player's data is one user with one village, the world's 21 houses, a wheel ticket, one
	/// letter, one report, one tourney and a short leaderboard. The only things kept between
	/// calls are the tutorial stage, the tutorial rewards claimed, the rank, each village's castle,
	/// buildings and rates, the villages abandoned, whether the quest of --quest-done is
	/// handed in, whether a liege lord's offer is accepted, and the reports deleted.
	/// </summary>
	public static class GameRpc
	{
		public const int UserID = 1;
		public const int VillageID = 1;
		public const string UserName = "Player";
		public const string OtherUserName = "Player2";
		public const int OtherUserID = 2;
		public const int HouseCount = 21;

		/// <summary>
		/// The tutorial stage the player is at (0 is its start; past 13 it is over): --tutorial-stage=.
		/// </summary>
		public static int TutorialStage = 0;
		/// <summary>
		/// A new player has no village until SetStartingCounty places one: --new-player.
		/// </summary>
		public static bool NewPlayer = false;
		/// <summary>
		/// The open starting counties of the map (makemap.py): 0, 1 and 2.
		/// </summary>
		public const int StartCounties = 3;
		/// <summary>
		/// The quest the player is on, its goal reached, until CompleteAbandonNewQuest hands it in: --quest-done= (0: none).
		/// </summary>
		public static int QuestDone = 0;
		/// <summary>
		/// The player's village has a monk at home, the monks' research and faith points: --monks.
		/// </summary>
		public static bool Monks = false;
		/// <summary>
		/// The player's rank (0 is the lowest; parish votes need 3): --rank=.
		/// </summary>
		public static int Rank = 0;
		/// <summary>
		/// The player's parish capital (makemap.py: a parish's first village) and its tithe rate.
		/// </summary>
		public const int ParishCapitalID = 0;
		public const int CapitalTaxRate = 2;
		/// <summary>
		/// The player is the parish's elected steward, who holds its capital and builds there: --steward.
		/// </summary>
		public static bool Steward = false;
		private static readonly Dictionary<int, int> parishVotes = new Dictionary<int, int>();
		/// <summary>
		/// The player has an army, a scout, reinforcements, a merchant and a monk on the way from
		/// the village to village 2: --armies.
		/// </summary>
		public static bool Armies = false;
		/// <summary>
		/// The player's village has goods, troops and merchants, and the player research points
		/// and honour: --stocked.
		/// </summary>
		public static bool Stocked = false;
		/// <summary>
		/// The player has researched the Plough, the research advisor's first task: --plough.
		/// </summary>
		public static bool Plough = false;
		/// <summary>
		/// The player's village has a market, and the player a second village to send goods to: --market.
		/// </summary>
		public static bool Market = false;
		public const int SecondVillageID = 4;
		/// <summary>
		/// The player has researched Conscription and has gold and idle villagers to recruit; the
		/// village's troops by type (70 to 74), at first ten peasants, change as they are made,
		/// disbanded or sent: --barracks.
		/// </summary>
		public static bool Barracks = false;
		private static readonly Dictionary<int, int> troops = new Dictionary<int, int> { { 70, 10 }, { 71, 0 }, { 72, 0 }, { 73, 0 }, { 74, 0 } };
		/// <summary>
		/// The other player's faction 2, in house 1, has invited the player: --invited. The player
		/// leads faction 1, in house 1 beside faction 2: --faction.
		/// </summary>
		public static bool Invited = false;
		public static bool InFaction = false;
		/// <summary>
		/// The player has a 7 day premium token in play, with six days left: set by a test's own call.
		/// </summary>
		public static bool Premium = false;
		/// <summary>
		/// The other player's village 2 asks the player's village to be its vassal: --vassal-invite.
		/// Once accepted, village 2 is the village's liege lord.
		/// </summary>
		public static bool VassalInvite = false;
		private static bool liegeAccepted = false;
		public const int OtherFactionID = 2;
		/// <summary>
		/// The report holding a battle that can be watched.
		/// </summary>
		public const long BattleReportID = 2;
		/// <summary>
		/// The report of a tourney prize sent (the client's report type 145).
		/// </summary>
		public const long PrizeReportID = 3;
		private const short ContestPrizeSent = 145;
		/// <summary>
		/// The reports the player has deleted: GetReportsList lists them no more.
		/// </summary>
		public static readonly List<long> DeletedReports = new List<long>();
		/// <summary>
		/// The first parish (villages 0 to 32 of makemap.py's map) is on show: the player's village,
		/// the other player's village 2, the AI castle 3 and empty villages.
		/// </summary>
		public const int ParishVillages = 33;
		/// <summary>
		/// The villages of makemap.py's map (57 by 56 parishes of 33), each named.
		/// </summary>
		public const int MapVillages = 57 * 56 * 33;
		public const int OtherVillageID = 2;
		public const int AICastleID = 3;
		/// <summary>
		/// A royal tower no house holds yet.
		/// </summary>
		public const int RoyalTowerID = 20;
		/// <summary>
		/// The server has ended the player's session: every call is refused with that error.
		/// </summary>
		public static bool SessionEnded = false;
		private static readonly List<int> tutorialRewards = new List<int>();
		private static readonly Dictionary<int, List<CastleElement>> castles = new Dictionary<int, List<CastleElement>>();
		private static readonly Dictionary<int, List<VillageBuildingReturnData>> villageBuildings = new Dictionary<int, List<VillageBuildingReturnData>>();
		private static readonly Dictionary<int, int[]> rates = new Dictionary<int, int[]>();
		private static long nextElementID = 1000;
		/// <summary>
		/// The villages whose owner has changed, in turn; FullTick sends those past the client's place.
		/// </summary>
		private static readonly List<AreaUpdateListItem> villageChanges = new List<AreaUpdateListItem>();

		public static byte[] Answer(byte[] body)
		{
			object[] call = (object[])new BinaryFormatter().Deserialize(new MemoryStream(body));
			string method = (string)call[0];
			object[] args = (object[])call[1] ?? new object[0];
			MethodInfo contract = typeof(ServerInterface.IService).GetMethod(method);
			Type returnType = contract != null ? contract.ReturnType : typeof(Common_ReturnData).Assembly.GetType("CommonTypes." + method + "_ReturnType");
			Common_ReturnData reply = returnType != null ? (Common_ReturnData)Activator.CreateInstance(returnType) : new Common_ReturnData();
			reply.SetAsSucceeded();
			if (SessionEnded)
			{
				reply.SetAsFailed();
				reply.m_errorCode = ErrorCodes.ErrorCode.CONNECTION_SESSION_ENDED;
			}
			FillEmpty(reply);
			if (contract != null)
			{
				ParameterInfo[] parameters = contract.GetParameters();
				for (int i = 0; i < parameters.Length && i < args.Length; i++)
				{
					Set(reply, parameters[i].Name, args[i]);
				}
			}
			Set(reply, "m_userID", UserID);
			Set(reply, "m_sessionID", 1);
			Set(reply, "m_userName", UserName);
			Set(reply, "m_realName", UserName);
			Set(reply, "m_worldID", 1);
			Set(reply, "m_currentTime", DateTime.Now);
			Set(reply, "currentTime", DateTime.Now);
			Set(reply, "m_gameStartDate", DateTime.Now.AddDays(-1));
			Set(reply, "userVillageList", NewPlayer ? new List<int>() : Market ? new List<int> { VillageID, SecondVillageID } : new List<int> { VillageID });
			Set(reply, "userVillageNameList", NewPlayer ? new List<string>() : Market ? new List<string> { "Village", "Village 4" } : new List<string> { "Village" });
			Set(reply, "newPlayer", NewPlayer);
			Set(reply, "m_newPlayer", NewPlayer);
			Set(reply, "m_houseData", Houses());
			Set(reply, "m_gloryPoints", new int[HouseCount]);
			Set(reply, "gloryPoints", new int[HouseCount]);
			Set(reply, "wheel_Treasure1Tickets", 1);
			MemoryStream answer = new MemoryStream();
			lock (castles)
			{
				Fill(method, args, contract == null ? -1 : Array.FindIndex(contract.GetParameters(), parameter => parameter.Name == "villageID"), reply);
				new BinaryFormatter().Serialize(answer, reply);
			}
			return answer.ToArray();
		}

		/// <summary>
		/// The data of the calls that need more than empty lists to go on.
		/// </summary>
		private static void Fill(string method, object[] args, int villageArg, Common_ReturnData reply)
		{
			int villageID = villageArg >= 0 && villageArg < args.Length ? (int)args[villageArg] : VillageID;
			if (reply.GetType().GetField("elements") != null && reply.GetType().GetField("elements").FieldType == typeof(List<CastleElement>))
			{
				Set(reply, "elements", new List<CastleElement>(Castle(villageID)));
			}
			if (reply.GetType().GetField("villageResourcesAndStats") != null && villageID == ParishCapitalID)
			{
				((VillageResourceAndStatsReturnData)reply.GetType().GetField("villageResourcesAndStats").GetValue(reply)).capitalTaxRate = CapitalTaxRate;
			}
			if (Stocked && reply.GetType().GetField("villageResourcesAndStats") != null && villageID == VillageID)
			{
				// 1000 of each stockpile good, 100 venison and wine for banquets, ten peasants and
				// archers, five scouts, five merchants, a captain.
				VillageResourceAndStatsReturnData stats = (VillageResourceAndStatsReturnData)reply.GetType().GetField("villageResourcesAndStats").GetValue(reply);
				stats.woodLevel = stats.stoneLevel = stats.ironLevel = stats.pitchLevel = 1000;
				stats.venisonLevel = stats.wineLevel = 100;
				stats.numTroops_Peasants = stats.numTroops_Archers = 10;
				stats.numTroops_Scouts = 5;
				stats.numTraders = 5;
				stats.numTroops_Captains = 1;
			}
			if (Stocked)
			{
				// Honour enough to pay for an attack, and with gold for a village.
				Set(reply, "currentHonourLevel", 1000.0);
				Set(reply, "currentGoldLevel", 1000.0);
			}
			foreach (string name in new[] { "m_researchData", "researchData" })
			{
				if (Stocked && reply.GetType().GetField(name) != null && reply.GetType().GetField(name).FieldType == typeof(ResearchData))
				{
					// Five points, Craftsmanship (branch 6) at 1 for the first banquet, Fortification
					// (branch 23) at 1 for the castle's wooden walls and gatehouse.
					ResearchData research = (ResearchData)reply.GetType().GetField(name).GetValue(reply);
					research.research_points = 5;
					research.research[6] = 1;
					research.research[23] = 1;
				}
				if (Barracks && reply.GetType().GetField(name) != null && reply.GetType().GetField(name).FieldType == typeof(ResearchData))
				{
					// Research branch 30, Conscription, lets the villages recruit peasants.
					((ResearchData)reply.GetType().GetField(name).GetValue(reply)).research[30] = 1;
				}
				if (Plough && reply.GetType().GetField(name) != null && reply.GetType().GetField(name).FieldType == typeof(ResearchData))
				{
					((ResearchData)reply.GetType().GetField(name).GetValue(reply)).research[68] = 1;
				}
				if (Monks && reply.GetType().GetField(name) != null && reply.GetType().GetField(name).FieldType == typeof(ResearchData))
				{
					// Research branch 52 lets the villages make monks.
					((ResearchData)reply.GetType().GetField(name).GetValue(reply)).research[52] = 1;
				}
			}
			if (Barracks)
			{
				switch (method)
				{
					case "MakeTroop": troops[(int)args[3]] += (int)args[4]; break;
					case "DisbandTroops": troops[(int)args[3]] -= (int)args[4]; break;
					case "SendReinforcements":
						troops[70] -= (int)args[4]; troops[72] -= (int)args[5]; troops[73] -= (int)args[6]; troops[71] -= (int)args[7]; troops[74] -= (int)args[8];
						// They have already arrived, and can be sent home from the list.
						((SendReinforcements_ReturnType)reply).villageID = VillageID;
						((SendReinforcements_ReturnType)reply).armyData = Army(12, 20, true);
						((SendReinforcements_ReturnType)reply).armyData.targetVillageID = (int)args[3];
						((SendReinforcements_ReturnType)reply).armyData.numPeasants = (int)args[4];
						((SendReinforcements_ReturnType)reply).armyData.endTime = DateTime.Now.AddMinutes(-1);
						break;
					case "ReturnReinforcements":
						((ReturnReinforcements_ReturnType)reply).armyData = Army(12, 21, true);
						((ReturnReinforcements_ReturnType)reply).armyData2 = null;
						break;
				}
				Set(reply, "currentGoldLevel", 1000.0);
				if (reply.GetType().GetField("villageResourcesAndStats") != null && villageID == VillageID)
				{
					VillageResourceAndStatsReturnData stats = (VillageResourceAndStatsReturnData)reply.GetType().GetField("villageResourcesAndStats").GetValue(reply);
					stats.sparePeople = 10;
					stats.numTroops_Peasants = troops[70]; stats.numTroops_Swordsmen = troops[71]; stats.numTroops_Archers = troops[72];
					stats.numTroops_Pikemen = troops[73]; stats.numTroops_Catapults = troops[74];
				}
			}
			foreach (FieldInfo field in Premium ? reply.GetType().GetFields() : new FieldInfo[0])
			{
				CardData cardData = field.GetValue(reply) as CardData;
				if (cardData != null)
				{
					cardData.premiumCard = (int)CardTypes.PremiumToken.TokenType.Token_7Day;
					cardData.premiumCardExpiry = DateTime.Now.AddDays(6);
				}
			}
			if (method == "SetVacationMode")
			{
				// Kept for the player's next sign-in.
				ProfileRpc.VacationDays = (int)args[2];
			}
			if (method == "VillageBuildingChangeRates")
			{
				rates[villageID] = new[] { (int)args[3], (int)args[4], (int)args[5] };
			}
			if (reply.GetType().GetField("villageResourcesAndStats") != null)
			{
				// The parish capital has no research yet; the tax, rations and ale rations are the
				// last set.
				VillageResourceAndStatsReturnData stats = (VillageResourceAndStatsReturnData)reply.GetType().GetField("villageResourcesAndStats").GetValue(reply);
				stats.capitalResearchData = new ResearchData();
				if (rates.ContainsKey(villageID))
				{
					stats.taxLevel = rates[villageID][0];
					stats.rationsLevel = rates[villageID][1];
					stats.aleRationsLevel = rates[villageID][2];
				}
			}
			if (reply.GetType().GetField("m_newQuestsData") != null && reply.GetType().GetField("m_newQuestsData").FieldType == typeof(NewQuestsData))
			{
				// No quest is open or done yet, or the one of --quest-done is reached and open.
				NewQuestsData quests = (NewQuestsData)reply.GetType().GetField("m_newQuestsData").GetValue(reply);
				quests.availableQuests = new int[0];
				quests.completedQuests = new int[0];
				if (QuestDone > 0 && method == "CompleteAbandonNewQuest")
				{
					// Handed in, or given up.
					quests.completedQuests = (bool)args[3] ? new int[0] : new[] { QuestDone };
					QuestDone = 0;
				}
				else if (QuestDone > 0)
				{
					quests.questID = QuestDone;
					quests.data = 1000;
					quests.availableQuests = new[] { QuestDone };
				}
			}
			switch (method)
			{
				case "GetVillageStartLocations":
					// Each county: id, villages free, villages in all, maturity.
					List<int> counties = new List<int>();
					for (int county = 0; county < StartCounties; county++)
					{
						counties.AddRange(new[] { county, 100, 1000, 0 });
					}
					((GetVillageStartLocations_ReturnType)reply).availableCounties = counties;
					break;
				case "SetStartingCounty":
					// The player's village is placed; from now on the player has it.
					((SetStartingCounty_ReturnType)reply).villageID = VillageID;
					((SetStartingCounty_ReturnType)reply).villageName = "Village";
					((SetStartingCounty_ReturnType)reply).availableCounties = null;
					NewPlayer = false;
					break;
				case "MobileTutorial":
					// -1 asks for the stage, 0 to 13 end that stage, 10000 and up claim a reward.
					int action = (int)args[2];
					if (action >= 10000)
					{
						tutorialRewards.Add(action);
						((MobileTutorial_ReturnType)reply).rewardTypeGiven = action;
					}
					else
					{
						if (action >= 0)
						{
							TutorialStage = action + 1;
						}
						((MobileTutorial_ReturnType)reply).rewardTypeGiven = TutorialStage;
					}
					break;
				case "MobileTutorialAdvisor":
					((MobileTutorialAdvisor_ReturnType)reply).rewardTypesGiven = tutorialRewards.ToArray();
					((MobileTutorialAdvisor_ReturnType)reply).tutorialStage = TutorialStage;
					break;
				case "SpinTheWheel":
					((SpinTheWheel_ReturnType)reply).reward = new WheelReward(5, 500);
					break;
				case "UpgradeRank":
					// The world has no sub-levels: the player goes up a whole rank.
					Rank = (int)args[2] + 1;
					((UpgradeRank_ReturnType)reply).rank = Rank;
					break;
				case "GetUserContestData":
					GetUserContestData_ReturnType contestUser = (GetUserContestData_ReturnType)reply;
					contestUser.userInfo = new ContestServerEntry(UserID, 1, 0, 10);
					contestUser.lastUpdate = DateTime.Now;
					break;
				case "GetContestDataRange":
					GetContestDataRange_ReturnType contestRange = (GetContestDataRange_ReturnType)reply;
					contestRange.contestInfo = new[] { new ContestEntry(1, UserName, 10, UserID, 0), new ContestEntry(2, OtherUserName, 5, OtherUserID, 0) };
					contestRange.maxIndex = contestRange.contestInfo.Length;
					break;
				case "GetMailThreadList":
					MailThreadListItem thread = new MailThreadListItem();
					thread.mailThreadID = 1;
					thread.subject = "Welcome";
					thread.otherUser = new[] { OtherUserName };
					thread.mailTime = DateTime.Now;
					thread.readStatus = false;
					// A read thread among the player and 41 others.
					MailThreadListItem many = new MailThreadListItem { mailThreadID = 2, subject = "To all", otherUser = new string[41], mailTime = DateTime.Now };
					for (int i = 0; i < many.otherUser.Length; i++)
					{
						many.otherUser[i] = "Player" + (i + 1);
					}
					((GetMailThreadList_ReturnType)reply).items = new List<MailThreadListItem> { thread, many };
					((GetMailThreadList_ReturnType)reply).currentSystemTime = DateTime.Now;
					break;
				case "GetMailThread":
					MailThreadItem mail = new MailThreadItem();
					mail.mailID = 1;
					mail.otherUser = OtherUserName;
					mail.otherUserID = OtherUserID;
					mail.mailTime = DateTime.Now;
					mail.body = "Welcome";
					((GetMailThread_ReturnType)reply).items = new List<MailThreadItem> { mail };
					break;
				case "GetMailUserSearch":
					((GetMailUserSearch_ReturnType)reply).mailUsersSearch = new[] { OtherUserName };
					break;
				case "GetUserIDFromName":
					((GetUserIDFromName_ReturnType)reply).userID = OtherUserID;
					break;
				case "RetrieveVillageUserInfo":
					// The player asked about (targetUserID), with one village and one achievement at rank 1.
					RetrieveVillageUserInfo_ReturnType userInfo = (RetrieveVillageUserInfo_ReturnType)reply;
					userInfo.userID = (int)args[3];
					userInfo.userName = userInfo.userID == OtherUserID ? OtherUserName : UserName;
					userInfo.villages = new List<int> { VillageID };
					userInfo.achievements = new List<int> { 0x10000000 | 1 };
					break;
				case "GetReportsList":
					ReportListItem report = new ReportListItem();
					report.reportID = 1;
					report.reportType = ReportTypes.REPORT_RESEARCH_COMPLETE;
					report.reportTime = DateTime.Now;
					report.otherUser = UserName;
					report.otherUserID = UserID;
					// The battle report, already read, beside it.
					ReportListItem battle = new ReportListItem { reportID = BattleReportID, reportType = ReportTypes.REPORT_TYPE_ATTACK_STARTED, reportTime = DateTime.Now, otherUser = UserName, otherUserID = UserID, targetVillage = 2, readStatus = true };
					// And the report of the tourney prize sent to the player, read too.
					ReportListItem prize = new ReportListItem { reportID = PrizeReportID, reportType = ContestPrizeSent, reportTime = DateTime.Now, otherUser = UserName, otherUserID = UserID, readStatus = true };
					// Only reports above the highest one the client holds (clientHighest) are new to it.
					((GetReportsList_ReturnType)reply).reports = new List<ReportListItem> { report, battle, prize }.FindAll(item => (long)args[5] < item.reportID && !DeletedReports.Contains(item.reportID));
					break;
				case "GetReport":
					((GetReport_ReturnType)reply).reportType = ReportTypes.REPORT_RESEARCH_COMPLETE;
					((GetReport_ReturnType)reply).reportTime = DateTime.Now;
					if ((long)args[2] == BattleReportID)
					{
						BattleReport((GetReport_ReturnType)reply);
					}
					if ((long)args[2] == PrizeReportID)
					{
						// Prize 1 of tourney 1 (ProfileRpc's).
						((GetReport_ReturnType)reply).reportType = ContestPrizeSent;
						((GetReport_ReturnType)reply).genericData1 = 1;
						((GetReport_ReturnType)reply).genericData2 = 1;
					}
					break;
				case "DeleteOrMoveReports":
					// Mode 0 deletes the reports (1 moves them to a folder, 2 marks them read).
					if ((int)args[2] == 0)
					{
						DeletedReports.AddRange((long[])args[3]);
					}
					break;
				case "ViewBattle":
					Battle((ViewBattle_ReturnType)reply);
					break;
				case "GetArmyData":
					if (Armies)
					{
						// The whole list on the first call; later calls only say the armies are still there.
						GetArmyData_ReturnType armies = (GetArmyData_ReturnType)reply;
						armies.existingArmies = new List<long> { 1, 2 };
						if ((long)args[2] == -2)
						{
							armies.armyData = new List<ArmyReturnData> { Army(1, CastlesCommon.CASTLE_ATTACK_TYPE_CAPTURE, false), Army(2, CastlesCommon.CASTLE_ATTACK_TYPE_SCOUTING, false) };
							armies.armyData[1].numPeasants = 0;
							armies.armyData[1].numScouts = 1;
							armies.reinforcementData = new List<ArmyReturnData> { Army(3, 0, true) };
						}
						else
						{
							armies.armyData = armies.armyDataNew = armies.reinforcementData = null;
						}
					}
					break;
				case "GetUserTraders":
				case "GetActiveTraders":
					if (Armies)
					{
						reply.GetType().GetField("traders").SetValue(reply, new List<MarketTraderData> { new MarketTraderData { traderID = 1, homeVillageID = VillageID, targetVillageID = 2, startTime = DateTime.Now, endTime = DateTime.Now.AddHours(1), resource = 6, amount = 100, traderState = 1, numTraders = 1 } });
					}
					break;
				case "GetUserPeople":
				case "GetActivePeople":
					if (Armies)
					{
						reply.GetType().GetField("people").SetValue(reply, new List<PersonData> { new PersonData { personID = 1, homeVillageID = VillageID, targetVillageID = 2, startTime = DateTime.Now, endTime = DateTime.Now.AddHours(1), personType = 4, state = 1 } });
					}
					if (Monks && method == "GetUserPeople")
					{
						((GetUserPeople_ReturnType)reply).people.Add(new PersonData { personID = 2, homeVillageID = VillageID, personType = 4, state = 0 });
					}
					break;
				case "SendPeople":
					// The monk at home sets off for the target.
					SendPeople_ReturnType sent = (SendPeople_ReturnType)reply;
					sent.villageID = (int)args[2];
					sent.targetVillageID = (int)args[3];
					sent.currentTime = DateTime.Now;
					sent.people = new List<PersonData> { new PersonData { personID = 2, homeVillageID = (int)args[2], targetVillageID = (int)args[3], startTime = DateTime.Now, endTime = DateTime.Now.AddHours(1), personType = (int)args[4], state = 1, command = (int)args[6] } };
					break;
				case "LeaderBoard":
					LeaderBoard_ReturnType board = (LeaderBoard_ReturnType)reply;
					board.leaderboardType = (int)args[2];
					board.lastUpdate = DateTime.Today;
					board.ownStandings = null;
					string[] names = { UserName, OtherUserName, "Player3" };
					for (int i = 0; i < names.Length; i++)
					{
						board.mainLeaderboard.Add(new LeaderboardDataMainClass { userID = i + 1, userName = names[i], numPoints = 300 - i * 100, rank = 1, standing = i + 1, numVillages = 1 });
						board.subLeaderboard.Add(new LeaderboardSubDataClass { userID = i + 1, userName = names[i], data = 30 - i * 10, standing = i + 1 });
					}
					board.maxValue = names.Length;
					break;
				case "GetVillageNames":
					List<string> villageNames = new List<string>();
					for (int i = 0; i < MapVillages; i++)
					{
						villageNames.Add(i == VillageID ? "Village" : "Village " + i);
					}
					((GetVillageNames_ReturnType)reply).villageNames = villageNames;
					break;
				case "SendScouts":
					// The scouts set off from the source (argument 3) for the target (argument 2).
					SendScouts_ReturnType scouts = (SendScouts_ReturnType)reply;
					scouts.targetVillage = (int)args[2];
					scouts.sourceVillage = (int)args[3];
					scouts.armyData = new ArmyReturnData { armyID = 10, userID = UserID, homeVillageID = scouts.sourceVillage, travelFromVillageID = scouts.sourceVillage, targetVillageID = scouts.targetVillage, attackType = CastlesCommon.CASTLE_ATTACK_TYPE_SCOUTING, numScouts = (int)args[4], lootType = -1, startTime = DateTime.Now, curTime = DateTime.Now, endTime = DateTime.Now.AddHours(1) };
					scouts.cardData = null;
					break;
				case "PreAttackSetup":
					// The stocked village's ten peasants, ten archers and a captain go.
					((PreAttackSetup_ReturnType)reply).numPeasants = ((PreAttackSetup_ReturnType)reply).numArchers = Stocked ? 10 : 0;
					((PreAttackSetup_ReturnType)reply).numCaptains = Stocked ? 1 : 0;
					break;
				case "LaunchCastleAttack":
					// The army sets off from the source (argument 4) for the target (argument 3).
					LaunchCastleAttack_ReturnType attack = (LaunchCastleAttack_ReturnType)reply;
					attack.targetVillage = (int)args[3];
					attack.sourceVillage = (int)args[4];
					attack.armyData = new ArmyReturnData { armyID = 11, userID = UserID, homeVillageID = attack.sourceVillage, travelFromVillageID = attack.sourceVillage, targetVillageID = attack.targetVillage, attackType = (int)args[11], numPeasants = (int)args[6], numArchers = (int)args[7], numCaptains = (int)args[14], lootType = -1, startTime = DateTime.Now, curTime = DateTime.Now, endTime = DateTime.Now.AddHours(1) };
					break;
				case "GetAllVillageOwnerFactions":
					// Rows of faction, owner, visible, connecter, special, terrain.
					int[,] owners = new int[ParishVillages, 6];
					for (int i = 0; i < ParishVillages; i++)
					{
						owners[i, 0] = -1;
						owners[i, 1] = (i == VillageID && !NewPlayer) || (i == SecondVillageID && Market) || (i == ParishCapitalID && Steward) ? UserID : i == OtherVillageID ? OtherUserID : -1;
						owners[i, 2] = 1;
						owners[i, 4] = i == AICastleID ? SpecialVillageTypes.AI_RAT_CASTLE : i == RoyalTowerID ? SpecialVillageTypes.ROYAL_TOWER_00 : 0;
					}
					((GetAllVillageOwnerFactions_ReturnType)reply).villageOwnerFactions = owners;
					break;
				case "DoResearch":
					// The step asked for is under way, for an hour, paid with a point.
					ResearchData researching = ((DoResearch_ReturnType)reply).researchData;
					researching.researchingType = (int)args[2];
					researching.research_completionTime = DateTime.Now.AddHours(1);
					researching.research_points--;
					break;
				case "SendMarketResources":
				case "StockExchangeTrade":
					// One merchant on its way from the village to the target with the goods.
					reply.GetType().GetField("traders").SetValue(reply, new List<MarketTraderData> { new MarketTraderData { traderID = nextElementID++, homeVillageID = VillageID, targetVillageID = (int)args[3], startTime = DateTime.Now, endTime = DateTime.Now.AddHours(1), resource = (int)args[4], amount = (int)args[5], traderState = 1, numTraders = 1 } });
					break;
				case "GetVillageInfoForDonateCapitalGoods":
					// The player's village can give the 1000 wood and stone it holds.
					((GetVillageInfoForDonateCapitalGoods_ReturnType)reply).villageInfo = new List<VillageDonateInfo> { new VillageDonateInfo { villageID = VillageID, resourceLevel1 = 1000, resourceLevel2 = 1000 } };
					break;
				case "DonateCapitalGoods":
					// The goods go to the building's slot for that resource.
					VillageBuildingReturnData guild = Buildings((int)args[2]).Find(building => building.buildingID == (long)args[7]);
					guild.capitalResourceLevels[VillageBuildingsData.getSlotPositionForDonateResource(guild.buildingType, (int)args[4])] += (int)args[5];
					((DonateCapitalGoods_ReturnType)reply).updateBuildingData = guild;
					break;
				case "GetVillageBuildingsList":
					((GetVillageBuildingsList_ReturnType)reply).fullUpdate = true;
					((GetVillageBuildingsList_ReturnType)reply).villageBuildings = new List<VillageBuildingReturnData>(Buildings(villageID));
					break;
				case "PlaceVillageBuildingI":
					// Built at once where asked.
					VillageBuildingReturnData placed = new VillageBuildingReturnData { buildingID = nextElementID++, buildingType = (int)args[3], buildingLocation = new RPCPoint((int)args[4], (int)args[5]), completionTime = DateTime.Now, active = true };
					Buildings(villageID).Add(placed);
					((PlaceVillageBuilding_ReturnType)reply).villageBuilding = placed;
					((PlaceVillageBuilding_ReturnType)reply).buildingID = placed.buildingID;
					((PlaceVillageBuilding_ReturnType)reply).buildingType = placed.buildingType;
					((PlaceVillageBuilding_ReturnType)reply).m_cardData = null;
					break;
				case "MoveVillageBuildingI":
					List<VillageBuildingReturnData> moved = Buildings(villageID).FindAll(building => building.buildingID == (long)args[3]);
					moved.ForEach(building => building.buildingLocation = new RPCPoint((int)args[4], (int)args[5]));
					((MoveVillageBuilding_ReturnType)reply).villageBuildings = moved;
					break;
				case "VillageHoldBanquet":
					// Honour for the goods served (venison, wine, ...: arguments 3 to 10) times the
					// kinds served; the stocked venison and wine served are gone.
					VillageHoldBanquet_ReturnType banquet = (VillageHoldBanquet_ReturnType)reply;
					int servedGoods = 0, servedKinds = 0;
					for (int i = 3; i <= 10; i++)
					{
						servedGoods += (int)args[i];
						servedKinds += (int)args[i] > 0 ? 1 : 0;
					}
					banquet.currentHonourLevel += servedGoods * servedKinds;
					banquet.villageResourcesAndStats.venisonLevel -= (int)args[3];
					banquet.villageResourcesAndStats.wineLevel -= (int)args[4];
					break;
				case "VillageRename":
					((VillageRename_ReturnType)reply).renamedName = (string)args[3];
					((VillageRename_ReturnType)reply).abandoned = (bool)args[4];
					// Abandoning the village leaves it to no one and the player with none, as a new player.
					if ((bool)args[4])
					{
						villageChanges.Add(new AreaUpdateListItem { areaID = (int)args[2], newOwnerID = -1, newFactionID = -1, mapTerrain = -1 });
						NewPlayer |= (int)args[2] == VillageID;
					}
					break;
				case "BuyVillage":
					// A captain sets off from the village (argument 2) to found the new one (argument 3).
					((BuyVillage_ReturnType)reply).m_villageID = (int)args[2];
					((BuyVillage_ReturnType)reply).armyData = new ArmyReturnData { armyID = 13, userID = UserID, homeVillageID = (int)args[2], travelFromVillageID = (int)args[2], targetVillageID = (int)args[3], attackType = CastlesCommon.CASTLE_ATTACK_TYPE_CAPTAIN_BUY_VILLAGE, numCaptains = 1, lootType = -1, startTime = DateTime.Now, curTime = DateTime.Now, endTime = DateTime.Now.AddHours(1) };
					break;
				case "ConvertVillage":
					// The buildings go with the village's old land.
					Buildings(villageID).Clear();
					break;
				case "FullTick":
					int changesSeen = (int)(long)args[2];
					((FullTick_ReturnType)reply).villageUpdateList = villageChanges.GetRange(changesSeen, villageChanges.Count - changesSeen).ToArray();
					((FullTick_ReturnType)reply).currentVillageChangePos = villageChanges.Count;
					break;
				case "DeleteVillageBuilding":
					// Gone at once, with no other building changed.
					Buildings(villageID).RemoveAll(building => building.buildingID == (long)args[3]);
					((DeleteVillageBuilding_ReturnType)reply).villageBuildingsChanged = null;
					break;
				case "LoginUserGuid":
					// Building types 0 to 123, each two tiles square, drawn with its first sprite.
					VillageBuildingDataNew[] buildingData = new VillageBuildingDataNew[124];
					for (int i = 0; i < buildingData.Length; i++)
					{
						buildingData[i] = new VillageBuildingDataNew { size = 2 };
					}
					((LoginUserGuid_ReturnType)reply).m_villageBuildingData = buildingData;
					// Up to ten of each, free.
					WorldData worldData = ((LoginUserGuid_ReturnType)reply).m_worldData;
					for (int i = 0; i < worldData.constrMaxCount.Length; i++)
					{
						worldData.constrMaxCount[i] = 10;
						// A merchant carries 100 of any good.
						worldData.traderCarryingLevels[i] = 100;
					}
					break;
				case "CreateFaction":
					// The new faction, with the player as its leader.
					CreateFaction_ReturnType created = (CreateFaction_ReturnType)reply;
					created.yourFaction = new FactionData { factionID = 1, houseID = 0, numMembers = 1, active = true, factionName = (string)args[2], factionNameAbrv = (string)args[3], factionMotto = (string)args[4], flagData = (int)args[5] };
					created.members = new[] { new FactionMemberData { userID = UserID, userName = UserName, status = FactionMemberData.STATUS_OWNER, numVillages = 1 } };
					break;
				case "GetFactionData":
					GetFactionData_ReturnType factions = (GetFactionData_ReturnType)reply;
					factions.factionsList = new List<FactionData> { Faction(OtherFactionID) };
					factions.yourFaction = InFaction ? Faction(1) : null;
					if (InFaction)
					{
						factions.factionsList.Add(factions.yourFaction);
						factions.members = new[] { new FactionMemberData { userID = UserID, userName = UserName, status = FactionMemberData.STATUS_OWNER, numVillages = 1 } };
					}
					factions.invites = Invited ? new[] { new FactionInviteData { factionID = OtherFactionID } } : new FactionInviteData[0];
					break;
				case "FactionReplyToInvite":
					// Accepted, the player is a member of faction 2 and its invite is gone.
					FactionReplyToInvite_ReturnType replied = (FactionReplyToInvite_ReturnType)reply;
					replied.yourFaction = (bool)args[3] ? Faction(OtherFactionID) : null;
					replied.members = new[] { new FactionMemberData { userID = OtherUserID, userName = OtherUserName, status = FactionMemberData.STATUS_OWNER }, new FactionMemberData { userID = UserID, userName = UserName, status = FactionMemberData.STATUS_MEMBER } };
					break;
				case "FactionSendInvite":
					// The invited player is listed beside the leader.
					((FactionSendInvite_ReturnType)reply).members = new[] { new FactionMemberData { userID = UserID, userName = UserName, status = FactionMemberData.STATUS_OWNER }, new FactionMemberData { userID = OtherUserID, userName = (string)args[2], status = FactionMemberData.STATUS_INVITE_SENT } };
					break;
				case "HouseVoteHouseLeader":
					// The player's faction holds its vote for the house's leader.
					HouseVoteHouseLeader_ReturnType leaderVote = (HouseVoteHouseLeader_ReturnType)reply;
					leaderVote.yourFaction = Faction(1);
					leaderVote.yourFaction.houseLeaderVote = (int)args[4];
					break;
				case "SendVassalRequest":
					// The request stands until the other player answers it.
					((SendVassalRequest_ReturnType)reply).requestsYouveMade = new[] { new VassalRequestInfo { requesterVillageID = (int)args[2], vassalVillageID = (int)args[3], requesterUserID = UserID, vassalUserID = OtherUserID, requesterUserName = UserName, vassalUserName = OtherUserName, requestMadeTime = DateTime.Now } };
					break;
				case "VassalInfo":
				case "HandleVassalRequest":
					if (method == "HandleVassalRequest" && (int)args[2] == 0)
					{
						liegeAccepted = true;
					}
					if (liegeAccepted)
					{
						Set(reply, "liegeLordInfo", new VassalInfo { yourVillageID = VillageID, villageID = OtherVillageID, liegelordname = OtherUserName });
					}
					else if (VassalInvite && method == "VassalInfo")
					{
						Set(reply, "requestsOfYou", new[] { new VassalRequestInfo { requesterVillageID = OtherVillageID, vassalVillageID = VillageID, requesterUserID = OtherUserID, vassalUserID = UserID, requesterUserName = OtherUserName, vassalUserName = UserName, requestMadeTime = DateTime.Now } });
					}
					break;
				case "GetUserVillages":
					((GetUserVillages_ReturnType)reply).rank = Rank;
					((GetUserVillages_ReturnType)reply).currentFaithPointsLevel = Monks ? 100 : 0;
					break;
				case "MakeParishVote":
					// The player's votes go to the member voted for.
					int voted = (int)args[3];
					parishVotes[voted] = (parishVotes.ContainsKey(voted) ? parishVotes[voted] : 0) + 3;
					((MakeParishVote_ReturnType)reply).returnData = ParishMembers(villageID);
					break;
				case "GetParishMembersList":
					GetParishMembersList_ReturnType parish = ParishMembers(villageID);
					((GetParishMembersList_ReturnType)reply).parishMembers = parish.parishMembers;
					((GetParishMembersList_ReturnType)reply).parishID = villageID;
					((GetParishMembersList_ReturnType)reply).voteCap = parish.voteCap;
					((GetParishMembersList_ReturnType)reply).votingAllowed = true;
					break;
				case "AddCastleElement":
					AddCastle((AddCastleElement_ReturnType)reply, args, Castle(villageID));
					break;
				case "DeleteCastleElement":
					List<long> deleted = new List<long>((List<long>)args[4] ?? new List<long>()) { (long)args[3] };
					Castle(villageID).RemoveAll(element => deleted.Contains(element.elementID));
					((DeleteCastleElement_ReturnType)reply).elements = new List<CastleElement>(Castle(villageID));
					break;
			}
		}

		/// <summary>
		/// A list (rows of type, x, y, with troops removed and moved) answers with the whole
		/// castle; a single piece answers with that piece.
		/// </summary>
		private static void AddCastle(AddCastleElement_ReturnType reply, object[] args, List<CastleElement> castle)
		{
			byte[,] rows = (byte[,])args[11];
			if (rows != null && rows.GetLength(0) > 0)
			{
				List<long> removed = new List<long>((long[])args[12] ?? new long[0]);
				castle.RemoveAll(element => removed.Contains(element.elementID));
				foreach (MoveElementData move in (MoveElementData[])args[13] ?? new MoveElementData[0])
				{
					foreach (CastleElement element in castle.FindAll(element => element.elementID == move.elementID))
					{
						element.xPos = move.xPos;
						element.yPos = move.yPos;
					}
				}
				for (int i = 0; i < rows.GetLength(0); i++)
				{
					castle.Add(NewElement(rows[i, 0], rows[i, 1], rows[i, 2], false));
				}
				reply.list = true;
				reply.element = null;
				reply.elements = new List<CastleElement>(castle);
			}
			else
			{
				reply.element = NewElement((byte)(int)args[3], (byte)(int)args[4], (byte)(int)args[5], (bool)args[9]);
				reply.elementType = reply.element.elementType;
				castle.Add(reply.element);
				reply.elements = null;
			}
		}

		private static CastleElement NewElement(byte type, byte x, byte y, bool reinforcement)
		{
			return new CastleElement { elementID = nextElementID++, elementType = type, xPos = x, yPos = y, reinforcement = reinforcement, completionTime = DateTime.Now };
		}

		private static List<VillageBuildingReturnData> Buildings(int villageID)
		{
			if (!villageBuildings.ContainsKey(villageID))
			{
				villageBuildings[villageID] = new List<VillageBuildingReturnData>();
				if (Market && villageID == VillageID)
				{
					// The market (building type 78) in the middle of the village.
					villageBuildings[villageID].Add(new VillageBuildingReturnData { buildingID = nextElementID++, buildingType = 78, buildingLocation = new RPCPoint(32, 32), completionTime = DateTime.Now, active = true });
				}
				if (villageID == ParishCapitalID)
				{
					// The parish capital's Guild of Woodcutters (type 79), nothing donated to it yet.
					villageBuildings[villageID].Add(new VillageBuildingReturnData { buildingID = nextElementID++, buildingType = 79, buildingLocation = new RPCPoint(32, 32), completionTime = DateTime.Now.AddHours(-1), active = true, capitalResourceLevels = new int[8] });
				}
			}
			return villageBuildings[villageID];
		}

		private static List<CastleElement> Castle(int villageID)
		{
			if (!castles.ContainsKey(villageID))
			{
				castles[villageID] = new List<CastleElement>();
			}
			return castles[villageID];
		}

		/// <summary>
		/// The parish's members, the player (with 3 spare votes until cast) and one other, with the
		/// votes cast so far.
		/// </summary>
		private static GetParishMembersList_ReturnType ParishMembers(int villageID)
		{
			GetParishMembersList_ReturnType parish = new GetParishMembersList_ReturnType { parishID = villageID, voteCap = 10, votingAllowed = true };
			int[] ids = { UserID, OtherUserID };
			string[] names = { UserName, OtherUserName };
			parish.parishMembers = new ParishMember[ids.Length];
			for (int i = 0; i < ids.Length; i++)
			{
				int votes = parishVotes.ContainsKey(ids[i]) ? parishVotes[ids[i]] : 0;
				parish.parishMembers[i] = new ParishMember { userID = ids[i], userName = names[i], numVotesReceived = votes, numSpareVotes = ids[i] == UserID && parishVotes.Count == 0 ? 3 : 0 };
			}
			return parish;
		}

		/// <summary>
		/// An army of ten peasants (or reinforcements) on its way from the village to village 2.
		/// </summary>
		private static ArmyReturnData Army(long armyID, int attackType, bool reinforcements)
		{
			return new ArmyReturnData { armyID = armyID, userID = UserID, homeVillageID = VillageID, travelFromVillageID = VillageID, targetVillageID = 2, attackType = attackType, reinforcements = reinforcements, numPeasants = 10, lootType = -1, startTime = DateTime.Now, curTime = DateTime.Now, endTime = DateTime.Now.AddHours(1) };
		}

		/// <summary>
		/// The player's capture attack on village 2, defended by two archers, with its snapshot.
		/// </summary>
		private static void BattleReport(GetReport_ReturnType report)
		{
			report.reportType = ReportTypes.REPORT_TYPE_ATTACK_STARTED;
			report.snapshotAvailable = true;
			report.successStatus = true;
			report.genericData30 = CastlesCommon.CASTLE_ATTACK_TYPE_CAPTURE;
			report.genericData13 = 2;
		}

		/// <summary>
		/// A small castle: a stone wall, two archers on it and ten peasants attacking from just
		/// beside the keep, as 118 by 118 maps.
		/// </summary>
		private static void Battle(ViewBattle_ReturnType battle)
		{
			byte[] castle = new byte[118 * 118];
			byte[] defenders = new byte[118 * 118];
			byte[] attackers = new byte[118 * 118];
			for (int x = 70; x < 80; x++)
			{
				castle[70 * 118 + x] = CastlesCommon.CASTLE_PIECE_STONE_WALL;
			}
			defenders[70 * 118 + 72] = CastlesCommon.CASTLE_UNIT_DEFENDER_ARCHER;
			defenders[70 * 118 + 76] = CastlesCommon.CASTLE_UNIT_DEFENDER_ARCHER;
			for (int x = 54; x < 64; x++)
			{
				attackers[50 * 118 + x] = CastlesCommon.CASTLE_UNIT_ATTACKER_PEASANT;
			}
			battle.castleMapSnapshot = CastlesCommon.compressCastleData(castle);
			battle.castleTroopsSnapshot = CastlesCommon.compressCastleData(defenders);
			battle.attackMapSnapshot = CastlesCommon.compressCastleData(attackers);
			battle.damageMapSnapshot = null;
			battle.keepLevel = 1;
		}

		/// <summary>
		/// Faction 1 (the player's under --faction) or 2 (the other player's), one member each, in house 1.
		/// </summary>
		private static FactionData Faction(int factionID)
		{
			return new FactionData { factionID = factionID, houseID = 1, numMembers = 1, active = true, factionName = "Faction " + factionID, factionNameAbrv = "FAC" + factionID };
		}

		/// <summary>
		/// The world's houses 0 to 20.
		/// </summary>
		private static HouseData[] Houses()
		{
			HouseData[] houses = new HouseData[HouseCount];
			for (int i = 0; i < HouseCount; i++)
			{
				houses[i] = new HouseData { houseID = i, houseName = "House " + i };
			}
			return houses;
		}

		private static void Set(object target, string name, object value)
		{
			FieldInfo field = target.GetType().GetField(name);
			if (field != null && value != null && field.FieldType.IsInstanceOfType(value))
			{
				field.SetValue(target, value);
			}
		}

		/// <summary>
		/// Gives every null field an empty value: an empty array, or a new object where the type
		/// has a constructor without arguments.
		/// </summary>
		private static void FillEmpty(object target)
		{
			foreach (FieldInfo field in target.GetType().GetFields())
			{
				Type type = field.FieldType;
				if (field.IsInitOnly || field.GetValue(target) != null || type.IsValueType)
				{
					continue;
				}
				if (type == typeof(string))
				{
					field.SetValue(target, string.Empty);
				}
				else if (type.IsArray)
				{
					field.SetValue(target, Array.CreateInstance(type.GetElementType(), new int[type.GetArrayRank()]));
				}
				else if (!type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
				{
					field.SetValue(target, Activator.CreateInstance(type));
				}
			}
		}
	}
}
