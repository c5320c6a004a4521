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
	/// calls are the tutorial stage, the tutorial rewards claimed and each village's castle.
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
		private static readonly List<int> tutorialRewards = new List<int>();
		private static readonly Dictionary<int, List<CastleElement>> castles = new Dictionary<int, List<CastleElement>>();
		private static long nextElementID = 1000;

		public static byte[] Answer(byte[] body)
		{
			object[] call = (object[])new BinaryFormatter().Deserialize(new MemoryStream(body));
			string method = (string)call[0];
			object[] args = (object[])call[1] ?? new object[0];
			MethodInfo contract = typeof(ServerInterface.IService).GetMethod(method);
			Type returnType = contract != null ? contract.ReturnType : typeof(Common_ReturnData).Assembly.GetType("CommonTypes." + method + "_ReturnType");
			Common_ReturnData reply = returnType != null ? (Common_ReturnData)Activator.CreateInstance(returnType) : new Common_ReturnData();
			reply.SetAsSucceeded();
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
			Set(reply, "userVillageList", NewPlayer ? new List<int>() : new List<int> { VillageID });
			Set(reply, "userVillageNameList", NewPlayer ? new List<string>() : new List<string> { "Village" });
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
			if (reply.GetType().GetField("m_newQuestsData") != null && reply.GetType().GetField("m_newQuestsData").FieldType == typeof(NewQuestsData))
			{
				// No quest is open or done yet.
				NewQuestsData quests = (NewQuestsData)reply.GetType().GetField("m_newQuestsData").GetValue(reply);
				quests.availableQuests = new int[0];
				quests.completedQuests = new int[0];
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
					((GetMailThreadList_ReturnType)reply).items = new List<MailThreadListItem> { thread };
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
				case "GetReportsList":
					ReportListItem report = new ReportListItem();
					report.reportID = 1;
					report.reportType = ReportTypes.REPORT_RESEARCH_COMPLETE;
					report.reportTime = DateTime.Now;
					report.otherUser = UserName;
					report.otherUserID = UserID;
					((GetReportsList_ReturnType)reply).reports = new List<ReportListItem> { report };
					break;
				case "GetReport":
					((GetReport_ReturnType)reply).reportType = ReportTypes.REPORT_RESEARCH_COMPLETE;
					((GetReport_ReturnType)reply).reportTime = DateTime.Now;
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
				case "GetVillageBuildingsList":
					((GetVillageBuildingsList_ReturnType)reply).fullUpdate = true;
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

		private static List<CastleElement> Castle(int villageID)
		{
			if (!castles.ContainsKey(villageID))
			{
				castles[villageID] = new List<CastleElement>();
			}
			return castles[villageID];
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
