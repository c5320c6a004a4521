/*
 * Turns leaderboard search replies from the server into cached per-category leaderboard tables,
 * per-search result records and the player's own rankings, and formats category scores for
 * display. leaderboardSearchCallback is the entry point. It resets the cached tables when the
 * server's snapshot time changes, passes the player's own standings to importStandings, and picks
 * the SparseArray and maximum field for the reply's category. importLeaderboardData then fills
 * that array keyed by standing. importStandings rebuilds the sorted self-ranking list, sets a
 * dirty flag that areSelfStandingsDirty reads and clears, and may submit placement achievements,
 * while the remaining members are lookups, a score formatter and map-state properties.
 */
using System;
using System.Collections.Generic;

namespace Kingdoms
{
    public partial class WorldMap
    {
        /// <summary>
        /// Handles one search reply. It updates the shared leaderboard caches, records a
        /// LeaderBoardSearchResults holding the standings the reply contained, and tells the
        /// interface the search finished. The category code in returnData.leaderboardType drives
        /// every branch, so the same codes must be used here, in importLeaderboardData and in
        /// GetLeaderboardCategoryScore.
        /// </summary>
        private void leaderboardSearchCallback(CommonTypes.LeaderBoardSearch_ReturnType returnData)
        {
            // A failed reply skips all importing and publishing. Only the in-search flag at the
            // end of the method is still cleared.
            if (returnData.Success)
            {
                // The reply's lastUpdate stamps the server snapshot it came from. A different
                // value means cached rows may belong to another snapshot.
                if (returnData.lastUpdate != this.leaderboardLastUpdateTime)
                {
                    // DateTime.MinValue means no snapshot has been seen yet. The first reply
                    // therefore only records its time, while later changes discard the cached
                    // tables first so rows from two snapshots are never mixed in one array.
                    if (this.leaderboardLastUpdateTime != DateTime.MinValue)
                    {
                        this.resetLeaderboards();
                    }
                    this.leaderboardLastUpdateTime = returnData.lastUpdate;
                }
                // Own standings are optional in a reply. When absent, the previous self-rankings
                // and the dirty flag stay as they were.
                if (returnData.ownStandings != null)
                {
                    this.importStandings(returnData.ownStandings);
                }
                // maxValue is stored per category in the matching max_leaderboard_* field chosen
                // by the switch below.
                int maxValue = returnData.maxValue;
                SparseArray currentArray = null;
                int leaderboardType = returnData.leaderboardType;
                // Each code from -6 to 18 selects the SparseArray and max field named for that
                // board. Codes -1 to -6 are the main-style boards and 0 to 18 are the sub boards.
                // The switch has no default, so any other code leaves currentArray null and sets
                // no maximum.
                switch (leaderboardType)
                {
                    case -1:
                        {
                            currentArray = this.leaderboard_Main;
                            this.max_leaderboard_Main = maxValue;
                            break;
                        }
                    case -2:
                        {
                            currentArray = this.leaderboard_Factions;
                            this.max_leaderboard_Factions = maxValue;
                            break;
                        }
                    case -3:
                        {
                            currentArray = this.leaderboard_Houses;
                            this.max_leaderboard_Houses = maxValue;
                            break;
                        }
                    case -4:
                        {
                            currentArray = this.leaderboard_ParishFlags;
                            this.max_leaderboard_ParishFlags = maxValue;
                            break;
                        }
                    case -5:
                        {
                            currentArray = this.leaderboard_MainRank;
                            this.max_leaderboard_MainRank = maxValue;
                            break;
                        }
                    case -6:
                        {
                            currentArray = this.leaderboard_MainVillages;
                            this.max_leaderboard_MainVillages = maxValue;
                            break;
                        }
                    case 0:
                        {
                            currentArray = this.leaderboard_Sub_Pillager;
                            this.max_leaderboard_Sub_Pillager = maxValue;
                            break;
                        }
                    case 1:
                        {
                            currentArray = this.leaderboard_Sub_Defender;
                            this.max_leaderboard_Sub_Defender = maxValue;
                            break;
                        }
                    case 2:
                        {
                            currentArray = this.leaderboard_Sub_Ransack;
                            this.max_leaderboard_Sub_Ransack = maxValue;
                            break;
                        }
                    case 3:
                        {
                            currentArray = this.leaderboard_Sub_Wolfsbane;
                            this.max_leaderboard_Sub_Wolfsbane = maxValue;
                            break;
                        }
                    case 4:
                        {
                            currentArray = this.leaderboard_Sub_Banditkiller;
                            this.max_leaderboard_Sub_Banditkiller = maxValue;
                            break;
                        }
                    case 5:
                        {
                            currentArray = this.leaderboard_Sub_AIKiller;
                            this.max_leaderboard_Sub_AIKiller = maxValue;
                            break;
                        }
                    case 6:
                        {
                            currentArray = this.leaderboard_Sub_Trader;
                            this.max_leaderboard_Sub_Trader = maxValue;
                            break;
                        }
                    case 7:
                        {
                            currentArray = this.leaderboard_Sub_Forager;
                            this.max_leaderboard_Sub_Forager = maxValue;
                            break;
                        }
                    case 8:
                        {
                            currentArray = this.leaderboard_Sub_Stockpiler;
                            this.max_leaderboard_Sub_Stockpiler = maxValue;
                            break;
                        }
                    case 9:
                        {
                            currentArray = this.leaderboard_Sub_Farmer;
                            this.max_leaderboard_Sub_Farmer = maxValue;
                            break;
                        }
                    case 10:
                        {
                            currentArray = this.leaderboard_Sub_Brewer;
                            this.max_leaderboard_Sub_Brewer = maxValue;
                            break;
                        }
                    case 11:
                        {
                            currentArray = this.leaderboard_Sub_Weaponsmith;
                            this.max_leaderboard_Sub_Weaponsmith = maxValue;
                            break;
                        }
                    case 12:
                        {
                            currentArray = this.leaderboard_Sub_banquetter;
                            this.max_leaderboard_Sub_banquetter = maxValue;
                            break;
                        }
                    case 13:
                        {
                            currentArray = this.leaderboard_Sub_Achiever;
                            this.max_leaderboard_Sub_Achiever = maxValue;
                            break;
                        }
                    case 14:
                        {
                            currentArray = this.leaderboard_Sub_Donater;
                            this.max_leaderboard_Sub_Donater = maxValue;
                            break;
                        }
                    case 15:
                        {
                            currentArray = this.leaderboard_Sub_Capture;
                            this.max_leaderboard_Sub_Capture = maxValue;
                            break;
                        }
                    case 16:
                        {
                            currentArray = this.leaderboard_Sub_Raze;
                            this.max_leaderboard_Sub_Raze = maxValue;
                            break;
                        }
                    case 17:
                        {
                            currentArray = this.leaderboard_Sub_Glory;
                            this.max_leaderboard_Sub_Glory = maxValue;
                            break;
                        }
                    case 18:
                        {
                            currentArray = this.leaderboard_Sub_KillStreak;
                            this.max_leaderboard_Sub_KillStreak = maxValue;
                            break;
                        }
                }
                // All five lists are passed through. importLeaderboardData reads only the one that
                // matches leaderboardType and ignores the rest.
                this.importLeaderboardData(currentArray, returnData.leaderboardType, returnData.mainLeaderboard, returnData.subLeaderboard, returnData.parishLeaderboard, returnData.houseLeaderboard, returnData.factionLeaderboard);
                LeaderBoardSearchResults leaderBoardSearchResult = new LeaderBoardSearchResults();
                int resultType = returnData.leaderboardType;
                // The search result keeps only standing numbers, taken from the list that matches
                // the category. Codes -6, -5 and -1 all arrive as LeaderboardDataMainClass rows,
                // so they share mainLeaderboard. Every code not listed reads subLeaderboard.
                switch (resultType)
                {
                    case -6:
                    case -5:
                    case -1:
                        {
                            foreach (CommonTypes.LeaderboardDataMainClass leaderboardMain in returnData.mainLeaderboard)
                            {
                                leaderBoardSearchResult.entries.Add(leaderboardMain.standing);
                            }
                            break;
                        }
                    case -2:
                        {
                            foreach (CommonTypes.FactionLeaderboardInfo factionLeaderboard in returnData.factionLeaderboard)
                            {
                                leaderBoardSearchResult.entries.Add(factionLeaderboard.standing);
                            }
                            break;
                        }
                    case -4:
                        {
                            foreach (CommonTypes.ParishFlagLeaderboardInfo parishLeaderboard in returnData.parishLeaderboard)
                            {
                                leaderBoardSearchResult.entries.Add(parishLeaderboard.standing);
                            }
                            break;
                        }
                    default:
                        {
                            foreach (CommonTypes.LeaderboardSubDataClass leaderboardSubDataClass in returnData.subLeaderboard)
                            {
                                leaderBoardSearchResult.entries.Add(leaderboardSubDataClass.standing);
                            }
                            break;
                        }
                }
                // Sorting leaves the matched standings in ascending order. For example, rows
                // arriving as 12, 3, 7 are stored as 3, 7, 12.
                leaderBoardSearchResult.entries.Sort();
                // The search string and category are kept with the entries, so a stored result can
                // be matched back to the query that produced it.
                leaderBoardSearchResult.searchString = returnData.searchString;
                leaderBoardSearchResult.category = returnData.leaderboardType;
                // Every successful search is appended to leaderboardSearchResults, and the
                // interface receives the same object.
                this.leaderboardSearchResults.Add(leaderBoardSearchResult);
                InterfaceMgr.Instance.leaderboardSearchComplete(leaderBoardSearchResult);
            }
            // This runs outside the success branch, so a failed search still clears the flag and
            // does not block the next search.
            this.inLeaderboardSearch = false;
        }
        
        /// <summary>
        /// Writes one LeaderBoardEntryData per received row into currentArray at the index of that
        /// row's standing. Rows with standings 51 to 100 fill only those slots, and a standing sent
        /// again overwrites its earlier entry. Only the list matching leaderboardType is read. When
        /// that list is empty, the board's lastZeroDownload field is stamped with the current time
        /// instead.
        /// </summary>
        private void importLeaderboardData(SparseArray currentArray, int leaderboardType, List<CommonTypes.LeaderboardDataMainClass> mainLeaderboard, List<CommonTypes.LeaderboardSubDataClass> subLeaderboard, List<CommonTypes.ParishFlagLeaderboardInfo> parishLeaderboard, List<CommonTypes.HouseLeaderboardInfo> houseLeaderboard, List<CommonTypes.FactionLeaderboardInfo> factionLeaderboard)
        {
            switch (leaderboardType)
            {
                case -1:
                    {
                        // Main points board: the value shown is numPoints and the entry id is the
                        // user id.
                        foreach (CommonTypes.LeaderboardDataMainClass leaderboardMain in mainLeaderboard)
                        {
                            int standing = leaderboardMain.standing;
                            LeaderBoardEntryData leaderBoardEntryDatum = new LeaderBoardEntryData();
                            leaderBoardEntryDatum.standing = standing;
                            leaderBoardEntryDatum.name = leaderboardMain.userName;
                            leaderBoardEntryDatum.house = leaderboardMain.house;
                            leaderBoardEntryDatum.value = leaderboardMain.numPoints;
                            leaderBoardEntryDatum.entryID = leaderboardMain.userID;
                            // The standing is used directly as the sparse index, so slots between
                            // received standings stay empty rather than being shifted down.
                            currentArray[standing] = leaderBoardEntryDatum;
                        }
                        // An empty list records when this board's download came back empty. A
                        // non-empty list leaves that timestamp unchanged.
                        if (mainLeaderboard.Count == 0)
                        {
                            this.lastZeroDownload_leaderboard_Main = DateTime.Now;
                            break;
                        }
                        else
                        {
                            break;
                        }
                    }
                case -2:
                    {
                        // Faction rows carry their own standing, faction name, points and faction
                        // id. The faction id becomes the entryID.
                        foreach (CommonTypes.FactionLeaderboardInfo factionInfo in factionLeaderboard)
                        {
                            int factionStanding = factionInfo.standing;
                            LeaderBoardEntryData factionEntry = new LeaderBoardEntryData();
                            factionEntry.standing = factionStanding;
                            factionEntry.name = factionInfo.factionname;
                            factionEntry.house = factionInfo.house;
                            factionEntry.value = factionInfo.factionPoints;
                            factionEntry.entryID = factionInfo.factionID;
                            currentArray[factionStanding] = factionEntry;
                        }
                        if (factionLeaderboard.Count == 0)
                        {
                            this.lastZeroDownload_leaderboard_Factions = DateTime.Now;
                            break;
                        }
                        else
                        {
                            break;
                        }
                    }
                case -3:
                    {
                        // House rows carry no standing, so standing is the 1-based position in the
                        // received list. The third house in the list goes to slot 3, which makes
                        // the server's list order the ranking.
                        int nextHouseStanding = 1;
                        foreach (CommonTypes.HouseLeaderboardInfo houseInfo in houseLeaderboard)
                        {
                            int houseStanding = nextHouseStanding++;
                            LeaderBoardEntryData houseEntry = new LeaderBoardEntryData();
                            houseEntry.standing = houseStanding;
                            // The display name is the localized word for house followed by the id,
                            // for example "House 4". The id is also stored as both house and
                            // entryID.
                            houseEntry.name = CommonTypes.SK.Text("STATS_CATEGORY_TITLE_HOUSE", "House") + " " + houseInfo.houseID.ToString();
                            houseEntry.house = houseInfo.houseID;
                            houseEntry.value = houseInfo.housePoints;
                            houseEntry.entryID = houseInfo.houseID;
                            currentArray[houseStanding] = houseEntry;
                        }
                        if (houseLeaderboard.Count == 0)
                        {
                            this.lastZeroDownload_leaderboard_Houses = DateTime.Now;
                            break;
                        }
                        else
                        {
                            break;
                        }
                    }
                case -4:
                    {
                        foreach (CommonTypes.ParishFlagLeaderboardInfo parishInfo in parishLeaderboard)
                        {
                            int parishStanding = parishInfo.standing;
                            LeaderBoardEntryData parishEntry = new LeaderBoardEntryData();
                            parishEntry.standing = parishStanding;
                            // Parish rows are named through getParishName from their region id.
                            // House is fixed at 0 and the region id serves as entryID.
                            parishEntry.name = this.getParishName(parishInfo.regionID);
                            parishEntry.house = 0;
                            parishEntry.value = parishInfo.points;
                            parishEntry.entryID = parishInfo.regionID;
                            currentArray[parishStanding] = parishEntry;
                        }
                        if (parishLeaderboard.Count == 0)
                        {
                            this.lastZeroDownload_leaderboard_ParishFlags = DateTime.Now;
                            break;
                        }
                        else
                        {
                            break;
                        }
                    }
                case -5:
                    {
                        foreach (CommonTypes.LeaderboardDataMainClass leaderboardMain1 in mainLeaderboard)
                        {
                            int standing1 = leaderboardMain1.standing;
                            LeaderBoardEntryData leaderBoardEntryDatum1 = new LeaderBoardEntryData();
                            leaderBoardEntryDatum1.standing = standing1;
                            leaderBoardEntryDatum1.name = leaderboardMain1.userName;
                            leaderBoardEntryDatum1.house = leaderboardMain1.house;
                            // The sign of rank carries a second value. A negative rank sets male
                            // to false and stores -1 - rank, while a non-negative rank is stored
                            // unchanged with male true. For example, rank -8 gives value 7 and
                            // female, and rank 7 gives value 7 and male.
                            if (leaderboardMain1.rank < 0)
                            {
                                leaderBoardEntryDatum1.value = -1 - leaderboardMain1.rank;
                                leaderBoardEntryDatum1.male = false;
                            }
                            else
                            {
                                leaderBoardEntryDatum1.value = leaderboardMain1.rank;
                                leaderBoardEntryDatum1.male = true;
                            }
                            leaderBoardEntryDatum1.entryID = leaderboardMain1.userID;
                            currentArray[standing1] = leaderBoardEntryDatum1;
                        }
                        if (mainLeaderboard.Count == 0)
                        {
                            this.lastZeroDownload_leaderboard_MainRank = DateTime.Now;
                            break;
                        }
                        else
                        {
                            break;
                        }
                    }
                case -6:
                    {
                        foreach (CommonTypes.LeaderboardDataMainClass leaderboardMain2 in mainLeaderboard)
                        {
                            int standing2 = leaderboardMain2.standing;
                            LeaderBoardEntryData villagesEntry = new LeaderBoardEntryData();
                            villagesEntry.standing = standing2;
                            villagesEntry.name = leaderboardMain2.userName;
                            villagesEntry.house = leaderboardMain2.house;
                            // The villages board reuses the main row type but shows numVillages as
                            // its value.
                            villagesEntry.value = leaderboardMain2.numVillages;
                            villagesEntry.entryID = leaderboardMain2.userID;
                            currentArray[standing2] = villagesEntry;
                        }
                        if (mainLeaderboard.Count == 0)
                        {
                            this.lastZeroDownload_leaderboard_MainVillages = DateTime.Now;
                            break;
                        }
                        else
                        {
                            break;
                        }
                    }
                default:
                    {
                        // Sub boards take their score from the generic data field. This branch
                        // also handles any code without a case above, including codes outside -6
                        // to 18.
                        foreach (CommonTypes.LeaderboardSubDataClass leaderboardSubDataClass in subLeaderboard)
                        {
                            int standing3 = leaderboardSubDataClass.standing;
                            LeaderBoardEntryData subEntry = new LeaderBoardEntryData();
                            subEntry.standing = standing3;
                            subEntry.name = leaderboardSubDataClass.userName;
                            subEntry.house = leaderboardSubDataClass.house;
                            subEntry.value = leaderboardSubDataClass.data;
                            subEntry.entryID = leaderboardSubDataClass.userID;
                            currentArray[standing3] = subEntry;
                        }
                        if (subLeaderboard.Count == 0)
                        {
                            // Each sub code from 0 to 18 has its own empty-download timestamp.
                            // Codes outside that range stamp nothing.
                            switch (leaderboardType)
                            {
                                case 0:
                                    {
                                        this.lastZeroDownload_leaderboard_Sub_Pillager = DateTime.Now;
                                        break;
                                    }
                                case 1:
                                    {
                                        this.lastZeroDownload_leaderboard_Sub_Defender = DateTime.Now;
                                        break;
                                    }
                                case 2:
                                    {
                                        this.lastZeroDownload_leaderboard_Sub_Ransack = DateTime.Now;
                                        break;
                                    }
                                case 3:
                                    {
                                        this.lastZeroDownload_leaderboard_Sub_Wolfsbane = DateTime.Now;
                                        break;
                                    }
                                case 4:
                                    {
                                        this.lastZeroDownload_leaderboard_Sub_Banditkiller = DateTime.Now;
                                        break;
                                    }
                                case 5:
                                    {
                                        this.lastZeroDownload_leaderboard_Sub_AIKiller = DateTime.Now;
                                        break;
                                    }
                                case 6:
                                    {
                                        this.lastZeroDownload_leaderboard_Sub_Trader = DateTime.Now;
                                        break;
                                    }
                                case 7:
                                    {
                                        this.lastZeroDownload_leaderboard_Sub_Forager = DateTime.Now;
                                        break;
                                    }
                                case 8:
                                    {
                                        this.lastZeroDownload_leaderboard_Sub_Stockpiler = DateTime.Now;
                                        break;
                                    }
                                case 9:
                                    {
                                        this.lastZeroDownload_leaderboard_Sub_Farmer = DateTime.Now;
                                        break;
                                    }
                                case 10:
                                    {
                                        this.lastZeroDownload_leaderboard_Sub_Brewer = DateTime.Now;
                                        break;
                                    }
                                case 11:
                                    {
                                        this.lastZeroDownload_leaderboard_Sub_Weaponsmith = DateTime.Now;
                                        break;
                                    }
                                case 12:
                                    {
                                        this.lastZeroDownload_leaderboard_Sub_banquetter = DateTime.Now;
                                        break;
                                    }
                                case 13:
                                    {
                                        this.lastZeroDownload_leaderboard_Sub_Achiever = DateTime.Now;
                                        break;
                                    }
                                case 14:
                                    {
                                        this.lastZeroDownload_leaderboard_Sub_Donater = DateTime.Now;
                                        break;
                                    }
                                case 15:
                                    {
                                        this.lastZeroDownload_leaderboard_Sub_Capture = DateTime.Now;
                                        break;
                                    }
                                case 16:
                                    {
                                        this.lastZeroDownload_leaderboard_Sub_Raze = DateTime.Now;
                                        break;
                                    }
                                case 17:
                                    {
                                        this.lastZeroDownload_leaderboard_Sub_Glory = DateTime.Now;
                                        break;
                                    }
                                case 18:
                                    {
                                        this.lastZeroDownload_leaderboard_Sub_KillStreak = DateTime.Now;
                                        break;
                                    }
                            }
                            // Returning here has the same effect as breaking, since nothing
                            // follows the outer switch.
                            return;
                        }
                        else
                        {
                            break;
                        }
                    }
            }
        }
        
        /// <summary>
        /// Read-and-clear check. It reports whether importStandings has run since the previous call
        /// and resets the flag, so only the first caller after an import sees true.
        /// </summary>
        public bool areSelfStandingsDirty()
        {
            bool wasDirty = this.dirtyStanding;
            this.dirtyStanding = false;
            return wasDirty;
        }
        
        /// <summary>
        /// Rebuilds the player's own ranking list from a table with one row per category. Column 0
        /// holds the place, column 1 the value and column 2 the previous place. Afterwards it
        /// checks the best places for placement achievements. The array must have at least
        /// getNumberOfLeaderboardCategories rows and three columns, or indexing throws.
        /// </summary>
        private void importStandings(int[,] standings)
        {
            // The flag is set before anything else, so even a reply in which every place is 0
            // marks the standings as changed.
            this.dirtyStanding = true;
            // The list is cleared rather than merged. Categories missing from this reply disappear
            // from the self-rankings.
            this.leaderboardSelfRankings.Clear();
            int numberOfLeaderboardCategories = GameEngine.Instance.LocalWorldData.getNumberOfLeaderboardCategories();
            for (int i = 0; i < numberOfLeaderboardCategories; i++)
            {
                // A place of 0 or less means the player is not ranked in that category, and the
                // row is skipped.
                if (standings[i, 0] > 0)
                {
                    LeaderBoardSelfRankings leaderBoardSelfRanking = new LeaderBoardSelfRankings();
                    leaderBoardSelfRanking.place = standings[i, 0];
                    leaderBoardSelfRanking.value = standings[i, 1];
                    leaderBoardSelfRanking.oldPlace = standings[i, 2];
                    // Row indexes are not category codes. Rows 0 to 14 keep their index, rows 15,
                    // 16 and 17 become -1, -5 and -6, and rows 18 to 21 become 15 to 18. For
                    // example, row 16 is stored as category -5.
                    if (i < 15)
                    {
                        leaderBoardSelfRanking.category = i;
                    }
                    else if (i == 15)
                    {
                        leaderBoardSelfRanking.category = -1;
                    }
                    else if (i == 16)
                    {
                        leaderBoardSelfRanking.category = -5;
                    }
                    else if (i == 17)
                    {
                        leaderBoardSelfRanking.category = -6;
                    }
                    else if (i == 18)
                    {
                        leaderBoardSelfRanking.category = 15;
                    }
                    else if (i == 19)
                    {
                        leaderBoardSelfRanking.category = 16;
                    }
                    else if (i == 20)
                    {
                        leaderBoardSelfRanking.category = 17;
                    }
                    else if (i == 21)
                    {
                        leaderBoardSelfRanking.category = 18;
                    }
                    this.leaderboardSelfRankings.Add(leaderBoardSelfRanking);
                }
            }
            // After this sort, row 0 for getLeaderboardBestRanking is whatever
            // leaderboardSelfStaticComparer places first.
            this.leaderboardSelfRankings.Sort(this.leaderboardSelfStaticComparer);
            // Placement achievements are only considered from game day 30 onward. Before that,
            // only the ranking list is rebuilt.
            if (this.getGameDay() >= 30)
            {
                bool inTop1 = false;
                bool inTop5 = false;
                bool inTop20 = false;
                bool inTop100 = false;
                // Each flag becomes true if any category's place is at or below its threshold. For
                // places 3 and 40, inTop1 is false and inTop5, inTop20 and inTop100 are all true.
                foreach (LeaderBoardSelfRankings leaderboardSelfRanking in this.leaderboardSelfRankings)
                {
                    if (leaderboardSelfRanking.place > 1)
                    {
                        continue;
                    }
                    inTop1 = true;
                }
                foreach (LeaderBoardSelfRankings leaderBoardSelfRanking1 in this.leaderboardSelfRankings)
                {
                    if (leaderBoardSelfRanking1.place > 5)
                    {
                        continue;
                    }
                    inTop5 = true;
                }
                foreach (LeaderBoardSelfRankings leaderboardSelfRanking1 in this.leaderboardSelfRankings)
                {
                    if (leaderboardSelfRanking1.place > 20)
                    {
                        continue;
                    }
                    inTop20 = true;
                }
                foreach (LeaderBoardSelfRankings leaderBoardSelfRanking2 in this.leaderboardSelfRankings)
                {
                    if (leaderBoardSelfRanking2.place > 100)
                    {
                        continue;
                    }
                    inTop100 = true;
                }
                // If the user's achievement list is not available, no placement achievements are
                // attempted in this call.
                List<int> userAchievements = RemoteServices.Instance.UserAchievements;
                if (userAchievements != null)
                {
                    List<int> newAchievements = new List<int>();
                    // The tiers are checked nested. Every place at or below 1 is also at or below
                    // 5, 20 and 100, so each wider flag already holds whenever a narrower one
                    // does. An achievement id is queued only when it is not already in the user's
                    // list.
                    if (inTop100)
                    {
                        if (!userAchievements.Contains(321))
                        {
                            newAchievements.Add(321);
                        }
                        if (inTop20)
                        {
                            if (!userAchievements.Contains(268435777))
                            {
                                newAchievements.Add(268435777);
                            }
                            if (inTop5)
                            {
                                if (!userAchievements.Contains(536871233))
                                {
                                    newAchievements.Add(536871233);
                                }
                                if (inTop1)
                                {
                                    if (!userAchievements.Contains(1073742145))
                                    {
                                        newAchievements.Add(1073742145);
                                    }
                                }
                            }
                        }
                    }
                    // Nothing is submitted when every earned tier is already held. Otherwise all
                    // new ids go in a single testAchievements call with an empty achievement data
                    // list.
                    if (newAchievements.Count > 0)
                    {
                        GameEngine.Instance.World.testAchievements(newAchievements, new List<CommonTypes.AchievementData>(), false);
                    }
                }
            }
        }
        
        /// <summary>
        /// Returns the self-ranking at the given position in the sorted list, or null once row
        /// reaches the list's count.
        /// </summary>
        public LeaderBoardSelfRankings getLeaderboardBestRanking(int row)
        {
            if (row >= this.leaderboardSelfRankings.Count)
            {
                return null;
            }
            return this.leaderboardSelfRankings[row];
        }
        
        /// <summary>
        /// Linear search of the self-rankings for the first entry with this category code. It
        /// returns null when the player was unranked in that category in the last import.
        /// </summary>
        public LeaderBoardSelfRankings getSelfRankByCategory(int category)
        {
            for (int i = 0; i < this.leaderboardSelfRankings.Count; i++)
            {
                if (this.leaderboardSelfRankings[i].category == category)
                {
                    return this.leaderboardSelfRankings[i];
                }
            }
            return null;
        }
        
        /// <summary>
        /// Builds the bracketed score text for a category, in the form "(label : value)". The value
        /// is formatted with the "N" specifier using GameEngine.NFI, and the label comes from the
        /// localized text lookup with an English fallback.
        /// </summary>
        public string GetLeaderboardCategoryScore(int category, int value, CommonTypes.WorldData worldData)
        {
            System.Globalization.NumberFormatInfo numberFormatInfo = GameEngine.NFI;
            switch (category)
            {
                case -6:
                    {
                        return "(" + CommonTypes.SK.Text("Stats_Villages", "Villages") + " : " + value.ToString("N", numberFormatInfo) + ")";
                    }
                case -5:
                    {
                        // Rank values pack two numbers as rank times 100 plus sub-rank. For
                        // example, 1203 gives rank 12 and sub-rank 3, and 99 gives rank 0 and
                        // sub-rank 99.
                        int rank = value / 100;
                        int subRank = value % 100;
                        return "(" + CommonTypes.Rankings.getRankingName(worldData, rank, subRank, true) + ")";
                    }
                case -4:
                    {
                        return "(" + CommonTypes.SK.Text("Stats_Flags", "Flags") + " : " + value.ToString("N", numberFormatInfo) + ")";
                    }
                // Houses and factions share the points label, so -1, -2 and -3 produce the same
                // text.
                case -3:
                case -2:
                    {
                        return "(" + CommonTypes.SK.Text("Stats_Points", "Points") + " : " + value.ToString("N", numberFormatInfo) + ")";
                    }
                case -1:
                    {
                        return "(" + CommonTypes.SK.Text("Stats_Points", "Points") + " : " + value.ToString("N", numberFormatInfo) + ")";
                    }
                case 0:
                    {
                        return "(" + CommonTypes.SK.Text("Stats_Resources_Pillages", "Resources Pillaged") + " : " + value.ToString("N", numberFormatInfo) + ")";
                    }
                case 1:
                    {
                        return "(" + CommonTypes.SK.Text("Stats_Attacked_Killed", "Attackers Killed") + " : " + value.ToString("N", numberFormatInfo) + ")";
                    }
                case 2:
                    {
                        return "(" + CommonTypes.SK.Text("Stats_Buildings_Destroyed", "Buildings Destroyed") + " : " + value.ToString("N", numberFormatInfo) + ")";
                    }
                case 3:
                    {
                        return "(" + CommonTypes.SK.Text("Stats_Wolves_Killed", "Wolves Killed") + " : " + value.ToString("N", numberFormatInfo) + ")";
                    }
                case 4:
                    {
                        return "(" + CommonTypes.SK.Text("Stats_Bandits_Killed", "Bandits Killed") + " : " + value.ToString("N", numberFormatInfo) + ")";
                    }
                case 5:
                    {
                        return "(" + CommonTypes.SK.Text("Stats_AI_Killed", "AI Troops Killed") + " : " + value.ToString("N", numberFormatInfo) + ")";
                    }
                case 6:
                    {
                        return "(" + CommonTypes.SK.Text("Stats_Packets_Traded", "Packets Traded") + " : " + value.ToString("N", numberFormatInfo) + ")";
                    }
                case 7:
                    {
                        return "(" + CommonTypes.SK.Text("Stats_Packets_Foraged", "Packets Foraged") + " : " + value.ToString("N", numberFormatInfo) + ")";
                    }
                // Codes 8 to 12 all use the packets-produced label and differ only in which board
                // they come from.
                case 8:
                case 9:
                case 10:
                case 11:
                case 12:
                    {
                        return "(" + CommonTypes.SK.Text("Stats_Packets_Produced", "Packets Produced") + " : " + value.ToString("N", numberFormatInfo) + ")";
                    }
                case 13:
                    {
                        return "(" + CommonTypes.SK.Text("User_Quests_Complete", "Quests Completed") + " : " + value.ToString("N", numberFormatInfo) + ")";
                    }
                case 14:
                    {
                        return "(" + CommonTypes.SK.Text("Stats_Packets_Donated", "Packets Donated") + " : " + value.ToString("N", numberFormatInfo) + ")";
                    }
                case 15:
                    {
                        return "(" + CommonTypes.SK.Text("Stats_Villages_Captured", "Villages Captured") + " : " + value.ToString("N", numberFormatInfo) + ")";
                    }
                case 16:
                    {
                        return "(" + CommonTypes.SK.Text("Stats_Villages_Razed", "Villages Razed") + " : " + value.ToString("N", numberFormatInfo) + ")";
                    }
                case 17:
                    {
                        return "(" + CommonTypes.SK.Text("Stats_Glory_Generated", "Glory Generated") + " : " + value.ToString("N", numberFormatInfo) + ")";
                    }
                case 18:
                    {
                        return "(" + CommonTypes.SK.Text("Stats_killstreak_Generated", "Kill Streak") + " : " + value.ToString("N", numberFormatInfo) + ")";
                    }
            }
            // Any code outside -6 to 18 ends here with an ArgumentException, so callers must pass
            // a valid category code.
            throw new ArgumentException("Invalid leaderboard category: " + category);
        }
        
        /// <summary>
        /// Plain get/set wrapper over mapEditing, with no side effects.
        /// </summary>
        public bool MapEditing
        {
            get
            {
                return this.mapEditing;
            }
            set
            {
                this.mapEditing = value;
            }
        }
        
        /// <summary>
        /// Read-only access to mapDataFilename. This class has no setter for it.
        /// </summary>
        public string MapDataFilename
        {
            get
            {
                return this.mapDataFilename;
            }
        }
        
        /// <summary>
        /// Setting this to false also clears WorldEnded_message. Setting it to true leaves the
        /// message flag as it was.
        /// </summary>
        public bool WorldEnded
        {
            get
            {
                return this.worldEnded;
            }
            set
            {
                this.worldEnded = value;
                if (!this.worldEnded)
                {
                    this.worldEnded_message = false;
                }
            }
        }

        public bool WorldEnded_message {
            get {
                return this.worldEnded_message;
            }
            set {
                this.worldEnded_message = value;
            }
        }
        
        /// <summary>
        /// Exposes currentMapType, the key WorldDefaultLanguage uses to look up the map data.
        /// </summary>
        public int WorldMapType
        {
            get
            {
                return this.currentMapType;
            }
        }

        /// <summary>
        /// Derives a language code from the current map's data file name. Both sides are
        /// lower-cased before comparing, so the match ignores case. The sa file maps to "pt", and
        /// any name not listed falls back to "en".
        /// </summary>
        public string WorldDefaultLanguage
        {
            get
            {
                CommonTypes.WorldMapType mapData = GameEngine.Instance.WorldMapTypesData.getMapData(this.currentMapType);
                if (mapData.mapName.ToLower() == "uk.wmpData".ToLower())
                {
                    return "en";
                }
                if (mapData.mapName.ToLower() == "de.wmpData".ToLower())
                {
                    return "de";
                }
                if (mapData.mapName.ToLower() == "fr.wmpData".ToLower())
                {
                    return "fr";
                }
                if (mapData.mapName.ToLower() == "ru.wmpData".ToLower())
                {
                    return "ru";
                }
                if (mapData.mapName.ToLower() == "es.wmpData".ToLower())
                {
                    return "es";
                }
                if (mapData.mapName.ToLower() == "pl.wmpData".ToLower())
                {
                    return "pl";
                }
                if (mapData.mapName.ToLower() == "sa.wmpData".ToLower())
                {
                    return "pt";
                }
                if (mapData.mapName.ToLower() == "it.wmpData".ToLower())
                {
                    return "it";
                }
                if (mapData.mapName.ToLower() == "tr.wmpData".ToLower())
                {
                    return "tr";
                }
                return "en";
            }
        }
    }
}
