namespace Kingdoms
{
   public partial class RemoteServices
   {
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call Chat_SendText
      /// </summary>
      public delegate CommonTypes.Chat_SendText_ReturnType RemoteAsyncDelegate_Chat_SendText(int userID,int sessionID,int roomType,int roomID,string text,bool filter);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call Chat_SetReceivingState
      /// </summary>
      public delegate CommonTypes.Chat_SetReceivingState_ReturnType RemoteAsyncDelegate_Chat_SetReceivingState(int userID,int sessionID,bool state);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call CheatAddTroops
      /// </summary>
      public delegate CommonTypes.CheatAddTroops_ReturnType RemoteAsyncDelegate_CheatAddTroops(int userID,int sessionID,int villageID,int troopType,int numToMake);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call CheckQuestObjectiveComplete
      /// </summary>
      public delegate CommonTypes.CheckQuestObjectiveComplete_ReturnType RemoteAsyncDelegate_CheckQuestObjectiveComplete(int userID,int sessionID,int quest);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call CompleteAbandonNewQuest
      /// </summary>
      public delegate CommonTypes.CompleteAbandonNewQuest_ReturnType RemoteAsyncDelegate_CompleteAbandonNewQuest(int userID,int sessionID,int questID,bool abandon,bool glory,int villageID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call CompleteQuest
      /// </summary>
      public delegate CommonTypes.CompleteQuest_ReturnType RemoteAsyncDelegate_CompleteQuest(int userID,int sessionID,int quest);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call CompleteVillageCastle
      /// </summary>
      public delegate CommonTypes.CompleteVillageCastle_ReturnType RemoteAsyncDelegate_CompleteVillageCastle(int userID,int sessionID,int villageID,int mode);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call ConvertVillage
      /// </summary>
      public delegate CommonTypes.ConvertVillage_ReturnType RemoteAsyncDelegate_ConvertVillage(int userID,int sessionID,int villageID,int mapType);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call CreateFaction
      /// </summary>
      public delegate CommonTypes.CreateFaction_ReturnType RemoteAsyncDelegate_CreateFaction(int userID,int sessionID,string factionName,string factionNameabrv,string factionMotto,int flagdata);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call CreateFactionRelationship
      /// </summary>
      public delegate CommonTypes.CreateFactionRelationship_ReturnType RemoteAsyncDelegate_CreateFactionRelationship(int userID,int sessionID,int targetFactionID,int relationship);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call CreateForum
      /// </summary>
      public delegate CommonTypes.CreateForum_ReturnType RemoteAsyncDelegate_CreateForum(int userID,int sessionID,int areaID,int areaType,string name);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call CreateHouseRelationship
      /// </summary>
      public delegate CommonTypes.CreateHouseRelationship_ReturnType RemoteAsyncDelegate_CreateHouseRelationship(int userID,int sessionID,int targetHouseID,int relationship);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call CreateMailFolder
      /// </summary>
      public delegate CommonTypes.CreateMailFolder_ReturnType RemoteAsyncDelegate_CreateMailFolder(int userID,int sessionID,string folderName);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call CreateNewUser
      /// </summary>
      public delegate CommonTypes.CreateNewUser_ReturnType RemoteAsyncDelegate_CreateNewUser(string username,string password,string realname,string emailaddress,int versionNo,string securityString);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call CreateUserRelationship
      /// </summary>
      public delegate CommonTypes.CreateUserRelationship_ReturnType RemoteAsyncDelegate_CreateUserRelationship(int userID,int sessionID,int targetUserID,int relationship);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call DeleteCastleElement
      /// </summary>
      public delegate CommonTypes.DeleteCastleElement_ReturnType RemoteAsyncDelegate_DeleteCastleElement(int userID,int sessionID,int villageID,long elementNumber,System.Collections.Generic.List<long> elementList);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call DeleteForum
      /// </summary>
      public delegate CommonTypes.DeleteForum_ReturnType RemoteAsyncDelegate_DeleteForum(int userID,int sessionID,int areaID,int areaType,long forumID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call DeleteForumPost
      /// </summary>
      public delegate CommonTypes.DeleteForumPost_ReturnType RemoteAsyncDelegate_DeleteForumPost(int userID,int sessionID,int areaID,int areaType,string forumTitle,long forumID,long forumThreadID,long forumPostID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call DeleteForumThread
      /// </summary>
      public delegate CommonTypes.DeleteForumThread_ReturnType RemoteAsyncDelegate_DeleteForumThread(int userID,int sessionID,int areaID,int areaType,string forumTitle,long forumID,long forumThreadID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call DeleteMailThread
      /// </summary>
      public delegate CommonTypes.DeleteMailThread_ReturnType RemoteAsyncDelegate_DeleteMailThread(int userID,int sessionID,long threadID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call DeleteReports
      /// </summary>
      public delegate CommonTypes.DeleteReports_ReturnType RemoteAsyncDelegate_DeleteReports(int userID,int sessionID,int mode,long[] reportsToDelete,long folderID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call DeleteVillageBuilding
      /// </summary>
      public delegate CommonTypes.DeleteVillageBuilding_ReturnType RemoteAsyncDelegate_DeleteVillageBuilding(int userID,int sessionID,int villageID,long buildingID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call DisbandFaction
      /// </summary>
      public delegate CommonTypes.DisbandFaction_ReturnType RemoteAsyncDelegate_DisbandFaction(int userID,int sessionID,int factionID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call DisbandPeople
      /// </summary>
      public delegate CommonTypes.DisbandPeople_ReturnType RemoteAsyncDelegate_DisbandPeople(int userID,int sessionID,int villageID,int troopType,int amount);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call DisbandTroops
      /// </summary>
      public delegate CommonTypes.DisbandTroops_ReturnType RemoteAsyncDelegate_DisbandTroops(int userID,int sessionID,int villageID,int troopType,int amount);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call DoResearch
      /// </summary>
      public delegate CommonTypes.DoResearch_ReturnType RemoteAsyncDelegate_DoResearch(int userID,int sessionID,int researchType,int queuePos);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call DonateCapitalGoods
      /// </summary>
      public delegate CommonTypes.DonateCapitalGoods_ReturnType RemoteAsyncDelegate_DonateCapitalGoods(int userID,int sessionID,int targetVillageID,int sourceVillageID,int resourceType,int amount,int buildingType,long targetBuildingID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call EndOfTheWorldStats
      /// </summary>
      public delegate CommonTypes.EndOfTheWorldStats_ReturnType RemoteAsyncDelegate_EndOfTheWorldStats(int userID,int sessionsID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call EndWorld
      /// </summary>
      public delegate CommonTypes.EndWorld_ReturnType RemoteAsyncDelegate_EndWorld(int userID,int sessionsID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call FactionApplication
      /// </summary>
      public delegate CommonTypes.FactionApplication_ReturnType RemoteAsyncDelegate_FactionApplication(int userID,int sessionID,int factionID,bool cancel);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call FactionApplicationProcessing
      /// </summary>
      public delegate CommonTypes.FactionApplicationProcessing_ReturnType RemoteAsyncDelegate_FactionApplicationProcessing(int userID,int sessionID,int otherUserID,bool accept,bool reject,bool setMode);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call FactionChangeMemberStatus
      /// </summary>
      public delegate CommonTypes.FactionChangeMemberStatus_ReturnType RemoteAsyncDelegate_FactionChangeMemberStatus(int userID,int sessionID,int memberUserID,int targetRank);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call FactionLeadershipVote
      /// </summary>
      public delegate CommonTypes.FactionLeadershipVote_ReturnType RemoteAsyncDelegate_FactionLeadershipVote(int userID,int sessionID,int factionID,int votedID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call FactionLeave
      /// </summary>
      public delegate CommonTypes.FactionLeave_ReturnType RemoteAsyncDelegate_FactionLeave(int userID,int sessionID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call FactionReplyToInvite
      /// </summary>
      public delegate CommonTypes.FactionReplyToInvite_ReturnType RemoteAsyncDelegate_FactionReplyToInvite(int userID,int sessionID,int factionID,bool accept);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call FactionSendInvite
      /// </summary>
      public delegate CommonTypes.FactionSendInvite_ReturnType RemoteAsyncDelegate_FactionSendInvite(int userID,int sessionID,string targetUser);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call FactionWithdrawInvite
      /// </summary>
      public delegate CommonTypes.FactionWithdrawInvite_ReturnType RemoteAsyncDelegate_FactionWithdrawInvite(int userID,int sessionID,int targetUserID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call FlagMailRead
      /// </summary>
      public delegate CommonTypes.FlagMailRead_ReturnType RemoteAsyncDelegate_FlagMailRead(int userID,int sessionID,long mailID,long threadID,bool asRead);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call FlagQuestObjectiveComplete
      /// </summary>
      public delegate CommonTypes.FlagQuestObjectiveComplete_ReturnType RemoteAsyncDelegate_FlagQuestObjectiveComplete(int userID,int sessionID,int objective);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call ForwardReport
      /// </summary>
      public delegate CommonTypes.ForwardReport_ReturnType RemoteAsyncDelegate_ForwardReport(int userID,int sessionID,long reportID,string[] recipients);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call FullTick
      /// </summary>
      public delegate CommonTypes.FullTick_ReturnType RemoteAsyncDelegate_FullTick(int userID,int sessionID,long startChangePos,long regionStartPos,long countyStartPos,long provinceStartPos,long countryStartPos,bool registerSession,long villageNamePos,long factionsChangePos,System.DateTime lastTraderTime,System.DateTime lastPeopleTime,long parishFlagsPos,long countyFlagsPos,long provinceFlagsPos,long countryFlagsPos,long highestArmyID,int mode,bool fullMode);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetActivePeople
      /// </summary>
      public delegate CommonTypes.GetActivePeople_ReturnType RemoteAsyncDelegate_GetActivePeople(int userID,int sessionID,System.DateTime lastTime);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetActiveTraders
      /// </summary>
      public delegate CommonTypes.GetActiveTraders_ReturnType RemoteAsyncDelegate_GetActiveTraders(int userID,int sessionID,System.DateTime lastTime);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetAdminStats
      /// </summary>
      public delegate CommonTypes.GetAdminStats_ReturnType RemoteAsyncDelegate_GetAdminStats(int userID,int sessionID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetAllVillageOwnerFactions
      /// </summary>
      public delegate CommonTypes.GetAllVillageOwnerFactions_ReturnType RemoteAsyncDelegate_GetAllVillageOwnerFactions(int userID,int sessionID,int sendIndex);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetAreaFactionChanges
      /// </summary>
      public delegate CommonTypes.GetAreaFactionChanges_ReturnType RemoteAsyncDelegate_GetAreaFactionChanges(int userID,int sessionID,long regionStartPos,long countyStartPos,long provinceStartPos,long countryStartPos,long parishFlagsPos,long countyFlagsPos,long provinceFlagsPos,long countryFlagsPos);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetArmyData
      /// </summary>
      public delegate CommonTypes.GetArmyData_ReturnType RemoteAsyncDelegate_GetArmyData(int userID,int sessionID,long highestSeendID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetBattleHonourRating
      /// </summary>
      public delegate CommonTypes.GetBattleHonourRating_ReturnType RemoteAsyncDelegate_GetBattleHonourRating(int userID,int sessionID,int attackedVillage);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetCapitalBarracksSpace
      /// </summary>
      public delegate CommonTypes.GetCapitalBarracksSpace_ReturnType RemoteAsyncDelegate_GetCapitalBarracksSpace(int userID,int sessionID,int sourceVillageID,int targetVillageID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetCastle
      /// </summary>
      public delegate CommonTypes.GetCastle_ReturnType RemoteAsyncDelegate_GetCastle(int userID,int sessionID,int villageID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetCountryElectionInfo
      /// </summary>
      public delegate CommonTypes.GetCountryElectionInfo_ReturnType RemoteAsyncDelegate_GetCountryElectionInfo(int userID,int sessionID,int villageID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetCountryFrontPageInfo
      /// </summary>
      public delegate CommonTypes.GetCountryFrontPageInfo_ReturnType RemoteAsyncDelegate_GetCountryFrontPageInfo(int userID,int sessionID,int villageID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetCountyElectionInfo
      /// </summary>
      public delegate CommonTypes.GetCountyElectionInfo_ReturnType RemoteAsyncDelegate_GetCountyElectionInfo(int userID,int sessionID,int villageID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetCountyFrontPageInfo
      /// </summary>
      public delegate CommonTypes.GetCountyFrontPageInfo_ReturnType RemoteAsyncDelegate_GetCountyFrontPageInfo(int userID,int sessionID,int villageID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetCurrentElectionInfo
      /// </summary>
      public delegate CommonTypes.GetCurrentElectionInfo_ReturnType RemoteAsyncDelegate_GetCurrentElectionInfo(int userID,int sessionID,int areaID,int areaType);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetExcommunicationStatus
      /// </summary>
      public delegate CommonTypes.GetExcommunicationStatus_ReturnType RemoteAsyncDelegate_GetExcommunicationStatus(int userID,int sessionID,int villageID,int targetVillageID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetFactionData
      /// </summary>
      public delegate CommonTypes.GetFactionData_ReturnType RemoteAsyncDelegate_GetFactionData(int userID,int sessionID,int factionID,long factionChangesPos);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetForumList
      /// </summary>
      public delegate CommonTypes.GetForumList_ReturnType RemoteAsyncDelegate_GetForumList(int userID,int sessionID,int areaID,int areaType);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetForumThread
      /// </summary>
      public delegate CommonTypes.GetForumThread_ReturnType RemoteAsyncDelegate_GetForumThread(int userID,int sessionID,long forumID,long threadID,System.DateTime lastGet,bool forceGet);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetForumThreadList
      /// </summary>
      public delegate CommonTypes.GetForumThreadList_ReturnType RemoteAsyncDelegate_GetForumThreadList(int userID,int sessionID,long forumID,System.DateTime lastGet,bool forceGet);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetHistoricalData
      /// </summary>
      public delegate CommonTypes.GetHistoricalData_ReturnType RemoteAsyncDelegate_GetHistoricalData(int userID,int sessionID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetHouseGloryPoints
      /// </summary>
      public delegate CommonTypes.GetHouseGloryPoints_ReturnType RemoteAsyncDelegate_GetHouseGloryPoints(int userID,int sessionID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetIngameMessage
      /// </summary>
      public delegate CommonTypes.GetIngameMessage_ReturnType RemoteAsyncDelegate_GetIngameMessage(int userID,int sessionID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetInvasionInfo
      /// </summary>
      public delegate CommonTypes.GetInvasionInfo_ReturnType RemoteAsyncDelegate_GetInvasionInfo(int userID,int sessionID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetKillStreakData
      /// </summary>
      public delegate CommonTypes.GetKillStreakData_ReturnType RemoteAsyncDelegate_GetKillStreakData(int userID,int sessionsID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetLastAttacker
      /// </summary>
      public delegate CommonTypes.GetLastAttacker_ReturnType RemoteAsyncDelegate_GetLastAttacker(int userID,int sessionID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetLoginHistory
      /// </summary>
      public delegate CommonTypes.GetLoginHistory_ReturnType RemoteAsyncDelegate_GetLoginHistory(int userID,int sessionID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetMailFolders
      /// </summary>
      public delegate CommonTypes.GetMailFolders_ReturnType RemoteAsyncDelegate_GetMailFolders(int userID,int sessionID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetMailRecipientsHistory
      /// </summary>
      public delegate CommonTypes.GetMailRecipientsHistory_ReturnType RemoteAsyncDelegate_GetMailRecipientsHistory(int userID,int sessionID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetMailThread
      /// </summary>
      public delegate CommonTypes.GetMailThread_ReturnType RemoteAsyncDelegate_GetMailThread(int userID,int sessionID,long threadID,int localCount,long highestSegmentID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetMailThreadList
      /// </summary>
      public delegate CommonTypes.GetMailThreadList_ReturnType RemoteAsyncDelegate_GetMailThreadList(int userID,int sessionID,bool initialRequest,int retrieveMode,System.DateTime lastRetrieved);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetMailUserSearch
      /// </summary>
      public delegate CommonTypes.GetMailUserSearch_ReturnType RemoteAsyncDelegate_GetMailUserSearch(int userID,int sessionID,string filter);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetOtherUserVillageIDList
      /// </summary>
      public delegate CommonTypes.GetOtherUserVillageIDList_ReturnType RemoteAsyncDelegate_GetOtherUserVillageIDList(int userID,string userName,int sessionID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetParishFrontPageInfo
      /// </summary>
      public delegate CommonTypes.GetParishFrontPageInfo_ReturnType RemoteAsyncDelegate_GetParishFrontPageInfo(int userID,int sessionID,int villageID,System.DateTime lastTime);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetParishMembersList
      /// </summary>
      public delegate CommonTypes.GetParishMembersList_ReturnType RemoteAsyncDelegate_GetParishMembersList(int userID,int sessionID,int villageID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetPreVassalInfo
      /// </summary>
      public delegate CommonTypes.GetPreVassalInfo_ReturnType RemoteAsyncDelegate_GetPreVassalInfo(int userID,int sessionID,int yourVillageID,int targetVillageID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetProvinceElectionInfo
      /// </summary>
      public delegate CommonTypes.GetProvinceElectionInfo_ReturnType RemoteAsyncDelegate_GetProvinceElectionInfo(int userID,int sessionID,int villageID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetProvinceFrontPageInfo
      /// </summary>
      public delegate CommonTypes.GetProvinceFrontPageInfo_ReturnType RemoteAsyncDelegate_GetProvinceFrontPageInfo(int userID,int sessionID,int villageID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetQuestData
      /// </summary>
      public delegate CommonTypes.GetQuestData_ReturnType RemoteAsyncDelegate_GetQuestData(int userID,int sessionID,bool full);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetQuestStatus
      /// </summary>
      public delegate CommonTypes.GetQuestStatus_ReturnType RemoteAsyncDelegate_GetQuestStatus(int userID,int sessionID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetReport
      /// </summary>
      public delegate CommonTypes.GetReport_ReturnType RemoteAsyncDelegate_GetReport(int userID,int sessionID,long reportID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetReportsList
      /// </summary>
      public delegate CommonTypes.GetReportsList_ReturnType RemoteAsyncDelegate_GetReportsList(int userID,int sessionID,int readFilter,int[] typeFilters,long folderID,long clientHighest);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetResearchData
      /// </summary>
      public delegate CommonTypes.GetResearchData_ReturnType RemoteAsyncDelegate_GetResearchData(int userID,int sessionID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetResourceLevel
      /// </summary>
      public delegate CommonTypes.GetResourceLevel_ReturnType RemoteAsyncDelegate_GetResourceLevel(int userID,int sessionID,int villageID,int buildingType);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetStockExchangeData
      /// </summary>
      public delegate CommonTypes.GetStockExchangeData_ReturnType RemoteAsyncDelegate_GetStockExchangeData(int userID,int sessionID,int villageID,bool stockExchange,int[] closeVillages);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetUserIDFromName
      /// </summary>
      public delegate CommonTypes.GetUserIDFromName_ReturnType RemoteAsyncDelegate_GetUserIDFromName(int userID,int sessionID,string targetUser);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetUserPeople
      /// </summary>
      public delegate CommonTypes.GetUserPeople_ReturnType RemoteAsyncDelegate_GetUserPeople(int userID,int sessionID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetUserTraders
      /// </summary>
      public delegate CommonTypes.GetUserTraders_ReturnType RemoteAsyncDelegate_GetUserTraders(int userID,int sessionID,int villageID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetUserVillages
      /// </summary>
      public delegate CommonTypes.GetUserVillages_ReturnType RemoteAsyncDelegate_GetUserVillages(int userID,int sessionID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetVassalArmyInfo
      /// </summary>
      public delegate CommonTypes.GetVassalArmyInfo_ReturnType RemoteAsyncDelegate_GetVassalArmyInfo(int userID,int sessionID,int vassalVillageID,int mode,int attackedVillage);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetViewFactionData
      /// </summary>
      public delegate CommonTypes.GetViewFactionData_ReturnType RemoteAsyncDelegate_GetViewFactionData(int userID,int sessionID,int factionID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetViewHouseData
      /// </summary>
      public delegate CommonTypes.GetViewHouseData_ReturnType RemoteAsyncDelegate_GetViewHouseData(int userID,int sessionID,int houseID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetVillageBuildingsList
      /// </summary>
      public delegate CommonTypes.GetVillageBuildingsList_ReturnType RemoteAsyncDelegate_GetVillageBuildingsList(int userID,int sessionID,int villageID,bool fullUpdate,bool viewOnly,bool needParishPeople);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetVillageFactionChanges
      /// </summary>
      public delegate CommonTypes.GetVillageFactionChanges_ReturnType RemoteAsyncDelegate_GetVillageFactionChanges(int userID,int sessionID,long startChangePos,long factionsChangePos,int sendIndex);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetVillageInfoForDonateCapitalGoods
      /// </summary>
      public delegate CommonTypes.GetVillageInfoForDonateCapitalGoods_ReturnType RemoteAsyncDelegate_GetVillageInfoForDonateCapitalGoods(int userID,int sessionID,int parishCapitalID,int targetBuildingType);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetVillageNames
      /// </summary>
      public delegate CommonTypes.GetVillageNames_ReturnType RemoteAsyncDelegate_GetVillageNames(int userID,int sessionID,long currentPos,int sendIndex);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetVillageRankTaxTree
      /// </summary>
      public delegate CommonTypes.GetVillageRankTaxTree_ReturnType RemoteAsyncDelegate_GetVillageRankTaxTree(int userID,int sessionID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GetVillageStartLocations
      /// </summary>
      public delegate CommonTypes.GetVillageStartLocations_ReturnType RemoteAsyncDelegate_GetVillageStartLocations(int userID,int sessionID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call GiveForumAccess
      /// </summary>
      public delegate CommonTypes.GiveForumAccess_ReturnType RemoteAsyncDelegate_GiveForumAccess(int userID,int sessionID,long forumID,int[] users);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call HandleVassalRequest
      /// </summary>
      public delegate CommonTypes.HandleVassalRequest_ReturnType RemoteAsyncDelegate_HandleVassalRequest(int userID,int sessionID,int command,int liegeLordVillageID,int vassalVillageID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call HouseVote
      /// </summary>
      public delegate CommonTypes.HouseVote_ReturnType RemoteAsyncDelegate_HouseVote(int userID,int sessionID,int factionID,int houseID,int targetFaction,bool application,bool vote,long factionsChangePos);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call HouseVoteHouseLeader
      /// </summary>
      public delegate CommonTypes.HouseVoteHouseLeader_ReturnType RemoteAsyncDelegate_HouseVoteHouseLeader(int userID,int sessionID,int factionID,int houseID,int leaderVote,long factionsChangePos);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call InitialiseFreeCards
      /// </summary>
      public delegate CommonTypes.InitialiseFreeCards_ReturnType RemoteAsyncDelegate_InitialiseFreeCards(int userID,int sessionID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call LaunchCastleAttack
      /// </summary>
      public delegate CommonTypes.LaunchCastleAttack_ReturnType RemoteAsyncDelegate_LaunchCastleAttack(int userID,int sessionID,int parentOfAttackingVillageID,int targetVillageID,int sourceVillageID,byte[] attackersMap,int numPeasants,int numArchers,int numPikemen,int numSwordsmen,int numCatapults,int attackType,int pillagePercent,int CaptainsCommand,int numCaptains);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call LeaderBoard
      /// </summary>
      public delegate CommonTypes.LeaderBoard_ReturnType RemoteAsyncDelegate_LeaderBoard(int userID,int sessionID,int mode,int minValue,int maxValue,System.DateTime lastUpdate);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call LeaderBoardSearch
      /// </summary>
      public delegate CommonTypes.LeaderBoardSearch_ReturnType RemoteAsyncDelegate_LeaderBoardSearch(int userID,int sessionID,int category,string searchString,System.DateTime lastUpdate);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call LeaveHouse
      /// </summary>
      public delegate CommonTypes.LeaveHouse_ReturnType RemoteAsyncDelegate_LeaveHouse(int userID,int sessionID,int factionID,int houseID,long factionsChangePos);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call LogOut
      /// </summary>
      public delegate CommonTypes.LogOut_ReturnType RemoteAsyncDelegate_LogOut(int userID,int sessionID,bool manual,bool autoScout,bool autoTrade,bool autoAttack,bool autoAttackWolf,bool autoAttackBandit,bool autoAttackAI,int resourceType,int percent,bool autoRecruit,bool autoRecruitPeasant,bool autoRecruitArchers,bool autoRecruitPikemen,bool autoRecruitSwordsmen,bool autoRecruitCatapults,int autoRecruitPeasant_Cap,int autoRecruitArchers_Cap,int autoRecruitPikemen_Cap,int autoRecruitSwordsmen_Cap,int autoRecruitCatapults_Cap);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call LoginUser
      /// </summary>
      public delegate CommonTypes.LoginUser_ReturnType RemoteAsyncDelegate_LoginUser(string username,string password,int versionNo,string verificationString,bool needVillageData);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call LoginUserGuid
      /// </summary>
      public delegate CommonTypes.LoginUserGuid_ReturnType RemoteAsyncDelegate_LoginUserGuid(string userName,string userGuid,string sessionGuid,bool needVillageData,int versionID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call MakeCountryVote
      /// </summary>
      public delegate CommonTypes.MakeCountryVote_ReturnType RemoteAsyncDelegate_MakeCountryVote(int userID,int sessionID,int villageID,int votedUserID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call MakeCountyVote
      /// </summary>
      public delegate CommonTypes.MakeCountyVote_ReturnType RemoteAsyncDelegate_MakeCountyVote(int userID,int sessionID,int villageID,int votedUserID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call MakeParishVote
      /// </summary>
      public delegate CommonTypes.MakeParishVote_ReturnType RemoteAsyncDelegate_MakeParishVote(int userID,int sessionID,int villageID,int votedUserID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call MakePeople
      /// </summary>
      public delegate CommonTypes.MakePeople_ReturnType RemoteAsyncDelegate_MakePeople(int userID,int sessionID,int villageIDF,int personType);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call MakeProvinceVote
      /// </summary>
      public delegate CommonTypes.MakeProvinceVote_ReturnType RemoteAsyncDelegate_MakeProvinceVote(int userID,int sessionID,int villageID,int votedUserID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call MakeTroop
      /// </summary>
      public delegate CommonTypes.MakeTroop_ReturnType RemoteAsyncDelegate_MakeTroop(int userID,int sessionID,int villageID,int troopType,int amount);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call ManageReportFolders
      /// </summary>
      public delegate CommonTypes.ManageReportFolders_ReturnType RemoteAsyncDelegate_ManageReportFolders(int userID,int sessionID,int mode,long folderID,string groupNames);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call MemorizeCastleTroops
      /// </summary>
      public delegate CommonTypes.MemorizeCastleTroops_ReturnType RemoteAsyncDelegate_MemorizeCastleTroops(int userID,int sessionID,int villageID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call MobileTutorial
      /// </summary>
      public delegate CommonTypes.MobileTutorial_ReturnType RemoteAsyncDelegate_MobileTutorial(int userID,int sessionID,int action);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call MobileTutorialAdvisor
      /// </summary>
      public delegate CommonTypes.MobileTutorialAdvisor_ReturnType RemoteAsyncDelegate_MobileTutorialAdvisor(int userID,int sessionID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call MoveToMailFolder
      /// </summary>
      public delegate CommonTypes.MoveToMailFolder_ReturnType RemoteAsyncDelegate_MoveToMailFolder(int userID,int sessionID,long threadID,long folderID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call MoveVillageBuilding
      /// </summary>
      public delegate CommonTypes.MoveVillageBuilding_ReturnType RemoteAsyncDelegate_MoveVillageBuilding(int userID,int sessionID,int villageID,long buildingID,System.Drawing.Point buildingLocation);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call NewForumThread
      /// </summary>
      public delegate CommonTypes.NewForumThread_ReturnType RemoteAsyncDelegate_NewForumThread(int userID,int sessionID,long forumID,string headingText,string bodyText);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call ParishWallDetailInfo
      /// </summary>
      public delegate CommonTypes.ParishWallDetailInfo_ReturnType RemoteAsyncDelegate_ParishWallDetailInfo(int userID,int sessionID,int parishCapitalID,long wallInfoID,int targetUserId,int type);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call PlaceVillageBuilding
      /// </summary>
      public delegate CommonTypes.PlaceVillageBuilding_ReturnType RemoteAsyncDelegate_PlaceVillageBuilding(int userID,int sessionID,int villageID,int buildingType,System.Drawing.Point buildingLocation);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call PostToForumThread
      /// </summary>
      public delegate CommonTypes.PostToForumThread_ReturnType RemoteAsyncDelegate_PostToForumThread(int userID,int sessionID,long threadID,long forumID,string text);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call PreAttackSetup
      /// </summary>
      public delegate CommonTypes.PreAttackSetup_ReturnType RemoteAsyncDelegate_PreAttackSetup(int userID,int sessionID,int parentAttackingVillage,int attackingVillage,int targetVillage,int numPeasants,int numArchers,int numPikemen,int numSwordsmen,int numCatapults,int attackType,int pillagePercent,int captainsCommand);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call PreValidateCardToBePlayed
      /// </summary>
      public delegate CommonTypes.PreValidateCardToBePlayed_ReturnType RemoteAsyncDelegate_PreValidateCardToBePlayed(int userID,int sessionID,int card,int data);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call PremiumOverview
      /// </summary>
      public delegate CommonTypes.PremiumOverview_ReturnType RemoteAsyncDelegate_PremiumOverview(int userID,int sessionID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call RemoveMailFolder
      /// </summary>
      public delegate CommonTypes.RemoveMailFolder_ReturnType RemoteAsyncDelegate_RemoveMailFolder(int userID,int sessionID,long folderID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call ReportMail
      /// </summary>
      public delegate CommonTypes.ReportMail_ReturnType RemoteAsyncDelegate_ReportMail(int userID,int sessionID,long mailID,long threadID,string reason,string summary);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call ResendVerificationEmail
      /// </summary>
      public delegate CommonTypes.ResendVerificationEmail_ReturnType RemoteAsyncDelegate_ResendVerificationEmail(string username,string password);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call RestoreCastleTroops
      /// </summary>
      public delegate CommonTypes.RestoreCastleTroops_ReturnType RemoteAsyncDelegate_RestoreCastleTroops(int userID,int sessionID,int villageID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call RetrieveArmyFromGarrison
      /// </summary>
      public delegate CommonTypes.RetrieveArmyFromGarrison_ReturnType RemoteAsyncDelegate_RetrieveArmyFromGarrison(int userID,int sessionID,int villageID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call RetrieveAttackResult
      /// </summary>
      public delegate CommonTypes.RetrieveAttackResult_ReturnType RemoteAsyncDelegate_RetrieveAttackResult(int userID,int sessionID,long armyID,long startChangePos);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call RetrievePeople
      /// </summary>
      public delegate CommonTypes.RetrievePeople_ReturnType RemoteAsyncDelegate_RetrievePeople(int userID,int sessionID,int villageID,System.Collections.Generic.List<long> people,int personType);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call RetrieveStats
      /// </summary>
      public delegate CommonTypes.RetrieveStats_ReturnType RemoteAsyncDelegate_RetrieveStats(int userID,int sessionID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call RetrieveTroopsFromVassal
      /// </summary>
      public delegate CommonTypes.RetrieveTroopsFromVassal_ReturnType RemoteAsyncDelegate_RetrieveTroopsFromVassal(int userID,int sessionID,int liegeLordVillageID,int vassalVillageID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call RetrieveVillageUserInfo
      /// </summary>
      public delegate CommonTypes.RetrieveVillageUserInfo_ReturnType RemoteAsyncDelegate_RetrieveVillageUserInfo(int userID,int sessionID,int villageID,int targetUserID,bool extended);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call ReturnReinforcements
      /// </summary>
      public delegate CommonTypes.ReturnReinforcements_ReturnType RemoteAsyncDelegate_ReturnReinforcements(int userID,int sessionID,long reinforcementID,int numPeasants,int numArchers,int numPikemen,int numSwordsmen,int numCatapults);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call SelfJoinHouse
      /// </summary>
      public delegate CommonTypes.SelfJoinHouse_ReturnType RemoteAsyncDelegate_SelfJoinHouse(int userID,int sessionID,int factionID,int houseID,long factionsChangePos);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call SendCommands
      /// </summary>
      public delegate CommonTypes.SendCommands_ReturnType RemoteAsyncDelegate_SendCommands(int userID,int sessionID,int targetUserID,int command,int duration,string reason);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call SendMail
      /// </summary>
      public delegate CommonTypes.SendMail_ReturnType RemoteAsyncDelegate_SendMail(int userID,int sessionID,string subject,string body,string[] recipients,long threadID,bool forwardThread);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call SendMarketResources
      /// </summary>
      public delegate CommonTypes.SendMarketResources_ReturnType RemoteAsyncDelegate_SendMarketResources(int userID,int sessionID,int homeVillageID,int targetVillage,int resource,int amount);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call SendPeople
      /// </summary>
      public delegate CommonTypes.SendPeople_ReturnType RemoteAsyncDelegate_SendPeople(int userID,int sessionID,int homeVillageID,int targetVillage,int personType,int number,int command,int data);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call SendReinforcements
      /// </summary>
      public delegate CommonTypes.SendReinforcements_ReturnType RemoteAsyncDelegate_SendReinforcements(int userID,int sessionID,int homeVillageID,int supportedVillageID,int numPeasants,int numArchers,int numPikemen,int numSwordsmen,int numCatapults);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call SendScouts
      /// </summary>
      public delegate CommonTypes.SendScouts_ReturnType RemoteAsyncDelegate_SendScouts(int userID,int sessionID,int targetVillageID,int sourceVillageID,int numScouts);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call SendSpecialMail
      /// </summary>
      public delegate CommonTypes.SendSpecialMail_ReturnType RemoteAsyncDelegate_SendSpecialMail(int userID,int sessionID,int mailType,int area,string subject,string body);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call SendTroopsToCapital
      /// </summary>
      public delegate CommonTypes.SendTroopsToCapital_ReturnType RemoteAsyncDelegate_SendTroopsToCapital(int userID,int sessionID,int sourceVillageID,int targetVillageID,int peasants,int archers,int pikemen,int swordsmen,int catapults);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call SendTroopsToVassal
      /// </summary>
      public delegate CommonTypes.SendTroopsToVassal_ReturnType RemoteAsyncDelegate_SendTroopsToVassal(int userID,int sessionID,int liegeLordVillageID,int vassalVillageID,int peasants,int archers,int pikemen,int swordsmen,int catapults);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call SendVassalRequest
      /// </summary>
      public delegate CommonTypes.SendVassalRequest_ReturnType RemoteAsyncDelegate_SendVassalRequest(int userID,int sessionID,int yourVillageID,int targetVillageID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call SetAdminMessage
      /// </summary>
      public delegate CommonTypes.SetAdminMessage_ReturnType RemoteAsyncDelegate_SetAdminMessage(int userID,int sessionID,string message,int type);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call SetHighestArmySeen
      /// </summary>
      public delegate CommonTypes.SetHighestArmySeen_ReturnType RemoteAsyncDelegate_SetHighestArmySeen(int userID,int sessionID,long highestArmyIDSeen);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call SetStartingCounty
      /// </summary>
      public delegate CommonTypes.SetStartingCounty_ReturnType RemoteAsyncDelegate_SetStartingCounty(int userID,int sessionID,int countyID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call SetVacationMode
      /// </summary>
      public delegate CommonTypes.SetVacationMode_ReturnType RemoteAsyncDelegate_SetVacationMode(int userID,int sessionID,int numDays);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call SpecialVillageInfo
      /// </summary>
      public delegate CommonTypes.SpecialVillageInfo_ReturnType RemoteAsyncDelegate_SpecialVillageInfo(int userID,int sessionID,int villageID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call SpinTheWheel
      /// </summary>
      public delegate CommonTypes.SpinTheWheel_ReturnType RemoteAsyncDelegate_SpinTheWheel(int userID,int sessionID,int villageID,int wheelType);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call SpyCommand
      /// </summary>
      public delegate CommonTypes.SpyCommand_ReturnType RemoteAsyncDelegate_SpyCommand(int userID,int sessionID,int villageID,int command);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call SpyGetArmyInfo
      /// </summary>
      public delegate CommonTypes.SpyGetArmyInfo_ReturnType RemoteAsyncDelegate_SpyGetArmyInfo(int userID,int sessionID,int villageID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call SpyGetResearchInfo
      /// </summary>
      public delegate CommonTypes.SpyGetResearchInfo_ReturnType RemoteAsyncDelegate_SpyGetResearchInfo(int userID,int sessionID,int villageID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call SpyGetVillageResourceInfo
      /// </summary>
      public delegate CommonTypes.SpyGetVillageResourceInfo_ReturnType RemoteAsyncDelegate_SpyGetVillageResourceInfo(int userID,int sessionID,int villageID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call StandDownAsParishDespot
      /// </summary>
      public delegate CommonTypes.StandDownAsParishDespot_ReturnType RemoteAsyncDelegate_StandDownAsParishDespot(int userID,int sessionID,int villageID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call StandInElection
      /// </summary>
      public delegate CommonTypes.StandInElection_ReturnType RemoteAsyncDelegate_StandInElection(int userID,int sessionID,int areaID,int areaType,bool state);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call StartNewQuest
      /// </summary>
      public delegate CommonTypes.StartNewQuest_ReturnType RemoteAsyncDelegate_StartNewQuest(int userID,int sessionID,int questID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call StockExchangeTrade
      /// </summary>
      public delegate CommonTypes.StockExchangeTrade_ReturnType RemoteAsyncDelegate_StockExchangeTrade(int userID,int sessionID,int villageID,int targetExchange,int resource,int amount,bool buy);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call TestAchievements
      /// </summary>
      public delegate CommonTypes.TestAchievements_ReturnType RemoteAsyncDelegate_TestAchievements(int userID,int sessionID,System.Collections.Generic.List<int> achievementsToTest,System.Collections.Generic.List<CommonTypes.AchievementData> achievementData);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call TouchHouseVisitDate
      /// </summary>
      public delegate CommonTypes.TouchHouseVisitDate_ReturnType RemoteAsyncDelegate_TouchHouseVisitDate(int userID,int sessionID,int factionID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call TutorialCommand
      /// </summary>
      public delegate CommonTypes.TutorialCommand_ReturnType RemoteAsyncDelegate_TutorialCommand(int userID,int sessionID,int tutorialAction);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call UpdateCurrentCards
      /// </summary>
      public delegate CommonTypes.UpdateCurrentCards_ReturnType RemoteAsyncDelegate_UpdateCurrentCards(int userID,int sessionID);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call UpdateDiplomacyStatus
      /// </summary>
      public delegate CommonTypes.UpdateDiplomacyStatus_ReturnType RemoteAsyncDelegate_UpdateDiplomacyStatus(int userID,int sessionID,bool state);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call UpdateReportFilters
      /// </summary>
      public delegate CommonTypes.UpdateReportFilters_ReturnType RemoteAsyncDelegate_UpdateReportFilters(int userID,int sessionID,CommonTypes.ReportFilterList filters);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call UpdateSelectedTitheType
      /// </summary>
      public delegate CommonTypes.UpdateSelectedTitheType_ReturnType RemoteAsyncDelegate_UpdateSelectedTitheType(int userID,int sessionID,int villageID,int titheType);
      /// <summary>
      /// A specific Type which deals with the asynchronous invocation of remote object method call UpdateUserOptions
      /// </summary>
      public delegate CommonTypes.UpdateUserOptions_ReturnType RemoteAsyncDelegate_UpdateUserOptions(int userID,int sessionID,CommonTypes.GameOptionsData options);
   }
}
