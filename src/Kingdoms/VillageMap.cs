/*
 * Holds one village's client state: its buildings on a 64 by 128 tile map, its stores keyed by the
 * building type that makes them, and its people, troops, merchants and popularity settings. Every
 * change goes to the server. Each request registers a private reply handler, and on success that
 * handler passes the reply to importVillageBuildings and importResourcesAndStats (often through
 * importGoldAndStats). These overwrite the local state and finish by calling ImportCallback.
 * Placement runs from startPlaceBuilding or startMoveBuildings, through moves that recheck
 * validity, to placeBuildingWhereItIs and stopPlaceBuilding. Server time is kept as an offset from
 * the local clock.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using CommonTypes;

namespace Kingdoms
{
	/// <summary>
	/// One village as the client knows it: its buildings on the 64x128 tile map, its stores,
	/// people, troops and popularity settings, as the server last reported them. Every change is
	/// asked of the server, and the reply's buildings and stats are imported back here.
	/// </summary>
	public class VillageMap : Village
	{
		public const int MAP_WIDTH = 64;
		public const int MAP_HEIGHT = 128;
		/// <summary>
		/// Pixel size of one map tile, given to the camera and to each building for screen
		/// placement.
		/// </summary>
		private static readonly Size TILE_SIZE = new Size(32, 16);

		/// <summary>
		/// Graphics and footprint of every building type, handed out at login (LoginUser's
		/// m_villageBuildingData); null until then.
		/// </summary>
		public static VillageBuildingDataNew[] villageBuildingData;

		/// <summary>
		/// Server time minus local time, set at each stats import; it is static, so every village
		/// shares the latest value.
		/// </summary>
		private static TimeSpan serverTimeOffset = TimeSpan.Zero;

		public delegate void ImportCallbackDelegate();
		/// <summary>
		/// Called at the end of every importResourcesAndStats, after all fields are set, so a
		/// screen can redraw from consistent data.
		/// </summary>
		public ImportCallbackDelegate ImportCallback;

		#region Levels

		public class StockpileLevels
		{
			public double woodLevel, stoneLevel, ironLevel, pitchLevel;
		}

		public class TownHallLevels
		{
			public double venisonLevel, furnitureLevel, metalwareLevel, clothesLevel, wineLevel, saltLevel, spicesLevel, silkLevel;
		}

		public class ArmouryLevels
		{
			public double bowsLevel, pikesLevel, swordsLevel, armourLevel, catapultsLevel;
			public double bowsLeftToMake, pikesLeftToMake, swordsLeftToMake, armourLeftToMake, catapultsLeftToMake;
		}

		public class InnLevels
		{
			public double aleLevel;
		}

		public class GranaryLevels
		{
			public double applesLevel, breadLevel, cheeseLevel, meatLevel, vegLevel, fishLevel, total;
		}

		#endregion

		private int m_villageID;
		private MapCamera m_camera = new MapCamera(TILE_SIZE, MAP_WIDTH, MAP_HEIGHT);
		private List<VillageMapBuilding> m_buildings = new List<VillageMapBuilding>();
		/// <summary>
		/// Cleared on a full building update, because the building object it points at is dropped
		/// from the list.
		/// </summary>
		private VillageMapBuilding m_selectedBuilding;
		public bool draggingByHandle;
		public Banqueting banqueting;

		// stores, by the building type that makes them
		private Dictionary<int, double> m_resources = new Dictionary<int, double>();

		// popularity and people
		public int m_taxLevel;
		public int m_rationsLevel;
		public int m_aleRationsLevel;
		public double m_aleLevel;
		/// <summary>
		/// The ale rations level in force as the server computes it; m_showAleEffective flags when
		/// it differs from the chosen level.
		/// </summary>
		public double m_effectiveAleRationsLevel;
		public bool m_showAleEffective;
		public int m_popularityLevel;
		public int m_housingCapacity;
		public int m_totalPeople;
		public int m_spareWorkers;
		public int m_numFoodTypesEaten;
		public int m_numPositiveBuildings;
		public int m_numNegativeBuildings;
		public PopEventData[] m_popEvents = new PopEventData[0];
		/// <summary>
		/// Server time of the next migration step; getMigrationSecondsLeft counts down to it.
		/// </summary>
		private DateTime m_immigrationChangeTime = DateTime.MinValue;
		private double m_foodConsumption;
		private double m_aleConsumption;

		// weapons being made
		private double[] m_toBeMade = new double[5];
		public DateTime m_productionEnd_Bows, m_productionEnd_Pikes, m_productionEnd_Swords, m_productionEnd_Armour, m_productionEnd_Catapults;
		public double m_productionRate_Bows, m_productionRate_Pikes, m_productionRate_Swords, m_productionRate_Armour, m_productionRate_Catapults;

		// troops and people at home
		public int m_numPeasants, m_numArchers, m_numPikemen, m_numSwordsmen, m_numCatapults, m_numScouts, m_numCaptains;
		/// <summary>
		/// Troops asked for through makeTroops since the last import; every import and every failed
		/// recruit reset all of them to 0.
		/// </summary>
		public int LocallyMade_Peasants, LocallyMade_Archers, LocallyMade_Pikemen, LocallyMade_Swordsmen, LocallyMade_Catapults, LocallyMade_Captains;
		public int LocalGoldSpentOnCaptains;
		internal TroopCount m_reinforcements = new TroopCount();
		private int m_numTraders;
		/// <summary>
		/// Merchants away on the world map as the world counts them; numFreeTraders subtracts these
		/// from m_numTraders.
		/// </summary>
		private int m_busyTraders;

		// capitals
		public double m_capitalGold;
		public int m_capitalTaxRate;
		public ResearchData m_parishCapitalResearchData;
		public int m_numParishFlags;
		public DateTime m_captialNextDelete = DateTime.MinValue;
		public DateTime m_ownedDate = DateTime.MinValue;
		public List<ParishTaxCalc> m_parishPeople = new List<ParishTaxCalc>();
		/// <summary>
		/// Indexed by building type, with a value above 0 for a type already built; null until a
		/// stats import brings it.
		/// </summary>
		private int[] m_capitalBuildingsBuilt;

		// placing or moving a building
		private int m_placementType = -1;
		private Point m_placementLocation;
		/// <summary>
		/// Set only while moving an existing building: it is left out of the overlap test, and it
		/// makes placeBuildingWhereItIs send a move instead of a place request.
		/// </summary>
		private VillageMapBuilding m_movingBuilding;
		private bool m_placementValid;
		private Point m_lastSentLocation;

		public VillageMap(int villageID)
		{
			m_villageID = villageID;
			banqueting = new Banqueting(this);
		}

		public int VillageID
		{
			get { return m_villageID; }
		}

		public MapCamera Camera
		{
			get { return m_camera; }
		}

		public List<VillageMapBuilding> Buildings
		{
			get { return m_buildings; }
		}

		/// <summary>
		/// The village's land type, which decides the buildings it may have.
		/// </summary>
		public int VillageMapType
		{
			// Read from the world at each call, not stored here.
			get { return GameEngine.Instance.World.getVillageTerrainType(m_villageID); }
		}

		#region Server time and text

		public static DateTime getCurrentServerTime()
		{
			// For example, an offset of +5 s makes this return the local clock plus 5 s.
			return DateTime.Now + serverTimeOffset;
		}

		public static void setServerTime(DateTime serverTime)
		{
			// The offset is server minus local, so a reply 90 s ahead of this clock gives +90 s,
			// and later reads need no server call.
			serverTimeOffset = serverTime - DateTime.Now;
		}

		/// <summary>
		/// A countdown, e.g. 3725 gives "1:02:05" and two days more "2d 1:02:05".
		/// </summary>
		public static string createBuildTimeString(int seconds)
		{
			// A time already past shows as 0:00:00 rather than negative parts.
			if (seconds < 0)
				seconds = 0;
			TimeSpan span = TimeSpan.FromSeconds(seconds);
			// TotalHours % 24 keeps the hours under a day once days are shown apart: 90061 s is
			// 25.02 hours, giving "1d 1:01:01".
			string text = ((int)span.TotalHours % 24).ToString() + ":" + span.Minutes.ToString("00") + ":" + span.Seconds.ToString("00");
			if (span.Days > 0)
				text = span.Days.ToString() + SK.Text("VillageMap_Day_Abbrev", "d") + " " + text;
			return text;
		}

		/// <summary>
		/// A countdown in its two largest units, e.g. "2d 5h", "5h 3m", "3m 10s" or "10s".
		/// </summary>
		public static string createBuildTimeVariable(int seconds)
		{
			if (seconds < 0)
				seconds = 0;
			TimeSpan span = TimeSpan.FromSeconds(seconds);
			// Only the two largest units are shown, and the smaller ones are truncated: 3725 s
			// gives "1h 2m", dropping the 5 s.
			if (span.Days > 0)
				return span.Days + SK.Text("VillageMap_Day_Abbrev", "d") + " " + span.Hours + "h";
			if (span.Hours > 0)
				return span.Hours + "h " + span.Minutes + "m";
			if (span.Minutes > 0)
				return span.Minutes + "m " + span.Seconds + "s";
			return span.Seconds + "s";
		}

		/// <summary>
		/// A short amount, e.g. 950 stays "950", 1500 gives "1.5K" and 2,300,000 "2.3M".
		/// </summary>
		public static string createShortQuantityString(double amount)
		{
			// The thresholds test the size, so negative amounts shorten too: -1500 gives "-1.5K".
			double size = Math.Abs(amount);
			if (size >= 1000000)
				return (amount / 1000000).ToString("0.#") + "M";
			// From 10,000 the K value has no decimal: 12,345 gives "12K".
			if (size >= 10000)
				return (amount / 1000).ToString("0") + "K";
			if (size >= 1000)
				return (amount / 1000).ToString("0.#") + "K";
			// Below 1000 the cast drops any fraction: 999.9 gives "999".
			return ((int)amount).ToString();
		}

		/// <summary>
		/// What a building type makes; resources are known by the id of the building making them.
		/// </summary>
		public static GameResource getResourceProducedByBuildingType(int buildingType)
		{
			// The building type number also names its resource in m_resources, getResourceLevel,
			// addResources and importResourcesAndStats, which use the same numbers as this switch.
			switch (buildingType)
			{
				case 6: return GameResource.WOOD;
				case 7: return GameResource.STONE;
				case 8: return GameResource.IRON;
				case 9: return GameResource.PITCH;
				case 12: return GameResource.ALE;
				case 13: return GameResource.APPLES;
				case 14: return GameResource.BREAD;
				case 15: return GameResource.VEGETABLES;
				case 16: return GameResource.MEAT;
				case 17: return GameResource.CHEESE;
				case 18: return GameResource.FISH;
				case 19: return GameResource.CLOTHING;
				case 21: return GameResource.FURNITURE;
				case 22: return GameResource.VENISON;
				case 23: return GameResource.SALT;
				case 24: return GameResource.SPICES;
				case 25: return GameResource.SILK;
				case 26: return GameResource.METALWARE;
				case 28: return GameResource.PIKES;
				case 29: return GameResource.BOWS;
				case 30: return GameResource.SWORDS;
				case 31: return GameResource.ARMOUR;
				case 32: return GameResource.CATAPULTS;
				case 33: return GameResource.WINE;
			}
			// Any type not listed makes nothing.
			return GameResource.NONE;
		}

		/// <summary>
		/// Footprint width in tiles (buildings are square); 2 when the type is not known.
		/// </summary>
		public static int getBuildingSize(int buildingType)
		{
			// Falls back when the building data has not arrived, the type lies outside the array
			// or its size is unset, so placement and hit tests still get a footprint.
			if (villageBuildingData != null && buildingType >= 0 && buildingType < villageBuildingData.Length && villageBuildingData[buildingType] != null && villageBuildingData[buildingType].size > 0)
				return villageBuildingData[buildingType].size;
			return 2;
		}

		#endregion

		#region Import

		/// <summary>
		/// Buildings from the server: a full update replaces the list, otherwise the listed ones
		/// are updated or added.
		/// </summary>
		public void importVillageBuildings(List<VillageBuildingReturnData> buildings, bool fullUpdate)
		{
			// A null list changes nothing, not even on a full update.
			if (buildings == null)
				return;
			if (fullUpdate)
			{
				m_buildings.Clear();
				m_selectedBuilding = null;
			}
			foreach (VillageBuildingReturnData data in buildings)
			{
				// Buildings are matched by buildingID: a known building is updated in place, so
				// references to it stay good; an unknown one is added.
				VillageMapBuilding building = getBuildingFromID(data.buildingID);
				if (building == null)
					m_buildings.Add(new VillageMapBuilding(data, TILE_SIZE));
				else
					building.update(data);
			}
		}

		public void importResourcesAndStats(VillageResourceAndStatsReturnData data, DateTime currentTime)
		{
			if (data == null)
				return;
			// Server time is set first, so time sums in later steps and in ImportCallback use the
			// reply's clock.
			setServerTime(currentTime);
			// Each store is keyed by the building type that makes it, as in
			// getResourceProducedByBuildingType; ale is also copied to m_aleLevel below.
			m_resources[6] = data.woodLevel; m_resources[7] = data.stoneLevel; m_resources[8] = data.ironLevel; m_resources[9] = data.pitchLevel;
			m_resources[12] = data.aleLevel; m_resources[13] = data.applesLevel; m_resources[14] = data.breadLevel; m_resources[15] = data.vegLevel;
			m_resources[16] = data.meatLevel; m_resources[17] = data.cheeseLevel; m_resources[18] = data.fishLevel; m_resources[19] = data.clothesLevel;
			m_resources[21] = data.furnitureLevel; m_resources[22] = data.venisonLevel; m_resources[23] = data.saltLevel; m_resources[24] = data.spicesLevel;
			m_resources[25] = data.silkLevel; m_resources[26] = data.metalwareLevel; m_resources[28] = data.pikesLevel; m_resources[29] = data.bowsLevel;
			m_resources[30] = data.swordsLevel; m_resources[31] = data.armourLevel; m_resources[32] = data.catapultLevel; m_resources[33] = data.wineLevel;
			m_aleLevel = data.aleLevel;

			m_taxLevel = data.taxLevel;
			m_rationsLevel = data.rationsLevel;
			m_aleRationsLevel = data.aleRationsLevel;
			m_popularityLevel = data.popularityLevel;
			m_housingCapacity = data.housingCapacity;
			m_totalPeople = data.totalPeople;
			m_spareWorkers = data.sparePeople;
			m_immigrationChangeTime = data.immigrationChangeTime;
			// The food consumption is the sum over the six foods; ale consumption is kept apart.
			m_foodConsumption = data.applesConsumption + data.breadConsumption + data.cheeseConsumption + data.meatConsumption + data.vegConsumption + data.fishConsumption;
			m_aleConsumption = data.aleConsumption;
			m_effectiveAleRationsLevel = data.effectiveAleRationsLevel;
			m_showAleEffective = data.effectiveAleRationsLevel != data.aleRationsLevel;
			m_numFoodTypesEaten = data.numFoodTypesEaten;
			m_numPositiveBuildings = data.numPositiveBuildings;
			m_numNegativeBuildings = data.numNegativeBuildings;
			m_popEvents = data.popEventList ?? new PopEventData[0];

			// The order is bows, pikes, swords, armour, catapults; getArmouryLevels reads the same
			// indices.
			m_toBeMade = new double[] { data.toBeMade_Bows, data.toBeMade_Pikes, data.toBeMade_Swords, data.toBeMade_Armour, data.toBeMade_Catapults };
			m_productionEnd_Bows = data.productionEnd_Bows; m_productionEnd_Pikes = data.productionEnd_Pikes; m_productionEnd_Swords = data.productionEnd_Swords;
			m_productionEnd_Armour = data.productionEnd_Armour; m_productionEnd_Catapults = data.productionEnd_Catapults;
			m_productionRate_Bows = data.productionRate_Bows; m_productionRate_Pikes = data.productionRate_Pikes; m_productionRate_Swords = data.productionRate_Swords;
			m_productionRate_Armour = data.productionRate_Armour; m_productionRate_Catapults = data.productionRate_Catapults;

			m_numPeasants = data.numTroops_Peasants; m_numArchers = data.numTroops_Archers; m_numPikemen = data.numTroops_Pikemen;
			m_numSwordsmen = data.numTroops_Swordsmen; m_numCatapults = data.numTroops_Catapults; m_numScouts = data.numTroops_Scouts;
			m_numCaptains = data.numTroops_Captains;
			m_reinforcements.peasants = data.numStationedTroops_Peasants; m_reinforcements.archers = data.numStationedTroops_Archers;
			m_reinforcements.pikemen = data.numStationedTroops_Pikemen; m_reinforcements.swordsmen = data.numStationedTroops_Swordsmen;
			m_reinforcements.catapults = data.numStationedTroops_Catapults;
			// The local recruit counts start over, as the reply's troop numbers replace what
			// makeTroops had counted here.
			LocallyMade_Peasants = LocallyMade_Archers = LocallyMade_Pikemen = LocallyMade_Swordsmen = LocallyMade_Catapults = LocallyMade_Captains = 0;
			LocalGoldSpentOnCaptains = 0;
			m_numTraders = data.numTraders;
			// Busy merchants are counted from the world map, so this step is skipped when there is
			// no world.
			if (GameEngine.Instance.World != null)
				refreshTraderNumbers();

			m_capitalGold = data.capitalGold;
			m_capitalTaxRate = data.capitalTaxRate;
			// A reply without research data keeps the previous research data.
			if (data.capitalResearchData != null)
				m_parishCapitalResearchData = data.capitalResearchData;
			m_numParishFlags = data.numParishFlags;
			m_capitalBuildingsBuilt = data.capitalBuildingsBuilt;
			m_captialNextDelete = data.nextCapitalDelete;
			m_ownedDate = data.ownedDate;

			if (GameEngine.Instance.World != null)
			{
				// These times are stored on the world's entry for this village, not on this
				// object.
				GameEngine.Instance.World.setPeaceTime(m_villageID, data.peaceTime);
				GameEngine.Instance.World.setInterdictTime(m_villageID, data.interdictProtectionEndTime);
				GameEngine.Instance.World.setExcommunicationTime(m_villageID, data.excommunicationEndTime);
			}

			if (ImportCallback != null)
				ImportCallback();
		}

		/// <summary>
		/// Asks the server for this village's buildings and stats again; RemoteServices tells
		/// whoever waits on the village-loaded notice when they are in.
		/// </summary>
		private void refresh()
		{
			// Registers the reply handler before sending; the reply is routed by the village id it
			// carries.
			RemoteServices.Instance.set_GetVillageBuildingsList_UserCallBack(villageBuildingsListCallback);
			RemoteServices.Instance.GetVillageBuildingsList(m_villageID, true, false);
		}

		private void villageBuildingsListCallback(GetVillageBuildingsList_ReturnType returnData)
		{
			if (!returnData.Success)
				return;
			// The reply names its village: the import goes to that village's map when the engine
			// has one, and to this object otherwise.
			VillageMap village = GameEngine.Instance.getVillage(returnData.villageID) ?? this;
			village.importVillageBuildings(returnData.villageBuildings, returnData.fullUpdate);
			village.importResourcesAndStats(returnData.villageResourcesAndStats, returnData.currentTime);
		}

		/// <summary>
		/// A village that arrives with no buildings and empty stores was not loaded right: it is
		/// asked for again.
		/// </summary>
		public void FixEmptyStockpileBug()
		{
			// Reloads when there are no buildings, no stores, or every store is 0 or below; for
			// example, buildings with wood 0 and stone 0 trigger a reload, but one store above 0
			// does not.
			if (m_buildings.Count == 0 || m_resources.Count == 0 || m_resources.Values.All(level => level <= 0))
				refresh();
		}

		/// <summary>
		/// Once a frame while the village is shown: buildings whose demolition time has come go.
		/// </summary>
		public void update()
		{
			DateTime now = getCurrentServerTime();
			// RemoveAll returns how many buildings went; their freed tiles may make a pending
			// placement valid, so the grid is rechecked only when something was removed during
			// placement.
			if (m_buildings.RemoveAll(building => building.serverDeleting && building.deletionTime <= now) > 0 && m_placementType >= 0)
				updatePlacementGrid();
		}

		#endregion

		#region Resources

		/// <summary>
		/// The store of the resource that buildingType makes (e.g. 6 for wood).
		/// </summary>
		public double getResourceLevel(int buildingType)
		{
			double level;
			// TryGetValue leaves 0 for a missing key, so a resource never reported reads as empty.
			m_resources.TryGetValue(buildingType, out level);
			return level;
		}

		public void addResources(int buildingType, double amount)
		{
			// Adds to the current level (0 if none), and a negative amount takes away; the ale
			// store is mirrored into m_aleLevel.
			m_resources[buildingType] = getResourceLevel(buildingType) + amount;
			if (buildingType == 12)
				m_aleLevel = m_resources[12];
		}

		public void getStockpileLevels(StockpileLevels levels)
		{
			levels.woodLevel = getResourceLevel(6);
			levels.stoneLevel = getResourceLevel(7);
			levels.ironLevel = getResourceLevel(8);
			levels.pitchLevel = getResourceLevel(9);
		}

		public void getTownHallLevels(TownHallLevels levels)
		{
			levels.venisonLevel = getResourceLevel(22);
			levels.furnitureLevel = getResourceLevel(21);
			levels.metalwareLevel = getResourceLevel(26);
			levels.clothesLevel = getResourceLevel(19);
			levels.wineLevel = getResourceLevel(33);
			levels.saltLevel = getResourceLevel(23);
			levels.spicesLevel = getResourceLevel(24);
			levels.silkLevel = getResourceLevel(25);
		}

		public void getArmouryLevels(ArmouryLevels levels)
		{
			levels.bowsLevel = getResourceLevel(29);
			levels.pikesLevel = getResourceLevel(28);
			levels.swordsLevel = getResourceLevel(30);
			levels.armourLevel = getResourceLevel(31);
			levels.catapultsLevel = getResourceLevel(32);
			// Same indices as the array built in importResourcesAndStats.
			levels.bowsLeftToMake = m_toBeMade[0];
			levels.pikesLeftToMake = m_toBeMade[1];
			levels.swordsLeftToMake = m_toBeMade[2];
			levels.armourLeftToMake = m_toBeMade[3];
			levels.catapultsLeftToMake = m_toBeMade[4];
		}

		public void getInnLevels(InnLevels levels)
		{
			levels.aleLevel = getResourceLevel(12);
		}

		public void getGranaryLevels(GranaryLevels levels)
		{
			levels.applesLevel = getResourceLevel(13);
			levels.breadLevel = getResourceLevel(14);
			levels.vegLevel = getResourceLevel(15);
			levels.meatLevel = getResourceLevel(16);
			levels.cheeseLevel = getResourceLevel(17);
			levels.fishLevel = getResourceLevel(18);
			// canAffordBuilding compares food costs with this total.
			levels.total = levels.applesLevel + levels.breadLevel + levels.vegLevel + levels.meatLevel + levels.cheeseLevel + levels.fishLevel;
		}

		/// <summary>
		/// What one building of this type makes in a day at the base rate: a payload per trip.
		/// </summary>
		private static double basePerDay(int buildingType)
		{
			WorldData worldData = GameEngine.Instance.LocalWorldData;
			double tripTime = worldData.getBaseProductionTime(buildingType);
			// A trip time of 0 or less gives 0 instead of dividing by it.
			if (tripTime <= 0)
				return 0;
			// For example, a 240 s trip with an adjusted payload of 5 gives 86400/240 = 360 trips,
			// or 1800 a day.
			return 86400.0 / tripTime * CardTypes.adjustPayloadSize(GameEngine.Instance.cardsManager.UserCardData, worldData.getPayloadSize(buildingType), buildingType);
		}

		/// <summary>
		/// The whole village's daily output of what buildingType makes, from each working
		/// building's own trip time.
		/// </summary>
		public double getResourceProductionPerDay(int buildingType)
		{
			// The card-adjusted payload is worked out once and used for every building of the
			// type.
			double payload = CardTypes.adjustPayloadSize(GameEngine.Instance.cardsManager.UserCardData, GameEngine.Instance.LocalWorldData.getPayloadSize(buildingType), buildingType);
			double total = 0;
			foreach (VillageMapBuilding building in m_buildings)
			{
				// Only active, finished buildings with a positive rate count, and calcRate is
				// seconds per trip: two at 300 s and 600 s with payload 4 give 288×4 + 144×4 =
				// 1728.
				if (building.buildingType == buildingType && building.buildingActive && building.isComplete() && building.calcRate > 0)
					total += 86400.0 / building.calcRate * payload;
			}
			return total;
		}

		/// <summary>
		/// Weapons a working armoury building makes in a day; its rate is weapons per second.
		/// </summary>
		public double getWeaponsPerDayValue(VillageMapBuilding building)
		{
			if (building.serverCalcRate <= 0)
				return 0;
			// For example, 0.0005 weapons a second gives 43.2 a day; a zero or negative rate gives
			// 0.
			return building.serverCalcRate * 86400.0;
		}

		public double getFoodProductionPerDay()
		{
			double total = 0;
			// Types 13 to 18 are the six food makers in getResourceProducedByBuildingType.
			for (int type = 13; type <= 18; type++)
				total += getResourceProductionPerDay(type);
			return total;
		}

		public double getAleProductionPerDay()
		{
			return getResourceProductionPerDay(12);
		}

		public string getPlacementBuildingString()
		{
			if (m_placementType < 0)
				return string.Empty;
			// The base rate of one new building of the type being placed, shortened: 1800 a day
			// shows as "1.8K".
			return createShortQuantityString(basePerDay(m_placementType));
		}

		#endregion

		#region Buildings

		public override int countBuildingType(int buildingType)
		{
			// Counts every building of the type, including ones under construction or being
			// deleted; canAffordBuilding prices the next one from this count.
			return m_buildings.Count(building => building.buildingType == buildingType);
		}

		public int numBuildingsOfType(int buildingType)
		{
			return countBuildingType(buildingType);
		}

		public int countBuildings()
		{
			return m_buildings.Count;
		}

		public VillageMapBuilding findBuildingType(int buildingType)
		{
			// The first match in list order, or null.
			return m_buildings.FirstOrDefault(building => building.buildingType == buildingType);
		}

		public VillageMapBuilding getBuildingFromID(long buildingID)
		{
			return m_buildings.FirstOrDefault(building => building.buildingID == buildingID);
		}

		/// <summary>
		/// The id of the building covering a tile, or -1.
		/// </summary>
		public long getBuildingAtMapTile(Point tile)
		{
			// The first hit in list order wins; Rectangle.Contains excludes the right and bottom
			// edges, so a size 2 building at (10,20) covers tiles 10–11 by 20–21.
			foreach (VillageMapBuilding building in m_buildings)
			{
				int size = getBuildingSize(building.buildingType);
				if (new Rectangle(building.buildingLocation, new Size(size, size)).Contains(tile))
					return building.buildingID;
			}
			return -1;
		}

		public int countNumBuildingsConstructing()
		{
			// Any building not yet complete counts as constructing.
			return m_buildings.Count(building => !building.isComplete());
		}

		public int getMaxBuildingQueueLength()
		{
			// Capitals use the world's own queue limit.
			if (GameEngine.Instance.World.isCapital(m_villageID))
				return GameEngine.Instance.LocalWorldData.capitalBuildingQueueMaxLength;
			return GameEngine.Instance.LocalWorldData.buildingQueueMaxLength;
		}

		public int getNumDeleting()
		{
			return m_buildings.Count(building => building.isDeleting());
		}

		/// <summary>
		/// Parish buildings (ids from 79) standing in this capital.
		/// </summary>
		public int numCapitalBuildings()
		{
			// Any type numbered 79 or above counts.
			return m_buildings.Count(building => building.buildingType >= 79);
		}

		public bool capitalBuildingBuilt(int buildingType)
		{
			// A null array or a type past its end counts as not built.
			return m_capitalBuildingsBuilt != null && buildingType < m_capitalBuildingsBuilt.Length && m_capitalBuildingsBuilt[buildingType] > 0;
		}

		public TimeSpan capitalConstructionTime()
		{
			// Type 79's entry serves as the construction time here.
			return TimeSpan.FromSeconds(GameEngine.Instance.LocalWorldData.constrTimes[79]);
		}

		public bool canAffordBuilding(int buildingType)
		{
			int woodCost = 0, stoneCost = 0, goldCost = 0, foodCost = 0, flagCost = 0, wonderIndex = -1;
			// A card granting free placement skips every cost check.
			if (CardTypes.isFreeBuildingPlacement(GameEngine.Instance.cardsManager.UserCardData, buildingType, ref wonderIndex))
				return true;
			// The costs depend on how many of this type already stand and on the tools research.
			VillageBuildingsData.calcBuildingCosts(GameEngine.Instance.LocalWorldData, buildingType, countBuildingType(buildingType),
				ref woodCost, ref stoneCost, ref goldCost, ref foodCost, GameEngine.Instance.World.UserResearchData.Research_Tools, ref flagCost);
			GranaryLevels food = new GranaryLevels();
			getGranaryLevels(food);
			// Food is compared with the granary total, so any mix of foods can pay; gold comes
			// from the world, flags from this village.
			return getResourceLevel(6) >= woodCost && getResourceLevel(7) >= stoneCost && food.total >= foodCost
				&& GameEngine.Instance.World.getCurrentGold() >= goldCost && m_numParishFlags >= flagCost;
		}

		public void selectBuilding(VillageMapBuilding building)
		{
			m_selectedBuilding = building;
		}

		public void deselectBuilding()
		{
			m_selectedBuilding = null;
		}

		public VillageMapBuilding getSelectedBuilding()
		{
			return m_selectedBuilding;
		}

		/// <summary>
		/// Buildings are not tinted in this view, so there is nothing to clear but the selection's
		/// highlight, which goes with the selection.
		/// </summary>
		public void clearColouredBuildings()
		{
		}

		public void deleteBuilding(VillageMapBuilding building)
		{
			// Marked before the reply so the screen shows it at once; a failed reply clears the
			// mark.
			building.setDeleting(true);
			RemoteServices.Instance.set_DeleteVillageBuilding_UserCallBack(deleteBuildingCallback);
			RemoteServices.Instance.DeleteVillageBuilding(m_villageID, building.buildingID);
		}

		private void deleteBuildingCallback(DeleteVillageBuilding_ReturnType returnData)
		{
			// Looked up before the outcome is known, so a failure can undo the mark.
			VillageMapBuilding building = getBuildingFromID(returnData.buildingID);
			if (!returnData.Success)
			{
				if (building != null)
					building.setDeleting(false);
				return;
			}
			// A building with no delay goes at once; otherwise it stays, marked, until its time.
			if (returnData.villageBuildingsChanged != null)
				importVillageBuildings(returnData.villageBuildingsChanged, false);
			else if (building != null)
				m_buildings.Remove(building);
			// The gold level is set before the stats import, so ImportCallback sees both.
			importGoldAndStats(returnData.villageResourcesAndStats, returnData.currentTime, returnData.currentGoldLevel, returnData.currentGoldRate);
		}

		public void cancelDeleteBuilding(VillageMapBuilding building)
		{
			// The mark is cleared locally at once; the reply's building data then overwrites it.
			building.setDeleting(false);
			RemoteServices.Instance.set_CancelDeleteVillageBuilding_UserCallBack(cancelDeleteBuildingCallback);
			RemoteServices.Instance.CancelDeleteVillageBuilding(m_villageID, building.buildingID);
		}

		private void cancelDeleteBuildingCallback(CancelDeleteVillageBuilding_ReturnType returnData)
		{
			if (!returnData.Success)
				return;
			importVillageBuildings(returnData.villageBuildingsChanged, false);
			importGoldAndStats(returnData.villageResourcesAndStats, returnData.currentTime, returnData.currentGoldLevel, returnData.currentGoldRate);
		}

		/// <summary>
		/// Switches buildings on or off: mode 0/1 every building of this one's type off/on, 2/3
		/// this building off/on, 4/5 every building off/on.
		/// </summary>
		public void changeBuildngActivity(VillageMapBuilding building, int mode)
		{
			// An odd mode switches on: mode 3 gives true and mode/2 = 1, this building on; mode 4
			// gives false and mode/2 = 2, every building off.
			bool state = (mode % 2) == 1;
			RemoteServices.Instance.set_VillageBuildingSetActive_UserCallBack(setActiveCallback);
			switch (mode / 2)
			{
				case 0:
					RemoteServices.Instance.VillageBuildingTypeSetActive(m_villageID, building.buildingType, state);
					break;
				case 1:
					RemoteServices.Instance.VillageBuildingSetActive(m_villageID, building.buildingID, state);
					break;
				default:
					RemoteServices.Instance.VillageAllBuildingsSetActive(m_villageID, state);
					break;
			}
		}

		private void setActiveCallback(VillageBuildingSetActive_ReturnType returnData)
		{
			if (!returnData.Success)
				return;
			importVillageBuildings(returnData.villageBuildingsChanged, false);
			importResourcesAndStats(returnData.villageResourcesAndStats, returnData.currentTime);
		}

		#endregion

		#region Placing and moving buildings

		public int CurrentPlacementType
		{
			get { return m_placementType; }
		}

		public bool isPlacingBuilding()
		{
			return m_placementType >= 0;
		}

		public bool isPlacementValid
		{
			get { return m_placementValid; }
		}

		public void startPlaceBuilding(int buildingType, bool unused)
		{
			// Clearing the moving building makes this a new building, so placeBuildingWhereItIs
			// sends a place request.
			m_movingBuilding = null;
			m_placementType = buildingType;
			centerPlacementSprite();
		}

		public void startMoveBuildings(VillageMapBuilding building)
		{
			m_movingBuilding = building;
			m_placementType = building.buildingType;
			// The move starts from the building's own tile; its own footprint is ignored in the
			// overlap test.
			m_placementLocation = building.buildingLocation;
			updatePlacementGrid();
		}

		/// <summary>
		/// Puts the building being placed in the middle of the screen.
		/// </summary>
		public void centerPlacementSprite()
		{
			int size = getBuildingSize(m_placementType);
			Point tile = m_camera.ScreenSpaceToMapTile(new Point(UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2));
			// Shifting by half the size centres the footprint on the screen's middle tile: a size
			// 3 building shifts up and left by one tile.
			movePlacementBuildingToTile(new Point(tile.X - size / 2, tile.Y - size / 2));
		}

		public void movePlacementBuildingToTile(Point tile)
		{
			int size = getBuildingSize(m_placementType);
			// Clamped so the footprint fits on the map: a size 2 building asked at x 70 lands at
			// 62, and y -5 becomes 0.
			m_placementLocation = new Point(Math.Max(0, Math.Min(tile.X, MAP_WIDTH - size)), Math.Max(0, Math.Min(tile.Y, MAP_HEIGHT - size)));
			updatePlacementGrid();
		}

		public void nudgeBuilding(int dx, int dy)
		{
			// Only while placing; the move is clamped like any other.
			if (isPlacingBuilding())
				movePlacementBuildingToTile(new Point(m_placementLocation.X + dx, m_placementLocation.Y + dy));
		}

		/// <summary>
		/// Works out whether the building may stand where it is: on the map, and clear of every
		/// other building (the one being moved excepted).
		/// </summary>
		public void updatePlacementGrid()
		{
			if (!isPlacingBuilding())
			{
				m_placementValid = false;
				return;
			}
			int size = getBuildingSize(m_placementType);
			Rectangle placement = new Rectangle(m_placementLocation, new Size(size, size));
			// The bounds test also covers calls that don't go through movePlacementBuildingToTile,
			// such as startMoveBuildings and update.
			m_placementValid = placement.X >= 0 && placement.Y >= 0 && placement.Right <= MAP_WIDTH && placement.Bottom <= MAP_HEIGHT;
			foreach (VillageMapBuilding building in m_buildings)
			{
				int otherSize = getBuildingSize(building.buildingType);
				// IntersectsWith is false for rectangles that only share an edge, so buildings may
				// stand side by side; buildings waiting for deletion still block until update
				// removes them.
				if (building != m_movingBuilding && placement.IntersectsWith(new Rectangle(building.buildingLocation, new Size(otherSize, otherSize))))
					m_placementValid = false;
			}
		}

		/// <summary>
		/// The screen point of the building being placed, or an empty point when none is.
		/// </summary>
		public Point getPlacementScreenPosition()
		{
			if (!isPlacingBuilding())
				return new Point();
			return m_camera.MapTileToScreenSpace(m_placementLocation);
		}

		/// <summary>
		/// The corner tiles of the building being placed: top-left, top-right, bottom-left,
		/// bottom-right.
		/// </summary>
		public Point[] GetCurrentPlacementRect()
		{
			// last is size - 1, so size 3 at (5,5) gives (5,5), (7,5), (5,7), (7,7).
			int last = getBuildingSize(m_placementType) - 1;
			Point p = m_placementLocation;
			return new Point[] { p, new Point(p.X + last, p.Y), new Point(p.X, p.Y + last), new Point(p.X + last, p.Y + last) };
		}

		public bool isMouseOverPlacementSprite(Point screenPos)
		{
			if (!isPlacingBuilding())
				return false;
			int size = getBuildingSize(m_placementType);
			// The screen point is turned into a tile and tested against the footprint.
			return new Rectangle(m_placementLocation, new Size(size, size)).Contains(m_camera.ScreenSpaceToMapTile(screenPos));
		}

		/// <summary>
		/// Builds the new building, or moves the one being moved, at the placement's tile.
		/// </summary>
		public void placeBuildingWhereItIs()
		{
			// Nothing is sent while no placement is active or the spot is invalid.
			if (!isPlacingBuilding() || !m_placementValid)
				return;
			m_lastSentLocation = m_placementLocation;
			if (m_movingBuilding != null)
			{
				// Placement mode stays on after sending; stopPlaceBuilding ends it.
				RemoteServices.Instance.set_MoveVillageBuilding_UserCallBack(moveBuildingCallback);
				RemoteServices.Instance.MoveVillageBuilding(m_villageID, m_movingBuilding.buildingID, m_placementLocation);
			}
			else
			{
				RemoteServices.Instance.set_PlaceVillageBuilding_UserCallBack(placeBuildingCallback);
				RemoteServices.Instance.PlaceVillageBuilding(m_villageID, m_placementType, m_placementLocation);
			}
		}

		public void stopPlaceBuilding(bool unused)
		{
			// All three are reset, so no validity carries over into the next placement.
			m_placementType = -1;
			m_movingBuilding = null;
			m_placementValid = false;
		}

		private void placeBuildingCallback(PlaceVillageBuilding_ReturnType returnData)
		{
			if (!returnData.Success)
			{
				// On failure an alert is shown and nothing is imported; the placement state stays
				// as it was.
				InterfaceMgr.Instance.showAlert(ErrorCodes.getErrorString(returnData.m_errorCode, returnData.m_errorID));
				return;
			}
			// Only the new building is merged in; the rest of the list is untouched.
			if (returnData.villageBuilding != null)
				importVillageBuildings(new List<VillageBuildingReturnData> { returnData.villageBuilding }, false);
			if (returnData.m_cardData != null)
				GameEngine.Instance.cardsManager.UserCardData = returnData.m_cardData;
			importGoldAndStats(returnData.villageResourcesAndStats, returnData.currentTime, returnData.currentGoldLevel, returnData.currentGoldRate);
		}

		private void moveBuildingCallback(MoveVillageBuilding_ReturnType returnData)
		{
			if (!returnData.Success)
			{
				InterfaceMgr.Instance.showAlert(ErrorCodes.getErrorString(returnData.m_errorCode, returnData.m_errorID));
				return;
			}
			importVillageBuildings(returnData.villageBuildings, false);
			importResourcesAndStats(returnData.villageResourcesAndStats, returnData.currentTime);
		}

		private void importGoldAndStats(VillageResourceAndStatsReturnData stats, DateTime currentTime, double goldLevel, double goldRate)
		{
			// Gold is set first, so ImportCallback at the end of the stats import sees the new
			// gold.
			GameEngine.Instance.World.setGoldData(goldLevel, goldRate);
			importResourcesAndStats(stats, currentTime);
		}

		#endregion

		#region Popularity and honour

		/// <summary>
		/// Steps tax, rations, ale rations and (in a capital) the parish tax by the given amounts,
		/// within their ranges, and tells the server.
		/// </summary>
		public void changeStats(int taxChange, int rationsChange, int aleChange)
		{
			changeStats(taxChange, rationsChange, aleChange, 0);
		}

		public void changeStats(int taxChange, int rationsChange, int aleChange, int capitalTaxChange)
		{
			// Clamped to tax 0–13, rations 0–6 and ale 0–4, so tax 12 + 3 gives 13. The local
			// values change before the server answers, and the reply's import overwrites them.
			m_taxLevel = Math.Max(0, Math.Min(13, m_taxLevel + taxChange));
			m_rationsLevel = Math.Max(0, Math.Min(6, m_rationsLevel + rationsChange));
			m_aleRationsLevel = Math.Max(0, Math.Min(4, m_aleRationsLevel + aleChange));
			m_capitalTaxRate += capitalTaxChange;
			updateStats();
		}

		/// <summary>
		/// Sends the current tax, rations and ale settings to the server, which replies with the
		/// stats they lead to.
		/// </summary>
		public void updateStats()
		{
			RemoteServices.Instance.set_VillageBuildingChangeRates_UserCallBack(changeRatesCallback);
			// All four settings are sent each time, not only the changed ones.
			RemoteServices.Instance.VillageBuildingChangeRates(m_villageID, m_taxLevel, m_rationsLevel, m_aleRationsLevel, m_capitalTaxRate);
		}

		private void changeRatesCallback(VillageBuildingChangeRates_ReturnType returnData)
		{
			if (!returnData.Success)
				return;
			importVillageBuildings(returnData.villageBuildings, false);
			GameEngine.Instance.World.setGoldData(returnData.currentGoldLevel, returnData.currentGoldRate);
			importResourcesAndStats(returnData.villageResourcesAndStats, returnData.currentTime);
		}

		public double getPopularity()
		{
			return m_popularityLevel;
		}

		public bool isPopulationMaxedOut()
		{
			// A negative popularity never counts as maxed out, however full the houses are.
			return m_popularityLevel >= 0 && m_totalPeople >= m_housingCapacity;
		}

		public double getMigrationSecondsLeft()
		{
			// Gives 0 once the time has passed.
			return Math.Max(0, (m_immigrationChangeTime - getCurrentServerTime()).TotalSeconds);
		}

		/// <summary>
		/// Popularity above the world's two thresholds turns into honour faster: x1 below the
		/// first, x2 from it, x3 from the second.
		/// </summary>
		public double getHonourMultiplier()
		{
			WorldData worldData = GameEngine.Instance.LocalWorldData;
			// Level 2 is tested first, so the higher multiplier wins when both apply.
			if (m_popularityLevel >= worldData.HonourPopularityLevel2)
				return 3;
			if (m_popularityLevel >= worldData.HonourPopularityLevel1)
				return 2;
			return 1;
		}

		/// <summary>
		/// Honour a day from the justice buildings, each worth a day's seconds over its world rate
		/// as measured from the keep.
		/// </summary>
		public double getHonourFromJusticePerDay()
		{
			VillageMapBuilding keep = findBuildingType((int)BuildingType.TOWN_CENTER);
			// Without a keep there is no distance to measure, so the justice buildings give no
			// honour.
			if (keep == null)
				return 0;
			WorldData worldData = GameEngine.Instance.LocalWorldData;
			double total = 0;
			foreach (VillageMapBuilding building in m_buildings)
			{
				// Unfinished buildings give nothing.
				if (!building.isComplete())
					continue;
				switch (building.buildingType)
				{
					case (int)BuildingType.STOCKS: total += VillageBuildingsData.calcHonourRateBasedOnDistance(worldData.HonourBuilding_Stocks, keep.buildingLocation, building.buildingLocation); break;
					case (int)BuildingType.BURNING_POST: total += VillageBuildingsData.calcHonourRateBasedOnDistance(worldData.HonourBuilding_BurningPost, keep.buildingLocation, building.buildingLocation); break;
					case (int)BuildingType.GIBBET: total += VillageBuildingsData.calcHonourRateBasedOnDistance(worldData.HonourBuilding_Gibbet, keep.buildingLocation, building.buildingLocation); break;
					case (int)BuildingType.RACK: total += VillageBuildingsData.calcHonourRateBasedOnDistance(worldData.HonourBuilding_Rack, keep.buildingLocation, building.buildingLocation); break;
				}
			}
			// Third Age worlds give four times the honour.
			if (GameEngine.Instance.World.ThirdAgeWorld)
				total *= 4;
			return total;
		}

		/// <summary>
		/// What the parish pays its capital a day: the tax each member is charged.
		/// </summary>
		public int calcParishCapitalTaxIncome()
		{
			// A null list gives 0, as does an empty one.
			return m_parishPeople == null ? 0 : m_parishPeople.Sum(person => person.tax);
		}

		#endregion

		#region Troops and people

		public int calcTotalTroops()
		{
			return m_numPeasants + m_numArchers + m_numPikemen + m_numSwordsmen + m_numCatapults;
		}

		/// <summary>
		/// Unit space taken at home: a soldier takes one place, scouts, merchants and monks the
		/// world's sizes.
		/// </summary>
		public int calcUnitUsages()
		{
			WorldData worldData = GameEngine.Instance.LocalWorldData;
			// The monk count is truncated to whole monks before sizing; for example, 10 troops, 1
			// captain, 2 scouts of size 2 and 3 merchants of size 1 give 10 + 1 + 4 + 3 = 18, plus
			// the monks.
			return calcTotalTroops() + m_numCaptains + m_numScouts * worldData.UnitSize_Scout + m_numTraders * worldData.UnitSize_Trader + (int)calcTotalMonks() * worldData.UnitSize_Priests;
		}

		public double calcTotalScouts()
		{
			// Scouts at home plus those out with this village's armies.
			return m_numScouts + GameEngine.Instance.World.countYourArmyScouts(m_villageID);
		}

		public int calcTotalScoutsAtHome()
		{
			return m_numScouts;
		}

		public double calcTotalTraders()
		{
			return m_numTraders;
		}

		public int calcTotalTradersAtHome()
		{
			// Merchants at home are the free ones: the total minus the busy ones.
			return numFreeTraders();
		}

		public double calcTotalMonks()
		{
			int atHome = 0;
			// countVillagePeople returns the total and fills atHome through ref;
			// calcTotalMonksAtHome keeps the ref value instead.
			return GameEngine.Instance.World.countVillagePeople(m_villageID, TADGame.PERSON_MONK, ref atHome);
		}

		public int calcTotalMonksAtHome()
		{
			int atHome = 0;
			GameEngine.Instance.World.countVillagePeople(m_villageID, TADGame.PERSON_MONK, ref atHome);
			return atHome;
		}

		public void addTroops(int peasants, int archers, int pikemen, int swordsmen, int catapults)
		{
			addTroops(peasants, archers, pikemen, swordsmen, catapults, 0);
		}

		public void addTroops(int peasants, int archers, int pikemen, int swordsmen, int catapults, int scouts)
		{
			m_numPeasants += peasants;
			m_numArchers += archers;
			m_numPikemen += pikemen;
			m_numSwordsmen += swordsmen;
			m_numCatapults += catapults;
			m_numScouts += scouts;
		}

		/// <summary>
		/// An army come home: its troops, scouts and captains are back in the village.
		/// </summary>
		public void addTroopsArmyReturnSpecial(int peasants, int archers, int pikemen, int swordsmen, int catapults, int scouts, int captains)
		{
			addTroops(peasants, archers, pikemen, swordsmen, catapults, scouts);
			// Captains are added only here, on return; addTroops has no captain count.
			m_numCaptains += captains;
		}

		public void makeTroops(int troopType)
		{
			makeTroops(troopType, 1, false);
		}

		/// <summary>
		/// Recruits amount troops of a type; until the server answers they count as made here.
		/// </summary>
		public void makeTroops(int troopType, int amount, bool unused)
		{
			// The codes as this switch reads them are 70 peasants, 71 swordsmen, 72 archers, 73
			// pikemen, 74 catapults and 100 captains; any other type is still sent, with no local
			// count.
			switch (troopType)
			{
				case 70: LocallyMade_Peasants += amount; break;
				case 72: LocallyMade_Archers += amount; break;
				case 73: LocallyMade_Pikemen += amount; break;
				case 71: LocallyMade_Swordsmen += amount; break;
				case 74: LocallyMade_Catapults += amount; break;
				case 100:
					LocallyMade_Captains += amount;
					// The gold for captains is counted locally as the world's cost times the
					// amount.
					LocalGoldSpentOnCaptains += GameEngine.Instance.LocalWorldData.CaptainGoldCost * amount;
					break;
			}
			RemoteServices.Instance.set_MakeTroop_UserCallBack(makeTroopCallback);
			RemoteServices.Instance.MakeTroop(m_villageID, troopType, amount);
		}

		private void makeTroopCallback(MakeTroop_ReturnType returnData)
		{
			if (!returnData.Success)
			{
				// Any failure clears every local count, not only this type's.
				LocallyMade_Peasants = LocallyMade_Archers = LocallyMade_Pikemen = LocallyMade_Swordsmen = LocallyMade_Catapults = LocallyMade_Captains = 0;
				LocalGoldSpentOnCaptains = 0;
				InterfaceMgr.Instance.showAlert(ErrorCodes.getErrorString(returnData.m_errorCode, returnData.m_errorID));
				return;
			}
			importVillageBuildings(returnData.villageBuildings, false);
			importTraders(returnData.marketTraders, returnData.currentTime);
			importGoldAndStats(returnData.villageResourcesAndStats, returnData.currentTime, returnData.currentGoldLevel, returnData.currentGoldRate);
		}

		public void makePeople(int personType)
		{
			RemoteServices.Instance.set_MakePeople_UserCallBack(makePeopleCallback);
			RemoteServices.Instance.MakePeople(m_villageID, personType);
		}

		private void makePeopleCallback(MakePeople_ReturnType returnData)
		{
			if (!returnData.Success)
				return;
			importPeople(returnData.people, returnData.currentTime);
			importGoldAndStats(returnData.villageResourcesAndStats, returnData.currentTime, returnData.currentGoldLevel, returnData.currentGoldRate);
		}

		/// <summary>
		/// Dismisses troops; the village is loaded again when the server has done it.
		/// </summary>
		public void disbandTroops(int troopType, int amount)
		{
			RemoteServices.Instance.set_DisbandTroops_UserCallBack(disbandTroopsCallback);
			RemoteServices.Instance.DisbandTroops(m_villageID, troopType, amount);
		}

		private void disbandTroopsCallback(DisbandTroops_ReturnType returnData)
		{
			if (returnData.Success)
			{
				importTraders(returnData.marketTraders, returnData.currentTime);
				importGoldAndStats(returnData.villageResourcesAndStats, returnData.currentTime, returnData.currentGoldLevel, returnData.currentGoldRate);
			}
			// The village is reloaded whether or not the disband succeeded.
			refresh();
		}

		public void disbandPeople(int personType, int amount)
		{
			RemoteServices.Instance.set_DisbandPeople_UserCallBack(disbandPeopleCallback);
			RemoteServices.Instance.DisbandPeople(m_villageID, personType, amount);
		}

		private void disbandPeopleCallback(DisbandPeople_ReturnType returnData)
		{
			if (returnData.Success)
			{
				// The village's people are cleared from the world before the reply's list is
				// added, so none linger.
				GameEngine.Instance.World.clearPersonArray(m_villageID);
				importPeople(returnData.people, returnData.currentTime);
				importTraders(returnData.marketTraders, returnData.currentTime);
				importGoldAndStats(returnData.villageResourcesAndStats, returnData.currentTime, returnData.currentGoldLevel, returnData.currentGoldRate);
			}
			// The same reload follows either way.
			refresh();
		}

		private void importPeople(List<PersonData> people, DateTime currentTime)
		{
			if (people == null)
				return;
			foreach (PersonData person in people)
				GameEngine.Instance.World.addPerson(person, currentTime);
		}

		/// <summary>
		/// The highest count of each troop the selected village could recruit now.
		/// </summary>
		public static TroopCount GetMaxRecruitableTroops()
		{
			// A new Barracks is made and initialised at each call before its maxima are read.
			Barracks barracks = new Barracks();
			barracks.init();
			TroopCount count = new TroopCount();
			count.peasants = barracks.GetMax((int)TroopType.WALK);
			count.archers = barracks.GetMax((int)TroopType.ARCHERS);
			count.pikemen = barracks.GetMax((int)TroopType.SPEARS);
			count.swordsmen = barracks.GetMax((int)TroopType.SWORDSMEN);
			count.catapults = barracks.GetMax((int)TroopType.CATAPULT);
			count.captains = barracks.GetMax((int)UnitType.CAPTAIN);
			return count;
		}

		public static TroopCount GetMaxRecruitableCapitalTroops()
		{
			TroopCount count = GetMaxRecruitableTroops();
			// Capitals recruit no captains, so the captain count is set to 0.
			count.captains = 0;
			return count;
		}

		#endregion

		#region Merchants and trade

		public int numTraders()
		{
			return m_numTraders;
		}

		public int numFreeTraders()
		{
			// Floored at 0 when the busy count exceeds the total between imports.
			return Math.Max(0, m_numTraders - m_busyTraders);
		}

		/// <summary>
		/// Counts again the merchants out on the world map.
		/// </summary>
		public void refreshTraderNumbers()
		{
			m_busyTraders = GameEngine.Instance.World.getTotalMerchantsFromVillage(m_villageID);
		}

		/// <summary>
		/// Merchants come home.
		/// </summary>
		public void addTraders(int amount, long traderID)
		{
			// Each returning merchant leaves the busy count, floored at 0.
			m_busyTraders = Math.Max(0, m_busyTraders - amount);
		}

		private void importTraders(List<MarketTraderData> traders, DateTime currentTime)
		{
			if (traders == null)
				return;
			foreach (MarketTraderData trader in traders)
				GameEngine.Instance.World.addTrader(trader, currentTime);
			// Busy merchants are recounted from the world after the new ones are added.
			refreshTraderNumbers();
		}

		/// <summary>
		/// One slot shared by stock exchange trades and resource sends: a second request before the
		/// first reply replaces it, and the first reply to come runs the latest one.
		/// </summary>
		private CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate m_tradeDone;

		public void stockExchangeTrade(int targetExchange, int resource, int amount, bool buy)
		{
			stockExchangeTrade(targetExchange, resource, amount, buy, null);
		}

		/// <summary>
		/// Sends merchants to buy from or sell to a stock exchange; done runs when the server has
		/// answered.
		/// </summary>
		public void stockExchangeTrade(int targetExchange, int resource, int amount, bool buy, CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate done)
		{
			m_tradeDone = done;
			RemoteServices.Instance.set_StockExchangeTrade_UserCallBack(stockExchangeTradeCallback);
			RemoteServices.Instance.StockExchangeTrade(m_villageID, targetExchange, resource, amount, buy);
		}

		private void stockExchangeTradeCallback(StockExchangeTrade_ReturnType returnData)
		{
			if (returnData.Success)
			{
				if (returnData.cardData != null)
					GameEngine.Instance.cardsManager.UserCardData = returnData.cardData;
				importTraders(returnData.traders, returnData.currentTime);
				importGoldAndStats(returnData.villageResourcesAndStats, returnData.currentTime, returnData.currentGoldLevel, returnData.currentGoldRate);
			}
			else
			{
				InterfaceMgr.Instance.showAlert(ErrorCodes.getErrorString(returnData.m_errorCode, returnData.m_errorID));
			}
			// Runs after success or after the failure alert, so the caller always hears back.
			if (m_tradeDone != null)
				m_tradeDone();
		}

		public void sendResources(int targetVillageID, int resource, int amount)
		{
			sendResources(targetVillageID, resource, amount, null);
		}

		/// <summary>
		/// Sends merchants carrying a resource to another village.
		/// </summary>
		public void sendResources(int targetVillageID, int resource, int amount, CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate done)
		{
			m_tradeDone = done;
			RemoteServices.Instance.set_SendMarketResources_UserCallBack(sendResourcesCallback);
			RemoteServices.Instance.SendMarketResources(m_villageID, targetVillageID, resource, amount);
		}

		private void sendResourcesCallback(SendMarketResources_ReturnType returnData)
		{
			if (returnData.Success)
			{
				if (returnData.cardData != null)
					GameEngine.Instance.cardsManager.UserCardData = returnData.cardData;
				importTraders(returnData.traders, returnData.currentTime);
				// Unlike a stock exchange trade, this reply updates only the village stores and
				// stats, not the player's gold.
				importResourcesAndStats(returnData.villageResourcesAndStats, returnData.currentTime);
			}
			else
			{
				InterfaceMgr.Instance.showAlert(ErrorCodes.getErrorString(returnData.m_errorCode, returnData.m_errorID));
			}
			if (m_tradeDone != null)
				m_tradeDone();
		}

		#endregion

		/// <summary>
		/// Holds a banquet with these amounts of venison, furniture, metalware, clothes, wine,
		/// salt, spices and silk.
		/// </summary>
		public void holdBanquet(int[] goods)
		{
			RemoteServices.Instance.set_VillageHoldBanquet_UserCallBack(holdBanquetCallback);
			// goods must hold at least eight entries, in the order given above.
			RemoteServices.Instance.VillageHoldBanquet(m_villageID, goods[0], goods[1], goods[2], goods[3], goods[4], goods[5], goods[6], goods[7]);
		}

		private void holdBanquetCallback(VillageHoldBanquet_ReturnType returnData)
		{
			if (!returnData.Success)
				return;
			// Honour is set before the stats import, so ImportCallback sees the new honour.
			GameEngine.Instance.World.setHonourData(returnData.currentHonourLevel, returnData.currentHonourRate);
			importResourcesAndStats(returnData.villageResourcesAndStats, returnData.currentTime);
		}
	}
}
