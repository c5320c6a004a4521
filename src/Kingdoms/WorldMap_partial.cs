/*
 * Tracks the local user's standing on the world map: gold, honour and faith points, village and
 * vassal limits, the user's villages and the capitals above them, research state, and tutorial and
 * quest state. Gold, honour and faith are not ticked each frame. Each is worked out on demand as a
 * stored level plus its income rate multiplied by the seconds since that resource's last update.
 * updateUserRelatedVillages and sortUserVillages fill the capital flags on the UserVillageData
 * entries, and the list, count and navigation helpers read those flags. Research and tutorial
 * actions register a RemoteServices callback and then send the request; busy flags block repeats
 * until the matching callback clears them.
 */
using System;
using System.Collections.Generic;

namespace Kingdoms {
	public partial class WorldMap {

		/// <summary>
		/// Collects distinct country IDs in the order they are first met. For example, villages in
		/// countries 3, 3 and 5 give [3, 5].
		/// </summary>
		public List<int> getListOfUserCountries() {
			List<int> countryList = new List<int> ();
			List<int> userVillageIDList = getListOfUserVillages ();
			foreach (int villageID in userVillageIDList) {
				int countryID = getCountryFromVillageID (villageID);
				if (!countryList.Contains (countryID)) {
					countryList.Add (countryID);
				}
			}
			return countryList;
		}

		/// <summary>
		/// Changes only the stored base level, not m_lastGoldUpdate, so the amount shows at once in
		/// getCurrentGold on top of the income accrued so far.
		/// </summary>
		public void addGold(double gold) {
			m_userGoldLevel += gold;
		}

		/// <summary>
		/// Extrapolates from the last server figure. With level 1000, rate 2 per second and 5000 ms
		/// since m_lastGoldUpdate, the result is 1000 + 2 * 5 = 1010.
		/// </summary>
		public double getCurrentGold() {
			double gameDelta = (double)(DXGraphics.DXTimer.GetCurrentMilliseconds () - m_lastGoldUpdate) / 1000.0;
			double upTo = gameDelta;
			double curGold = m_userGoldLevel + m_userGoldIncomeRate * upTo;
			// A negative income rate can push the extrapolated value below zero, so gold is
			// floored at 0.
			if (curGold < 0) {
				curGold = 0;
			}
			return curGold;
		}

		public double getCurrentGoldRate() {
			return m_userGoldIncomeRate;
		}

		public void addHonour(double honour) {
			m_userHonourLevel += honour;
		}

		/// <summary>
		/// Uses the same extrapolation as gold but with no floor, so honour can come out negative
		/// when the rate is negative.
		/// </summary>
		public double getCurrentHonour() {
			double gameDelta = (double)(DXGraphics.DXTimer.GetCurrentMilliseconds () - m_lastHonourUpdate) / 1000.0;
			double upTo = gameDelta;
			double curHonour = m_userHonourLevel + m_userHonourIncomeRate * upTo;
			return curHonour;
		}

		public double getCurrentHonourRate() {
			return m_userHonourIncomeRate;
		}

		/// <summary>
		/// Accrues like gold, then applies a cap that depends on the world type. Worlds that are
		/// neither EUAI nor era worlds get no cap.
		/// </summary>
		public double getCurrentFaithPoints() {
			double gameDelta = (double)(DXGraphics.DXTimer.GetCurrentMilliseconds () - m_lastFaithPointsUpdate) / 1000.0;
			double upTo = gameDelta;
			double curFaithPoints = m_userFaithPointsLevel + m_userFaithPointsRate * upTo;
		    if (GameEngine.Instance.LocalWorldData.EUAIWorld) {
		        if (curFaithPoints > EUAIFPCap) {
		            curFaithPoints = EUAIFPCap;
		        }
		    }
            else if (GameEngine.Instance.LocalWorldData.EraWorld) {
	            // Rank is clamped into the bounds of the cap table, so a rank of -1 uses entry 0
	            // and a rank past the end uses the last entry.
	            int rank = getRank();
	            if (rank < 0) {
	                rank = 0;
	            }
	            if (rank >= CommonTypes.VillageBuildingsData.faithPointCap_EraWorlds.Length) {
	                rank = CommonTypes.VillageBuildingsData.faithPointCap_EraWorlds.Length - 1;
	            }
	            int faithCap = CommonTypes.VillageBuildingsData.faithPointCap_EraWorlds[rank];
	            if (curFaithPoints > faithCap) {
	                curFaithPoints = faithCap;
	            }
	        }

			return curFaithPoints;
		}

		public void addFaithPoints(double amount) {
			m_userFaithPointsLevel += amount;
		}

		public double getCurrentFaithPointsRate() {
			return m_userFaithPointsRate;
		}

		public int getCurrentPoints() {
			return m_userPoints;
		}

		/// <summary>
		/// A count of zero or less is reported as 1, so callers never see a value below 1.
		/// </summary>
		public int getNumMadeCaptains() {
			if (m_numMadeCaptains <= 0) {
				return 1;
			}
			return m_numMadeCaptains;
		}

		public int getRank() {
			return m_userRank;
		}

		public int getRankSubLevel() {
			return m_userRankSubLevel;
		}

		/// <summary>
		/// The comparison is strict: owning 5 with 5 allowed returns false. numVillagesOwned does
		/// not count capitals.
		/// </summary>
		public bool canUserOwnMoreVillages() {
			int numAllowed = numVillagesAllowed ();
			int numOwned = numVillagesOwned ();
			if (numOwned < numAllowed) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Passes m_userRank to getMaxVassals as it stands, with no negative-rank guard like the
		/// one in numVassalsAllowed. The owned count comes from the vassal lists of every user
		/// village.
		/// </summary>
		public bool canUserOwnMoreVassals() {
			int rank = m_userRank;
			int maxAllowed = GameEngine.Instance.LocalWorldData.getMaxVassals (rank, m_userRankSubLevel);
			int numOwned = countVassals ();
			if (numOwned < maxAllowed) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Scans the vassal list of every user village and skips any village whose list is null.
		/// Returns false when the user has no village list.
		/// </summary>
		public bool isVillageAVassal(int villageID) {
			if (m_userVillages == null) {
				return false;
			}
			foreach (UserVillageData village in m_userVillages) {
				if (village.vassals == null) {
					continue;
				}
				foreach (int vassalVillageID in village.vassals) {
					if (vassalVillageID == villageID) {
						return true;
					}
				}
			}
			return false;
		}

		public int countVassals() {
			int numVassals = 0;
			if (m_userVillages != null) {
				foreach (UserVillageData village in m_userVillages) {
					if (village.vassals != null) {
						numVassals += village.vassals.Count;
					}
				}
			}
			return numVassals;
		}

		public int numVillagesAllowed() {
			// The base limit is a table entry indexed by the user's leadership research level.
			// Alternate_Ruleset 1 switches to the second table.
			int maxAllowed = CommonTypes.ResearchData.leadershipVillages[(int)UserResearchData.Research_Leadership];
			if (GameEngine.Instance.LocalWorldData.Alternate_Ruleset == 1) {
				maxAllowed = CommonTypes.ResearchData.leadershipVillages2 [(int)UserResearchData.Research_Leadership];
			}
			// On fourth- and third-age worlds, any table value of 25 or more is replaced with 40
			// or 30. The fourth age is checked first, so a world flagged as both gets 40. A value
			// of 24 is left unchanged.
			if (maxAllowed >= 25 && GameEngine.Instance.World.FourthAgeWorld) {
				maxAllowed = 40;
			}
			else if (maxAllowed >= 25 && GameEngine.Instance.World.ThirdAgeWorld) {
				maxAllowed = 30;
			}
			return maxAllowed;
		}

		/// <summary>
		/// Capitals are not counted, only ordinary villages. A null village list reports 1.
		/// </summary>
		public int numVillagesOwned() {
			if (m_userVillages == null) {
				return 1;
			}
			int owned = 0;
			for (int i=0, count=m_userVillages.Count; i<count; i++) {
				if (!villageList[m_userVillages[i].villageID].Capital) {
					owned++;
				}
			}
			return owned;
		}

		public int numVassalsAllowed() {
			int rank = m_userRank;
			if (rank < 0) {
				return 0;
			}
			int maxAllowed = GameEngine.Instance.LocalWorldData.getMaxVassals (rank, m_userRankSubLevel);
			return maxAllowed;
		}

		/// <summary>
		/// Only the rank is taken from the argument; the sub-level is still the current user's
		/// m_userRankSubLevel.
		/// </summary>
		public int numVassalsAllowed(int rank) {
			if (rank < 0) {
				return 0;
			}
			int maxAllowed = GameEngine.Instance.LocalWorldData.getMaxVassals (rank, m_userRankSubLevel);
			return maxAllowed;
		}

		public int numVassalsOwned() {
			return 0;
		}

		/// <summary>
		/// Measures between the capitals of the two villages' parishes, not between the villages
		/// themselves. It returns a 0..1 scaler and gives 0 for invalid IDs, for the same parish,
		/// or for negative parish IDs.
		/// </summary>
		public double calcVillageDistance(int fromVillageID, int villageID) {
			if (m_userVillages == null) {
				return 0;
			}
			if (villageID < 0 || villageID >= villageList.Length) {
				return 0;
			}
			if (fromVillageID < 0 || fromVillageID >= villageList.Length) {
				return 0;
			}
			int curParishID = villageList[villageID].regionID;
			int fromParishID = this.villageList[fromVillageID].regionID;
            if (fromParishID == curParishID || fromParishID < 0 || curParishID < 0) {
                return 0;
            }
			int toVillageID = this.regionList[curParishID].capitalVillage;
            int startPos = regionList[fromParishID].capitalVillage;
			int dx =  (villageList[toVillageID].x - villageList[startPos].x);
			int dy = (villageList[toVillageID].y - villageList[startPos].y);
			int dist = dx*dx+dy*dy;
			// With capitals at (0,0) and (30,40), dist = sqrt(2500) = 50. With a maximum of 100
			// the result is 0.5, and a distance of 150 is capped to 100, giving 1.0. The square
			// root is truncated to an int before scaling.
			dist = (int)Math.Sqrt (dist);
			if (dist > GameEngine.Instance.LocalWorldData.maxVillageCostDistance) {
				dist = GameEngine.Instance.LocalWorldData.maxVillageCostDistance;
			}
			double scaler = ((double)dist / (double)GameEngine.Instance.LocalWorldData.maxVillageCostDistance);
			return scaler;
		}

		/// <summary>
		/// Rebuilds m_userRelatedVillages as the parish, county, province and country capitals
		/// above each ordinary user village. Capitals the user owns are left out, and each related
		/// village also gets the userRelatedVillage flag set in villageList.
		/// </summary>
		public void updateUserRelatedVillages() {
			if (m_userVillages == null) {
				return;
			}
			// clean up old crap
			foreach(UserVillageData villageData in m_userRelatedVillages) {
				// Clears the flag on the previous set first, so villages that are no longer
				// related stop being marked. The range check guards against stale IDs.
				if (villageData.villageID >= 0 && villageData.villageID < villageList.Length) {
					villageList [villageData.villageID].userRelatedVillage = false;
				}
			}
			m_userRelatedVillages.Clear ();
            // fill in new data
            List<int> villageIDList = new List<int>();
			// Any exception ends the rebuild quietly. The entries and flags added before the
			// failure are kept.
			try {
			// add ref to parish capitals
            foreach (UserVillageData villageData in m_userVillages) {
                // Only ordinary villages are used as starting points. An owned capital does not
                // pull in the capitals above it.
                if (!villageList[villageData.villageID].Capital) {
                    int parishID = villageList[villageData.villageID].regionID;
                    int parishCapitalID = regionList[parishID].capitalVillage;
                    if (!villageIDList.Contains(parishCapitalID) && !isUserVillage(parishCapitalID)) {
                        villageIDList.Add(parishCapitalID);
                        UserVillageData addVillageData = new UserVillageData();
                        addVillageData.villageID = parishCapitalID;
                        addVillageData.capital = true;
                        addVillageData.parishCapital = true;
                        m_userRelatedVillages.Add(addVillageData);
                        villageList[parishCapitalID].userRelatedVillage = true;
                    }
                }
            }
            // add ref to county capitals
            foreach (UserVillageData villageData in m_userVillages) {
                if (!villageList[villageData.villageID].Capital) {
                    int countyID = villageList[villageData.villageID].countyID;
                    int countyCapitalID = countyList[countyID].capitalVillage;
                    if (!villageIDList.Contains(countyCapitalID) && !isUserVillage(countyCapitalID)) {
                        villageIDList.Add(countyCapitalID);
                        UserVillageData addVillageData = new UserVillageData();
                        addVillageData.villageID = countyCapitalID;
                        addVillageData.capital = true;
                        addVillageData.countyCapital = true;
                        m_userRelatedVillages.Add(addVillageData);
                        villageList[countyCapitalID].userRelatedVillage = true;
                    }
                }
            }
            // add ref to province capitals
            foreach (UserVillageData villageData in m_userVillages) {
                if (!villageList[villageData.villageID].Capital) {
                    int countyID = villageList[villageData.villageID].countyID;
                    int provinceID = countyList[countyID].parentID;
                    int provinceCapitalID = provincesList[provinceID].capitalVillage;
                    if (!villageIDList.Contains(provinceCapitalID) && !isUserVillage(provinceCapitalID)) {
                        villageIDList.Add(provinceCapitalID);
                        UserVillageData addVillageData = new UserVillageData();
                        addVillageData.villageID = provinceCapitalID;
                        addVillageData.capital = true;
                        addVillageData.provinceCapital = true;
                        m_userRelatedVillages.Add(addVillageData);
                        villageList[provinceCapitalID].userRelatedVillage = true;
                    }
                }
            }
            // add ref to country capitals
            foreach (UserVillageData villageData in m_userVillages) {
                if (!villageList[villageData.villageID].Capital) {
                    int countyID = villageList[villageData.villageID].countyID;
                    int provinceID = countyList[countyID].parentID;
                    int countryID = provincesList[provinceID].parentID;
                    int countryCapitalID = countryList[countryID].capitalVillage;
                    if (!villageIDList.Contains(countryCapitalID) && !isUserVillage(countryCapitalID)) {
                        villageIDList.Add(countryCapitalID);
                        UserVillageData addVillageData = new UserVillageData();
                        addVillageData.villageID = countryCapitalID;
                        addVillageData.capital = true;
                        addVillageData.countryCapital = true;
                        m_userRelatedVillages.Add(addVillageData);
                        villageList[countryCapitalID].userRelatedVillage = true;
                    }
                }
            }
			}
			catch(Exception) {
			}
		}

		/// <summary>
		/// Returns the next or previous entry, depending on the sign of searchDir, from the user's
		/// villages followed by the related capitals. The result has the same kind (capital or not)
		/// as curVillage. Returns -1 for an empty list.
		/// </summary>
		public int getNextUserVillage(int curVillage, int searchDir) {
			// is empty
			if (m_userVillages == null || m_userVillages.Count == 0) {
				return -1;
			}
			int curVillageHoldsID = -1;
			bool isCapital = false;
			List<UserVillageData> allVillages = new List<UserVillageData> ();
			allVillages.AddRange (m_userVillages);
			allVillages.AddRange (m_userRelatedVillages);
			// A valid curVillage that is not in the list leaves the index at Count, and the first
			// step then wraps. An invalid curVillage starts at -1, so a step of +1 lands on entry
			// 0 and the search looks for non-capitals.
			if (curVillage >= 0 && curVillage < villageList.Length) {
				curVillageHoldsID = 0;
				foreach (UserVillageData villageData in allVillages) {
					if (villageData.villageID == curVillage) {
						break;
					}
					curVillageHoldsID++;
				}
				if (villageList [curVillage].Capital) {
					isCapital = true;
				}
			}
			// find the next one
			int iter = 0;
			int count = allVillages.Count;
			// The loop has no increment and ends only by break. iter is the guard that returns -1
			// when no entry of the wanted kind exists.
			for (int i=0; i<count; ) {
				curVillageHoldsID += searchDir;
				// Wraps at both ends. With [A ordinary, B capital, C ordinary], current A and
				// direction +1, B is skipped and C is returned. With direction -1, index -1 wraps
				// to 2 and C is returned.
				if (curVillageHoldsID < 0) {
					curVillageHoldsID = allVillages.Count - 1;
				}
				if (curVillageHoldsID >= count) {
					curVillageHoldsID = 0;
				}
				if (isCapital) {
					if (villageList[allVillages[curVillageHoldsID].villageID].Capital) {
						break;
					}
				}
				else {
					if (!villageList[allVillages[curVillageHoldsID].villageID].Capital) {
						break;
					}
				}
				iter++;
				if (iter > 1000) {
					return -1;					// should never happen
				}
			}
			return allVillages [curVillageHoldsID].villageID;
		}

		/// <summary>
		/// Checks each owned village in list order, testing its parish, county, province and
		/// country capitals in that order. Returns the first owned village under capitalID, or
		/// capitalID itself when none matches.
		/// </summary>
		public int getPlayerChildVillageFromCapital(int capitalID) {
			if (m_userVillages != null) {
				// for each village
				foreach (UserVillageData villageData in m_userVillages) {
					int curCapitalID = -1;
					// is capital a parish, county, province or capital?
					VillageData curVillageData = villageList [villageData.villageID];
					// parish
					curCapitalID = getRegionCapitalVillage (curVillageData.regionID);
					if (curCapitalID == capitalID) {
						return villageData.villageID;
					}
					// county
					curCapitalID = getCountyCapitalVillage (curVillageData.countyID);
					if (curCapitalID == capitalID) {
						return villageData.villageID;
					}
					// province
					curCapitalID = getProvinceCapital (getProvinceFromVillageID (villageData.villageID));
					if (curCapitalID == capitalID) {
						return villageData.villageID;
					}
					// capital
					curCapitalID = getCountryCapital (getCountryFromVillageID (villageData.villageID));
					if (curCapitalID == capitalID) {
						return villageData.villageID;
					}
				}
			}
			return capitalID;
		}

		/// <summary>
		/// Returns the live list, not a copy, and it can be null.
		/// </summary>
		public List<UserVillageData> getUserVillageList() {
			return m_userVillages;
		}

		/// <summary>
		/// Holds only ordinary villages. Capitals are left out even when the user owns them.
		/// </summary>
		public List<int> getUserVillageIDList() {
			List<int> villageIDList = new List<int> ();
			if (m_userVillages != null) {
				foreach (UserVillageData villageData in m_userVillages) {
					if (!villageList[villageData.villageID].Capital) {
						villageIDList.Add (villageData.villageID);
					}
				}
			}
			return villageIDList;
		}

		/// <summary>
		/// Lists every owned village. A spacer entry with villageID -1 is inserted before each run
		/// of capitals of a new level. Because lastLevel starts at 0, the first capital is always
		/// preceded by a spacer.
		/// </summary>
		public List<VillageNameItem> getUserVillageNamesList() {
			List<VillageNameItem> villageNameList = new List<VillageNameItem>();
			if (m_userVillages != null) {
				int lastLevel = 0;
				foreach (UserVillageData villageData in m_userVillages) {
					if (villageList[villageData.villageID].Capital) {
						// A capital with none of the four level flags is treated as a parish
						// capital (level 1).
						int curLevel = 1;
						if (villageList[villageData.villageID].regionCapital) {
							curLevel = 1;
						}
						else if (villageList[villageData.villageID].countyCapital) {
							curLevel = 2;
						}
						else if (villageList[villageData.villageID].provinceCapital) {
							curLevel = 3;
						}
						else if (villageList[villageData.villageID].countryCapital) {
							curLevel = 4;
						}
						// Ordinary villages do not change lastLevel, so the spacers only group
						// capitals correctly when the list is already sorted, for example by
						// sortUserVillages.
						if (lastLevel != curLevel) {
							VillageNameItem spacerVillageName = new VillageNameItem();
							spacerVillageName.villageName = "-----------------";
							spacerVillageName.villageID = -1;
							villageNameList.Add (spacerVillageName);
							lastLevel = curLevel;
						}
					}
					VillageNameItem villageName = new VillageNameItem();
					villageName.villageName = getVillageName (villageData.villageID);
					villageName.villageID = villageData.villageID;
					villageName.capital = villageData.capital;
					villageNameList.Add (villageName);
				}
			}
			return villageNameList;
		}

		/// <summary>
		/// Makes five passes. Level 0 takes ordinary villages; levels 1–4 take parish, county,
		/// province and country capitals, each pass headed by a localized label with villageID -1.
		/// A heading is added even when its level has no entries.
		/// </summary>
		public List<VillageNameItem> getUserVillageNamesListAndCapitals() {
			List<VillageNameItem> villageNameList = new List<VillageNameItem>();
			if (m_userVillages != null) {
				// villages
				for (int level=0; level<5; level++) {
					if (level > 0) {
						VillageNameItem label = new VillageNameItem ();
						switch (level) {
						case 1:
							label.villageName = CommonTypes.SK.Text ("GENERIC_Parishes", "Parishes");
							label.villageID = -1;
							villageNameList.Add (label);
							break;
						case 2:
							label.villageName = CommonTypes.SK.Text ("GENERIC_Counties", "Counties");
							label.villageID = -1;
							villageNameList.Add (label);
							break;
						case 3:
							label.villageName = CommonTypes.SK.Text ("GENERIC_Provinces", "Provinces");
							label.villageID = -1;
							villageNameList.Add (label);
							break;
						case 4:
							label.villageName = CommonTypes.SK.Text ("GENERIC_Countries", "Countries");
							label.villageID = -1;
							villageNameList.Add (label);
							break;
						}
					}
					// Selects on the UserVillageData flags, not on villageList. sortUserVillages
					// and updateUserRelatedVillages must have set those flags for the grouping to
					// hold.
					foreach (UserVillageData villageData in m_userVillages) {
						// check level
						bool addVillage = false;
						switch (level) {
						case 0:
							if (!villageData.capital) {
								addVillage = true;
							}
							break;
						case 1:
							if (villageData.parishCapital) {
								addVillage = true;
							}
							break;
						case 2:
							if (villageData.countyCapital) {
								addVillage = true;
							}
							break;
						case 3:
							if (villageData.provinceCapital) {
								addVillage = true;
							}
							break;
						case 4:
							if (villageData.countryCapital) {
								addVillage = true;
							}
							break;
						}
						if (addVillage) {
							VillageNameItem villageName = new VillageNameItem ();
							villageName.villageName = getVillageName (villageData.villageID);
							// At county, province and country level, the area name is appended
							// after " / " so the capital's own name can be told apart.
							if (level == 2) {
								villageName.villageName += " / " + getCountyName (getCountyFromVillageID (villageData.villageID));
							}
							else if (level == 3) {
								villageName.villageName += " / " + getProvinceName (getProvinceFromVillageID (villageData.villageID));
							}
							else if (level == 4) {
								villageName.villageName += " / " + getCountryName (getCountryFromVillageID (villageData.villageID));
							}
							villageName.villageID = villageData.villageID;
							villageName.capital = villageData.capital;
							villageNameList.Add (villageName);
						}
					}
					// add related
					foreach (UserVillageData villageData in m_userRelatedVillages) {
						// check level
						bool addVillage = false;
						switch (level) {
						case 0:
							if (!villageData.capital) {
								addVillage = true;
							}
							break;
						case 1:
							if (villageData.parishCapital) {
								addVillage = true;
							}
							break;
						case 2:
							if (villageData.countyCapital) {
								addVillage = true;
							}
							break;
						case 3:
							if (villageData.provinceCapital) {
								addVillage = true;
							}
							break;
						case 4:
							if (villageData.countryCapital) {
								addVillage = true;
							}
							break;
						}
						if (addVillage) {
							VillageNameItem villageName = new VillageNameItem ();
							villageName.villageName = getVillageName (villageData.villageID);
							if (level == 2) {
								villageName.villageName += " / " + getCountyName (getCountyFromVillageID (villageData.villageID));
							}
							else if (level == 3) {
								villageName.villageName += " / " + getProvinceName (getProvinceFromVillageID (villageData.villageID));
							}
							else if (level == 4) {
								villageName.villageName += " / " + getCountryName (getCountryFromVillageID (villageData.villageID));
							}
							villageName.villageID = villageData.villageID;
							villageName.capital = villageData.capital;
							villageNameList.Add (villageName);
						}
					}
				}
			}
			return villageNameList;
		}

		/// <summary>
		/// First copies capital status from villageList into the UserVillageData flags. Only the
		/// first matching level is set, and flags are set to true here but never cleared.
		/// </summary>
		public void sortUserVillages() {
			if (m_userVillages == null) {
				return;
			}
			// up to date village data
			foreach (UserVillageData villageData in m_userVillages) {
				if (villageList[villageData.villageID].Capital) {
					villageData.capital = true;
					if (villageList[villageData.villageID].regionCapital) {
						villageData.parishCapital = true;
					}
					else if (villageList[villageData.villageID].countyCapital) {
						villageData.countyCapital = true;
					}
					else if (villageList[villageData.villageID].provinceCapital) {
						villageData.provinceCapital = true;
					}
					else if (villageList[villageData.villageID].countryCapital) {
						villageData.countryCapital = true;
					}
				}
			}
			// After sorting, each village's position is written to villageList[].userVillageID, so
			// these indices are only valid after this call.
			m_userVillages.Sort (villageNameComparer);
			int i = 0;
			foreach (UserVillageData villageData in m_userVillages) {
				villageList [villageData.villageID].userVillageID = i;
				i++;
			}
		}

		/// <summary>
		/// Counts by the parishCapital flags that sortUserVillages sets. The three counters below
		/// follow the same rule for their own level.
		/// </summary>
		public int numUserParishes() {
			int num = 0;
			if (m_userVillages != null) {
				foreach (UserVillageData villageData in m_userVillages) {
					if (villageData.parishCapital) {
						num++;
					}
				}
			}
			return num;
		}

		public int numUserCounties() {
			int num = 0;
			if (m_userVillages != null) {
				foreach (UserVillageData villageData in m_userVillages) {
					if (villageData.countyCapital) {
						num++;
					}
				}
			}
			return num;
		}

		public int numUserProvinces() {
			int num = 0;
			if (m_userVillages != null) {
				foreach (UserVillageData villageData in m_userVillages) {
					if (villageData.provinceCapital) {
						num++;
					}
				}
			}
			return num;
		}

		public int numUserCountries() {
			int num = 0;
			if (m_userVillages != null) {
				foreach (UserVillageData villageData in m_userVillages) {
					if (villageData.countryCapital) {
						num++;
					}
				}
			}
			return num;
		}

		/// <summary>
		/// When the village selected in the menu is a capital and a village map is loaded, that
		/// map's parish-capital research is returned. Otherwise the user's own research is
		/// returned.
		/// </summary>
		public CommonTypes.ResearchData GetResearchDataForCurrentVillage()
		{
			int selectedID = InterfaceMgr.Instance.getSelectedMenuVillage();
			if ( isCapital(selectedID) && GameEngine.Instance.Village != null )
			{
				return GameEngine.Instance.Village.m_parishCapitalResearchData;
			}
			else
			{
				return UserResearchData;
			}
		}

		/// <summary>
		/// Falls back to the user's research when the village is not a capital or getVillage
		/// returns null.
		/// </summary>
		public CommonTypes.ResearchData GetResearchDataForVillage(int villageID)
		{
			if ( isCapital(villageID))
			{
				VillageMap map = GameEngine.Instance.getVillage(villageID);
				if (map != null)
					return map.m_parishCapitalResearchData;
			}

			return UserResearchData;
		}


		public CommonTypes.ResearchData UserResearchData {
			get {
				return userResearchData;
			}
		}

		/// <summary>
		/// Null data leaves the current research untouched. requestSent is still cleared, so
		/// updateResearch may poll again.
		/// </summary>
		public void setResearchData(CommonTypes.ResearchData data) {
			if (data != null) {
				userResearchData = data;
			}
			requestSent = false;
		}

		public void addResearchPoints(int amount) {
			if ( userResearchData != null ) {
				userResearchData.research_points += amount;
			}
		}

		/// <summary>
		/// True when research is running, the server time is more than ARMY_UPDATE_ZOOM_THRESHOLD
		/// seconds past completion, and the last request was for this same completion time. In
		/// other words, a refresh has already been asked for and the completion time has not moved.
		/// </summary>
		public bool isResearchLagging() {
			if (userResearchData.researchingType >= 0 && (VillageMap.getCurrentServerTime() > userResearchData.research_completionTime.AddSeconds(ARMY_UPDATE_ZOOM_THRESHOLD))) {
				DateTime curDate = System.DateTime.Now;
				if (m_lastResearchCompleteTimeMatch == userResearchData.research_completionTime) {
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// A forced call always sends a request. Otherwise it polls only when research is running,
		/// no request is outstanding, and completion passed at least 5 seconds ago on server time.
		/// </summary>
		public void updateResearch(bool force) {
			if (force) {
				requestSent = true;
				RemoteServices.Instance.set_GetResearchData_UserCallBack(
					new RemoteServices.GetResearchData_UserCallBack(getResearchDataCallback));
				RemoteServices.Instance.GetResearchData();
			}
			else {
				if (userResearchData != null && userResearchData.researchingType >= 0 &&
					!requestSent &&
					VillageMap.getCurrentServerTime() > userResearchData.research_completionTime.AddSeconds(5)) {
					DateTime curDate = System.DateTime.Now;
					if (m_lastResearchCompleteTimeMatch == userResearchData.research_completionTime) {
						// When the server reported the same completion time again, retries back
						// off: 40 × m_researchLagCount seconds, clamped to 40..300. A count of 0
						// waits 40, a count of 3 waits 120, and a count of 10 waits 300.
						int waitingSeconds = 40 * m_researchLagCount;
						if (waitingSeconds < 40) {
							waitingSeconds = 40;
						}
						else if (waitingSeconds > 300) {
							waitingSeconds = 300;
						}
						if ((curDate - m_lastResearchCompleteRequestTime).TotalSeconds < waitingSeconds) {
							return;
						}
						m_researchLagCount++;
					}
					else {
						// A new completion time resets the backoff, so the next lag starts again
						// at 40 seconds.
						m_researchLagCount = 0;
					}
					
					// For research type 59 at tutorial stage 5, tutorial quest 4 is reported
					// first. The thread then blocks for 200 ms before the research request is
					// sent.
					if ( userResearchData.researchingType == 59)
					{
						int tutorialStage = getTutorialStage();
						if ( tutorialStage == 5 )
						{
							GameEngine.Instance.World.TutorialQuestCompleted(4);
							System.Threading.Thread.Sleep(200);
						}
					}
					m_lastResearchCompleteRequestTime = curDate;
					m_lastResearchCompleteTimeMatch = userResearchData.research_completionTime;
					
					requestSent = true;
					RemoteServices.Instance.set_GetResearchData_UserCallBack(
						new RemoteServices.GetResearchData_UserCallBack(getResearchDataCallback));
					RemoteServices.Instance.GetResearchData();
				}
			}
		}

		/// <summary>
		/// On failure nothing is applied and requestSent stays set, so only a forced updateResearch
		/// sends another request.
		/// </summary>
		public void getResearchDataCallback(CommonTypes.GetResearchData_ReturnType returnData) {
			if (returnData.Success) {
				setResearchData(returnData.researchData);
				VillageMap.setServerTime(returnData.currentTime);
				InterfaceMgr.Instance.researchDataChanged (returnData.researchData);
				GameEngine.Instance.World.setPoints(returnData.currentPoints);
				if (returnData.researchData != null) {
					// Compares against the completion time that the last poll was made for. A
					// changed time, or no research running, triggers a reload of the current
					// village, but only in world display mode.
					if (m_lastResearchCompleteTimeMatch != returnData.researchData.research_completionTime ||
						returnData.researchData.researchingType < 0) {
						// was research complete, get new building data
						if (GameEngine.Instance.GameDisplayMode == GameEngine.GameDisplays.DISPLAY_WORLD) {
							GameEngine.Instance.downloadCurrentVillage();
						}
					}
				}
			}
		}

		public void doResearch(int researchType) {
			doResearch (researchType, null);
		}
		
		/// <summary>
		/// Updates local data optimistically before the server replies: a type of 0 or more is
		/// queued, and a negative type cancels. doResearchCallback later replaces this with the
		/// server's data.
		/// </summary>
		public void doResearch(int researchType, ResearchChangedDelegate uiDelegate) {
			uiResearchDelegate = uiDelegate;
			if ( inDoResearch ) {
				// While a request is in flight, repeat calls within 120 seconds are dropped. After
				// that the earlier request is treated as lost and a new one is allowed.
				if ( (DateTime.Now - lastDoResearchClick).TotalSeconds < 120 ) {
					// already waiting
					return;
				}
			}
			if ( researchType >= 0 ) {
				InterfaceMgr.Instance.showAlert (CommonTypes.SK.Text("Touch_StartResearch", "Starting research") + ": " + CommonTypes.ResearchData.getResearchName (researchType));
				userResearchData.QueueResearch( researchType );
			}
			else {	// cancel research if set to < 0
				userResearchData.researchingType = -1;
			}
			inDoResearch = true;
			lastDoResearchClick = DateTime.Now;
			RemoteServices.Instance.set_DoResearch_UserCallBack(
				new RemoteServices.DoResearch_UserCallBack (doResearchCallback));
			RemoteServices.Instance.DoResearch (researchType);
		}

		public void CancelQueuedResearch(int researchType, int queuePos) {
			CancelQueuedResearch (researchType, queuePos, null);
		}

		/// <summary>
		/// Uses the same 120-second busy guard and callback as doResearch.
		/// </summary>
		public void CancelQueuedResearch(int researchType, int queuePos, ResearchChangedDelegate uiDelegate) {
			uiResearchDelegate = uiDelegate;
			if ( inDoResearch ) {
				if ( (DateTime.Now - lastDoResearchClick).TotalSeconds < 120 ) {
					// already waiting
					return;
				}
			}

			// Clears the queue slot locally before the server confirms. A queuePos past the end of
			// the array skips the local change but still sends the request.
			if (GameEngine.Instance.World.userResearchData.research_queueEntries != null &&
				queuePos < GameEngine.Instance.World.userResearchData.research_queueEntries.Length)
				GameEngine.Instance.World.userResearchData.research_queueEntries [queuePos] = -1;

			inDoResearch = true;
			lastDoResearchClick = DateTime.Now;
			RemoteServices.Instance.set_DoResearch_UserCallBack(
				new RemoteServices.DoResearch_UserCallBack (doResearchCallback));
			RemoteServices.Instance.CancelQueuedResearch(researchType, queuePos);
		}


		/// <summary>
		/// Clears the busy flag first, so the next doResearch or CancelQueuedResearch goes through
		/// whatever the outcome.
		/// </summary>
		public void doResearchCallback(CommonTypes.DoResearch_ReturnType returnData) {
			inDoResearch = false;
			if (returnData.Success) {
				setResearchData(returnData.researchData);
				VillageMap.setServerTime(returnData.currentTime);
				InterfaceMgr.Instance.researchDataChanged(returnData.researchData);
			}
			else {
				// Only these four error codes show an alert and refresh the UI. Any other failure
				// is silent, but the UI delegate below is still invoked.
				switch (returnData.m_errorCode) {
				case CommonTypes.ErrorCodes.ErrorCode.INSUFFICIENT_RESEARCH_POINTS:
				case CommonTypes.ErrorCodes.ErrorCode.USER_ALREADY_RESEARCHING:
				case CommonTypes.ErrorCodes.ErrorCode.USER_LEADERSHIP_WRONG_LEVEL:
				case CommonTypes.ErrorCodes.ErrorCode.USER_INVALID_RESEARCH_REQUEST:
					InterfaceMgr.Instance.showAlert(CommonTypes.SK.Text("TOUCH_X_ResearchFailed", "Research failed") + " " + returnData.m_errorCode);
					InterfaceMgr.Instance.researchDataChanged(returnData.researchData);
					break;
				}
			}
			if (uiResearchDelegate != null) {
				uiResearchDelegate();
			}
		}

		/// <summary>
		/// Has its own busy flag and 120-second window, separate from research requests.
		/// </summary>
		public void buyResearchPoint() {
			if ( inBuyPoint ) {
				if ( (DateTime.Now - lastBuyPointClick).TotalSeconds < 120 ) {
					// already waiting
					return;
				}
			}
			inBuyPoint = true;
			lastBuyPointClick = DateTime.Now;
			RemoteServices.Instance.set_BuyResearchPoint_UserCallBack(
				new RemoteServices.BuyResearchPoint_UserCallBack(buyResearchPointCallback));
			RemoteServices.Instance.BuyResearchPoint();
		}

		public void buyResearchPointCallback(CommonTypes.BuyResearchPoint_ReturnType returnData) {
			inBuyPoint = false;
			// A refusal for low gold also applies the returned research and gold figures, so the
			// display matches the server.
			if (returnData.Success || returnData.m_errorCode == CommonTypes.ErrorCodes.ErrorCode.USER_GOLD_LEVEL_TOO_LOW) {
				setResearchData(returnData.researchData);
				setGoldData(returnData.currentGoldLevel, returnData.currentGoldRate);
				InterfaceMgr.Instance.researchDataChanged(returnData.researchData);
			}
		}

		/// <summary>
		/// capitalID is used as a village ID, and the parish it lies in is what gets checked.
		/// </summary>
		public bool doesUserHaveVillageInParishByCapital(int capitalID) {
			int parishID = getParishFromVillageID(capitalID);
			return doesUserHaveVillageInParish(parishID);
		}
		
		public bool doesUserHaveVillageInParish(int parishID) {
			if (m_userVillages != null) {
				// for each village
				foreach (UserVillageData villageData in m_userVillages) {
					int curParishID = getParishFromVillageID (villageData.villageID);
					if (curParishID == parishID) {
						return true;
					}
				}
			}
			return false;
		}

		public void resetTutorialInfo() {
			m_tutorialInfo = new CommonTypes.QuestsAndTutorialInfo();
			QuestObjectivesSent= new SparseArray();
			tutorialQuestsObjectivesComplete = new List<int>();
		}

		/// <summary>
		/// A null argument is ignored. When the incoming info has no quest list, only the four
		/// tutorial fields are copied and the existing quests are kept; otherwise the whole object
		/// is replaced.
		/// </summary>
		public void setTutorialInfo(CommonTypes.QuestsAndTutorialInfo tutorialInfo) {
			if (tutorialInfo == null) {
				return;
			}
			int curTutorialStage = m_tutorialInfo.tutorialStage;
			if (tutorialInfo.questsActive == null) {
				m_tutorialInfo.tutorialActive = tutorialInfo.tutorialActive;
				m_tutorialInfo.tutorialCompleted = tutorialInfo.tutorialCompleted;
				m_tutorialInfo.tutorialStage = tutorialInfo.tutorialStage;
				m_tutorialInfo.resumeStage = tutorialInfo.resumeStage;
			}
			else {
				m_tutorialInfo = tutorialInfo;
			}
			// Raises newTutorialAvailable when the stage changed while the tutorial is active. The
			// flag is cleared only by tutorialPopupShown.
			if (m_tutorialInfo.tutorialActive && curTutorialStage != m_tutorialInfo.tutorialStage) {
				newTutorialAvailable = true;
			}
		}

		/// <summary>
		/// A missing info object gives 0 and an inactive tutorial gives -1. Otherwise the stored
		/// stage is returned.
		/// </summary>
		public int getTutorialStage() {
		    if (m_tutorialInfo == null) {
		        return 0;
		    }
			if (!m_tutorialInfo.tutorialActive) {
				return -1;
			}
			return m_tutorialInfo.tutorialStage;
		}

		public bool isTutorialResumable() {
			if (m_tutorialInfo == null) {
				return false;
			}
			if (m_tutorialInfo.resumeStage >= 0) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns false only when the stage equals one of the skip or complete constants.
		/// </summary>
		public bool isTutorialActive() {
			int ts = getTutorialStage ();
			if (ts == CommonTypes.Tutorial.TUTORIAL_SKIP || ts == CommonTypes.Tutorial.TUTORIAL_COMPLETE)   return false;
			return true;
		}

		public bool isNewTutorialAvailable() {
			return newTutorialAvailable;
		}

		public void tutorialPopupShown() {
			newTutorialAvailable = false;
		}

		public void forceTutorialToBeShown() {
			newTutorialAvailable = true;
		}

		/// <summary>
		/// Returns the stored array itself, so changes a caller makes to its elements affect the
		/// tutorial info. A missing list gives an empty array.
		/// </summary>
		public int[] getActiveQuests() {
			if (m_tutorialInfo == null || m_tutorialInfo.questsActive == null) {
				return new int[0];
			}
			return m_tutorialInfo.questsActive;
		}

		public int[] getCompletedQuests() {
			if (m_tutorialInfo == null || m_tutorialInfo.questsCompleted == null) {
				return new int[0];
			}
			return m_tutorialInfo.questsCompleted;
		}

		public bool isQuestComplete(int quest) {
			if (m_tutorialInfo == null || m_tutorialInfo.questsCompleted == null) {
				return false;
			}

			foreach (int q in m_tutorialInfo.questsCompleted)
			{
				if (q == quest)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Reads tutorialQuestsObjectivesComplete, which resetTutorialInfo creates.
		/// </summary>
		public bool isQuestObjectiveComplete(int quest) {
			if (tutorialQuestsObjectivesComplete.Contains(quest)) {
				return true;
			}
			return false;
		}

		public void advanceTutorialOLD()
		{}

		/// <summary>
		/// Once the tutorial is complete, the target is pinned to complete and no request is sent.
		/// Otherwise one advance is sent when the stage differs from the target; the server reply
		/// arrives in TutorialCommandCallback.
		/// </summary>
		public void advanceTutorialTo(int targetStage) {
			UniversalDebugLog.Log("advancetutorialto "+targetStage+"/"+getTutorialStage());
			if (getTutorialStage() == CommonTypes.Tutorial.TUTORIAL_COMPLETE) {
				targetTutorialStage = CommonTypes.Tutorial.TUTORIAL_COMPLETE;
				return;
			}
			targetTutorialStage = targetStage;
			if (getTutorialStage() != targetTutorialStage) {
				advanceTutorial();
			}
		}

		/// <summary>
		/// Sets inTutorialAdvance before sending, which TutorialIsAdvancing reports to callers.
		/// </summary>
		public void advanceTutorial()
		{
			UniversalDebugLog.Log("Advancing from " + getTutorialStage());
            inTutorialAdvance = true;
			RemoteServices.Instance.set_TutorialCommand_UserCallBack(new RemoteServices.TutorialCommand_UserCallBack (TutorialCommandCallback));
			RemoteServices.Instance.TutorialCommand (CommonTypes.Tutorial.TUTORIAL_ACTION_ADVANCE);
		}

		/// <summary>
		/// Sets the stage to skip locally before the server answers, so getTutorialStage reflects
		/// it at once. This call does not set inTutorialAdvance.
		/// </summary>
		public void endTutorial() {
		    targetTutorialStage = CommonTypes.Tutorial.TUTORIAL_SKIP;
			m_tutorialInfo.tutorialStage = CommonTypes.Tutorial.TUTORIAL_SKIP;
			RemoteServices.Instance.set_TutorialCommand_UserCallBack(new RemoteServices.TutorialCommand_UserCallBack (TutorialCommandCallback));
			RemoteServices.Instance.TutorialCommand (CommonTypes.Tutorial.TUTORIAL_ACTION_SKIP);
		}

		public void resumeTutorial() {
            inTutorialAdvance = true;
			RemoteServices.Instance.set_TutorialCommand_UserCallBack(new RemoteServices.TutorialCommand_UserCallBack (TutorialCommandCallback));
			RemoteServices.Instance.TutorialCommand (CommonTypes.Tutorial.TUTORIAL_ACTION_RESUME);
		}

		public bool TutorialIsAdvancing()
		{
			return inTutorialAdvance;
		}

		/// <summary>
		/// Unlike advanceTutorial and resumeTutorial, this does not set inTutorialAdvance.
		/// </summary>
		public void restartTutorial() {
			RemoteServices.Instance.set_TutorialCommand_UserCallBack(new RemoteServices.TutorialCommand_UserCallBack (TutorialCommandCallback));
			RemoteServices.Instance.TutorialCommand (CommonTypes.Tutorial.TUTORIAL_ACTION_RESTART);
		}
	}
}
