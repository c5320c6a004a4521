/*
 * Sets up the transport that server calls use and brings their results back to the thread that
 * calls processData. Remoting callbacks add each result to resultList under a lock, through
 * storeRPCresult or manageRemoteExpection. processData moves the results to queuedResultList, then
 * passes each one to the private user-callback field whose name comes from the result's type, and
 * afterwards to the common-data callback. The two contest calls go through RPCGlobals.HTTP
 * instead, which initChannel must have created. Their Unity callbacks call the user callback set
 * by the matching set_ method and then GameEngine.CallBackFunction. The nested delegates give the
 * signatures of the user callbacks and of the remoting calls.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using CommonTypes;
using UnityEngine;
using WelneVan.Unity.HTTP;
using WelneVan.Unity.XMLRPC;

namespace Kingdoms
{
	/// <summary>
	/// Gets every result that comes back, whichever call it answers.
	/// </summary>
	public delegate void CommonData_UserCallBack(Common_ReturnData returnData);

	/// <summary>
	/// A callback with no arguments and no result.
	/// </summary>
	public delegate void GenericUIDelegate();

	/// <summary>
	/// The core of RemoteServices: the singleton, the transport set-up and the result queue that
	/// the remoting callbacks (OurRemoteAsyncCallBack_X) fill and processData empties on the main
	/// thread. Calls made through RPCGlobals.HTTP answer through their own Unity callbacks.
	/// </summary>
	public partial class RemoteServices
	{
		/// <summary>
		/// Created once, when the class is first used, and shared by every caller.
		/// </summary>
		private static RemoteServices instance = new RemoteServices();

		/// <summary>
		/// Set through set_GetUserContestData_UserCallBack. While it is null, the contest result is
		/// not handed to a user callback, but GameEngine.CallBackFunction still receives the
		/// response.
		/// </summary>
		private GetUserContestData_UserCallBack getUserContestData_UserCallBack;
		/// <summary>
		/// Set through set_GetContestDataRange_UserCallBack, and it follows the same null rule as
		/// the field above.
		/// </summary>
		private GetContestDataRange_UserCallBack getContestDataRange_UserCallBack;

		/// <summary>
		/// One remoting call: its handle and, once it is back, its result.
		/// </summary>
		public class CallBackEntryClass
		{
			/// <summary>
			/// The handle that removeRPCresult matches on to drop a result that is still pending.
			/// </summary>
			public IAsyncResult asyncResult;
			/// <summary>
			/// The result that processData hands on. Its runtime type name selects the user
			/// callback.
			/// </summary>
			public Common_ReturnData returnData;
		}

		/// <summary>
		/// One round trip time, for the RTT log.
		/// </summary>
		public class RTT_Log_data
		{
		}

		/// <summary>
		/// The mode of UpdateVillageFavourites.
		/// </summary>
		public static class UpdateVillageFavourites_Type
		{
			/// <summary>
			/// Values for the mode argument of UpdateVillageFavourites, from 0 to 4.
			/// </summary>
			public const int ADD_VILLAGE = 0;
			public const int REMOVE_VILLAGE = 1;
			public const int ADD_EXCHANGE = 2;
			public const int HIDE_EXCHANGE = 3;
			public const int REMOVE_EXCHANGE_RECENT = 4;
		}

		public enum HandleVassalRequest_Type
		{
			HandleVassalRequest_TYPE_ACCEPT,
			HandleVassalRequest_TYPE_DECLINE,
			HandleVassalRequest_TYPE_CANCEL,
		}

		/// <summary>
		/// Receives every dispatched result after that result's own user callback has run, or in
		/// place of it when there is none.
		/// </summary>
		public CommonData_UserCallBack CommonData_UserCallBack
		{
			set { commonData_UserCallBack = value; }
			get { return commonData_UserCallBack; }
		}

		/// <summary>
		/// Creates the HTTP and XML-RPC components that every server call goes through.
		/// </summary>
		public void initChannel()
		{
			// Only the first call creates the components; later calls see HTTP set and do nothing.
			// GetUserContestData and GetContestDataRange use RPCGlobals.HTTP without a null check,
			// so this must run before them.
			if (RPCGlobals.HTTP == null)
			{
				// Both components sit on a single new GameObject named "RPC".
				GameObject rpc = new GameObject("RPC");
				RPCGlobals.HTTP = rpc.AddComponent<HTTPComponent>();
				RPCGlobals.XMLRPC = rpc.AddComponent<XMLRPCComponent>();
			}
		}

		public void clearQueues()
		{
			// The lock on resultList also guards queuedResultList here. Cleared results never
			// reach any callback.
			lock (resultList)
			{
				resultList.Clear();
				queuedResultList.Clear();
			}
		}

		/// <summary>
		/// True when no result waits to be handed on and no web request is under way.
		/// </summary>
		public bool queueEmpty()
		{
			// A result still waiting in either list counts as not empty, even if it has already
			// been moved to queuedResultList.
			lock (resultList)
			{
				if (resultList.Count > 0 || queuedResultList.Count > 0)
				{
					return false;
				}
			}
			// A missing HTTP component counts as idle, so before initChannel only the result lists
			// decide the answer.
			return RPCGlobals.HTTP == null || !RPCGlobals.HTTP.Processing;
		}

		/// <summary>
		/// Hands each stored result to the user callback of its call (the field named after its
		/// return type) and to the common-data callback, on the calling (main) thread.
		/// </summary>
		public void processData()
		{
			// Results are moved out under the lock, so remoting threads can keep adding to
			// resultList while the callbacks below run without holding it.
			lock (resultList)
			{
				foreach (CallBackEntryClass entry in resultList)
				{
					queuedResultList.Add(entry);
				}
				resultList.Clear();
			}
			// The flag stays true for the whole loop and is reset in finally, even when a callback
			// throws.
			inResultsProcessing = true;
			try
			{
				// Results are handled first in, first out, in the order in which they were stored.
				while (queuedResultList.Count > 0)
				{
					CallBackEntryClass entry = (CallBackEntryClass)queuedResultList[0];
					// The entry is taken off the list before its callbacks run. If a callback
					// throws, that entry is gone, but the entries after it stay queued for the
					// next call.
					queuedResultList.RemoveAt(0);
					// Example: a GetCastle_ReturnType result gives "GetCastle_UserCallBack", and
					// the next line lowers the first letter to find the private instance field
					// getCastle_UserCallBack. Chat_Login_ReturnType gives chat_Login_UserCallBack.
					string name = entry.returnData.GetType().Name.Replace("_ReturnType", "_UserCallBack");
					FieldInfo slot = GetType().GetField(char.ToLowerInvariant(name[0]) + name.Substring(1), BindingFlags.Instance | BindingFlags.NonPublic);
					// When there is no field of that name, or the field is null, the result goes
					// only to the common-data callback.
					Delegate userCallBack = slot == null ? null : (Delegate)slot.GetValue(this);
					// When UnityEndOfTheWorldHandler returns true, the user callback is skipped,
					// but the common-data callback below still receives the result.
					if (userCallBack != null && !UnityEndOfTheWorldHandler(entry.returnData))
					{
						// DynamicInvoke needs the field's delegate to take exactly this result
						// type. An exception thrown inside the callback reaches the caller wrapped
						// in a TargetInvocationException.
						userCallBack.DynamicInvoke(entry.returnData);
					}
					if (commonData_UserCallBack != null)
					{
						commonData_UserCallBack(entry.returnData);
					}
				}
			}
			finally
			{
				inResultsProcessing = false;
			}
		}

		/// <summary>
		/// Can be called from remoting threads, so the list is changed only under its lock.
		/// </summary>
		private void storeRPCresult(IAsyncResult ar, Common_ReturnData returnData)
		{
			lock (resultList)
			{
				resultList.Add(new CallBackEntryClass { asyncResult = ar, returnData = returnData });
			}
		}

		/// <summary>
		/// A call that failed on the way: its empty (unsuccessful) result is handed on like any other.
		/// </summary>
		private void manageRemoteExpection(IAsyncResult ar, Common_ReturnData returnData, Exception e)
		{
			// This flag is set here and never cleared in this method.
			connectionErrored = true;
			Debug.LogWarning("Server call failed: " + e.Message);
			// The failed call's result goes through the same queue, so its user callback still
			// runs and can check whether the call succeeded.
			storeRPCresult(ar, returnData);
		}

		private void removeRPCresult(IAsyncResult ar)
		{
			lock (resultList)
			{
				// Only results not yet taken by processData can be dropped. An entry already moved
				// to queuedResultList is still handed on.
				resultList.RemoveAll(entry => entry.asyncResult == ar);
			}
		}

		/// <summary>
		/// The HTTP callbacks use this check before passing a result to a user callback.
		/// </summary>
		private bool isDataNotNull(Common_ReturnData returnData)
		{
			return returnData != null;
		}

		public void set_GetUserContestData_UserCallBack(GetUserContestData_UserCallBack callback)
		{
			getUserContestData_UserCallBack = callback;
		}

		public void GetUserContestData(int contestID)
		{
			// The arguments are sent in this order: user, session, contest. The server call is
			// named by the string that follows.
			object[] args = { UserID, SessionID, contestID };
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetUserContestData", args, GetUserContestDataUnityCallback);
		}

		private void GetUserContestDataUnityCallback(Response response)
		{
			// A status other than 200, or no user callback set, skips the result, but the response
			// still reaches GameEngine.CallBackFunction.
			if (getUserContestData_UserCallBack != null && response.status == 200)
			{
				// ReturnedObject must be a GetUserContestData_ReturnType. Any other type throws
				// InvalidCastException here.
				GetUserContestData_ReturnType result = (GetUserContestData_ReturnType)response.ReturnedObject;
				// An end-of-world result returns at this point, so neither the user callback nor
				// GameEngine.CallBackFunction sees this response.
				if (UnityEndOfTheWorldHandler(result)) return;
				if (isDataNotNull(result))
				{
					getUserContestData_UserCallBack(result);
				}
			}
			// Runs for every response that does not return early, whether it succeeded or failed.
			GameEngine.Instance.CallBackFunction(response);
		}

		public void set_GetContestDataRange_UserCallBack(GetContestDataRange_UserCallBack callback)
		{
			getContestDataRange_UserCallBack = callback;
		}

		public void GetContestDataRange(int contestID, int startIndex, int count, int tier)
		{
			// The arguments are user, session, contest, startIndex, count and tier, in that order.
			// The range is passed to the server unchanged.
			object[] args = { UserID, SessionID, contestID, startIndex, count, tier };
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetContestDataRange", args, GetContestDataRangeUnityCallback);
		}

		private void GetContestDataRangeUnityCallback(Response response)
		{
			if (getContestDataRange_UserCallBack != null && response.status == 200)
			{
				// ReturnedObject must be a GetContestDataRange_ReturnType for this cast to
				// succeed.
				GetContestDataRange_ReturnType result = (GetContestDataRange_ReturnType)response.ReturnedObject;
				// As with the other contest call, an end-of-world result skips
				// GameEngine.CallBackFunction.
				if (UnityEndOfTheWorldHandler(result)) return;
				if (isDataNotNull(result))
				{
					getContestDataRange_UserCallBack(result);
				}
			}
			// Runs for every response that does not return early.
			GameEngine.Instance.CallBackFunction(response);
		}

		/// <summary>
		/// The signatures that the two set_ methods above accept.
		/// </summary>
		public delegate void GetUserContestData_UserCallBack(CommonTypes.GetUserContestData_ReturnType returnData);
		public delegate void GetContestDataRange_UserCallBack(CommonTypes.GetContestDataRange_ReturnType returnData);

		// The user callbacks and remoting delegates of the calls that RemoteServices.AsyncDelegates.cs and RemoteServices.UserCallBacks.cs lack.
		public delegate void AchievementProgress_UserCallBack(CommonTypes.AchievementProgress_ReturnType returnData);
		/// <summary>
		/// processData finds a callback of this type through a field named
		/// addCastleElement_UserCallBack, taken from the result type's name. A field with any other
		/// name is never called.
		/// </summary>
		public delegate void AddCastleElement_UserCallBack(CommonTypes.AddCastleElement_ReturnType returnData);
		public delegate void AddUserToFavourites_UserCallBack(CommonTypes.AddUserToFavourites_ReturnType returnData);
		public delegate void ArmyAttack_UserCallBack(CommonTypes.ArmyAttack_ReturnType returnData);
		public delegate void AutoRepairCastle_UserCallBack(CommonTypes.AutoRepairCastle_ReturnType returnData);
		public delegate void BreakLiegeLord_UserCallBack(CommonTypes.BreakLiegeLord_ReturnType returnData);
		public delegate void BreakVassalage_UserCallBack(CommonTypes.BreakVassalage_ReturnType returnData);
		public delegate void BuyResearchPoint_UserCallBack(CommonTypes.BuyResearchPoint_ReturnType returnData);
		public delegate void BuyVillage_UserCallBack(CommonTypes.BuyVillage_ReturnType returnData);
		public delegate void CancelCard_UserCallBack(CommonTypes.CancelCard_ReturnType returnData);
		public delegate void CancelCastleAttack_UserCallBack(CommonTypes.CancelCastleAttack_ReturnType returnData);
		public delegate void CancelDeleteVillageBuilding_UserCallBack(CommonTypes.CancelDeleteVillageBuilding_ReturnType returnData);
		public delegate void CancelInterdiction_UserCallBack(CommonTypes.CancelInterdiction_ReturnType returnData);
		public delegate void ChangeCastleElementAggressiveDefender_UserCallBack(CommonTypes.ChangeCastleElementAggressiveDefender_ReturnType returnData);
		public delegate void ChangeFactionMotto_UserCallBack(CommonTypes.ChangeFactionMotto_ReturnType returnData);
		public delegate void Chat_Admin_Command_UserCallBack(CommonTypes.Chat_Admin_Command_ReturnType returnData);
		public delegate void Chat_BackFillParishText_UserCallBack(CommonTypes.Chat_BackFillParishText_ReturnType returnData);
		/// <summary>
		/// For this type the field name keeps the inner underscore: chat_Login_UserCallBack.
		/// </summary>
		public delegate void Chat_Login_UserCallBack(CommonTypes.Chat_Login_ReturnType returnData);
		public delegate void Chat_Logout_UserCallBack(CommonTypes.Chat_Logout_ReturnType returnData);
		public delegate void Chat_MarkParishTextRead_UserCallBack(CommonTypes.Chat_MarkParishTextRead_ReturnType returnData);
		public delegate void Chat_ReceiveParishText_UserCallBack(CommonTypes.Chat_ReceiveParishText_ReturnType returnData);
		public delegate void Chat_ReceiveText_UserCallBack(CommonTypes.Chat_ReceiveText_ReturnType returnData);
		public delegate void Chat_SendParishText_UserCallBack(CommonTypes.Chat_SendParishText_ReturnType returnData);
		public delegate void Chat_SendText_UserCallBack(CommonTypes.Chat_SendText_ReturnType returnData);
		public delegate void Chat_SetReceivingState_UserCallBack(CommonTypes.Chat_SetReceivingState_ReturnType returnData);
		public delegate void CheatAddTroops_UserCallBack(CommonTypes.CheatAddTroops_ReturnType returnData);
		public delegate void CheckQuestObjectiveComplete_UserCallBack(CommonTypes.CheckQuestObjectiveComplete_ReturnType returnData);
		public delegate void CompleteAbandonNewQuest_UserCallBack(CommonTypes.CompleteAbandonNewQuest_ReturnType returnData);
		public delegate void CompleteQuest_UserCallBack(CommonTypes.CompleteQuest_ReturnType returnData);
		public delegate void CompleteVillageCastle_UserCallBack(CommonTypes.CompleteVillageCastle_ReturnType returnData);
		public delegate void ConvertVillage_UserCallBack(CommonTypes.ConvertVillage_ReturnType returnData);
		public delegate void CreateFaction_UserCallBack(CommonTypes.CreateFaction_ReturnType returnData);
		public delegate void CreateFactionRelationship_UserCallBack(CommonTypes.CreateFactionRelationship_ReturnType returnData);
		public delegate void CreateForum_UserCallBack(CommonTypes.CreateForum_ReturnType returnData);
		public delegate void CreateHouseRelationship_UserCallBack(CommonTypes.CreateHouseRelationship_ReturnType returnData);
		public delegate void CreateMailFolder_UserCallBack(CommonTypes.CreateMailFolder_ReturnType returnData);
		public delegate void CreateNewUser_UserCallBack(CommonTypes.CreateNewUser_ReturnType returnData);
		public delegate void CreateUserRelationship_UserCallBack(CommonTypes.CreateUserRelationship_ReturnType returnData);
		public delegate void DeleteCastleElement_UserCallBack(CommonTypes.DeleteCastleElement_ReturnType returnData);
		public delegate void DeleteForum_UserCallBack(CommonTypes.DeleteForum_ReturnType returnData);
		public delegate void DeleteForumPost_UserCallBack(CommonTypes.DeleteForumPost_ReturnType returnData);
		public delegate void DeleteForumThread_UserCallBack(CommonTypes.DeleteForumThread_ReturnType returnData);
		public delegate void DeleteMailThread_UserCallBack(CommonTypes.DeleteMailThread_ReturnType returnData);
		public delegate void DeleteReports_UserCallBack(CommonTypes.DeleteReports_ReturnType returnData);
		public delegate void DeleteVillageBuilding_UserCallBack(CommonTypes.DeleteVillageBuilding_ReturnType returnData);
		public delegate void DisbandFaction_UserCallBack(CommonTypes.DisbandFaction_ReturnType returnData);
		public delegate void DisbandPeople_UserCallBack(CommonTypes.DisbandPeople_ReturnType returnData);
		public delegate void DisbandTroops_UserCallBack(CommonTypes.DisbandTroops_ReturnType returnData);
		public delegate void DoResearch_UserCallBack(CommonTypes.DoResearch_ReturnType returnData);
		public delegate void DonateCapitalGoods_UserCallBack(CommonTypes.DonateCapitalGoods_ReturnType returnData);
		public delegate void EndOfTheWorldStats_UserCallBack(CommonTypes.EndOfTheWorldStats_ReturnType returnData);
		public delegate void EndWorld_UserCallBack(CommonTypes.EndWorld_ReturnType returnData);
		public delegate void FactionApplication_UserCallBack(CommonTypes.FactionApplication_ReturnType returnData);
		public delegate void FactionApplicationProcessing_UserCallBack(CommonTypes.FactionApplicationProcessing_ReturnType returnData);
		public delegate void FactionChangeMemberStatus_UserCallBack(CommonTypes.FactionChangeMemberStatus_ReturnType returnData);
		public delegate void FactionLeadershipVote_UserCallBack(CommonTypes.FactionLeadershipVote_ReturnType returnData);
		public delegate void FactionLeave_UserCallBack(CommonTypes.FactionLeave_ReturnType returnData);
		public delegate void FactionReplyToInvite_UserCallBack(CommonTypes.FactionReplyToInvite_ReturnType returnData);
		public delegate void FactionSendInvite_UserCallBack(CommonTypes.FactionSendInvite_ReturnType returnData);
		public delegate void FactionWithdrawInvite_UserCallBack(CommonTypes.FactionWithdrawInvite_ReturnType returnData);
		public delegate void FlagMailRead_UserCallBack(CommonTypes.FlagMailRead_ReturnType returnData);
		public delegate void FlagQuestObjectiveComplete_UserCallBack(CommonTypes.FlagQuestObjectiveComplete_ReturnType returnData);
		public delegate void ForwardReport_UserCallBack(CommonTypes.ForwardReport_ReturnType returnData);
		/// <summary>
		/// A FullTick_ReturnType result is dispatched to fullTick_UserCallBack when that field is
		/// set.
		/// </summary>
		public delegate void FullTick_UserCallBack(CommonTypes.FullTick_ReturnType returnData);
		public delegate void GetActivePeople_UserCallBack(CommonTypes.GetActivePeople_ReturnType returnData);
		public delegate void GetActiveTraders_UserCallBack(CommonTypes.GetActiveTraders_ReturnType returnData);
		public delegate void GetAdminStats_UserCallBack(CommonTypes.GetAdminStats_ReturnType returnData);
		public delegate void GetAllVillageOwnerFactions_UserCallBack(CommonTypes.GetAllVillageOwnerFactions_ReturnType returnData);
		public delegate void GetAreaFactionChanges_UserCallBack(CommonTypes.GetAreaFactionChanges_ReturnType returnData);
		public delegate void GetArmyData_UserCallBack(CommonTypes.GetArmyData_ReturnType returnData);
		public delegate void GetBattleHonourRating_UserCallBack(CommonTypes.GetBattleHonourRating_ReturnType returnData);
		public delegate void GetCapitalBarracksSpace_UserCallBack(CommonTypes.GetCapitalBarracksSpace_ReturnType returnData);
		public delegate void GetCastle_UserCallBack(CommonTypes.GetCastle_ReturnType returnData);
		public delegate void GetCountryElectionInfo_UserCallBack(CommonTypes.GetCountryElectionInfo_ReturnType returnData);
		public delegate void GetCountryFrontPageInfo_UserCallBack(CommonTypes.GetCountryFrontPageInfo_ReturnType returnData);
		public delegate void GetCountyElectionInfo_UserCallBack(CommonTypes.GetCountyElectionInfo_ReturnType returnData);
		public delegate void GetCountyFrontPageInfo_UserCallBack(CommonTypes.GetCountyFrontPageInfo_ReturnType returnData);
		public delegate void GetCurrentElectionInfo_UserCallBack(CommonTypes.GetCurrentElectionInfo_ReturnType returnData);
		public delegate void GetExcommunicationStatus_UserCallBack(CommonTypes.GetExcommunicationStatus_ReturnType returnData);
		public delegate void GetFactionData_UserCallBack(CommonTypes.GetFactionData_ReturnType returnData);
		public delegate void GetForumList_UserCallBack(CommonTypes.GetForumList_ReturnType returnData);
		public delegate void GetForumThread_UserCallBack(CommonTypes.GetForumThread_ReturnType returnData);
		public delegate void GetForumThreadList_UserCallBack(CommonTypes.GetForumThreadList_ReturnType returnData);
		public delegate void GetHistoricalData_UserCallBack(CommonTypes.GetHistoricalData_ReturnType returnData);
		public delegate void GetHouseGloryPoints_UserCallBack(CommonTypes.GetHouseGloryPoints_ReturnType returnData);
		public delegate void GetIngameMessage_UserCallBack(CommonTypes.GetIngameMessage_ReturnType returnData);
		public delegate void GetInvasionInfo_UserCallBack(CommonTypes.GetInvasionInfo_ReturnType returnData);
		public delegate void GetKillStreakData_UserCallBack(CommonTypes.GetKillStreakData_ReturnType returnData);
		public delegate void GetLastAttacker_UserCallBack(CommonTypes.GetLastAttacker_ReturnType returnData);
		public delegate void GetLoginHistory_UserCallBack(CommonTypes.GetLoginHistory_ReturnType returnData);
		public delegate void GetMailFolders_UserCallBack(CommonTypes.GetMailFolders_ReturnType returnData);
		public delegate void GetMailRecipientsHistory_UserCallBack(CommonTypes.GetMailRecipientsHistory_ReturnType returnData);
		public delegate void GetMailThread_UserCallBack(CommonTypes.GetMailThread_ReturnType returnData);
		public delegate void GetMailThreadList_UserCallBack(CommonTypes.GetMailThreadList_ReturnType returnData);
		public delegate void GetMailUserSearch_UserCallBack(CommonTypes.GetMailUserSearch_ReturnType returnData);
		public delegate void GetOtherUserVillageIDList_UserCallBack(CommonTypes.GetOtherUserVillageIDList_ReturnType returnData);
		public delegate void GetParishFrontPageInfo_UserCallBack(CommonTypes.GetParishFrontPageInfo_ReturnType returnData);
		public delegate void GetParishMembersList_UserCallBack(CommonTypes.GetParishMembersList_ReturnType returnData);
		public delegate void GetPreVassalInfo_UserCallBack(CommonTypes.GetPreVassalInfo_ReturnType returnData);
		public delegate void GetProvinceElectionInfo_UserCallBack(CommonTypes.GetProvinceElectionInfo_ReturnType returnData);
		public delegate void GetProvinceFrontPageInfo_UserCallBack(CommonTypes.GetProvinceFrontPageInfo_ReturnType returnData);
		public delegate void GetQuestData_UserCallBack(CommonTypes.GetQuestData_ReturnType returnData);
		public delegate void GetQuestStatus_UserCallBack(CommonTypes.GetQuestStatus_ReturnType returnData);
		public delegate void GetReport_UserCallBack(CommonTypes.GetReport_ReturnType returnData);
		public delegate void GetReportsList_UserCallBack(CommonTypes.GetReportsList_ReturnType returnData);
		public delegate void GetResearchData_UserCallBack(CommonTypes.GetResearchData_ReturnType returnData);
		public delegate void GetResourceLevel_UserCallBack(CommonTypes.GetResourceLevel_ReturnType returnData);
		public delegate void GetStockExchangeData_UserCallBack(CommonTypes.GetStockExchangeData_ReturnType returnData);
		public delegate void GetUserIDFromName_UserCallBack(CommonTypes.GetUserIDFromName_ReturnType returnData);
		public delegate void GetUserPeople_UserCallBack(CommonTypes.GetUserPeople_ReturnType returnData);
		public delegate void GetUserTraders_UserCallBack(CommonTypes.GetUserTraders_ReturnType returnData);
		public delegate void GetUserVillages_UserCallBack(CommonTypes.GetUserVillages_ReturnType returnData);
		public delegate void GetVassalArmyInfo_UserCallBack(CommonTypes.GetVassalArmyInfo_ReturnType returnData);
		public delegate void GetViewFactionData_UserCallBack(CommonTypes.GetViewFactionData_ReturnType returnData);
		public delegate void GetViewHouseData_UserCallBack(CommonTypes.GetViewHouseData_ReturnType returnData);
		public delegate void GetVillageBuildingsList_UserCallBack(CommonTypes.GetVillageBuildingsList_ReturnType returnData);
		public delegate void GetVillageFactionChanges_UserCallBack(CommonTypes.GetVillageFactionChanges_ReturnType returnData);
		public delegate void GetVillageInfoForDonateCapitalGoods_UserCallBack(CommonTypes.GetVillageInfoForDonateCapitalGoods_ReturnType returnData);
		public delegate void GetVillageNames_UserCallBack(CommonTypes.GetVillageNames_ReturnType returnData);
		public delegate void GetVillageRankTaxTree_UserCallBack(CommonTypes.GetVillageRankTaxTree_ReturnType returnData);
		public delegate void GetVillageStartLocations_UserCallBack(CommonTypes.GetVillageStartLocations_ReturnType returnData);
		public delegate void GiveForumAccess_UserCallBack(CommonTypes.GiveForumAccess_ReturnType returnData);
		public delegate void HandleVassalRequest_UserCallBack(CommonTypes.HandleVassalRequest_ReturnType returnData);
		public delegate void HouseVote_UserCallBack(CommonTypes.HouseVote_ReturnType returnData);
		public delegate void HouseVoteHouseLeader_UserCallBack(CommonTypes.HouseVoteHouseLeader_ReturnType returnData);
		public delegate void InitialiseFreeCards_UserCallBack(CommonTypes.InitialiseFreeCards_ReturnType returnData);
		public delegate void LaunchCastleAttack_UserCallBack(CommonTypes.LaunchCastleAttack_ReturnType returnData);
		public delegate void LeaderBoard_UserCallBack(CommonTypes.LeaderBoard_ReturnType returnData);
		public delegate void LeaderBoardSearch_UserCallBack(CommonTypes.LeaderBoardSearch_ReturnType returnData);
		public delegate void LeaveHouse_UserCallBack(CommonTypes.LeaveHouse_ReturnType returnData);
		public delegate void LogOut_UserCallBack(CommonTypes.LogOut_ReturnType returnData);
		public delegate void LoginUser_UserCallBack(CommonTypes.LoginUser_ReturnType returnData);
		/// <summary>
		/// Takes the same reply type that ProfileLoginWindow.installLoginInfo reads.
		/// </summary>
		public delegate void LoginUserGuid_UserCallBack(CommonTypes.LoginUserGuid_ReturnType returnData);
		public delegate void MakeCountryVote_UserCallBack(CommonTypes.MakeCountryVote_ReturnType returnData);
		public delegate void MakeCountyVote_UserCallBack(CommonTypes.MakeCountyVote_ReturnType returnData);
		public delegate void MakeParishVote_UserCallBack(CommonTypes.MakeParishVote_ReturnType returnData);
		public delegate void MakePeople_UserCallBack(CommonTypes.MakePeople_ReturnType returnData);
		public delegate void MakeProvinceVote_UserCallBack(CommonTypes.MakeProvinceVote_ReturnType returnData);
		public delegate void MakeTroop_UserCallBack(CommonTypes.MakeTroop_ReturnType returnData);
		public delegate void ManageReportFolders_UserCallBack(CommonTypes.ManageReportFolders_ReturnType returnData);
		public delegate void MemorizeCastleTroops_UserCallBack(CommonTypes.MemorizeCastleTroops_ReturnType returnData);
		public delegate void MobileTutorial_UserCallBack(CommonTypes.MobileTutorial_ReturnType returnData);
		public delegate void MobileTutorialAdvisor_UserCallBack(CommonTypes.MobileTutorialAdvisor_ReturnType returnData);
		public delegate void MoveToMailFolder_UserCallBack(CommonTypes.MoveToMailFolder_ReturnType returnData);
		public delegate void MoveVillageBuilding_UserCallBack(CommonTypes.MoveVillageBuilding_ReturnType returnData);
		public delegate void NewForumThread_UserCallBack(CommonTypes.NewForumThread_ReturnType returnData);
		public delegate void ParishWallDetailInfo_UserCallBack(CommonTypes.ParishWallDetailInfo_ReturnType returnData);
		public delegate void PlaceVillageBuilding_UserCallBack(CommonTypes.PlaceVillageBuilding_ReturnType returnData);
		public delegate void PostToForumThread_UserCallBack(CommonTypes.PostToForumThread_ReturnType returnData);
		public delegate void PreAttackSetup_UserCallBack(CommonTypes.PreAttackSetup_ReturnType returnData);
		public delegate void PreValidateCardToBePlayed_UserCallBack(CommonTypes.PreValidateCardToBePlayed_ReturnType returnData);
		/// <summary>
		/// The result types of these user callbacks are the return types of the remoting delegates
		/// below.
		/// </summary>
		public delegate void PremiumOverview_UserCallBack(CommonTypes.PremiumOverview_ReturnType returnData);

		/// <summary>
		/// Each remoting delegate takes the user ID and the session ID first, as the HTTP calls
		/// above do. Its return type selects the user callback in processData.
		/// </summary>
		public delegate CommonTypes.AchievementProgress_ReturnType RemoteAsyncDelegate_AchievementProgress(int userID, int sessionID);
		/// <summary>
		/// Besides the element's type and position, this call carries the wall end point,
		/// reinforcement flags, a two-dimensional byte array and lists of troops to delete and
		/// move, all in this order.
		/// </summary>
		public delegate CommonTypes.AddCastleElement_ReturnType RemoteAsyncDelegate_AddCastleElement(int userID, int sessionID, int villageID, int elementType, int xPos, int yPos, long clientElementNumber, int wallEndX, int wallEndY, bool reinforcement, bool vassalReinforcement, byte[,] elementList, long[] troopsToDelete, MoveElementData[] troopsToMove);
		public delegate CommonTypes.AddUserToFavourites_ReturnType RemoteAsyncDelegate_AddUserToFavourites(int userID, int sessionID, string userName, bool doRemove);
		public delegate CommonTypes.ArmyAttack_ReturnType RemoteAsyncDelegate_ArmyAttack(int userID, int sessionID, int armyID, int targetVillageID, int attackType);
		public delegate CommonTypes.AutoRepairCastle_ReturnType RemoteAsyncDelegate_AutoRepairCastle(int userID, int sessionID, int villageID);
		public delegate CommonTypes.BreakLiegeLord_ReturnType RemoteAsyncDelegate_BreakLiegeLord(int userID, int sessionID, int liegeVillageID, int targetVillage);
		public delegate CommonTypes.BreakVassalage_ReturnType RemoteAsyncDelegate_BreakVassalage(int userID, int sessionID, int liegeVillageID, int targetVillage);
		public delegate CommonTypes.BuyResearchPoint_ReturnType RemoteAsyncDelegate_BuyResearchPoint(int userID, int sessionID);
		public delegate CommonTypes.BuyVillage_ReturnType RemoteAsyncDelegate_BuyVillage(int userID, int sessionID, int fromVillageID, int villageID, int mapType, long startChangePos, bool peaceTime);
		public delegate CommonTypes.CancelCard_ReturnType RemoteAsyncDelegate_CancelCard(int userID, int sessionID, int card);
		/// <summary>
		/// Here the army ID is a long, while ArmyAttack takes an int army ID.
		/// </summary>
		public delegate CommonTypes.CancelCastleAttack_ReturnType RemoteAsyncDelegate_CancelCastleAttack(int userID, int sessionID, long armyID);
		public delegate CommonTypes.CancelDeleteVillageBuilding_ReturnType RemoteAsyncDelegate_CancelDeleteVillageBuilding(int userID, int sessionID, int villageID, long buildingID);
		public delegate CommonTypes.CancelInterdiction_ReturnType RemoteAsyncDelegate_CancelInterdiction(int userID, int sessionID, int villageID);
		public delegate CommonTypes.ChangeCastleElementAggressiveDefender_ReturnType RemoteAsyncDelegate_ChangeCastleElementAggressiveDefender(int userID, int sessionID, int villageID, long[] elementNumber, bool state);
		public delegate CommonTypes.ChangeFactionMotto_ReturnType RemoteAsyncDelegate_ChangeFactionMotto(int userID, int sessionID, string factionName, string factionNameAbrv, string motto, int flagData);
		/// <summary>
		/// Besides the parish and sub-page, this call sends the oldest ID and time already
		/// downloaded, so the server can return text older than both.
		/// </summary>
		public delegate CommonTypes.Chat_BackFillParishText_ReturnType RemoteAsyncDelegate_Chat_BackFillParishText(int userID, int sessionID, int parishID, int subPage, long oldestIDDownloaded, DateTime oldestTime, bool filter);
		public delegate CommonTypes.Chat_Login_ReturnType RemoteAsyncDelegate_Chat_Login(int userID, int sessionID);
		public delegate CommonTypes.Chat_Logout_ReturnType RemoteAsyncDelegate_Chat_Logout(int userID, int sessionID);
		public delegate CommonTypes.Chat_MarkParishTextRead_ReturnType RemoteAsyncDelegate_Chat_MarkParishTextRead(int userID, int sessionID, int parishID, int pageID, long readID);
		public delegate CommonTypes.Chat_ReceiveParishText_ReturnType RemoteAsyncDelegate_Chat_ReceiveParishText(int userID, int sessionID, int parishID, DateTime lastTime, bool filter);
		/// <summary>
		/// The rooms to register go as a List of Chat_RoomID, and changeRooms is passed with them.
		/// </summary>
		public delegate CommonTypes.Chat_ReceiveText_ReturnType RemoteAsyncDelegate_Chat_ReceiveText(int userID, int sessionID, List<Chat_RoomID> roomsToRegister, bool changeRooms, bool filter);
		/// <summary>
		/// Sends the text with the parish, the sub-forum and the last time seen, plus the filter
		/// flag used by the other chat calls.
		/// </summary>
		public delegate CommonTypes.Chat_SendParishText_ReturnType RemoteAsyncDelegate_Chat_SendParishText(int userID, int sessionID, int parishID, int subForumID, string text, DateTime lastTime, bool filter);
	}
}
