using System.Collections;

namespace Kingdoms
{
	/// <summary>
	/// RemoteServices is a singleton, the globals are used for storing data from called methods that return double or more values
	/// in Kingdoms Dot Net the method calls were synchronous, meaning that when the return value was obtained it could be used
	/// but in Kingdoms Unity the method calls are asynchronous, meaning that the return value is returned later and so this method
	/// must be used by its callers in an entirely different way, using delegates and returning void from the calling method
	/// returning void and using delegates means that we need to be able to access the same data from the delegate method too
	/// and since delegate methods can't return anything but void the data is left in globals.  However it's fair to say that they
	/// do return values, but the values are left in globals
	/// </summary>
	public partial class RemoteServices
	{
		/// <summary>
		/// Each UserCallBack type receives the result object of one server call once it arrives.
		/// The reply comes later than the request, so the caller returns void and does its
		/// follow-up work inside the callback.
		/// </summary>
#if OTHER_CLIENT_CALLS // another client's calls (not in IService): out of the build
		public delegate void AcceptFriend_UserCallBack(CommonTypes.AcceptFriend_ReturnType returnData);
		/// <summary>
		/// Treaty and treaty-offer calls are told apart by name only. Their request shapes are the
		/// same: user, session and a long request ID.
		/// </summary>
		public delegate void AcceptTreaty_UserCallBack(CommonTypes.AcceptTreaty_ReturnType returnData);
		public delegate void AcceptTreatyOffer_UserCallBack(CommonTypes.AcceptTreatyOffer_ReturnType returnData);
		public delegate void AchievementsTelemetry_UserCallBack(CommonTypes.AchievementsTelemetry_ReturnType returnData);
		public delegate void AddFriend_UserCallBack(CommonTypes.AddFriend_ReturnType returnData);
		public delegate void AreaInfo_UserCallBack(CommonTypes.AreaInfo_ReturnType returnData);
		public delegate void AuthenticateUser_UserCallBack(CommonTypes.AuthenticateUser_ReturnType returnData);
		public delegate void BattleInfo_UserCallBack(CommonTypes.BattleInfo_ReturnType returnData);
		public delegate void BattleSimAssaultCastle_UserCallBack(CommonTypes.BattleSimAssaultCastle_ReturnType returnData);
		public delegate void ChallengeOffer_UserCallBack(CommonTypes.ChallengeOffer_ReturnType returnData);
		public delegate void ChallengeOfferAnswered_UserCallBack(CommonTypes.ChallengeOfferAnswered_ReturnType returnData);
		public delegate void ChangeArmyPlacement_UserCallBack(CommonTypes.ChangeArmyPlacement_ReturnType returnData);
		public delegate void ChangeArmyPlacementInBattle_UserCallBack(CommonTypes.ChangeArmyPlacementInBattle_ReturnType returnData);
		public delegate void ChangeEspionageSof_UserCallBack(CommonTypes.ChangeEspionageSof_ReturnType returnData);
		public delegate void ChangePassword_UserCallBack(CommonTypes.ChangePassword_ReturnType returnData);
		public delegate void ChangeTroopDefaults_UserCallBack(CommonTypes.ChangeTroopDefaults_ReturnType returnData);
		public delegate void CheckFacadeServers_UserCallBack(CommonTypes.CheckFacadeServers_ReturnType returnData);
		public delegate void CheckTreatyReceived_UserCallBack(CommonTypes.CheckTreatyReceived_ReturnType returnData);
		public delegate void ClaimAchievementReward_UserCallBack(CommonTypes.ClaimAchievementReward_ReturnType returnData);
		public delegate void ClearMailOut_UserCallBack(CommonTypes.ClearMailOut_ReturnType returnData);
		public delegate void CommandPanelInfo_UserCallBack(CommonTypes.CommandPanelInfo_ReturnType returnData);
		public delegate void DeclineFriend_UserCallBack(CommonTypes.DeclineFriend_ReturnType returnData);
		public delegate void DeclineTreaty_UserCallBack(CommonTypes.DeclineTreaty_ReturnType returnData);
		public delegate void DeclineTreatyOffer_UserCallBack(CommonTypes.DeclineTreatyOffer_ReturnType returnData);
		public delegate void DeleteMail_UserCallBack(CommonTypes.DeleteMail_ReturnType returnData);
		/// <summary>
		/// Village-level actions take a villageID in their request shape, not just the user and
		/// session.
		/// </summary>
		public delegate void DrinkVenisonAndWine_UserCallBack(CommonTypes.DrinkVenisonAndWine_ReturnType returnData);
		public delegate void GetAllHouseInvitations_UserCallBack(CommonTypes.GetAllHouseInvitations_ReturnType returnData);
		public delegate void GetBattleRewind_UserCallBack(CommonTypes.GetBattleRewind_ReturnType returnData);
		public delegate void GetCampaignInfo_UserCallBack(CommonTypes.GetCampaignInfo_ReturnType returnData);
		public delegate void GetCastleMap_UserCallBack(CommonTypes.GetCastleMap_ReturnType returnData);
		public delegate void GetCommunityLang_UserCallBack(CommonTypes.GetCommunityLang_ReturnType returnData);
		public delegate void GetFriends_UserCallBack(CommonTypes.GetFriends_ReturnType returnData);
		public delegate void GetGoldExchange_UserCallBack(CommonTypes.GetGoldExchange_ReturnType returnData);
		public delegate void GetHouseName_UserCallBack(CommonTypes.GetHouseName_ReturnType returnData);
		public delegate void GetMagicStoneMineInfo_UserCallBack(CommonTypes.GetMagicStoneMineInfo_ReturnType returnData);
		public delegate void GetSofInfo_UserCallBack(CommonTypes.GetSofInfo_ReturnType returnData);
		/// <summary>
		/// The GCM callbacks take result types whose names use underscores, GCM_Register and
		/// GCM_Set_Options. The delegate names carry no underscore, so search for both spellings
		/// when renaming.
		/// </summary>
		public delegate void GCMRegister_UserCallBack(CommonTypes.GCM_Register_ReturnType returnData);
		public delegate void GCMSetOptions_UserCallBack(CommonTypes.GCM_Set_Options_ReturnType returnData);
		public delegate void GetFriendsLeaderboard_UserCallBack(CommonTypes.GetFriendsLeaderboard_ReturnType returnData);
		public delegate void GetFriendsLeaderboardDefaults_UserCallBack(CommonTypes.GetFriendsLeaderboardDefaults_ReturnType returnData);
		public delegate void GetGlory_UserCallBack(CommonTypes.GetGlory_ReturnType returnData);
		public delegate void GetKIPPlayerStats_UserCallBack(CommonTypes.GetKIPPlayerStats_ReturnType returnData);
		public delegate void GetLogonProductions_UserCallBack(CommonTypes.GetLogonProductions_ReturnType returnData);
		public delegate void GetPrizes_UserCallBack(CommonTypes.GetPrizes_ReturnType returnData);
		public delegate void GetSimpleHouseName_UserCallBack(CommonTypes.GetSimpleHouseName_ReturnType returnData);
		/// <summary>
		/// There are four sound asset callbacks. Each one matches a separate request shape, and the
		/// Login request carries sound2, sound3 and sound4 flags.
		/// </summary>
		public delegate void GetSoundAssets_UserCallBack(CommonTypes.GetSoundAssets_ReturnType returnData);
		public delegate void GetSoundAssetsVer2_UserCallBack(CommonTypes.GetSoundAssetsVer2_ReturnType returnData);
		public delegate void GetSoundAssetsVer3_UserCallBack(CommonTypes.GetSoundAssetsVer3_ReturnType returnData);
		public delegate void GetSoundAssetsVer4_UserCallBack(CommonTypes.GetSoundAssetsVer4_ReturnType returnData);
		public delegate void GetTroopDefaults_UserCallBack(CommonTypes.GetTroopDefaults_ReturnType returnData);
		public delegate void GetTroopSOF_UserCallBack(CommonTypes.GetTroopSOF_ReturnType returnData);
		public delegate void GetUpgradePage_UserCallBack(CommonTypes.GetUpgradePage_ReturnType returnData);
		public delegate void GetVersionFromDB_UserCallBack(CommonTypes.GetVersionFromDB_ReturnType returnData);
		public delegate void GoldExchangeTrade_UserCallBack(CommonTypes.GoldExchangeTrade_ReturnType returnData);
		public delegate void HelpMe_UserCallBack(CommonTypes.HelpMe_ReturnType returnData);
		public delegate void HouseChangeLogo_UserCallBack(CommonTypes.HouseChangeLogo_ReturnType returnData);
		public delegate void HouseInvitationResponse_UserCallBack(CommonTypes.HouseInvitationResponse_ReturnType returnData);
		public delegate void HouseInvite_UserCallBack(CommonTypes.HouseInvite_ReturnType returnData);
		public delegate void HouseInviteSubmission_UserCallBack(CommonTypes.HouseInviteSubmission_ReturnType returnData);
		public delegate void HouseKickMember_UserCallBack(CommonTypes.HouseKickMember_ReturnType returnData);
		public delegate void HouseLeave_UserCallBack(CommonTypes.HouseLeave_ReturnType returnData);
		public delegate void HouseRemoveInvite_UserCallBack(CommonTypes.HouseRemoveInvite_ReturnType returnData);
		public delegate void HouseViewMessageBoardPosts_UserCallBack(CommonTypes.HouseViewMessageBoardPosts_ReturnType returnData);
		public delegate void InviteToBattleSimulator_UserCallBack(CommonTypes.InviteToBattleSimulator_ReturnType returnData);
		public delegate void InviteUserToHouse_UserCallBack(CommonTypes.InviteUserToHouse_ReturnType returnData);
		public delegate void IOSInAppPurchase_UserCallBack(CommonTypes.IOSInAppPurchase_ReturnType returnData);
		public delegate void IOSReceipt_UserCallBack(CommonTypes.IOSReceipt_ReturnType returnData);
		public delegate void KIPHSClear_UserCallBack(CommonTypes.KIPHSClear_ReturnType returnData);
		public delegate void KIPHSViewer_UserCallBack(CommonTypes.KIPHSViewer_ReturnType returnData);
        /// <summary>
        /// This line and the LeaveBattleSimulator line are indented with spaces where the rest use
        /// tabs. That has no effect on behaviour.
        /// </summary>
        public delegate void KIPVideoDevAck_UserCallBack(CommonTypes.KIPVideoDevAck_ReturnType returnData);
		public delegate void KIPVideoDevRetrieve_UserCallBack(CommonTypes.KIPVideoDevRetrieve_ReturnType returnData);
        public delegate void LeaveBattleSimulator_UserCallBack(CommonTypes.LeaveBattleSimulator_ReturnType returnData);
		public delegate void Login_UserCallBack(CommonTypes.Login_ReturnType returnData);
		public delegate void Logout_UserCallBack(CommonTypes.Logout_ReturnType returnData);
		public delegate void MarkOffer_UserCallBack(CommonTypes.MarkOffer_ReturnType returnData);
		public delegate void MasterMail_UserCallBack(CommonTypes.MasterMail_ReturnType returnData);
		public delegate void MagicStoneMineStatus_UserCallBack(CommonTypes.MagicStoneMineStatus_ReturnType returnData);
		public delegate void MarkAdminMail_UserCallBack(CommonTypes.MarkAdminMail_ReturnType returnData);
		public delegate void MarkReadReceived_UserCallBack(CommonTypes.MarkReadReceived_ReturnType returnData);
		public delegate void MoveCastleTroops_UserCallBack(CommonTypes.MoveCastleTroops_ReturnType returnData);
		public delegate void MoveMailTo_UserCallBack(CommonTypes.MoveMailTo_ReturnType returnData);
		public delegate void OccupyCapital_UserCallBack(CommonTypes.OccupyCapital_ReturnType returnData);
		public delegate void Pingback_UserCallBack(CommonTypes.Pingback_ReturnType returnData);
		public delegate void PingReply_UserCallBack(CommonTypes.PingReply_ReturnType returnData);
		public delegate void PingRequest_UserCallBack(CommonTypes.PingRequest_ReturnType returnData);
		public delegate void PoliticsInfo_UserCallBack(CommonTypes.PoliticsInfo_ReturnType returnData);
		public delegate void PurchaseAchievement_UserCallBack(CommonTypes.PurchaseAchievement_ReturnType returnData);
		public delegate void ReceiveMail_UserCallBack(CommonTypes.ReceiveMail_ReturnType returnData);
		public delegate void Recharge_UserCallBack(CommonTypes.Recharge_ReturnType returnData);
        /// <summary>
        /// The name RefinePribe stays as it is written, but the result type is
        /// RefinePrisoners_ReturnType. Any rename has to keep the matching request delegate in
        /// step.
        /// </summary>
        public delegate void RefinePribe_UserCallBack(CommonTypes.RefinePrisoners_ReturnType returnData);
		public delegate void RefreshMapTiles_UserCallBack(CommonTypes.RefreshMapTiles_ReturnType returnData);
		public delegate void ReleasePrisoners_UserCallBack(CommonTypes.ReleasePrisoners_ReturnType returnData);
#endif
		public delegate void RemoveMailFolder_UserCallBack(CommonTypes.RemoveMailFolder_ReturnType returnData);
		public delegate void ReportMail_UserCallBack(CommonTypes.ReportMail_ReturnType returnData);
		public delegate void ResendVerificationEmail_UserCallBack(CommonTypes.ResendVerificationEmail_ReturnType returnData);
		public delegate void RestoreCastleTroops_UserCallBack(CommonTypes.RestoreCastleTroops_ReturnType returnData);
		public delegate void RetrieveArmyFromGarrison_UserCallBack(CommonTypes.RetrieveArmyFromGarrison_ReturnType returnData);
		public delegate void RetrieveAttackResult_UserCallBack(CommonTypes.RetrieveAttackResult_ReturnType returnData);
		public delegate void RetrievePeople_UserCallBack(CommonTypes.RetrievePeople_ReturnType returnData);
		public delegate void RetrieveStats_UserCallBack(CommonTypes.RetrieveStats_ReturnType returnData);
		public delegate void RetrieveTroopsFromVassal_UserCallBack(CommonTypes.RetrieveTroopsFromVassal_ReturnType returnData);
		public delegate void RetrieveVillageUserInfo_UserCallBack(CommonTypes.RetrieveVillageUserInfo_ReturnType returnData);
		public delegate void ReturnReinforcements_UserCallBack(CommonTypes.ReturnReinforcements_ReturnType returnData);
		public delegate void SelfJoinHouse_UserCallBack(CommonTypes.SelfJoinHouse_ReturnType returnData);
		public delegate void SendCommands_UserCallBack(CommonTypes.SendCommands_ReturnType returnData);
		public delegate void SendMail_UserCallBack(CommonTypes.SendMail_ReturnType returnData);
		public delegate void SendMarketResources_UserCallBack(CommonTypes.SendMarketResources_ReturnType returnData);
		public delegate void SendPeople_UserCallBack(CommonTypes.SendPeople_ReturnType returnData);
		public delegate void SendReinforcements_UserCallBack(CommonTypes.SendReinforcements_ReturnType returnData);
		public delegate void SendScouts_UserCallBack(CommonTypes.SendScouts_ReturnType returnData);
		public delegate void SendSpecialMail_UserCallBack(CommonTypes.SendSpecialMail_ReturnType returnData);
		public delegate void SendTroopsToCapital_UserCallBack(CommonTypes.SendTroopsToCapital_ReturnType returnData);
		public delegate void SendTroopsToVassal_UserCallBack(CommonTypes.SendTroopsToVassal_ReturnType returnData);
		public delegate void SendVassalRequest_UserCallBack(CommonTypes.SendVassalRequest_ReturnType returnData);
		public delegate void SetAdminMessage_UserCallBack(CommonTypes.SetAdminMessage_ReturnType returnData);
		public delegate void SetHighestArmySeen_UserCallBack(CommonTypes.SetHighestArmySeen_ReturnType returnData);
		public delegate void SetStartingCounty_UserCallBack(CommonTypes.SetStartingCounty_ReturnType returnData);
		public delegate void SetVacationMode_UserCallBack(CommonTypes.SetVacationMode_ReturnType returnData);
		public delegate void SpecialVillageInfo_UserCallBack(CommonTypes.SpecialVillageInfo_ReturnType returnData);
		public delegate void SpinTheWheel_UserCallBack(CommonTypes.SpinTheWheel_ReturnType returnData);
		public delegate void SpyCommand_UserCallBack(CommonTypes.SpyCommand_ReturnType returnData);
		public delegate void SpyGetArmyInfo_UserCallBack(CommonTypes.SpyGetArmyInfo_ReturnType returnData);
		public delegate void SpyGetResearchInfo_UserCallBack(CommonTypes.SpyGetResearchInfo_ReturnType returnData);
		public delegate void SpyGetVillageResourceInfo_UserCallBack(CommonTypes.SpyGetVillageResourceInfo_ReturnType returnData);
		public delegate void StandDownAsParishDespot_UserCallBack(CommonTypes.StandDownAsParishDespot_ReturnType returnData);
		public delegate void StandInElection_UserCallBack(CommonTypes.StandInElection_ReturnType returnData);
		public delegate void StartNewQuest_UserCallBack(CommonTypes.StartNewQuest_ReturnType returnData);
		public delegate void StockExchangeTrade_UserCallBack(CommonTypes.StockExchangeTrade_ReturnType returnData);
		public delegate void TestAchievements_UserCallBack(CommonTypes.TestAchievements_ReturnType returnData);
		public delegate void TouchHouseVisitDate_UserCallBack(CommonTypes.TouchHouseVisitDate_ReturnType returnData);
		public delegate void TutorialCommand_UserCallBack(CommonTypes.TutorialCommand_ReturnType returnData);
		public delegate void UpdateCurrentCards_UserCallBack(CommonTypes.UpdateCurrentCards_ReturnType returnData);
		public delegate void UpdateDiplomacyStatus_UserCallBack(CommonTypes.UpdateDiplomacyStatus_ReturnType returnData);
		public delegate void UpdateReportFilters_UserCallBack(CommonTypes.UpdateReportFilters_ReturnType returnData);
		public delegate void UpdateSelectedTitheType_UserCallBack(CommonTypes.UpdateSelectedTitheType_ReturnType returnData);
		public delegate void UpdateUserOptions_UserCallBack(CommonTypes.UpdateUserOptions_ReturnType returnData);
		public delegate void UpdateVillageFavourites_UserCallBack(CommonTypes.UpdateVillageFavourites_ReturnType returnData);
		public delegate void UpdateVillageResourcesInfo_UserCallBack(CommonTypes.UpdateVillageResourcesInfo_ReturnType returnData);
		public delegate void UpgradeRank_UserCallBack(CommonTypes.UpgradeRank_ReturnType returnData);
		public delegate void UploadAvatar_UserCallBack(CommonTypes.UploadAvatar_ReturnType returnData);
		public delegate void UserInfo_UserCallBack(CommonTypes.UserInfo_ReturnType returnData);
		public delegate void VassalInfo_UserCallBack(CommonTypes.VassalInfo_ReturnType returnData);
		public delegate void VassalSendResources_UserCallBack(CommonTypes.VassalSendResources_ReturnType returnData);
		public delegate void ViewBattle_UserCallBack(CommonTypes.ViewBattle_ReturnType returnData);
		public delegate void ViewCastle_UserCallBack(CommonTypes.ViewCastle_ReturnType returnData);
		public delegate void VillageBuildingChangeRates_UserCallBack(CommonTypes.VillageBuildingChangeRates_ReturnType returnData);
		public delegate void VillageBuildingCompleteDataRetrieval_UserCallBack(CommonTypes.VillageBuildingCompleteDataRetrieval_ReturnType returnData);
		public delegate void VillageBuildingSetActive_UserCallBack(CommonTypes.VillageBuildingSetActive_ReturnType returnData);
		public delegate void VillageHoldBanquet_UserCallBack(CommonTypes.VillageHoldBanquet_ReturnType returnData);
		public delegate void VillageProduceWeapons_UserCallBack(CommonTypes.VillageProduceWeapons_ReturnType returnData);
		public delegate void VillageRename_UserCallBack(CommonTypes.VillageRename_ReturnType returnData);
		public delegate void VoteInElection_UserCallBack(CommonTypes.VoteInElection_ReturnType returnData);
		public delegate void WorldInfo_UserCallBack(CommonTypes.WorldInfo_ReturnType returnData);

        /// <summary>
        /// Each RemoteAsyncDelegate type gives the parameter list of one server call and its result
        /// type. Most calls lead with userID and sessionID, so they can only be used once a login
        /// has set both values.
        /// </summary>
#if OTHER_CLIENT_CALLS // another client's calls and older forms of RemoteServices.AsyncDelegates.cs: out of the build
        public delegate CommonTypes.AcceptFriend_ReturnType RemoteAsyncDelegate_AcceptFriend(int userID, int sessionID, int requestFriendID);
        public delegate CommonTypes.AcceptTreaty_ReturnType RemoteAsyncDelegate_AcceptTreaty(int userID, int sessionID, long requestID);
        public delegate CommonTypes.AcceptTreatyOffer_ReturnType RemoteAsyncDelegate_AcceptTreatyOffer(int userID, int sessionID, long requestID);
        public delegate CommonTypes.AchievementsTelemetry_ReturnType RemoteAsyncDelegate_AchievementsTelemetry(int userID, int sessionID, CommonTypes.AchievementsTelemetryData_Base data);
        public delegate CommonTypes.AddFriend_ReturnType RemoteAsyncDelegate_AddFriend(int userID, int sessionID, int requestFriendID, bool friend);
        public delegate CommonTypes.AreaInfo_ReturnType RemoteAsyncDelegate_AreaInfo(int userID, int sessionID, int requestAreaID, int detailLevel, int subareaSuppression);
		public delegate CommonTypes.AuthenticateUser_ReturnType RemoteAsyncDelegate_AuthenticateUser(int userID, int sessionID);
		public delegate CommonTypes.BattleInfo_ReturnType RemoteAsyncDelegate_BattleInfo(int userID, int sessionID, int battlePosX, int battlePosY);
		public delegate CommonTypes.BattleSimAssaultCastle_ReturnType RemoteAsyncDelegate_BattleSimAssaultCastle(int userID, int sessionID, int areaID);
		public delegate CommonTypes.ChallengeOffer_ReturnType RemoteAsyncDelegate_ChallengeOffer(int userID, int sessionID, int targetUserID, bool spectate, int countyID, string challengeOffer);
		public delegate CommonTypes.ChallengeOfferAnswered_ReturnType RemoteAsyncDelegate_ChallengeOfferAnswered(int userID, int sessionID, int challengingUserID);
		public delegate CommonTypes.ChangeArmyPlacement_ReturnType RemoteAsyncDelegate_ChangeArmyPlacement(int userID, int sessionID);
		public delegate CommonTypes.ChangeArmyPlacementInBattle_ReturnType RemoteAsyncDelegate_ChangeArmyPlacementInBattle(int userID, int sessionID, CommonTypes.ArmyInfo troopSetup);
		public delegate CommonTypes.ChangeEspionageSof_ReturnType RemoteAsyncDelegate_ChangeEspionageSof(int userID, int sessionID, int newSOF);
		/// <summary>
		/// ChangePassword and Login send a whole SimpleKingdomsUser instead of the userID and
		/// sessionID pair, because the session may not exist yet.
		/// </summary>
		public delegate CommonTypes.ChangePassword_ReturnType RemoteAsyncDelegate_ChangePassword(CommonTypes.SimpleKingdomsUser user, string newPwd);
		public delegate CommonTypes.ChangeTroopDefaults_ReturnType RemoteAsyncDelegate_ChangeTroopDefaults(int userID, int sessionID, int newCouncilSOF, int newFieldSOF, int newCastleSOF);
		/// <summary>
		/// CheckFacadeServers, GetCommunityLang and WorldInfo take no arguments at all. They can
		/// therefore be issued before any user is known.
		/// </summary>
		public delegate CommonTypes.CheckFacadeServers_ReturnType RemoteAsyncDelegate_CheckFacadeServers();
		public delegate CommonTypes.CheckTreatyReceived_ReturnType RemoteAsyncDelegate_CheckTreatyReceived(int userID, int sessionID);
		public delegate CommonTypes.ClaimAchievementReward_ReturnType RemoteAsyncDelegate_ClaimAchievementReward(int userID, int sessionID, string achievementName);
		public delegate CommonTypes.ClearMailOut_ReturnType RemoteAsyncDelegate_ClearMailOut(int userID, int sessionID);
		public delegate CommonTypes.CommandPanelInfo_ReturnType RemoteAsyncDelegate_CommandPanelInfo(int userID, int sessionID);
		public delegate CommonTypes.DeclineFriend_ReturnType RemoteAsyncDelegate_DeclineFriend(int userID, int sessionID, int requestFriendID);
		public delegate CommonTypes.DeclineTreaty_ReturnType RemoteAsyncDelegate_DeclineTreaty(int userID, int sessionID, long requestID);
		public delegate CommonTypes.DeclineTreatyOffer_ReturnType RemoteAsyncDelegate_DeclineTreatyOffer(int userID, int sessionID, long requestID);
		/// <summary>
		/// ArrayList parameters are non-generic. The element type of each list is not fixed by this
		/// signature, so callers must fill it with whatever the server expects.
		/// </summary>
		public delegate CommonTypes.DeleteMail_ReturnType RemoteAsyncDelegate_DeleteMail(int userID, int sessionID, ArrayList commandIDList);
		public delegate CommonTypes.DrinkVenisonAndWine_ReturnType RemoteAsyncDelegate_DrinkVenisonAndWine(int userID, int sessionID, int villageID);
		public delegate CommonTypes.GetAllHouseInvitations_ReturnType RemoteAsyncDelegate_GetAllHouseInvitations(int userID, int sessionID);
		/// <summary>
		/// GetBattleRewind puts the battle position before userID and sessionID. It is the one call
		/// that does not lead with the user, so watch argument order when calling it.
		/// </summary>
		public delegate CommonTypes.GetBattleRewind_ReturnType RemoteAsyncDelegate_GetBattleRewind(int battlePosX, int battlePosY, int userID, int sessionID, int mapVersionID);
		public delegate CommonTypes.GetCampaignInfo_ReturnType RemoteAsyncDelegate_GetCampaignInfo(int userID, int sessionID);
		public delegate CommonTypes.GetCastleMap_ReturnType RemoteAsyncDelegate_GetCastleMap(int userID, int sessionID, int areaID, byte mapType, int mapVersionID);
		public delegate CommonTypes.GetCommunityLang_ReturnType RemoteAsyncDelegate_GetCommunityLang();
		public delegate CommonTypes.GetFriends_ReturnType RemoteAsyncDelegate_GetFriends(int userID, int sessionID);
		public delegate CommonTypes.GetGoldExchange_ReturnType RemoteAsyncDelegate_GetGoldExchange(int userID, int sessionID);
		/// <summary>
		/// The house-name lookups and HelpMe send only a userID, with no session.
		/// </summary>
		public delegate CommonTypes.GetHouseName_ReturnType RemoteAsyncDelegate_GetHouseName(int userID);
		public delegate CommonTypes.GetSimpleHouseName_ReturnType RemoteAsyncDelegate_GetSimpleHouseName(int userID);
		public delegate CommonTypes.GetMagicStoneMineInfo_ReturnType RemoteAsyncDelegate_GetMagicStoneMineInfo(int userID, int sessionID);
		public delegate CommonTypes.GetSofInfo_ReturnType RemoteAsyncDelegate_GetSofInfo(int userID, int sessionID);
		public delegate CommonTypes.GCM_Register_ReturnType RemoteAsyncDelegate_GCMRegister(int userID, int sessionID, int deviceType, string deviceToken);
        public delegate CommonTypes.GCM_Set_Options_ReturnType RemoteAsyncDelegate_GCMSetOptions(int userID, int sessionID, bool allowGCM);
		/// <summary>
		/// The leaderboard filters are sent as separate ints, not bools. Their accepted values are
		/// set by the server.
		/// </summary>
		public delegate CommonTypes.GetFriendsLeaderboard_ReturnType RemoteAsyncDelegate_GetFriendsLeaderboard(int userID, int sessionID, int resLoc, int resType, int orderBy, int inclSelf, int inclAllies, int inclEnemies, int inclNeutrals, int inclSurround, int days);
		public delegate CommonTypes.GetFriendsLeaderboardDefaults_ReturnType RemoteAsyncDelegate_GetFriendsLeaderboardDefaults(int userID, int sessionID);
		public delegate CommonTypes.GetGlory_ReturnType RemoteAsyncDelegate_GetGlory(int userID, int sessionID);
		public delegate CommonTypes.GetKIPPlayerStats_ReturnType RemoteAsyncDelegate_GetKIPPlayerStats(int userID, int sessionID);
		public delegate CommonTypes.GetLogonProductions_ReturnType RemoteAsyncDelegate_GetLogonProductions(int userID, int sessionID, string productions);
		public delegate CommonTypes.GetPrizes_ReturnType RemoteAsyncDelegate_GetPrizes(int userID, int sessionID);
		public delegate CommonTypes.GetSoundAssets_ReturnType RemoteAsyncDelegate_GetSoundAssets(int userID, int sessionID);
		public delegate CommonTypes.GetSoundAssetsVer2_ReturnType RemoteAsyncDelegate_GetSoundAssetsVer2(int userID, int sessionID);
        /// <summary>
        /// Version 3 of the sound request returns GetSoundAssetsVer32_ReturnType, yet its callback
        /// type takes GetSoundAssetsVer3_ReturnType. The two names differ, so a result cannot be
        /// handed from one to the other unless those types are related.
        /// </summary>
        public delegate CommonTypes.GetSoundAssetsVer32_ReturnType RemoteAsyncDelegate_GetSoundAssetsVer3(int userID, int sessionID);
        /// <summary>
        /// Version 4 has the same naming mismatch, with Ver33 here and Ver4 in the callback.
        /// </summary>
        public delegate CommonTypes.GetSoundAssetsVer33_ReturnType RemoteAsyncDelegate_GetSoundAssetsVer4(int userID, int sessionID);
		public delegate CommonTypes.GetTroopDefaults_ReturnType RemoteAsyncDelegate_GetTroopDefaults(int userID, int sessionID);
		public delegate CommonTypes.GetTroopSOF_ReturnType RemoteAsyncDelegate_GetTroopSOF(int userID, int sessionID);
		public delegate CommonTypes.GetUpgradePage_ReturnType RemoteAsyncDelegate_GetUpgradePage(int userID, int sessionID);
		public delegate CommonTypes.GoldExchangeTrade_ReturnType RemoteAsyncDelegate_GoldExchangeTrade(int userID, int sessionID, int buyingRes, int buyingAmount);
		public delegate CommonTypes.HelpMe_ReturnType RemoteAsyncDelegate_HelpMe(int userID);
		public delegate CommonTypes.HouseChangeLogo_ReturnType RemoteAsyncDelegate_HouseChangeLogo(int userID, int sessionID, string message);
		public delegate CommonTypes.HouseInvitationResponse_ReturnType RemoteAsyncDelegate_HouseInvitationResponse(int userID, int sessionID, int fromUserID, bool accept);
		public delegate CommonTypes.HouseInvite_ReturnType RemoteAsyncDelegate_HouseInvite(int userID, int sessionID);
		public delegate CommonTypes.HouseInviteSubmission_ReturnType RemoteAsyncDelegate_HouseInviteSubmission(int userID, int sessionID, int invitedUserID);
		public delegate CommonTypes.HouseKickMember_ReturnType RemoteAsyncDelegate_HouseKickMember(int userID, int sessionID, int invitedUserID);
		public delegate CommonTypes.HouseLeave_ReturnType RemoteAsyncDelegate_HouseLeave(int userID, int sessionID);
		public delegate CommonTypes.HouseRemoveInvite_ReturnType RemoteAsyncDelegate_HouseRemoveInvite(int userID, int sessionID);
		public delegate CommonTypes.HouseViewMessageBoardPosts_ReturnType RemoteAsyncDelegate_HouseViewMessageBoardPosts(int userID, int sessionID, int fromUserID, int startFrom, int numPosts);
		public delegate CommonTypes.InviteToBattleSimulator_ReturnType RemoteAsyncDelegate_InviteToBattleSimulator(int userID, int sessionID, int[] invitedUserIDList);
		public delegate CommonTypes.InviteUserToHouse_ReturnType RemoteAsyncDelegate_InviteUserToHouse(int userID, int sessionID, int invitedUserID);
		public delegate CommonTypes.IOSInAppPurchase_ReturnType RemoteAsyncDelegate_IOSInAppPurchase(int userID, int sessionID, int productID, string extraData, string receipt, string transactionIdentifier);
		public delegate CommonTypes.IOSReceipt_ReturnType RemoteAsyncDelegate_IOSReceipt(int userID, int sessionID, string receipt);
		public delegate CommonTypes.KIPHSClear_ReturnType RemoteAsyncDelegate_KIPHSClear(int userID, int sessionID);
		/// <summary>
		/// KIPHSViewer sends a mode value in place of a sessionID.
		/// </summary>
		public delegate CommonTypes.KIPHSViewer_ReturnType RemoteAsyncDelegate_KIPHSViewer(int userID, int mode);
        /// <summary>
        /// KIPVideoDevRetrieve and KIPVideoDevAck are listed in the opposite order to their
        /// callbacks. Only the names match them up, not the position in the list.
        /// </summary>
        public delegate CommonTypes.KIPVideoDevRetrieve_ReturnType RemoteAsyncDelegate_KIPVideoDevRetrieve(int userID, int sessionID);
        public delegate CommonTypes.KIPVideoDevAck_ReturnType RemoteAsyncDelegate_KIPVideoDevAck(int userID, int sessionID);
        public delegate CommonTypes.LeaveBattleSimulator_ReturnType RemoteAsyncDelegate_LeaveBattleSimulator(int userID, int sessionID);
		/// <summary>
		/// Login also carries three sound flags. They say which newer sound asset sets the client
		/// can use.
		/// </summary>
		public delegate CommonTypes.Login_ReturnType RemoteAsyncDelegate_Login(CommonTypes.SimpleKingdomsUser login, string productions, bool sound2, bool sound3, bool sound4);
		public delegate CommonTypes.Logout_ReturnType RemoteAsyncDelegate_Logout(int userID, int sessionID);
		public delegate CommonTypes.MarkOffer_ReturnType RemoteAsyncDelegate_MarkOffer(int userID, int sessionID);
		public delegate CommonTypes.MasterMail_ReturnType RemoteAsyncDelegate_MasterMail(int userID, int sessionID, int startIndex, int numMail);
		public delegate CommonTypes.MagicStoneMineStatus_ReturnType RemoteAsyncDelegate_MagicStoneMineStatus(int userID, int sessionID, int state);
		public delegate CommonTypes.MarkAdminMail_ReturnType RemoteAsyncDelegate_MarkAdminMail(int userID, int sessionID, long iCommandID, int iReceiverUserID);
		public delegate CommonTypes.MarkReadReceived_ReturnType RemoteAsyncDelegate_MarkReadReceived(int userID, int sessionID, long requestID);
		public delegate CommonTypes.MoveCastleTroops_ReturnType RemoteAsyncDelegate_MoveCastleTroops(int userID, int sessionID, int fromGarrison);
		public delegate CommonTypes.MoveMailTo_ReturnType RemoteAsyncDelegate_MoveMailTo(int userID, int sessionID, ArrayList commandIDList, int folderID);
		public delegate CommonTypes.OccupyCapital_ReturnType RemoteAsyncDelegate_OccupyCapital(int userID, int sessionID, int capitalVillageID, int conqueredVillageID);
		public delegate CommonTypes.Pingback_ReturnType RemoteAsyncDelegate_Pingback(int userID, int sessionID, int pongbit);
		public delegate CommonTypes.PingReply_ReturnType RemoteAsyncDelegate_PingReply(int userID, int sessionID, int pongbit);
		public delegate CommonTypes.PingRequest_ReturnType RemoteAsyncDelegate_PingRequest(int userID, int sessionID);
		public delegate CommonTypes.PoliticsInfo_ReturnType RemoteAsyncDelegate_PoliticsInfo(int userID, int sessionID);
		/// <summary>
		/// PurchaseAchievement uses iUserID and sessionId as parameter names. The values are the
		/// same user and session pair used elsewhere.
		/// </summary>
		public delegate CommonTypes.PurchaseAchievement_ReturnType RemoteAsyncDelegate_PurchaseAchievement(int iUserID, int sessionId, string achievementName);
		public delegate CommonTypes.ReceiveMail_ReturnType RemoteAsyncDelegate_ReceiveMail(int userID, int sessionID, int startIndex, int numMail);
		public delegate CommonTypes.Recharge_ReturnType RemoteAsyncDelegate_Recharge(int userID, int sessionID);
        public delegate CommonTypes.RefinePrisoners_ReturnType RemoteAsyncDelegate_RefinePribe(int userID, int sessionID, int villageID);
        public delegate CommonTypes.RefreshMapTiles_ReturnType RemoteAsyncDelegate_RefreshMapTiles(int userID, int sessionID);
		public delegate CommonTypes.ReleasePrisoners_ReturnType RemoteAsyncDelegate_ReleasePrisoners(int userID, int sessionID, int baronVillageID, int prisonVillageID);
		public delegate CommonTypes.RemoveMailFolder_ReturnType RemoteAsyncDelegate_RemoveMailFolder(int userID, int sessionID, int folderID);
		public delegate CommonTypes.ReportMail_ReturnType RemoteAsyncDelegate_ReportMail(int userID, int sessionID, int reportUserID, int reason, string reportText, ArrayList offendingItems);
		public delegate CommonTypes.ResendVerificationEmail_ReturnType RemoteAsyncDelegate_ResendVerificationEmail(int userID, int sessionID, string iPassword);
		public delegate CommonTypes.RestoreCastleTroops_ReturnType RemoteAsyncDelegate_RestoreCastleTroops(int userID, int sessionID, int fromGarrison);
		public delegate CommonTypes.RetrieveArmyFromGarrison_ReturnType RemoteAsyncDelegate_RetrieveArmyFromGarrison(int userID, int sessionID, int domainVillageID, CommonTypes.ArmyInfo armyInfo);
		public delegate CommonTypes.RetrieveAttackResult_ReturnType RemoteAsyncDelegate_RetrieveAttackResult(int userID, int sessionID, int nHoursOld, ArrayList attackVillageIDList, ArrayList commandIDList);
		public delegate CommonTypes.RetrievePeople_ReturnType RemoteAsyncDelegate_RetrievePeople(int userID, int sessionID);
		public delegate CommonTypes.RetrieveStats_ReturnType RemoteAsyncDelegate_RetrieveStats(int userID, int sessionID, int statLocID, int statPeriod, int statCategory, int statType);
		public delegate CommonTypes.RetrieveTroopsFromVassal_ReturnType RemoteAsyncDelegate_RetrieveTroopsFromVassal(int userID, int sessionID, int liegeLordVillageID, int vassalVillageID, CommonTypes.ArmyInfo armyInfo);
		public delegate CommonTypes.RetrieveVillageUserInfo_ReturnType RemoteAsyncDelegate_RetrieveVillageUserInfo(int userID, int sessionID, int villageID, bool canSetHighestArmySeen);
		public delegate CommonTypes.ReturnReinforcements_ReturnType RemoteAsyncDelegate_ReturnReinforcements(int userID, int sessionID, int domainVillageID, int supportVillageID);
		public delegate CommonTypes.SelfJoinHouse_ReturnType RemoteAsyncDelegate_SelfJoinHouse(int userID, int sessionID);
		public delegate CommonTypes.SendCommands_ReturnType RemoteAsyncDelegate_SendCommands(int userID, int sessionID, ArrayList commands);
		public delegate CommonTypes.SendMail_ReturnType RemoteAsyncDelegate_SendMail(int userID, int sessionID, int sendTo, string message, string partnerDisclose);
		public delegate CommonTypes.SendMarketResources_ReturnType RemoteAsyncDelegate_SendMarketResources(int userID, int sessionID, int srcVillage, int resType, int amount, int destVillage, bool movement);
		public delegate CommonTypes.SendPeople_ReturnType RemoteAsyncDelegate_SendPeople(int userID, int sessionID, int srcVillage, int amount, int destVillage);
		public delegate CommonTypes.SendReinforcements_ReturnType RemoteAsyncDelegate_SendReinforcements(int userID, int sessionID, int domainVillageID, int supportVillageID, CommonTypes.ArmyInfo armyInfo);
		public delegate CommonTypes.SendScouts_ReturnType RemoteAsyncDelegate_SendScouts(int userID, int sessionID, int numScouts, int targetUserID);
		public delegate CommonTypes.SendSpecialMail_ReturnType RemoteAsyncDelegate_SendSpecialMail(int userID, int sessionID, int sendTo, int specialMailID);
		public delegate CommonTypes.SendTroopsToCapital_ReturnType RemoteAsyncDelegate_SendTroopsToCapital(int userID, int sessionID, int fromGarrison, CommonTypes.ArmyInfo armyInfo);
		public delegate CommonTypes.SendTroopsToVassal_ReturnType RemoteAsyncDelegate_SendTroopsToVassal(int userID, int sessionID, int liegeLordVillageID, int vassalVillageID, CommonTypes.ArmyInfo armyInfo);
		/// <summary>
		/// SendVassalRequest carries the full offer at once: land, army, royal favours and payment
		/// per fortnight.
		/// </summary>
		public delegate CommonTypes.SendVassalRequest_ReturnType RemoteAsyncDelegate_SendVassalRequest(int userID, int sessionID, int liegeLordVillageID, int vassalVillageID, int request, int landToOffer, CommonTypes.ArmyInfo armyToOffer, int royalFavours, int paymentPerFortnight);
		public delegate CommonTypes.SetAdminMessage_ReturnType RemoteAsyncDelegate_SetAdminMessage(int userID, int sessionID);
		public delegate CommonTypes.SetHighestArmySeen_ReturnType RemoteAsyncDelegate_SetHighestArmySeen(int userID, int sessionID, int villageID);
		public delegate CommonTypes.SetStartingCounty_ReturnType RemoteAsyncDelegate_SetStartingCounty(int userID, int sessionID, int areaID);
		public delegate CommonTypes.SetVacationMode_ReturnType RemoteAsyncDelegate_SetVacationMode(int userID, int sessionID, int state);
		public delegate CommonTypes.SpecialVillageInfo_ReturnType RemoteAsyncDelegate_SpecialVillageInfo(int userID, int sessionID, long villageID);
		public delegate CommonTypes.SpinTheWheel_ReturnType RemoteAsyncDelegate_SpinTheWheel(int userID, int sessionID);
		public delegate CommonTypes.SpyCommand_ReturnType RemoteAsyncDelegate_SpyCommand(int iUserID, int iSessionID, int iSpyMode, int iVillageID, int iTargetVillageID, int iTargetUserID);
		/// <summary>
		/// The three spy data calls are keyed by a command ID and a target user, not by the
		/// caller's session.
		/// </summary>
		public delegate CommonTypes.SpyGetArmyInfo_ReturnType RemoteAsyncDelegate_SpyGetArmyInfo(int iCommandID, int iTargetUserID);
		public delegate CommonTypes.SpyGetResearchInfo_ReturnType RemoteAsyncDelegate_SpyGetResearchInfo(int iCommandID, int iTargetUserID);
		public delegate CommonTypes.SpyGetVillageResourceInfo_ReturnType RemoteAsyncDelegate_SpyGetVillageResourceInfo(int iCommandID, int iTargetUserID);
		public delegate CommonTypes.StandDownAsParishDespot_ReturnType RemoteAsyncDelegate_StandDownAsParishDespot(int userID, int sessionID, int villageID);
		public delegate CommonTypes.StandInElection_ReturnType RemoteAsyncDelegate_StandInElection(int userID, int sessionID, int villageID);
		public delegate CommonTypes.StartNewQuest_ReturnType RemoteAsyncDelegate_StartNewQuest(int userID, int sessionID);
		public delegate CommonTypes.StockExchangeTrade_ReturnType RemoteAsyncDelegate_StockExchangeTrade(int userID, int sessionID, int buyingRes, int buyingAmount, int sellingRes, int sellingAmount);
		public delegate CommonTypes.TestAchievements_ReturnType RemoteAsyncDelegate_TestAchievements(int userID, int sessionID);
		public delegate CommonTypes.TouchHouseVisitDate_ReturnType RemoteAsyncDelegate_TouchHouseVisitDate(int userID, int sessionID);
		public delegate CommonTypes.TutorialCommand_ReturnType RemoteAsyncDelegate_TutorialCommand(int userID, int sessionID, int iStep, int iSubstep, int[] iParams);
		public delegate CommonTypes.UpdateCurrentCards_ReturnType RemoteAsyncDelegate_UpdateCurrentCards(int userID, int sessionID);
		public delegate CommonTypes.UpdateDiplomacyStatus_ReturnType RemoteAsyncDelegate_UpdateDiplomacyStatus(int userID, int sessionID, int cardType, int object1, int object2, int diplomacy);
		public delegate CommonTypes.UpdateReportFilters_ReturnType RemoteAsyncDelegate_UpdateReportFilters(int userID, int sessionID);
		public delegate CommonTypes.UpdateSelectedTitheType_ReturnType RemoteAsyncDelegate_UpdateSelectedTitheType(int userID, int sessionID, int titheType);
		public delegate CommonTypes.UpdateUserOptions_ReturnType RemoteAsyncDelegate_UpdateUserOptions(int userID, int sessionID, int optionsType, string options);
#endif
		public delegate CommonTypes.UpdateVillageFavourites_ReturnType RemoteAsyncDelegate_UpdateVillageFavourites(int userID, int sessionID, int mode, int villageID);
		public delegate CommonTypes.UpdateVillageResourcesInfo_ReturnType RemoteAsyncDelegate_UpdateVillageResourcesInfo(int userID, int sessionID, int villageID);
		public delegate CommonTypes.UpgradeRank_ReturnType RemoteAsyncDelegate_UpgradeRank(int userID, int sessionID, int curRank, int curRankSubLevel);
		public delegate CommonTypes.UploadAvatar_ReturnType RemoteAsyncDelegate_UploadAvatar(int userID, int sessionID, CommonTypes.AvatarData avatarData);
		public delegate CommonTypes.UserInfo_ReturnType RemoteAsyncDelegate_UserInfo(int userID, int sessionID, int requestUserID);
		public delegate CommonTypes.VassalInfo_ReturnType RemoteAsyncDelegate_VassalInfo(int userID, int sessionID, int villageID);
		public delegate CommonTypes.VassalSendResources_ReturnType RemoteAsyncDelegate_VassalSendResources(int userID, int sessionID, int liegeLordVillageID, int vassalVillageID, int resourceType, int amount);
		public delegate CommonTypes.ViewBattle_ReturnType RemoteAsyncDelegate_ViewBattle(int userID, int sessionID, long reportID);
		public delegate CommonTypes.ViewCastle_ReturnType RemoteAsyncDelegate_ViewCastle(int userID, int sessionID, int villageID, long reportID);
		public delegate CommonTypes.VillageBuildingChangeRates_ReturnType RemoteAsyncDelegate_VillageBuildingChangeRates(int userID, int sessionID, int villageID, int taxLevel, int rationsLevel, int aleRationsLevel, int capitalTaxRate);
		public delegate CommonTypes.VillageBuildingCompleteDataRetrieval_ReturnType RemoteAsyncDelegate_VillageBuildingCompleteDataRetrieval(int userID, int sessionID, int villageID, long buildingID, int mode);
		public delegate CommonTypes.VillageBuildingSetActive_ReturnType RemoteAsyncDelegate_VillageBuildingSetActive(int userID, int sessionID, long buildingID, int villageID, int buildingType, bool state);
		/// <summary>
		/// A banquet request lists an amount for each of eight goods, in a fixed order. Arguments
		/// are matched by position, so swapping two of them changes what is spent.
		/// </summary>
		public delegate CommonTypes.VillageHoldBanquet_ReturnType RemoteAsyncDelegate_VillageHoldBanquet(int userID, int sessionID, int villageID, int venison, int wine, int salt, int spice, int silk, int clothing, int furniture, int metalwork);
		public delegate CommonTypes.VillageProduceWeapons_ReturnType RemoteAsyncDelegate_VillageProduceWeapons(int userID, int sessionID, int villageID, int weaponType, int amount);
		public delegate CommonTypes.VillageRename_ReturnType RemoteAsyncDelegate_VillageRename(int userID, int sessionID, int villageID, string villageName, bool abandon, bool modReset);
		public delegate CommonTypes.VoteInElection_ReturnType RemoteAsyncDelegate_VoteInElection(int userID, int sessionID, int areaID, int areaType, int candidate);
		public delegate CommonTypes.WorldInfo_ReturnType RemoteAsyncDelegate_WorldInfo();
    }
}
