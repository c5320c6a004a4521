using System;
using System.Collections.Generic;

using UnityEngine;

namespace CommonTypes
{
	// This file contains the types of all the global return types that are passed from the server.

	//***********************************************BATTLE REPORTS***********************************************
	[System.Serializable]
	public class ViewBattle_ReturnType : Common_ReturnData
	{
		/// <summary>
		/// Snapshots arrive as raw bytes and default to null when not sent. The decoding format is
		/// defined elsewhere, so a reader must null-check before parsing.
		/// </summary>
		public byte [] castleMapSnapshot = null;
		public byte [] damageMapSnapshot = null;
		public byte [] castleTroopsSnapshot = null;
		public byte [] attackMapSnapshot = null;
		public int keepLevel;
		public int landType;
		
		/// <summary>
		/// Research data for both sides stays null unless the server fills it in, so battle replay
		/// code must handle a missing side.
		/// </summary>
		public CastleResearchData defenderResearchData = null;
		public CastleResearchData attackerResearchData = null;
	}

	[System.Serializable]
	public class ViewCastle_ReturnType : Common_ReturnData
	{
		public byte [] castleMapSnapshot = null;
		public byte [] castleTroopsSnapshot = null;
		public int keepLevel;
		public int landType;
		/// <summary>
		/// -1 marks that no village was set. The two times default to DateTime.MinValue, which
		/// reads as never updated.
		/// </summary>
		public int villageID = -1;
		public DateTime lastCastleTime = DateTime.MinValue;
		public DateTime lastTroopTime = DateTime.MinValue;
		public int defencesLevel;
	}

	[System.Serializable]
	public class ForwardReport_ReturnType : Common_ReturnData
	{
	}

	[System.Serializable]
	public class DeleteReports_ReturnType : Common_ReturnData
	{
	}

	[System.Serializable]
	public class UpdateReportFilters_ReturnType : Common_ReturnData
	{
	}

	[System.Serializable]
	public class UpdateUserOptions_ReturnType : Common_ReturnData
	{
	}

	[System.Serializable]
	public class ResendVerificationEmail_ReturnType : Common_ReturnData
	{
	}


	[System.Serializable]
	public class ManageReportFolders_ReturnType : Common_ReturnData
	{
		/// <summary>
		/// folderNames and folderIDs are parallel arrays, so index i of one matches index i of the
		/// other. They must stay the same length and in the same order.
		/// </summary>
		public string[] folderNames;
		public long[] folderIDs;
	}




	//***********************************************HISTORIC COMMON DATA***********************************************
	[System.Serializable]
	public class GetHistoricalData_ReturnType : Common_ReturnData
	{
		/// <summary>
		/// goldLevels and numVillages are separate series; nothing here enforces equal lengths.
		/// nextTime and curTime stay at DateTime.MinValue when the server does not set them.
		/// </summary>
		public double[] goldLevels = null;
		public int[] numVillages = null;
		public DateTime nextTime = DateTime.MinValue;
		public DateTime curTime = DateTime.MinValue;
	}

	
	//***********************************************MAIL MESSAGES***********************************************
	[System.Serializable]
	public class GetMailThreadList_ReturnType : Common_ReturnData
	{
		/// <summary>
		/// Stays null unless the server sends threads, so an empty inbox may arrive as null rather
		/// than an empty list.
		/// </summary>
		public List<MailThreadListItem> items = null;
		
		public DateTime currentSystemTime = DateTime.MinValue;
	}

	[System.Serializable]
	public class GetMailThread_ReturnType : Common_ReturnData
	{
		public List<MailThreadItem> items = null;
		
		public long threadID;
	}


	[System.Serializable]
	public class GetMailFolders_ReturnType : Common_ReturnData
	{
		public MailFolderItem[] folders = null;
	}

	[System.Serializable]
	public class CreateMailFolder_ReturnType : Common_ReturnData
	{
		public MailFolderItem[] folders = null;
	}

	[System.Serializable]
	public class RemoveMailFolder_ReturnType : Common_ReturnData
	{
		/// <summary>
		/// -1 means no folder was deleted. folders holds the list after the removal.
		/// </summary>
		public long deletedFolderID = -1;

		public MailFolderItem[] folders = null;
	}

	[System.Serializable]
	public class MoveToMailFolder_ReturnType : Common_ReturnData
	{
	}

	[System.Serializable]
	public class FlagMailRead_ReturnType : Common_ReturnData
	{
	}

	[System.Serializable]
	public class ReportMail_ReturnType : Common_ReturnData
	{
	}

	[System.Serializable]
	public class SendMail_ReturnType : Common_ReturnData
	{
		/// <summary>
		/// The send result carries only this integer beyond the base data.
		/// </summary>
		public int temp;
	}
	
	[System.Serializable]
	public class SendSpecialMail_ReturnType : Common_ReturnData
	{
	}

	[System.Serializable]
	public class DeleteMailThread_ReturnType : Common_ReturnData
	{
	}
	

	[System.Serializable]
	public class GetMailRecipientsHistory_ReturnType : Common_ReturnData
	{
		public string[] mailUsersHistory = null;
		public string[] mailFavourites = null;
	}

	[System.Serializable]
	public class GetMailUserSearch_ReturnType : Common_ReturnData
	{
		public string[] mailUsersSearch = null;
	}

	[System.Serializable]
	public class AddUserToFavourites_ReturnType : Common_ReturnData
	{		
	}



	
	
	//***********************************************GET RESOURCE LEVEL***********************************************
	[System.Serializable]
	public class GetResourceLevel_ReturnType : Common_ReturnData
	{
		/// <summary>
		/// Both levels are sent as doubles. cappedLevel is the value after a cap is applied and
		/// uncappedLevel the raw value, so the two can differ when the level goes past the cap.
		/// </summary>
		public double cappedLevel;
		public double uncappedLevel;
	}

	
	//***********************************************BUILDING HANDLING MESSAGES***********************************************
	[System.Serializable]
	public class GetVillageBuildingsList_ReturnType : Common_ReturnData
	{
		// The village ID.
		public int villageID = -1;

		/// <summary>
		/// mapID defaults to -1 for unset, while mapType and mapVariant default to 0, so a 0 there
		/// cannot be told apart from unset.
		/// </summary>
		public int mapType;
		public int mapID = -1;
		public int mapVariant;
	
		/// <summary>
		/// Tells the client whether to replace its whole building list or merge it. viewOnly marks
		/// a response for viewing another village.
		/// </summary>
		public bool fullUpdate;
		public bool viewOnly;

		public DateTime currentTime;

		// The list of buildings for this village.
		public List<VillageBuildingReturnData> villageBuildings = null;

		// The resources for this village (including updated rates like if a building needs to be degraded).
		public VillageResourceAndStatsReturnData villageResourcesAndStats;

		// The list of castle elements within the castle - required to know if a matchwood building needs to be degraded after this function is called.
		public List<CastleElement> elements = null;

		// The list of traders for this village if we are looking at the market.
		public List<MarketTraderData> traders = null;

		// The list of people for this village if they are looking at the village.
		public List<PersonData> people = null;

		/// <summary>
		/// Stays null unless parish tax data was requested.
		/// </summary>
		public ParishTaxCalc [] parishTaxInfo = null;

		// The list of armies in the garrison.
		public long [] existingArmies = null;
		
		// The total number of war tithe received in honour.
		public double viewHonour;
	}

	[System.Serializable]
	public class PlaceVillageBuilding_ReturnType : Common_ReturnData
	{
		// The village ID of the village the building has been placed in.
		public int villageID = -1;

		// The type of building created.
		// a value of -1 means that the villager clicked on a tile that already has something on it. Do not need to update village or show villager text.
		public int buildingType = -1;

		// The ID that will be given to the created building when added to the database.
		public long buildingID = -1;

		// The location of the building.
		public RPCPoint buildingLocation;
		
		// The created building object with server data filled in (if it was able to be created).
		public VillageBuildingReturnData villageBuilding = null;

		// The current time that the return data was calculated.
		public DateTime currentTime;

		// The resources for this village (including updated rates like if a building needs to be degraded).
		public VillageResourceAndStatsReturnData villageResourcesAndStats;

		// The villagers current gold level and gold rate (end of the tax period), the village has lost on building a new building.
		public double currentGoldLevel = 0;
		/// <summary>
		/// The gold level is paired with its rate at the end of the tax period. The rate reaches 0
		/// only if the server sets it, and otherwise keeps its default.
		/// </summary>
		public double currentGoldRate = 0;

		//The villages reputation after changes (the server has the definitive list of all things that may alter these, for ease we return the changed total)
		public int currentPoints;
		/// <summary>
		/// Null when no card was involved in placing the building.
		/// </summary>
		public CardData m_cardData = null;

	}
	
	[System.Serializable]
	public class DeleteVillageBuilding_ReturnType : Common_ReturnData
	{
		// The id number and type of the building deleted.
		public long buildingID = -1;
		public int villageID = -1;
		public int buildingType = -1;

		// The resources for this village (including updated rates like if a building needs to be degraded).
		public VillageResourceAndStatsReturnData villageResourcesAndStats;

		// The villagers new gold level and rate after things have been updated (include buildings loosing functionality as they aren't near enough now).
		public double currentGoldLevel = 0;
		public double currentGoldRate = 0;

		// The villagers new honour level and rate after things have been updated (include buildings loosing functionality as they aren't near enough now).
		public double currentHonourLevel = 0;
		public double currentHonourRate = 0;

		// The villagers new faith level and rate after things have been updated (include buildings loosing functionality as they aren't near enough now).
		public double currentFaithPointsLevel = 0;
		public double currentFaithPointsRate = 0;
		
		//The villages reputation after changes (the server has the definitive list of all things that may alter these, for ease we return the changed total)
		public int currentPoints;

		// Buildings that need updating changed by deletion of this one building.
		public List<VillageBuildingReturnData> villageBuildingsChanged = null;

		// The current time that the return data was calculated.
		public DateTime currentTime;
	}

	[System.Serializable]
	public class CancelDeleteVillageBuilding_ReturnType : Common_ReturnData
	{
		// The id number and type of the building to stop deleting.
		public long buildingID = -1;
		
		/// <summary>
		/// Same -1 defaults as the delete record, and the same rule applies.
		/// </summary>
		public int villageID = -1;
		public int buildingType = -1;

		// The resources for this village (including updated rates like if a building needs to be degraded).
		public VillageResourceAndStatsReturnData villageResourcesAndStats;

		// The villagers new gold level and rate after things have been updated.
		public double currentGoldLevel = 0;
		public double currentGoldRate = 0;

		// The villagers new honour level and rate after things have been updated.
		public double currentHonourLevel = 0;
		public double currentHonourRate = 0;

		//The villages reputation after changes (the server has the definitive list of all things that may alter these, for ease we return the changed total)
		public int currentPoints;

		// Buildings that need updating changed by stopping deletion of this one building.
		public List<VillageBuildingReturnData> villageBuildingsChanged = null;

		// The current time that the return data was calculated.
		public DateTime currentTime;
	}
	
	[System.Serializable]
	public class MoveVillageBuilding_ReturnType : Common_ReturnData
	{
		// The village ID of the village the building has been placed in.
		public int villageID = -1;		

		// The resources for this village (including updated rates like if a building needs to be degraded).
		public VillageResourceAndStatsReturnData villageResourcesAndStats;

		// Buildings that need updating changed by this movement.
		public List<VillageBuildingReturnData> villageBuildings = null;

		// The current time that the return data was calculated.
		public DateTime currentTime;
	}

	[System.Serializable]
	public class VillageBuildingCompleteDataRetrieval_ReturnType : Common_ReturnData
	{
		// The village ID of the village the building has been placed in.
		public int villageID = -1;
		/// <summary>
		/// -1 when the server did not identify a building.
		/// </summary>
		public long buildingID = -1;
		
		public VillageBuildingReturnData villageBuilding = null;

		// The resources for this village (including updated rates like if a building needs to be degraded).
		public VillageResourceAndStatsReturnData villageResourcesAndStats;

		// The current time that the return data was calculated.
		public DateTime currentTime;

		public double currentHonourLevel;
		public double currentHonourRate;
		public double currentFaithPointsLevel;
		public double currentFaithPointsRate;
		
		//The villages reputation after changes (the server has the definitive list of all things that may alter these, for ease we return the changed total)
		public int currentPoints;

		public List<MarketTraderData> traders = null;
		/// <summary>
		/// Null unless a card was consumed or awarded by the completion.
		/// </summary>
		public CardData cards = null;
	}

	[System.Serializable]
	public class VillageBuildingSetActive_ReturnType : Common_ReturnData
	{
		// The village ID of the village the building is managed.
		public int villageID = -1;
		/// <summary>
		/// -1 when not set.
		/// </summary>
		public long buildingID = -1;		

		// The resources for this village (including updated rates like if a building needs to be degraded).
		public VillageResourceAndStatsReturnData villageResourcesAndStats;

		// Buildings that need updating changed when setting a change in active state.
		public List<VillageBuildingReturnData> villageBuildingsChanged = null;

		// The current time that the return data was calculated.
		public DateTime currentTime;
	}

	[System.Serializable]
	public class VillageBuildingChangeRates_ReturnType : Common_ReturnData
	{
		// The village ID of the village the building is managed.
		public int villageID = -1;	

		// The resources for this village (including updated rates like if a building needs to be degraded).
		public VillageResourceAndStatsReturnData villageResourcesAndStats;

		// The current time that the return data was calculated.
		public DateTime currentTime;

		// The villages that have had tax rates changed.
		public List<VillageBuildingReturnData> villageBuildings = null;

		// The villagers new gold level and rate after things have been updated.
		public double currentGoldLevel = 0;
		public double currentGoldRate = 0;

		// The villagers new honour level and rate after things have been updated.
		public double currentHonourLevel = 0;
		public double currentHonourRate = 0;
	}

	[System.Serializable]
	public class VillageRename_ReturnType : Common_ReturnData
	{
		// The village ID of the village the building is managed.
		public int villageID = -1;

		// The new name of the village  (even thought client side may want to do something similar, return results as server might do things like trim long names).
		public string renamedName = string.Empty;

		// Ah size of villages has now changed and so does the admin controls
		public bool abandoned;
	}
	
	[System.Serializable]
	public class VillageProduceWeapons_ReturnType : Common_ReturnData
	{
		// The village ID of the village where weapons are produced.
		public int villageID = -1;		

		// The resources for this village (including updated rates like if a building needs to be degraded).
		public VillageResourceAndStatsReturnData villageResourcesAndStats;

		// The current time that the return data was calculated.
		public DateTime currentTime;
	}

	[System.Serializable]
	public class VillageHoldBanquet_ReturnType : Common_ReturnData
	{
		// The village ID of the village where the banquet is held.
		public int villageID = -1;		

		// The resources for this village (including updated rates like if a building needs to be degraded).
		public VillageResourceAndStatsReturnData villageResourcesAndStats;

		// The time that the message occurred. This will be the start time of the banquet so when a village that has had one thinks when its going to interrupt a banquet it know which building to use as the start of the banquet.
		public DateTime currentTime;

		// The villagers current honour level and honour rate. The BE has the authority so return for the FE
		public double currentHonourLevel = 0;
		public double currentHonourRate = 0;
	}

	
	//***********************************************CASTLE COMBAT MESSAGES***********************************************
	[System.Serializable]
	public class GetCastle_ReturnType : Common_ReturnData
	{	
		// The village ID of the village the building has been placed in.
		public int villageID = -1;

		// The current time that the return data was calculated.
		public DateTime currentTime;

		// The list of troops, towers, etc. in the castle. 
		public List<CastleElement> elements = null;
	}

	[System.Serializable]
	public class AddCastleElement_ReturnType : Common_ReturnData
	{
		// The village ID of the village the castle element was added to.
		public int villageID = -1;
		
		// The element type of what the castle element is (even though we have the data already).
		public byte elementType;

		// The new element added to the castle (given that it may have a new element number generated for it on the server).
		public CastleElement element = null;

		// The current time that the return data was calculated.
		public DateTime currentTime;
		
		// Allow the client to know the number of the element before it was sent to the server so it can keep track of new elements in the castle. (The server should be able to work this out based on elementType and buildOrder)
		public long clientElementNumber;

		// This is a list not just the added element because it may mean that an engine needs to be deleted to make way for the new element.
		public List<CastleElement> elements = null;

		// If the client sent a request but only a list should be returned.
		public bool list = false;

		// The resources for this village (including updated rates like if a building needs to be degraded).
		public VillageResourceAndStatsReturnData villageResourcesAndStats;

		// The villagers current gold level and gold rate (end of the tax period), the village has lost on building a new unit or repairing.
		public double currentGoldLevel = 0;
		public double currentGoldRate = 0;
	}
	
	[System.Serializable]
	public class DeleteCastleElement_ReturnType : Common_ReturnData
	{
		// The village ID of the village the castle element was removed from.
		public int villageID = -1;

		// The element number of the castle element being deleted.
		public long deletedElementNumber = -2;

		// The list of elements affected by the deletion of the one element (as it may mean that troop numbers change because engineers were destroyed).
		public List<CastleElement> elements = null;

		// The current time that the return data was calculated.
		public DateTime currentTime;
		
		// The villagers new gold level and rate after things have been updated.
		public double currentGoldLevel = 0;
		public double currentGoldRate = 0;
		
		// The resources for this village (including updated rates like if a building needs to be degraded).
		public VillageResourceAndStatsReturnData villageResourcesAndStats;
	}

	[System.Serializable]
	public class ChangeCastleElementAggressiveDefender_ReturnType : Common_ReturnData
	{
	}

	[System.Serializable]
	public class AutoRepairCastle_ReturnType : Common_ReturnData
	{
		// The village ID of the village the castle element was added to.
		public int villageID = -1;
		
		// The current time that the return data was calculated.
		public DateTime currentTime;

		// This is a list not just the added element because it may mean that an engine needs to be deleted to make way for the new element.
		public List<CastleElement> elements = null;

		// The resources for this village (including updated rates like if a building needs to be degraded).
		public VillageResourceAndStatsReturnData villageResourcesAndStats;
	}

	[System.Serializable]
	public class MemorizeCastleTroops_ReturnType : Common_ReturnData
	{
	}

	[System.Serializable]
	public class RestoreCastleTroops_ReturnType : Common_ReturnData
	{
		public int villageID = -1;
		
		public DateTime currentTime;

		// This is a list not just the added element because it may mean that an engine needs to be deleted to make way for the new element.
		public List<CastleElement> elements = null;

		// The resources for this village (including updated rates like if a building needs to be degraded).
		public VillageResourceAndStatsReturnData villageResourcesAndStats;
	}

	[System.Serializable]
	public class CheatAddTroops_ReturnType : Common_ReturnData
	{
		// The village ID of the village the castle element was added to.
		public int villageID = -1;
		public DateTime currentTime;
		public VillageResourceAndStatsReturnData villageResourcesAndStats;
	}

	[System.Serializable]
	public class LaunchCastleAttack_ReturnType : Common_ReturnData
	{
		/// <summary>
		/// -1 marks unset villages. protectedVillage and vacationVillage tell the client why an
		/// attack may have been refused.
		/// </summary>
		public int sourceVillage = -1;
		public int targetVillage = -1;
		public ArmyReturnData armyData;
		public DateTime currentTime;
		public VillageResourceAndStatsReturnData villageResourcesAndStats;

		public bool protectedVillage;
		public bool vacationVillage;

	}

	[System.Serializable]
	public class SendScouts_ReturnType : Common_ReturnData
	{
		public int sourceVillage = -1;
		public int targetVillage = -1;
		public ArmyReturnData armyData;
		/// <summary>
		/// Scouts requested but not sent, for example when too few were available.
		/// </summary>
		public int numScoutsNotTaken;
		public CardData cardData;
	}

	[System.Serializable]
	public class CancelCastleAttack_ReturnType : Common_ReturnData
	{
		/// <summary>
		/// -1 when no army was cancelled. armyData holds the army's state after the cancel.
		/// </summary>
		public long oldArmyID = -1;
		public double currentHonourLevel;
		public double currentHonourRate;
		public ArmyReturnData armyData;
	}
	
	
	//***********************************************MARKET MESSAGES***********************************************
	[System.Serializable]
	public class SendMarketResources_ReturnType : Common_ReturnData
	{
		// The village ID of the home village.
		public int villageID = -1;

		// The target village ID.
		public int targetVillageID = -1;

		// The current time that the return data was calculated.
		public DateTime currentTime;

		// ALL traders now affected by this big smly.
		public List<MarketTraderData> traders = null;
		
		// The list of which new smly traders are just starting /arriving in thier journeys.
		public long [] tradersJustStarting = null;

		// The resources for this village (including updated rates like if a building needs to be degraded).
		public VillageResourceAndStatsReturnData villageResourcesAndStats;

		// Just Trading card i guess
		public CardData cardData = null;
	}


	[System.Serializable]
	public class GetUserTraders_ReturnType : Common_ReturnData
	{
		// The village ID of the home village.
		public int villageID = -1;

		// The current time that the return data was calculated.
		public DateTime currentTime;

		// ALL traders now affected by this big smly.
		public List<MarketTraderData> traders = null;

		// The resources for this village (including updated rates like if a building needs to be degraded).
		public VillageResourceAndStatsReturnData villageResourcesAndStats;
	}
		
	[System.Serializable]
	public class GetActiveTraders_ReturnType : Common_ReturnData
	{
		// The current time that the return data was calculated.
		public DateTime currentTime;

		// ALL traders now affected by this big smly.
		public List<MarketTraderData> traders = null;
	}


	[System.Serializable]
	public class GetStockExchangeData_ReturnType : Common_ReturnData
	{
		// The village ID.
		public int villageID = -1;

		// Levels of every resource in this village (where 0 is thier default 100%).
		public int woodLevel;
		public int stoneLevel;
		public int ironLevel;
		public int pitchLevel;
		public int aleLevel;
		public int applesLevel;
		public int breadLevel;
		public int meatLevel;
		public int cheeseLevel;
		public int vegLevel;
		public int fishLevel;
		public int bowsLevel;
		public int pikesLevel;
		public int swordsLevel;
		public int armourLevel;
		public int catapultsLevel;
		public int furnitureLevel;
		public int clothesLevel;
		public int saltLevel;
		public int venisonLevel;
		public int silkLevel;
		public int spicesLevel;
		public int metalwareLevel;
		public int wineLevel;

		// When doing the comparison call of other mines near to the request mine
		public List<GetStockExchangeData_ReturnType> otherVillages=null;

		/// <summary>
		/// Maps a numeric resource ID to the stored level field for that resource in this village.
		/// Any ID without a case, including 0, 10, 11, 20, 27, 34 and negative values, falls
		/// through to the default and reads as level 0, the same value as a resource sitting at its
		/// default. A caller cannot tell an unknown ID from a resource at its default level.
		/// </summary>
		public int getLevel(int resource)
		{
			switch(resource)
			{
				// The cases are not in numeric order: 15, 16 and 17 appear as 17, 16, 15, and 28
				// comes before 29. Each ID must stay paired with its own field, so when adding or
				// reordering cases, check the ID against the field, not the position. A duplicate
				// case label would not compile.
				case 6:
					return woodLevel;
				case 7:
					return stoneLevel;
				case 8:
					return ironLevel;
				case 9:
					return pitchLevel;
				case 12:
					return aleLevel;
				case 13:
					return applesLevel;
				case 14:
					return breadLevel;
				case 17:
					return cheeseLevel;
				case 16:
					return meatLevel;
				case 15:
					return vegLevel;
				case 18:
					return fishLevel;
				case 29:
					return bowsLevel;
				case 28:
					return pikesLevel;
				case 30:
					return swordsLevel;
				case 31:
					return armourLevel;
				case 32:
					return catapultsLevel;
				case 21:
					return furnitureLevel;
				case 19:
					return clothesLevel;
				case 33:
					return wineLevel;
				case 23:
					return saltLevel;
				case 24:
					return spicesLevel;
				case 25:
					return silkLevel;
				case 26:
					return metalwareLevel;
				case 22:
					return venisonLevel;
				// A level of 0 means the default 100% (per the field comment above), so unmapped
				// resources silently report the default rather than failing.
				default:
					return 0;
			}
		}
		
	}

	[System.Serializable]
	public class StockExchangeTrade_ReturnType : Common_ReturnData
	{
		// The village ID of the home village.
		public int villageID = -1;

		// The target village ID.
		public int targetVillageID = -1;

		// The current time that the return data was calculated.
		public DateTime currentTime;

		// ALL traders now affected by this big smly.
		public List<MarketTraderData> traders = null;
		
		// The list of which new smly traders are just starting /arriving in thier journeys.
		public long [] tradersJustStarting = null;
		
		/// <summary>
		/// Levels after the trade, in the same form as the standalone stock exchange query,
		/// including getLevel.
		/// </summary>
		public GetStockExchangeData_ReturnType stockExchangeData;
		
		// The resources for this village (including updated rates like if a building needs to be degraded).
		public VillageResourceAndStatsReturnData villageResourcesAndStats;

		// The villagers new gold level and rate after things have been updated.
		public double currentGoldLevel = 0;
		public double currentGoldRate = 0;
		
		// Dude,,, just remembered cards..
		public CardData cardData = null;
	}
	
	//***********************************************MARKET FAVOURITES MESSAGES***********************************************
	[System.Serializable]
	public class UpdateVillageFavourites_ReturnType : Common_ReturnData
	{
		/// <summary>
		/// These values name the favourites operations in the update request. The return type
		/// itself carries no fields beyond the base data, so the constants are its only content.
		/// Values 0 to 7 are distinct, and a new operation needs an unused value so existing codes
		/// keep their meaning.
		/// </summary>
		public const int ADD_TRADE_FAVOURITE				= 0;
		public const int REMOVE_TRADE_FAVOURITE				= 1;
		public const int ADD_STOCKEXCHANGE_FAVOURITE		= 2;
		public const int REMOVE_STOCKEXCHANGE_FAVOURITE		= 3;
		public const int ADD_ATTACKTARGET_FAVOURITE			= 4;
		public const int REMOVE_ATTACKTARGET_FAVOURITE		= 5;
		public const int REMOVE_STOCKEXCHANGE_RECENT      	= 6;
		public const int REMOVE_TRADE_RECENT				= 7;
	}

	
	//***********************************************MAKE TROOP MESSAGES***********************************************
	// The make troop class and the draft troop class are the same thing so only need the new troop messages. Just must work out which troop type is being made from parameter calling.
	[System.Serializable]
	public class MakeTroop_ReturnType : Common_ReturnData
	{
		// The id of the created unit.
		public int troopTypeMade;

		// The village ID of the village where units are produced.
		public int villageID = -1;

		// The current time that the return data was calculated.
		public DateTime currentTime;

		// The resources for this village (including updated rates like if a building needs to be degraded).
		public VillageResourceAndStatsReturnData villageResourcesAndStats;

		// The villagers new gold level and rate after things have been updated.
		public double currentGoldLevel = 0;
		public double currentGoldRate = 0;

		// A list of changed or updated buildings created by buying a unit (may or may not have customers etc).
		public List<VillageBuildingReturnData> villageBuildings = null;

		// A list of any traders initiated by the unit creation.
		public List<MarketTraderData> marketTraders = null;
	}
	
	
	//***********************************************DISBAND TROOP MESSAGES***********************************************
	[System.Serializable]
	public class DisbandTroops_ReturnType : Common_ReturnData
	{
		// The village ID of the village where units are produced.
		public int villageID = -1;
		
		// The current time that the return data was calculated.
		public DateTime currentTime;

		// The resources for this village (including updated rates like if a building needs to be degraded).
		public VillageResourceAndStatsReturnData villageResourcesAndStats;

		// The villagers new gold level and rate after things have been updated.
		public double currentGoldLevel = 0;
		public double currentGoldRate = 0;

		// A list of any traders initiated by the unit creation.
		public List<MarketTraderData> marketTraders = null;
	}
	
	
	//***********************************************UPGRADE RANK MESSAGES***********************************************
	[System.Serializable]
	public class UpgradeRank_ReturnType : Common_ReturnData
	{
		// The villagers new rank and rank sub level after things have been updated.
		public int rank;
		public int rankSubLevel;

		// The villagers new honour level and rate after things have been updated.
		public double currentHonourLevel = 0;
		public double currentHonourRate = 0;

		// The villagers new honour level and rate after things have been updated.
		public double currentFaithPointsLevel = 0;
		public double currentFaithPointsRate = 0;

		// If upgrading the rank bought new research in then this research data will not be null and have existing level and timing data.
		public ResearchData researchData = null;

		//The villages reputation after changes (the server has the definitive list of all things that may alter these, for ease we return the changed total)
		public int currentPoints;
	}
	
	
	//***********************************************PRE ATTACK CLEARANCE MESSAGES***********************************************
	[System.Serializable]
	public class PreAttackSetup_ReturnType : Common_ReturnData
	{
		// The header / source village (where the attack is coming from).
		public int attackingVillage;

		// If the troops have been broken down from a parent village then this stores the parents village ID, if not empty it will be set to -1.
		public int parentAttackingVillage;

		// The target or defending village (where the attack is going to).
		public int targetVillage;
		
		// The defenders details (for checking if the attack is allowed).
		public int targetUserID = -1;
		public string targetUserName = string.Empty;

		// The troops listed in these parameters are the troops in the attacking army. This is because could be an advantage or disadvantages to using less or more. (e.g. have 30 but only send 10 - enough - better to conserve rather than killing - coup de gras).
		public int numPeasants;
		public int numArchers;
		public int numPikemen;
		public int numSwordsmen;
		public int numCatapults;
		/// <summary>
		/// An army holds at most one captain. This field is not limited here, so values above 1
		/// must be rejected elsewhere.
		/// </summary>
		public int numCaptains;	// Note that armies can only hold 1 captain so if more than 1 not present, server should do the check, or client should bug done.

		// The amount of troops inside the castle that the attack can get at (numbers will depend on the users conquering skill and possibly other skills).
		public int numPeasantsInCastle;
		public int numArchersInCastle;
		public int numPikemenInCastle;
		public int numSwordsmenInCastle;
		/// <summary>
		/// Inside a castle several captains may be present, unlike in an army.
		/// </summary>
		public int numCaptainsInCastle;	// Note can have multiple captains inside the castle after breaking into a castle (only issue is setting the max captains if more thatn 1).
		
		// Attack type 0 = raid, 1 = pillage, 2 = siege (for now).
		public int attackType;
		
		//The % this attack will plunder (already calculated and decreased based on castle/troops left behind).
		public int pillagePercent;
		
		// Who the player is expecting to with the captains command (this may fail to happen if another captain gets there first).
		public int captainsCommand;

		// The castle map of the target the attacker currently thinks it is. Also the current time of the server, and the number of days that is different than the server time (e.g. -1 or plus 1 days).
		public byte [] castleMapSnapshot = null;
		public byte [] castleTroopsSnapshot = null;
		
		// Data for the snapshot above so the BE can work out the difference between the snapshot and the target castle.
		public DateTime lastCastleTime;
		public DateTime lastTroopTime;
		public int keepLevel;
		public int landType;

		//Honour Data about this battle for Vassal/Liege Lord knowledge (this should have had a credible update within the last 5 minutes or it should be ignored).
		public BattleHonourData battleHonourData;
		
		//Protected Village Boolean (we will recalculate this value when the attack is launched).
		public bool protectedVillage;

		//Protected Attack Boolean (we will recalculate this value when the attack is launched).
		public bool protectedAttacker;

		// The % increase this attack gets in relation to the target village being a capital (recalculate when attack is launched - see comments).
		public double capitalAttackRate;
		
		// bool value depending on if this is your army and you are at peace, false otherwise (including if not your army).
		public bool peaceVillage;
		/// <summary>
		/// True only for your own army while at peace; false otherwise, including for other
		/// players' armies.
		/// </summary>
		public bool peaceAttacker;
		
		// Same faction value for this pre attack check (meaning warnings are given, and a fractional part of the razing value is given).
		public bool sameHouse;
		/// <summary>
		/// Same house or faction produces warnings and a reduced razing value.
		/// </summary>
		public bool sameFaction;
		
		//Vacation Mode bool for if the village is on vacation mode (client will notify user of this)
		public bool vacationVillage;
		
		//Vacation Mode bool for if the village is a vassal on vacation mode (client will notify user of this)
		public bool vassalVacation;
	}


	//***********************************************BATTLE HONOUR RATING***********************************************
	[System.Serializable]
	public class GetBattleHonourRating_ReturnType : Common_ReturnData
	{
		// The target village the rating is being asked for.
		public int targetVillageID = -1;
		
		// The targets name for the client to check.
		public string userName = string.Empty;

		// The rating - only to be shown on conquer skill 10.
		public int honourRating;
		
		// This will tell the client if the honour cost will have any effect on capturing the castle.
		public bool honourCostOnCapture = false;
		
		// The honour that would be added if the castle is razed.
		public int razeHonourCost;
		
		// The villages rank for display purposes only.
		public int rank;
	}
	
	
	//***********************************************INTERACTIONS WITH OTHER ARMIES MESSAGES***********************************************
	[System.Serializable]
	public class RetrieveArmyFromGarrison_ReturnType : Common_ReturnData
	{
		// The village ID we are retrieving the troops from.
		public int villageID = -1;

		// The current time that the return data was calculated.
		public DateTime currentTime;

		// The resources for this village (including updated rates like if a building needs to be degraded).
		public VillageResourceAndStatsReturnData villageResourcesAndStats;

		// The villagers new gold level and rate after things have been updated.
		public double currentGoldLevel = 0;
		public double currentGoldRate = 0;

		// The list of troops, towers, etc. in the castle after we retrieve an army (as engines may need destroying).
		public List<CastleElement> elements = null;
	}
	
	
	//***********************************************RETRIEVING REFERENCED ATTACK PLAN***********************************************
	[System.Serializable]
	public class RetrieveVillageUserInfo_ReturnType : Common_ReturnData
	{
		// The village ID of the village were asking referenced attack info from.
		public int villageID = -1;

		// They user name.
		public int userID = -1;
		public string userName = string.Empty;

		// The users rank for info purposes.
		public int userRank = 0;

		// The users gold total and honour - if this is the users own village (-1 if not).
		public double userGold = -1;
		public double userHonour = -1;

		// The users faction id.
		public int factionID = -1;

		// The users number of milords for info purposes.
		public int numVillages = 0;

		// The users numner of quests completed for info purposes.
		public int numQuests = 0;
		
		// The users score for the user ranking
		public int points;

		// The users standing for the exchange rate (faction and king seat bonuses taken into account)
		public int standing;

		// the users admin status for the client to know who to show special controls to
		public bool admin;
		// the users admin status for the client to know who to show special controls to
		public bool moderator;
		
		// The number of buildings in this village (how big it is).
		public int numVillageBuildings = 0;
		
		// The map type and village the user is inside.
		public int plagueLevel = -1;
		public int mapType = -1;
		
		// The information of where this village sits in the whole King Era world.
		public List<int> villages = null;
		
		public string stuff = string.Empty;

		// The current time where interdictions and peace runs out.
		public DateTime interdictionDate = DateTime.MinValue;
		public DateTime peaceTime = DateTime.MinValue;
		/// <summary>
		/// DateTime.MinValue means no interdiction, peace or excommunication time is set.
		/// </summary>
		public DateTime excommunicationTime = DateTime.MinValue;		// When does the parish "rejoin the fold" so they can no longer no affected by an interdiction.

		// Achievement Cards Won.
		public List<int> achievements = null;

		// Have user completed any parish quests.
		public List<int> completedQuests = null;

		// Vacation mode bool
		public bool vacationMode;

		// Avatar data for current user
		public AvatarData avatarData = null;
	}


	//***********************************************VILLAGE RANK / TAX DATA***********************************************
	[System.Serializable]
	public class GetVillageRankTaxTree_ReturnType : Common_ReturnData
	{		public int [] villageConnecters;
	
	// The current time the tax table was calculated at.
	public DateTime currentTime;

	// The villagers current gold level and gold rate.
	public double currentGoldLevel;
	public double currentGoldRate;

	// The villagers current honour and honour rate.
	public double currentHonourLevel;
	public double currentHonourRate;
	}
	
	
	//***********************************************RESEARCH CALCULATIONS***********************************************
	[System.Serializable]
	public class GetResearchData_ReturnType : Common_ReturnData
	{
		// Data about the current research for the client to show in the GUI.
		public ResearchData researchData;

		// The calculated server time of when research was done.
		public DateTime currentTime;

		// Reputation this village has.
		public int currentPoints;
	}

	[System.Serializable]
	public class DoResearch_ReturnType : Common_ReturnData
	{
		// Data about the current research for the client to show in the GUI.
		public ResearchData researchData;
		
		// The calculated server time of when research was done.
		public DateTime currentTime;
	}

	[System.Serializable]
	public class BuyResearchPoint_ReturnType : Common_ReturnData
	{
		// Data about the current research for the client to show in the GUI.
		public ResearchData researchData;
		
		// The calculated server time of when research was done.
		public DateTime currentTime;

		// The remaining gold the village has after it has purchased a research point.
		public double currentGoldLevel = 0;
		public double currentGoldRate = 0;
	}


	//***********************************************SEND / RETURN REINFORCEMENTS***********************************************

	[System.Serializable]
	public class SendReinforcements_ReturnType : Common_ReturnData
	{
		// The village ID where the reinforcements were sent from.
		public int villageID = -1;

		// The current time of the sending of the reinforcements.
		public DateTime currentTime;

		// The resources for this village (including updated rates like if a building needs to be degraded).
		public VillageResourceAndStatsReturnData villageResourcesAndStats;

		// The newly created army that was sent.
		public ArmyReturnData armyData = null;
	}

	[System.Serializable]
	public class ReturnReinforcements_ReturnType : Common_ReturnData
	{
		public ArmyReturnData armyData = null;
		/// <summary>
		/// The second army record sits alongside the first; it may be null when only one army is
		/// involved.
		/// </summary>
		public ArmyReturnData armyData2 = null;
		
	}

	//***********************************************VASSAL INFO***********************************************

	[System.Serializable]
	public class VassalInfo_ReturnType : Common_ReturnData
	{		
		// The village ID of the village data is being retrieved from.
		public int villageID;
		
		public VassalInfo liegeLordInfo;
		/// <summary>
		/// These four members match the ones in VassalSendResources and UpdateSelectedTitheType, so
		/// the client can refresh its vassal view the same way from any of them.
		/// </summary>
		public VassalInfo [] vassals;
		public VassalRequestInfo [] requestsYouveMade;
		public VassalRequestInfo [] requestsOfYou;
		
	}

	[System.Serializable]
	public class VassalSendResources_ReturnType : Common_ReturnData
	{		
		// The village ID of the village data is being retrieved from.
		public int villageID;
		
		public VassalInfo liegeLordInfo;
		public VassalInfo [] vassals;
		public VassalRequestInfo [] requestsYouveMade;
		public VassalRequestInfo [] requestsOfYou;
		
		// The resources for this village (including updated rates like if a building needs to be degraded).
		public VillageResourceAndStatsReturnData villageResourcesAndStats;
		// The current time of the resource transfer.
		public DateTime currentTime;
		
		// The villagers new gold level and rate after things have been updated.
		public double currentGoldLevel = 0;
		public double currentGoldRate = 0;

		// The villagers new honour level and rate after things have been updated.
		public double currentHonourLevel = 0;
		public double currentHonourRate = 0;
	}

	[System.Serializable]
	public class UpdateSelectedTitheType_ReturnType : Common_ReturnData
	{
		public int villageID = -1;
		
		public VassalRequestInfo [] requestsYouveMade;
		public VassalRequestInfo [] requestsOfYou;
		public VassalInfo liegeLordInfo;
		public VassalInfo [] vassals;
	}

	[System.Serializable]
	public class BreakVassalage_ReturnType : Common_ReturnData
	{		
		// The village ID of the village data is being retrieved from.
		public int villageID;
		
		public VassalInfo liegeLordInfo;
		public VassalInfo [] vassals;
	}

	[System.Serializable]
	public class BreakLiegeLord_ReturnType : Common_ReturnData
	{		
		// The village ID of the village data is being retrieved from.
		public int villageID;
		
		public VassalInfo liegeLordInfo;
		public VassalInfo [] vassals;
	}


	//***********************************************UPDATE VILLAGE MANAGER RESOURCE DATA***********************************************
	[System.Serializable]
	public class UpdateVillageResourcesInfo_ReturnType : Common_ReturnData
	{
		// The village ID of the village the data is being retrieved from.
		public int villageID = -1;
		
		// The resources for this village (including updated rates like if a building needs to be degraded).
		public VillageResourceAndStatsReturnData villageResourcesAndStats;

		// The current time of the village (in case some calculation resulted in changes).
		public DateTime currentTime;

		// The villagers new gold level and rate after things have been updated.
		public double currentGoldLevel = 0;
		public double currentGoldRate = 0;

		// The villagers new honour level and rate after things have been updated.
		public double currentHonourLevel = 0;
		public double currentHonourRate = 0;
	}
	
	
	//***********************************************VIEWING SPECIIAL VILLAGES IN THE UI***********************************************
	[System.Serializable]
	public class SpecialVillageInfo_ReturnType : Common_ReturnData
	{
		// The village ID of the village the data is being retrieved from.
		public int villageID;

		// The type of resource and level for this resource that was requested.
		public int resourceType;
		public int resourceLevel;
	}


	[System.Serializable]
	public class SetHighestArmySeen_ReturnType : Common_ReturnData
	{
	}

	//***********************************************PARISH FORUMS***********************************************
	// Used in both the historic message system and in world events messages:
	[System.Serializable]
	public class ForumInfo
	{
		public string forumTitle = string.Empty;

		// The last date a post was made in this forum.
		public DateTime lastDate = DateTime.MinValue;

		public int areaID = -1;
		public int areaType = -1;
		
		public int numPosts;
		/// <summary>
		/// numReadPosts counts up to numPosts; the difference is the number of unread posts.
		/// </summary>
		public int numReadPosts;
		
		public long forumID = -1;
	}

	[System.Serializable]
	public class ForumThreadInfo
	{
		// The last date a post was made in this forum.
		public DateTime lastDate = DateTime.MinValue;

		public string threadTitle = string.Empty;
		public string userName = string.Empty;

		public bool threadRead;
		
		public long threadID = -1;
	}

	[System.Serializable]
	public class ForumPost
	{
		// The date this post was made
		public DateTime date = DateTime.MinValue;
		
		public string postText = string.Empty;
		public string userName = string.Empty;

		public int userID = -1;

		public long postID = -1;
	}


	// Client side only parish member access data
	[System.Serializable] 
	public class ParishMemberData
	{
		public bool access;
		public string userName = string.Empty;
		public int userID = -1;

		/// <summary>
		/// Returns the user name so list controls show members by name.
		/// </summary>
		public override string ToString()
		{
			return userName;
		}
	}

	// The return data from the server (in this case the forum info).
	[System.Serializable]
	public class GetForumList_ReturnType : Common_ReturnData
	{
		/// <summary>
		/// These lists start empty rather than null, unlike most lists in this file, so callers can
		/// iterate without a null check.
		/// </summary>
		public List<ForumInfo> forumInfo = new List<ForumInfo>();
	}
	
	// The return data from the server (in this case the forum info).
	[System.Serializable]
	public class GetForumThreadList_ReturnType : Common_ReturnData
	{
		public List<ForumThreadInfo> forumThreadInfo = new List<ForumThreadInfo>();
		/// <summary>
		/// Only filled for parish forums; null otherwise, despite the list beside it starting
		/// empty.
		/// </summary>
		public List<ParishMemberData> parishMembers = null;		// parish forum specific

		public long forumID = -1;
	}
	
	// The return data from the server (in this case the forum info).
	[System.Serializable]
	public class GetForumThread_ReturnType : Common_ReturnData
	{
		public List<ForumPost> forumPosts = new List<ForumPost>();
		public long threadID = -1;
	}

	// The return data from the server (in this case the forum info).
	[System.Serializable]
	public class PostToForumThread_ReturnType : Common_ReturnData
	{
		public List<ForumPost> forumPosts = new List<ForumPost>();
		public long threadID = -1;
	}

	// The client only needs the new thread id (which would just be last in list - but its much easier to do that way), note the screen skips back to the thread screen if the post is successful (but we must refresh the list on clientside incase it fails - i suppose we could do an empty gesture).
	[System.Serializable]
	public class NewForumThread_ReturnType : Common_ReturnData
	{
		public List<ForumThreadInfo> forumThreadInfo = new List<ForumThreadInfo>();
		public long forumID = -1;
	}

	[System.Serializable]
	public class GiveForumAccess_ReturnType : Common_ReturnData
	{
	}


	// Admin Functions:
	[System.Serializable]
	public class CreateForum_ReturnType : Common_ReturnData
	{
		public ForumInfo forumInfo = null;
	}
	
	[System.Serializable]
	public class DeleteForum_ReturnType : Common_ReturnData
	{
		public long forumID = -1;
	}
	
	[System.Serializable]
	public class DeleteForumThread_ReturnType : Common_ReturnData
	{
		public long forumID = -1;
		public long threadID = -1;
	}

	[System.Serializable]
	public class DeleteForumPost_ReturnType : Common_ReturnData
	{
		public long forumID = -1;
		public long threadID = -1;
		public long postID = -1;
	}

	[System.Serializable]
	public class EditForumPost_ReturnType : Common_ReturnData
	{
		public string newPostText = string.Empty;

		public long forumID = -1;
		public long threadID = -1;
		public long postID = -1;
	}


	

	//***********************************************ELECTION MESSAGES***********************************************
	[System.Serializable]
	public class ElectionInfo
	{
		public string userName = string.Empty;
		public int userID = -1;
	}
	
	[System.Serializable]
	public class GetCurrentElectionInfo_ReturnType : Common_ReturnData
	{
		/// <summary>
		/// Starts as an empty list. Vote counts default to -1 and names to empty when no result is
		/// known.
		/// </summary>
		public List<ElectionInfo> candidates = new List<ElectionInfo>();

		public int currentCandidate = -1;

		public string winner = string.Empty;
		public int firstVotes = -1;
		public string second = string.Empty;
		public int secondVotes = -1;
		public string third = string.Empty;
		public int thirdVotes = -1;

		public int availableVotes;

		public int areaID = -1;
		public int areaType = -1;

		public DateTime nextElectionDate = DateTime.MinValue;
	}
	
	[System.Serializable]
	public class StandInElection_ReturnType : Common_ReturnData
	{
		public int areaID = -1;
		public int areaType = -1;
	}
	
	[System.Serializable]
	public class VoteInElection_ReturnType : Common_ReturnData
	{
		public int areaID = -1;
		public int areaType = -1;
	}

	
	//***********************************************AVATAR FROM FILE MESSSAGES***********************************************
	[System.Serializable]
	public class UploadAvatar_ReturnType : Common_ReturnData
	{
	}


}
