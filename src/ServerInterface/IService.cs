/*
 * Declares IService, one interface of request methods covering accounts, villages, buildings,
 * trade, troops, castles, reports, mail, forums, factions, elections, quests and chat, each
 * returning its own result type from CommonTypes. Apart from CreateNewUser, LoginUser,
 * LoginUserGuid, ResendVerificationEmail, GetOtherUserVillageIDList, WorldInfo and their
 * counterparts, every member takes int userID and int sessionID as its first two arguments. A
 * second block repeats most of the first under different names with identical return types and
 * parameter lists, and the chat section is repeated the same way, so an implementer supplies both
 * sets. The usings supply Point from System.Drawing, List from System.Collections.Generic, and
 * unqualified CommonTypes types such as MoveElementData, AvatarData and Chat_RoomID.
 */
using System;
using CommonTypes;
using System.Collections.Generic;
using System.Drawing;
namespace ServerInterface
{
    /// <summary>
    /// Any class implementing IService must supply every member declared below, in both blocks and
    /// both chat sections, so adding or changing a signature here forces a matching change in each
    /// implementer. Return types are written fully qualified with CommonTypes even though that
    /// namespace is imported; only the parameter types such as AvatarData and MoveElementData rely
    /// on the using.
    /// </summary>
    public interface IService
    {
        #region Admin Methods

        /// <summary>
        /// Needs no userID or sessionID, only the account fields, a versionID and a securityString.
        /// The second block has no counterpart for this member, so it exists in one form only.
        /// </summary>
        CommonTypes.CreateNewUser_ReturnType CreateNewUser(string userName, string password, string realName, string email, int versionID, string securityString);

		/// <summary>
		/// versionID sits fourth here but last in LoginUserGuid, so a caller switching between the
		/// two login forms must not carry the argument order across. Like LoginUserGuid it takes a
		/// needVillageData flag. The second block has no counterpart for this member.
		/// </summary>
		CommonTypes.LoginUser_ReturnType LoginUser(string userName, string password, int versionID, string verificationString, bool needVillageData);

		/// <summary>
		/// Identifies the caller with three strings (userName, userGuid, sessionGuid) instead of a
		/// password, then needVillageData, with versionID last. Its counterpart XoginUserGuid has
		/// the identical parameter list.
		/// </summary>
		CommonTypes.LoginUserGuid_ReturnType LoginUserGuid(string userName, string userGuid, string sessionGuid, bool needVillageData, int versionID);

		/// <summary>
		/// The plainest form of the shared shape: just userID and sessionID. GetUserVillages,
		/// GetHistoricalData, GetMailFolders, RetrieveStats, GetUserPeople and many others take
		/// exactly this pair and nothing else.
		/// </summary>
		CommonTypes.GetLoginHistory_ReturnType GetLoginHistory(int userID, int sessionID);

		CommonTypes.ResendVerificationEmail_ReturnType ResendVerificationEmail(string userName, string password);

		/// <summary>
		/// sendIndex is an int that appears only here, in GetVillageNames and in
		/// GetVillageFactionChanges, each time as the last parameter.
		/// </summary>
		CommonTypes.GetAllVillageOwnerFactions_ReturnType GetAllVillageOwnerFactions(int userID, int sessionID, int sendIndex);

		/// <summary>
		/// Takes one long position, currentPos, before sendIndex. FullTick has no parameter by that
		/// name but does take a long villageNamePos.
		/// </summary>
		CommonTypes.GetVillageNames_ReturnType GetVillageNames(int userID, int sessionID, long currentPos, int sendIndex);

		/// <summary>
		/// Takes two long positions, startChangePos then factionsChangePos, followed by sendIndex;
		/// both longs sit side by side, so swapping them still compiles.
		/// </summary>
		CommonTypes.GetVillageFactionChanges_ReturnType GetVillageFactionChanges(int userID, int sessionID, long startChangePos, long factionsChangePos, int sendIndex);

		/// <summary>
		/// Takes eight long positions in two groups of four: change positions for region, county,
		/// province and country, then flag positions for parish, county, province and country. The
		/// change group starts at region while the flag group starts at parish. FullTick takes the
		/// same eight names in the same relative order, though split by other parameters.
		/// </summary>
		CommonTypes.GetAreaFactionChanges_ReturnType GetAreaFactionChanges(int userID, int sessionID, long regionChangePos, long countyChangePos, long provinceChangePos, long countryChangePos, long parishFlagsPos, long countyFlagsPos, long provinceFlagsPos, long countryFlagsPos);

		CommonTypes.GetUserVillages_ReturnType GetUserVillages(int userID, int sessionID);

		/// <summary>
		/// The only member besides its counterpart whose sessionID is third rather than second,
		/// with userName between. A positional call written as (userID, sessionID, name) fails to
		/// compile because string and int positions differ, which guards against the usual order
		/// slipping in.
		/// </summary>
		CommonTypes.GetOtherUserVillageIDList_ReturnType GetOtherUserVillageIDList(int userID, string userName, int sessionID);

		/// <summary>
		/// Takes two village IDs in the order fromVillageID, then villageID, both int, so swapping
		/// them compiles silently. mapType is also taken by ConvertVillage, while startChangePos
		/// and peaceTime are particular to this call.
		/// </summary>
		CommonTypes.BuyVillage_ReturnType BuyVillage(int userID, int sessionID, int fromVillageID, int villageID, int mapType, long startChangePos, bool peaceTime);

		CommonTypes.ConvertVillage_ReturnType ConvertVillage(int userID, int sessionID, int villageID, int mapType);

		/// <summary>
		/// Takes 19 parameters. After the pair come villageChangePos and the four area change
		/// positions, then registerSession, villageNamePos, factionsChangePos, two DateTimes for
		/// traders and people, the four flag positions, highestArmyID, mode and fullMode. Several
		/// long positions sit next to each other, so named arguments avoid silent swaps.
		/// highestArmyID is a long, like highestSeenID in GetArmyData and highestArmyIDSeen in
		/// SetHighestArmySeen.
		/// </summary>
		CommonTypes.FullTick_ReturnType FullTick(int userID, int sessionID, long villageChangePos, long regionChangePos, long countyChangePos, long provinceChangePos, long countryChangePos, bool registerSession, long villageNamePos, long factionsChangePos, DateTime lastTraderTime, DateTime lastPeopleTime, long parishFlagsPos, long countyFlagsPos, long provinceFlagsPos, long countryFlagsPos, long highestArmyID, int mode, bool fullMode);

		/// <summary>
		/// Takes an int range as minValue then maxValue, a mode, and a DateTime lastUpdate.
		/// LeaderBoardSearch keeps mode and lastUpdate but replaces the range with a search string.
		/// </summary>
		CommonTypes.LeaderBoard_ReturnType LeaderBoard(int userID, int sessionID, int mode, int minValue, int maxValue, DateTime lastUpdate);

		CommonTypes.LeaderBoardSearch_ReturnType LeaderBoardSearch(int userID, int sessionID, int mode, string searchString, DateTime lastUpdate);

		/// <summary>
		/// Takes 22 parameters: a manual flag, six automation flags, a resourceType and percent,
		/// then an autoRecruit master flag, five per-troop recruit flags and five int caps. Flags
		/// and caps follow the troop order used elsewhere: peasants, archers, pikemen, swordsmen,
		/// catapults. For instance, caps of 10, 0, 5, 0, 2 set peasants to 10 and catapults to 2.
		/// Because many bools are adjacent, a shifted argument still compiles, so named arguments
		/// are the reliable way to call it.
		/// </summary>
		CommonTypes.LogOut_ReturnType LogOut(int userID, int sessionID, bool manual, bool autoScout, bool autoTrade, bool autoAttack, bool autoAttackWolf, bool autoAttackBandit, bool autoAttackAI, int resourceType, int percent, bool autoRecruit, bool autoRecruitPeasant, bool autoRecruitArchers, bool autoRecruitPikemen, bool autoRecruitSwordsmen, bool autoRecruitCatapults, int autoRecruitPeasant_Cap, int autoRecruitArchers_Cap, int autoRecruitPikemen_Cap, int autoRecruitSwordsmen_Cap, int autoRecruitCatapults_Cap);

		/// <summary>
		/// requestedUserID is separate from the caller's own userID, so the two ints must not be
		/// confused; both are plain ints and a swap compiles.
		/// </summary>
		CommonTypes.UserInfo_ReturnType UserInfo(int userID, int sessionID, int requestedUserID);
     
		/// <summary>
		/// highestSeenID is a long, as is the value given to SetHighestArmySeen. By contrast
		/// ArmyAttack takes its armyID as an int, while RetrieveAttackResult and CancelCastleAttack
		/// take armyID as a long.
		/// </summary>
		CommonTypes.GetArmyData_ReturnType GetArmyData(int userID, int sessionID, long highestSeenID);

		/// <summary>
		/// armyID is an int here, unlike the long armyID in RetrieveAttackResult and
		/// CancelCastleAttack; a long value from those calls needs an explicit narrowing cast to be
		/// passed here.
		/// </summary>
		CommonTypes.ArmyAttack_ReturnType ArmyAttack(int userID, int sessionID, int armyID, int targetVillageID, int attackType);

		CommonTypes.RetrieveAttackResult_ReturnType RetrieveAttackResult(int userID, int sessionID, long armyID, long startChangePos);

		CommonTypes.SetHighestArmySeen_ReturnType SetHighestArmySeen(int userID, int sessionID, long highestArmyIDSeen);

		/// <summary>
		/// Takes the caller's current rank and sub-level as two separate ints, in that order.
		/// </summary>
		CommonTypes.UpgradeRank_ReturnType UpgradeRank(int userID, int sessionID, int curRank, int curRankSubLevel);

		/// <summary>
		/// Filters arrive as an int readFilter and an int[] typeFilters, followed by two longs,
		/// folderID then clientHighest, which compile even if swapped.
		/// </summary>
		CommonTypes.GetReportsList_ReturnType GetReportsList(int userID, int sessionID, int readFilter, int[] typeFilters, long folderID, long clientHighest);

		CommonTypes.GetReport_ReturnType GetReport(int userID, int sessionID, long reportID);

		CommonTypes.ViewBattle_ReturnType ViewBattle(int userID, int sessionID, long reportID);

		/// <summary>
		/// Unlike GetReport and ViewBattle, which take only a reportID, this also takes a villageID
		/// ahead of the report ID.
		/// </summary>
		CommonTypes.ViewCastle_ReturnType ViewCastle(int userID, int sessionID, int villageID, long reportID);

		/// <summary>
		/// Recipients are an array of strings, as in SendMail, rather than user IDs.
		/// </summary>
		CommonTypes.ForwardReport_ReturnType ForwardReport(int userID, int sessionID, long reportID, string[] recipients);

		/// <summary>
		/// One method covers both deleting and moving, chosen by the int mode, with folderID as the
		/// move target; its return type is DeleteReports_ReturnType rather than a type matching the
		/// method name, and the counterpart XeleteOrMoveReports keeps that return type.
		/// </summary>
		CommonTypes.DeleteReports_ReturnType DeleteOrMoveReports(int userID, int sessionID, int mode, long[] reportsToDelete, long folderID);

		/// <summary>
		/// Takes the whole filter set as one CommonTypes.ReportFilterList object rather than
		/// separate values.
		/// </summary>
		CommonTypes.UpdateReportFilters_ReturnType UpdateReportFilters(int userID, int sessionID, CommonTypes.ReportFilterList filters);

		/// <summary>
		/// Takes the options as one CommonTypes.GameOptionsData object, so new option fields travel
		/// inside that type without changing this signature.
		/// </summary>
		CommonTypes.UpdateUserOptions_ReturnType UpdateUserOptions(int userID, int sessionID, CommonTypes.GameOptionsData options);

		/// <summary>
		/// A single method with an int mode, a long folderID and a string groupName; which of these
		/// are used presumably depends on mode, which the signature alone does not show.
		/// </summary>
		CommonTypes.ManageReportFolders_ReturnType ManageReportFolders(int userID, int sessionID, int mode, long folderID, string groupName);

		CommonTypes.GetHistoricalData_ReturnType GetHistoricalData(int userID, int sessionID);

		/// <summary>
		/// Combines a bool initialRequest, an int retrieveMode and a DateTime lastRetrieved.
		/// </summary>
		CommonTypes.GetMailThreadList_ReturnType GetMailThreadList(int userID, int sessionID, bool initialRequest, int retrieveMode, DateTime lastRetrieved);

		/// <summary>
		/// Along with threadID it takes the client's localCount as an int and a long
		/// highestSegmentID.
		/// </summary>
		CommonTypes.GetMailThread_ReturnType GetMailThread(int userID, int sessionID, long threadID, int localCount, long highestSegmentID);

		CommonTypes.GetMailFolders_ReturnType GetMailFolders(int userID, int sessionID);

		CommonTypes.CreateMailFolder_ReturnType CreateMailFolder(int userID, int sessionID, string folderName);

		CommonTypes.MoveToMailFolder_ReturnType MoveToMailFolder(int userID, int sessionID, long threadID, long folderID);

		CommonTypes.RemoveMailFolder_ReturnType RemoveMailFolder(int userID, int sessionID, long folderID);

		/// <summary>
		/// Takes both mailID and threadID, two longs next to each other, so a swap compiles
		/// silently; asRead is a bool, so one method serves either setting.
		/// </summary>
		CommonTypes.FlagMailRead_ReturnType FlagMailRead(int userID, int sessionID, long mailID, long threadID, bool asRead);

		CommonTypes.ReportMail_ReturnType ReportMail(int userID, int sessionID, long mailID, long threadID, string reason, string summary);

		/// <summary>
		/// Recipients are a string array; threadID and forwardThread follow the body, letting the
		/// same call reference an existing thread.
		/// </summary>
		CommonTypes.SendMail_ReturnType SendMail(int userID, int sessionID, string subject, string body, string[] recipients, long threadID, bool forwardThread);

		/// <summary>
		/// Unlike SendMail it takes no recipients, only an int mailType and an int area before
		/// subject and body.
		/// </summary>
		CommonTypes.SendSpecialMail_ReturnType SendSpecialMail(int userID, int sessionID, int mailType, int area, string subject, string body);

		CommonTypes.DeleteMailThread_ReturnType DeleteMailThread(int userID, int sessionID, long threadID);

		CommonTypes.GetMailRecipientsHistory_ReturnType GetMailRecipientsHistory(int userID, int sessionID);

		CommonTypes.GetMailUserSearch_ReturnType GetMailUserSearch(int userID, int sessionID, string filter);

		/// <summary>
		/// Uses a doRemove flag on one method rather than a separate removal method, and identifies
		/// the user by name string, not ID.
		/// </summary>
		CommonTypes.AddUserToFavourites_ReturnType AddUserToFavourites(int userID, int sessionID, string userName, bool doRemove);

		CommonTypes.GetResourceLevel_ReturnType GetResourceLevel(int userID, int sessionID, int villageID, int buildingType);

		/// <summary>
		/// Ends with three adjacent bools (fullUpdate, viewOnly, needParishPeople), so their order
		/// matters and a positional slip still compiles.
		/// </summary>
		CommonTypes.GetVillageBuildingsList_ReturnType GetVillageBuildingsList(int userID, int sessionID, int villageID, bool fullUpdate, bool viewOnly, bool needParishPeople);

		/// <summary>
		/// Takes the location as a System.Drawing.Point, the reason that namespace is imported.
		/// </summary>
		CommonTypes.PlaceVillageBuilding_ReturnType PlaceVillageBuilding(int userID, int sessionID, int villageID, int buildingType, Point buildingLocation);
        /// <summary>
        /// Same return type as PlaceVillageBuilding but takes the location as two Int32 values
        /// named for X and Y instead of a Point; Int32 is the same type as int. It has its own name
        /// rather than being an overload.
        /// </summary>
        CommonTypes.PlaceVillageBuilding_ReturnType PlaceVillageBuildingI(Int32 userID, Int32 sessionID, Int32 villageID, Int32 buildingType, Int32 buildingLocationX, Int32 buildingLocationY);

		/// <summary>
		/// DeleteVillageBuilding and CancelDeleteVillageBuilding share an identical parameter list
		/// of villageID then a long buildingID.
		/// </summary>
		CommonTypes.DeleteVillageBuilding_ReturnType DeleteVillageBuilding(int userID, int sessionID, int villageID, long buildingID);

		CommonTypes.CancelDeleteVillageBuilding_ReturnType CancelDeleteVillageBuilding(int userID, int sessionID, int villageID, long buildingID);

		/// <summary>
		/// Same shape as DeleteVillageBuilding plus a Point destination.
		/// </summary>
		CommonTypes.MoveVillageBuilding_ReturnType MoveVillageBuilding(int userID, int sessionID, int villageID, long buildingID, Point buildingLocation);
        /// <summary>
        /// Int64 buildingID is the same type as the long in MoveVillageBuilding; the Point is split
        /// into two Int32 values named for X and Y.
        /// </summary>
        CommonTypes.MoveVillageBuilding_ReturnType MoveVillageBuildingI(Int32 userID, Int32 sessionID, Int32 villageID, Int64 buildingID, Int32 buildingLocationX, Int32 buildingLocationY);

		/// <summary>
		/// Takes an int mode after the village and building IDs.
		/// </summary>
		CommonTypes.VillageBuildingCompleteDataRetrieval_ReturnType VillageBuildingCompleteDataRetrieval(int userID, int sessionID, int villageID, long buildingID, int mode);

		/// <summary>
		/// Puts buildingID before villageID, the reverse of DeleteVillageBuilding and
		/// MoveVillageBuilding, then buildingType and a bool state; buildingID is a long and
		/// villageID an int, so a swap of those two fails to compile.
		/// </summary>
		CommonTypes.VillageBuildingSetActive_ReturnType VillageBuildingSetActive(int userID, int sessionID, long buildingID, int villageID, int buildingType, bool state);

		/// <summary>
		/// Takes four int levels in the order tax, rations, ale rations, capital tax; all are ints,
		/// so a reordered call compiles.
		/// </summary>
		CommonTypes.VillageBuildingChangeRates_ReturnType VillageBuildingChangeRates(int userID, int sessionID, int villageID, int taxLevel, int rationsLevel, int aleRationsLevel, int capitalTaxRate);

		/// <summary>
		/// Besides the new name it takes two flags, abandon and modReset.
		/// </summary>
		CommonTypes.VillageRename_ReturnType VillageRename(int userID, int sessionID, int villageID, string villageName, bool abandon, bool modReset);

		CommonTypes.VillageProduceWeapons_ReturnType VillageProduceWeapons(int userID, int sessionID, int villageID, int weaponType, int amount);

		/// <summary>
		/// Takes eight int amounts in fixed order: venison, wine, salt, spice, silk, clothing,
		/// furniture, metalwork. A mistaken position moves an amount onto another good without any
		/// compile error.
		/// </summary>
		CommonTypes.VillageHoldBanquet_ReturnType VillageHoldBanquet(int userID, int sessionID, int villageID, int venison, int wine, int salt, int spice, int silk, int clothing, int furniture, int metalwork);

		/// <summary>
		/// Puts the home village first and the target second, unlike SendScouts and
		/// DonateCapitalGoods, which take the target first.
		/// </summary>
		CommonTypes.SendMarketResources_ReturnType SendMarketResources(int userID, int sessionID, int homeVillageID, int targetVillage, int resource, int amount);

		CommonTypes.GetUserTraders_ReturnType GetUserTraders(int userID, int sessionID, int villageID);

		CommonTypes.GetActiveTraders_ReturnType GetActiveTraders(int userID, int sessionID, DateTime lastTime);

		/// <summary>
		/// Takes a bool stockExchange and an int[] of closeVillages after the village ID.
		/// </summary>
		CommonTypes.GetStockExchangeData_ReturnType GetStockExchangeData(int userID, int sessionID, int villageID, bool stockExchange, int[] closeVillages);

		/// <summary>
		/// Takes the exchange as targetExchange plus resource, amount and a bool buy.
		/// </summary>
		CommonTypes.StockExchangeTrade_ReturnType StockExchangeTrade(int userID, int sessionID, int villageID, int targetExchange, int resource, int amount, bool buy);

		CommonTypes.UpdateVillageFavourites_ReturnType UpdateVillageFavourites(int userID, int sessionID, int mode, int villageID);

		/// <summary>
		/// MakeTroop and DisbandTroops have identical parameter lists: villageID, troopType,
		/// amount.
		/// </summary>
		CommonTypes.MakeTroop_ReturnType MakeTroop(int userID, int sessionID, int villageID, int troopType, int amount);

		CommonTypes.DisbandTroops_ReturnType DisbandTroops(int userID, int sessionID, int villageID, int troopType, int amount);

		CommonTypes.UpdateVillageResourcesInfo_ReturnType UpdateVillageResourcesInfo(int userID, int sessionID, int villageID);

		/// <summary>
		/// Takes no amount, while DisbandPeople takes an amount as its last argument.
		/// </summary>
		CommonTypes.MakePeople_ReturnType MakePeople(int userID, int sessionID, int villageID, int peopleType);

		CommonTypes.DisbandPeople_ReturnType DisbandPeople(int userID, int sessionID, int villageID, int peopleType, int amount);

		CommonTypes.GetUserPeople_ReturnType GetUserPeople(int userID, int sessionID);

		CommonTypes.GetUserIDFromName_ReturnType GetUserIDFromName(int userID, int sessionID, string targetUser);

		CommonTypes.GetActivePeople_ReturnType GetActivePeople(int userID, int sessionID, DateTime lastTime);

		/// <summary>
		/// After the home and target villages it takes personType, number, then int command and int
		/// data.
		/// </summary>
		CommonTypes.SendPeople_ReturnType SendPeople(int userID, int sessionID, int homeVillageID, int targetVillage, int personType, int number, int command, int data);

		/// <summary>
		/// The people are passed as a List&lt;long&gt;, followed by personType.
		/// </summary>
		CommonTypes.RetrievePeople_ReturnType RetrievePeople(int userID, int sessionID, int villageID, List<long> people, int personType);

		/// <summary>
		/// The command comes after villageID here, unlike HandleVassalRequest where it precedes the
		/// village IDs.
		/// </summary>
		CommonTypes.SpyCommand_ReturnType SpyCommand(int userID, int sessionID, int villageID, int command);

		/// <summary>
		/// The three spy getters below share the same parameter list of userID, sessionID and
		/// villageID.
		/// </summary>
		CommonTypes.SpyGetVillageResourceInfo_ReturnType SpyGetVillageResourceInfo(int userID, int sessionID, int villageID);

		CommonTypes.SpyGetArmyInfo_ReturnType SpyGetArmyInfo(int userID, int sessionID, int villageID);

		CommonTypes.SpyGetResearchInfo_ReturnType SpyGetResearchInfo(int userID, int sessionID, int villageID);

		CommonTypes.GetCastle_ReturnType GetCastle(int userID, int sessionID, int villageID);

		/// <summary>
		/// Takes 14 parameters: element type and position, a long clientElementNumber, a wall end
		/// point, two reinforcement flags, a two-dimensional byte[,] elementList, a long[] of
		/// troops to delete and a MoveElementData[] of troops to move.
		/// </summary>
		CommonTypes.AddCastleElement_ReturnType AddCastleElement(int userID, int sessionID, int villageID, int elementType, int xPos, int yPos, long clientElementNumber, int wallEndX, int wallEndY, bool reinforcement, bool vassalReinforcement, byte[,] elementList, long[] troopsToDelete, MoveElementData[] troopsToMove);

		/// <summary>
		/// elementList here is a List&lt;long&gt;, not the byte[,] that AddCastleElement takes
		/// under the same name.
		/// </summary>
		CommonTypes.DeleteCastleElement_ReturnType DeleteCastleElement(int userID, int sessionID, int villageID, long elementNumber, List<long> elementList);

		/// <summary>
		/// Takes an array of long element numbers, where DeleteCastleElement takes a single long
		/// elementNumber.
		/// </summary>
		CommonTypes.ChangeCastleElementAggressiveDefender_ReturnType ChangeCastleElementAggressiveDefender(int userID, int sessionID, int villageID, long[] elementNumber, bool state);

		CommonTypes.AutoRepairCastle_ReturnType AutoRepairCastle(int userID, int sessionID, int villageID);

		/// <summary>
		/// MemorizeCastleTroops and RestoreCastleTroops share the same parameter list, userID,
		/// sessionID, villageID.
		/// </summary>
		CommonTypes.MemorizeCastleTroops_ReturnType MemorizeCastleTroops(int userID, int sessionID, int villageID);

		CommonTypes.RestoreCastleTroops_ReturnType RestoreCastleTroops(int userID, int sessionID, int villageID);

		CommonTypes.CheatAddTroops_ReturnType CheatAddTroops(int userID, int sessionID, int villageID, int troopType, int numToMake);

		/// <summary>
		/// Takes 15 parameters: three village IDs in the order parent, target, source, a
		/// one-dimensional byte[] attackersMap, five troop counts in the order peasants, archers,
		/// pikemen, swordsmen, catapults, then attackType, pillagePercent, CaptainsCommand and
		/// numCaptains.
		/// </summary>
		CommonTypes.LaunchCastleAttack_ReturnType LaunchCastleAttack(int userID, int sessionID, int parentOfAttackingVillageID, int targetVillageID, int sourceVillageID, byte[] attackersMap, int numPeasants, int numArchers, int numPikemen, int numSwordsmen, int numCatapults, int attackType, int pillagePercent, int CaptainsCommand, int numCaptains);

		CommonTypes.CancelCastleAttack_ReturnType CancelCastleAttack(int userID, int sessionID, long armyID);

		/// <summary>
		/// Takes the target before the source village, the reverse of SendMarketResources.
		/// </summary>
		CommonTypes.SendScouts_ReturnType SendScouts(int userID, int sessionID, int targetVillageID, int sourceVillageID, int numScouts);

		/// <summary>
		/// Takes 13 parameters and mirrors LaunchCastleAttack's troop counts and final settings but
		/// has no attackersMap or numCaptains. Its village order is parent, attacking, target,
		/// whereas LaunchCastleAttack takes parent, target, source, so arguments cannot be copied
		/// across by position.
		/// </summary>
		CommonTypes.PreAttackSetup_ReturnType PreAttackSetup(int userID, int sessionID, int parentAttackingVillage, int attackingVillage, int targetVillage, int numPeasants, int numArchers, int numPikemen, int numSwordsmen, int numCatapults, int attackType, int pillagePercent, int captainsCommand);

		CommonTypes.GetBattleHonourRating_ReturnType GetBattleHonourRating(int userID, int sessionID, int attackingVillage);

		CommonTypes.RetrieveArmyFromGarrison_ReturnType RetrieveArmyFromGarrison(int userID, int sessionID, int villageID);

		/// <summary>
		/// Takes homeVillage then supportedVillage, followed by the five troop counts in the usual
		/// order.
		/// </summary>
		CommonTypes.SendReinforcements_ReturnType SendReinforcements(int userID, int sessionID, int homeVillage, int supportedVillage, int numPeasants, int numArchers, int numPikemen, int numSwordsmen, int numCatapults);

		/// <summary>
		/// Keyed by a long reinforcementsID rather than by villages, with the same five counts.
		/// </summary>
		CommonTypes.ReturnReinforcements_ReturnType ReturnReinforcements(int userID, int sessionID, long reinforcementsID, int numPeasants, int numArchers, int numPikemen, int numSwordsmen, int numCatapults);

		/// <summary>
		/// Takes a targetUserID and an extended flag after the village ID.
		/// </summary>
		CommonTypes.RetrieveVillageUserInfo_ReturnType RetrieveVillageUserInfo(int userID, int sessionID, int villageID, int targetUserID, bool extended);

		CommonTypes.SpecialVillageInfo_ReturnType SpecialVillageInfo(int userID, int sessionID, int villageID);

		CommonTypes.GetVillageRankTaxTree_ReturnType GetVillageRankTaxTree(int userID, int sessionID);

		CommonTypes.GetResearchData_ReturnType GetResearchData(int userID, int sessionID);

		/// <summary>
		/// Takes researchType and a queuePos.
		/// </summary>
		CommonTypes.DoResearch_ReturnType DoResearch(int userID, int sessionID, int researchType, int queuePos);

		CommonTypes.BuyResearchPoint_ReturnType BuyResearchPoint(int userID, int sessionID);

		/// <summary>
		/// The second block has no counterpart for VassalInfo.
		/// </summary>
		CommonTypes.VassalInfo_ReturnType VassalInfo(int userID, int sessionID, int villageID);

		/// <summary>
		/// Takes the liege lord's village before the vassal's, then resourceType and amount.
		/// </summary>
		CommonTypes.VassalSendResources_ReturnType VassalSendResources(int userID, int sessionID, int liegeLordVillageID, int vassalVillageID, int resourceType, int amount);

		CommonTypes.UpdateSelectedTitheType_ReturnType UpdateSelectedTitheType(int userID, int sessionID, int villageID, int titheType);

		/// <summary>
		/// BreakVassalage and BreakLiegeLord have identical parameter lists, so only the method
		/// name selects between them; any call compiles against either.
		/// </summary>
		CommonTypes.BreakVassalage_ReturnType BreakVassalage(int userID, int sessionID, int liegeVillageID, int targetVillage);

		CommonTypes.BreakLiegeLord_ReturnType BreakLiegeLord(int userID, int sessionID, int liegeVillageID, int targetVillage);

		CommonTypes.GetPreVassalInfo_ReturnType GetPreVassalInfo(int userID, int sessionID, int yourVillageID, int targetVillageID);

		CommonTypes.SendVassalRequest_ReturnType SendVassalRequest(int userID, int sessionID, int yourVillageID, int targetVillageID);

		/// <summary>
		/// The int command precedes the two village IDs, then yourVillageID and targetVillageID.
		/// </summary>
		CommonTypes.HandleVassalRequest_ReturnType HandleVassalRequest(int userID, int sessionID, int command, int yourVillageID, int targetVillageID);

		/// <summary>
		/// Takes the vassal village, an int mode and an attackedVillage ID.
		/// </summary>
		CommonTypes.GetVassalArmyInfo_ReturnType GetVassalArmyInfo(int userID, int sessionID, int vassalVillageID, int mode, int attackedVillage);

		/// <summary>
		/// SendTroopsToVassal takes the five troop counts after the two village IDs, while
		/// RetrieveTroopsFromVassal takes only those IDs.
		/// </summary>
		CommonTypes.SendTroopsToVassal_ReturnType SendTroopsToVassal(int userID, int sessionID, int liegeLordVillageID, int vassalVillageID, int peasants, int archers, int pikemen, int swordsmen, int catapults);

		CommonTypes.RetrieveTroopsFromVassal_ReturnType RetrieveTroopsFromVassal(int userID, int sessionID, int liegeLordVillageID, int vassalVillageID);

		/// <summary>
		/// areaID followed by areaType is a pair repeated by CreateForum, DeleteForum, the forum
		/// deletions and the election methods.
		/// </summary>
		CommonTypes.GetForumList_ReturnType GetForumList(int userID, int sessionID, int areaID, int areaType);

		/// <summary>
		/// lastGet and forceGet appear together here and in GetForumThread.
		/// </summary>
		CommonTypes.GetForumThreadList_ReturnType GetForumThreadList(int userID, int sessionID, long forumID, DateTime lastGet, bool forceGet);

		CommonTypes.GetForumThread_ReturnType GetForumThread(int userID, int sessionID, long forumID, long threadID, DateTime lastGet, bool forceGet);

		/// <summary>
		/// Puts threadID before forumID, while GetForumThread takes forumID first; both are longs,
		/// so passing them in the wrong order compiles and goes unnoticed.
		/// </summary>
		CommonTypes.PostToForumThread_ReturnType PostToForumThread(int userID, int sessionID, long threadID, long forumID, string text);

		CommonTypes.NewForumThread_ReturnType NewForumThread(int userID, int sessionID, long forumID, string headingText, string bodyText);

		/// <summary>
		/// Users are granted as an int[] of IDs.
		/// </summary>
		CommonTypes.GiveForumAccess_ReturnType GiveForumAccess(int userID, int sessionID, long forumID, int[] users);

		CommonTypes.CreateForum_ReturnType CreateForum(int userID, int sessionID, int areaID, int areaType, string name);

		CommonTypes.DeleteForum_ReturnType DeleteForum(int userID, int sessionID, int areaID, int areaType, long forumID);

		/// <summary>
		/// Along with the area pair it takes a forumTitle string and two long IDs; DeleteForumPost
		/// adds forumPostID to the same list.
		/// </summary>
		CommonTypes.DeleteForumThread_ReturnType DeleteForumThread(int userID, int sessionID, int areaID, int areaType, string forumTitle, long forumID, long forumThreadID);

		CommonTypes.DeleteForumPost_ReturnType DeleteForumPost(int userID, int sessionID, int areaID, int areaType, string forumTitle, long forumID, long forumThreadID, long forumPostID);

		/// <summary>
		/// Takes postID, threadID, forumID in that order, all long.
		/// </summary>
		CommonTypes.EditForumPost_ReturnType EditForumPost(int userID, int sessionID, long postID, long threadID, long forumID, string text);

		CommonTypes.GetCurrentElectionInfo_ReturnType GetCurrentElectionInfo(int userID, int sessionID, int areaID, int areaType);

		/// <summary>
		/// StandInElection takes a bool state; VoteInElection takes an int candidate in the same
		/// position.
		/// </summary>
		CommonTypes.StandInElection_ReturnType StandInElection(int userID, int sessionID, int areaID, int areaType, bool state);

		CommonTypes.VoteInElection_ReturnType VoteInElection(int userID, int sessionID, int areaID, int areaType, int candidate);

		/// <summary>
		/// The avatar arrives as a single CommonTypes AvatarData object.
		/// </summary>
		CommonTypes.UploadAvatar_ReturnType UploadAvatar(int userID, int sessionID, AvatarData avatarData);

		/// <summary>
		/// Takes a long villageChangePos after the new faction ID.
		/// </summary>
		CommonTypes.ChangeFaction_ReturnType ChangeFaction(int userID, int sessionID, int newFactionID, long villageChangePos);

		/// <summary>
		/// CreateFaction and ChangeFactionMotto take the same four values in the same order: name,
		/// abbreviation, motto, int flag data.
		/// </summary>
		CommonTypes.CreateFaction_ReturnType CreateFaction(int userID, int sessionID, string factionName, string factionNameabrv, string factionMotto, int flagdata);

		CommonTypes.DisbandFaction_ReturnType DisbandFaction(int userID, int sessionID, int factionID);

		/// <summary>
		/// FactionSendInvite identifies the target by user-name string, while FactionWithdrawInvite
		/// takes an int targetUserID.
		/// </summary>
		CommonTypes.FactionSendInvite_ReturnType FactionSendInvite(int userID, int sessionID, string targetUser);

		CommonTypes.FactionWithdrawInvite_ReturnType FactionWithdrawInvite(int userID, int sessionID, int targetUserID);

		CommonTypes.FactionReplyToInvite_ReturnType FactionReplyToInvite(int userID, int sessionID, int factionID, bool accept);

		CommonTypes.FactionChangeMemberStatus_ReturnType FactionChangeMemberStatus(int userID, int sessionID, int memberUserID, int targetRank);

		CommonTypes.FactionLeave_ReturnType FactionLeave(int userID, int sessionID);

		/// <summary>
		/// Takes a long factionChangesPos after the faction ID.
		/// </summary>
		CommonTypes.GetFactionData_ReturnType GetFactionData(int userID, int sessionID, int factionID, long factionChangesPos);

		CommonTypes.ChangeFactionMotto_ReturnType ChangeFactionMotto(int userID, int sessionID, string factionName, string factionNameAbrv, string motto, int flagData);

		CommonTypes.FactionLeadershipVote_ReturnType FactionLeadershipVote(int userID, int sessionID, int factionID, int votedID);

		CommonTypes.GetHouseGloryPoints_ReturnType GetHouseGloryPoints(int userID, int sessionID);

		/// <summary>
		/// The three relationship methods share one shape: a target ID of user, faction or house,
		/// then an int relationship.
		/// </summary>
		CommonTypes.CreateUserRelationship_ReturnType CreateUserRelationship(int userID, int sessionID, int targetUserID, int relationship);

		CommonTypes.CreateFactionRelationship_ReturnType CreateFactionRelationship(int userID, int sessionID, int targetFactionID, int relationship);

		CommonTypes.CreateHouseRelationship_ReturnType CreateHouseRelationship(int userID, int sessionID, int targetHouseID, int relationship);

		CommonTypes.GetViewFactionData_ReturnType GetViewFactionData(int userID, int sessionID, int factionID);

		CommonTypes.GetViewHouseData_ReturnType GetViewHouseData(int userID, int sessionID, int houseID);

		/// <summary>
		/// The house methods end with a long factionsChangePos and take factionID before houseID.
		/// </summary>
		CommonTypes.SelfJoinHouse_ReturnType SelfJoinHouse(int userID, int sessionID, int factionID, int houseID, long factionsChangePos);

		CommonTypes.LeaveHouse_ReturnType LeaveHouse(int userID, int sessionID, int factionID, int houseID, long factionsChangePos);

		/// <summary>
		/// Takes eight parameters, including a targetFaction int and two adjacent bools,
		/// application and vote.
		/// </summary>
		CommonTypes.HouseVote_ReturnType HouseVote(int userID, int sessionID, int factionID, int houseID, int targetFaction, bool application, bool vote, long factionsChangePos);

		CommonTypes.HouseVoteHouseLeader_ReturnType HouseVoteHouseLeader(int userID, int sessionID, int factionID, int houseID, int leaderVote, long factionsChangePos);

		CommonTypes.TouchHouseVisitDate_ReturnType TouchHouseVisitDate(int userID, int sessionID, int factionID);

		/// <summary>
		/// Parish, county, province and country each get an election-info, a front-page and a vote
		/// method; each vote takes villageID then the chosen target's ID.
		/// </summary>
		CommonTypes.GetParishMembersList_ReturnType GetParishMembersList(int userID, int sessionID, int villageID);

		CommonTypes.GetParishFrontPageInfo_ReturnType GetParishFrontPageInfo(int userID, int sessionID, int villageID, DateTime lastTime);

		CommonTypes.StandDownAsParishDespot_ReturnType StandDownAsParishDespot(int userID, int sessionID, int villageID);

		CommonTypes.MakeParishVote_ReturnType MakeParishVote(int userID, int sessionID, int villageID, int votedUserID);

		/// <summary>
		/// Takes only a villageID and no rate value; VillageBuildingChangeRates is the member here
		/// with a capitalTaxRate parameter.
		/// </summary>
		CommonTypes.SetCapitalTaxRate_ReturnType SetCapitalTaxRate(int userID, int sessionID, int villageID);

		/// <summary>
		/// SendTroopsToCapital and GetCapitalBarracksSpace share the source-then-target village
		/// pair; the former adds the five troop counts.
		/// </summary>
		CommonTypes.SendTroopsToCapital_ReturnType SendTroopsToCapital(int userID, int sessionID, int sourceVillagID, int targetVillageID, int peasants, int archers, int pikemen, int swordsmen, int catapults);

		CommonTypes.GetCapitalBarracksSpace_ReturnType GetCapitalBarracksSpace(int userID, int sessionID, int sourceVillagID, int targetVillageID);

		CommonTypes.GetCountyElectionInfo_ReturnType GetCountyElectionInfo(int userID, int sessionID, int villageID);

		CommonTypes.GetCountyFrontPageInfo_ReturnType GetCountyFrontPageInfo(int userID, int sessionID, int villageID);

		CommonTypes.MakeCountyVote_ReturnType MakeCountyVote(int userID, int sessionID, int villageID, int countyCapitalVillageID);

		CommonTypes.GetProvinceElectionInfo_ReturnType GetProvinceElectionInfo(int userID, int sessionID, int villageID);

		CommonTypes.GetProvinceFrontPageInfo_ReturnType GetProvinceFrontPageInfo(int userID, int sessionID, int villageID);

		CommonTypes.MakeProvinceVote_ReturnType MakeProvinceVote(int userID, int sessionID, int villageID, int provinceCapitalVillageID);

		CommonTypes.GetCountryElectionInfo_ReturnType GetCountryElectionInfo(int userID, int sessionID, int villageID);

		CommonTypes.GetCountryFrontPageInfo_ReturnType GetCountryFrontPageInfo(int userID, int sessionID, int villageID);

		CommonTypes.MakeCountryVote_ReturnType MakeCountryVote(int userID, int sessionID, int villageID, int countryCapitalVillageID);

		CommonTypes.CancelInterdiction_ReturnType CancelInterdiction(int userID, int sessionID, int villageID);

		CommonTypes.RetrieveStats_ReturnType RetrieveStats(int userID, int sessionID);

		CommonTypes.GetExcommunicationStatus_ReturnType GetExcommunicationStatus(int userID, int sessionID, int villageID, int targetVillageID);

		/// <summary>
		/// Takes eight parameters with the target village before the source, then resourceType,
		/// amount, buildingType and a long targetBuildingID.
		/// </summary>
		CommonTypes.DonateCapitalGoods_ReturnType DonateCapitalGoods(int userID, int sessionID, int targetVillageID, int sourceVillageID, int resourceType, int amount, int buildingType, long targetBuildingID);

		CommonTypes.GetVillageInfoForDonateCapitalGoods_ReturnType GetVillageInfoForDonateCapitalGoods(int userID, int sessionID, int parishCapitalID, int targetBuildingType);

		/// <summary>
		/// Takes a parish capital ID, a long wallInfoID, a targetUserID and a wallType.
		/// </summary>
		CommonTypes.ParishWallDetailInfo_ReturnType ParishWallDetailInfo(int userID, int sessionID, int parishCapitalID, long wallInfoID, int targetUserID, int wallType);

		CommonTypes.GetVillageStartLocations_ReturnType GetVillageStartLocations(int userID, int sessionID);

		/// <summary>
		/// Takes a single countyID after the pair.
		/// </summary>
		CommonTypes.SetStartingCounty_ReturnType SetStartingCounty(int userID, int sessionID, int countyID);

		CommonTypes.UpdateCurrentCards_ReturnType UpdateCurrentCards(int userID, int sessionID);

		CommonTypes.CancelCard_ReturnType CancelCard(int userID, int sessionID, int card);

		CommonTypes.TutorialCommand_ReturnType TutorialCommand(int userID, int sessionID, int tutorialAction);

		CommonTypes.GetQuestStatus_ReturnType GetQuestStatus(int userID, int sessionID);

		CommonTypes.CompleteQuest_ReturnType CompleteQuest(int userID, int sessionID, int quest);

		CommonTypes.FlagQuestObjectiveComplete_ReturnType FlagQuestObjectiveComplete(int userID, int sessionID, int objective);

		CommonTypes.CheckQuestObjectiveComplete_ReturnType CheckQuestObjectiveComplete(int userID, int sessionID, int quest);

		CommonTypes.MobileTutorial_ReturnType MobileTutorial(int userID, int sessionID, int action);

		CommonTypes.MobileTutorialAdvisor_ReturnType MobileTutorialAdvisor(int userID, int sessionID);

		CommonTypes.UpdateDiplomacyStatus_ReturnType UpdateDiplomacyStatus(int userID, int sessionID, bool state);

		CommonTypes.InitialiseFreeCards_ReturnType InitialiseFreeCards(int userID, int sessionID);

		/// <summary>
		/// Takes a List&lt;int&gt; of achievements and a List of CommonTypes.AchievementData.
		/// </summary>
		CommonTypes.TestAchievements_ReturnType TestAchievements(int userID, int sessionID, List<int> achievementsToTest, List<CommonTypes.AchievementData> achievementData);
        /// <summary>
        /// Same return type as TestAchievements, but the AchievementData list is replaced by two
        /// List&lt;Int32&gt; values, achievementData1 and achievementData2.
        /// </summary>
        CommonTypes.TestAchievements_ReturnType TestAchievementsI(Int32 userID, Int32 sessionID, List<Int32> achievementsToTest, List<Int32> achievementData1, List<Int32> achievementData2);

		CommonTypes.AchievementProgress_ReturnType AchievementProgress(int userID, int sessionID);

		CommonTypes.GetQuestData_ReturnType GetQuestData(int userID, int sessionID, bool full);

		CommonTypes.StartNewQuest_ReturnType StartNewQuest(int userID, int sessionID, int questID);

		/// <summary>
		/// Takes two adjacent bools, abandon and glory, with villageID last.
		/// </summary>
		CommonTypes.CompleteAbandonNewQuest_ReturnType CompleteAbandonNewQuest(int userID, int sessionID, int questID, bool abandon, bool glory, int villageID);

		CommonTypes.SpinTheWheel_ReturnType SpinTheWheel(int userID, int sessionID, int villageID, int wheelType);

		CommonTypes.SetAdminMessage_ReturnType SetAdminMessage(int userID, int sessionID, string message, int type);

		CommonTypes.CompleteVillageCastle_ReturnType CompleteVillageCastle(int userID, int sessionID, int villageID, int mode);

		CommonTypes.GetAdminStats_ReturnType GetAdminStats(int userID, int sessionID);

		/// <summary>
		/// Takes a targetUserID, a command, a duration and a reason string.
		/// </summary>
		CommonTypes.SendCommands_ReturnType SendCommands(int userID, int sessionID, int targetUserID, int command, int duration, string reason);

		CommonTypes.GetIngameMessage_ReturnType GetIngameMessage(int userID, int sessionID);

		/// <summary>
		/// Takes a day count as an int, numDays.
		/// </summary>
		CommonTypes.SetVacationMode_ReturnType SetVacationMode(int userID, int sessionID, int numDays);

		CommonTypes.PremiumOverview_ReturnType PremiumOverview(int userID, int sessionID);

		CommonTypes.GetLastAttacker_ReturnType GetLastAttacker(int userID, int sessionID);


		/// <summary>
		/// Takes a cardType and an int data value.
		/// </summary>
		CommonTypes.PreValidateCardToBePlayed_ReturnType PreValidateCardToBePlayed(int userID, int sessionID, int cardType, int data);

		CommonTypes.FactionApplication_ReturnType FactionApplication(int userID, int sessionID, int factionID, bool cancel);

		/// <summary>
		/// Ends with three adjacent bools, accept, reject and setMode, whose order is easy to slip.
		/// </summary>
		CommonTypes.FactionApplicationProcessing_ReturnType FactionApplicationProcessing(int userID, int sessionID, int otherUserID, bool accept, bool reject, bool setMode);

		CommonTypes.GetInvasionInfo_ReturnType GetInvasionInfo(int userID, int sessionID);

		/// <summary>
		/// WorldInfo and its counterpart XorldInfo are the only members taking no parameters at
		/// all.
		/// </summary>
		CommonTypes.WorldInfo_ReturnType WorldInfo();

		CommonTypes.EndWorld_ReturnType EndWorld(int userID, int sessionID);

		CommonTypes.EndOfTheWorldStats_ReturnType EndOfTheWorldStats(int userID, int sessionID);

		CommonTypes.GetKillStreakData_ReturnType GetKillStreakData(int userID, int sessionID);
        #endregion

        #region VC Methods
        #region Admin Methods

        /// <summary>
        /// Start of the second block, which mirrors the first. It has no counterparts for
        /// CreateNewUser, LoginUser or VassalInfo, and every other member here has the same return
        /// type and parameter list as its first-block sibling.
        /// </summary>
        CommonTypes.LoginUserGuid_ReturnType XoginUserGuid(string userName, string userGuid, string sessionGuid, bool needVillageData, int versionID);

        CommonTypes.GetLoginHistory_ReturnType XetLoginHistory(int userID, int sessionID);

        CommonTypes.ResendVerificationEmail_ReturnType XesendVerificationEmail(string userName, string password);

        CommonTypes.GetAllVillageOwnerFactions_ReturnType XetAllVillageOwnerFactions(int userID, int sessionID, int sendIndex);

        CommonTypes.GetVillageNames_ReturnType XetVillageNames(int userID, int sessionID, long currentPos, int sendIndex);

        CommonTypes.GetVillageFactionChanges_ReturnType XetVillageFactionChanges(int userID, int sessionID, long startChangePos, long factionsChangePos, int sendIndex);

        CommonTypes.GetAreaFactionChanges_ReturnType XetAreaFactionChanges(int userID, int sessionID, long regionChangePos, long countyChangePos, long provinceChangePos, long countryChangePos, long parishFlagsPos, long countyFlagsPos, long provinceFlagsPos, long countryFlagsPos);

        CommonTypes.GetUserVillages_ReturnType XetUserVillages(int userID, int sessionID);

        /// <summary>
        /// Keeps the same order as GetOtherUserVillageIDList, with sessionID third.
        /// </summary>
        CommonTypes.GetOtherUserVillageIDList_ReturnType XetOtherUserVillageIDList(int userID, string userName, int sessionID);

        CommonTypes.BuyVillage_ReturnType XuyVillage(int userID, int sessionID, int fromVillageID, int villageID, int mapType, long startChangePos, bool peaceTime);

        CommonTypes.ConvertVillage_ReturnType XonvertVillage(int userID, int sessionID, int villageID, int mapType);

        /// <summary>
        /// Same 19 parameters in the same order as FullTick, so any change to one usually means a
        /// matching change to the other.
        /// </summary>
        CommonTypes.FullTick_ReturnType XullTick(int userID, int sessionID, long villageChangePos, long regionChangePos, long countyChangePos, long provinceChangePos, long countryChangePos, bool registerSession, long villageNamePos, long factionsChangePos, DateTime lastTraderTime, DateTime lastPeopleTime, long parishFlagsPos, long countyFlagsPos, long provinceFlagsPos, long countryFlagsPos, long highestArmyID, int mode, bool fullMode);

        CommonTypes.LeaderBoard_ReturnType XeaderBoard(int userID, int sessionID, int mode, int minValue, int maxValue, DateTime lastUpdate);

        CommonTypes.LeaderBoardSearch_ReturnType XeaderBoardSearch(int userID, int sessionID, int mode, string searchString, DateTime lastUpdate);

        /// <summary>
        /// Same 22 parameters as LogOut, including the five recruit flags and caps in troop order.
        /// </summary>
        CommonTypes.LogOut_ReturnType XogOut(int userID, int sessionID, bool manual, bool autoScout, bool autoTrade, bool autoAttack, bool autoAttackWolf, bool autoAttackBandit, bool autoAttackAI, int resourceType, int percent, bool autoRecruit, bool autoRecruitPeasant, bool autoRecruitArchers, bool autoRecruitPikemen, bool autoRecruitSwordsmen, bool autoRecruitCatapults, int autoRecruitPeasant_Cap, int autoRecruitArchers_Cap, int autoRecruitPikemen_Cap, int autoRecruitSwordsmen_Cap, int autoRecruitCatapults_Cap);

        CommonTypes.UserInfo_ReturnType XserInfo(int userID, int sessionID, int requestedUserID);

        CommonTypes.GetArmyData_ReturnType XetArmyData(int userID, int sessionID, long highestSeenID);

        CommonTypes.ArmyAttack_ReturnType XrmyAttack(int userID, int sessionID, int armyID, int targetVillageID, int attackType);

        CommonTypes.RetrieveAttackResult_ReturnType XetrieveAttackResult(int userID, int sessionID, long armyID, long startChangePos);

        CommonTypes.SetHighestArmySeen_ReturnType XetHighestArmySeen(int userID, int sessionID, long highestArmyIDSeen);

        CommonTypes.UpgradeRank_ReturnType XpgradeRank(int userID, int sessionID, int curRank, int curRankSubLevel);

        CommonTypes.GetReportsList_ReturnType XetReportsList(int userID, int sessionID, int readFilter, int[] typeFilters, long folderID, long clientHighest);

        CommonTypes.GetReport_ReturnType XetReport(int userID, int sessionID, long reportID);

        CommonTypes.ViewBattle_ReturnType XiewBattle(int userID, int sessionID, long reportID);

        CommonTypes.ViewCastle_ReturnType XiewCastle(int userID, int sessionID, int villageID, long reportID);

        CommonTypes.ForwardReport_ReturnType XorwardReport(int userID, int sessionID, long reportID, string[] recipients);

        /// <summary>
        /// Like DeleteOrMoveReports, returns DeleteReports_ReturnType.
        /// </summary>
        CommonTypes.DeleteReports_ReturnType XeleteOrMoveReports(int userID, int sessionID, int mode, long[] reportsToDelete, long folderID);

        CommonTypes.UpdateReportFilters_ReturnType XpdateReportFilters(int userID, int sessionID, CommonTypes.ReportFilterList filters);

        CommonTypes.UpdateUserOptions_ReturnType XpdateUserOptions(int userID, int sessionID, CommonTypes.GameOptionsData options);

        CommonTypes.ManageReportFolders_ReturnType XanageReportFolders(int userID, int sessionID, int mode, long folderID, string groupName);

        CommonTypes.GetHistoricalData_ReturnType XetHistoricalData(int userID, int sessionID);

        CommonTypes.GetMailThreadList_ReturnType XetMailThreadList(int userID, int sessionID, bool initialRequest, int retrieveMode, DateTime lastRetrieved);

        CommonTypes.GetMailThread_ReturnType XetMailThread(int userID, int sessionID, long threadID, int localCount, long highestSegmentID);

        CommonTypes.GetMailFolders_ReturnType XetMailFolders(int userID, int sessionID);

        CommonTypes.CreateMailFolder_ReturnType XreateMailFolder(int userID, int sessionID, string folderName);

        CommonTypes.MoveToMailFolder_ReturnType XoveToMailFolder(int userID, int sessionID, long threadID, long folderID);

        CommonTypes.RemoveMailFolder_ReturnType XemoveMailFolder(int userID, int sessionID, long folderID);

        CommonTypes.FlagMailRead_ReturnType XlagMailRead(int userID, int sessionID, long mailID, long threadID, bool asRead);

        CommonTypes.ReportMail_ReturnType XeportMail(int userID, int sessionID, long mailID, long threadID, string reason, string summary);

        CommonTypes.SendMail_ReturnType XendMail(int userID, int sessionID, string subject, string body, string[] recipients, long threadID, bool forwardThread);

        CommonTypes.SendSpecialMail_ReturnType XendSpecialMail(int userID, int sessionID, int mailType, int area, string subject, string body);

        CommonTypes.DeleteMailThread_ReturnType XeleteMailThread(int userID, int sessionID, long threadID);

        CommonTypes.GetMailRecipientsHistory_ReturnType XetMailRecipientsHistory(int userID, int sessionID);

        CommonTypes.GetMailUserSearch_ReturnType XetMailUserSearch(int userID, int sessionID, string filter);

        CommonTypes.AddUserToFavourites_ReturnType XddUserToFavourites(int userID, int sessionID, string userName, bool doRemove);

        CommonTypes.GetResourceLevel_ReturnType XetResourceLevel(int userID, int sessionID, int villageID, int buildingType);

        CommonTypes.GetVillageBuildingsList_ReturnType XetVillageBuildingsList(int userID, int sessionID, int villageID, bool fullUpdate, bool viewOnly, bool needParishPeople);

        CommonTypes.PlaceVillageBuilding_ReturnType XlaceVillageBuilding(int userID, int sessionID, int villageID, int buildingType, Point buildingLocation);
        /// <summary>
        /// Pairs with XlaceVillageBuilding as PlaceVillageBuildingI pairs with
        /// PlaceVillageBuilding: integer X and Y in place of a Point.
        /// </summary>
        CommonTypes.PlaceVillageBuilding_ReturnType XlaceVillageBuildingI(Int32 userID, Int32 sessionID, Int32 villageID, Int32 buildingType, Int32 buildingLocationX, Int32 buildingLocationY);

        CommonTypes.DeleteVillageBuilding_ReturnType XeleteVillageBuilding(int userID, int sessionID, int villageID, long buildingID);

        CommonTypes.CancelDeleteVillageBuilding_ReturnType XancelDeleteVillageBuilding(int userID, int sessionID, int villageID, long buildingID);

        CommonTypes.MoveVillageBuilding_ReturnType XoveVillageBuilding(int userID, int sessionID, int villageID, long buildingID, Point buildingLocation);
        /// <summary>
        /// Int64 buildingID with the location split into two Int32 values, matching
        /// MoveVillageBuildingI.
        /// </summary>
        CommonTypes.MoveVillageBuilding_ReturnType XoveVillageBuildingI(Int32 userID, Int32 sessionID, Int32 villageID, Int64 buildingID, Int32 buildingLocationX, Int32 buildingLocationY);

        CommonTypes.VillageBuildingCompleteDataRetrieval_ReturnType XillageBuildingCompleteDataRetrieval(int userID, int sessionID, int villageID, long buildingID, int mode);

        /// <summary>
        /// Keeps buildingID ahead of villageID, as in VillageBuildingSetActive.
        /// </summary>
        CommonTypes.VillageBuildingSetActive_ReturnType XillageBuildingSetActive(int userID, int sessionID, long buildingID, int villageID, int buildingType, bool state);

        CommonTypes.VillageBuildingChangeRates_ReturnType XillageBuildingChangeRates(int userID, int sessionID, int villageID, int taxLevel, int rationsLevel, int aleRationsLevel, int capitalTaxRate);

        CommonTypes.VillageRename_ReturnType XillageRename(int userID, int sessionID, int villageID, string villageName, bool abandon, bool modReset);

        CommonTypes.VillageProduceWeapons_ReturnType XillageProduceWeapons(int userID, int sessionID, int villageID, int weaponType, int amount);

        CommonTypes.VillageHoldBanquet_ReturnType XillageHoldBanquet(int userID, int sessionID, int villageID, int venison, int wine, int salt, int spice, int silk, int clothing, int furniture, int metalwork);

        CommonTypes.SendMarketResources_ReturnType XendMarketResources(int userID, int sessionID, int homeVillageID, int targetVillage, int resource, int amount);

        CommonTypes.GetUserTraders_ReturnType XetUserTraders(int userID, int sessionID, int villageID);

        CommonTypes.GetActiveTraders_ReturnType XetActiveTraders(int userID, int sessionID, DateTime lastTime);

        CommonTypes.GetStockExchangeData_ReturnType XetStockExchangeData(int userID, int sessionID, int villageID, bool stockExchange, int[] closeVillages);

        CommonTypes.StockExchangeTrade_ReturnType XtockExchangeTrade(int userID, int sessionID, int villageID, int targetExchange, int resource, int amount, bool buy);

        CommonTypes.UpdateVillageFavourites_ReturnType XpdateVillageFavourites(int userID, int sessionID, int mode, int villageID);

        CommonTypes.MakeTroop_ReturnType XakeTroop(int userID, int sessionID, int villageID, int troopType, int amount);

        CommonTypes.DisbandTroops_ReturnType XisbandTroops(int userID, int sessionID, int villageID, int troopType, int amount);

        CommonTypes.UpdateVillageResourcesInfo_ReturnType XpdateVillageResourcesInfo(int userID, int sessionID, int villageID);

        CommonTypes.MakePeople_ReturnType XakePeople(int userID, int sessionID, int villageID, int peopleType);

        CommonTypes.DisbandPeople_ReturnType XisbandPeople(int userID, int sessionID, int villageID, int peopleType, int amount);

        CommonTypes.GetUserPeople_ReturnType XetUserPeople(int userID, int sessionID);

        CommonTypes.GetUserIDFromName_ReturnType XetUserIDFromName(int userID, int sessionID, string targetUser);

        CommonTypes.GetActivePeople_ReturnType XetActivePeople(int userID, int sessionID, DateTime lastTime);

        CommonTypes.SendPeople_ReturnType XendPeople(int userID, int sessionID, int homeVillageID, int targetVillage, int personType, int number, int command, int data);

        CommonTypes.RetrievePeople_ReturnType XetrievePeople(int userID, int sessionID, int villageID, List<long> people, int personType);

        CommonTypes.SpyCommand_ReturnType XpyCommand(int userID, int sessionID, int villageID, int command);

        CommonTypes.SpyGetVillageResourceInfo_ReturnType XpyGetVillageResourceInfo(int userID, int sessionID, int villageID);

        CommonTypes.SpyGetArmyInfo_ReturnType XpyGetArmyInfo(int userID, int sessionID, int villageID);

        CommonTypes.SpyGetResearchInfo_ReturnType XpyGetResearchInfo(int userID, int sessionID, int villageID);

        CommonTypes.GetCastle_ReturnType XetCastle(int userID, int sessionID, int villageID);

        CommonTypes.AddCastleElement_ReturnType XddCastleElement(int userID, int sessionID, int villageID, int elementType, int xPos, int yPos, long clientElementNumber, int wallEndX, int wallEndY, bool reinforcement, bool vassalReinforcement, byte[,] elementList, long[] troopsToDelete, MoveElementData[] troopsToMove);

        CommonTypes.DeleteCastleElement_ReturnType XeleteCastleElement(int userID, int sessionID, int villageID, long elementNumber, List<long> elementList);

        CommonTypes.ChangeCastleElementAggressiveDefender_ReturnType XhangeCastleElementAggressiveDefender(int userID, int sessionID, int villageID, long[] elementNumber, bool state);

        CommonTypes.AutoRepairCastle_ReturnType XutoRepairCastle(int userID, int sessionID, int villageID);

        CommonTypes.MemorizeCastleTroops_ReturnType XemorizeCastleTroops(int userID, int sessionID, int villageID);

        CommonTypes.RestoreCastleTroops_ReturnType XestoreCastleTroops(int userID, int sessionID, int villageID);

        CommonTypes.CheatAddTroops_ReturnType XheatAddTroops(int userID, int sessionID, int villageID, int troopType, int numToMake);

        /// <summary>
        /// Same 15 parameters as LaunchCastleAttack; its village order still differs from
        /// XreAttackSetup below.
        /// </summary>
        CommonTypes.LaunchCastleAttack_ReturnType XaunchCastleAttack(int userID, int sessionID, int parentOfAttackingVillageID, int targetVillageID, int sourceVillageID, byte[] attackersMap, int numPeasants, int numArchers, int numPikemen, int numSwordsmen, int numCatapults, int attackType, int pillagePercent, int CaptainsCommand, int numCaptains);

        CommonTypes.CancelCastleAttack_ReturnType XancelCastleAttack(int userID, int sessionID, long armyID);

        CommonTypes.SendScouts_ReturnType XendScouts(int userID, int sessionID, int targetVillageID, int sourceVillageID, int numScouts);

        CommonTypes.PreAttackSetup_ReturnType XreAttackSetup(int userID, int sessionID, int parentAttackingVillage, int attackingVillage, int targetVillage, int numPeasants, int numArchers, int numPikemen, int numSwordsmen, int numCatapults, int attackType, int pillagePercent, int captainsCommand);

        CommonTypes.GetBattleHonourRating_ReturnType XetBattleHonourRating(int userID, int sessionID, int attackingVillage);

        CommonTypes.RetrieveArmyFromGarrison_ReturnType XetrieveArmyFromGarrison(int userID, int sessionID, int villageID);

        CommonTypes.SendReinforcements_ReturnType XendReinforcements(int userID, int sessionID, int homeVillage, int supportedVillage, int numPeasants, int numArchers, int numPikemen, int numSwordsmen, int numCatapults);

        CommonTypes.ReturnReinforcements_ReturnType XeturnReinforcements(int userID, int sessionID, long reinforcementsID, int numPeasants, int numArchers, int numPikemen, int numSwordsmen, int numCatapults);

        CommonTypes.RetrieveVillageUserInfo_ReturnType XetrieveVillageUserInfo(int userID, int sessionID, int villageID, int targetUserID, bool extended);

        CommonTypes.SpecialVillageInfo_ReturnType XpecialVillageInfo(int userID, int sessionID, int villageID);

        CommonTypes.GetVillageRankTaxTree_ReturnType XetVillageRankTaxTree(int userID, int sessionID);

        CommonTypes.GetResearchData_ReturnType XetResearchData(int userID, int sessionID);

        CommonTypes.DoResearch_ReturnType XoResearch(int userID, int sessionID, int researchType, int queuePos);

        CommonTypes.BuyResearchPoint_ReturnType XuyResearchPoint(int userID, int sessionID);

        /// <summary>
        /// Follows XuyResearchPoint directly with no VassalInfo counterpart in between.
        /// </summary>
        CommonTypes.VassalSendResources_ReturnType XassalSendResources(int userID, int sessionID, int liegeLordVillageID, int vassalVillageID, int resourceType, int amount);

        CommonTypes.UpdateSelectedTitheType_ReturnType XpdateSelectedTitheType(int userID, int sessionID, int villageID, int titheType);

        CommonTypes.BreakVassalage_ReturnType XreakVassalage(int userID, int sessionID, int liegeVillageID, int targetVillage);

        CommonTypes.BreakLiegeLord_ReturnType XreakLiegeLord(int userID, int sessionID, int liegeVillageID, int targetVillage);

        CommonTypes.GetPreVassalInfo_ReturnType XetPreVassalInfo(int userID, int sessionID, int yourVillageID, int targetVillageID);

        CommonTypes.SendVassalRequest_ReturnType XendVassalRequest(int userID, int sessionID, int yourVillageID, int targetVillageID);

        CommonTypes.HandleVassalRequest_ReturnType XandleVassalRequest(int userID, int sessionID, int command, int yourVillageID, int targetVillageID);

        CommonTypes.GetVassalArmyInfo_ReturnType XetVassalArmyInfo(int userID, int sessionID, int vassalVillageID, int mode, int attackedVillage);

        CommonTypes.SendTroopsToVassal_ReturnType XendTroopsToVassal(int userID, int sessionID, int liegeLordVillageID, int vassalVillageID, int peasants, int archers, int pikemen, int swordsmen, int catapults);

        CommonTypes.RetrieveTroopsFromVassal_ReturnType XetrieveTroopsFromVassal(int userID, int sessionID, int liegeLordVillageID, int vassalVillageID);

        CommonTypes.GetForumList_ReturnType XetForumList(int userID, int sessionID, int areaID, int areaType);

        CommonTypes.GetForumThreadList_ReturnType XetForumThreadList(int userID, int sessionID, long forumID, DateTime lastGet, bool forceGet);

        CommonTypes.GetForumThread_ReturnType XetForumThread(int userID, int sessionID, long forumID, long threadID, DateTime lastGet, bool forceGet);

        /// <summary>
        /// Keeps threadID before forumID, matching PostToForumThread.
        /// </summary>
        CommonTypes.PostToForumThread_ReturnType XostToForumThread(int userID, int sessionID, long threadID, long forumID, string text);

        CommonTypes.NewForumThread_ReturnType XewForumThread(int userID, int sessionID, long forumID, string headingText, string bodyText);

        CommonTypes.GiveForumAccess_ReturnType XiveForumAccess(int userID, int sessionID, long forumID, int[] users);

        CommonTypes.CreateForum_ReturnType XreateForum(int userID, int sessionID, int areaID, int areaType, string name);

        CommonTypes.DeleteForum_ReturnType XeleteForum(int userID, int sessionID, int areaID, int areaType, long forumID);

        CommonTypes.DeleteForumThread_ReturnType XeleteForumThread(int userID, int sessionID, int areaID, int areaType, string forumTitle, long forumID, long forumThreadID);

        CommonTypes.DeleteForumPost_ReturnType XeleteForumPost(int userID, int sessionID, int areaID, int areaType, string forumTitle, long forumID, long forumThreadID, long forumPostID);

        CommonTypes.EditForumPost_ReturnType XditForumPost(int userID, int sessionID, long postID, long threadID, long forumID, string text);

        CommonTypes.GetCurrentElectionInfo_ReturnType XetCurrentElectionInfo(int userID, int sessionID, int areaID, int areaType);

        CommonTypes.StandInElection_ReturnType XtandInElection(int userID, int sessionID, int areaID, int areaType, bool state);

        CommonTypes.VoteInElection_ReturnType XoteInElection(int userID, int sessionID, int areaID, int areaType, int candidate);

        CommonTypes.UploadAvatar_ReturnType XploadAvatar(int userID, int sessionID, AvatarData avatarData);

        CommonTypes.ChangeFaction_ReturnType XhangeFaction(int userID, int sessionID, int newFactionID, long villageChangePos);

        CommonTypes.CreateFaction_ReturnType XreateFaction(int userID, int sessionID, string factionName, string factionNameabrv, string factionMotto, int flagdata);

        CommonTypes.DisbandFaction_ReturnType XisbandFaction(int userID, int sessionID, int factionID);

        CommonTypes.FactionSendInvite_ReturnType XactionSendInvite(int userID, int sessionID, string targetUser);

        CommonTypes.FactionWithdrawInvite_ReturnType XactionWithdrawInvite(int userID, int sessionID, int targetUserID);

        CommonTypes.FactionReplyToInvite_ReturnType XactionReplyToInvite(int userID, int sessionID, int factionID, bool accept);

        CommonTypes.FactionChangeMemberStatus_ReturnType XactionChangeMemberStatus(int userID, int sessionID, int memberUserID, int targetRank);

        CommonTypes.FactionLeave_ReturnType XactionLeave(int userID, int sessionID);

        CommonTypes.GetFactionData_ReturnType XetFactionData(int userID, int sessionID, int factionID, long factionChangesPos);

        CommonTypes.ChangeFactionMotto_ReturnType XhangeFactionMotto(int userID, int sessionID, string factionName, string factionNameAbrv, string motto, int flagData);

        CommonTypes.FactionLeadershipVote_ReturnType XactionLeadershipVote(int userID, int sessionID, int factionID, int votedID);

        CommonTypes.GetHouseGloryPoints_ReturnType XetHouseGloryPoints(int userID, int sessionID);

        CommonTypes.CreateUserRelationship_ReturnType XreateUserRelationship(int userID, int sessionID, int targetUserID, int relationship);

        CommonTypes.CreateFactionRelationship_ReturnType XreateFactionRelationship(int userID, int sessionID, int targetFactionID, int relationship);

        CommonTypes.CreateHouseRelationship_ReturnType XreateHouseRelationship(int userID, int sessionID, int targetHouseID, int relationship);

        CommonTypes.GetViewFactionData_ReturnType XetViewFactionData(int userID, int sessionID, int factionID);

        CommonTypes.GetViewHouseData_ReturnType XetViewHouseData(int userID, int sessionID, int houseID);

        CommonTypes.SelfJoinHouse_ReturnType XelfJoinHouse(int userID, int sessionID, int factionID, int houseID, long factionsChangePos);

        CommonTypes.LeaveHouse_ReturnType XeaveHouse(int userID, int sessionID, int factionID, int houseID, long factionsChangePos);

        CommonTypes.HouseVote_ReturnType XouseVote(int userID, int sessionID, int factionID, int houseID, int targetFaction, bool application, bool vote, long factionsChangePos);

        CommonTypes.HouseVoteHouseLeader_ReturnType XouseVoteHouseLeader(int userID, int sessionID, int factionID, int houseID, int leaderVote, long factionsChangePos);

        CommonTypes.TouchHouseVisitDate_ReturnType XouchHouseVisitDate(int userID, int sessionID, int factionID);

        CommonTypes.GetParishMembersList_ReturnType XetParishMembersList(int userID, int sessionID, int villageID);

        CommonTypes.GetParishFrontPageInfo_ReturnType XetParishFrontPageInfo(int userID, int sessionID, int villageID, DateTime lastTime);

        CommonTypes.StandDownAsParishDespot_ReturnType XtandDownAsParishDespot(int userID, int sessionID, int villageID);

        CommonTypes.MakeParishVote_ReturnType XakeParishVote(int userID, int sessionID, int villageID, int votedUserID);

        CommonTypes.SetCapitalTaxRate_ReturnType XetCapitalTaxRate(int userID, int sessionID, int villageID);

        CommonTypes.SendTroopsToCapital_ReturnType XendTroopsToCapital(int userID, int sessionID, int sourceVillagID, int targetVillageID, int peasants, int archers, int pikemen, int swordsmen, int catapults);

        CommonTypes.GetCapitalBarracksSpace_ReturnType XetCapitalBarracksSpace(int userID, int sessionID, int sourceVillagID, int targetVillageID);

        CommonTypes.GetCountyElectionInfo_ReturnType XetCountyElectionInfo(int userID, int sessionID, int villageID);

        CommonTypes.GetCountyFrontPageInfo_ReturnType XetCountyFrontPageInfo(int userID, int sessionID, int villageID);

        CommonTypes.MakeCountyVote_ReturnType XakeCountyVote(int userID, int sessionID, int villageID, int countyCapitalVillageID);

        CommonTypes.GetProvinceElectionInfo_ReturnType XetProvinceElectionInfo(int userID, int sessionID, int villageID);

        CommonTypes.GetProvinceFrontPageInfo_ReturnType XetProvinceFrontPageInfo(int userID, int sessionID, int villageID);

        CommonTypes.MakeProvinceVote_ReturnType XakeProvinceVote(int userID, int sessionID, int villageID, int provinceCapitalVillageID);

        CommonTypes.GetCountryElectionInfo_ReturnType XetCountryElectionInfo(int userID, int sessionID, int villageID);

        CommonTypes.GetCountryFrontPageInfo_ReturnType XetCountryFrontPageInfo(int userID, int sessionID, int villageID);

        CommonTypes.MakeCountryVote_ReturnType XakeCountryVote(int userID, int sessionID, int villageID, int countryCapitalVillageID);

        CommonTypes.CancelInterdiction_ReturnType XancelInterdiction(int userID, int sessionID, int villageID);

        CommonTypes.RetrieveStats_ReturnType XetrieveStats(int userID, int sessionID);

        CommonTypes.GetExcommunicationStatus_ReturnType XetExcommunicationStatus(int userID, int sessionID, int villageID, int targetVillageID);

        CommonTypes.DonateCapitalGoods_ReturnType XonateCapitalGoods(int userID, int sessionID, int targetVillageID, int sourceVillageID, int resourceType, int amount, int buildingType, long targetBuildingID);

        CommonTypes.GetVillageInfoForDonateCapitalGoods_ReturnType XetVillageInfoForDonateCapitalGoods(int userID, int sessionID, int parishCapitalID, int targetBuildingType);

        CommonTypes.ParishWallDetailInfo_ReturnType XarishWallDetailInfo(int userID, int sessionID, int parishCapitalID, long wallInfoID, int targetUserID, int wallType);

        CommonTypes.GetVillageStartLocations_ReturnType XetVillageStartLocations(int userID, int sessionID);

        CommonTypes.SetStartingCounty_ReturnType XetStartingCounty(int userID, int sessionID, int countyID);

        CommonTypes.UpdateCurrentCards_ReturnType XpdateCurrentCards(int userID, int sessionID);

        CommonTypes.CancelCard_ReturnType XancelCard(int userID, int sessionID, int card);

        CommonTypes.TutorialCommand_ReturnType XutorialCommand(int userID, int sessionID, int tutorialAction);

        CommonTypes.GetQuestStatus_ReturnType XetQuestStatus(int userID, int sessionID);

        CommonTypes.CompleteQuest_ReturnType XompleteQuest(int userID, int sessionID, int quest);

        CommonTypes.FlagQuestObjectiveComplete_ReturnType XlagQuestObjectiveComplete(int userID, int sessionID, int objective);

        CommonTypes.CheckQuestObjectiveComplete_ReturnType XheckQuestObjectiveComplete(int userID, int sessionID, int quest);

        CommonTypes.MobileTutorial_ReturnType XobileTutorial(int userID, int sessionID, int action);

        CommonTypes.MobileTutorialAdvisor_ReturnType XobileTutorialAdvisor(int userID, int sessionID);

        CommonTypes.UpdateDiplomacyStatus_ReturnType XpdateDiplomacyStatus(int userID, int sessionID, bool state);

        CommonTypes.InitialiseFreeCards_ReturnType XnitialiseFreeCards(int userID, int sessionID);

        CommonTypes.TestAchievements_ReturnType XestAchievements(int userID, int sessionID, List<int> achievementsToTest, List<CommonTypes.AchievementData> achievementData);
        /// <summary>
        /// Same int-list form as TestAchievementsI, in place of the AchievementData list.
        /// </summary>
        CommonTypes.TestAchievements_ReturnType XestAchievementsI(Int32 userID, Int32 sessionID, List<Int32> achievementsToTest, List<Int32> achievementData1, List<Int32> achievementData2);

        CommonTypes.AchievementProgress_ReturnType XchievementProgress(int userID, int sessionID);

        CommonTypes.GetQuestData_ReturnType XetQuestData(int userID, int sessionID, bool full);

        CommonTypes.StartNewQuest_ReturnType XtartNewQuest(int userID, int sessionID, int questID);

        CommonTypes.CompleteAbandonNewQuest_ReturnType XompleteAbandonNewQuest(int userID, int sessionID, int questID, bool abandon, bool glory, int villageID);

        CommonTypes.SpinTheWheel_ReturnType XpinTheWheel(int userID, int sessionID, int villageID, int wheelType);

        CommonTypes.SetAdminMessage_ReturnType XetAdminMessage(int userID, int sessionID, string message, int type);

        CommonTypes.CompleteVillageCastle_ReturnType XompleteVillageCastle(int userID, int sessionID, int villageID, int mode);

        CommonTypes.GetAdminStats_ReturnType XetAdminStats(int userID, int sessionID);

        CommonTypes.SendCommands_ReturnType XendCommands(int userID, int sessionID, int targetUserID, int command, int duration, string reason);

        CommonTypes.GetIngameMessage_ReturnType XetIngameMessage(int userID, int sessionID);

        CommonTypes.SetVacationMode_ReturnType XetVacationMode(int userID, int sessionID, int numDays);

        CommonTypes.PremiumOverview_ReturnType XremiumOverview(int userID, int sessionID);

        CommonTypes.GetLastAttacker_ReturnType XetLastAttacker(int userID, int sessionID);


        CommonTypes.PreValidateCardToBePlayed_ReturnType XreValidateCardToBePlayed(int userID, int sessionID, int cardType, int data);

        CommonTypes.FactionApplication_ReturnType XactionApplication(int userID, int sessionID, int factionID, bool cancel);

        CommonTypes.FactionApplicationProcessing_ReturnType XactionApplicationProcessing(int userID, int sessionID, int otherUserID, bool accept, bool reject, bool setMode);

        CommonTypes.GetInvasionInfo_ReturnType XetInvasionInfo(int userID, int sessionID);

        CommonTypes.WorldInfo_ReturnType XorldInfo();

        CommonTypes.EndWorld_ReturnType XndWorld(int userID, int sessionID);

        CommonTypes.EndOfTheWorldStats_ReturnType XndOfTheWorldStats(int userID, int sessionID);

        CommonTypes.GetKillStreakData_ReturnType XetKillStreakData(int userID, int sessionID);
        #endregion
        #endregion

        #region Chat Interfaces
        /// <summary>
        /// The chat section has its own Chat_ members, each mirrored one-for-one in the chat
        /// section that follows, with the same return type and parameters.
        /// </summary>
        CommonTypes.Chat_Login_ReturnType Chat_Login(int userID, int sessionID);

        CommonTypes.Chat_Logout_ReturnType Chat_Logout(int userID, int sessionID);

        CommonTypes.Chat_SetReceivingState_ReturnType Chat_SetReceivingState(int userID, int sessionID, bool receivingChat);

        /// <summary>
        /// Targets a room by int roomType and int roomID. The bool filter here also appears in
        /// ReceiveText, SendParishText, ReceiveParishText and BackFillParishText, but not in
        /// MarkParishTextRead.
        /// </summary>
        CommonTypes.Chat_SendText_ReturnType Chat_SendText(int userID, int sessionID, int roomType, int roomID, string text, bool filter);

        /// <summary>
        /// Rooms are passed as a List of CommonTypes Chat_RoomID, with a changeRooms flag.
        /// </summary>
        CommonTypes.Chat_ReceiveText_ReturnType Chat_ReceiveText(int userID, int sessionID, List<Chat_RoomID> roomsToRegister, bool changeRooms, bool filter);

        /// <summary>
        /// Takes a parishID, a subForumID, the text and a DateTime lastTime before the filter flag.
        /// </summary>
        CommonTypes.Chat_SendParishText_ReturnType Chat_SendParishText(int userID, int sessionID, int parishID, int subForumID, string text, DateTime lastTime, bool filter);

        CommonTypes.Chat_ReceiveParishText_ReturnType Chat_ReceiveParishText(int userID, int sessionID, int parishID, DateTime lastTime, bool filter);

        /// <summary>
        /// Takes an int pageID and a long readID.
        /// </summary>
        CommonTypes.Chat_MarkParishTextRead_ReturnType Chat_MarkParishTextRead(int userID, int sessionID, int parishID, int pageID, long readID);

        /// <summary>
        /// Takes subPage, a long oldestIDDownloaded and a DateTime oldestTime.
        /// </summary>
        CommonTypes.Chat_BackFillParishText_ReturnType Chat_BackFillParishText(int userID, int sessionID, int parishID, int subPage, long oldestIDDownloaded, DateTime oldestTime, bool filter);

        /// <summary>
        /// Takes an int command and a targetUserID.
        /// </summary>
        CommonTypes.Chat_Admin_Command_ReturnType Chat_Admin_Command(int userID, int sessionID, int command, int targetUserID);
        #endregion

        #region Chat VC Interfaces

        /// <summary>
        /// Start of the mirrored chat section; each member matches its Chat_ sibling's return type
        /// and parameter list.
        /// </summary>
        CommonTypes.Chat_Login_ReturnType Xhat_Login(int userID, int sessionID);

        CommonTypes.Chat_Logout_ReturnType Xhat_Logout(int userID, int sessionID);

        CommonTypes.Chat_SetReceivingState_ReturnType Xhat_SetReceivingState(int userID, int sessionID, bool receivingChat);

        CommonTypes.Chat_SendText_ReturnType Xhat_SendText(int userID, int sessionID, int roomType, int roomID, string text, bool filter);

        /// <summary>
        /// Takes the same List of Chat_RoomID and changeRooms flag as Chat_ReceiveText.
        /// </summary>
        CommonTypes.Chat_ReceiveText_ReturnType Xhat_ReceiveText(int userID, int sessionID, List<Chat_RoomID> roomsToRegister, bool changeRooms, bool filter);

        CommonTypes.Chat_SendParishText_ReturnType Xhat_SendParishText(int userID, int sessionID, int parishID, int subForumID, string text, DateTime lastTime, bool filter);

        CommonTypes.Chat_ReceiveParishText_ReturnType Xhat_ReceiveParishText(int userID, int sessionID, int parishID, DateTime lastTime, bool filter);

        CommonTypes.Chat_MarkParishTextRead_ReturnType Xhat_MarkParishTextRead(int userID, int sessionID, int parishID, int pageID, long readID);

        /// <summary>
        /// Same parameters as Chat_BackFillParishText, including the long oldestIDDownloaded and
        /// the DateTime oldestTime.
        /// </summary>
        CommonTypes.Chat_BackFillParishText_ReturnType Xhat_BackFillParishText(int userID, int sessionID, int parishID, int subPage, long oldestIDDownloaded, DateTime oldestTime, bool filter);

        /// <summary>
        /// Same command and targetUserID as Chat_Admin_Command.
        /// </summary>
        CommonTypes.Chat_Admin_Command_ReturnType Xhat_Admin_Command(int userID, int sessionID, int command, int targetUserID);
        #endregion
    }
}
