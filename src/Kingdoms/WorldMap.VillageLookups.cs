/*
 * Partial WorldMap members that answer questions about villages and the area tree above them
 * (parish, county, province, country) by indexing the villageList, regionList, countyList,
 * provincesList and countryList arrays by ID. Almost every lookup range-checks the ID and returns
 * a fixed fallback instead of throwing: usually 0, -1, String.Empty, null, DateTime.MinValue or
 * the point (-1,-1). Higher-level helpers such as the parent, address, description and protection
 * queries chain these lookups, climbing village → county → province → country through the parentID
 * fields. The file also holds the protection timers, which are compared against server time, the
 * royal tower tally, and sea conditions packed into one integer. It also holds a two-stage cache
 * for village and user rollover data: retrieveUserData records or sends requests, and
 * monitorCachedVillageUserInfo, polled repeatedly, sends the deferred ones.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using CommonTypes;

namespace Kingdoms
{
	public partial class WorldMap
	{
        /// <summary>
        /// Builds a fresh MapIconDrawCall on every call that passes shouldDrawMapIcon, so the
        /// current zoom, scale, screen size and pulse state are taken at draw time. The instance is
        /// kept in the mapIcon field, which holds only the most recent draw.
        /// </summary>
        public void drawVillage(VillageData village, double scrX, double scrY)
        {
            if (shouldDrawMapIcon(village))
            {
                mapIcon = new MapIconDrawCall(gfx, villageSprite, m_worldZoomInverted, m_worldScale, mapEditing, new Size(m_screenWidth, m_screenHeight), pulse, pulseValue, xmasPresents);
                mapIcon.draw(village, scrX, scrY);
            }
        }

        /// <summary>
        /// Returns 0 for an ID outside villageList, the same value a real faction of 0 would give.
        /// </summary>
        public int getVillageFaction(int villageID)
        {
            if (villageID >= 0 && villageID < villageList.Length)
                return villageList[villageID].factionID;
            return 0;
        }

        public int getVillageRegion(int villageID)
        {
            if (villageID >= 0 && villageID < villageList.Length)
                return villageList[villageID].regionID;
            return 0;
        }

        public int getVillageCounty(int villageID)
        {
            if (villageID >= 0 && villageID < villageList.Length)
                return villageList[villageID].countyID;
            return 0;
        }

        /// <summary>
        /// Climbs one level of the area tree: a county's parentID is its province. Out-of-range IDs
        /// give 0.
        /// </summary>
        public int getCountyProvince(int countyID)
        {
            if (countyID >= 0 && countyID < countyList.Length)
                return countyList[countyID].parentID;
            return 0;
        }

        public int getProvinceCountry(int provinceID)
        {
            if (provinceID >= 0 && provinceID < provincesList.Length)
                return provincesList[provinceID].parentID;   
            return 0;
        }

        /// <summary>
        /// True if any of the four capital flags is set, whatever the level.
        /// </summary>
        public bool isCapital(int villageID)
        {
            if (villageID >= 0 && villageID < villageList.Length)
            {
                if (villageList[villageID].regionCapital || villageList[villageID].countyCapital || villageList[villageID].provinceCapital || villageList[villageID].countryCapital)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Checks the flags in a fixed priority, so a village flagged at several levels reports the
        /// lowest: parish 3, county 2, province 1, country 0. The value 4 covers both a non-capital
        /// and an out-of-range ID; getVillageDescription switches on these same numbers.
        /// </summary>
        public int getCapitalType(int villageID)
        {
            if (villageID >= 0 && villageID < villageList.Length)
            {
                if (villageList[villageID].regionCapital)
                    return 3;	// parish capital
                if (villageList[villageID].countyCapital)
                    return 2;
                if (villageList[villageID].provinceCapital)
                    return 1;
                if (villageList[villageID].countryCapital)
                    return 0;
            }
            return 4;	// error
        }

        /// <summary>
        /// Special codes 0, 1 and 2 count as ordinary; only codes above 2 are special.
        /// </summary>
        public bool isSpecial(int villageID)
        {
            if (villageID >= 0 && villageID < villageList.Length)
            {  
                if (villageList[villageID].special > 2)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Only the four odd codes 7, 9, 11 and 13 qualify; the outer &gt; 2 test is already
        /// implied by them.
        /// </summary>
        public bool isSpecialAIPlayer(int villageID)
        {
            if (villageID >= 0 && villageID < villageList.Length)
            {
                if (villageList[villageID].special > 2)
                {
                    switch (villageList[villageID].special)
                    {
                        case 7: // special ai user 1
                        case 9: // special ai user 2
                        case 11: // special ai user 3
                        case 13: // special ai user 4
                            return true;
                        default:
                            break;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Integer-divides villageInfo by 6 and caps the result at 19. For example villageInfo 50
        /// gives 8, and 130 gives 21, which is clamped to 19.
        /// </summary>
        public int getVillageSize(int villageID)
        {
            if (villageID >= 0 && villageID < villageList.Length)
                return Math.Min(villageList[villageID].villageInfo / 6, 20-1);
            return 0;
        }

        public int getSpecial(int villageID)
        {
            if (villageID >= 0 && villageID < villageList.Length)
                return villageList[villageID].special;
            return 0;
        }

        public bool isVillageVisible(int villageID)
        {
            if (villageID >= 0 && villageID < villageList.Length)
                return villageList[villageID].visible;
            return false;
        }

        /// <summary>
        /// Accepts everything isAttackableSpecial accepts, plus the whole 100–199 band that
        /// isForagingSpecial uses, so foraging specials can be scouted but not attacked.
        /// </summary>
        public bool isScoutableSpecial(int villageID)
        {
            if (villageID >= 0 && villageID < villageList.Length)
            {
                if (villageList[villageID].special >= 100 && villageList[villageID].special <= 199)
                    return true;

                switch (villageList[villageID].special)
                {
                    case 3: // Bandit Camps
                    case 5: // Wolf Camps
                    case 7: //  Custom1 ( START SPAWN f 1)"
                    case 9: // Custom2 ( START SPAWN f 2)"
                    case 11: // Custom3 ( START SPAWN f 3)"
                    case 13: // Custom4 ( START SPAWN f 4)"
                    case 15: // Merchants
                    case 17: // Sea Monster
                        return true;
                    default:
                        break;
                }

                if (SpecialVillageTypes.IS_TREASURE_CASTLE(villageList[villageID].special))
                    return true;
                if (SpecialVillageTypes.IS_ROYAL_TOWER(villageList[villageID].special))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The 100–199 special band, inclusive at both ends.
        /// </summary>
        public bool isForagingSpecial(int villageID)
        {
            if (villageID >= 0 && villageID < villageList.Length)
            {
                if (villageList[villageID].special>=100 && villageList[villageID].special<=199)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Same case list and treasure castle / royal tower checks as isScoutableSpecial, but
        /// without the 100–199 band.
        /// </summary>
        public bool isAttackableSpecial(int villageID)
        {
            if (villageID >= 0 && villageID < villageList.Length)
            {
                switch (villageList[villageID].special)
                {
                    case 3: // Bandit Camps
                    case 5: // Wolf Camps
                    case 7: //  Custom1 ( START SPAWN f 1)"
                    case 9: // Custom2 ( START SPAWN f 2)"
                    case 11: // Custom3 ( START SPAWN f 3)"
                    case 13: // Custom4 ( START SPAWN f 4)"
                    case 15: // Merchants
                    case 17: // Sea Monster
                        return true;
                    default:
                        break;
                }

                if (SpecialVillageTypes.IS_TREASURE_CASTLE(villageList[villageID].special))
                    return true;
                if (SpecialVillageTypes.IS_ROYAL_TOWER(villageList[villageID].special))
                    return true;
            }
            return false;
        }

        public bool isRegionCapital(int villageID)
        {
            if (villageID >= 0 && villageID < villageList.Length)
            {
                if (villageList[villageID].regionCapital)
                    return true;
            }
            return false;
        }

        public bool isCountyCapital(int villageID)
        {
            if (villageID >= 0 && villageID < villageList.Length)
            {
                if (villageList[villageID].countyCapital)
                    return true;
            }
            return false;
        }

        public bool isProvinceCapital(int villageID)
        {
            if (villageID >= 0 && villageID < villageList.Length)
            {
                if (villageList[villageID].provinceCapital)
                    return true;
            }
            return false;
        }

        public bool isCountryCapital(int villageID)
        {
            if (villageID >= 0 && villageID < villageList.Length)
            {
                if (villageList[villageID].countryCapital)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Collects IDs of villages that are both capitals and visible; hidden capitals are left
        /// out.
        /// </summary>
        public List<int> getCapitalList()
        {
            List<int> CapitalList = new List<int>();
            foreach (VillageData village in villageList)
            {
                if (village.Capital && village.visible)
                {
                    CapitalList.Add(village.id);
                }
            }
            return CapitalList;
        }

        /// <summary>
        /// Squared distance in map units, indexing villageList directly, so both IDs must already
        /// be valid. Example: (1,2) to (4,6) gives 9 + 16 = 25.
        /// </summary>
        public int getSquareDistance(int villageID1, int villageID2)
        {
            return (villageList[villageID1].x - villageList[villageID2].x) * (villageList[villageID1].x - villageList[villageID2].x) + 
                    (villageList[villageID1].y - villageList[villageID2].y)*(villageList[villageID1].y - villageList[villageID2].y);
        }

        /// <summary>
        /// Euclidean distance between two villages. An out-of-range ID is treated as the point
        /// (-1,-1) by getVillageLocation, so it still yields a number. Example: (0,0) to (3,4)
        /// gives sqrt(25) = 5.
        /// </summary>
        public double getDistance(int from, int to)
        {

            Point pFrom = getVillageLocation(from);
            Point pTo = getVillageLocation(to);

            int x1 = pFrom.X;
            int y1 = pFrom.Y;
            int x2 = pTo.X;
            int y2 = pTo.Y;

            // non lamda calc
            double distance = (x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2);
            distance = (double)Math.Sqrt(distance);

            return distance;
        }

        /// <summary>
        /// County, province and country capitals are never targets. A parish capital is a target
        /// only when its factionID is non-zero. Every other in-range village is a target.
        /// </summary>
        public bool isValidArmyTarget(int villageID)
        {
            if (villageID >= 0 && villageID < villageList.Length)
            {
                if (villageList[villageID].countyCapital || villageList[villageID].provinceCapital || villageList[villageID].countryCapital)	// allowable capitals are region capitals
                    return false;

                if (villageList[villageID].regionCapital && villageList[villageID].factionID == 0)
                    return false; // AI capital

                return true;
            }
            return false;
        }

        public int getVillageUserID(int villageID)
        {
            if (villageID >= 0 && villageID < villageList.Length)
                return villageList[villageID].userID;
            // Out-of-range IDs give -1, the same value used for a village with no owner.
            return -1;
        }

        /// <summary>
        /// Starts from (-1,-1) and overwrites it only for a valid ID, so callers can test for the
        /// sentinel.
        /// </summary>
        public Point getVillageLocation(int villageID)
        {
            Point p = new Point(-1, -1);

            if (villageID >= 0 && villageID < villageList.Length)
            {
                p.X = villageList[villageID].x;
                p.Y = villageList[villageID].y;
            }
            return p;
        }

        /// <summary>
        /// Case-insensitive substring match on m_villageName, by lower-casing both sides. Only
        /// non-special, visible villages that are owned (userID &gt;= 0) or are capitals are
        /// searched. An empty search string matches all of them.
        /// </summary>
        public List<int> searchVillageNames(string searchString)
        {
            List<int> villages = new List<int>();

            searchString = searchString.ToLower();
            foreach (VillageData village in villageList)
            {
                if( village.special == 0 && village.visible && (village.userID >= 0 || village.Capital) )
                {    
                    if (village.m_villageName.ToLower().Contains(searchString))
                        villages.Add(village.id);
                }
            }

            return villages;
        }

        /// <summary>
        /// Resolves the parish's capitalVillage and checks it against villageList as well, since a
        /// parish without a capital holds an out-of-range value; either failure returns (-1,-1).
        /// </summary>
        public Point getRegionCapitalLocation(int regionID)
        {
            Point p = new Point(-1, -1);

            if (regionID >= 0 && regionID < regionList.Length)
            {
                int capitalVillage = regionList[regionID].capitalVillage;
                if (capitalVillage >= 0 && capitalVillage < villageList.Length)
                {
                    p.X = villageList[capitalVillage].x;
                    p.Y = villageList[capitalVillage].y;
                    return p;
                }
            }
            return p;
        }

        /// <summary>
        /// Returns the stored capitalVillage as is, without checking it against villageList.
        /// </summary>
        public int getRegionCapitalVillage(int regionID)
        {
            if (regionID >= 0 && regionID < regionList.Length)
            {
                return regionList[regionID].capitalVillage;
            }
            return -1;
        }

        public Point getCountyCapitalLocation(int countyID)
        {
            Point p = new Point(-1, -1);

            if (countyID >= 0 && countyID < countyList.Length)
            {
                int capitalVillage = countyList[countyID].capitalVillage;
                if (capitalVillage >= 0 && capitalVillage < villageList.Length)
                {
                    p.X = villageList[capitalVillage].x;
                    p.Y = villageList[capitalVillage].y;
                    return p;
                }
            }
            return p;
        }

        public int getCountyCapitalVillage(int countyID)
        {
            if (countyID >= 0 && countyID < countyList.Length)
            {
                return countyList[countyID].capitalVillage;
            }
            return -1;
        }

        /// <summary>
        /// Returns the county's stored marker point rather than a village position.
        /// </summary>
        public Point getCountyMarkerLocation(int countyID)
        {
            Point p = new Point(-1, -1);

            if (countyID >= 0 && countyID < countyList.Length)
            {
                p = countyList[countyID].marker;
            }
            return p;
        }

        public int numCounties()
        {
            return countyList.Length;
        }

        /// <summary>
        /// Same two-step lookup as the parish and county versions, at province level.
        /// </summary>
        public Point getProvinceCapitalLocation(int provinceID)
        {
            Point p = new Point(-1, -1);

            if (provinceID >= 0 && provinceID < provincesList.Length)
            {
                int capitalVillage = provincesList[provinceID].capitalVillage;
                if (capitalVillage >= 0 && capitalVillage < villageList.Length)
                {
                    p.X = villageList[capitalVillage].x;
                    p.Y = villageList[capitalVillage].y;
                    return p;
                }
            }
            return p;
        }

        public int getProvinceCapital(int provinceID)
        {
            if (provinceID >= 0 && provinceID < provincesList.Length)
            {
                return provincesList[provinceID].capitalVillage;
            }
            return -1;
        }

        public int getVillageTerrainType(int villageID)
        {
            if (villageID >= 0 && villageID < villageList.Length)
            {
                return villageList[villageID].villageTerrain;
            }
            return 0;
        }

        /// <summary>
        /// Returns villageName. getVillageNameOnly returns the separate m_villageName field, which
        /// searchVillageNames also uses.
        /// </summary>
        public string getVillageName(int villageID)
        {
            if (villageID >= 0 && villageID < villageList.Length)
            {
                return villageList[villageID].villageName;
            }
            return String.Empty;
        }

        public string getVillageNameOnly(int villageID)
        {
            if (villageID >= 0 && villageID < villageList.Length)
            {
                return villageList[villageID].m_villageName;
            }
            return String.Empty;
        }

        /// <summary>
        /// Returns the stored VillageData object itself, so callers that change it change the map's
        /// data; null when out of range.
        /// </summary>
        public VillageData getVillageData(int villageID)
        {
            if (villageID >= 0 && villageID < villageList.Length)
            {
                return villageList[villageID];
            }
            return null;	// error
        }

        /// <summary>
        /// Returns the village one step up the capital chain. An ordinary village gives its parish
        /// capital, a parish capital its county capital, a county capital its province capital, and
        /// a province capital its country capital. A country capital, or an out-of-range ID,
        /// returns itself. regionCapital is tested first, so a village flagged at several levels
        /// climbs from the lowest.
        /// </summary>
        public int getVillageParent(int villageID)
        {
            if (villageID >= 0 && villageID < villageList.Length)
            {
                VillageData village = villageList[villageID];
                if (!village.Capital)
                {
                    // Any lookup failure in these helpers comes back as -1 rather than an
                    // exception.
                    return getRegionCapitalVillage(village.regionID);
                }
                else
                {
                    if (village.regionCapital)
                    {
                        return getCountyCapitalVillage(village.countyID);
                    }
                    else if (village.countyCapital)
                    {
                        int provinceID = getProvinceFromVillageID(villageID);
                        return getProvinceCapital(provinceID);
                    }
                    else if (village.provinceCapital)
                    {
                        int countryID = getCountryFromVillageID(villageID);
                        return getCountryCapital(countryID);
                    }
                    else
                    {
                        return villageID;
                    }
                }
            }
            return villageID;
        }

        /// <summary>
        /// Display label for a village. Special villages get a type name, and in AI worlds or for
        /// royal towers, when viewVillageIDs is on, an "[id] " prefix. Example: village 42 with
        /// special 9 in an AI world gives "[42] " followed by that special's name.
        /// </summary>
        public string getVillageNameOrType(int villageID)
        {
            if (isSpecial(villageID))
            {
                int special = getSpecial(villageID);

                // The AI-user cases only return when village IDs are shown; otherwise they break
                // out and fall through to the royal tower check and the general switch below.
                if (GameEngine.Instance.LocalWorldData.AIWorld)
                {
                    //	Special case, AI users, display tribe name (without ID)
                    switch (special)
                    {
                        case 7: //  Custom1 ( START SPAWN f 1)"
                        case 9: // Custom2 ( START SPAWN f 2)"
                        case 11:// Custom3 ( START SPAWN f 3)"
                        case 13:// Custom4 ( START SPAWN f 4)"
                            if (Program.mySettings.viewVillageIDs)
                                return "[" + villageID + "] " + SpecialVillageTypes.getName(special, Program.mySettings.LanguageIdent);
                            break;
                    }
                }

                //	Special case, royal towers?
                if (SpecialVillageTypes.IS_ROYAL_TOWER(special) && Program.mySettings.viewVillageIDs)
                    return "[" + villageID + "] " + SpecialVillageTypes.getName(special, Program.mySettings.LanguageIdent);

                // Bandit codes 3 and 4 share one label, as do wolf codes 5 and 6. Codes not listed
                // use SpecialVillageTypes.getName in the user's language.
                switch (special)
                {
                    case 2: // buildable Grid""
                        return SK.Text("GENERIC_Unknown", "Unknown");

                    case 3: // Bandit Camps""
                    case 4: // Bandit Capitals""
                        return SK.Text("GENERIC_Bandit_Camp", "Bandit Camp");

                    case 5: // Wolf Camps""
                    case 6: // Wolf Packs""
                        return SK.Text("GENERIC_Wolf_Camp", "Wolf Lair");

                    case 30: // Holy invasion attack
                        return SK.Text("GENERIC_Invasion", "Invasion");

                    default:
                        return SpecialVillageTypes.getName(special, Program.mySettings.LanguageIdent);// Village Type e.g. Forest, Mountain etc..
                }

            }
            if (!isVillageVisible(villageID))
                return String.Empty; // Dont Return anything if the village is not visible to the user ie over the horizon

            // A non-capital with no owner is shown as an unclaimed charter rather than by name.
            if (!isCapital(villageID) && getVillageUserID(villageID) < 0)
                return SK.Text("ReportFilter_Village_Charter", "Village Charter");

            // Goes through the engine's World instance, not this object, for the name.
            return GameEngine.Instance.World.getVillageName(villageID);
        }

        /// <summary>
        /// Protection is active only while current server time is strictly before interdictionTime,
        /// so a time already reached, or DateTime.MinValue, means no protection.
        /// </summary>
        public bool isVillageInterdictProtected(int villageID)
        {
            if (villageID >= 0 && villageID < villageList.Length)
            {
                DateTime td = VillageMap.getCurrentServerTime();
                if (td < villageList[villageID].interdictionTime)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// DateTime.MinValue for an out-of-range ID, which isVillageInterdictProtected treats as
        /// expired.
        /// </summary>
        public DateTime getInterdictTime(int villageID)
        {
            if (villageID >= 0 && villageID < villageList.Length)
                return villageList[villageID].interdictionTime;
            else
                return DateTime.MinValue;
        }

        /// <summary>
        /// Silently ignores out-of-range IDs, as do the peace and excommunication setters below.
        /// </summary>
        public void setInterdictTime(int villageID, DateTime interdictionTime)
        {
            if (villageID >= 0 && villageID < villageList.Length)
                villageList[villageID].interdictionTime = interdictionTime;
        }

        public void setPeaceTime(int villageID, DateTime peaceTime)
        {
            if (villageID >= 0 && villageID < villageList.Length)
                villageList[villageID].peaceTime = peaceTime;
        }

        public void setExcommunicationTime(int villageID, DateTime excommunicationTime)
        {
            if (villageID >= 0 && villageID < villageList.Length)
                villageList[villageID].excommunicationTime = excommunicationTime;
        }

        public DateTime getExcommunicationTime(int villageID)
        {
            if (villageID >= 0 && villageID < villageList.Length)
                return villageList[villageID].excommunicationTime;
            else
                return DateTime.MinValue;
        }

        /// <summary>
        /// Same server-time comparison as interdiction, against peaceTime.
        /// </summary>
        public bool isVillagePeaceTimeProtected(int villageID)
        {
            if (villageID >= 0 && villageID < villageList.Length)
            {
                DateTime td = VillageMap.getCurrentServerTime();
                if (td < villageList[villageID].peaceTime)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Vacation is a stored flag with no expiry time, unlike the three timed protections.
        /// </summary>
        public bool isVillageVacationProtected(int villageID)
        {
            if (villageID >= 0 && villageID < villageList.Length)
            {
                return villageList[villageID].vacationMode;
            }
            return false;
        }

        /// <summary>
        /// Active while server time is before excommunicationTime.
        /// </summary>
        public bool isVillageExcommunicated(int villageID)
        {
            if (villageID >= 0 && villageID < villageList.Length)
            {
                DateTime td = VillageMap.getCurrentServerTime();
                if (td < villageList[villageID].excommunicationTime)
                    return true;
            }
            return false;
        }

        public DateTime getPeaceTime(int villageID)
        {
            if (villageID >= 0 && villageID < villageList.Length)
                return villageList[villageID].peaceTime;
            else
                return DateTime.MinValue;
        }

        /// <summary>
        /// Builds entries in a fixed order: interdiction, peace time, excommunication, vacation.
        /// Each carries its expiry, except vacation, whose expireTime is not set. When none
        /// applies, a single NONE entry is added, so the list is never empty. Every query goes
        /// through GameEngine.Instance.World rather than this object.
        /// </summary>
        public List<ProtectionEffects> GetProtectionEffects(int villageID)
        {
            List<ProtectionEffects> protectionEffects = new List<ProtectionEffects>();
            if (GameEngine.Instance.World.isVillageInterdictProtected(villageID))
            {
                ProtectionEffects p1 = new ProtectionEffects();
                p1.Type          = ProtectionEffects.protectionType.INTERDICTED;
                p1.expireTime    = GameEngine.Instance.World.getInterdictTime(villageID);
                protectionEffects.Add(p1);
            }

            if (GameEngine.Instance.World.isVillagePeaceTimeProtected(villageID))
            {
                ProtectionEffects p2 = new ProtectionEffects();
                p2.Type       = ProtectionEffects.protectionType.PEACETIME; 
                p2.expireTime = GameEngine.Instance.World.getPeaceTime(villageID);
                protectionEffects.Add(p2);

            }
            if (GameEngine.Instance.World.isVillageExcommunicated(villageID))
            {
                ProtectionEffects p3 = new ProtectionEffects();
                p3.Type        = ProtectionEffects.protectionType.EXCOMMUNICATED;
                p3.expireTime  = GameEngine.Instance.World.getExcommunicationTime(villageID);
                protectionEffects.Add(p3);

            }
            if (GameEngine.Instance.World.isVillageVacationProtected(villageID))
            {
                ProtectionEffects p4 = new ProtectionEffects();
                p4.Type       = ProtectionEffects.protectionType.VACATION;
                protectionEffects.Add(p4);
            }

            if (protectionEffects.Count == 0)
            {
                ProtectionEffects p5 = new ProtectionEffects();
                p5.Type        = ProtectionEffects.protectionType.NONE;
                protectionEffects.Add(p5);
            }

            // Marks every entry, including a NONE entry, when the village belongs to the user.
            if( GameEngine.Instance.World.isUserVillage(villageID) )
            {
                foreach(ProtectionEffects protectionEffect in protectionEffects)
                {
                    protectionEffect.isUserVillage = true;
                }
            }

            return protectionEffects;
        }

        // village names can now be changed by the user - re-order the village list here if needed
        public void setVillageName(int villageID, string villageName)
        {
            if (villageID >= 0 && villageID < villageList.Length)
            {
                // Renaming can change the order of the user's village list, hence the re-sort
                // after each change.
                villageList[villageID].villageName = villageName;
                sortUserVillages();
            }
        }

        /// <summary>
        /// Renames both the village and the parish it sits in to the same text, then re-sorts the
        /// user's villages.
        /// </summary>
        public void setParishName(int villageID, string villageName)
        {
            if (villageID >= 0 && villageID < villageList.Length)
            {
                villageList[villageID].villageName = villageName;
                int parishID = getParishFromVillageID(villageID);
                if (parishID >= 0 && parishID < regionList.Length)
                {
                    regionList[parishID].areaName = villageName;
                }
                sortUserVillages();
            }
        }

        /// <summary>
        /// Assigns names to parishes by array position: name i goes to regionList[i] and to that
        /// parish's capital. The capital is also made visible, provided its ID is within
        /// villageList.
        /// </summary>
        public void ImportParishNames(string[] newNames)
        {
            if (newNames != null && newNames.Length > 0)
            {
                // update parish names as they are -  this may lead to problem if there are not enough names to update all parishes
                for (int i = 0; i < newNames.Length; i++)
                {
                    regionList[i].areaName = newNames[i];

                    // also update capital village name
                    int CapVillageID = regionList[i].capitalVillage;
                    if( CapVillageID >= 0 && CapVillageID < villageList.Length )
                    {
                        villageList[CapVillageID].villageName = newNames[i];
                        villageList[CapVillageID].visible = true;
                    }
                }
            }
        }

        /// <summary>
        /// Returns a new array in parish-ID order, so its index equals the parish ID.
        /// </summary>
        public string[] getParishNameList()
        {
            string[] parishNameList = new string[regionList.Length];
            for (int i = 0; i < regionList.Length; ++i)
            {
                parishNameList[i] = regionList[i].areaName;
            }
            return parishNameList;
        }

        public string getParishName(int parishID)
        {
            if (parishID >= 0 && parishID < regionList.Length)
            {
                return regionList[parishID].areaName;
            }
            return String.Empty;
        }

        /// <summary>
        /// Uses the village's regionID to index regionList directly, so the stored regionID must be
        /// within regionList.
        /// </summary>
        public string getParishNameFromVillageID(int villageID)
        {
            if (villageID >= 0 && villageID < villageList.Length)
            {
                int parishID = villageList[villageID].regionID;
                return regionList[parishID].areaName;
            }
            return String.Empty;
        }

        /// <summary>
        /// Exact, case-sensitive match on areaName; returns the lowest matching parish ID, or -1 if
        /// none matches.
        /// </summary>
        public int getParishIDFromName(string parishName)
        {
            for (int i = 0; i < regionList.Length; ++i)
            {
                if (regionList[i].areaName == parishName)
                    return i;
            }
            return -1;
        }

        public int getParishPlague(int parishID)
        {
            if (parishID >= 0 && parishID < regionList.Length)
            {
                return regionList[parishID].plague;
            }
            return 0;
        }

        public int getParishCapital(int parishID)
        {
            if (parishID >= 0 && parishID < regionList.Length)
            {
                return regionList[parishID].capitalVillage;
            }
            return -1;
        }

        /// <summary>
        /// A parish's parentID is its county, one level up the tree.
        /// </summary>
        public int getCountyIDFromParishID(int parishID)
        {
            if (parishID >= 0 && parishID < regionList.Length)
            {
                return regionList[parishID].parentID;
            }
            return -1;
        }

        /// <summary>
        /// Parish capitals are named after their parish; other villages use their own name.
        /// </summary>
        public string getExchangeName(int villageID)
        {
            if (isRegionCapital(villageID))
                return getParishNameFromVillageID(villageID);
            return getVillageName(villageID);
        }

        public string getCountyName(int countyID)
        {
            if (countyID >= 0 && countyID < countyList.Length)
            {
                return countyList[countyID].areaName;
            }
            return String.Empty;
        }

        public string getProvinceName(int provinceID)
        {
            if (provinceID >= 0 && provinceID < provincesList.Length)
            {
                return provincesList[provinceID].areaName;
            }
            return String.Empty;
        }

        public string getCountryName(int countryID)
        {
            if (countryID >= 0 && countryID < countryList.Length)
            {
                return countryList[countryID].areaName;
            }
            return String.Empty;
        }

        public int getCountryCapital(int countryID)
        {
            if (countryID >= 0 && countryID < countryList.Length)
            {
                return countryList[countryID].capitalVillage;
            }
            return -1;
        }

        public int getNumParishes()
        {
            return regionList.Length;
        }

        /// <summary>
        /// Village-to-area lookups return -1 on a bad ID, unlike getVillageRegion and
        /// getVillageCounty, which return 0.
        /// </summary>
        public int getParishFromVillageID(int villageID)
        {
            if (villageID >= 0 && villageID < villageList.Length)
            {
                return villageList[villageID].regionID;
            }
            return -1;
        }

        public int getCountyFromVillageID(int villageID)
        {
            if (villageID >= 0 && villageID < villageList.Length)
            {
                return villageList[villageID].countyID;
            }
            return -1;
        }

        /// <summary>
        /// Goes village → county → province. Only the lower bound of the county ID is checked
        /// before indexing countyList.
        /// </summary>
        public int getProvinceFromVillageID(int villageID)
        {
            int countyID = getCountyFromVillageID(villageID);
            if (countyID >= 0)
            {
                return countyList[countyID].parentID;
            }
            return -1;
        }

        /// <summary>
        /// Goes one more level, from province to its parent country.
        /// </summary>
        public int getCountryFromVillageID(int villageID)
        {
            int provinceID = getProvinceFromVillageID(villageID);
            if (provinceID >= 0)
            {
                return provincesList[provinceID].parentID;
            }
            return -1;
        }

        /// <summary>
        /// Sets plague to 1 only when it is currently 0, so an existing plague level is never
        /// changed.
        /// </summary>
        public void givePlaguesToParish(int parishID)
        {
            if (parishID >= 0 && parishID < regionList.Length && regionList[parishID].plague == 0)
            {
                regionList[parishID].plague = 1;
            }
        }

        /// <summary>
        /// Joins parish, county, province and country names with ", ". Any level that fails to
        /// resolve contributes an empty string, so an invalid village gives ", , , ".
        /// </summary>
        public String getVillageAddress(int villageID)
        {
            int parishID = getParishFromVillageID(villageID);
            int countyID = getCountyFromVillageID(villageID);
            int provinceID = getProvinceFromVillageID(villageID);
            int countryID = getCountryFromVillageID(villageID);


            return getParishName(parishID) + ", " + getCountyName(countyID) + ", " + getProvinceName(provinceID) + ", " + getCountryName(countryID);
        }

		/// <summary>
		/// Capitals are described by their level, naming the county, province or country for the
		/// upper three. Other villages list their protection effects, joined with ", ". A special
		/// village's text replaces either result with the name of its parish.
		/// </summary>
		public String getVillageDescription(int villageID)
		{
			String text = String.Empty;

			if (isCapital(villageID))
			{
				// The case numbers follow getCapitalType: 3 parish, 2 county, 1 province, 0
				// country.
				switch (getCapitalType(villageID))
				{
					case 3:
						text = SK.Text("TOUCH_Y_ParishCapital", "Parish Capital");
						break;
					case 2:
						int idCounty = getCountyFromVillageID(villageID);
						text = SK.Text("TOUCH_Y_CountyCapital", "The County Capital of");
						text = text + " " + getCountyName(idCounty);
						break;
					case 1:
						int idProvince = getProvinceFromVillageID(villageID);
						text = SK.Text("TOUCH_Y_ProvinceCapital", "The Province Capital of");
						text = text + " " + getProvinceName(idProvince);
						break;
					case 0:
                        int idCountry = getCountryFromVillageID(villageID);
						text = SK.Text("TOUCH_Y_CountryCapital", "The Country Capital of");
						text = text + " " + getCountryName(idCountry);
						break;
				}
			}
			else
			{				
                // Protection is read for the described village, villageID.
                // GetProtectionEffects always adds at least the NONE entry, so the "No Protection"
                // branch never runs.
                List<ProtectionEffects> protectionEffects = GameEngine.Instance.World.GetProtectionEffects(villageID);


				if (protectionEffects.Count == 0)
				{
					text = SK.Text("TOUCH_Y_NoProtection", "No Protection");
				}
				else
				{
                    // Each entry is rendered by its ToString, with ", " inserted only after the
                    // first, so no leading comma appears.
                    foreach (ProtectionEffects protectionEffect in protectionEffects)
					{
						if (text != String.Empty)
						{
							text += ", ";
						}
                        text += protectionEffect.ToString();
					}
				}				
			}

			// Runs last, so for special villages it overwrites whatever was built above.
			if (isSpecial(villageID))
			{
				text = SK.Text("TOUCH_Y_InParishOf", "In the parish of");
				text = text + " " + getParishNameFromVillageID(villageID);
			}
			return text;
		}

        /// <summary>
        /// True only when the user's village is not a capital, the target is special, and the
        /// squared distance is at least the squared honour range. Squares are compared so no square
        /// root is needed. Example: range 10 gives 100; user (0,0) and target (6,8) give 36 + 64 =
        /// 100, which is not below 100, so the target is out of range.
        /// </summary>
        public bool isScoutHonourOutOfRange(int userVillageID, int targetVillageID)
        {
            if (userVillageID < 0 || targetVillageID < 0)
                return false;
            if (isCapital(userVillageID))
                return false;
            if (!isSpecial(targetVillageID))
                return false;

            // The base range comes from world data and is adjusted by the user's cards.
            int honourRange = CardTypes.adjustScoutingHonourRange(GameEngine.Instance.cardsManager.UserCardData, GameEngine.Instance.LocalWorldData.BaseScoutHonourRange);
            int honourRange2 = honourRange * honourRange;
            int villageDelta = honourRange2;

            int targetX = villageList[targetVillageID].x;
            int targetY = villageList[targetVillageID].y;

            int userX = villageList[userVillageID].x;
            int userY = villageList[userVillageID].y;

            int range = (targetX - userX) * (targetX - userX) + (targetY - userY) * (targetY - userY);

            if (range < villageDelta)
                return false;

            return true;
        }

        /// <summary>
        /// Tallies visible royal towers into 21 slots indexed by special - 200. The bounds check
        /// keeps any code outside 200–220 from touching the array.
        /// </summary>
        public int[] getRoyalTowerCounts()
        {
            int[] counts = new int[21];

            for (int i = 0; i < 21; ++i)
            {
                counts[i] = 0;
            }

            foreach (VillageData village in villageList)
            {
                if (village.visible)
                {
                    if (SpecialVillageTypes.IS_ROYAL_TOWER(village.special))
                    {
                        int towerType = village.special - 200;
                        if (towerType >= 0 && towerType < 21)
                            counts[towerType]++;
                    }
                }
            }
            return counts;
        }

        //
        // Count remaining Royal Towers... at least how many towers there are left to capture.
        //

        public int countRemainingRoyalTowers()
        {
            int total =0;
            return countRemainingRoyalTowers(ref total);
        }

        /// <summary>
        /// Returns the towers not held by the single largest slot, and sets total to all visible
        /// towers. The search starts at index 1, so slot 0 is never picked as largest. Ties keep
        /// the earliest index because the test is strictly greater. Example: counts 2, 5, 3 in
        /// slots 0–2 pick slot 1, giving 5 free out of a total of 10.
        /// </summary>
        public int countRemainingRoyalTowers(ref int total)
        {
            total = 0;

            int[] counts = getRoyalTowerCounts();

            // count how many are 
            int numTowersFree = 0;

            // find user with lots of free towers - he is out of the picture.
            int largestUserID = -1;	// the user with the largest number of towers
            int largestHaul = 0;	// that maximum hall

            // If every slot from 1 up is zero, largestUserID stays -1 and nothing is excluded
            // below.
            for (int i = 1; i < 21; i++)
            {
                if (counts[i] > largestHaul)
                {
                    largestHaul = counts[i];
                    largestUserID = i;
                }
            }

            for (int i = 0; i < 21; ++i)
            {
                if (largestUserID != i)	// Take out the main user
                    numTowersFree += counts[i];
                total += counts[i];
            }

            return numTowersFree;
        }



        // SEA CONDITIONS STUFF
        public int SpecialSeaConditionsData
        {
            // Data is valid only on the stored day of the month: before 19:00 the early value is
            // used, from 19:00 the late one. On the 1st, a stored day above 25 is taken as last
            // month's, and its late value still applies. Otherwise 0. Only the day number is
            // compared, not the month.
            get
            {
                DateTime td = VillageMap.getCurrentServerTime();
                if( td.Day == seaConditionsDay )
                {
                    if (td.Hour < 19)
                    {
                        return seaConditionsEarly;
                    }
                    else
                    {
                        return seaConditionsLate;
                    }
                }
                else if (td.Day == 1 && seaConditionsDay > 25)
                {
                    // late data from last month is valid for first of new month
                    return seaConditionsLate;
                }
                else
                {
                    // expired
                    return 0;
                }
            }
            // Unpacks one integer: day in bits 16 and up, early value in bits 8–15, late value in
            // bits 0–7, each byte offset by 4. Example: day 15, early byte 6 and late byte 2 give
            // day 15, early 2 and late -2.
            set
            {
                seaConditionsDay   = (value >> (8+8));
                seaConditionsEarly = ((value >> (0+8)) & 0xFF)-4;
                seaConditionsLate  = ((value >> (0+0)) & 0xFF)-4;
            }
        }

        public bool isIslandWorld()
        {
            return CommonTypes.WorldMapTypes.isIslandWorld(m_globalWorldID);
        }

        /// <summary>
        /// The two IDs handed to the island test are the villages' county IDs.
        /// </summary>
        public bool isIslandTravel(int fromVillageID, int targetVillageID)
        {
            int fromParishID = getCountyFromVillageID(fromVillageID);
            int toParishID   = getCountyFromVillageID(targetVillageID);

            return CommonTypes.WorldMapTypes.isIslandTravel(m_globalWorldID, fromParishID, toParishID);

        }

        // adjusts the travel distance for sea travel between islands
        public double adjustIfIslandTravel(double distance, int homeVillage, int targetVillage)
        {
            // Only sea crossings in island worlds are adjusted. An expired sea reading passes 0 as
            // the conditions value.
            if (CommonTypes.WorldMapTypes.isIslandWorld(m_globalWorldID) &&
                isIslandTravel(homeVillage, targetVillage))
            {
                int seaConditions = SpecialSeaConditionsData;
                distance = CommonTypes.WorldMapTypes.adjustTravelTimes(distance, seaConditions);
            }
            return distance;
        }

        /// <summary>
        /// Dropping the cached rollover forces the next retrieveUserData call to treat the village
        /// as stale.
        /// </summary>
        public void clearVillageRolloverInfo(int villageID)
        {
            if (villageID >= 0 && villageID < villageList.Length)
            {
                villageList[villageID].rolloverInfo = null;
            }

        }

        /// <summary>
        /// Returns true only when cached data is fresh enough for the caller. That means no village
        /// was asked for, or its rollover info is under 3 minutes old; and no user is involved, or
        /// the user's cached info is under 2 minutes old and has its villages list. Otherwise it
        /// may request fresh data and returns false. Any exception, such as a villageID past the
        /// end of villageList, also gives false.
        /// </summary>
        public bool retrieveUserData(int villageID, int userID, ref VillageRolloverInfo villageInfo, ref CachedUserInfo userInfo, bool doServerRetrieve, bool forceExtended)
        {

            try
            {
                if (doServerRetrieve)
                {
                    villageInfo = null;
                }

                villageInfo = null;
                userInfo = null;

                if (villageID >= 0)
                {
                    // When a village is given, its owner replaces the userID argument.
                    userID = villageList[villageID].userID;

                    // In AI worlds, unowned custom spawn villages map to AI users: 7 → 1, 9 → 2,
                    // 11 → 3, 13 → 4.
                    if (userID == -1 && GameEngine.Instance.LocalWorldData.AIWorld)
                    {
                        int special = getSpecial(villageID);
                        switch (GameEngine.Instance.World.getSpecial(villageID))
                        {
                            case 7: //  Custom1 ( START SPAWN f 1)"
                                userID = 1;
                                break;
                            case 9: // Custom2 ( START SPAWN f 2)"
                                userID = 2;
                                break;
                            case 11:// Custom3 ( START SPAWN f 3)"
                                userID = 3;
                                break;
                            case 13:// Custom4 ( START SPAWN f 4)"
                                userID = 4;
                                break;
                        }
                    }

                    villageInfo = villageList[villageID].rolloverInfo;
                    if (villageInfo != null)
                    {
                        if ((DateTime.Now - villageInfo.lastUpdateTime).TotalMinutes > 3)
                        {
                            villageInfo = null;
                        }
                    }
                }
                bool userDataExpired = false;
                if (userID >= 0)
                {
                    userInfo = (CachedUserInfo)cachedUserInfo[userID];
                    if (userInfo != null)
                    {
                        if ((DateTime.Now - userInfo.lastUpdateTime).TotalMinutes > 2)
                        {
                            userDataExpired = true;
                        }
                        if (userInfo.villages == null)
                        {
                            userDataExpired = true;
                        }
                    }
                }
                if (villageID < 0 || villageInfo != null)
                {
                    if (userID < 0 || (userInfo != null && !userDataExpired))
                    {
                        return true;
                    }
                }
                // Throttling: a repeat request for the same user and forceExtended flag within 30
                // seconds is skipped when the village part is already covered. Without a user, the
                // same village within 30 seconds is skipped.
                if (doServerRetrieve)
                {
                    bool clear = false;
                    if (userID >= 0)
                    {
                        // The time is refreshed only when a request goes ahead, so repeated skips
                        // do not extend the 30-second window.
                        if (userID == lastRetieveUserID && forceExtended == lastForceExtended)
                        {
                            if ((DateTime.Now - lastRetieveUserTime).TotalSeconds < 30 &&
                                (villageID < 0 || villageInfo != null || villageID == lastRetieveVillageID))
                            {
                                clear = true;
                            }
                            else
                            {
                                lastRetieveUserTime = DateTime.Now;
                            }
                        }
                        else
                        {
                            lastRetieveUserID = userID;
                            lastRetieveUserTime = DateTime.Now;
                            lastForceExtended = forceExtended;
                        }
                    }
                    else
                    {
                        if (villageID == lastRetieveVillageID)
                        {
                            if ((DateTime.Now - lastRetieveVillageTime).TotalSeconds < 30)
                            {
                                clear = true;
                            }
                            else
                            {
                                lastRetieveVillageTime = DateTime.Now;
                            }
                        }
                        else
                        {
                            lastRetieveVillageID = villageID;
                            lastRetieveVillageTime = DateTime.Now;
                        }
                    }
                    if (!clear)
                    {
                        // Extended requests go to the server at once and cancel any deferred
                        // request. Normal ones only record the pair and its time, so that
                        // monitorCachedVillageUserInfo sends it once the pair has stayed unchanged
                        // for 800 ms.
                        if (forceExtended)
                        {
                            RemoteServices.Instance.set_RetrieveVillageUserInfo_UserCallBack(new RemoteServices.RetrieveVillageUserInfo_UserCallBack(villageUserInfoCallback));
                            RemoteServices.Instance.RetrieveVillageUserInfo(villageID, userID, forceExtended);
                            cached_retrieveVillageID = -1;
                            cached_retrieveUserID = -1;

                        }
                        else if (cached_retrieveUserID != userID || cached_retrieveVillageID != villageID)
                        {
                            cached_retrieveUserID = userID;
                            cached_retrieveVillageID = villageID;
                            cached_retrieveVillageUserInfoDate = DateTime.Now;
                        }                        
                    }
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Cancels a pending deferred request by resetting both IDs to -1, the state
        /// monitorCachedVillageUserInfo treats as idle.
        /// </summary>
        public void clearCachedVillageUserInfo()
        {
            cached_retrieveVillageID = -1;
            cached_retrieveUserID = -1;
        }

        /// <summary>
        /// Must be called repeatedly for deferred requests to go out. When a pair is pending and at
        /// least 800 ms have passed since it was recorded, it sends a non-extended request for it
        /// and clears the pending IDs, so each deferral is sent at most once.
        /// </summary>
        public void monitorCachedVillageUserInfo()
        {
            if (cached_retrieveVillageID != -1 || cached_retrieveUserID != -1)
            {
                DateTime time = DateTime.Now;
                if ((time - cached_retrieveVillageUserInfoDate).TotalMilliseconds > 800)
                {
                    RemoteServices.Instance.set_RetrieveVillageUserInfo_UserCallBack(new RemoteServices.RetrieveVillageUserInfo_UserCallBack(villageUserInfoCallback));
                    RemoteServices.Instance.RetrieveVillageUserInfo(cached_retrieveVillageID, cached_retrieveUserID, false);
                    cached_retrieveVillageID = -1;
                    cached_retrieveUserID = -1;
                }
            }
        }

	}
}
