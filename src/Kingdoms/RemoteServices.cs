/*
 * Holds the per-instance state that RemoteServices keeps while talking to a remote server. That
 * state covers the IService endpoint, public round-trip timing and timeout counters, session and
 * per-user flags, and a delegate pair for each remote operation. In each pair, the AsyncCallback
 * field has the System signature that takes an IAsyncResult, which is how .NET reports that an
 * asynchronous Begin call has finished, and the matching _UserCallBack field holds a delegate of
 * that operation's own type. Three downloads also keep a private index and a public validity flag,
 * and commonData_UserCallBack stands alone with no AsyncCallback partner. Every reference field
 * starts null and every counter starts at zero, so a fresh instance holds no endpoint and no
 * stored callbacks.
 */
using System;
using CookComputing.XmlRpc;
using CommonTypes;
using System.Net.Cache;

namespace Kingdoms
{
	/// <summary>
	/// An class to contain remote service methods. Mostly direct copies of ServerInterface.cs, with extra asynchronous support.
	/// IService is the webservice that UK connects to
	/// </summary>
	public partial class RemoteServices
	{
		/// <summary>
		/// This field has no initialiser, so it stays null until the class assigns it, and any call
		/// made through it before then throws a NullReferenceException. It is the only field of the
		/// server interface type, so each RemoteServices instance talks to a single endpoint.
		/// </summary>
		ServerInterface.IService service;

		/// <summary>
		/// This is public and has no initialiser, so it starts at 0.0. Any code holding the
		/// instance can read it or overwrite it directly, without going through a method.
		/// </summary>
		public double RTTAverageTime;
		/// <summary>
		/// The explicit = 0 matches the int default, so on a fresh instance this count reads as
		/// zero, just like its unset double partner.
		/// </summary>
		public int RTTAverageCount = 0;
		/// <summary>
		/// This has the same shape as the pair above: a double with no initialiser (0.0) next to an
		/// int count that starts at 0. The short and long pairs live in separate fields, so
		/// changing one pair never alters the other or the overall pair.
		/// </summary>
		public double RTTAverageShortTime;
		public int RTTAverageShortCount = 0;
		/// <summary>
		/// This is the third time/count pair, declared like the other two. All three are public, so
		/// outside code sees and can change each one.
		/// </summary>
		public double RTTAverageLongTime;
		public int RTTAverageLongCount = 0;
		/// <summary>
		/// This public counter is separate from the private consecutiveTimeOuts further down. The
		/// two start at 0 independently, so resetting one leaves the other untouched.
		/// </summary>
		public int RTTTimeOuts = 0;

		/// <summary>
		/// This starts at 0, so until a value is stored, a reader cannot tell "no measurement yet"
		/// apart from a genuine zero latency.
		/// </summary>
		public int lastLatency = 0;

		/// <summary>
		/// This is private and initialised to false, so a new instance begins outside results
		/// processing, and only code inside the class can change that.
		/// </summary>
		private bool inResultsProcessing = false;
		private bool connectionErrored = false;	// only true once we have connected and it errors

		/// <summary>
		/// This starts false, so a fresh instance treats chat as inactive until something in the
		/// class sets the flag.
		/// </summary>
		private bool chatActive = false;

		/// <summary>
		/// userid used for all communication with the server once connected
		/// </summary>
		private int sessionID;

		/// <summary>
		/// faction id of the user
		/// </summary>
		private int userFactionID;

		/// <summary>
		/// Does the user have admin priveliges
		/// </summary>
		private bool admin;

		/// <summary>
		/// does the user have have map editor status
		/// </summary>
		private bool mapEditor;

		/// <summary>
		/// Does the user have moderator priveliges
		/// </summary>
		private bool moderator;

		/// <summary>
		/// need to show admin message for this user?
		/// </summary>
		private bool showAdminMessage;

		/// <summary>
		/// need to show 2nd age message for this user?
		/// </summary>
		private bool show2ndAgeMessage;

		/// <summary>
		/// need to show 3rd age message for this user?
		/// </summary>
		private bool show3rdAgeMessage;

		/// <summary>
		/// need to show 4rd age message for this user?
		/// </summary>
		private bool show4thAgeMessage;

		/// <summary>
		/// need to show 5rd age message for this user?
		/// </summary>
		private bool show5thAgeMessage;

		/// <summary>
		/// need to show 6rd age message for this user? - was 5th as well
		/// </summary>
		private bool show6thAgeMessage;

		/// <summary>
		/// need to show 7rd age message for this user? - was 5th as well
		/// </summary>
		private bool show7thAgeMessage;

		/// <summary>
		/// Is box user
		/// </summary>
		private bool boxUser;

		/// <summary>
		/// Is this instance a mobile world
		/// </summary>
		private bool mobileWorld;

		/// <summary>
		/// This reference field has no initialiser, so it is null on a fresh instance, unlike the
		/// bool flags above, which have a usable false default. Any read of reportFilters must cope
		/// with null until it is assigned.
		/// </summary>
		private ReportFilterList reportFilters;

		/// <summary>
		/// The explicit false gives the same value as the default, so a new instance assumes no
		/// verification is needed until the class records otherwise.
		/// </summary>
		private bool requiresVerification = false;

		/// <summary>
		/// This has no initialiser, so it is null until assigned, the same as reportFilters.
		/// </summary>
		private LoginLeadersInfo loginLeaderInfo;

		/// <summary>
		/// This private counter starts at 0 and is distinct from the public RTTTimeOuts. Outside
		/// callers can read that total but cannot see or change this count.
		/// </summary>
		private int consecutiveTimeOuts = 0;

		////////////////////////////////////////////////////////////////////////
		/// The following bunch of code is dedicated to ensuring thread safety
		//////////////////////////////////////////////////////////////////////// 
		private AsyncCallback CreateNewUser_Callback;
		/// <summary>
		/// Every operation below uses the same two fields: an AsyncCallback (System's delegate for
		/// a void method taking an IAsyncResult) and a field of the operation's own _UserCallBack
		/// delegate type. Both start null, so nothing is stored for an operation until it is
		/// assigned.
		/// </summary>
		private CreateNewUser_UserCallBack createNewUser_UserCallBack;

		private AsyncCallback LoginUser_Callback;
		/// <summary>
		/// The plain login and the GUID login each have their own pair, so storing a callback for
		/// one never overwrites the callback held for the other.
		/// </summary>
		private LoginUser_UserCallBack loginUser_UserCallBack;

		private AsyncCallback LoginUserGuid_Callback;
		private LoginUserGuid_UserCallBack loginUserGuid_UserCallBack;

		private AsyncCallback ResendVerificationEmail_Callback;
		/// <summary>
		/// As with every pair here, assigning a new delegate replaces the old one. If a second
		/// request is stored before the first completes, only the later delegate remains in the
		/// field.
		/// </summary>
		private ResendVerificationEmail_UserCallBack resendVerificationEmail_UserCallBack;

		private AsyncCallback GetAllVillageOwnerFactions_Callback;
		private GetAllVillageOwnerFactions_UserCallBack getAllVillageOwnerFactions_UserCallBack;
		/// <summary>
		/// This is private and starts at 0. GetAllVillageOwnerFactions is one of exactly three
		/// operations whose callbacks sit beside an index field.
		/// </summary>
		private int GetAllVillageOwnerFactions_Index = 0;
		/// <summary>
		/// This is public and false on a fresh instance, so outside code can read or reset whether
		/// this download is valid without calling a method. It changes only when something assigns
		/// to it.
		/// </summary>
		public bool GetAllVillageOwnerFactions_ValidDownload = false;

		private AsyncCallback GetVillageFactionChanges_Callback;
		private GetVillageFactionChanges_UserCallBack getVillageFactionChanges_UserCallBack;
		/// <summary>
		/// This uses the same index-and-flag layout as the owner-factions download but keeps its
		/// own fields, so the two downloads track their positions independently; for example, one
		/// can be at index 5 while the other is still at 0.
		/// </summary>
		private int GetVillageFactionChanges_Index = 0;
		/// <summary>
		/// This validity flag is separate from GetAllVillageOwnerFactions_ValidDownload, so setting
		/// one to true says nothing about the other.
		/// </summary>
		public bool GetVillageFactionChanges_ValidDownload = false;

		private AsyncCallback GetVillageNames_Callback;
		private GetVillageNames_UserCallBack getVillageNames_UserCallBack;
		/// <summary>
		/// This is the third and last operation with an index and a public validity flag. Like the
		/// other two, its index starts at 0 and its flag at false.
		/// </summary>
		private int GetVillageNames_Index = 0;
		public bool GetVillageNames_ValidDownload = false;

		private AsyncCallback GetAreaFactionChanges_Callback;
		/// <summary>
		/// Unlike the GetVillageFactionChanges pair, this pair has no index or validity flag beside
		/// it, so only its two delegates are kept.
		/// </summary>
		private GetAreaFactionChanges_UserCallBack getAreaFactionChanges_UserCallBack;

		private AsyncCallback GetUserVillages_Callback;
		private GetUserVillages_UserCallBack getUserVillages_UserCallBack;

		private AsyncCallback GetOtherUserVillageIDList_Callback;
		private GetOtherUserVillageIDList_UserCallBack getOtherUserVillageIDList_UserCallBack;

		private AsyncCallback BuyVillage_Callback;
		private BuyVillage_UserCallBack buyVillage_UserCallBack;

		private AsyncCallback ConvertVillage_Callback;
		private ConvertVillage_UserCallBack convertVillage_UserCallBack;

		private AsyncCallback FullTick_Callback;
		private FullTick_UserCallBack fullTick_UserCallBack;

		private AsyncCallback LeaderBoard_Callback;
		/// <summary>
		/// LeaderBoard and LeaderBoardSearch have separate pairs, so a plain request and a search
		/// can each hold a stored callback at the same time.
		/// </summary>
		private LeaderBoard_UserCallBack leaderBoard_UserCallBack;

		private AsyncCallback LeaderBoardSearch_Callback;
		private LeaderBoardSearch_UserCallBack leaderBoardSearch_UserCallBack;

		private AsyncCallback LogOut_Callback;
		/// <summary>
		/// A delegate stored in an instance field keeps its target object reachable for as long as
		/// this RemoteServices instance is, unless the field is set back to null.
		/// </summary>
		private LogOut_UserCallBack logOut_UserCallBack;

		private AsyncCallback GetLoginHistory_Callback;
		private GetLoginHistory_UserCallBack getLoginHistory_UserCallBack;

		private AsyncCallback UserInfo_Callback;
		private UserInfo_UserCallBack userInfo_UserCallBack;

		private AsyncCallback GetArmyData_Callback;
		private GetArmyData_UserCallBack getArmyData_UserCallBack;

		private AsyncCallback ArmyAttack_Callback;
		private ArmyAttack_UserCallBack armyAttack_UserCallBack;

		private AsyncCallback RetrieveAttackResult_Callback;
		private RetrieveAttackResult_UserCallBack retrieveAttackResult_UserCallBack;

		private AsyncCallback SetAdminMessage_Callback;
		private SetAdminMessage_UserCallBack setAdminMessage_UserCallBack;

		private AsyncCallback CompleteVillageCastle_Callback;
		private CompleteVillageCastle_UserCallBack completeVillageCastle_UserCallBack;

		private AsyncCallback RetrieveStats_Callback;
		private RetrieveStats_UserCallBack retrieveStats_UserCallBack;

		private AsyncCallback GetAdminStats_Callback;
		private GetAdminStats_UserCallBack getAdminStats_UserCallBack;

		private AsyncCallback GetReportsList_Callback;
		private GetReportsList_UserCallBack getReportsList_UserCallBack;

		private AsyncCallback GetReport_Callback;
		/// <summary>
		/// Each pair names its own delegate type, so the compiler rejects storing, for example, a
		/// GetReportsList callback in the GetReport field, even when the two delegate types have
		/// the same signature.
		/// </summary>
		private GetReport_UserCallBack getReport_UserCallBack;

		private AsyncCallback ForwardReport_Callback;
		private ForwardReport_UserCallBack forwardReport_UserCallBack;

		private AsyncCallback ViewBattle_Callback;
		private ViewBattle_UserCallBack viewBattle_UserCallBack;

		private AsyncCallback ViewCastle_Callback;
		private ViewCastle_UserCallBack viewCastle_UserCallBack;

		private AsyncCallback DeleteReports_Callback;
		private DeleteReports_UserCallBack deleteReports_UserCallBack;

		private AsyncCallback UpdateReportFilters_Callback;
		/// <summary>
		/// Updating report filters has its own pair, separate from the reportFilters field itself.
		/// Storing a callback here does not change that field.
		/// </summary>
		private UpdateReportFilters_UserCallBack updateReportFilters_UserCallBack;

		private AsyncCallback UpdateUserOptions_Callback;
		private UpdateUserOptions_UserCallBack updateUserOptions_UserCallBack;

		private AsyncCallback ManageReportFolders_Callback;
		private ManageReportFolders_UserCallBack manageReportFolders_UserCallBack;

		private AsyncCallback GetMailThreadList_Callback;
		private GetMailThreadList_UserCallBack getMailThreadList_UserCallBack;

		private AsyncCallback GetMailThread_Callback;
		private GetMailThread_UserCallBack getMailThread_UserCallBack;

		private AsyncCallback GetMailFolders_Callback;
		private GetMailFolders_UserCallBack getMailFolders_UserCallBack;

		private AsyncCallback CreateMailFolder_Callback;
		private CreateMailFolder_UserCallBack createMailFolder_UserCallBack;

		private AsyncCallback MoveToMailFolder_Callback;
		private MoveToMailFolder_UserCallBack moveToMailFolder_UserCallBack;

		private AsyncCallback RemoveMailFolder_Callback;
		private RemoveMailFolder_UserCallBack removeMailFolder_UserCallBack;

		private AsyncCallback ReportMail_Callback;
		private ReportMail_UserCallBack reportMail_UserCallBack;

		private AsyncCallback FlagMailRead_Callback;
		private FlagMailRead_UserCallBack flagMailRead_UserCallBack;

		private AsyncCallback SendMail_Callback;
		private SendMail_UserCallBack sendMail_UserCallBack;

		private AsyncCallback SendSpecialMail_Callback;
		/// <summary>
		/// SendMail and SendSpecialMail keep distinct pairs, so a stored callback for one kind of
		/// send is never replaced by a request of the other kind.
		/// </summary>
		private SendSpecialMail_UserCallBack sendSpecialMail_UserCallBack;

		private AsyncCallback DeleteMailThread_Callback;
		private DeleteMailThread_UserCallBack deleteMailThread_UserCallBack;

		private AsyncCallback GetMailRecipientsHistory_Callback;
		private GetMailRecipientsHistory_UserCallBack getMailRecipientsHistory_UserCallBack;

		private AsyncCallback GetMailUserSearch_Callback;
		private GetMailUserSearch_UserCallBack getMailUserSearch_UserCallBack;

		private AsyncCallback AddUserToFavourites_Callback;
		private AddUserToFavourites_UserCallBack addUserToFavourites_UserCallBack;

		private AsyncCallback GetHistoricalData_Callback;
		private GetHistoricalData_UserCallBack getHistoricalData_UserCallBack;

		private AsyncCallback GetResourceLevel_Callback;
		private GetResourceLevel_UserCallBack getResourceLevel_UserCallBack;

		private AsyncCallback GetVillageBuildingsList_Callback;
		/// <summary>
		/// This is the only field that pairs an operation with an extra delegate.
		/// </summary>
		private GetVillageBuildingsList_UserCallBack getVillageBuildingsList_UserCallBack;
		/// <summary>
		/// This is typed as the general GenericUIDelegate rather than an operation-specific
		/// delegate type. Like the others, it starts null, so invoking it directly before
		/// assignment throws.
		/// </summary>
		private GenericUIDelegate villageLoadedDelegate;

		private AsyncCallback PlaceVillageBuilding_Callback;
		private PlaceVillageBuilding_UserCallBack placeVillageBuilding_UserCallBack;

		private AsyncCallback DeleteVillageBuilding_Callback;
		private DeleteVillageBuilding_UserCallBack deleteVillageBuilding_UserCallBack;

		private AsyncCallback CancelDeleteVillageBuilding_Callback;
		private CancelDeleteVillageBuilding_UserCallBack cancelDeleteVillageBuilding_UserCallBack;

		private AsyncCallback MoveVillageBuilding_Callback;
		private MoveVillageBuilding_UserCallBack moveVillageBuilding_UserCallBack;

		private AsyncCallback VillageBuildingCompleteDataRetrieval_Callback;
		private VillageBuildingCompleteDataRetrieval_UserCallBack villageBuildingCompleteDataRetrieval_UserCallBack;

		private AsyncCallback VillageBuildingSetActive_Callback;
		private VillageBuildingSetActive_UserCallBack villageBuildingSetActive_UserCallBack;

		private AsyncCallback VillageBuildingChangeRates_Callback;
		private VillageBuildingChangeRates_UserCallBack villageBuildingChangeRates_UserCallBack;

		private AsyncCallback VillageRename_Callback;
		private VillageRename_UserCallBack villageRename_UserCallBack;

		private AsyncCallback VillageProduceWeapons_Callback;
		private VillageProduceWeapons_UserCallBack villageProduceWeapons_UserCallBack;

		private AsyncCallback VillageHoldBanquet_Callback;
		private VillageHoldBanquet_UserCallBack villageHoldBanquet_UserCallBack;

		private AsyncCallback GetCastle_Callback;
		private GetCastle_UserCallBack getCastle_UserCallBack;

		private AsyncCallback AddCastleElement_Callback;
		private AddCastleElement_UserCallBack addCastleElement_UserCallBack;

		private AsyncCallback DeleteCastleElement_Callback;
		private DeleteCastleElement_UserCallBack deleteCastleElement_UserCallBack;

		private AsyncCallback ChangeCastleElementAggressiveDefender_Callback;
		/// <summary>
		/// Delegate type names follow their operation names exactly, so searching for
		/// ChangeCastleElementAggressiveDefender finds both fields and the callback type together.
		/// </summary>
		private ChangeCastleElementAggressiveDefender_UserCallBack changeCastleElementAggressiveDefender_UserCallBack;

        private AsyncCallback AutoRepairCastle_Callback;
        private AutoRepairCastle_UserCallBack autoRepairCastle_UserCallBack;

		private AsyncCallback MemorizeCastleTroops_Callback;
		private MemorizeCastleTroops_UserCallBack memorizeCastleTroops_UserCallBack;

		private AsyncCallback RestoreCastleTroops_Callback;
		private RestoreCastleTroops_UserCallBack restoreCastleTroops_UserCallBack;

		private AsyncCallback CheatAddTroops_Callback;
		/// <summary>
		/// This is declared in the same way as the other pairs and gets no special handling among
		/// these fields.
		/// </summary>
		private CheatAddTroops_UserCallBack cheatAddTroops_UserCallBack;

		private AsyncCallback LaunchCastleAttack_Callback;
		private LaunchCastleAttack_UserCallBack launchCastleAttack_UserCallBack;

		private AsyncCallback SendScouts_Callback;
		private SendScouts_UserCallBack sendScouts_UserCallBack;

		private AsyncCallback CancelCastleAttack_Callback;
		private CancelCastleAttack_UserCallBack cancelCastleAttack_UserCallBack;

		private AsyncCallback SendReinforcements_Callback;
		private SendReinforcements_UserCallBack sendReinforcements_UserCallBack;

		private AsyncCallback ReturnReinforcements_Callback;
		private ReturnReinforcements_UserCallBack returnReinforcements_UserCallBack;

		private AsyncCallback SendMarketResources_Callback;
		/// <summary>
		/// Sending market resources has its own pair, separate from the trader pairs that follow,
		/// so each keeps its callback apart.
		/// </summary>
		private SendMarketResources_UserCallBack sendMarketResources_UserCallBack;


		private AsyncCallback GetUserTraders_Callback;
		private GetUserTraders_UserCallBack getUserTraders_UserCallBack;

		private AsyncCallback GetActiveTraders_Callback;
		private GetActiveTraders_UserCallBack getActiveTraders_UserCallBack;

		private AsyncCallback GetStockExchangeData_Callback;
		private GetStockExchangeData_UserCallBack getStockExchangeData_UserCallBack;

		private AsyncCallback StockExchangeTrade_Callback;
		private StockExchangeTrade_UserCallBack stockExchangeTrade_UserCallBack;

		private AsyncCallback UpdateVillageFavourites_Callback;
		private UpdateVillageFavourites_UserCallBack updateVillageFavourites_UserCallBack;

		private AsyncCallback MakeTroop_Callback;
		private MakeTroop_UserCallBack makeTroop_UserCallBack;

        private AsyncCallback UpgradeRank_Callback;
        /// <summary>
        /// UpgradeRank is declared with the same two-field layout as MakeTroop above, and each
        /// operation keeps its own delegates.
        /// </summary>
        private UpgradeRank_UserCallBack upgradeRank_UserCallBack;

		private AsyncCallback PreAttackSetup_Callback;
		private PreAttackSetup_UserCallBack preAttackSetup_UserCallBack;

		private AsyncCallback GetBattleHonourRating_Callback;
		private GetBattleHonourRating_UserCallBack getBattleHonourRating_UserCallBack;


		private AsyncCallback RetrieveArmyFromGarrison_Callback;
		private RetrieveArmyFromGarrison_UserCallBack retrieveArmyFromGarrison_UserCallBack;

		private AsyncCallback RetrieveVillageUserInfo_Callback;
		private RetrieveVillageUserInfo_UserCallBack retrieveVillageUserInfo_UserCallBack;

		private AsyncCallback SpecialVillageInfo_Callback;
		private SpecialVillageInfo_UserCallBack specialVillageInfo_UserCallBack;

		private AsyncCallback GetVillageRankTaxTree_Callback;
		private GetVillageRankTaxTree_UserCallBack getVillageRankTaxTree_UserCallBack;

		private AsyncCallback GetResearchData_Callback;
		private GetResearchData_UserCallBack getResearchData_UserCallBack;

		private AsyncCallback DoResearch_Callback;
		private DoResearch_UserCallBack doResearch_UserCallBack;

		private AsyncCallback BuyResearchPoint_Callback;
		/// <summary>
		/// Buying a research point and doing research use separate pairs, so a stored DoResearch
		/// callback is not replaced by a BuyResearchPoint request.
		/// </summary>
		private BuyResearchPoint_UserCallBack buyResearchPoint_UserCallBack;

		private AsyncCallback VassalInfo_Callback;
		private VassalInfo_UserCallBack vassalInfo_UserCallBack;

		private AsyncCallback VassalSendResources_Callback;
		private VassalSendResources_UserCallBack vassalSendResources_UserCallBack;

		private AsyncCallback UpdateSelectedTitheType_Callback;
		/// <summary>
		/// The only state kept for this operation is the callback pair; no selected tithe value is
		/// held among these fields.
		/// </summary>
		private UpdateSelectedTitheType_UserCallBack updateSelectedTitheType_UserCallBack;

		private AsyncCallback BreakVassalage_Callback;
		private BreakVassalage_UserCallBack breakVassalage_UserCallBack;

		private AsyncCallback BreakLiegeLord_Callback;
		private BreakLiegeLord_UserCallBack breakLiegeLord_UserCallBack;

		private AsyncCallback GetPreVassalInfo_Callback;
		private GetPreVassalInfo_UserCallBack getPreVassalInfo_UserCallBack;

		private AsyncCallback SendVassalRequest_Callback;
		private SendVassalRequest_UserCallBack sendVassalRequest_UserCallBack;

		private AsyncCallback HandleVassalRequest_Callback;
		/// <summary>
		/// Sending a vassal request and handling one are separate pairs, so each direction keeps
		/// its own stored callback.
		/// </summary>
		private HandleVassalRequest_UserCallBack handleVassalRequest_UserCallBack;

		private AsyncCallback GetVassalArmyInfo_Callback;
		private GetVassalArmyInfo_UserCallBack getVassalArmyInfo_UserCallBack;

		private AsyncCallback SendTroopsToVassal_Callback;
		private SendTroopsToVassal_UserCallBack sendTroopsToVassal_UserCallBack;

		private AsyncCallback RetrieveTroopsFromVassal_Callback;
		private RetrieveTroopsFromVassal_UserCallBack retrieveTroopsFromVassal_UserCallBack;

		private AsyncCallback UpdateVillageResourcesInfo_Callback;
		private UpdateVillageResourcesInfo_UserCallBack updateVillageResourcesInfo_UserCallBack;

		private AsyncCallback SetHighestArmySeen_Callback;
		/// <summary>
		/// Like every pair, both fields start null and stay null until assigned.
		/// </summary>
		private SetHighestArmySeen_UserCallBack setHighestArmySeen_UserCallBack;

		private AsyncCallback GetForumList_Callback;
		private GetForumList_UserCallBack getForumList_UserCallBack;

		private AsyncCallback GetForumThreadList_Callback;
		private GetForumThreadList_UserCallBack getForumThreadList_UserCallBack;

		private AsyncCallback GetForumThread_Callback;
		/// <summary>
		/// The forum list, thread list and single-thread reads each have their own pair, so
		/// callbacks stored for one forum level cannot replace another's.
		/// </summary>
		private GetForumThread_UserCallBack getForumThread_UserCallBack;

		private AsyncCallback NewForumThread_Callback;
		private NewForumThread_UserCallBack newForumThread_UserCallBack;

		private AsyncCallback PostToForumThread_Callback;
		private PostToForumThread_UserCallBack postToForumThread_UserCallBack;

		private AsyncCallback GiveForumAccess_Callback;
		private GiveForumAccess_UserCallBack giveForumAccess_UserCallBack;

		private AsyncCallback CreateForum_Callback;
		private CreateForum_UserCallBack createForum_UserCallBack;

		private AsyncCallback DeleteForum_Callback;
		private DeleteForum_UserCallBack deleteForum_UserCallBack;

		private AsyncCallback DeleteForumThread_Callback;
		private DeleteForumThread_UserCallBack deleteForumThread_UserCallBack;

		private AsyncCallback DeleteForumPost_Callback;
		/// <summary>
		/// Deleting a forum, a thread or a post each has its own pair, so a stored callback for one
		/// kind of deletion is kept apart from the others.
		/// </summary>
		private DeleteForumPost_UserCallBack deleteForumPost_UserCallBack;

		private AsyncCallback GetCurrentElectionInfo_Callback;
		private GetCurrentElectionInfo_UserCallBack getCurrentElectionInfo_UserCallBack;

		private AsyncCallback StandInElection_Callback;
		private StandInElection_UserCallBack standInElection_UserCallBack;

		private AsyncCallback VoteInElection_Callback;
		private VoteInElection_UserCallBack voteInElection_UserCallBack;

		private AsyncCallback UploadAvatar_Callback;
		/// <summary>
		/// Uploading an avatar keeps only a callback pair here. No upload data is held among these
		/// fields.
		/// </summary>
		private UploadAvatar_UserCallBack uploadAvatar_UserCallBack;

		private AsyncCallback MakePeople_Callback;
		private MakePeople_UserCallBack makePeople_UserCallBack;

		private AsyncCallback GetUserPeople_Callback;
		private GetUserPeople_UserCallBack getUserPeople_UserCallBack;

		private AsyncCallback GetUserIDFromName_Callback;
		private GetUserIDFromName_UserCallBack getUserIDFromName_UserCallBack;

		private AsyncCallback GetActivePeople_Callback;
		private GetActivePeople_UserCallBack getActivePeople_UserCallBack;

		private AsyncCallback SendPeople_Callback;
		private SendPeople_UserCallBack sendPeople_UserCallBack;

		private AsyncCallback RetrievePeople_Callback;
		/// <summary>
		/// Sending and retrieving people use distinct pairs, in the same way as the reinforcement
		/// send and return pairs above.
		/// </summary>
		private RetrievePeople_UserCallBack retrievePeople_UserCallBack;

		private AsyncCallback SpyCommand_Callback;
		private SpyCommand_UserCallBack spyCommand_UserCallBack;

		private AsyncCallback SpyGetVillageResourceInfo_Callback;
		private SpyGetVillageResourceInfo_UserCallBack spyGetVillageResourceInfo_UserCallBack;

		private AsyncCallback SpyGetArmyInfo_Callback;
		private SpyGetArmyInfo_UserCallBack spyGetArmyInfo_UserCallBack;

		private AsyncCallback SpyGetResearchInfo_Callback;
		/// <summary>
		/// The three spy information reads each have their own pair alongside SpyCommand, so four
		/// separate spy callbacks can be held at once.
		/// </summary>
		private SpyGetResearchInfo_UserCallBack spyGetResearchInfo_UserCallBack;

		private AsyncCallback CreateFaction_Callback;
		private CreateFaction_UserCallBack createFaction_UserCallBack;

		private AsyncCallback DisbandFaction_Callback;
		private DisbandFaction_UserCallBack disbandFaction_UserCallBack;

		private AsyncCallback FactionSendInvite_Callback;
		private FactionSendInvite_UserCallBack factionSendInvite_UserCallBack;

		private AsyncCallback FactionWithdrawInvite_Callback;
		private FactionWithdrawInvite_UserCallBack factionWithdrawInvite_UserCallBack;

		private AsyncCallback FactionReplyToInvite_Callback;
		/// <summary>
		/// Sending, withdrawing and replying to an invite use three separate pairs, so each step
		/// keeps its own stored delegate.
		/// </summary>
		private FactionReplyToInvite_UserCallBack factionReplyToInvite_UserCallBack;

		private AsyncCallback FactionChangeMemberStatus_Callback;
		private FactionChangeMemberStatus_UserCallBack factionChangeMemberStatus_UserCallBack;

		private AsyncCallback FactionLeave_Callback;
		private FactionLeave_UserCallBack factionLeave_UserCallBack;

		private AsyncCallback GetFactionData_Callback;
		private GetFactionData_UserCallBack getFactionData_UserCallBack;

		private AsyncCallback CreateUserRelationship_Callback;
		private CreateUserRelationship_UserCallBack createUserRelationship_UserCallBack;

		private AsyncCallback CreateFactionRelationship_Callback;
		private CreateFactionRelationship_UserCallBack createFactionRelationship_UserCallBack;

		private AsyncCallback CreateHouseRelationship_Callback;
		private CreateHouseRelationship_UserCallBack createHouseRelationship_UserCallBack;

		private AsyncCallback GetHouseGloryPoints_Callback;
		private GetHouseGloryPoints_UserCallBack getHouseGloryPoints_UserCallBack;

		private AsyncCallback ChangeFactionMotto_Callback;
		private ChangeFactionMotto_UserCallBack changeFactionMotto_UserCallBack;

		private AsyncCallback FactionLeadershipVote_Callback;
		/// <summary>
		/// This pair holds no vote data. Only the two callbacks are kept.
		/// </summary>
		private FactionLeadershipVote_UserCallBack factionLeadershipVote_UserCallBack;

		private AsyncCallback GetViewFactionData_Callback;
		private GetViewFactionData_UserCallBack getViewFactionData_UserCallBack;

		private AsyncCallback GetViewHouseData_Callback;
		private GetViewHouseData_UserCallBack getViewHouseData_UserCallBack;

		private AsyncCallback SelfJoinHouse_Callback;
		private SelfJoinHouse_UserCallBack selfJoinHouse_UserCallBack;

		private AsyncCallback HouseVote_Callback;
		private HouseVote_UserCallBack houseVote_UserCallBack;

		private AsyncCallback HouseVoteHouseLeader_Callback;
		private HouseVoteHouseLeader_UserCallBack houseVoteHouseLeader_UserCallBack;

		private AsyncCallback TouchHouseVisitDate_Callback;
		/// <summary>
		/// This is declared like every other pair, with no extra state beside it.
		/// </summary>
		private TouchHouseVisitDate_UserCallBack touchHouseVisitDate_UserCallBack;

		private AsyncCallback LeaveHouse_Callback;
		private LeaveHouse_UserCallBack leaveHouse_UserCallBack;

		private AsyncCallback FactionApplication_Callback;
		private FactionApplication_UserCallBack factionApplication_UserCallBack;

		private AsyncCallback FactionApplicationProcessing_Callback;
		/// <summary>
		/// Submitting a faction application and processing one are kept in two pairs, so both
		/// callbacks can be stored at the same time.
		/// </summary>
		private FactionApplicationProcessing_UserCallBack factionApplicationProcessing_UserCallBack;

		private AsyncCallback GetParishMembersList_Callback;
		private GetParishMembersList_UserCallBack getParishMembersList_UserCallBack;

		private AsyncCallback GetParishFrontPageInfo_Callback;
		private GetParishFrontPageInfo_UserCallBack getParishFrontPageInfo_UserCallBack;

		private AsyncCallback ParishWallDetailInfo_Callback;
		private ParishWallDetailInfo_UserCallBack parishWallDetailInfo_UserCallBack;

		private AsyncCallback StandDownAsParishDespot_Callback;
		private StandDownAsParishDespot_UserCallBack standDownAsParishDespot_UserCallBack;

		private AsyncCallback MakeParishVote_Callback;
		private MakeParishVote_UserCallBack makeParishVote_UserCallBack;

		private AsyncCallback SendTroopsToCapital_Callback;
		private SendTroopsToCapital_UserCallBack sendTroopsToCapital_UserCallBack;

		private AsyncCallback GetCapitalBarracksSpace_Callback;
		private GetCapitalBarracksSpace_UserCallBack getCapitalBarracksSpace_UserCallBack;

		private AsyncCallback GetCountyElectionInfo_Callback;
		/// <summary>
		/// The parish, county, province and country levels each have their own election-info,
		/// front-page and vote pairs, so callbacks for one level never share a field with another
		/// level.
		/// </summary>
		private GetCountyElectionInfo_UserCallBack getCountyElectionInfo_UserCallBack;

		private AsyncCallback GetCountyFrontPageInfo_Callback;
		private GetCountyFrontPageInfo_UserCallBack getCountyFrontPageInfo_UserCallBack;

		private AsyncCallback MakeCountyVote_Callback;
		private MakeCountyVote_UserCallBack makeCountyVote_UserCallBack;

		private AsyncCallback GetProvinceElectionInfo_Callback;
		private GetProvinceElectionInfo_UserCallBack getProvinceElectionInfo_UserCallBack;

		private AsyncCallback GetProvinceFrontPageInfo_Callback;
		private GetProvinceFrontPageInfo_UserCallBack getProvinceFrontPageInfo_UserCallBack;

		private AsyncCallback MakeProvinceVote_Callback;
		private MakeProvinceVote_UserCallBack makeProvinceVote_UserCallBack;

		private AsyncCallback GetCountryElectionInfo_Callback;
		private GetCountryElectionInfo_UserCallBack getCountryElectionInfo_UserCallBack;

		private AsyncCallback GetCountryFrontPageInfo_Callback;
		private GetCountryFrontPageInfo_UserCallBack getCountryFrontPageInfo_UserCallBack;

		private AsyncCallback MakeCountryVote_Callback;
		/// <summary>
		/// This is the last of the vote pairs, and like the others it is independent of every other
		/// level's fields.
		/// </summary>
		private MakeCountryVote_UserCallBack makeCountryVote_UserCallBack;

		private AsyncCallback GetIngameMessage_Callback;
		private GetIngameMessage_UserCallBack getIngameMessage_UserCallBack;
		
		private AsyncCallback CancelInterdiction_Callback;
		private CancelInterdiction_UserCallBack cancelInterdiction_UserCallBack;

		private AsyncCallback GetExcommunicationStatus_Callback;
		private GetExcommunicationStatus_UserCallBack getExcommunicationStatus_UserCallBack;

		private AsyncCallback DisbandTroops_Callback;
		private DisbandTroops_UserCallBack disbandTroops_UserCallBack;

		private AsyncCallback DisbandPeople_Callback;
		/// <summary>
		/// Disbanding people and disbanding troops use separate pairs, so a stored DisbandTroops
		/// callback survives a DisbandPeople request.
		/// </summary>
		private DisbandPeople_UserCallBack disbandPeople_UserCallBack;

		private AsyncCallback GetVillageInfoForDonateCapitalGoods_Callback;
		private GetVillageInfoForDonateCapitalGoods_UserCallBack getVillageInfoForDonateCapitalGoods_UserCallBack;

		private AsyncCallback DonateCapitalGoods_Callback;
		private DonateCapitalGoods_UserCallBack donateCapitalGoods_UserCallBack;

		private AsyncCallback GetVillageStartLocations_Callback;
		private GetVillageStartLocations_UserCallBack getVillageStartLocations_UserCallBack;

		private AsyncCallback SetStartingCounty_Callback;
		/// <summary>
		/// Choosing a starting county is a separate pair from fetching start locations, so each
		/// callback can be stored without replacing the other.
		/// </summary>
		private SetStartingCounty_UserCallBack setStartingCounty_UserCallBack;

		private AsyncCallback CancelCard_Callback;
		private CancelCard_UserCallBack cancelCard_UserCallBack;

		private AsyncCallback UpdateCurrentCards_Callback;
		private UpdateCurrentCards_UserCallBack updateCurrentCards_UserCallBack;

		private AsyncCallback TutorialCommand_Callback;
		private TutorialCommand_UserCallBack tutorialCommand_UserCallBack;

        private AsyncCallback GetQuestStatus_Callback;
        /// <summary>
        /// GetQuestStatus and CompleteQuest form one set of quest pairs. The GetQuestData,
        /// StartNewQuest and CompleteAbandonNewQuest pairs further down are different fields, so
        /// storing one never touches the other set.
        /// </summary>
        private GetQuestStatus_UserCallBack getQuestStatus_UserCallBack;

        private AsyncCallback CompleteQuest_Callback;
        private CompleteQuest_UserCallBack completeQuest_UserCallBack;

        private AsyncCallback FlagQuestObjectiveComplete_Callback;
        private FlagQuestObjectiveComplete_UserCallBack flagQuestObjectiveComplete_UserCallBack;

        private AsyncCallback CheckQuestObjectiveComplete_Callback;
        private CheckQuestObjectiveComplete_UserCallBack checkQuestObjectiveComplete_UserCallBack;

        private AsyncCallback MobileTutorial_Callback;
        private MobileTutorial_UserCallBack mobileTutorial_UserCallBack;

		private AsyncCallback MobileTutorialAdvisor_Callback;
		/// <summary>
		/// The mobile tutorial and the mobile tutorial advisor each keep their own pair, separate
		/// from TutorialCommand.
		/// </summary>
		private MobileTutorialAdvisor_UserCallBack mobileTutorialAdvisor_UserCallBack;
		
		private AsyncCallback UpdateDiplomacyStatus_Callback;
		private UpdateDiplomacyStatus_UserCallBack updateDiplomacyStatus_UserCallBack;

		private AsyncCallback SendCommands_Callback;        
		/// <summary>
		/// Like the other fields, this holds one delegate, so only the most recently assigned
		/// SendCommands callback is kept.
		/// </summary>
		private SendCommands_UserCallBack sendCommands_UserCallBack;

		private AsyncCallback InitialiseFreeCards_Callback;
		private InitialiseFreeCards_UserCallBack initialiseFreeCards_UserCallBack;

		private AsyncCallback TestAchievements_Callback;
		private TestAchievements_UserCallBack testAchievements_UserCallBack;

		private AsyncCallback AchievementProgress_Callback;
		private AchievementProgress_UserCallBack achievementProgress_UserCallBack;

        private AsyncCallback GetQuestData_Callback;
        private GetQuestData_UserCallBack getQuestData_UserCallBack;

        private AsyncCallback StartNewQuest_Callback;
        private StartNewQuest_UserCallBack startNewQuest_UserCallBack;

        private AsyncCallback CompleteAbandonNewQuest_Callback;
        /// <summary>
        /// This pair is distinct from CompleteQuest, so a completion through one path does not
        /// overwrite the stored callback of the other.
        /// </summary>
        private CompleteAbandonNewQuest_UserCallBack completeAbandonNewQuest_UserCallBack;

        private AsyncCallback SpinTheWheel_Callback;
        private SpinTheWheel_UserCallBack spinTheWheel_UserCallBack;

		private AsyncCallback SetVacationMode_Callback;
		private SetVacationMode_UserCallBack setVacationMode_UserCallBack;

		private AsyncCallback PremiumOverview_Callback;
		private PremiumOverview_UserCallBack premiumOverview_UserCallBack;

		private AsyncCallback GetLastAttacker_Callback;
		private GetLastAttacker_UserCallBack getLastAttacker_UserCallBack;

		private AsyncCallback PreValidateCardToBePlayed_Callback;
		private PreValidateCardToBePlayed_UserCallBack preValidateCardToBePlayed_UserCallBack;

        private AsyncCallback GetInvasionInfo_Callback;
        private GetInvasionInfo_UserCallBack getInvasionInfo_UserCallBack;

        private AsyncCallback WorldInfo_Callback;
        private WorldInfo_UserCallBack worldInfo_UserCallBack;

        private AsyncCallback EndWorld_Callback;
        /// <summary>
        /// EndWorld and EndOfTheWorldStats are separate pairs, so a stats request and an end
        /// request can each hold a callback.
        /// </summary>
        private EndWorld_UserCallBack endWorld_UserCallBack;

        private AsyncCallback EndOfTheWorldStats_Callback;
        private EndOfTheWorldStats_UserCallBack endOfTheWorldStats_UserCallBack;

        private AsyncCallback GetKillStreakData_Callback;
        private GetKillStreakData_UserCallBack getKillStreakData_UserCallBack;

        private AsyncCallback Chat_Login_Callback;
        /// <summary>
        /// Storing a chat callback does not change chatActive. The flag and these fields are
        /// separate state, each changed only by its own assignment.
        /// </summary>
        private Chat_Login_UserCallBack chat_Login_UserCallBack;

        private AsyncCallback Chat_Logout_Callback;
        private Chat_Logout_UserCallBack chat_Logout_UserCallBack;

        private AsyncCallback Chat_SetReceivingState_Callback;
        private Chat_SetReceivingState_UserCallBack chat_SetReceivingState_UserCallBack;

        private AsyncCallback Chat_SendText_Callback;
        private Chat_SendText_UserCallBack chat_SendText_UserCallBack;

        private AsyncCallback Chat_ReceiveText_Callback;
        private Chat_ReceiveText_UserCallBack chat_ReceiveText_UserCallBack;

        private AsyncCallback Chat_SendParishText_Callback;
        private Chat_SendParishText_UserCallBack chat_SendParishText_UserCallBack;

        private AsyncCallback Chat_ReceiveParishText_Callback;
        /// <summary>
        /// Receiving parish text has its own pair, apart from the general Chat_ReceiveText pair, so
        /// both receive callbacks can be stored together.
        /// </summary>
        private Chat_ReceiveParishText_UserCallBack chat_ReceiveParishText_UserCallBack;

        private AsyncCallback Chat_BackFillParishText_Callback;
        /// <summary>
        /// Back-filling and marking parish text as read are separate pairs from sending and
        /// receiving, so each of the four parish chat actions keeps its own callback.
        /// </summary>
        private Chat_BackFillParishText_UserCallBack chat_BackFillParishText_UserCallBack;

        private AsyncCallback Chat_MarkParishTextRead_Callback;
        private Chat_MarkParishTextRead_UserCallBack chat_MarkParishTextRead_UserCallBack;

        private AsyncCallback Chat_Admin_Command_Callback;
        /// <summary>
        /// This is the last of the operation pairs. Like the others, it starts with both fields
        /// null.
        /// </summary>
        private Chat_Admin_Command_UserCallBack chat_Admin_Command_UserCallBack;

		/// <summary>
		/// This is the only _UserCallBack field without a matching AsyncCallback, so its delegate
		/// is held on its own rather than as half of a pair. It starts null like the rest.
		/// </summary>
		private CommonData_UserCallBack commonData_UserCallBack;
	}
}
