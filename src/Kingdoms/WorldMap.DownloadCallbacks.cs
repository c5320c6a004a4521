/*
 * Downloads the world map's state at login and keeps it current through the periodic full tick,
 * writing each server reply into the village, region, county, province, country and faction
 * tables. updateWorldMapOwnershipX runs its requests one after another. Each request is retried up
 * to four times, its callback writes the results and sets loadingErrored, and the loop reads that
 * flag once downloadWait returns. Each reply carries change positions that are kept in the
 * stored*Pos fields and sent back with later GetAreaFactionChanges, GetVillageFactionChanges and
 * FullTick requests; -1 is the value used before any data is loaded. Once downloadFullyComplete is
 * set, doFullTick sends requests whose replies fullTickCallBack passes through the same process
 * and update helpers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using CommonTypes;
using Kingdoms.Unity.Helper;
using AssetLoading;
using Kingdoms.Unity.Game;

namespace Kingdoms
{
	public partial class WorldMap
	{																
	#region World Saving/Loading/Downloading Functions
	/// <summary>
	/// Downloads and applies the full world state in a fixed order, stopping at the first step
	/// whose attempts all fail; at that point it calls setPendingSessionExpiredStat(2) and returns.
	/// The positions reset when m_dataLoaded is false are then read by the area and village faction
	/// requests. downloadFullyComplete is set only at the very end, so any early return leaves
	/// doFullTick inactive.
	/// </summary>
	public void updateWorldMapOwnershipX()
	{		
		// Registers fullTickCallBack as the handler for FullTick replies; doFullTick itself sends
		// nothing until downloadFullyComplete is set at the end of this method.
		RemoteServices.Instance.set_FullTick_UserCallBack(
			new RemoteServices.FullTick_UserCallBack(fullTickCallBack));

		requestedReturnedArmyIDs.Clear();

		GameEngine.Instance.setPendingSessionExpiredStat(-1);

		// Without loaded names, GetVillageNames is passed -1 instead of the last position stored
		// by villageNamesCallBack.
		if(!m_namesLoaded)
			storedVillageNamePos = -1;
		
		// Retry pattern used by every step: the post-increment test trys++ < 3 is true for 0, 1
		// and 2 and false at 3, so the body runs four times at most. loadingErrored is cleared
		// before each attempt because callbacks only write it when a reply arrives.
		int trys = 0;
		do
		{			
			loadingErrored = false;
			RemoteServices.Instance.set_GetVillageNames_UserCallBack(
				new RemoteServices.GetVillageNames_UserCallBack(villageNamesCallBack));
			RemoteServices.Instance.GetVillageNames(storedVillageNamePos);
			downloadWait();
			// This step also needs RemoteServices to report a valid download, not just an
			// error-free callback.
			if(!loadingErrored && RemoteServices.Instance.GetVillageNames_ValidDownload)
				break;
		} while(trys++ < 3);
		
		if(loadingErrored || !RemoteServices.Instance.GetVillageNames_ValidDownload)
		{			
			LogHelper.Log(LogHelper.LogLevel.WARN, "setPendingSessionExpiredStat: GetVillageNames " + loadingErrored);
			GameEngine.Instance.setPendingSessionExpiredStat(2);
			return;
		}
		
		trys = 0;
		do
		{			
			loadingErrored = false;
			// Only loadingErrored decides success here; no ValidDownload flag is checked for user
			// villages.
			retrieveUserVillages(true);
			downloadWait();
			if(!loadingErrored)
				break;
		} while(trys++ < 3);
				
		if(loadingErrored)
		{
			LogHelper.Log(LogHelper.LogLevel.WARN, "setPendingSessionExpiredStat: retrieveUserVillages");
			GameEngine.Instance.setPendingSessionExpiredStat(2);
			return;
		}
		
		// Before data is loaded, all ten positions go back to -1 and every village's flag count is
		// zeroed, so flag counts come only from the replies that follow.
		if(!m_dataLoaded)
		{
			storedRegionFactionsPos = -1;
			storedCountyFactionsPos = -1;
			storedProvinceFactionsPos = -1;
			storedVillageFactionsPos = -1;
			storedCountryFactionsPos = -1;
			storedFactionChangesPos = -1;
			storedParishFlagsPos = -1;
			storedCountyFlagsPos = -1;
			storedProvinceFlagsPos = -1;
			storedCountryFlagsPos = -1;

			foreach(VillageData village_data in villageList)
				village_data.numFlags = 0;
		}

		trys = 0;
		do
		{
			loadingErrored = false;
			RemoteServices.Instance.set_GetAreaFactionChanges_UserCallBack(
				new RemoteServices.GetAreaFactionChanges_UserCallBack(getAreaFactionChangesCallback));
			// Area positions are stepped back before sending: region by 50, county and province by
			// 10, country by 5; flag positions are sent unchanged. A storedRegionFactionsPos of
			// 1200 sends 1150, and -1 sends -51.
			RemoteServices.Instance.GetAreaFactionChanges(storedRegionFactionsPos - 50, storedCountyFactionsPos - 10, storedProvinceFactionsPos - 10, storedCountryFactionsPos - 5, storedParishFlagsPos, storedCountyFlagsPos, storedProvinceFlagsPos, storedCountryFlagsPos);
			downloadWait();
			if(!loadingErrored)
				break;
		} while(trys++ < 3);
		
		if(loadingErrored)
		{	
			LogHelper.Log(LogHelper.LogLevel.WARN, "setPendingSessionExpiredStat: GetAreaFactionChanges");
			GameEngine.Instance.setPendingSessionExpiredStat(2);
			return;
		}
		
		// With data already loaded, only village faction changes are requested, from
		// storedVillageFactionsPos minus 500 and storedFactionChangesPos minus 10. Otherwise the
		// complete owner table is fetched, and its callback also clears and rebuilds
		// m_factionData.
		if(m_dataLoaded)
		{
			trys = 0;
			do
			{
				loadingErrored = false;
				RemoteServices.Instance.set_GetVillageFactionChanges_UserCallBack(
					new RemoteServices.GetVillageFactionChanges_UserCallBack(getVillageFactionChangesCallback));
				RemoteServices.Instance.GetVillageFactionChanges(storedVillageFactionsPos - 500, storedFactionChangesPos - 10);
				downloadWait();
				if(!loadingErrored && RemoteServices.Instance.GetVillageFactionChanges_ValidDownload)
					break;
			} while(trys++ < 3);

			if(loadingErrored || !RemoteServices.Instance.GetVillageFactionChanges_ValidDownload)
			{		
				LogHelper.Log(LogHelper.LogLevel.WARN, "setPendingSessionExpiredStat: GetVillageFactionChanges");
				GameEngine.Instance.setPendingSessionExpiredStat(2);
				return;
			}
		}
		else
		{
			trys = 0;
			do
			{
				loadingErrored = false;
				RemoteServices.Instance.set_GetAllVillageOwnerFactions_UserCallBack(
					new RemoteServices.GetAllVillageOwnerFactions_UserCallBack(getAllVillageOwnerFactionsCallback));
				RemoteServices.Instance.GetAllVillageOwnerFactions();
				downloadWait();
				if(!loadingErrored && RemoteServices.Instance.GetAllVillageOwnerFactions_ValidDownload)
					break;
			} while(trys++ < 3);

			if(loadingErrored || !RemoteServices.Instance.GetAllVillageOwnerFactions_ValidDownload)
			{				
				LogHelper.Log(LogHelper.LogLevel.WARN, "setPendingSessionExpiredStat: GetAllVillageOwnerFactions");
				GameEngine.Instance.setPendingSessionExpiredStat(2);
				return;
			}
		}	
		
		// Put in village names
		fixupNames();
		
		// If we have downloaded all the stuff so far, then say that we have downloaded it
		downloadComplete = true;

		// Armies, trader data, active traders, people and active people follow the same
		// four-attempt pattern, each checking only loadingErrored.
		trys = 0;
        do
		{
			loadingErrored = false;
			retrieveArmies();
			downloadWait();
			if(!loadingErrored)
				break;
		} while(trys++ < 3);
		
		if(loadingErrored)
		{
			LogHelper.Log(LogHelper.LogLevel.WARN, "setPendingSessionExpiredStat: retrieveArmies");
			GameEngine.Instance.setPendingSessionExpiredStat(2);
			return;
		}
		
		trys = 0;
		do
		{			
			loadingErrored = false;
			getTraderData();
			downloadWait();
			if(!loadingErrored)
				break;
		} while(trys++ < 3);
		
		if(loadingErrored)
		{
			LogHelper.Log(LogHelper.LogLevel.WARN, "setPendingSessionExpiredStat: getTraderData");
			GameEngine.Instance.setPendingSessionExpiredStat(2);
			return;
		}
		
		trys = 0;
		do
		{			
			loadingErrored = false;
			getActiveTraders();
			downloadWait();
			if(!loadingErrored)
				break;
		} while(trys++ < 3);
		
		if(loadingErrored)
		{
			LogHelper.Log(LogHelper.LogLevel.WARN, "setPendingSessionExpiredStat: getActiveTraders");
			GameEngine.Instance.setPendingSessionExpiredStat(2);
			return;
		}

		// The person array is cleared once before the person retries, not inside the loop.
		GameEngine.Instance.World.clearPersonArray(-1);

		trys = 0;
		do
		{			
			loadingErrored = false;
			getPersonData();
			downloadWait();
			if(!loadingErrored)
				break;
		} while(trys++ < 3);
		
		if(loadingErrored)
		{
			LogHelper.Log(LogHelper.LogLevel.WARN, "setPendingSessionExpiredStat: getPersonData");
			GameEngine.Instance.setPendingSessionExpiredStat(2);
			return;
		}
		
		trys = 0;
		do
		{			
			loadingErrored = false;
			getActivePeople();
			downloadWait();
			if(!loadingErrored)
				break;
		} while(trys++ < 3);
		
		if(loadingErrored)
		{
			LogHelper.Log(LogHelper.LogLevel.WARN, "setPendingSessionExpiredStat: getActivePeople");
			GameEngine.Instance.setPendingSessionExpiredStat(2);
			return;
		}		
		
		// The faction info request is waited for once, with no retry and no error check.
		InterfaceMgr.Instance.downCurrentFactionInfo();
		downloadWait();

		// getAchievementsToTest fills testAchievementsData through ref and returns the IDs; a null
		// or empty list skips the achievement step entirely.
		List<CommonTypes.AchievementData> testAchievementsData = null;
		List<int> testAchievements = getAchievementsToTest(ref testAchievementsData);

		if(testAchievements != null && testAchievements.Count > 0)
		{
			trys = 0;
			do
			{
				loadingErrored = false;
				// inTestAchievements is reset before each attempt. The local list named
				// testAchievements hides the method of the same name, hence the this. qualifier.
				inTestAchievements = false;
				this.testAchievements(testAchievements, testAchievementsData, true);
				downloadWait();
				if(!loadingErrored)
					break;
			} while(trys++ < 3);

			if(loadingErrored)
			{
				LogHelper.Log(LogHelper.LogLevel.WARN, "setPendingSessionExpiredStat: testAchievements");
				GameEngine.Instance.setPendingSessionExpiredStat(2);
				return;
			}
		}
		
		// Reached only if every earlier step succeeded; this flag is what lets doFullTick start
		// sending requests.
		downloadFullyComplete = true;

		GarbageCollector.Collect(true);

		// In AI worlds, downloadAIInvasionInfo is called here without a following downloadWait.
		if(GameEngine.Instance.LocalWorldData.AIWorld)
			downloadAIInvasionInfo();

		// Delay the faction save
		delayedFactionSave = true;
	}
	#endregion //World Saving/Loading/Downloading Functions
	
	#region World Map Download Callback Functions
	
	/// <summary>
	/// Applies a GetVillageNames reply. Names are assigned by position, so the nth name goes to the
	/// nth table entry; once i reaches the table length, further names are passed over. A failed
	/// reply sets loadingErrored and clears m_downloadedDataSafely, leaving all tables as they
	/// were.
	/// </summary>
	public void villageNamesCallBack(GetVillageNames_ReturnType returnData)
	{
		if(returnData.Success)
		{
			loadingErrored = false;
			if(returnData.villageNames != null)
			{
				int i = 0;
				foreach(string name in returnData.villageNames)
				{
					if(i < villageList.Length)
					{
						// An empty incoming name is stored as String.Empty.
						if(name.Length == 0)
							villageList[i++].villageName = String.Empty;
						else
							villageList[i++].villageName = name;
					}
				}
			}

			if(returnData.regionNames != null)
			{
				int i = 0;
				foreach(string name in returnData.regionNames)
				{
					if(i < regionList.Length)
						regionList[i++].areaName = name;
				}
			}			

			if(returnData.countyNames != null)
			{
				int i = 0;
				foreach(string name in returnData.countyNames)
				{
					if(i < countyList.Length)
						countyList[i++].areaName = name;
				}
			}

			if(returnData.provinceNames != null)
			{
				int i = 0;
				foreach(string name in returnData.provinceNames)
				{
					if(i < provincesList.Length)
						provincesList[i++].areaName = name;
				}
			}

			if(returnData.countryNames != null)
			{
				int i = 0;
				foreach(string name in returnData.countryNames)
				{
					if(i < countryList.Length)
						countryList[i++].areaName = name;
				}
			}

			// Change any names
			if(returnData.villageChangedNames != null)
				changeVillageNames(returnData.villageChangedNames);

			// The returned position replaces storedVillageNamePos, which later FullTick calls send
			// back.
			storedVillageNamePos = returnData.currentVillageNameChangePos;

			// Cached entries are copied by index into existing, non-null villages; entries past
			// villageList.Length are ignored.
			for(int i = 0;i < returnData.worldMapCachedData.Length;++i)
			{
				if(i < villageList.Length && villageList[i] != null)
					villageList[i].villageInfo = returnData.worldMapCachedData[i];
			}

			// saveNamesData runs only after the names, renamed villages and cached info have all
			// been applied.
			saveNamesData();

			VillageMap.setServerTime(returnData.currentTime);

			GameEngine.Instance.World.setGoldData(returnData.currentGoldLevel, returnData.currentGoldRate);
			GameEngine.Instance.World.setHonourData(returnData.currentHonourLevel, returnData.currentHonourRate);
			GameEngine.Instance.World.setFaithPointsData(returnData.currentFaithPointsLevel, returnData.currentFaithPointsRate);
			GameEngine.Instance.World.setPoints(returnData.currentPoints);
		}
		else
		{
			loadingErrored = true;
			m_downloadedDataSafely = false;
		}
	}	
	
	/// <summary>
	/// areaID is used directly as the village index. If one village appears several times in the
	/// list, the last entry wins.
	/// </summary>
	public void changeVillageNames(List<NameUpdateListItem> newNames)
	{
		if(newNames != null)
		{
			foreach(NameUpdateListItem listItem in newNames)
			{
				villageList[listItem.areaID].villageName = listItem.newName;
			}
		}
	}

	
	/// <summary>
	/// A failed reply leaves the previous kill streak timer, count and points in place.
	/// </summary>
	private void GetKillStreakDataCallback(GetKillStreakData_ReturnType returnData)
    {
        if (returnData.Success)
        {
            KillStreakTimer = returnData.killStreakExpiry;
            KillStreakCount= returnData.killStreakCount;
            KillStreakPoints = returnData.killStreakPoints;
        }
    }
	
	/// <summary>
	/// A per-village update list takes priority; the full owner table is used only when no update
	/// list came back. The faction list is applied independently of either.
	/// </summary>
	public void getVillageFactionChangesCallback(GetVillageFactionChanges_ReturnType returnData)
	{
		if(returnData.Success)
		{
			loadingErrored = false;

			if(returnData.villageUpdateList != null)
				processVillageFactionChangesList(returnData.villageUpdateList, returnData.currentVillageChangePos);
			else if (returnData.villageOwnerFactions != null)
				processVillageFactionList(returnData.villageOwnerFactions, returnData.currentVillageChangePos);

			if(returnData.factionsList != null)
				processFactionsList(returnData.factionsList, returnData.currentFactionChangePos);
		}
		else
		{
			loadingErrored = true;
			m_downloadedDataSafely = false;
		}
	}
	
	/// <summary>
	/// The owner table is applied without a null check. When a faction list is present,
	/// m_factionData is cleared first, so factions missing from this batch do not survive;
	/// processFactionsList then fills the resulting gaps.
	/// </summary>
	public void getAllVillageOwnerFactionsCallback(GetAllVillageOwnerFactions_ReturnType returnData)
	{
		if(returnData.Success)
		{
			loadingErrored = false;

			processVillageFactionList(returnData.villageOwnerFactions, returnData.currentVillageChangePos);

			if(returnData.factionsList != null)
			{
				// Clear all the faction info & have it all retrieved in this batch
				m_factionData.Clear();

				processFactionsList(returnData.factionsList, returnData.currentFactionChangePos);
			}

		}
		else
		{
			loadingErrored = true;
			m_downloadedDataSafely = false;
		}
	}	

	/// <summary>
	/// Overwrites faction, owner, visibility, connector, special and terrain for villages in index
	/// order from a six-values-per-village table, and clears each rolloverInfo. Length/6 gives the
	/// row count: a [1000,6] table has Length 6000, giving 1000 villages. Rows past
	/// villageList.Length stop the loop.
	/// </summary>
	public void processVillageFactionList(int[,] ownerList, long newPos)
	{
		int i = 0, numVisible = 0;

		// An upper bound of 5 on dimension 1 means six columns, one row per village; otherwise the
		// six values are read as rows, with the village in the second index.
		if(ownerList.GetUpperBound(1) == 5)
		{
			// New data
			for(int iter = 0;iter < ownerList.Length/6;++iter)
			{
				if(i >= villageList.Length)
					break;
				villageList[i].factionID = ownerList[iter, 0];
				villageList[i].userID = ownerList[iter, 1];
				if(ownerList[iter, 2] == 1)
				{
					villageList[i].visible = true;
					++numVisible;
				}
				else
					villageList[i].visible = false;
				villageList[i].connecter = ownerList[iter, 3];
				villageList[i].special = ownerList[iter, 4];
				villageList[i].villageTerrain = (short)ownerList[iter, 5];
				// special 20 hides the village even when its visible value was 1, although
				// numVisible has already counted it.
				if(villageList[i].special == 20)
					villageList[i].visible = false;

				villageList[i].rolloverInfo = null;											
				++i;
			}
		}
		else
		{
			// Old data, just in case
			for(int iter = 0;iter < ownerList.Length/6;++iter)
			{
				if(i >= villageList.Length)
					break;
				villageList[i].factionID = ownerList[0, iter];
				villageList[i].userID = ownerList[1, iter];
				if(ownerList[2, iter] == 1)
				{
					villageList[i].visible = true;
					++numVisible;
				}
				else
					villageList[i].visible = false;
				villageList[i].connecter = ownerList[3, iter];
				villageList[i].special = ownerList[4, iter];
				villageList[i].villageTerrain = (short)ownerList[5, iter];
				if(villageList[i].special == 20)
					villageList[i].visible = false;
					
				villageList[i].rolloverInfo = null;											
				++i;
			}			
		}
		// Vassal lists are rebuilt because connectors may have changed.
		updateUserVassals();

		// With fewer than three visible villages the position is stored as -1, the pre-load value,
		// instead of newPos. For example, 2 visible villages store -1 and 3 store newPos.
		if(numVisible > 2)
			storedVillageFactionsPos = newPos;
		else 
			storedVillageFactionsPos = -1;

		// Capital visibility is fixed up only when the table had entries.
		if(ownerList.Length > 0)
			fixupVisibleParishCapitals();
	}

	/// <summary>
	/// Applies per-village change entries. Null entries and entries with a negative areaID are
	/// counted in kickFromDownload, while areaIDs beyond villageList are skipped without counting.
	/// </summary>
	public void processVillageFactionChangesList(AreaUpdateListItem[] ownerList, long newPos)
	{
		int kickFromDownload = 0;
		bool vassalsChanged = false;
		foreach(AreaUpdateListItem listItem in ownerList)
		{			
			if(listItem != null && listItem.areaID >= 0)
			{
				if (listItem.areaID < villageList.Length)
				{
					// vassalsChanged is set only when the local user is the old or new owner and
					// the owner actually differs. User 7's village taken by user 9 sets it; 7
					// reassigned to 7 does not.
					if(villageList[listItem.areaID].userID == RemoteServices.Instance.UserID ||
							listItem.newOwnerID == RemoteServices.Instance.UserID)
					{
						if(villageList[listItem.areaID].userID != listItem.newOwnerID)
							vassalsChanged = true;
					}
					villageList[listItem.areaID].factionID = listItem.newFactionID;
					villageList[listItem.areaID].userID = listItem.newOwnerID;
					// Visibility is set true, then cleared again for special 2, -1 or 20. A
					// special of -1 also leaves the stored special untouched, and a negative
					// mapTerrain keeps the existing terrain.
					villageList[listItem.areaID].visible = true;
					villageList[listItem.areaID].connecter = listItem.connectorID;
					if (listItem.special != -1)
					{
						villageList[listItem.areaID].special = listItem.special;
					}

					if(listItem.mapTerrain >= 0)
						villageList[listItem.areaID].villageTerrain = (short)listItem.mapTerrain;

					if(listItem.special == 2 || listItem.special == -1 || listItem.special == 20)
						villageList[listItem.areaID].visible = false;

					villageList[listItem.areaID].rolloverInfo = null;					
				}
			}
			else
				++kickFromDownload;				
		}				
		
		// If they gave us back tons, then something is wrong so restart it all
		if(ownerList.Length < newPos - storedVillageFactionsPos || kickFromDownload > 1)
			kickFromDownload = 100;

		if(kickFromDownload >= 0)
		{			
			// newPos becomes the stored position and vassals are rebuilt.
			// retrieveUserVillages(false) is called only when the local user's ownership changed.
			storedVillageFactionsPos = newPos;
			updateUserVassals();

			if(vassalsChanged)
				retrieveUserVillages(false);
		}		

		if(ownerList.Length > 0)
			fixupVisibleParishCapitals();
	}
	
	/// <summary>
	/// Read-only view of the village faction position that doFullTick sends.
	/// </summary>
	public long StoredVillageFactionPos
	{
		get { return storedVillageFactionsPos; }
	}
	
	/// <summary>
	/// Inserts or replaces each incoming faction under its factionID, applies fixed values to IDs
	/// 1–4 in AI worlds, and then fills every missing ID from 0 up to the highest with
	/// inactiveFaction. For example, IDs 0, 1 and 3 leave slot 2 holding inactiveFaction. The
	/// change position is stored last.
	/// </summary>
	public void processFactionsList(List<CommonTypes.FactionData> factionsList, long currentFactionChangePos)
	{	
		foreach(CommonTypes.FactionData updateFactionData in factionsList)
		{
			m_factionData[updateFactionData.factionID] = updateFactionData;
		}

		if(GameEngine.Instance.LocalWorldData.AIWorld)
		{
			foreach(CommonTypes.FactionData factionData in m_factionData)
			{
				// For IDs 1–4: numMembers becomes 1, except ID 4 in an EU AI world; applications
				// are closed; ID 4 gets houseRank 10; and each ID gets its own fixed flagData from
				// the switch.
				if(factionData.factionID >= 1 && factionData.factionID <= 4)
				{					
					if(!GameEngine.Instance.LocalWorldData.EUAIWorld || factionData.factionID != 4)
						factionData.numMembers = 1;
					factionData.openForApplications = false;									
					if(factionData.factionID == 4)
						factionData.houseRank = 10;

					switch(factionData.factionID)
					{
					case 1:											
						factionData.flagData = 951615895;	
						break;
					case 2:											
						factionData.flagData = 941629576;	
						break;
					case 3:											
						factionData.flagData = 946006923;	
						break;
					case 4:											
						factionData.flagData = 941809835;	
						break;
					}
				}
			}
		}

		// Make sure inactive faction is active flag false
		inactiveFaction.active = false;

		// Find the highest id
		int highestFaction = -1;
		// Scans the whole table, not just the incoming list, so the highest ID comes from every
		// stored faction.
		foreach(CommonTypes.FactionData factionData in m_factionData)
		{
			if(factionData.factionID > highestFaction)
				highestFaction = factionData.factionID;
		}

		// The bound is inclusive. With no factions at all, highestFaction stays -1 and nothing is
		// filled.
		for(int iter = 0;iter <= highestFaction;++iter)
		{
			if(m_factionData[iter] == null)
				m_factionData[iter] = inactiveFaction;
		}
		
		storedFactionChangesPos = currentFactionChangePos;		
	}	
	
	/// <summary>
	/// Copies connectors by index, rebuilds vassals, then sets server time, gold and honour. A
	/// failed reply does nothing and leaves loadingErrored untouched.
	/// </summary>
	public void getVillageRankTaxTreeCallback(GetVillageRankTaxTree_ReturnType returnData)
	{
		if(returnData.Success)
		{
			for(int i = 0;i < returnData.villageConnecters.Length;++i)
			{
				villageList[i].connecter = returnData.villageConnecters[i];
			}
			updateUserVassals();

			VillageMap.setServerTime(returnData.currentTime);

			GameEngine.Instance.World.setGoldData(returnData.currentGoldLevel, returnData.currentGoldRate);
			GameEngine.Instance.World.setHonourData(returnData.currentHonourLevel, returnData.currentHonourRate);
		}
	}
	#endregion //World Map Download Callback Functions

	/// <summary>
	/// Rebuilds every user village's vassal list from scratch: all lists are cleared, then each
	/// village with a connecter of 0 or more is added to the first user village whose villageID
	/// matches. Connectors pointing at other players' villages are not recorded. Does nothing while
	/// m_userVillages is null; the cost is villages × user villages.
	/// </summary>
	public void updateUserVassals()
	{
		if(m_userVillages != null)
		{
			foreach(UserVillageData userVillage in m_userVillages)
				userVillage.vassals.Clear();

			foreach(VillageData village in villageList)
			{
				if(village.connecter >= 0)
				{
					foreach(UserVillageData userVillage in m_userVillages)
					{
						if(userVillage.villageID == village.connecter)
						{
							userVillage.vassals.Add(village.id);
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// True only when the candidate's connecter equals yourVillage; an out-of-range candidate index
	/// returns false.
	/// </summary>
	public bool isVassal(int yourVillage, int potentialVassalVillage)
	{		
		if(potentialVassalVillage >= 0 && potentialVassalVillage < villageList.Length)
		{
			int conn = villageList[potentialVassalVillage].connecter;
			if(conn == yourVillage)
				return true;
		}

		return false;
	}

	/// <summary>
	/// A connecter of -1 is read as no lord by both isVassal and updateUserVassals; the vassal
	/// lists themselves are not rebuilt here.
	/// </summary>
	public void breakVassal(int lordVillage, int vassalVillage)
	{
		villageList[vassalVillage].connecter = -1;
	}

	/// <summary>
	/// Every visible non-capital village with a region makes its region's capital visible. A
	/// capital therefore shows whenever any village in its region does, even when special 20 had
	/// hidden it.
	/// </summary>
	public void fixupVisibleParishCapitals()
	{
		foreach(VillageData village in villageList)
		{
			if(village.visible && !village.Capital)
			{
				int regionID = village.regionID;
				if(regionID >= 0)
				{
					int visVillID = regionList[regionID].capitalVillage;
					villageList[visVillID].visible = true;
				}
			}
		}
	}

	/// <summary>
	/// Does nothing until downloadFullyComplete is set, then sends every stored position along with
	/// lastTraderTime, lastPersonTime and highestDownloadedArmy. The final argument is true when
	/// fullTickFullMode is set or mode is above 1. The flag flips after each call, so with mode 0
	/// or 1 that argument alternates between ticks.
	/// </summary>
	public void doFullTick(bool registerSession, int mode)
	{
		if(!downloadFullyComplete)
			return;

		RemoteServices.Instance.FullTick(storedVillageFactionsPos, storedRegionFactionsPos, storedCountyFactionsPos, storedProvinceFactionsPos, storedCountryFactionsPos,registerSession, storedVillageNamePos, storedFactionChangesPos, lastTraderTime, lastPersonTime, storedParishFlagsPos, storedCountyFlagsPos, storedProvinceFlagsPos, storedCountryFlagsPos, highestDownloadedArmy, mode, (fullTickFullMode || mode > 1));
		fullTickFullMode = !fullTickFullMode;
	}
	
	/// <summary>
	/// The cursor is reset whether or not the reply succeeded. A failed reply changes nothing else,
	/// including loadingErrored. On success, village ownership is applied first, then areas,
	/// capitals, renames, factions and flags.
	/// </summary>
	public void fullTickCallBack(FullTick_ReturnType returnData)
	{	
		if(InterfaceMgr.Instance.getCardWindow() != null)
			CursorManager.SetCursor(CursorManager.CursorType.Default, InterfaceMgr.Instance.getCardWindow());

		if(returnData.Success)
		{
			if(returnData.villageUpdateList != null)
				processVillageFactionChangesList(returnData.villageUpdateList, returnData.currentVillageChangePos);
			else if (returnData.villageOwnerFactions != null)
				processVillageFactionList(returnData.villageOwnerFactions, returnData.currentVillageChangePos);

			updateRegionFactions(returnData.regionUpdateList, returnData.regionFactions, returnData.currentRegionChangePos);
			updateCountyFactions(returnData.countyUpdateList, returnData.countyFactions, returnData.currentCountyChangePos);
			updateProvinceFactions(returnData.provinceUpdateList, returnData.provinceFactions, returnData.currentProvinceChangePos);
			updateCountryFactions(returnData.countryUpdateList, returnData.countryFactions,returnData.currentCountryChangePos);

			if(returnData.userCapitals != null)
				updateUserCapitals(returnData.userCapitals);

			// Change any names
			if(returnData.villageChangedNames != null)
				changeVillageNames(returnData.villageChangedNames);

			if(returnData.factionsList != null)
				processFactionsList(returnData.factionsList, returnData.currentFactionChangePos);			

			// Flags
			if(returnData.parishFlagChanges != null)
				updateParishFlags(returnData.parishFlagChanges, returnData.currentParishFlagPos);
			if(returnData.countyFlagChanges != null)
				updateCountyFlags(returnData.countyFlagChanges, returnData.currentCountyFlagPos);
			if(returnData.provinceFlagChanges != null)
				updateProvinceFlags(returnData.provinceFlagChanges, returnData.currentProvinceFlagPos);
			if(returnData.countryFlagChanges != null)
				updateCountryFlags(returnData.countryFlagChanges, returnData.currentCountryFlagPos);

			// The name position advances on every successful tick, even without renames.
			storedVillageNamePos = returnData.currentVillageNameChangePos;
			
			// New style armies being downloaded all together
			if(returnData.armyDataReturn != null)
			{
				// The army reply is marked succeeded before getArmyData reads it.
				returnData.armyDataReturn.SetAsSucceeded();
				getArmyData(returnData.armyDataReturn);
			}

			highestArmySeen = returnData.armyHighestSeen;

			// lastTraderTime advances only when traders actually changed, so an empty reply makes
			// the next FullTick send the same time; people work the same way with lastPersonTime.
			if(returnData.changedTraders != null && returnData.changedTraders.Count > 0)
			{
				importOrphanedTraders(returnData.changedTraders, returnData.currentTime, -2);
				lastTraderTime = returnData.currentTime;
			}

			if(returnData.people != null && returnData.people.Count > 0)
			{
				importOrphanedPeople(returnData.people, returnData.currentTime, -2);
				lastPersonTime = returnData.currentTime;
			}

			setGoldData(returnData.currentGoldLevel, returnData.currentGoldRate);
			setHonourData(returnData.currentHonourLevel, returnData.currentHonourRate);
			setFaithPointsData(returnData.currentFaithPointsLevel, returnData.currentFaithPointsRate);
			setPoints(returnData.currentPoints);

			setNumMadeCaptains(returnData.numMadeCaptains);
			m_mostAge4Villages = returnData.mostAge4Villages;

			GameEngine.Instance.setServerDownTime(returnData.serverDowntime);

			// Tickets
			setTickets(0, returnData.wheel_Treasure1Tickets);
			setTickets(1, returnData.wheel_Treasure2Tickets);
			setTickets(2, returnData.wheel_Treasure3Tickets);
			setTickets(3, returnData.wheel_Treasure4Tickets);
			setTickets(4, returnData.wheel_Treasure5Tickets);

			// Cards
			if(returnData.m_cardData != null)
				GameEngine.Instance.cardsManager.UserCardData = returnData.m_cardData;

			// Achievements
			if(returnData.achievements != null)
				InterfaceMgr.Instance.processAchievements(returnData.achievements);

			// Quests
			if(returnData.m_newQuestsData != null)
				setNewQuestData(returnData.m_newQuestsData);

			// Treasure attack gap
			if(!isIslandWorld())
            {
                TreasureCastle_AttackGap = returnData.m_treasureCastle_AttackGap; 
            }
			else
			{
				SpecialSeaConditionsData = returnData.m_treasureCastle_AttackGap;
				TreasureCastle_AttackGap = 24 * 60 * 60;
			}
			
		}
	}
	
	/// <summary>
	/// Applies area factions and all four flag lists. Each helper stores its new position before
	/// walking its list.
	/// </summary>
	public void getAreaFactionChangesCallback(GetAreaFactionChanges_ReturnType returnData)
	{
		if(returnData.Success)
		{
			loadingErrored = false;
			updateRegionFactions(returnData.regionUpdateList, returnData.regionFactions, returnData.currentRegionChangePos);
			updateCountyFactions(returnData.countyUpdateList, returnData.countyFactions, returnData.currentCountyChangePos);
			updateProvinceFactions(returnData.provinceUpdateList, returnData.provinceFactions, returnData.currentProvinceChangePos);
			updateCountryFactions(returnData.countryUpdateList, returnData.countryFactions,returnData.currentCountryChangePos);
			// Flags
			updateParishFlags(returnData.parishFlagChanges, returnData.currentParishFlagPos);
			updateCountyFlags(returnData.countyFlagChanges, returnData.currentCountyFlagPos);
			updateProvinceFlags(returnData.provinceFlagChanges, returnData.currentProvinceFlagPos);
			updateCountryFlags(returnData.countryFlagChanges, returnData.currentCountryFlagPos);
		}
		else
		{
			loadingErrored = true;
			m_downloadedDataSafely = false;
		}
	}
	
	#region Flag
	/// <summary>
	/// Flag counts attach to each parish's capital village. The position is stored before the loop,
	/// so it advances even when entries are skipped. Negative IDs are skipped, IDs past regionList
	/// are ignored, and numFlags is cast to short.
	/// </summary>
	private void updateParishFlags(List<CapitalFlagChangeInfo> parishFlagChanges, long parishFlagChangePos)
	{
		storedParishFlagsPos = parishFlagChangePos;

		foreach(CapitalFlagChangeInfo cfi in parishFlagChanges)
		{			
			if(cfi.areaID < 0)
				continue;

			int regionID = cfi.areaID;
			if(regionID < regionList.Length)
			{
				int villID = regionList[regionID].capitalVillage;
				// Should never be negative but just in case
				if(villID >= 0)
				{
					villageList[villID].numFlags = (short)cfi.numFlags;
				}
			}
		}
	}	

	/// <summary>
	/// Same rules as the parish version, keyed by county and writing to the county capital village.
	/// </summary>
	private void updateCountyFlags(List<CapitalFlagChangeInfo> countyFlagChanges, long countyFlagChangePos)
	{
		storedCountyFlagsPos = countyFlagChangePos;

		foreach(CapitalFlagChangeInfo cfi in countyFlagChanges)
		{			
			if(cfi.areaID < 0)
				continue;

			int countyID = cfi.areaID;
			if(countyID < countyList.Length)
			{
				int villID = countyList[countyID].capitalVillage;
				if(villID >= 0)
				{
					villageList[villID].numFlags = (short)cfi.numFlags;
				}
			}
		}
	}

	/// <summary>
	/// Same rules, keyed by province and writing to the province capital village.
	/// </summary>
	private void updateProvinceFlags(List<CapitalFlagChangeInfo> provinceFlagChanges, long provinceFlagChangePos)
	{
		storedProvinceFlagsPos = provinceFlagChangePos;

		foreach(CapitalFlagChangeInfo cfi in provinceFlagChanges)
		{			
			if(cfi.areaID < 0)
				continue;

			int provinceID = cfi.areaID;
			if(provinceID < provincesList.Length)
			{
				int villID = provincesList[provinceID].capitalVillage;
				if(villID >= 0)
				{
					villageList[villID].numFlags = (short)cfi.numFlags;
				}
			}
		}
	}

	/// <summary>
	/// Same rules, keyed by country and writing to the country capital village.
	/// </summary>
	private void updateCountryFlags(List<CapitalFlagChangeInfo> countryFlagChanges, long countryFlagChangePos)
	{
		storedCountryFlagsPos = countryFlagChangePos;

		foreach(CapitalFlagChangeInfo cfi in countryFlagChanges)
		{			
			if(cfi.areaID < 0)
				continue;

			int countryID = cfi.areaID;
			if(countryID < countryList.Length)
			{
				int villID = countryList[countryID].capitalVillage;
				if(villID >= 0)
				{
					villageList[villID].numFlags = (short)cfi.numFlags;
				}
			}
		}
	}
	#endregion
	
	/// <summary>
	/// The per-region update list takes priority; otherwise the full table has three columns per
	/// region (faction, user, plague), and Length/3 gives the rows. A [400,3] table has Length
	/// 1200, giving 400 regions. The position is stored even when both inputs are null.
	/// </summary>
	private void updateRegionFactions(AreaUpdateListItem[] regionUpdateList, int[,] regionFactions, long currentRegionChangePos)
	{
		if(regionUpdateList != null)
		{
			foreach(AreaUpdateListItem listItem in regionUpdateList)
			{
				if(listItem != null && listItem.areaID < regionList.Length)
				{
					regionList[listItem.areaID].factionID = listItem.newFactionID;	
					// In update entries, the special value is stored as the region's plague.
					regionList[listItem.areaID].plague = listItem.special;	
				}
			}
		}
		else if(regionFactions != null)
		{
			int i = 0;
			for(int count = 0;count < regionFactions.Length/3;++count)
			{
				if(i < regionList.Length)
				{
					regionList[i].factionID = regionFactions[count, 0];
					regionList[i].userID = regionFactions[count, 1];

					regionList[i++].plague = regionFactions[count, 2];
				}
			}
		}
	
		storedRegionFactionsPos = currentRegionChangePos;		
	}

	/// <summary>
	/// Same shape as the region version, but the full table has two columns (faction, user) and
	/// update entries set only factionID.
	/// </summary>
	private void updateCountyFactions(AreaUpdateListItem[] countyUpdateList, int[,] countyFactions, long currentCountyChangePos)
	{
		if(countyUpdateList != null)
		{
			foreach(AreaUpdateListItem listItem in countyUpdateList)
			{
				if(listItem != null && listItem.areaID < countyList.Length)
				{
					countyList[listItem.areaID].factionID = listItem.newFactionID;	
				}
			}
		}
		else if(countyFactions != null)
		{
			int i = 0;
			for(int count = 0;count < countyFactions.Length/2;++count)
			{
				if(i < countyList.Length)
				{
					countyList[i].factionID = countyFactions[count, 0];
					countyList[i++].userID = countyFactions[count, 1];
				}
			}
		}
		
		storedCountyFactionsPos = currentCountyChangePos;		
	}
	
	/// <summary>
	/// Same two-column rules as the county version, applied to provincesList.
	/// </summary>
	private void updateProvinceFactions(AreaUpdateListItem[] provinceUpdateList, int[,] provinceFactions, long currentProvinceChangePos)
	{
		if(provinceUpdateList != null)
		{
			foreach(AreaUpdateListItem listItem in provinceUpdateList)
			{
				if(listItem != null && listItem.areaID < provincesList.Length)
				{
					provincesList[listItem.areaID].factionID = listItem.newFactionID;	
				}
			}
		}
		else if(provinceFactions != null)
		{
			int i = 0;
			for(int count = 0;count < provinceFactions.Length/2;++count)
			{
				if(i < provincesList.Length)
				{
					provincesList[i].factionID = provinceFactions[count, 0];
					provincesList[i++].userID = provinceFactions[count, 1];
				}
			}
		}
		
		storedProvinceFactionsPos = currentProvinceChangePos;		
	}
}
}
