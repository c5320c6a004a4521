/*
 * Keeps a client-side cache of many paged leaderboards and fills it from the server on demand.
 * Each board is a SparseArray indexed by standing position, paired with a server-reported entry
 * count and a throttle timestamp. Reads go through getLeaderboardEntry, which returns a cached
 * entry, a dummy for positions past the end, or null after starting a download.
 * downloadLeaderboard and the look-higher/look-lower methods work out which nearby positions are
 * missing and request that span, and LeaderboardCallback stores the reply. Searches reuse or
 * narrow earlier cached results before asking the server, and the mode switches repeat one
 * mode-to-field mapping, so a new board needs a case in each.
 */
using UnityEngine;
using Kingdoms.Unity.Game;
using System.Collections.Generic;
using System;
using CommonTypes;

namespace Kingdoms {
	public partial class WorldMap {

		/// <summary>
		/// Drops all cached leaderboard state and clears inDownloading so a new download can start.
		/// Each board gets a new SparseArray rather than being emptied in place, so an array
		/// reference taken from getLeaderboardArray before a reset still points at the discarded
		/// data. LeaderboardCallback calls this when the server's update timestamp changes.
		/// </summary>
		public void resetLeaderboards() {

			// Cached search results are dropped as well, because the positions they list belong to
			// the old data set.
			leaderboardSearchResults = new List<LeaderBoardSearchResults>();

			// general

			leaderboard_Main = new SparseArray();
			// The rank and village boards are kept separately from leaderboard_Main, each with its
			// own count and timestamp below.
			leaderboard_MainRank = new SparseArray();
			leaderboard_MainVillages = new SparseArray();
			
			leaderboard_Factions = new SparseArray();
			leaderboard_Houses = new SparseArray();
			leaderboard_ParishFlags = new SparseArray();
			
			leaderboard_Sub_Pillager = new SparseArray();
			leaderboard_Sub_Defender = new SparseArray();
			leaderboard_Sub_Ransack = new SparseArray();
			leaderboard_Sub_Wolfsbane = new SparseArray();
			
			leaderboard_Sub_Banditkiller = new SparseArray();
			leaderboard_Sub_AIKiller = new SparseArray();
			leaderboard_Sub_Trader = new SparseArray();
			leaderboard_Sub_Forager = new SparseArray();
			
			leaderboard_Sub_Stockpiler = new SparseArray();
			leaderboard_Sub_Farmer = new SparseArray();
			
			leaderboard_Sub_Brewer = new SparseArray();
			leaderboard_Sub_Weaponsmith = new SparseArray();
			leaderboard_Sub_banquetter = new SparseArray();
			
			leaderboard_Sub_Achiever = new SparseArray();
			leaderboard_Sub_Donater = new SparseArray();

			leaderboard_Sub_Capture = new SparseArray();
			leaderboard_Sub_Raze = new SparseArray();

			leaderboard_Sub_Glory = new SparseArray();
			leaderboard_Sub_KillStreak = new SparseArray();

			// general max

			max_leaderboard_Main = -1;
			// A count of -1, as set here and on the line above, marks a board whose size the
			// server has not reported yet. getLeaderboardEntry treats it as unknown: a missing
			// position then yields null rather than the dummy entry.
			max_leaderboard_MainRank = -1;
			max_leaderboard_MainVillages = -1;

			max_leaderboard_Factions = -1;
			max_leaderboard_Houses = -1;
			max_leaderboard_ParishFlags = -1;
			 
			max_leaderboard_Sub_Pillager = -1;
			max_leaderboard_Sub_Defender = -1;
			max_leaderboard_Sub_Ransack = -1;
			max_leaderboard_Sub_Wolfsbane = -1;
			
			max_leaderboard_Sub_Banditkiller = -1;
			max_leaderboard_Sub_AIKiller = -1;
			max_leaderboard_Sub_Trader = -1;
			max_leaderboard_Sub_Forager = -1;
			
			max_leaderboard_Sub_Stockpiler = -1;
			max_leaderboard_Sub_Farmer = -1;
			
			max_leaderboard_Sub_Brewer = -1;
			max_leaderboard_Sub_Weaponsmith = -1;
			max_leaderboard_Sub_banquetter = -1;
			
			max_leaderboard_Sub_Achiever = -1;
			max_leaderboard_Sub_Donater = -1;

			max_leaderboard_Sub_Capture = -1;
			max_leaderboard_Sub_Raze = -1;

			max_leaderboard_Sub_Glory = -1;
			max_leaderboard_Sub_KillStreak = -1;

			// last Zero download

			lastZeroDownload_leaderboard_Main = DateTime.MinValue;
			// MinValue here and on the line above makes the elapsed time in getLeaderboardEntry's
			// one-minute check enormous, so the throttle does not hold back the first request
			// after a reset.
			lastZeroDownload_leaderboard_MainRank = DateTime.MinValue;
			lastZeroDownload_leaderboard_MainVillages = DateTime.MinValue;
			
			lastZeroDownload_leaderboard_Factions = DateTime.MinValue;
			lastZeroDownload_leaderboard_Houses = DateTime.MinValue;
			lastZeroDownload_leaderboard_ParishFlags = DateTime.MinValue;
			 
			lastZeroDownload_leaderboard_Sub_Pillager = DateTime.MinValue;
			lastZeroDownload_leaderboard_Sub_Defender = DateTime.MinValue;
			lastZeroDownload_leaderboard_Sub_Ransack = DateTime.MinValue;
			lastZeroDownload_leaderboard_Sub_Wolfsbane = DateTime.MinValue;
			
			lastZeroDownload_leaderboard_Sub_Banditkiller = DateTime.MinValue;
			lastZeroDownload_leaderboard_Sub_AIKiller = DateTime.MinValue;
			lastZeroDownload_leaderboard_Sub_Trader = DateTime.MinValue;
			lastZeroDownload_leaderboard_Sub_Forager = DateTime.MinValue;
			
			lastZeroDownload_leaderboard_Sub_Stockpiler = DateTime.MinValue;
			lastZeroDownload_leaderboard_Sub_Farmer = DateTime.MinValue;
			
			lastZeroDownload_leaderboard_Sub_Brewer = DateTime.MinValue;
			lastZeroDownload_leaderboard_Sub_Weaponsmith = DateTime.MinValue;
			lastZeroDownload_leaderboard_Sub_banquetter = DateTime.MinValue;
			
			lastZeroDownload_leaderboard_Sub_Achiever = DateTime.MinValue;
			lastZeroDownload_leaderboard_Sub_Donater = DateTime.MinValue;

			lastZeroDownload_leaderboard_Sub_Capture = DateTime.MinValue;
			lastZeroDownload_leaderboard_Sub_Raze = DateTime.MinValue;

			lastZeroDownload_leaderboard_Sub_Glory = DateTime.MinValue;
			lastZeroDownload_leaderboard_Sub_KillStreak = DateTime.MinValue;
			
			// booleans

			inDownloading = false;

		}

        /// <summary>
        /// Calls getLeaderboardEntry only for its side effect of starting a download when the
        /// requested position is not cached; the returned entry is discarded.
        /// </summary>
        public void DownloadSectionOfLeaderboard(int mode, int position, int pageSize)
        {
            getLeaderboardEntry(mode, position, pageSize);
        }


		/// <summary>
		/// Returns the cached entry at position for the given board, the shared dummy entry when
		/// position lies past the reported count, and null whenever nothing is available yet. A
		/// null result may also have started a download, so callers are expected to ask again once
		/// LeaderboardCallback has filled the array.
		/// </summary>
		public LeaderBoardEntryData getLeaderboardEntry(int mode, int position, int pageSize) {

			DateTime lastDownload = DateTime.MinValue;
			int maxEntries = -1;
			SparseArray currentArray = null;

			// A mode that matches no case leaves currentArray null, and the method falls through
			// to return null without contacting the server.
			switch (mode) {
			case LB_MAIN:
				currentArray = leaderboard_Main;
				maxEntries = max_leaderboard_Main;
				lastDownload = lastZeroDownload_leaderboard_Main;
				break;
			case LB_FACTIONS:
				currentArray = leaderboard_Factions;
				maxEntries = max_leaderboard_Factions;
				lastDownload = lastZeroDownload_leaderboard_Factions;
				break;
			case LB_HOUSES:
				currentArray = leaderboard_Houses;
				maxEntries = max_leaderboard_Houses;
				lastDownload = lastZeroDownload_leaderboard_Houses;
				break;
			case LB_PARISHFLAGS:
				currentArray = leaderboard_ParishFlags;
				maxEntries = max_leaderboard_ParishFlags;
				lastDownload = lastZeroDownload_leaderboard_ParishFlags;
				break;
			case LB_MAIN_RANK:
				currentArray = leaderboard_MainRank;
				maxEntries = max_leaderboard_MainRank;
				lastDownload = lastZeroDownload_leaderboard_MainRank;
				break;
			case LB_MAIN_VILLAGES:
				currentArray = leaderboard_MainVillages;
				maxEntries = max_leaderboard_MainVillages;
				lastDownload = lastZeroDownload_leaderboard_MainVillages;
				break;
			case LB_SUB_PILLAGER:
				currentArray = leaderboard_Sub_Pillager;
				maxEntries = max_leaderboard_Sub_Pillager;
				lastDownload = lastZeroDownload_leaderboard_Sub_Pillager;
				break;
			case LB_SUB_DEFENDER:
				currentArray = leaderboard_Sub_Defender;
				maxEntries = max_leaderboard_Sub_Defender;
				lastDownload = lastZeroDownload_leaderboard_Sub_Defender;
				break;
			case LB_SUB_RANSACK:
				currentArray = leaderboard_Sub_Ransack;
				maxEntries = max_leaderboard_Sub_Ransack;
				lastDownload = lastZeroDownload_leaderboard_Sub_Ransack;
				break;
			case LB_SUB_WOLFSBANE:
				currentArray = leaderboard_Sub_Wolfsbane;
				maxEntries = max_leaderboard_Sub_Wolfsbane;
				lastDownload = lastZeroDownload_leaderboard_Sub_Wolfsbane;
				break;
			case LB_SUB_BANDITKILLER:
				currentArray = leaderboard_Sub_Banditkiller;
				maxEntries = max_leaderboard_Sub_Banditkiller;
				lastDownload = lastZeroDownload_leaderboard_Sub_Banditkiller;
				break;
			case LB_SUB_AIKILLER:
				currentArray = leaderboard_Sub_AIKiller;
				maxEntries = max_leaderboard_Sub_AIKiller;
				lastDownload = lastZeroDownload_leaderboard_Sub_AIKiller;
				break;
			case LB_SUB_TRADER:
				currentArray = leaderboard_Sub_Trader;
				maxEntries = max_leaderboard_Sub_Trader;
				lastDownload = lastZeroDownload_leaderboard_Sub_Trader;
				break;
			case LB_SUB_FORAGER:
				currentArray = leaderboard_Sub_Forager;
				maxEntries = max_leaderboard_Sub_Forager;
				lastDownload = lastZeroDownload_leaderboard_Sub_Forager;
				break;
			case LB_SUB_STOCKPILER:
				currentArray = leaderboard_Sub_Stockpiler;
				maxEntries = max_leaderboard_Sub_Stockpiler;
				lastDownload = lastZeroDownload_leaderboard_Sub_Stockpiler;
				break;
			case LB_SUB_FARMER:
				currentArray = leaderboard_Sub_Farmer;
				maxEntries = max_leaderboard_Sub_Farmer;
				lastDownload = lastZeroDownload_leaderboard_Sub_Farmer;
				break;
			case LB_SUB_BREWER:
				currentArray = leaderboard_Sub_Brewer;
				maxEntries = max_leaderboard_Sub_Brewer;
				lastDownload = lastZeroDownload_leaderboard_Sub_Brewer;
				break;
			case LB_SUB_WEAPONSMITH:
				currentArray = leaderboard_Sub_Weaponsmith;
				maxEntries = max_leaderboard_Sub_Weaponsmith;
				lastDownload = lastZeroDownload_leaderboard_Sub_Weaponsmith;
				break;
			case LB_SUB_BANQUETTER:
				currentArray = leaderboard_Sub_banquetter;
				maxEntries = max_leaderboard_Sub_banquetter;
				lastDownload = lastZeroDownload_leaderboard_Sub_banquetter;
				break;
			case LB_SUB_ACHIEVER:
				currentArray = leaderboard_Sub_Achiever;
				maxEntries = max_leaderboard_Sub_Achiever;
				lastDownload = lastZeroDownload_leaderboard_Sub_Achiever;
				break;
			case LB_SUB_DONATER:
				currentArray = leaderboard_Sub_Donater;
				maxEntries = max_leaderboard_Sub_Donater;
				lastDownload = lastZeroDownload_leaderboard_Sub_Donater;
				break;
			case LB_SUB_CAPTURE:
				currentArray = leaderboard_Sub_Capture;
				maxEntries = max_leaderboard_Sub_Capture;
				lastDownload = lastZeroDownload_leaderboard_Sub_Capture;
				break;
			case LB_SUB_RAZE:
				currentArray = leaderboard_Sub_Raze;
				maxEntries = max_leaderboard_Sub_Raze;
				lastDownload = lastZeroDownload_leaderboard_Sub_Raze;
				break;
			case LB_SUB_GLORY:
				currentArray = leaderboard_Sub_Glory;
				maxEntries = max_leaderboard_Sub_Glory;
				lastDownload = lastZeroDownload_leaderboard_Sub_Glory;
				break;
			case LB_SUB_KILLSTREAK:
				currentArray = leaderboard_Sub_KillStreak;
				maxEntries = max_leaderboard_Sub_KillStreak;
				lastDownload = lastZeroDownload_leaderboard_Sub_KillStreak;
				break;
			}

			if (currentArray != null) {

				// For a board whose count is still unknown (-1) or zero, a call within one minute
				// of its lastZeroDownload time returns null at once instead of requesting again.
				// Boards with a positive count skip this check.
				if (maxEntries <= 0) {
                    if ((DateTime.Now - lastDownload).TotalMinutes < 1) // 1 minute timeout
					{
                        return null;
					}
                }

				// An empty board is first loaded with position -1, which downloadLeaderboard sends
				// as a -1 to -1 request instead of a window around a position. The requested
				// position is ignored until that reply arrives.
				if (currentArray.Count == 0) {
					downloadLeaderboard(currentArray, mode, -1, pageSize);
					return null;
				}

				if (position < 0) {
					return null;
				}

				// A missing entry is handled by comparing its position with the reported count.
				// With maxEntries 100, a missing position 50 starts a download and returns null,
				// while position 150 returns the dummy. With maxEntries -1, any position of 0 or
				// more fails the first test and then gets null, because the count is unknown.
				if (currentArray[position] == null) {
					
					if (position <= maxEntries) {
						// downloadLeaderboard does nothing while another request is in flight, so
						// repeated calls for the same gap do not queue extra requests.
						downloadLeaderboard(currentArray, mode, position, pageSize);
						return null;
					} else {

						if (maxEntries >= 0) {
							// One dummy instance is created lazily and shared by every
							// out-of-range result, so changing its fields would affect all of
							// them.
							if (dummyEntry == null) {
								dummyEntry = new LeaderBoardEntryData();
								dummyEntry.dummy = true;
							}
							return dummyEntry;
						} else {
							return null;
						}
					}

				} else {
					return (LeaderBoardEntryData)currentArray[position];
				}


			}

			return null;

		}

		/// <summary>
		/// Prefetches the rows above position, meaning lower standing numbers. It scans upward one
		/// step at a time and requests the missing span, unless enough cached rows are found above
		/// before any gap.
		/// </summary>
		public void leaderboardLookHigher(int mode, int position, int pageSize) {

			// An unknown mode gives a null array here, and the indexing below does not check for
			// it.
			SparseArray currentArray = getLeaderboardArray(mode);

			int minPosition = position;
			int maxPosition = position;

			bool missingEntries = false;
            int i = 1;

			// Example with pageSize 10: steps i = 1, 2, and so on test positions position-1,
			// position-2, and so on, up to READ_AROUND_RANGE + pageSize - 1 steps.
			for(; i<READ_AROUND_RANGE + pageSize; i++) {

				int curPre = position - i;
				// Positions below 1 are clamped to 1, so near the top of the board the remaining
				// steps all test position 1 again.
				if (curPre < 1) {
					curPre = 1;
				}

				if (currentArray[curPre] != null) { // already have
					// If the first pageSize + 5 rows above are all cached, no request is needed.
					// With pageSize 10 and position 50, rows 49 down to 35 being present ends the
					// method at i = 15.
					if (i >= pageSize + 5 && !missingEntries) {
						return;
					}
				} else {
					if (!missingEntries) {
						// The first gap fixes maxPosition, the gap nearest to position. Each later
						// gap moves minPosition further up, so the request spans from the farthest
						// gap to the nearest, including any cached rows between them.
						minPosition = maxPosition = curPre;
						missingEntries = true;
					} else {
						minPosition = curPre;
					}
				}

			}

			// minPosition still equals position when no gap was seen. It also does when position
			// is 1 and row 1 is missing, because the clamp makes the only gap position itself, so
			// nothing is requested.
			if (minPosition == position) {
				return;
			}

			// Sends the request directly, without setting or checking inDownloading or registering
			// the callback the way downloadLeaderboard does.
			RemoteServices.Instance.LeaderBoard(mode, minPosition, maxPosition, leaderboardLastUpdateTime);
		}
		
		/// <summary>
		/// Mirror of leaderboardLookHigher for the rows below the visible page. Gaps found going
		/// down extend maxPosition instead of minPosition.
		/// </summary>
		public void leaderboardLookLower(int mode, int position, int pageSize) {

			// The scan starts from the bottom of the visible page. For example, position 40 with
			// pageSize 10 starts at 50 and tests 51, 52, and so on.
			position = position + pageSize;
			
			SparseArray currentArray = getLeaderboardArray(mode);
			// The reported count bounds the scan. While it is still -1, every tested position is
			// clamped to -1.
			int maxEntries = getMaxLeaderboardEntries(mode);
			
			int minPosition = position;
			int maxPosition = position;
			
			bool missingEntries = false;
			int i = 1;
			
			for(; i<READ_AROUND_RANGE + pageSize; i++) {
				
				int curPre = position + i;
				// Positions past the reported count are clamped to it. With maxEntries 100 and a
				// start of 95, steps from i = 5 onward all test row 100.
				if (curPre >= maxEntries) {
					curPre = maxEntries;
				}
				
				if (currentArray[curPre] != null) { // already have
					// Same early exit as the upward scan: pageSize + 5 cached rows below with no
					// gap means nothing needs fetching.
					if (i >= pageSize + 5 && !missingEntries) {
						return;
					}
				} else {
					if (!missingEntries) {
						minPosition = maxPosition = curPre;
						missingEntries = true;
					} else {
						// Later gaps lie further down, so they push maxPosition while minPosition
						// stays at the first gap found.
						maxPosition = curPre;
					}
				}
				
			}
			
			// No gap was found, or the only gap was the start position itself, for example when
			// the page already ends at the last counted row.
			if (minPosition == position) {
				return;
			}
			
			RemoteServices.Instance.LeaderBoard(mode, minPosition, maxPosition, leaderboardLastUpdateTime);
		}
		
		/// <summary>
		/// Server-reported time of the data now cached. It is sent with every leaderboard and
		/// search request, and a change in it makes LeaderboardCallback wipe the caches.
		/// </summary>
		public DateTime getLastLeaderboardUpdate() {
			
			return leaderboardLastUpdateTime;
		}
		
		/// <summary>
		/// True while a page download started by downloadLeaderboard or a server search is pending.
		/// </summary>
		public bool downloadingLeaderboard() {
			return (inDownloading || inLeaderboardSearch);
		}
		
		/// <summary>
		/// Starts one page request for a board and marks it in flight. With a negative position it
		/// asks for -1 to -1. Otherwise it widens a window around position over the neighbouring
		/// rows that are not cached, and sends that range.
		/// </summary>
		public void downloadLeaderboard(SparseArray currentArray, int mode, int position, int pageSize) {

			// Only one download runs at a time. inDownloading stays set until LeaderboardCallback
			// or resetLeaderboards clears it, and calls made meanwhile do nothing.
			if (!inDownloading) {
				
				inDownloading = true;

                // The callback is registered before each request so the reply is routed to
                // LeaderboardCallback.
                RemoteServices.Instance.set_LeaderBoard_UserCallBack(LeaderboardCallback);
				
				if (position < 0) {

					RemoteServices.Instance.LeaderBoard(mode, -1, -1, leaderboardLastUpdateTime);
				} else {

					int minPosition = position;
					int maxPosition = position;
				
					bool missingTop = false;
					bool missingBottom = false;
				
					// Each step tests one row above (curPre, clamped to 1) and one row below
					// (curPost) of position. Position itself is always in the range, since the
					// caller asks only for an uncached position.
					for(int i=1; i<READ_AROUND_RANGE + pageSize; i++) {
					
						int curPre = position - i;
						if (curPre < 1) {
							curPre = 1;
						}
					
						int curPost = position + i;
					
						// Upward growth stops at the first cached row above. For example, if row
						// position-1 is cached, minPosition stays at position.
						if (!missingTop) {
							if (currentArray[curPre] != null) {
								missingTop = true;
							} else {
								minPosition = curPre;
							}
						}
					
						if (!missingBottom) {
							// Downward, cached rows within the first pageSize + 1 steps are
							// stepped over, so gaps just beyond them still extend maxPosition.
							// With position 20 and pageSize 10, rows 21 to 30 missing and rows 31
							// and 32 cached: row 31 (i = 11) does not stop the scan, row 32 (i =
							// 12) does, and 20 to 30 is requested.
							if (currentArray[curPost] != null) {
								if (i > pageSize + 1) {
									missingBottom = true;
								}
							} else {
								// curPost is not clamped to the reported count, so maxPosition can
								// go past the last row.
								maxPosition = curPost;
							}
						}

                    }
	
					RemoteServices.Instance.LeaderBoard(mode, minPosition, maxPosition, leaderboardLastUpdateTime);
				}
			}
		}
		

		/// <summary>
		/// Applies a leaderboard reply: it checks the server's data timestamp, imports the player's
		/// own standings, records the board's entry count and imports the returned rows.
		/// </summary>
		public void LeaderboardCallback(LeaderBoard_ReturnType returnData) {

			// Cleared before the success test, so a failed reply also lets the next
			// downloadLeaderboard call send a new request.
			inDownloading = false;
			
			if (returnData.Success) {

				// A new server timestamp means cached pages belong to an older data set. Wiping
				// happens only when a timestamp was already held; the first reply after a reset
				// just stores it.
				if (returnData.lastUpdate != leaderboardLastUpdateTime) {
					if (leaderboardLastUpdateTime != DateTime.MinValue) {
						// recalculate leaderboards
						resetLeaderboards();
					}
					leaderboardLastUpdateTime = returnData.lastUpdate;
				}

				if (returnData.ownStandings != null) {
					importStandings(returnData.ownStandings);
				}

				// The board is looked up only after any reset above, so the rows are imported into
				// the fresh arrays rather than the discarded ones.
				int maxValue = returnData.maxValue;
				SparseArray currentArray = null;
				
				switch (returnData.leaderboardType) {
				case LB_MAIN:
					currentArray = leaderboard_Main;
					max_leaderboard_Main = maxValue;
					break;
				case LB_FACTIONS:
					currentArray = leaderboard_Factions;
					max_leaderboard_Factions = maxValue;
					break;
				case LB_HOUSES:
					currentArray = leaderboard_Houses;
					max_leaderboard_Houses = maxValue;
					break;
				case LB_PARISHFLAGS:
					currentArray = leaderboard_ParishFlags;
					max_leaderboard_ParishFlags = maxValue;
					break;
				case LB_MAIN_RANK:
					currentArray = leaderboard_MainRank;
					max_leaderboard_MainRank = maxValue;
					break;
				case LB_MAIN_VILLAGES:
					currentArray = leaderboard_MainVillages;
					max_leaderboard_MainVillages = maxValue;
					break;
				case LB_SUB_PILLAGER:
					currentArray = leaderboard_Sub_Pillager;
					max_leaderboard_Sub_Pillager = maxValue;
					break;
				case LB_SUB_DEFENDER:
					currentArray = leaderboard_Sub_Defender;
					max_leaderboard_Sub_Defender = maxValue;
					break;
				case LB_SUB_RANSACK:
					currentArray = leaderboard_Sub_Ransack;
					max_leaderboard_Sub_Ransack = maxValue;
					break;
				case LB_SUB_WOLFSBANE:
					currentArray = leaderboard_Sub_Wolfsbane;
					max_leaderboard_Sub_Wolfsbane = maxValue;
					break;
				case LB_SUB_BANDITKILLER:
					currentArray = leaderboard_Sub_Banditkiller;
					max_leaderboard_Sub_Banditkiller = maxValue;
					break;
				case LB_SUB_AIKILLER:
					currentArray = leaderboard_Sub_AIKiller;
					max_leaderboard_Sub_AIKiller = maxValue;
					break;
				case LB_SUB_TRADER:
					currentArray = leaderboard_Sub_Trader;
					max_leaderboard_Sub_Trader = maxValue;
					break;
				case LB_SUB_FORAGER:
					currentArray = leaderboard_Sub_Forager;
					max_leaderboard_Sub_Forager = maxValue;
					break;
				case LB_SUB_STOCKPILER:
					currentArray = leaderboard_Sub_Stockpiler;
					max_leaderboard_Sub_Stockpiler = maxValue;
					break;
				case LB_SUB_FARMER:
					currentArray = leaderboard_Sub_Farmer;
					max_leaderboard_Sub_Farmer = maxValue;
					break;
				case LB_SUB_BREWER:
					currentArray = leaderboard_Sub_Brewer;
					max_leaderboard_Sub_Brewer = maxValue;
					break;
				case LB_SUB_WEAPONSMITH:
					currentArray = leaderboard_Sub_Weaponsmith;
					max_leaderboard_Sub_Weaponsmith = maxValue;
					break;
				case LB_SUB_BANQUETTER:
					currentArray = leaderboard_Sub_banquetter;
					max_leaderboard_Sub_banquetter = maxValue;
					break;
				case LB_SUB_ACHIEVER:
					currentArray = leaderboard_Sub_Achiever;
					max_leaderboard_Sub_Achiever = maxValue;
					break;
				case LB_SUB_DONATER:
					currentArray = leaderboard_Sub_Donater;
					max_leaderboard_Sub_Donater = maxValue;
					break;
				case LB_SUB_CAPTURE:
					currentArray = leaderboard_Sub_Capture;
					max_leaderboard_Sub_Capture = maxValue;
					break;
				case LB_SUB_RAZE:
					currentArray = leaderboard_Sub_Raze;
					max_leaderboard_Sub_Raze = maxValue;
					break;
				case LB_SUB_GLORY:
					currentArray = leaderboard_Sub_Glory;
					max_leaderboard_Sub_Glory = maxValue;
					break;
				case LB_SUB_KILLSTREAK:
					currentArray = leaderboard_Sub_KillStreak;
					max_leaderboard_Sub_KillStreak = maxValue;
					break;
				}

				// All five result lists are passed along with the type; importLeaderboardData
				// receives a null array for a type that matched no case.
				importLeaderboardData(currentArray,
				                      returnData.leaderboardType,
				                      returnData.mainLeaderboard,
				                      returnData.subLeaderboard,
				                      returnData.parishLeaderboard,
				                      returnData.houseLeaderboard,
				                      returnData.factionLeaderboard);
			}
		}
		

		/// <summary>
		/// Reports whether any row of the board is cached. Unknown modes give false, and the
		/// reported count plays no part in the result.
		/// </summary>
		public bool isLeaderboardCategoryPopulated(int mode) {
			
			int maxEntries = -1;
			SparseArray currentArray = null;
			
			switch (mode) {
			case LB_MAIN:
				currentArray = leaderboard_Main;
				maxEntries = max_leaderboard_Main;
				break;
			case LB_FACTIONS:
				currentArray = leaderboard_Factions;
				maxEntries = max_leaderboard_Factions;
				break;
			case LB_HOUSES:
				currentArray = leaderboard_Houses;
				maxEntries = max_leaderboard_Houses;
				break;
			case LB_PARISHFLAGS:
				currentArray = leaderboard_ParishFlags;
				maxEntries = max_leaderboard_ParishFlags;
				break;
			case LB_MAIN_RANK:
				currentArray = leaderboard_MainRank;
				maxEntries = max_leaderboard_MainRank;
				break;
			case LB_MAIN_VILLAGES:
				currentArray = leaderboard_MainVillages;
				maxEntries = max_leaderboard_MainVillages;
				break;
			case LB_SUB_PILLAGER:
				currentArray = leaderboard_Sub_Pillager;
				maxEntries = max_leaderboard_Sub_Pillager;
				break;
			case LB_SUB_DEFENDER:
				currentArray = leaderboard_Sub_Defender;
				maxEntries = max_leaderboard_Sub_Defender;
				break;
			case LB_SUB_RANSACK:
				currentArray = leaderboard_Sub_Ransack;
				maxEntries = max_leaderboard_Sub_Ransack;
				break;
			case LB_SUB_WOLFSBANE:
				currentArray = leaderboard_Sub_Wolfsbane;
				maxEntries = max_leaderboard_Sub_Wolfsbane;
				break;
			case LB_SUB_BANDITKILLER:
				currentArray = leaderboard_Sub_Banditkiller;
				maxEntries = max_leaderboard_Sub_Banditkiller;
				break;
			case LB_SUB_AIKILLER:
				currentArray = leaderboard_Sub_AIKiller;
				maxEntries = max_leaderboard_Sub_AIKiller;
				break;
			case LB_SUB_TRADER:
				currentArray = leaderboard_Sub_Trader;
				maxEntries = max_leaderboard_Sub_Trader;
				break;
			case LB_SUB_FORAGER:
				currentArray = leaderboard_Sub_Forager;
				maxEntries = max_leaderboard_Sub_Forager;
				break;
			case LB_SUB_STOCKPILER:
				currentArray = leaderboard_Sub_Stockpiler;
				maxEntries = max_leaderboard_Sub_Stockpiler;
				break;
			case LB_SUB_FARMER:
				currentArray = leaderboard_Sub_Farmer;
				maxEntries = max_leaderboard_Sub_Farmer;
				break;
			case LB_SUB_BREWER:
				currentArray = leaderboard_Sub_Brewer;
				maxEntries = max_leaderboard_Sub_Brewer;
				break;
			case LB_SUB_WEAPONSMITH:
				currentArray = leaderboard_Sub_Weaponsmith;
				maxEntries = max_leaderboard_Sub_Weaponsmith;
				break;
			case LB_SUB_BANQUETTER:
				currentArray = leaderboard_Sub_banquetter;
				maxEntries = max_leaderboard_Sub_banquetter;
				break;
			case LB_SUB_ACHIEVER:
				currentArray = leaderboard_Sub_Achiever;
				maxEntries = max_leaderboard_Sub_Achiever;
				break;
			case LB_SUB_DONATER:
				currentArray = leaderboard_Sub_Donater;
				maxEntries = max_leaderboard_Sub_Donater;
				break;
			case LB_SUB_CAPTURE:
				currentArray = leaderboard_Sub_Capture;
				maxEntries = max_leaderboard_Sub_Capture;
				break;
			case LB_SUB_RAZE:
				currentArray = leaderboard_Sub_Raze;
				maxEntries = max_leaderboard_Sub_Raze;
				break;
			case LB_SUB_GLORY:
				currentArray = leaderboard_Sub_Glory;
				maxEntries = max_leaderboard_Sub_Glory;
				break;
			case LB_SUB_KILLSTREAK:
				currentArray = leaderboard_Sub_KillStreak;
				maxEntries = max_leaderboard_Sub_KillStreak;
				break;
			}
			
			if (currentArray != null) {

				if (currentArray.Count > 0) {
					
					return true;
				} else {
					
					return false;
				}
			} else {
				
				return false;
			}
		}
		
		/// <summary>
		/// Returns the standing of the current player, or the player's group, in the cached rows of
		/// a board, or 1 when no cached row matches. Only downloaded rows are searched, so a player
		/// outside the cached pages also gets 1.
		/// </summary>
		public int findSelfInLeaderboard(int mode) {
			
			// Most boards are keyed by user ID; the faction, house and parish cases below replace
			// it with their own ID.
			int userID = RemoteServices.Instance.UserID;
            
            SparseArray currentArray = null;
            
            switch (mode)
            {
            case LB_MAIN:
                currentArray = leaderboard_Main;
                break;
            case LB_FACTIONS:
                currentArray = leaderboard_Factions;
                userID = RemoteServices.Instance.UserFactionID;
                break;
            case LB_HOUSES:
                currentArray = leaderboard_Houses;
                // The house ID comes from the world's getHouse lookup for the user's faction ID.
                userID = GameEngine.Instance.World.getHouse(RemoteServices.Instance.UserFactionID);
                break;
            case LB_PARISHFLAGS:
                currentArray = leaderboard_ParishFlags;
                // Parish ID 1 stays in use if no village below yields a parish.
                userID = 1;
				int selectedVillageID = InterfaceMgr.Instance.getSelectedMenuVillage();
				// A capital that is a region capital gives its own parish. Any other capital is
				// skipped in favour of the parish of the first of the user's villages that is not
				// a capital.
				if (isCapital(selectedVillageID))
				{
					if (isRegionCapital(selectedVillageID))
					{
						userID = getParishFromVillageID(selectedVillageID);
					}
					else
					{
						List<int> uvids = getUserVillageIDList();
						if (uvids.Count > 0)
						{
							foreach(int uvid in uvids)
							{
								if (isCapital(uvid) == false)
								{
                                    userID = getParishFromVillageID(uvid);
									break;
								}
							}
						}
					}
				}
				else
				{
					userID = getParishFromVillageID(selectedVillageID);
				}
                break;
            case LB_MAIN_RANK:
                currentArray = leaderboard_MainRank;
                break;
            case LB_MAIN_VILLAGES:
                currentArray = leaderboard_MainVillages;
                break;
            case LB_SUB_PILLAGER:
                currentArray = leaderboard_Sub_Pillager;
                break;
            case LB_SUB_DEFENDER:
                currentArray = leaderboard_Sub_Defender;
                break;
            case LB_SUB_RANSACK:
                currentArray = leaderboard_Sub_Ransack;
                break;
            case LB_SUB_WOLFSBANE:
                currentArray = leaderboard_Sub_Wolfsbane;
                break;
            case LB_SUB_BANDITKILLER:
                currentArray = leaderboard_Sub_Banditkiller;
                break;
            case LB_SUB_AIKILLER:
                currentArray = leaderboard_Sub_AIKiller;
                break;
            case LB_SUB_TRADER:
                currentArray = leaderboard_Sub_Trader;
                break;
            case LB_SUB_FORAGER:
                currentArray = leaderboard_Sub_Forager;
                break;
            case LB_SUB_STOCKPILER:
                currentArray = leaderboard_Sub_Stockpiler;
                break;
            case LB_SUB_FARMER:
                currentArray = leaderboard_Sub_Farmer;
                break;
            case LB_SUB_BREWER:
                currentArray = leaderboard_Sub_Brewer;
                break;
            case LB_SUB_WEAPONSMITH:
                currentArray = leaderboard_Sub_Weaponsmith;
                break;
            case LB_SUB_BANQUETTER:
                currentArray = leaderboard_Sub_banquetter;
                break;
            case LB_SUB_ACHIEVER:
                currentArray = leaderboard_Sub_Achiever;
                break;
            case LB_SUB_DONATER:
                currentArray = leaderboard_Sub_Donater;
                break;
            case LB_SUB_CAPTURE:
                currentArray = leaderboard_Sub_Capture;
                break;
            case LB_SUB_RAZE:
                currentArray = leaderboard_Sub_Raze;
                break;
            case LB_SUB_GLORY:
                currentArray = leaderboard_Sub_Glory;
                break;
            case LB_SUB_KILLSTREAK:
                currentArray = leaderboard_Sub_KillStreak;
                break;
            }
            
            // Linear scan of the cached entries; the first entry whose entryID equals the chosen
            // ID gives the standing.
            foreach (LeaderBoardEntryData lbEntry in currentArray)
            {
                if (lbEntry.entryID == userID)
                {
					int standing = lbEntry.standing;

                    return standing;

                }
            }

			return 1;
		}
		
		/// <summary>
		/// Returns the entry count last reported by the server for the board, or -1 when the mode
		/// is unknown or no count has been received since the last reset.
		/// </summary>
		public int getMaxLeaderboardEntries(int mode) {
			
			int maxEntries = -1;
			SparseArray currentArray = null;
			
			switch (mode) {
			case LB_MAIN:
				currentArray = leaderboard_Main;
				maxEntries = max_leaderboard_Main;
				break;
			case LB_FACTIONS:
				currentArray = leaderboard_Factions;
				maxEntries = max_leaderboard_Factions;
				break;
			case LB_HOUSES:
				currentArray = leaderboard_Houses;
				maxEntries = max_leaderboard_Houses;
				break;
			case LB_PARISHFLAGS:
				currentArray = leaderboard_ParishFlags;
				maxEntries = max_leaderboard_ParishFlags;
				break;
			case LB_MAIN_RANK:
				currentArray = leaderboard_MainRank;
				maxEntries = max_leaderboard_MainRank;
				break;
			case LB_MAIN_VILLAGES:
				currentArray = leaderboard_MainVillages;
				maxEntries = max_leaderboard_MainVillages;
				break;
			case LB_SUB_PILLAGER:
				currentArray = leaderboard_Sub_Pillager;
				maxEntries = max_leaderboard_Sub_Pillager;
				break;
			case LB_SUB_DEFENDER:
				currentArray = leaderboard_Sub_Defender;
				maxEntries = max_leaderboard_Sub_Defender;
				break;
			case LB_SUB_RANSACK:
				currentArray = leaderboard_Sub_Ransack;
				maxEntries = max_leaderboard_Sub_Ransack;
				break;
			case LB_SUB_WOLFSBANE:
				currentArray = leaderboard_Sub_Wolfsbane;
				maxEntries = max_leaderboard_Sub_Wolfsbane;
				break;
			case LB_SUB_BANDITKILLER:
				currentArray = leaderboard_Sub_Banditkiller;
				maxEntries = max_leaderboard_Sub_Banditkiller;
				break;
			case LB_SUB_AIKILLER:
				currentArray = leaderboard_Sub_AIKiller;
				maxEntries = max_leaderboard_Sub_AIKiller;
				break;
			case LB_SUB_TRADER:
				currentArray = leaderboard_Sub_Trader;
				maxEntries = max_leaderboard_Sub_Trader;
				break;
			case LB_SUB_FORAGER:
				currentArray = leaderboard_Sub_Forager;
				maxEntries = max_leaderboard_Sub_Forager;
				break;
			case LB_SUB_STOCKPILER:
				currentArray = leaderboard_Sub_Stockpiler;
				maxEntries = max_leaderboard_Sub_Stockpiler;
				break;
			case LB_SUB_FARMER:
				currentArray = leaderboard_Sub_Farmer;
				maxEntries = max_leaderboard_Sub_Farmer;
				break;
			case LB_SUB_BREWER:
				currentArray = leaderboard_Sub_Brewer;
				maxEntries = max_leaderboard_Sub_Brewer;
				break;
			case LB_SUB_WEAPONSMITH:
				currentArray = leaderboard_Sub_Weaponsmith;
				maxEntries = max_leaderboard_Sub_Weaponsmith;
				break;
			case LB_SUB_BANQUETTER:
				currentArray = leaderboard_Sub_banquetter;
				maxEntries = max_leaderboard_Sub_banquetter;
				break;
			case LB_SUB_ACHIEVER:
				currentArray = leaderboard_Sub_Achiever;
				maxEntries = max_leaderboard_Sub_Achiever;
				break;
			case LB_SUB_DONATER:
				currentArray = leaderboard_Sub_Donater;
				maxEntries = max_leaderboard_Sub_Donater;
				break;
			case LB_SUB_CAPTURE:
				currentArray = leaderboard_Sub_Capture;
				maxEntries = max_leaderboard_Sub_Capture;
				break;
			case LB_SUB_RAZE:
				currentArray = leaderboard_Sub_Raze;
				maxEntries = max_leaderboard_Sub_Raze;
				break;
			case LB_SUB_GLORY:
				currentArray = leaderboard_Sub_Glory;
				maxEntries = max_leaderboard_Sub_Glory;
				break;
			case LB_SUB_KILLSTREAK:
				currentArray = leaderboard_Sub_KillStreak;
				maxEntries = max_leaderboard_Sub_KillStreak;
				break;
			}
			
			return maxEntries;
		}

		/// <summary>
		/// Returns the live SparseArray for a board, or null for an unknown mode. The reference
		/// goes stale after resetLeaderboards replaces the arrays.
		/// </summary>
		public SparseArray getLeaderboardArray(int mode) {
			
			int maxEntries = -1;
			SparseArray currentArray = null;
			
			switch (mode) {
			case LB_MAIN:
				currentArray = leaderboard_Main;
				maxEntries = max_leaderboard_Main;
				break;
			case LB_FACTIONS:
				currentArray = leaderboard_Factions;
				maxEntries = max_leaderboard_Factions;
				break;
			case LB_HOUSES:
				currentArray = leaderboard_Houses;
				maxEntries = max_leaderboard_Houses;
				break;
			case LB_PARISHFLAGS:
				currentArray = leaderboard_ParishFlags;
				maxEntries = max_leaderboard_ParishFlags;
				break;
			case LB_MAIN_RANK:
				currentArray = leaderboard_MainRank;
				maxEntries = max_leaderboard_MainRank;
				break;
			case LB_MAIN_VILLAGES:
				currentArray = leaderboard_MainVillages;
				maxEntries = max_leaderboard_MainVillages;
				break;
			case LB_SUB_PILLAGER:
				currentArray = leaderboard_Sub_Pillager;
				maxEntries = max_leaderboard_Sub_Pillager;
				break;
			case LB_SUB_DEFENDER:
				currentArray = leaderboard_Sub_Defender;
				maxEntries = max_leaderboard_Sub_Defender;
				break;
			case LB_SUB_RANSACK:
				currentArray = leaderboard_Sub_Ransack;
				maxEntries = max_leaderboard_Sub_Ransack;
				break;
			case LB_SUB_WOLFSBANE:
				currentArray = leaderboard_Sub_Wolfsbane;
				maxEntries = max_leaderboard_Sub_Wolfsbane;
				break;
			case LB_SUB_BANDITKILLER:
				currentArray = leaderboard_Sub_Banditkiller;
				maxEntries = max_leaderboard_Sub_Banditkiller;
				break;
			case LB_SUB_AIKILLER:
				currentArray = leaderboard_Sub_AIKiller;
				maxEntries = max_leaderboard_Sub_AIKiller;
				break;
			case LB_SUB_TRADER:
				currentArray = leaderboard_Sub_Trader;
				maxEntries = max_leaderboard_Sub_Trader;
				break;
			case LB_SUB_FORAGER:
				currentArray = leaderboard_Sub_Forager;
				maxEntries = max_leaderboard_Sub_Forager;
				break;
			case LB_SUB_STOCKPILER:
				currentArray = leaderboard_Sub_Stockpiler;
				maxEntries = max_leaderboard_Sub_Stockpiler;
				break;
			case LB_SUB_FARMER:
				currentArray = leaderboard_Sub_Farmer;
				maxEntries = max_leaderboard_Sub_Farmer;
				break;
			case LB_SUB_BREWER:
				currentArray = leaderboard_Sub_Brewer;
				maxEntries = max_leaderboard_Sub_Brewer;
				break;
			case LB_SUB_WEAPONSMITH:
				currentArray = leaderboard_Sub_Weaponsmith;
				maxEntries = max_leaderboard_Sub_Weaponsmith;
				break;
			case LB_SUB_BANQUETTER:
				currentArray = leaderboard_Sub_banquetter;
				maxEntries = max_leaderboard_Sub_banquetter;
				break;
			case LB_SUB_ACHIEVER:
				currentArray = leaderboard_Sub_Achiever;
				maxEntries = max_leaderboard_Sub_Achiever;
				break;
			case LB_SUB_DONATER:
				currentArray = leaderboard_Sub_Donater;
				maxEntries = max_leaderboard_Sub_Donater;
				break;
			case LB_SUB_CAPTURE:
				currentArray = leaderboard_Sub_Capture;
				maxEntries = max_leaderboard_Sub_Capture;
				break;
			case LB_SUB_RAZE:
				currentArray = leaderboard_Sub_Raze;
				maxEntries = max_leaderboard_Sub_Raze;
				break;
			case LB_SUB_GLORY:
				currentArray = leaderboard_Sub_Glory;
				maxEntries = max_leaderboard_Sub_Glory;
				break;
			case LB_SUB_KILLSTREAK:
				currentArray = leaderboard_Sub_KillStreak;
				maxEntries = max_leaderboard_Sub_KillStreak;
				break;
			}
			
			return currentArray;
		}

		/// <summary>
		/// Answers a search from cached results where possible and otherwise asks the server. The
		/// string is lower-cased first so cached searches compare case-insensitively.
		/// </summary>
		public void leaderboardSearch(int category, string searchString) {
			
			searchString = searchString.ToLowerInvariant();

			// Cached results are checked in list order, and the first one for this category that
			// matches exactly, or is contained in the new string, decides the outcome.
			foreach (LeaderBoardSearchResults lbsr in leaderboardSearchResults) {
				if (lbsr.category == category) {
					if (searchString == lbsr.searchString) {
						InterfaceMgr.Instance.leaderboardSearchComplete(lbsr);
						return;
					} else if (searchString.Contains(lbsr.searchString)) {
						
						// A name containing the new string also contains any part of it. For
						// example, a search for "xaby" can only match names the earlier "ab"
						// search matched, so that result is filtered instead of asking the server.
						LeaderBoardSearchResults myOwnSearch = new LeaderBoardSearchResults();
						myOwnSearch.category = category;
						myOwnSearch.searchString = searchString;
						
						switch (category) {
						case LB_HOUSES:
							
							break;
						case LB_PARISHFLAGS:
							
							break;
						default:

							// narrow down the results of the previous, shorter search string
							SparseArray currentArray = getLeaderboardArray(category);
							// Example: earlier results [3, 7, 12] for "ab" and a new search "abc";
							// each of rows 3, 7 and 12 is kept only if its lower-cased name
							// contains "abc".
							foreach (int lbID in lbsr.entries) {
								LeaderBoardEntryData lbed = (LeaderBoardEntryData)currentArray[lbID];
								// IDs whose rows are no longer cached, for example after a reset,
								// are left out of the narrowed result.
								if (lbed != null) {
									string tmpName = lbed.name.ToLower();
									if (tmpName.Contains(searchString)) {
										myOwnSearch.entries.Add(lbID);
									}
								}
							}

							break;
						}
						
						// The narrowed result is sorted and cached, so repeating the same string
						// later is answered from the exact-match branch.
						myOwnSearch.entries.Sort();
						leaderboardSearchResults.Add(myOwnSearch);
						
						InterfaceMgr.Instance.leaderboardSearchComplete(myOwnSearch);
						
						return;
					}
				}
			}
			
			// ask the server
			inLeaderboardSearch = true;
			// Marks a search as pending so downloadingLeaderboard reports true, then sends the
			// category, the lower-cased string and the cached data timestamp to the server.
			RemoteServices.Instance.set_LeaderBoardSearch_UserCallBack(leaderboardSearchCallback);
			RemoteServices.Instance.LeaderBoardSearch(category, searchString, leaderboardLastUpdateTime);
		}

	}
}
