namespace CommonTypes
{
	/// <summary>
	/// Special village codes (SpecialVillageTypes) by the names the world map uses. The AI lairs
	/// run from the rat castle (level 1) to the medium paladin castle (level 25); a resource stash
	/// is resourcestash_base plus the type of the resource it holds.
	/// </summary>
	public enum VillageSpecialID
	{
		aibanditCamp_01 = SpecialVillageTypes.BANDIT_CAMP,
		aibanditCamp_destroyed_01 = SpecialVillageTypes.BANDIT_CAMP_DESTROYED,
		aiwolfCamp_01 = SpecialVillageTypes.WOLF_CAMP,
		aiwolfCamp_destroyed_01 = SpecialVillageTypes.WOLF_CAMP_DESTROYED,
		aiwolfLair_01 = SpecialVillageTypes.AI_RAT_CASTLE,
		aiwolfLair_destroyed_01 = SpecialVillageTypes.AI_RAT_CASTLE_DESTROYED,
		aiwolfLair_05 = SpecialVillageTypes.AI_SNAKE_CASTLE,
		aiwolfLair_destroyed_05 = SpecialVillageTypes.AI_SNAKE_CASTLE_DESTROYED,
		aiwolfLair_10 = SpecialVillageTypes.AI_PIG_CASTLE,
		aiwolfLair_destroyed_10 = SpecialVillageTypes.AI_PIG_CASTLE_DESTROYED,
		aiwolfLair_15 = SpecialVillageTypes.AI_WOLF_CASTLE,
		aiwolfLair_destroyed_15 = SpecialVillageTypes.AI_WOLF_CASTLE_DESTROYED,
		aiwolfLair_20 = SpecialVillageTypes.AI_SMALL_PALADIN_CASTLE,
		aiwolfLair_destroyed_20 = SpecialVillageTypes.AI_SMALL_PALADIN_CASTLE_DESTROYED,
		aiwolfLair_25 = SpecialVillageTypes.AI_MEDIUM_PALADIN_CASTLE,
		aiwolfLair_destroyed_25 = SpecialVillageTypes.AI_MEDIUM_PALADIN_CASTLE_DESTROYED,
		enemycamp = SpecialVillageTypes.ENEMY_CAMP_VISIBLE,
		global = SpecialVillageTypes.INVASION_MARKER,
		royaltower_destroyed = SpecialVillageTypes.TREASURE_CASTLE_DESTROYED,
		resourcestash_unknown = SpecialVillageTypes.RESOURCE_PILE_UNKNOWN,
		resourcestash_base = SpecialVillageTypes.RESOURCE_PILE_UNKNOWN,
		resourcestash_wood = 6, resourcestash_stone = 7, resourcestash_iron = 8, resourcestash_pitch = 9, resourcestash_ale = 12,
		resourcestash_apple = 13, resourcestash_bread = 14, resourcestash_veg = 15, resourcestash_meat = 16, resourcestash_cheese = 17,
		resourcestash_fish = 18, resourcestash_clothes = 19, resourcestash_furniture = 21, resourcestash_venison = 22, resourcestash_salt = 23,
		resourcestash_spices = 24, resourcestash_silk = 25, resourcestash_metalware = 26, resourcestash_wine = 33,
		MAX_NUM_RESOURCESTASH_TYPES = 33,
	}

	/// <summary>
	/// Village buildings by the names the advisor quests use (woodcutters, quarries, houses, farms).
	/// </summary>
	public enum BUILDING_ID
	{
		BUILDING_ID_SAWYER = 6, BUILDING_ID_LUMBERMILL = 6, BUILDING_ID_QUARRY = 7, BUILDING_ID_MASON = 7,
		BUILDING_ID_WELL = 1, BUILDING_ID_ORCHARD = 13, BUILDING_ID_BAKERY = 14, BUILDING_ID_WINDMILL = 15,
		BUILDING_ID_SHIPYARD = 18, BUILDING_ID_ARMORER = 31, BUILDING_ID_MARKET = 78,
	}

	/// <summary>
	/// Castle pieces the advisor quests ask for: the guard house that holds troops and the smelter
	/// that arms the oil pots.
	/// </summary>
	public enum CASTLE_BUILDING_ID
	{
		CASTLE_BUILDING_ID_BARRACKS = CastlesCommon.CASTLE_PIECE_GUARD_HOUSE,
		CASTLE_BUILDING_ID_ARMSROOM = CastlesCommon.CASTLE_PIECE_SMELTER,
	}

	/// <summary>
	/// Research types (ResearchData numbering) by the names the advisor quests use.
	/// </summary>
	public enum RESEARCH_ID
	{
		RESEARCH_ID_MASONRY = 0, RESEARCH_ID_SLOW_BURN = 3, RESEARCH_ID_CONSTRUCTION_TOOLS = 4, RESEARCH_ID_SMITHERY = 15,
		RESEARCH_ID_BUILDING_REPAIR = 20, RESEARCH_ID_BRICK_MAKING = 23, RESEARCH_ID_BUILDING_DESIGN = 33,
		RESEARCH_ID_MILITARY_ARMOURY_PART = 43, RESEARCH_ID_ADV_FARMING = 68,
	}

	/// <summary>
	/// The ranks the advisor asks for, one-based as the rank quests count them: the first four
	/// promotions, from Bumpkin up, in the order the quests come.
	/// </summary>
	public enum RANKTYPE
	{
		RANKTYPE_DUKE = 2, RANKTYPE_REGENT = 3, RANKTYPE_PRINCE = 4, RANKTYPE_DUCHESS = 5,
	}

	/// <summary>
	/// Army attack types by the names the world map uses.
	/// </summary>
	public enum CONSTART_ATTACK_TYPE
	{
		scan = CastlesCommon.CASTLE_ATTACK_TYPE_SCOUTING,
	}

	/// <summary>
	/// Special village codes of the AI invasions' start villages, in the free codes after the
	/// invasion marker.
	/// </summary>
	public static class ASpecial
	{
		public const int SK_START_FRENCH_SOUTH = SpecialVillageTypes.INVASION_MARKER + 1;
		public const int SK_START_FRENCH_NORTH = SpecialVillageTypes.INVASION_MARKER + 2;
		public const int SK_START_SCOTS_SOUTH = SpecialVillageTypes.INVASION_MARKER + 3;
		public const int SK_START_SCOTS_NORTH = SpecialVillageTypes.INVASION_MARKER + 4;
		public const int SK_START_IRISH_SOUTH = SpecialVillageTypes.INVASION_MARKER + 5;
		public const int SK_START_IRISH_NORTH = SpecialVillageTypes.INVASION_MARKER + 6;
		public const int SK_START_ARMADA = SpecialVillageTypes.INVASION_MARKER + 7;
		public const int SK_START_EXTRA1 = SpecialVillageTypes.INVASION_MARKER + 8;
	}
}
