/*
 * Holds one world's tunable game rules as public fields with starting values, plus a few lookups
 * that turn those values into per-case answers. The class is marked serializable, so an instance
 * carries the whole rule set as one object. The static vassal table is not part of any instance.
 * Alternate_Ruleset and startingHPS select modes through AIWorld, EraWorld and the related
 * properties, and getMaxVassals and getNumberOfLeaderboardCategories read those modes. Three
 * switches map the same resource building codes to per-resource payload, production-time and
 * travel-multiplier fields, and getConstrMaxCount indexes the 124-entry construction arrays by
 * building code.
 */
using System;

namespace CommonTypes 
{
	/// <summary>
	/// Every field is public and mutable, so the values below are only starting values. Any holder
	/// of the instance can overwrite them, and the computed properties read the current values on
	/// every call rather than caching them.
	/// </summary>
	[Serializable]
	public class WorldData
	{
		/// <summary>
		/// PeaceTimeNewPlayer_Hours has no initializer and starts at 0, while
		/// PeaceTimeNewVillage_Hours further down starts at 72.
		/// </summary>
		public int PeaceTimeNewPlayer_Hours;

		public double historicalDataStoreTimingInDays;
		public int numJobPriorites;

		public int castleHPS_Tunnel;

		public int BanditCamp_HonourForVictory;
		public int WolfCamp_HonourForVictory;
		public int Plague_RatSpawn_1;
		
		/// <summary>
		/// With no initializer this starts at 0. That means false from AIWorld, EUAIWorld and
		/// UKAIWorld, and the ranks_Vassals path in getMaxVassals unless EraWorld holds.
		/// </summary>
		public int Alternate_Ruleset;
		
		public string reportEmailAddress = "reports@studio.example";
		
		public double gamePlaySpeed         = 20;

		public double tickRate              = 1;

		public double callHomeRate          = 30;
		public double startingGold          = 500;
		public double humanBuyMultiplier    = 5;
		public double goldIncomeRate        = 2;

		public double parishGoldRateMultiplier  = 5;
		public double countyGoldRateMultiplier  = 20;
		public double provinceGoldRateMultiplier = 40;
		public double countryGoldRateMultiplier  = 100;

		/// <summary>
		/// Written as 2*24, which folds to 48 at compile time.
		/// </summary>
		public double EmptyVillageSpawnRate = 2*24;
		public double villageGoldCost       = 500;
		
		public int FeedInBalanceTowardsRimPercent = 50;

		public int PeaceTimeNewVillage_Hours = 72;

		public int RazeHonourAbsolute       = 1000;
		public int RazeHonourDifferential   = 5000;
		public int RazeMinRank              = 16;

		public int SpyGoldCost              = 50;
		public int CourtierGoldCost         = 50;
		public int CaptainGoldCost          = 50;
		public int PriestGoldCost           = 50;

		public int CaptainCreationTime      = 30;
		
		public int maxVillageCostDistance   = 1500;
		public double villageCostDistanceMultiplier   = 100;


		/// <summary>
		/// True for ruleset code 100 or 101. UKAIWorld and EUAIWorld below split the same two
		/// codes, so exactly one of them is true whenever this is true, and both are false
		/// otherwise.
		/// </summary>
		public bool AIWorld {
			get {
				return Alternate_Ruleset == 100 || Alternate_Ruleset == 101;
			}
		}
		/// <summary>
		/// getNumberOfLeaderboardCategories adds one category only when this is true.
		/// </summary>
		public bool EUAIWorld {
			get {
				return Alternate_Ruleset == 101;
			}
		}
		public bool UKAIWorld {
			get {
				return Alternate_Ruleset == 100;
			}
		}

		/// <summary>
		/// Depends only on startingHPS, which is declared further down. Field order does not matter
		/// because the getter reads the field at call time. With the default of 1000 this is false,
		/// since the test is strictly greater than.
		/// </summary>
		public bool EraWorld {
			get {
				return startingHPS > 1000;
			}
		}

		/// <summary>
		/// Raising this above 1000 switches getMaxVassals to the static altruleset_Vassals table
		/// even when Alternate_Ruleset is not 1.
		/// </summary>
		public int startingHPS = 1000;
		
		
		/// <summary>
		/// Cost falls as numMonks grows: 0 gives 150, 3 gives 85 and 7 gives 40. Any value above 7,
		/// and any negative value, falls to the default of 40, so the price never goes below 40.
		/// </summary>
		public int getMonkCost(int numMonks) {
			switch (numMonks) {
				case 0:	    
					return 150;
				case 1:	  
					return 120;
				case 2:	 
					return 100;
				case 3:	    
					return 85;
				case 4:	  
					return 70;
				case 5:	 
					return 60;
				case 6:	 
					return 50;
				case 7:	 
					return 40;
				
				default:
				return 40;	  
			}
		}
		
		
		public int armiesPerParish = 1;
		public int armiesPerCounty = 2;
		public int armiesPerProvince = 3;

		public double armyMoveSpeed = 20;
		public double armyHPSReplenishRate = 20;
		
		/// <summary>
		/// The getter returns 1 regardless of state, and the empty setter discards whatever is
		/// assigned. Code or a serializer writing this property therefore leaves it at 1.
		/// </summary>
		public int UnitSize_Scout	{ get { return 1; } set { }}
		/// <summary>
		/// Static, so every WorldData instance shares it and a serialized instance does not carry
		/// it. It holds 25 entries, but getMaxVassals reads only indexes 0 to 21; for example,
		/// index 12 gives 6 and index 21 gives 60.
		/// </summary>
		public static int[] altruleset_Vassals = new int[] {0, 0, 0, 0,  0, 0, 0, 1,  2, 3, 4, 5,  6, 8, 10,12,   15, 20, 30, 40,   50, 60, 70, 70, 70};
		public double CaptainsMoveSpeed = 30;
		
		public int AttackCancelDuration = 5;
		
		/// <summary>
		/// Picks the table by mode: the static alternate table when Alternate_Ruleset is 1 or
		/// EraWorld holds, otherwise the per-instance ranks_Vassals. For rank 0 to 21 the value
		/// comes straight from the table. Above 21 it is a base plus subRank, 71 on the alternate
		/// path and 51 on the default one, so rank 22 with subRank 3 gives 74 or 54. A negative
		/// rank indexes the array directly and throws IndexOutOfRangeException.
		/// </summary>
		public int getMaxVassals(int rank, int subRank) {
			if (Alternate_Ruleset == 1 || EraWorld)
			{
				if (rank <= 21)
					return altruleset_Vassals[rank];
				else
					return 71 + subRank;
				
			}
			else
			{
				// Only the instance table is checked for null, since it is a public field that can
				// be replaced. A null table yields 0 vassals rather than an exception.
				if (ranks_Vassals == null)
					return 0;
				if (rank <= 21)
					return ranks_Vassals[rank];
				else
					return 51 + subRank;
			}
		}		
		
		/// <summary>
		/// Codes 6 to 9, 12 to 19, 21 to 26 and 28 to 33 map to resource fields. Gaps such as 10,
		/// 11, 20 and 27, and every other code, fall to the default. The default here is 1, unlike
		/// the 0 from the production-time and travel lookups. Example: code 29 returns
		/// bowsPayloadSize, which starts at 1.
		/// </summary>
		public double getPayloadSize(int buildingType) {
			switch (buildingType) {
				case 6:  return woodPayloadSize;
				case 7:  return stonePayloadSize;
				case 8:  return ironPayloadSize;
				case 9:  return pitchPayloadSize;
				case 12: return alePayloadSize;
				case 13: return applesPayloadSize;
				case 14: return breadPayloadSize;
				case 15: return vegPayloadSize;
				case 16: return meatPayloadSize;
				case 17: return cheesePayloadSize;
				case 18: return fishPayloadSize;
				case 19: return clothesPayloadSize;
				case 21: return furniturePayloadSize;
				case 22: return venisonPayloadSize;
				case 23: return saltPayloadSize;
				case 24: return spicesPayloadSize;
				case 25: return silkPayloadSize;
				case 26: return metalwarePayloadSize;
				case 28: return pikesPayloadSize;
				case 29: return bowsPayloadSize;
				case 30: return swordsPayloadSize;
				case 31: return armourPayloadSize;
				case 32: return catapultsPayloadSize;
				case 33: return winePayloadSize;
				default: return 1;
			}
		}

		/// <summary>
		/// Uses the same code set as getPayloadSize and getTravelTimeMultiplier, so a new resource
		/// code needs a case in all three or it gets 0 here. Code 29 returns
		/// bowsBaseProductionTime, 35, while code 6 returns woodBaseProductionTime, 40.
		/// </summary>
		public double getBaseProductionTime(int buildingType) {
			switch (buildingType) {
				case 6:  return woodBaseProductionTime;
				case 7:  return stoneBaseProductionTime;
				case 8:  return ironBaseProductionTime;
				case 9:  return pitchBaseProductionTime;
				case 12: return aleBaseProductionTime;
				case 13: return applesBaseProductionTime;
				case 14: return breadBaseProductionTime;
				case 15: return vegBaseProductionTime;
				case 16: return meatBaseProductionTime;
				case 17: return cheeseBaseProductionTime;
				case 18: return fishBaseProductionTime;
				case 19: return clothesBaseProductionTime;
				case 21: return furnitureBaseProductionTime;
				case 22: return venisonBaseProductionTime;
				case 23: return saltBaseProductionTime;
				case 24: return spicesBaseProductionTime;
				case 25: return silkBaseProductionTime;
				case 26: return metalwareBaseProductionTime;
				case 28: return pikesBaseProductionTime;
				case 29: return bowsBaseProductionTime;
				case 30: return swordsBaseProductionTime;
				case 31: return armourBaseProductionTime;
				case 32: return catapultsBaseProductionTime;
				case 33: return wineBaseProductionTime;
				default: return 0;
			}
		}

		/// <summary>
		/// Unmapped codes return 0. By default the weapon codes 28 to 32 give 1 and the other
		/// mapped resources give 2.
		/// </summary>
		public double getTravelTimeMultiplier(int buildingType) {
			switch (buildingType) {
				case 6:  return WoodBaseTravelTimeMultiplier;
				case 7:  return StoneBaseTravelTimeMultiplier;
				case 8:  return IronBaseTravelTimeMultiplier;
				case 9:  return PitchBaseTravelTimeMultiplier;
				case 12: return AleBaseTravelTimeMultiplier;
				case 13: return ApplesBaseTravelTimeMultiplier;
				case 14: return BreadBaseTravelTimeMultiplier;
				case 15: return VegBaseTravelTimeMultiplier;
				case 16: return MeatBaseTravelTimeMultiplier;
				case 17: return CheeseBaseTravelTimeMultiplier;
				case 18: return FishBaseTravelTimeMultiplier;
				case 19: return ClothesBaseTravelTimeMultiplier;
				case 21: return FurnitureBaseTravelTimeMultiplier;
				case 22: return VenisonBaseTravelTimeMultiplier;
				case 23: return SaltBaseTravelTimeMultiplier;
				case 24: return SpicesBaseTravelTimeMultiplier;
				case 25: return SilkBaseTravelTimeMultiplier;
				case 26: return MetalwareBaseTravelTimeMultiplier;
				case 28: return PikesBaseTravelTimeMultiplier;
				case 29: return BowsBaseTravelTimeMultiplier;
				case 30: return SwordsBaseTravelTimeMultiplier;
				case 31: return ArmourBaseTravelTimeMultiplier;
				case 32: return CatapultsBaseTravelTimeMultiplier;
				case 33: return WineBaseTravelTimeMultiplier;
				default: return 0;
			}
		}

		/// <summary>
		/// Code 108 is the one building whose limit depends on the capital type, and it goes to
		/// getConstrMaxCountCapitalBarracks. Every other code indexes constrMaxCount directly and
		/// ignores capitalType, so a code outside 0 to 123 throws IndexOutOfRangeException.
		/// </summary>
		public int getConstrMaxCount(int buildingType, int capitalType) {
			if (buildingType != 108)
				return constrMaxCount[buildingType];
			return getConstrMaxCountCapitalBarracks(capitalType);
		}

		/// <summary>
		/// Static and fixed, so per-instance settings have no effect here. Capital type 0 allows
		/// 35, 1 allows 29, 2 allows 23, and 3 or any other value, including negatives, allows 19.
		/// </summary>
		public static int getConstrMaxCountCapitalBarracks(int capitalType) {
			switch (capitalType) {
				case 0:  return 35;
				case 1:  return 29;
				case 2:  return 23;
				case 3:  return 19;
				default: return 19;
			}
		}

		/// <summary>
		/// Starts from 21 and adds one only for EUAIWorld, ruleset 101. Ruleset 100 and all others
		/// keep 21.
		/// </summary>
		public int getNumberOfLeaderboardCategories() {
			int count = 21;
			if (EUAIWorld)
				count = 22;
			return count;
		}
		
		public int storageDuration_AttackReports = 14;
		public int StorageDuration_RepositorySnapshots = 28;
		/// <summary>
		/// Sized 10 and starts as all zeros, so its entries carry no defaults here.
		/// </summary>
		public int[] storageDuration_NewsReports = new int[10];

		public double travelTimeAcross2048PixelsInSeconds = 60;

		public int rankTaxRadius                = 8;    // 8 tiles *2 , 
		public int VassalRankMaxDiff            = 5;

		public int TithePercentPerDay           = 10;
		public int TitheMaxDays                 = 3;

		public double HonourPerResource_CheapResources    = 0.5;
		public double HonourPerResource_DearResources     = 4;

		// This is also used for the more expensive (newer) max trade weights on capitals/villages.
		public int MaxVassalResources_CheapResources      = 5000;
		public int MaxVassalResources_DearResources       = 500;

		public int VassalSendResourcesPeriod    = 24; 

		public int ResearchStartingPoints       = 4;
		public int ResearchPointsPerRankLevel   = 3;
		
		public int Village_UnitCapacity = 500;
		public int UnitSize_Trader = 10;
		public int UnitSize_Spies = 10;
		public int UnitSize_Priests = 25;

		public int TraderGoldCost               = 10;
		public int ScoutGoldCost                = 100;
		
		public double ScoutsMoveSpeed           = 3;

		/// <summary>
		/// The rank tables hold 23 entries, indexes 0 to 22, and start as all zeros. getMaxVassals
		/// reads ranks_Vassals only up to index 21 and computes higher ranks from subRank instead.
		/// </summary>
		public int[] ranks_Levels = new int[23];
		public int[] ranks_Villages = new int[23];
		public int[] ranks_HonourPerLevel = new int[23];
		public int[] ranks_Tax = new int[23];
		public int[] ranks_Vassals = new int[23];
		public int[] ranks_MainPoints = new int[23];
		public int[] ranks_SubPoints = new int[23];
		public int[] ranks_VassalHonour = new int[23];

		/// <summary>
		/// Same 124-entry size as constrMaxCount, which getConstrMaxCount indexes by building code.
		/// Both start zeroed.
		/// </summary>
		public int[] storageResourceLimits = new int[124];
		public int[] vaultLimits = new int[124];
		
		/// <summary>
		/// Each resource has a production time and a payload size, which getBaseProductionTime and
		/// getPayloadSize return by building code. The ordinary resources start at 40 and 1.
		/// </summary>
		public double woodBaseProductionTime = 40;
		public double woodPayloadSize = 1;

		public double stoneBaseProductionTime = 40;
		public double stonePayloadSize = 1;

		public double ironBaseProductionTime = 40;
		public double ironPayloadSize = 1;

		public double pitchBaseProductionTime = 40;
		public double pitchPayloadSize = 1;

		public double aleBaseProductionTime = 40;
		public double alePayloadSize = 1;

		public double venisonBaseProductionTime = 40;
		public double venisonPayloadSize = 1;

		public double wineBaseProductionTime = 40;
		public double winePayloadSize = 1;

		public double saltBaseProductionTime = 40;
		public double saltPayloadSize = 1;

		public double applesBaseProductionTime = 40;
		public double applesPayloadSize = 1;

		public double vegBaseProductionTime = 40;
		public double vegPayloadSize = 1;

		public double breadBaseProductionTime = 40;
		public double breadPayloadSize = 1;

		public double meatBaseProductionTime = 40;
		public double meatPayloadSize = 1;

		public double cheeseBaseProductionTime = 40;
		public double cheesePayloadSize = 1;

		public double fishBaseProductionTime = 40;
		public double fishPayloadSize = 1;

		public double clothesBaseProductionTime = 40;
		public double clothesPayloadSize = 1;

		public double furnitureBaseProductionTime = 40;
		public double furniturePayloadSize = 1;

		public double spicesBaseProductionTime = 40;
		public double spicesPayloadSize = 1;

		public double silkBaseProductionTime = 40;
		public double silkPayloadSize = 1;

		public double metalwareBaseProductionTime = 40;
		public double metalwarePayloadSize = 1;

		/// <summary>
		/// The float literal 35.0f widens exactly to the double 35. The five weapon resources start
		/// at 35 instead of 40.
		/// </summary>
		public double bowsBaseProductionTime = 35.0f;
		public double bowsPayloadSize = 1;

		public double pikesBaseProductionTime= 35.0f;
		public double pikesPayloadSize = 1;

		public double swordsBaseProductionTime= 35.0f;
		public double swordsPayloadSize = 1;

		public double armourBaseProductionTime= 35.0f;
		public double armourPayloadSize = 1;

		public double catapultsBaseProductionTime= 35.0f;
		public double catapultsPayloadSize = 1;


		/// <summary>
		/// Returned by getTravelTimeMultiplier; the ordinary resources default to 2.
		/// </summary>
		public double WoodBaseTravelTimeMultiplier=2;
		public double StoneBaseTravelTimeMultiplier=2;
		public double IronBaseTravelTimeMultiplier=2;
		public double PitchBaseTravelTimeMultiplier=2;

		public double AleBaseTravelTimeMultiplier=2;
		public double VenisonBaseTravelTimeMultiplier=2;
		public double WineBaseTravelTimeMultiplier=2;
		public double SaltBaseTravelTimeMultiplier=2;
		public double ApplesBaseTravelTimeMultiplier=2;
		public double VegBaseTravelTimeMultiplier=2;
		public double BreadBaseTravelTimeMultiplier=2;
		public double MeatBaseTravelTimeMultiplier=2;
		public double CheeseBaseTravelTimeMultiplier=2;
		public double FishBaseTravelTimeMultiplier=2;
		public double ClothesBaseTravelTimeMultiplier=2;
		public double FurnitureBaseTravelTimeMultiplier=2;
		public double SpicesBaseTravelTimeMultiplier=2;
		public double SilkBaseTravelTimeMultiplier=2;
		public double MetalwareBaseTravelTimeMultiplier=2;

		/// <summary>
		/// Weapon resources default to half the ordinary multiplier, 1 against 2.
		/// </summary>
		public double BowsBaseTravelTimeMultiplier = 1;
		public double PikesBaseTravelTimeMultiplier = 1;
		public double SwordsBaseTravelTimeMultiplier = 1;
		public double ArmourBaseTravelTimeMultiplier = 1;
		public double CatapultsBaseTravelTimeMultiplier = 1;
		
		public int bowsBaseProductionTrips = 550;
		public int pikesBaseProductionTrips= 550;
		public int swordsBaseProductionTrips= 550;
		public int armourBaseProductionTrips= 550;
		public int catapultsBaseProductionTrips= 550;
		public double WeaponProductionOffScreenTime = 15;

		/// <summary>
		/// All construction arrays have 124 entries and start zeroed. constrMaxCount is the one
		/// this class reads, through getConstrMaxCount, for every building code except 108.
		/// </summary>
		public int[] constrCostsWood	= new int[124];
		public int[] constrCostsStone	= new int[124];
		public int[] constrCostsGold	= new int[124];
		public int[] constrTimes		= new int[124];
		public int[] constrMaxCount		= new int[124];
		public int[] buildingPlayerPoints	= new int[124];
		public int[] startingResources		= new int[124];
		
		public int[] constrFlagCost		= new int[124];

		public int popularityChangeBaseTime = 40;
		public int immigrationBaseTime = 10;

		public int baseHousingPerHouse = 8;
		
		public int numStartingPeople = 4;
		public int minimumNumPeople = 4;
		
		public double foodConsumptionRate = 0.1;
		
		public double aleConsumptionRate = 1;
		
		public double pipSpeed = 1.0;
		
		/// <summary>
		/// Also 124 entries, all zero until assigned.
		/// </summary>
		public int[] defaultJobPriorities = new int[124];

		public int buildingQueueMaxLength = 5;
		public int capitalBuildingQueueMaxLength = 3;
		public int CapitalBuildingDeleteDelay = 10;
		public double deleteCostRatio               = 0.25;
		public double deleteCostIncrementer          = 1.5;

		public int Research_QueueSlotsAvailable = 5;

		public int weaponCost_Bow               = 100;
		public int weaponCost_Pike              = 100;
		public int weaponCost_Sword             = 50;
		public int weaponCost_Armour            = 50;
		public int weaponCost_Catapult          = 100;
		public int weaponCost_Catapult2         = 100;

        public int WeaponCreationCheckPeriod    = 4;

		public int DefendingHonour_Peasant      = 4;
		public int DefendingHonour_Archer       = 12;
		public int DefendingHonour_Pikeman      = 40;
		public int DefendingHonour_Swordsman    = 100;
		public int DefendingHonour_Catapult     = 250;

		public int DefendingHonour_Captains     = 1000;

		public int BaseScoutHonourRange     = 28;

		public int FaithPoints_SmallShrine      = 1;
		public int FaithPoints_LargeShrine      = 4;
		public int FaithPoints_Chapel           = 8;
		public int FaithPoints_Church           = 15;
		public int FaithPoints_Cathedral        = 100;

		public int popEvent_Value_Beginner      = 50;
		public int popEvent_Duration_Beginner   = 3;

		public int popEvent_Bad_Weather         = -10;
		public int popEvent_Good_Weather        = 10;
		public int popEvent_Drought             = -10;

		public int PopEvent_BanditCamp          = -5;
		public int PopEvent_WolfCamp            = -2;
		public int PopEvent_AI_Castle           = -25;
		public int PopEvent_AI_Castle_Rat       = -10;
		public int PopEvent_AI_Castle_Snake     = -18;
		public int PopEvent_AI_Castle_Pig       = -25;
		public int PopEvent_AI_Castle_Wolf      = -32;


		public int PopEvent_Weather_Bad_5       = -30;
		public int PopEvent_Weather_Bad_4       = -24;
		public int PopEvent_Weather_Bad_3       = -18;
		public int PopEvent_Weather_Bad_2       = -12;
		public int PopEvent_Weather_Bad_1       = -6;
		public int PopEvent_Weather_Good_1      = 6;
		public int PopEvent_Weather_Good_2      = 12;
		public int PopEvent_Weather_Good_3      = 18;
		public int PopEvent_Weather_Good_4      = 24;
		public int PopEvent_Weather_Good_5      = 30;

		/// <summary>
		/// Each expression folds to a constant. 24*60*60 is 86400, and each following rate halves
		/// it: 43200, 21600, 10800, and 5400 from 1.5f*60*60.
		/// </summary>
		public double buildingHonourRate_VerySlow = 24*60*60;
		public double buildingHonourRate_Slow     = 12*60*60;
		public double buildingHonourRate_Medium   = 6*60*60;
		public double buildingHonourRate_Fast     = 3*60*60;
		public double buildingHonourRate_VeryFast = 1.5f*60*60;

		/// <summary>
		/// Comes to about 8640 once the float literal 2.4f is widened to double.
		/// </summary>
		public double popularityHonourRate       = 2.4f*60*60;

		/// <summary>
		/// Two popularity thresholds, 75 and 90, each paired with a rate below: 3600 for the first
		/// and 7200 for the second.
		/// </summary>
		public int HonourPopularityLevel1       = 75;
		public int HonourPopularityLevel2       = 90;
		public double HonourPopularityRate1     = 60*60;
		public double HonourPopularityRate2     = 2*60*60;

		/// <summary>
		/// Folded constants: 3600, 900 and 360 for the three buildings.
		/// </summary>
		public double HonourBuilding_Chapel     = 60*60;
		public double HonourBuilding_Church     = 15*60;
		public double HonourBuilding_Cathedral  = 6*60;

		/// <summary>
		/// Folds to 24000, 18000, 12000 and 9000 for the four gardens, and 24000 and 18000 for the
		/// two statues.
		/// </summary>
		public double HonourBuilding_SmallGarden= 400*60;
		public double HonourBuilding_MediumGarden= 300*60;
		public double HonourBuilding_LargeGarden= 200*60;
		public double HonourBuilding_WaterGarden= 150*60;
		public double HonourBuilding_SmallStatue= 400*60;
		public double HonourBuilding_LargeStatue= 300*60;

		/// <summary>
		/// Folds to 15000, 12000, 10800, 10800 and 9600.
		/// </summary>
		public double HonourBuilding_Dovecote=250*60;
		public double HonourBuilding_Stocks=200*60;
		public double HonourBuilding_BurningPost=180*60;
		public double HonourBuilding_Gibbet=180*60;
		public double HonourBuilding_Rack=160*60;

		/// <summary>
		/// Every construction time defaults to 1 except the bombard's, at 12.
		/// </summary>
		public double castleConstrTime_WoodWall    	= 1;
		public double castleConstrTime_StoneWall   	= 1;
		public double castleConstrTime_StoneTower1 	= 1;
		public double castleConstrTime_StoneTower2 	= 1;
		public double castleConstrTime_StoneTower3 	= 1;
		public double castleConstrTime_StoneTower4 	= 1;
		public double castleConstrTime_WoodTower   	= 1;
		public double castleConstrTime_GuardHouse   = 1;
		public double castleConstrTime_Smelter     	= 1;
		public double castleConstrTime_Moat     	= 1;
		public double castleConstrTime_Pit     		= 1;
		public double castleConstrTime_GateHouse    = 1;
		public double castleConstrTime_GateHouse_Wood    = 1;
		public double castleConstrTime_Turret     	= 1;
		public double castleConstrTime_Tunnel     	= 1;
		public double castleConstrTime_Ballista     = 1;
		public double castleConstrTime_Bombard     = 12;


		/// <summary>
		/// Every castle cost defaults to 1 except castleCost_Bombard_Iron, at 1000.
		/// </summary>
		public int castleCost_WoodWall      	= 1;
		public int castleCost_StoneWall     	= 1;
		public int castleCost_StoneTower1   	= 1;
		public int castleCost_StoneTower2   	= 1;
		public int castleCost_StoneTower3   	= 1;
		public int castleCost_StoneTower4   	= 1;
		public int castleCost_WoodTower     	= 1;
		public int castleCost_GuardHouse    	= 1;
		public int castleCost_Smelter       	= 1;
		public int castleCost_Moat          	= 1;
		public int castleCost_Pit           	= 1;
		public int castleCost_OilPot       		= 1;
		public int castleCost_GateHouse     	= 1;
		public int castleCost_GateHouse_Wood    = 1;
		public int castleCost_Turret_Wood       = 1;
		public int castleCost_Turret_Stone      = 1;
		public int castleCost_Tunnel       		= 1;
		
		public int castleCost_BallistaTower     = 1;
		public int castleCost_Bombard_Iron     = 1000;
		/// <summary>
		/// Bombard hit points default to 100 while the other castle pieces below start at 1.
		/// castleHPS_Tunnel, declared near the top, has no initializer and starts at 0.
		/// </summary>
		public int castleHPS_Bombard    = 100;
		
		
		public int castleHPS_WoodWall      	= 1;
		public int castleHPS_StoneWall     	= 1;
		public int castleHPS_StoneTower1   	= 1;
		public int castleHPS_StoneTower2   	= 1;
		public int castleHPS_StoneTower3   	= 1;
		public int castleHPS_StoneTower4   	= 1;
		public int castleHPS_WoodTower     	= 1;
		public int castleHPS_GuardHouse    	= 1;
		public int castleHPS_Smelter       	= 1;
		public int castleHPS_Moat          	= 1;
		public int castleHPS_Pit           	= 1;
		public int castleHPS_GateHouse     	= 1;
		public int castleHPS_GateHouse_Wood     = 1;

		public int castleHPS_Turret         = 1;

		public int castleHPS_BallistaTower      = 1;


		public int castle_troopsPerGuardHouse	= 10;
		public int castle_oilPerSmelter			= 5;

		/// <summary>
		/// Walk speeds fall into two groups: archer, peasant, pikeman and swordsman at 20, and
		/// wolf, knight and captain at 10.
		/// </summary>
		public int castle_Archer_Walkspeed		= 20;
		public int castle_Peasant_Walkspeed		= 20;
		public int castle_Pikeman_Walkspeed		= 20;
		public int castle_Swordsman_Walkspeed	= 20;
		public int castle_Wolf_Walkspeed		= 10;
		public int castle_Knight_Walkspeed	    = 10;
		public int castle_Captain_Walkspeed	    = 10;
		
		/// <summary>
		/// Wall damage rates cover five unit kinds and attack damage rates cover seven; wolves and
		/// knights have no wall rate field.
		/// </summary>
		public int castle_Archer_WallDamageRate		= 40;
		public int castle_Peasant_WallDamageRate	= 40;
		public int castle_Pikeman_WallDamageRate	= 40;
		public int castle_Swordsman_WallDamageRate	= 40;
		public int castle_Captain_WallDamageRate	= 40;

		public int castle_Archer_AttackDamageRate	= 40;
		public int castle_Peasant_AttackDamageRate	= 40;
		public int castle_Pikeman_AttackDamageRate	= 40;
		public int castle_Swordsman_AttackDamageRate= 40;
		public int castle_Wolf_AttackDamageRate		= 40;
		public int castle_Knight_AttackDamageRate	= 40;
		public int castle_Captain_AttackDamageRate	= 40;

		public double castle_Archer_AttackDamageAmount	= 1;
		public double castle_Peasant_AttackDamageAmount	= 1;
		public double castle_Pikeman_AttackDamageAmount	= 1;
		public double castle_Swordsman_AttackDamageAmount= 1;
		public double castle_Wolf_AttackDamageAmount	= 1;
		public double castle_Knight_AttackDamageAmount	= 1;
		public double castle_Captain_AttackDamageAmount	= 1;

		public int castle_Archer_RotateSpeed		= 5;
		public int castle_Peasant_RotateSpeed		= 5;
		public int castle_Pikeman_RotateSpeed		= 5;
		public int castle_Swordsman_RotateSpeed		= 5;
		public int castle_Wolf_RotateSpeed			= 5;
		public int castle_Knight_RotateSpeed		= 5;
		public int castle_Captain_RotateSpeed		= 5;

		public int Castle_Pikeman_BlockDuration= 20;
		public int Castle_Pikeman_BlockRechargeTime= 150;

		/// <summary>
		/// Pikemen and swordsmen start at 200 hit points, twice the 100 of every other unit listed.
		/// </summary>
		public int Castle_Archer_HPS			= 100;
		public int Castle_Peasant_HPS			= 100;
		public int Castle_Pikeman_HPS			= 200;
		public int Castle_Swordsman_HPS			= 200;
		public int Castle_Catapult_HPS			= 100;
		public int Castle_Wolf_HPS				= 100;
		public int Castle_Knight_HPS			= 100;
		public int Castle_Captain_HPS			= 100;
		public int Castle_ArcherArrow_Frequency	= 60;
		public int Castle_ArcherArrow_ArrowSpeed= 1;	// pixels per second
		/// <summary>
		/// Arrow damage is 25 by default, 12 against walls and 5 against towers, and the radius
		/// ranges from 14 to 22.
		/// </summary>
		public int Castle_ArcherArrow_DamageDefault= 25;
		public int Castle_ArcherArrow_DamageAgainstWall= 12;
		public int Castle_ArcherArrow_DamageAgainstTower= 5;
		public int Castle_ArcherArrow_RadiusDefault= 14;
		public int Castle_ArcherArrow_RadiusMax= 22;
		public int Castle_TurretArrow_Frequency= 40;	// real seconds

		public int Castle_Catapult_MaxRange		= 30;
		public int Castle_Catapult_Radius			= 5;
		public int Castle_Catapult_BuildingDamage	= 5;
		public int Castle_Catapult_BuildingSplashDamage	= 1;
		public int Castle_Catapult_UnitDamage		= 50;
		public int Castle_Catapult_Frequency		= 75;
		public int Castle_Catapult_RockSpeed		= 1;

		public int Castle_Pit_Damage= 75;

		public int Castle_FireDamage= 5;

		public int Castle_Max_Moat_Tiles= 500;

		public int Castle_AggressiveDefenders_Radius= 5;
		public int Castle_AggressiveDefenders_AutoReturn= 1;


		/// <summary>
		/// Ransack starts at 5000, five times the base used for pillage, raid and scout reports.
		/// </summary>
		public int PillageClockBase             = 1000;
		public int RansackClockBase             = 5000;
		public int RaidClockBase                = 1000;
		public int ScoutReportClockBase         = 1000;

		public int SallyForceBaseSize           = 3;  // 3 prople, 1 capital, 1 village..

		public int SallyForthFeedInRate         = 150;

		public int[] traderCarryingLevels = new int[124];

		/// <summary>
		/// 1.0f widens to exactly 1. The same pattern recurs in SpyMoveSpeed, PriestMoveSpeed and
		/// the AI castle honour multipliers.
		/// </summary>
		public double traderMoveSpeed                    = 1.0f;
		/// <summary>
		/// 15 * 60 folds to 900.
		/// </summary>
		public double traderStockExchangeSameRegionTime =  15 * 60;
		
		public int MarketGoodPerishPercent = 3;

		public int TradingPost_FeedInDelay =  60;
		public int TradingPost_FeedInDuration =  60;
		public double TradingPost_SellCommission = 0.5;

		/// <summary>
		/// Scalar and divider come in matched pairs for each tier from 1000 down to 1. The scalar
		/// falls from 10 to 1, while the divider never falls, going from 40 to 500.
		/// </summary>
		public int TradingPost_1000_Scalar= 10;
		public int TradingPost_1000_Divider= 40;
		public int TradingPost_500_Scalar= 8;
		public int TradingPost_500_Divider= 50;
		public int TradingPost_100_Scalar= 5;
		public int TradingPost_100_Divider= 50;
		public int TradingPost_50_Scalar= 4;
		public int TradingPost_50_Divider= 100;
		public int TradingPost_20_Scalar= 3;
		public int TradingPost_20_Divider= 200;
		public int TradingPost_10_Scalar= 2;
		public int TradingPost_10_Divider= 250;

		public int TradingPost_1_Scalar= 1;
		public int TradingPost_1_Divider= 500;

		public int NumVillageHistory = 10;
		public int NumVillageFavourites = 20;

		/// <summary>
		/// Every barracks gold cost defaults to 1; MercenaryCostMultiplier, 3, is stored alongside
		/// them.
		/// </summary>
		public int Barracks_GoldCost_Peasant= 1;
		public int Barracks_GoldCost_Archer= 1;
		public int Barracks_GoldCost_Pikeman= 1;
		public int Barracks_GoldCost_Swordsman= 1;
		public int Barracks_GoldCost_Catapult= 1;
		public int MercenaryCostMultiplier = 3;
		
		/// <summary>
		/// Troop caps rise by 100 per capital tier, from 500 to 800.
		/// </summary>
		public int ParishCapitalTroopCap = 500;
		public int CountyCapitalTroopCap = 600;
		public int ProvinceCapitalTroopCap = 700;
		public int CountryCapitalTroopCap = 800;

		/// <summary>
		/// Parish, county and province share a minimum of 3; country needs 20.
		/// </summary>
		public int HoldOfficeMinLevelParish = 3;
		public int HoldOfficeMinLevelCounty = 3;
		public int HoldOfficeMinLevelProvince = 3;
		public int HoldOfficeMinLevelCountry = 20;
		
		/// <summary>
		/// Only MinParishVoteRank among the four is serialized. The three fields below carry
		/// NonSerialized, so a serializer that honours the attribute leaves them out, and the
		/// receiving side does not get these values from the stream.
		/// </summary>
		public int MinParishVoteRank = 4;
		[NonSerialized]
		public int MinCountyVoteRank = 16;
		[NonSerialized]
		public int MinProvinceVoteRank = 18;
		[NonSerialized]
		public int MinCountryVoteRank = 20;

		public int MinVotesToHoldCounty = 3;
		public int MinVotesToHoldProvince = 3;
		public int MinVotesToHoldCountry = 3;
		
		public int VotesPerVillage  = 4;
		public int ElectionFrequency = 24;
		public int VotesPerVassal   = 1;
		public int VotesPerCourtier = 1;
		public double CourtierMoveSpeed = 1;
		public double SpyMoveSpeed = 1.0f;
		public double PriestMoveSpeed= 3.0f;

		public int Election3_VoteDropDivider = 5;
		public int Election3_CurrentStewardMinVotes = 2;
		public int Election3_VoteCapMultiplier = 3;
		public int Election3_MaxStoredVotes = 7;

		/// <summary>
		/// All three area taxes default to 50.
		/// </summary>
		public int BaseTaxForAreaCounty   = 50;
		public int BaseTaxForAreaProvince = 50;
		public int BaseTaxForAreaCountry  = 50;


		public int CapitalSalesTax		  = 5;

		//////////////////////// spies...
		public int[] spyCommandChance = new int[10];
		/// <summary>
		/// Sized 5 against 10 for spyCommandChance; both start as all zeros.
		/// </summary>
		public int[] counterSpyCommandChance = new int[5];

		/// <summary>
		/// Influence costs 1 point, while the other monk commands cost from 20 to 50.
		/// </summary>
		public int MonkCommandPointsCost_Influence = 1;
		public int MonkCommandPointsCost_Blessings =  20;
		public int MonkCommandPointsCost_Inquisition = 25;
		public int MonkCommandPointsCost_Interdicts = 50;
		public int MonkCommandPointsCost_Restoration = 25;
		public int MonkCommandPointsCost_Absolution = 20;
		public int MonkCommandPointsCost_Excommunication = 30;

		/// <summary>
		/// Plague_RatSpawn_1 is declared near the top without an initializer and so starts at 0.
		/// The remaining nine fall from 16 at level 2 to 5 at level 10.
		/// </summary>
		public int Plague_RatSpawn_2 = 16;
		public int Plague_RatSpawn_3 = 14;
		public int Plague_RatSpawn_4 = 12;
		public int Plague_RatSpawn_5 = 10;
		public int Plague_RatSpawn_6 = 9;
		public int Plague_RatSpawn_7 = 8;
		public int Plague_RatSpawn_8 = 7;
		public int Plague_RatSpawn_9 = 6;
		public int Plague_RatSpawn_10 = 5;

		public int Plague_RatSpawn_PlagueIncrease = 5;
		public double Plague_Rat_MoveSpeed = 6;

		public int PlagueImmunity_Hours = 48;
		public int HonourForClearingDisease            = 50;

		public int ParishFlagResetTime                 = 1; // hours
		public int CountyFlagResetTime                 = 1;
		public int ProvinceFlagResetTime               = 1;
		public int CountryFlagResetTime                = 1;

		///////////////// capital flags
		public int CapitalMaxFlags                     =100;

		///////////// faction 
		public int Faction_CreateAtLevel               =10;
		public int Faction_MaxMembers                  =20;
		public int Faction_MaxSergeants                 =3;
		public int Faction_MaxUserForums               = 6;   // forums for users

		public int Houses_MaxFactions                  =10;   // max number of sub-factions
		public int Houses_SelfJoinLimit                =4;    // we allow players who are not in houses to join the first few non-friendly sub factions
		public int ScoutChancePoints                   =200;

		public int ResourceStashDiscoverCount          =50;
        public int Castle_WolfAttackRadius             =18;
		public int HouseVisitAllowedGapInDays          =10;

		/// <summary>
		/// Glory points climb from 4 to 200 to 1000 for parish, county and province, and the four
		/// country slots hold 5000 each.
		/// </summary>
		public int ParishGloryPoints                   =4;
		public int CountyGloryPoints                   =200;
		public int ProvinceGloryPoints                 =1000;
		
		public int Country1GloryPoints                 =5000;
		public int Country2GloryPoints                 =5000;
		public int Country3GloryPoints                 =5000;
		public int Country4GloryPoints                 =5000;
		
		public int Cards_PremiumDaysPerCard            = 7;
		public int Premium_AutoLogin_RateHours         = 3;
		
		public int SpecialResourcePileSpawnRate = 1;  // rate in 1 hour for resources/iron/pitch/gold to be spawned
		// banditcamps can be found, they respawn according to this delay.. when a camp is found, they are deleted, and then spawned 
		public int  SpecialBanditCampSpawnRate  = 24;   // roughly
		// when banditcamps are found, they can be viewed rather then having to send soldiers  (particularly if we can win 2 armies worth of it) 
		// also, their destruction represents an honour opportunity 
		// however, if objects are found when scouting, they can only be found at a scout level that they deserve ( their goodness count + 100currently)
		public int ScoutResourceCarryLevel = 100;
		// when something is found within a banditcamp, or indeed an AI village, a player is compsensated.
		public int StashUncoverHonourBonus = 50;
		/// <summary>
		/// BanditCamp_HonourForVictory and WolfCamp_HonourForVictory sit near the top without
		/// initializers and start at 0. The per-kill and per-troop values here, and
		/// AICastle_HonourForVictory at 200, do have defaults.
		/// </summary>
		public int BanditCamp_HonourPerKill = 10;
		public int BanditCamp_HonourPerTroopOnVictory = 10;
		public int DestroyedBanditCampDeleteTime = 48;

		public int DestroyedWolfCampDeleteTime = 24;
		public int  SpecialWolfCampSpawnRate  = 8;   // roughly
		public int WolfCamp_HonourPerKill = 5;
		public int WolfCamp_HonourPerTroopOnVictory = 5;



		public int SpecialAICastle_respawnMin= 3;  // hours
		public int SpecialAICastle_respawnMax= 72; // hours 
		public int DestroyedAICastleDeleteTime = 8;  // hours before they try to come back.

		public int AICastle_HonourPerKill = 20;
		public int AICastle_HonourPerTroopOnVictory = 10;

		public int AICastle_HonourForVictory = 200;


		/// <summary>
		/// Multipliers run 1, 2, 3 and 4 for rat, snake, pig and wolf, and each float literal
		/// widens to the same whole double.
		/// </summary>
		public double AICastle_HonourMultiplier_Rat  = 1.0f;
		public double AICastle_HonourMultiplier_Snake= 2.0f;
		public double AICastle_HonourMultiplier_Pig  = 3.0f;
		public double AICastle_HonourMultiplier_Wolf = 4.0f;

		/// <summary>
		/// By default every AI castle type shares the same login window of 60 to 300; only the
		/// attack chances below differ.
		/// </summary>
		public int AICastle_MinLoginTime_Rat = 60;
		public int AICastle_MaxLoginTime_Rat = 300;

		public int AICastle_MinLoginTime_Snake = 60;
		public int AICastle_MaxLoginTime_Snake = 300;

		public int AICastle_MinLoginTime_Pig = 60;
		public int AICastle_MaxLoginTime_Pig = 300;

		public int AICastle_MinLoginTime_Wolf = 60;
		public int AICastle_MaxLoginTime_Wolf = 300;

		// the chance that the AI village comes back with soldiers...
		public int AICastle_AttackChancePerLogin_Rat = 25;
		/// <summary>
		/// Chances rise 25, 33, 50 and 66 from rat to wolf, stored as whole numbers.
		/// </summary>
		public int AICastle_AttackChancePerLogin_Snake = 33;
		public int AICastle_AttackChancePerLogin_Pig = 50;
		public int AICastle_AttackChancePerLogin_Wolf = 66;
	}
}
