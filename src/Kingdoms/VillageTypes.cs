namespace Kingdoms
{
	/// <summary>
	/// Village building ids, as the build menus and CommonTypes.WorldData number them: 0 is the
	/// keep the honour distances are measured from, 38 to 60 the decorations, 61 to 64 justice.
	/// </summary>
	public enum BuildingType
	{
		TOWN_CENTER = 0,
		SMALL_GARDEN1 = 38, SMALL_GARDEN2 = 41, SMALL_GARDEN3 = 42, SMALL_GARDEN4 = 43, SMALL_GARDEN5 = 44, SMALL_GARDEN6 = 45,
		SHRUBBERY = 46, ROUNDED_HEDGE = 47, CONIFERS = 48,
		VEG_PATCH = 49, LAWN_WITH_FOUNTAIN = 50, LAWN_WITH_TREES = 51,
		PONDS = 52, BIASS_FISH_FARM = 53,
		BRONZE_STATUE = 54, STONE_STATUE = 55, IRON_STATUE = 56, GOLDEN_STATUES = 57,
		HERO_STATUE1 = 58, HERO_STATUE2 = 59,
		DOVECOTE = 60,
		STOCKS = 61, BURNING_POST = 62, GIBBET = 63, RACK = 64,
	}

	/// <summary>
	/// Castle pieces by their CastlesCommon ids, and the card categories by the CardFilters bits
	/// (category bit plus the sub-category number, in CardFilters order).
	/// </summary>
	public enum BuildingTypes
	{
		LOOKOUTTOWER = 11, SMALLTOWER = 12, LARGETOWER = 13, GREATTOWER = 14,
		WALLTOWER = 21, GUARDHOUSE = 31, SMELTER = 32, GATEHOUSE = 37, GATEHOUSEWOOD = 39,
		TURRETS = 41, BALLISTA = 42, TUNNELS = 43, BOMBARD = 44, OILPOTS = 75,
		TOWN_HALL = 5,

		FOOD = 1 << 12, FARM, FISHERY, ORCHARD, RANCH, HUNTING, WINERY, GRANARY,
		INDUSTRY = 1 << 13, SAWMILL, QUARRY, MINE, COMMERCE_CENTER,
		BANQUET = 1 << 14, WEDDINGHALL, RECEPTIONHALL, BRIDEWING, GREATHALL, SENATE, GALLERY, LIBRARY, THEATRE,
		ARMOURY = 1 << 15, TRAININGGROUND, BARRACKS, DEPOT, PALISADE, VANTPOINT,
		CASTLE = 1 << 16, CONSTRUCTION, DEFENCES, WALLS, KNIGHTS,
		COMBAT = 1 << 17, SCOUTING, SPEED, RECRUITING, TROOPS, STRATEGY,
		FAYRE = 1 << 18, TRADE, RELIGION, HONOUR, GOLD, POPULATION, RESEARCH, CAPACITY, SIEGECRAFT,
		PARISH = 1 << 19,
		WAREHOUSE, ADMIN_BUILDING,
	}

	/// <summary>
	/// The village's popularity events by their CommonTypes.PopEventTypes codes; the weather runs
	/// from the worst (STORMS) through OVERCAST to the best (HEATWAVE).
	/// </summary>
	public enum PopEventType
	{
		HELP = CommonTypes.PopEventTypes.VILLAGE_BEGINNER_POP_BOOST,
		STORMS = CommonTypes.PopEventTypes.PARISH_POP_EVENT_WEATHER_BAD_5, HEAVY_RAIN, RAIN, SHOWERS, DRIZZLE,
		OVERCAST = CommonTypes.PopEventTypes.PARISH_POP_EVENT_WEATHER_NEUTRAL,
		BREAK_IN_THE_CLOUD, SUNNY_SPELLS, FINE_WEATHER, BRIGHT_SUNSHINE, HEATWAVE,
		BLESSING = CommonTypes.PopEventTypes.PARISH_POP_EVENT_BLESSING,
		INQUISITION = CommonTypes.PopEventTypes.PARISH_POP_EVENT_INQUISITION,
		BANDIT_CAMP = CommonTypes.PopEventTypes.PARISH_POP_BANDITCAMP,
		WOLF_LAIR = CommonTypes.PopEventTypes.PARISH_POP_WOLFCAMP,
		AI_CASTLE = CommonTypes.PopEventTypes.PARISH_POP_AICASTLE,
		DISEASE = CommonTypes.PopEventTypes.PARISH_POP_PLAGUE,
		CASTLE_NOT_ENCLOSED = CommonTypes.PopEventTypes.VILLAGE_CASTLE_NOT_ENCLOSED,
	}

	/// <summary>
	/// A village's land, numbered as CommonTypes.VillageLayoutNew's WORLD_AREA_TYPE constants.
	/// </summary>
	public enum VillageMapTerrain
	{
		LOWLAND = CommonTypes.VillageLayoutNew.WORLD_AREA_TYPE_LOWLAND,
		HIGHLAND = CommonTypes.VillageLayoutNew.WORLD_AREA_TYPE_UPLAND,
		RIVER_BANK_1 = CommonTypes.VillageLayoutNew.WORLD_AREA_TYPE_RIVER1,
		RIVER_BANK_2 = CommonTypes.VillageLayoutNew.WORLD_AREA_TYPE_RIVER2,
		MOUNTAIN_PEAK = CommonTypes.VillageLayoutNew.WORLD_AREA_TYPE_MOUNTAIN_PEAK,
		SALT_FLAT = CommonTypes.VillageLayoutNew.WORLD_AREA_TYPE_SALTFLAT,
		MARSH = CommonTypes.VillageLayoutNew.WORLD_AREA_TYPE_MARSH,
		PLAINS = CommonTypes.VillageLayoutNew.WORLD_AREA_TYPE_PLAINS,
		VALLEY_SIDE = CommonTypes.VillageLayoutNew.WORLD_AREA_TYPE_VALLEYSIDE,
		FOREST = CommonTypes.VillageLayoutNew.WORLD_AREA_TYPE_FOREST,
	}

	public enum HonourRateType { Cards, ParishBonus, ArtsResearch, Churches, Decorative, Justice }

	public enum VillageOverviewType { Overview, Troops, Units, Village }

	/// <summary>
	/// Troop ids as the barracks and the castle's defenders use them (CastlesCommon 70 to 74).
	/// </summary>
	public enum TroopType
	{
		WALK = 70, SWORDSMEN = 71, ARCHERS = 72, SPEARS = 73, CATAPULT = 74,
	}

	/// <summary>
	/// The other recruitable units: monks, merchants and scouts by their people ids, captains by
	/// their troop id.
	/// </summary>
	public enum UnitType
	{
		MONK = 1, MERCHANT = 2, SCOUT = 4, CAPTAIN = 100,
	}

	public enum PresetType { TROOP_ATTACK, TROOP_DEFEND, CASTLE_LAYOUT }

	/// <summary>
	/// What every village view offers; VillageMap is the one village there is.
	/// </summary>
	public abstract class Village
	{
		public abstract int countBuildingType(int buildingType);
	}
}
