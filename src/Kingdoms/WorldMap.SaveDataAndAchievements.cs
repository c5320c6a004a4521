/*
 * Keeps a per-world local cache and client-side state for the world map. Faction ownership data
 * and area names are written to binary files in the settings folder, named by the world ID and
 * stamped with the server's world GUID, and country faction changes from the server are applied to
 * the country list. Parish chat pages and parish wall donation replies are buffered in sparse
 * arrays, and `clearParishChat` resets both. Achievement tiers the player has reached but not yet
 * been awarded are collected and sent to the server, with only one request allowed in flight at a
 * time. A table of travelling people is refilled from server replies and its positions are
 * advanced a slice at a time on each `updatePeople` call.
 */
using System;
using System.IO;
using DXGraphics;
using System.Collections.Generic;
using System.Windows.Forms;
using CommonTypes;

namespace Kingdoms
{
    //class to store all map data
    public partial class WorldMap
    {
	    //update the faction details of all of the Countries, using information from updates
	    private void updateCountryFactions(CommonTypes.AreaUpdateListItem[] countryUpdateList, int[,] countryFactions, long currentCountryChangePos)
	    {
		    //iterate through the updates
		    if (countryUpdateList != null)
		    {
			    // The incremental path changes only the countries named in the list. All other
			    // countries keep their current faction.
			    foreach (CommonTypes.AreaUpdateListItem listItem in countryUpdateList)
			    {
				    // Null entries in the update list are skipped, so a partly filled list is
				    // still applied.
				    if(listItem == null)
					    continue;

				    // IDs at or past the end of `countryList` are ignored rather than indexed.
				    // Only the upper bound is checked here.
				    if(listItem.areaID >= countryList.Length)
					    continue;

				    // Only `factionID` is changed on this path. `userID` is left as it was, unlike
				    // the full-table path below, which sets both.
				    countryList[listItem.areaID].factionID = listItem.newFactionID;
			    }
		    }
		    else if (countryFactions != null)	//else try and use the countryFactions
		    {
			    //iterate country array
			    int ccount = 0;
			    // `Length` counts every cell of the rectangular array, so halving it gives the row
			    // count when each row holds two columns (faction, user). For example, a 5x2 table
			    // has Length 10, so 5 rows are read.
			    for (int index = 0; index < (countryFactions.Length/2); index++)
			    {
				    // If the table has more rows than there are countries, the surplus rows are
				    // ignored instead of overflowing `countryList`.
				    if(ccount >= countryList.Length)
					    break;
				
				    // Rows map to countries in order: row N sets country N's faction from column
				    // 0, and the next line sets its user from column 1.
				    countryList[ccount].factionID = countryFactions[index, 0];
				    countryList[ccount++].userID = countryFactions[index, 1];
			    }
		    }
		    // This position is saved to the cache file by `saveFactionData`, next to the country
		    // records, so it describes the data that is written with it.
		    storedCountryFactionsPos = currentCountryChangePos;
	    }



        /// <summary>
        /// Writes the ownership cache for this world as one sequential binary record. Any reader
        /// must consume the fields in exactly this order, because nothing in the file marks where
        /// one section ends and the next begins.
        /// </summary>
        public void saveFactionData()
	    {
            // Nothing is written until the map data has been downloaded successfully, so a partial
            // or failed download never replaces the cache.
            if (!m_downloadedDataSafely)
                return;

		    // The cache lives in the settings folder, and its file name is suffixed with the world
		    // ID so that each world keeps its own file.
		    string path = GameEngine.getSettingsPath(true);

		    //cache core bits
		    try	//if previous file locketd etc.
		    {
				// Clears the read-only flag so the `FileMode.Create` open below can overwrite an
				// existing file. A failure here is only logged, and the write is still attempted.
				FileInfo fi = new FileInfo(path + "/VillageData"+m_globalWorldID.ToString() + ".dat");
                fi.IsReadOnly = false;
            }
		    catch(Exception e)
		    {
                UniversalDebugLog.Log("Exception in saveFactionData " + e.Message);
            }
		    try	//if previous file locketd etc.
		    {
				// `FileMode.Create` truncates any existing file, so the whole cache is rewritten
				// each time rather than appended to.
				FileStream fileStream = new FileStream(path + "/VillageData"+m_globalWorldID.ToString() + ".dat", FileMode.Create);

			    //Create an BinaryWriter over the FileStream object.
			    BinaryWriter binWriter = new BinaryWriter(fileStream);

                // The world GUID is written after the version so a reader can tell whether the
                // cache belongs to the world currently being played.
                byte[] worldGUIDByte = RemoteServices.Instance.WorldGUID.ToByteArray();

                // The save-format version comes first, as an int, so a reader can reject files
                // written in a different layout before it reads anything else.
                int save_version_id = SAVEDATA_VERSION_ID;
                binWriter.Write(save_version_id);
                binWriter.Write(worldGUIDByte, 0, 16);
			    // Each area section is preceded by the change position its data reflects. This one
			    // covers the village records that follow.
			    binWriter.Write(storedVillageFactionsPos);
                // Each village record holds six fields in a fixed order: faction, user, connecter,
                // special, terrain as an int, and flag count as an int.
                for (int villageIndex = 0; villageIndex < villageList.Length; villageIndex++)
			    {
				    binWriter.Write(villageList[villageIndex].factionID);
				    binWriter.Write(villageList[villageIndex].userID);
				    binWriter.Write(villageList[villageIndex].connecter);
				    binWriter.Write(villageList[villageIndex].special);
				    binWriter.Write((int)villageList[villageIndex].villageTerrain);
                    binWriter.Write((int)(villageList[villageIndex].numFlags));
                }
                // The region position is followed by the four flag positions for parish, county,
                // province and country. Only after those come the region records.
                binWriter.Write(storedRegionFactionsPos);

                binWriter.Write(storedParishFlagsPos);
                binWriter.Write(storedCountyFlagsPos);
                binWriter.Write(storedProvinceFlagsPos);
                binWriter.Write(storedCountryFlagsPos);
                    // Each region record holds faction, user and plague.
                    for (int index = 0; index < this.regionList.Length; index++)
                    {
                        binWriter.Write(this.regionList[index].factionID);
                        binWriter.Write(this.regionList[index].userID);
                        binWriter.Write(this.regionList[index].plague);
                    }
                binWriter.Write(storedCountyFactionsPos);

			    // County, province and country sections each hold a change position followed by
			    // faction and user pairs, with one pair per area in list order.
			    for (int index = 0; index < this.countyList.Length; index++)
			    {
				    binWriter.Write(this.countyList[index].factionID);
				    binWriter.Write(this.countyList[index].userID);
			    }
			    binWriter.Write(storedProvinceFactionsPos);
			    for (int index = 0; index < this.provincesList.Length; index++)
			    {
				    binWriter.Write(this.provincesList[index].factionID);
                    binWriter.Write(this.provincesList[index].userID);
			    }
			    binWriter.Write(storedCountryFactionsPos);
			    for (int index = 0; index < this.countryList.Length; index++)
			    {
				    binWriter.Write(this.countryList[index].factionID);
				    binWriter.Write(this.countryList[index].userID);
			    }
			    // Village visibility is written as a separate trailing block, one value per
			    // village in the same order as the village records above. It is not part of each
			    // village record.
			    for (int villageIndex = 0; villageIndex < villageList.Length; villageIndex++)
			    {
				    binWriter.Write(villageList[villageIndex].visible);
			    }

			    // The faction table is written as its change position, then the number of entries,
			    // then the entries themselves.
			    binWriter.Write(storedFactionChangesPos);
			    int fIcount = 0;

			    // The entries are counted in a first pass so the count can be written before the
			    // records, which tells a reader how many faction records follow.
			    foreach (CommonTypes.FactionData fData in m_factionData)	//valid data
			    {
				    fIcount++;
			    }
			    binWriter.Write(fIcount);

			    // Each faction record holds nine fields: ID, active flag, name, abbreviation,
			    // house, member count, points, flag data and the applications flag.
			    foreach (CommonTypes.FactionData fData in m_factionData)	//valid data
			    {
				    binWriter.Write(fData.factionID);
				    binWriter.Write(fData.active);
				    binWriter.Write(fData.factionName);
                    binWriter.Write(fData.factionNameAbrv);
                    binWriter.Write(fData.houseID);
				    binWriter.Write(fData.numMembers);
				    binWriter.Write(fData.points);
				    binWriter.Write(fData.flagData);
                    binWriter.Write(fData.openForApplications);
                }
			    // The writer is closed before the stream, so buffered data is flushed to the file
			    // before the file handle is released.
			    binWriter.Close();
			    fileStream.Close(); 	
				
		    }
		    catch(Exception e)
		    {
				// Any failure while opening or writing the file is reported to the player in a
				// popup with the exception text, rather than being thrown to the caller.
				MyMessageBoxPopUp messageBox = new MyMessageBoxPopUp();
				messageBox.init(CommonTypes.SK.Text("WorldMapLoader_DataSaveError_Text", "A problem occurred saving 'VillageData.data'") + "\n\n" + e.ToString(), 
					CommonTypes.SK.Text("WorldMapLoader_DataSaveError_Header", "Data Save Error"), 
					2, null, true, 0, 30);
		    }
	    }


	    public bool loadFactionData()
        {
            return false;
	    }



        //NameData.dat

	    //save out name data
	    public void saveNamesData()
	    {
		    // The name cache is not written while the map is being edited.
		    if(MapEditing)	//don't want list to accumulate huge amounts of web overhead
			    return;

		    string path = GameEngine.getSettingsPath(true);



		    //cache core bits
		    try	//if previous file locketd etc.
		    {
                // As in the faction save, the read-only flag is cleared first so the file can be
                // recreated. Any failure at this step is silently ignored.
                FileInfo fi = new FileInfo(path + "/NameData" + m_globalWorldID.ToString() + ".dat");
                fi.IsReadOnly = false;
		    }
		    catch(Exception)
		    {
		    }

		    try	//if previous file locketd etc.
		    {

				// Layout: 16-byte world GUID, the village-name change position, then every name in
				// a fixed order (villages, regions, counties, provinces, countries), and finally a
				// check value.
				FileStream fileStream = new FileStream(path + "/NameData" + m_globalWorldID.ToString() + ".dat", FileMode.Create);

			    //Create an BinaryWriter over the FileStream object.
			    BinaryWriter binWriter = new BinaryWriter(fileStream);

                byte[] worldGUIDByte = RemoteServices.Instance.WorldGUID.ToByteArray();
                binWriter.Write(worldGUIDByte, 0, 16);
                binWriter.Write(storedVillageNamePos);
                // The check value starts at 0 and is XORed with the hash code of each name as it
                // is written, so it summarises every name in the file.
                int hashCheck = 0;
			    for (int villageIndex = 0; villageIndex < villageList.Length; villageIndex++)
			    {
				    binWriter.Write( this.villageList[villageIndex].m_villageName);
                    // XOR does not depend on order, so swapping two names gives the same check
                    // value. It does catch a name whose hash has changed. A null name would throw
                    // here and the error popup would be shown.
                    hashCheck ^= this.villageList[villageIndex].m_villageName.GetHashCode();
                }
                for (int index = 0; index < this.regionList.Length; index++)
                {
                    binWriter.Write( this.regionList[index].areaName);
                    hashCheck ^= this.regionList[index].areaName.GetHashCode();
                }
			    for (int index = 0; index < this.countyList.Length; index++)
			    {
				    binWriter.Write( this.countyList[index].areaName );
                    hashCheck ^= countyList[index].areaName.GetHashCode();
			    }
			    for (int index = 0; index < this.provincesList.Length; index++)
			    {
				    binWriter.Write( this.provincesList[index].areaName );
                    hashCheck ^= provincesList[index].areaName.GetHashCode();
			    }
			    for (int index = 0; index < this.countryList.Length; index++)
			    {
				    binWriter.Write( this.countryList[index].areaName );
                    hashCheck ^= countryList[index].areaName.GetHashCode();
			    }
                // The check value is written after all the names, so a reader can only compare it
                // once every string has been read back.
                binWriter.Write(hashCheck);

                binWriter.Close();
			    fileStream.Close(); 	
				
		    }
		    catch(Exception e)
		    {
				// Failures are reported to the player the same way as for the faction cache, with
				// its header text and a name-specific message.
				MyMessageBoxPopUp messageBox = new MyMessageBoxPopUp();
				messageBox.init(CommonTypes.SK.Text("WorldMapLoader_NameSaveError_Text", "A problem occurred saving 'NameData.data'") + "\n\n" + e.ToString(),
					CommonTypes.SK.Text("WorldMapLoader_DataSaveError_Header", "Data Save Error"), 
					2, null, true, 0, 30);
		    }
	    }

	    public bool loadNamesData()
        {
            return false;
	    }



        private void loadInitParishText()
        {
        }



        /// <summary>
        /// Resets the read marker of all six chat pages, in every cached parish, to -1. Any real
        /// post ID is greater than -1, so every cached post then counts as unread until new read
        /// IDs arrive.
        /// </summary>
        public void resetParishTextReadID()
        {
            foreach (ParishChatData PCD in m_parishChatLog)
            {
                PCD.m_readIDs[0] = -1;
                PCD.m_readIDs[1] = -1;
                PCD.m_readIDs[2] = -1;
                PCD.m_readIDs[3] = -1;
                PCD.m_readIDs[4] = -1;
                PCD.m_readIDs[5] = -1;
            }
        }

        /// <summary>
        /// Returns the time from which parish posts should be requested. It uses the newest cached
        /// post when the parish has a cache, or 30 days before server time when it does not, and
        /// never returns a time earlier than `allowedMinTime`.
        /// </summary>
        public DateTime getParishChatNewestPostTime(int parishID, DateTime allowedMinTime)
        {
            DateTime newestPost = DateTime.MinValue;

            // A parish with no cache entry falls back to a 30-day window measured from server
            // time, not local time.
            if (m_parishChatLog[parishID] != null)
            {
                ParishChatData PCD = (ParishChatData)m_parishChatLog[parishID];
                newestPost = PCD.m_newestPost;
            }
            else 
            {
                newestPost = VillageMap.getCurrentServerTime().AddDays(-30);
            }
            // The result is raised to `allowedMinTime` when it is older. For example, a cached
            // newest post 40 days old with a 30-day minimum returns the minimum.
            if(newestPost < allowedMinTime)
                newestPost = allowedMinTime;

            // `DateTime.MaxValue` reaches this point only when the cache or the caller supplied
            // it. In that case only admins are moved back to 30 days before local time; everyone
            // else gets `MaxValue` back.
            if (newestPost == DateTime.MaxValue)
            {
                if (RemoteServices.Instance.Admin)
                {
                    newestPost = DateTime.Now.AddDays(-30);
                }
            }
            return newestPost;
        }
        /// <summary>
        /// Returns a copy of one chat page, filtered to posts at or after `minTime`, capped at 100
        /// entries and sorted with `parishChatComparer`. An empty list is returned when there is no
        /// parish cache or no such page.
        /// </summary>
        public List<CommonTypes.Chat_TextEntry> getParishChat(int parishID, int subForum, DateTime minTime)
        {
            // For admins, `MaxValue` as the minimum time means every cached post. For other users
            // it stays `MaxValue`, so only posts stamped exactly `MaxValue` pass the filter.
            if (minTime == DateTime.MaxValue)
            {
                if (RemoteServices.Instance.Admin)
                {
                    minTime = DateTime.MinValue;
                }
            }

            if (m_parishChatLog[parishID] == null)
                return (new List<CommonTypes.Chat_TextEntry>());

            ParishChatData PCD = (ParishChatData)m_parishChatLog[parishID];
            // `getChatPage` may return null for a sub-forum with no data, and that case is
            // answered with an empty list just like an uncached parish.
            List<CommonTypes.Chat_TextEntry> pageData = PCD.getChatPage(subForum);
            if(pageData == null)
                return (new List<CommonTypes.Chat_TextEntry>());

            // Matching entries are copied into a new list, so sorting the result never reorders
            // the cached page.
            List<CommonTypes.Chat_TextEntry> returnEntries = new List<CommonTypes.Chat_TextEntry>();
            foreach (CommonTypes.Chat_TextEntry entry in pageData)
            {
                if (entry.postedTime >= minTime)
                {
                    returnEntries.Add(entry);
                }
            }

            // Only the last 100 matching entries in page order are kept, and they are sorted
            // afterwards. For example, with 130 matches, indexes 30 to 129 are returned.
            if (returnEntries.Count > 100)
            {
                List<CommonTypes.Chat_TextEntry> shortEntries = new List<CommonTypes.Chat_TextEntry>();
                for (int index = returnEntries.Count - 100; index < returnEntries.Count; index++)
                {
                    shortEntries.Add(returnEntries[index]);
                }
                shortEntries.Sort(parishChatComparer);
                return (shortEntries);
            }

            returnEntries.Sort(parishChatComparer);
            return (returnEntries);
        }


        //return all new posts for parish
        public List<CommonTypes.Chat_TextEntry> addParishChat(int parishID, List<CommonTypes.Chat_TextEntry> newText)
        {
            // An empty or null batch returns null rather than an empty list, so callers must check
            // for null.
            if (newText == null || newText.Count == 0)
                return (null);

            // The parish's chat cache is created and initialised the first time text arrives for
            // that parish.
            if (m_parishChatLog[parishID] == null)
            {
                ParishChatData PCD = new ParishChatData();
                PCD.init();
                m_parishChatLog[parishID] = PCD;
            }
            ParishChatData newPCD = (ParishChatData)m_parishChatLog[parishID];

            List<CommonTypes.Chat_TextEntry> newPosts = new List<CommonTypes.Chat_TextEntry>();
            // `addEntry` decides whether each post is accepted. Only posts it reports as newly
            // added are returned, so posts already held are filtered out of the result.
            foreach (CommonTypes.Chat_TextEntry entry in newText)
            {
                if (newPCD.addEntry(entry))
                {
                    newPosts.Add(entry);
                }
            }

            return (newPosts);
        }
        //take in read id's from server.
        //returns number of new posts on each page based on readIDs passed in
        public int[] setReadIDs(int parishID, long[] readIDs)
        {
            int[] newPosts = new int[6];
            if (m_parishChatLog[parishID] == null)
                return (newPosts);

            ParishChatData newPCD = (ParishChatData)m_parishChatLog[parishID];
            newPCD.setReadIDs(readIDs);

            // The count is recomputed for each of the six pages after `setReadIDs` has stored the
            // new markers, so `getReadID` reflects the values just passed in.
            for (int i = 0; i < 6; i++)
            {
                newPosts[i] = 0;
                // Counting starts at the first post whose ID exceeds the read marker, and every
                // later post on the page is counted from then on, whatever its ID. For example,
                // IDs 5, 9, 7 with read ID 6 give 2.
                bool tooNew = false;
                long currentReadID = newPCD.getReadID(i);
                foreach (CommonTypes.Chat_TextEntry entry in newPCD.m_pages[i])
                {
                    if (entry.textID > currentReadID)
                        tooNew = true;
                    if(tooNew)
                        newPosts[i]++;
                }                
            }

            return (newPosts);
        }

        //get highest ID on the parish chat
        public long getHighestReadID(int parishID, int pageID)
        {
            if (m_parishChatLog[parishID] == null)
                return (-1);

            ParishChatData newPCD = (ParishChatData)m_parishChatLog[parishID];
            List<CommonTypes.Chat_TextEntry> textList = newPCD.m_pages[pageID];
            if (textList.Count > 0)
            {
                // The scan starts at -1, so any real post ID replaces it. The result is the
                // maximum ID on the page, not the ID of the last post.
                long highestReadID = -1;
                foreach (CommonTypes.Chat_TextEntry entry in textList)
                {
                    if (entry.textID > highestReadID)
                        highestReadID = entry.textID;
                }
                return (highestReadID);
            }                

            return (-1);
        }



        //clear buffered parish text
        public void clearParishChat()
        {
            // Replacing both sparse arrays drops all buffered chat and every cached donation reply
            // at once.
            m_parishChatLog = new SparseArray();
            m_parishWallDonateDetails = new SparseArray();
        }




        /// <summary>
        /// Caches one wall-donation reply under its parish capital and user, stamped with local
        /// time so that `getParishWallDonateDetails` can expire it.
        /// </summary>
        public void registerParishWallDonateDetails(CommonTypes.ParishWallDetailInfo_ReturnType returnData)
        {
            int parishID = returnData.parishCapitalID;
            int userID = returnData.userID;
            ParishWallDonateInfo newDonateInfo = new ParishWallDonateInfo();
            newDonateInfo.returnData = returnData;
            newDonateInfo.lastUpdateTime = DateTime.Now;

            // The key packs the parish ID into the upper 32 bits and adds the user ID. For
            // example, parish 3 and user 7 give 3 × 2^32 + 7 = 12884901895. The same formula is
            // used by the flush and get methods, so all three must stay identical.
            long key = (((Int64)parishID) << 32) + userID;

            m_parishWallDonateDetails[key] = newDonateInfo;
        }
        public void flushParishWallDonation(int parishCapitalID, int userID)
        {
            long key = (((Int64)parishCapitalID) << 32) + userID;
            // Setting the slot to null makes the next `getParishWallDonateDetails` call for this
            // pair return null, which forces a fresh request.
            m_parishWallDonateDetails[key] = null;
        }
        public CommonTypes.ParishWallDetailInfo_ReturnType getParishWallDonateDetails(int parishCapitalID, int userID)
        {
            long key = (((Int64)parishCapitalID) << 32) + userID;

            if (m_parishWallDonateDetails[key] != null)
            {
                ParishWallDonateInfo info = (ParishWallDonateInfo)m_parishWallDonateDetails[key];
                // A cached reply is served only while it is under 2 minutes old. After that, null
                // is returned even though the entry is still stored.
                TimeSpan tSpan = DateTime.Now - info.lastUpdateTime;
                if (tSpan.TotalMinutes < 2)
                {
                    return (info.returnData);
                }
            }
            return (null);
        }





        /// <summary>
        /// Builds the list of achievement IDs the player has reached but does not yet hold, and
        /// fills `achievementData` with village records for the house-capital achievements. Higher
        /// tiers share a base ID plus a high offset (0x10000000, 0x20000000, 0x40000000, and for
        /// gold also 0x50000000 to 0x70000000).
        /// </summary>
        public List<int> getAchievementsToTest(ref List<CommonTypes.AchievementData> achievementData)
        {
            // `achievementData` is always replaced by a new list, even when nothing qualifies, so
            // the caller never gets back the list it passed in.
            achievementData = new List<CommonTypes.AchievementData>();
            List<int> achievementToTest = new List<int>();

            // When the user's achievement list is missing, every check is skipped and an empty
            // list is returned.
            List<int> userAchievements = RemoteServices.Instance.UserAchievements;
            if (userAchievements != null)
            {
                double currentGold = getCurrentGold();
                // Gold tiers are nested, so reaching one threshold also adds every lower tier not
                // yet held. For example, 3,000,000 gold adds 100, 100+0x10000000 and
                // 100+0x20000000.
                if (currentGold >= 20000d)
                {
                    if (!userAchievements.Contains(100))
                    {
                        achievementToTest.Add(100);
                    }
                    if (currentGold >= 200000d)
                    {
                        if (!userAchievements.Contains(100 + 0x10000000))
                        {
                            achievementToTest.Add(100 + 0x10000000);
                        }
                        if (currentGold >= 1000000d)
                        {
                            if (!userAchievements.Contains(100 + 0x20000000))
                            {
                                achievementToTest.Add(100 + 0x20000000);
                            }
                            if (currentGold >= 5000000d)
                            {
                                if (!userAchievements.Contains(100 + 0x40000000))
                                {
                                    achievementToTest.Add(100 + 0x40000000);
                                }
                                if (currentGold >= 10000000d)
                                {
                                    if (!userAchievements.Contains(100 + 0x50000000))
                                    {
                                        achievementToTest.Add(100 + 0x50000000);
                                    }
                                    if (currentGold >= 20000000d)
                                    {
                                        if (!userAchievements.Contains(100 + 0x60000000))
                                        {
                                            achievementToTest.Add(100 + 0x60000000);
                                        }
                                        if (currentGold >= 50000000d)
                                        {
                                            if (!userAchievements.Contains(100 + 0x70000000))
                                            {
                                                achievementToTest.Add(100 + 0x70000000);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }
                }

                // Parish, county, province and country counts each use the same four nested tiers
                // at counts of 1, 2, 3 and 4 or more, on base IDs 385, 386, 387 and 388.
                int parishCount = this.numUserParishes();

                if (parishCount >= 1)
                {
                    if (!userAchievements.Contains(385))
                    {
                        achievementToTest.Add(385);
                    }
                    if (parishCount >= 2)
                    {
                        if (!userAchievements.Contains(385 + 0x10000000))
                        {
                            achievementToTest.Add(385 + 0x10000000);
                        }
                        if (parishCount >= 3)
                        {
                            if (!userAchievements.Contains(385 + 0x20000000))
                            {
                                achievementToTest.Add(385 + 0x20000000);
                            }
                            if (parishCount >= 4)
                            {
                                if (!userAchievements.Contains(385 + 0x40000000))
                                {
                                    achievementToTest.Add(385 + 0x40000000);
                                }
                            }

                        }
                    }
                }

                int countyCount = this.numUserCounties();

                if (countyCount >= 1)
                {
                    if (!userAchievements.Contains(386))
                    {
                        achievementToTest.Add(386);
                    }
                    if (countyCount >= 2)
                    {
                        if (!userAchievements.Contains(386 + 0x10000000))
                        {
                            achievementToTest.Add(386 + 0x10000000);
                        }
                        if (countyCount >= 3)
                        {
                            if (!userAchievements.Contains(386 + 0x20000000))
                            {
                                achievementToTest.Add(386 + 0x20000000);
                            }
                            if (countyCount >= 4)
                            {
                                if (!userAchievements.Contains(386 + 0x40000000))
                                {
                                    achievementToTest.Add(386 + 0x40000000);
                                }
                            }

                        }
                    }
                }
                int provinceCount = this.numUserProvinces();

                if (provinceCount >= 1)
                {
                    if (!userAchievements.Contains(387))
                    {
                        achievementToTest.Add(387);
                    }
                    if (provinceCount >= 2)
                    {
                        if (!userAchievements.Contains(387 + 0x10000000))
                        {
                            achievementToTest.Add(387 + 0x10000000);
                        }
                        if (provinceCount >= 3)
                        {
                            if (!userAchievements.Contains(387 + 0x20000000))
                            {
                                achievementToTest.Add(387 + 0x20000000);
                            }
                            if (provinceCount >= 4)
                            {
                                if (!userAchievements.Contains(387 + 0x40000000))
                                {
                                    achievementToTest.Add(387 + 0x40000000);
                                }
                            }

                        }
                    }
                }
                int countryCount = this.numUserCountries();

                if (countryCount >= 1)
                {
                    if (!userAchievements.Contains(388))
                    {
                        achievementToTest.Add(388);
                    }
                    if (countryCount >= 2)
                    {
                        if (!userAchievements.Contains(388 + 0x10000000))
                        {
                            achievementToTest.Add(388 + 0x10000000);
                        }
                        if (countryCount >= 3)
                        {
                            if (!userAchievements.Contains(388 + 0x20000000))
                            {
                                achievementToTest.Add(388 + 0x20000000);
                            }
                            if (countryCount >= 4)
                            {
                                if (!userAchievements.Contains(388 + 0x40000000))
                                {
                                    achievementToTest.Add(388 + 0x40000000);
                                }
                            }

                        }
                    }
                }
                // Research branches use the same four tiers on base 225. Without research data the
                // count stays 0, and no research tier is added.
                int completeResearchBranches = 0;
                if (UserResearchData != null)
                {
                    completeResearchBranches = UserResearchData.numBranchesComplete(GameEngine.Instance.LocalWorldData);
                }

                if (completeResearchBranches >= 1)
                {
                    if (!userAchievements.Contains(225))
                    {
                        achievementToTest.Add(225);
                    }
                    if (completeResearchBranches >= 2)
                    {
                        if (!userAchievements.Contains(225 + 0x10000000))
                        {
                            achievementToTest.Add(225 + 0x10000000);
                        }
                        if (completeResearchBranches >= 3)
                        {
                            if (!userAchievements.Contains(225 + 0x20000000))
                            {
                                achievementToTest.Add(225 + 0x20000000);
                            }
                            if (completeResearchBranches >= 4)
                            {
                                if (!userAchievements.Contains(225 + 0x40000000))
                                {
                                    achievementToTest.Add(225 + 0x40000000);
                                }
                            }

                        }
                    }
                }

				//gather some data re. your houses
				CommonTypes.FactionData fData = this.YourFaction;
				// The house and membership checks below apply only when the player has a faction.
				if(fData != null)
				{
					int gHouse = fData.houseID;

					// A house ID of 0 or less means no house, so the house-ownership checks are
					// skipped.
					if(gHouse > 0)
					{
						List<int> countyCapitals = new List<int>();
						int cnum = 0;
                        // Areas are counted for the house by looking up each area's faction in
                        // `getHouse`. Each matching area's capital village is kept for the
                        // achievement data.
                        foreach (WorldMap.WorldPointList county in countyList)
                        {
							if(this.getHouse(county.factionID) == gHouse)
							{
                                cnum++;
                                countyCapitals.Add(county.capitalVillage);
							}
						}
						List<int> provCapitals = new List<int>();
						int pnum = 0;
                        foreach (WorldMap.WorldPointList prov in provincesList)
                        {
                            if (this.getHouse(prov.factionID) == gHouse)
							{
								pnum++;
                                provCapitals.Add(prov.capitalVillage);
							}
						}
						List<int> countryCapitals = new List<int>();
						int cntnum = 0;
                        foreach (WorldMap.WorldPointList cnt in countryList)
                        {
                            if (this.getHouse(cnt.factionID) == gHouse)
							{
								cntnum++;
                                countryCapitals.Add(cnt.capitalVillage);
							}
						}
						//want to set achievements
						if(cnum >= 1)
						{
							if(!userAchievements.Contains(194))
							{
								achievementToTest.Add(194);
								foreach(int cVill in countyCapitals)
								{
									CommonTypes.AchievementData newAchievement = new CommonTypes.AchievementData();
									newAchievement.data = cVill;
									newAchievement.achievement = 194;
									achievementData.Add(newAchievement);
								}
							}
						}
						if(pnum >= 1)
						{
							if(!userAchievements.Contains(194 + 0x10000000))
							{
								achievementToTest.Add(194 + 0x10000000);
								foreach(int cVill in provCapitals)
								{
									CommonTypes.AchievementData newAchievement = new CommonTypes.AchievementData();
									newAchievement.data = cVill;
									newAchievement.achievement = 194 + 0x10000000;
									achievementData.Add(newAchievement);
								}
							}
						}
						if(cntnum >= 1)
						{
							if(!userAchievements.Contains(194 + 0x20000000))
							{
								achievementToTest.Add(194 + 0x20000000);
								foreach(int cVill in countryCapitals)
								{
									CommonTypes.AchievementData newAchievement = new CommonTypes.AchievementData();
									newAchievement.data = cVill;
									newAchievement.achievement = 194 + 0x20000000;
									achievementData.Add(newAchievement);
								}
							}
							// The 0x40000000 tier needs more than one country in the house, and it
							// attaches every country capital again under its own ID.
							if(cntnum > 1)
							{
								if(!userAchievements.Contains(194 + 0x40000000))
								{
									achievementToTest.Add(194 + 0x40000000);
									foreach(int cVill in countryCapitals)
									{
										CommonTypes.AchievementData newAchievement = new CommonTypes.AchievementData();
										newAchievement.data = cVill;
										newAchievement.achievement = 194 + 0x40000000;
										achievementData.Add(newAchievement);
									}
								}
							}
						}
					}

					//also check if user has been in faction for a but
					DateTime curTime = VillageMap.getCurrentServerTime();
					// Membership length uses the player's join date from the faction member list,
					// with tiers at 14, 70, 182 and 364 days on base 195.
					if(FactionMembers != null)
					{
						foreach (CommonTypes.FactionMemberData gUser in FactionMembers)
						{
							if(gUser.userID == RemoteServices.Instance.UserID)
							{
                                TimeSpan tSpan = VillageMap.getCurrentServerTime() - gUser.dateJoined;
								if(tSpan.TotalDays >= 14)
								{
									if(!userAchievements.Contains(195))
									{
										achievementToTest.Add(195);
									}
                                    if (tSpan.TotalDays >= 70)
									{
										if(!userAchievements.Contains(195 + 0x10000000))
										{
											achievementToTest.Add(195 + 0x10000000);
										}
                                        if (tSpan.TotalDays >= 182)
										{
											if(!userAchievements.Contains(195 + 0x20000000))
											{
												achievementToTest.Add(195 + 0x20000000);
											}
                                            if (tSpan.TotalDays >= 364)
											{
												if(!userAchievements.Contains(195 + 0x40000000))
												{
													achievementToTest.Add(195 + 0x40000000);
												}
											}
										}
									}
								}
								// The loop stops at the player's own entry. If the player is not
								// in the list, no membership tiers are added.
								break;
							}
						}
					}
				}
            }

            return (achievementToTest);
        }
		public int getCurrentFactionDuration()
		{
			if(FactionMembers != null)
			{
                foreach (CommonTypes.FactionMemberData gUser in FactionMembers)
				{
					if(gUser.userID == RemoteServices.Instance.UserID)
					{
						// The cast applies to the day count before dividing, so this is whole days
						// divided by 7 with integer division. For example, 20.6 days gives 20,
						// then 2 weeks. It is 0 when the player is not in the member list.
						return((int)(VillageMap.getCurrentServerTime() - gUser.dateJoined).TotalDays/7);
					}
				}
            }
            return (0);
        }


        /// <summary>
        /// Runs the client-side achievement check and sends any qualifying IDs to the server.
        /// Nothing is sent when the list is empty.
        /// </summary>
        public void runClientAchievementTests()
        {
            List<CommonTypes.AchievementData> achievementData = null;
            List<int> achievementToTest = this.getAchievementsToTest(ref achievementData);

            if (achievementToTest != null && achievementToTest.Count > 0)
            {
                testAchievements(achievementToTest, achievementData, false);
            }
        }

        /// <summary>
        /// Sends achievement IDs to the server unless a previous request is still pending. Only one
        /// request is allowed in flight at a time.
        /// </summary>
        public void testAchievements(List<int> achievementToTest, List<CommonTypes.AchievementData> achievementData, bool onLoading)
        {
            if (achievementToTest == null || achievementToTest.Count == 0)
                return;

            // A pending flag is cleared if it is older than a timeout, so a callback that never
            // arrives cannot block later tests forever. The timeout is 30 seconds while loading
            // and 60 otherwise.
            if (inTestAchievements)
            {
                int timeOut = 30;//might get some data and load
                if (!onLoading)
                    timeOut = 60;
                if ((DateTime.Now - lastTestAchievements).TotalSeconds > timeOut)
                {
                    inTestAchievements = false;
                }
            }
            if (!inTestAchievements)
            {
                // The flag and timestamp are set before the callback is registered and the request
                // is sent, so a second call made in the meantime is dropped.
                inTestAchievements = true;
                lastTestAchievements = DateTime.Now;
                RemoteServices.Instance.set_TestAchievements_UserCallBack(testAchievementsCallback);
                RemoteServices.Instance.TestAchievements(achievementToTest, achievementData);
            }
        }


		//'testAchievements' call back
		public void testAchievementsCallback(CommonTypes.TestAchievements_ReturnType returnData)
		{
			// The pending flag is cleared whether the request succeeded or failed, so the next
			// test can go out.
			inTestAchievements = false;
			if (returnData.Success)
			{
				// The result also sets `loadingErrored`, the same flag the people callbacks set.
				loadingErrored = false;
				if(returnData.achievements != null)
					InterfaceMgr.Instance.processAchievements(returnData.achievements);
			}
			else
			{
				loadingErrored = true;
			}
		}

		/// <summary>
		/// Reports true only on a world whose `EUAIWorld` flag is set, and only when the player's
		/// faction ID is 4.
		/// </summary>
		public bool isHeretic()
		{
			if(GameEngine.Instance.LocalWorldData.EUAIWorld)
			{
                CommonTypes.FactionData fData = YourFaction;
				if(fData != null)
				{
					if(fData.factionID == 4)	//heretics
					{
						return (true);
					}
				}
			}
			return (false);
		}


        //init people data
        public void getPersonData()
        {
            // Moving `lastPersonTime` five years back means the next `getActivePeople` call asks
            // for changes over a span that covers any existing person data.
            lastPersonTime = DateTime.Now.AddYears(-5);
            RemoteServices.Instance.set_GetUserPeople_UserCallBack(getUserPeopleCallback);
            RemoteServices.Instance.GetUserPeople();
        }
        public void getUserPeopleCallback(CommonTypes.GetUserPeople_ReturnType returnData)
        {
            if (returnData.Success)
            {
                loadingErrored = false;
                // Passing -2 as the village ID tells `importOrphanedPeople` not to clear anything
                // first, so the reply is merged into the existing table.
                importOrphanedPeople(returnData.people, returnData.currentTime, -2);
            }
            else
            {
                loadingErrored = true;
            }
        }




        //update all person data
        public void getActivePeople()
        {
            RemoteServices.Instance.set_GetActivePeople_UserCallBack(getActivePeopleCallback);
            // Only people changed since `lastPersonTime` are requested, and the callback moves
            // that marker forward.
            RemoteServices.Instance.GetActivePeople(lastPersonTime);
        }

        public void getActivePeopleCallback(CommonTypes.GetActivePeople_ReturnType returnData)
        {
            if (returnData.Success)
            {
                loadingErrored = false;
                importOrphanedPeople(returnData.people, returnData.currentTime, -2);
				// The marker is taken from the server's time, not the local clock, so the next
				// delta request is measured on the server's timeline.
				lastPersonTime = returnData.currentTime;
            }
            else
            {
                loadingErrored = true;
            }
        }

        //import person data
        public void importOrphanedPeople(List<CommonTypes.PersonData> personData, DateTime curServerTime, int villageID)
        {
            clearPersonArray(villageID);

            if (personData != null)
            {
                // The armies panel is flagged as updated whenever a people list arrives, even if
                // the list is empty.
                AllArmiesPanel2.MonksUpdated = true;
                foreach (CommonTypes.PersonData person in personData)
                {
                    addPerson(person, curServerTime);
                }
            }

            // Children are recounted after all people are added, because `addPerson` resets counts
            // on the people it scans.
            countChildren();
        }

        public void clearPersonArray(int villageID)
        {
            // -2 keeps the whole table, any other negative value empties it, and a village ID at
            // or above 0 drops only the people whose home is that village.
            if (villageID == -2)
                return;
            if (villageID < 0) //flush all
            {
                personArray.Clear();
            }
            else //just one village
            {
                // Matches are collected first and removed afterwards, because changing
                // `personArray` while iterating over it would invalidate the enumeration.
                List<LocalPerson> deleteList = new List<LocalPerson>();
                foreach (LocalPerson lp in personArray)
                {
                    if (lp.person.homeVillageID == villageID)
                    {
                        deleteList.Add(lp);
                    }
                }
                foreach (LocalPerson lp in deleteList)
                {
                    personArray[lp.personID] = null;
                }
            }
        }


        /// <summary>
        /// Builds a display entry for one person and stores it under the person's ID, replacing any
        /// entry with the same ID.
        /// </summary>
        public void addPerson(CommonTypes.PersonData personData, DateTime curServerTime)
        {
            LocalPerson newPerson = new LocalPerson();

            newPerson.person = personData;
            newPerson.personID = personData.personID;
            // A state above 0 means the person is travelling. Only then are a journey, a target
            // position, sea travel and group parent set up.
            if (personData.state > 0)
            {
                newPerson.createJourney(personData.startTime, curServerTime, personData.endTime);

                // Map positions are copied only for village IDs inside `villageList`, so an
                // out-of-range ID leaves the display coordinates unset.
                if (personData.targetVillageID < villageList.Length)
                {
                    newPerson.targetDisplayX = villageList[personData.targetVillageID].x;
                    newPerson.targetDisplayY = villageList[personData.targetVillageID].y;
                }

                newPerson.seaTravel = isIslandTravel(personData.homeVillageID, personData.targetVillageID);

                // On AI worlds, people starting from the listed special start villages are never
                // grouped under a parent.
                bool doTest = true;
                if (GameEngine.Instance.LocalWorldData.AIWorld)
                {
                    switch (getSpecial(personData.homeVillageID))
                    {
                        case ASpecial.SK_START_FRENCH_SOUTH:
                        case ASpecial.SK_START_FRENCH_NORTH:
                        case ASpecial.SK_START_SCOTS_SOUTH:
                        case ASpecial.SK_START_SCOTS_NORTH:
                        case ASpecial.SK_START_IRISH_SOUTH:
                        case ASpecial.SK_START_IRISH_NORTH:
                        case ASpecial.SK_START_ARMADA:
                        case ASpecial.SK_START_EXTRA1:
                            doTest = false;
                            break;
                    }
                }

                if (doTest)
                {
                    // The first existing top-level person with the same state, home and target, a
                    // different ID and an end time within 1 second becomes the parent. For
                    // example, end times 0.4 seconds apart are grouped; 1.2 seconds apart are not.
                    foreach (LocalPerson compPerson in personArray)
                    {
                        // Child counts are zeroed here for every person scanned, so
                        // `countChildren` must run afterwards to rebuild them.
                        compPerson.childrenCount = 0;
                        if (compPerson.parentPerson == -1
                            && compPerson.personID != newPerson.personID
                            && compPerson.person.state == personData.state
                            && compPerson.person.targetVillageID == personData.targetVillageID
                            && compPerson.person.homeVillageID == personData.homeVillageID)//don't set self as parent!!
                        {
                            TimeSpan ts = compPerson.person.endTime - personData.endTime;
                            if (ts.TotalSeconds < 1 && ts.TotalSeconds > -1)
                            {
                                newPerson.parentPerson = compPerson.person.personID;
                                break;
                            }
                        }
                    }
                }
            }

            if (personData.homeVillageID < villageList.Length)
            {
                newPerson.baseDisplayX = villageList[personData.homeVillageID].x;
                newPerson.baseDisplayY = villageList[personData.homeVillageID].y;
            }

            // The position is set immediately from the current timer, so a new person is placed
            // correctly before its next update.
            double seconds = DXTimer.GetCurrentMilliseconds() / 1000d;
            newPerson.updatePosition(seconds);

            personArray[newPerson.personID] = newPerson;
        }
        /// <summary>
        /// Rebuilds every child count from scratch: it zeroes all counts, then adds one to each
        /// existing parent for each person that names it.
        /// </summary>
        public void countChildren()
        {
            foreach (LocalPerson person in personArray)
            {
                person.childrenCount = 0;
            }
            // Entries that name themselves as parent, or whose parent is not in the table, are not
            // counted.
            foreach (LocalPerson person in personArray)
            {
                //person(s) who think they are a parent person
                if (person.parentPerson != -1 && person.personID != person.parentPerson && personArray.ContainsKey(person.parentPerson))
                {
                    ((LocalPerson)personArray[person.parentPerson]).childrenCount++;
                }
            }
        }



        /// <summary>
        /// Advances positions for a moving window of `p_perFrame` people per call, and removes
        /// anyone whose update marks them as dying.
        /// </summary>
        public void updatePeople()
        {
            List<Int64> deleteList = new List<Int64>();
            int count = 0;
            bool everyone = false;//who cares at world map?
            if (everyone)
            {
            }
            else
            {
                // The window resumes where the last call ended and wraps to 0 once it passes the
                // table size. For example, with 250 people and 100 per call, the windows are
                // 0–100, 100–200, 200–250, then 0–100 again.
                p_startAt = p_endAt;
                if (p_startAt >= personArray.Count)
                {
                    p_startAt = 0;
                    p_endAt = 0;
                }
                p_endAt += p_perFrame;
                // The end is clamped to the table size, so the last window of a pass can be
                // shorter than `p_perFrame`.
                if (p_endAt > personArray.Count)
                {
                    p_endAt = personArray.Count;
                }
            }
            double seconds = DXTimer.GetCurrentMilliseconds() / 1000d;
            // `count` tracks each person's position in enumeration order. People before the window
            // are skipped, and the loop stops at the window's end.
            foreach (LocalPerson person in personArray)//this order protects against adding while enumerating error !!!
            {
                if (!everyone)
                {
                    if (count < p_startAt)
                    {
                        count++;
                        continue;
                    }
                    else if (count >= p_endAt)
                    {
                        break;
                    }
                    count++;
                }

                // All people in a window are updated with the same timestamp, taken once before
                // the loop.
                person.updatePosition(seconds);
                if (person.dying)
                {
                    deleteList.Add(person.personID);
                }
            }
            // Removal happens after enumeration has finished, so the table is never changed while
            // it is being iterated.
            foreach (Int64 dyingPerson in deleteList)
            {
                personArray.RemoveAt(dyingPerson);
            }
        }
    }

}
