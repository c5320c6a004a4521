namespace CommonTypes
{
	/// <summary>
	/// Castle grid sizes shared by the layout and combat maps.
	/// </summary>
	public class Constants
	{
		public const int CASTLE_WIDTH = CastlesCommon.GRIDSIZE;
		/// <summary>
		/// Marks an empty id cell. The keep uses -1 and attacker ids start below -2, so neither
		/// can be mistaken for it.
		/// </summary>
		public const long NO_ELEM = -2;

		/// <summary>
		/// Capital building types: the 24 guilds (79 to 102, industry, food, then banquet goods),
		/// then the civic and military buildings.
		/// </summary>
		public enum BuildingIds
		{
			WOODCUTTER_GUILD = 79, STONEMASONS_GUILD, IRON_GUILD, PITCH_GUILD, GUILD_OF_FLETCHERS, GUILD_OF_POLE_ARM_MAKERS,
			GUILD_OF_COATS_OF_ARMS, GUILD_OF_SWORDMAKERS, GUILD_OF_CATAPULTS,
			COMPANY_OF_BRIDLERS, GUILD_OF_CHEESEMAKERS, HERDSMENS_GUILD, GUILD_OF_WAINWRIGHTS, VEGETABLE_FARMERS, FISHERMENS_GUILD, GUILD_OF_BREWERS,
			GUILD_OF_HUNTERS, COMPANY_OF_WINEMAKERS, GUILD_OF_SALTMAKERS, GUILD_OF_SPICE_MERCHANTS, CARPENTERS_GUILD, METALWORKERS_GUILD,
			GUILD_OF_TAILORS, GUILD_OF_FINE_DYERS,
			ARCHITECTS_GUILD = 103, CONSTRUCTION_COMPANY = 104, CASTLEMANS_HOUSE = 105, SARGEANTS_QUARTERS = 106, HEAVY_DRAUGHT_HORSE_STABLE = 107,
			MEN_AT_ARMS = 108, DRILLED_LEVIES = 109, FORESTERS_CAMP = 110, SWORDSMENS_ACADEMY = 111, BLACKSMITH = 112, ARTILLERY_ACADEMY = 113,
			GRAND_ARMORY = 114, MILITARY_SCHOOL = 115, UNIVERSITY_GARDEN = 116, TOWN_HALL = 117, UNIVERSITY_CHURCH = 119, UNIVERSITY_STATUE = 120,
			TURRET_WORKSHOP = 121, TUNNELLERS_GUILD = 122, GUILD_OF_BALLISTA_MAKERS = 123,
		}
	}

	/// <summary>
	/// Layout names for the castle pieces and units, on the CastlesCommon numbering: stone towers
	/// 11..20 form the wall_xy_A..wall_angled_90 range, the four gatehouses 37..40 the gatehouse
	/// range (stone first, so only the wooden pair takes full damage), wood wall 33 and stone wall
	/// 34 the plain walls, and units start at defender_xy (69) and enemy_catapult (90).
	/// </summary>
	public enum CastleElementType
	{
		none = 0,
		keep_1 = CastlesCommon.CASTLE_PIECE_KEEP1, keep_2, keep_3, keep_4, keep_5, keep_6, keep_7, keep_8, keep_9, keep_10,
		wall_xy_A = CastlesCommon.CASTLE_PIECE_STONE_TOWER1, wall_x_A, wall_y_A, wall_cuboid,
		wall_blocker_x, wall_blocker_y, wall_blocker_x_xy, wall_blocker_y_xy, wall_angled, wall_angled_90,
		outwards_conection_xy = 22, kings_tent, inner_hive_cage, field_hospital, catapult_nest,
		guardhouse = CastlesCommon.CASTLE_PIECE_GUARD_HOUSE,
		wall_xy = CastlesCommon.CASTLE_PIECE_WOOD_WALL,
		wall_x = CastlesCommon.CASTLE_PIECE_STONE_WALL,
		trench = CastlesCommon.CASTLE_PIECE_MOAT,
		gatehouse_x = CastlesCommon.CASTLE_PIECE_GATE_HOUSE_NS, gatehouse_y, gatehouse_xy, gatehouse_yx,
		tunnel_in_x = CastlesCommon.CASTLE_PIECE_TUNNEL,
		tunnel_out_x = 47, tunnel_in_y, tunnel_out_y, tunnel_in_xy,
		tunnel_out_xy = 58, tunnel_post,
		tunnel_post_half = 63, tunnel_wall,
		wall_y = CastlesCommon.CASTLE_PIECE_WOOD_WALL_BLOCK,
		outwards_conection_x = 67, outwards_conection_y,
		defender_xy = CastlesCommon.CASTLE_UNITS,
		defender_peasant = CastlesCommon.CASTLE_UNIT_DEFENDER_PEASANT,
		defender_swordsman = CastlesCommon.CASTLE_UNIT_DEFENDER_SWORDSMAN,
		defender_archer = CastlesCommon.CASTLE_UNIT_DEFENDER_ARCHER,
		defender_pikeman = CastlesCommon.CASTLE_UNIT_DEFENDER_PIKEMAN,
		defender_oil_pot = CastlesCommon.CASTLE_UNIT_DEFENDER_OIL,
		defender_knight = CastlesCommon.CASTLE_UNIT_DEFENDER_KNIGHT,
		defender_superknight = CastlesCommon.CASTLE_UNIT_DEFENDER_TUNNELLER_SPECIAL,
		defender_agg_peasant = CastlesCommon.CASTLE_UNIT_AGGRESSIVEDEFENDER_PEASANT,
		defender_agg_swordsman = CastlesCommon.CASTLE_UNIT_AGGRESSIVEDEFENDER_SWORDSMAN,
		defender_agg_pikeman = CastlesCommon.CASTLE_UNIT_AGGRESSIVEDEFENDER_PIKEMAN,
		resource_cage = 84,
		defender_captain = CastlesCommon.CASTLE_UNIT_DEFENDER_CAPTAIN_COMMAND1,
		inner_spawn_cage = 88,
		enemy_catapult = CastlesCommon.CASTLE_UNIT_ATTACKER_PEASANT,
		enemy_trebuchet = CastlesCommon.CASTLE_UNIT_ATTACKER_CATAPULT,
		enemy_catapult_end = CastlesCommon.CASTLE_UNIT_MAX_VALUE,
	}

	/// <summary>
	/// Combat names on the same numbering. The TERRAIN set is every tile a defender may step off
	/// (the keep codes, pits, chests and statues, as startBattle's aggression test lists them);
	/// the archer posts are the stone towers (WALL_*) and the stone wall and wood tower (the
	/// keeps), as BattleArrow groups them. STAIRCASE_TOP is the empty id of a catapult's outer
	/// footprint cells, which troops may cross.
	/// </summary>
	public static class EnumLayout
	{
		public const int TERRAIN_GRASS = 1, TERRAIN_HILL = 2, TERRAIN_CROSSROAD = 3, TERRAIN_WASTELAND = 4, TERRAIN_POOL = 5,
			TERRAIN_MAP_EDGE = 6, TERRAIN_MOUNTAIN = 7, TERRAIN_FOREST = 8, TERRAIN_FARM_PLOT = 9, TERRAIN_MARSH = 10,
			TERRAIN_DIRT = CastlesCommon.CASTLE_PIECE_PIT, TERRAIN_MUD = CastlesCommon.CASTLE_PIECE_CHEST,
			TERRAIN_RUBBLE = CastlesCommon.CASTLE_PIECE_STATUE, TERRAIN_BRIDGE = 250, TERRAIN_ROAD = 251, TERRAIN_PATH = 252;

		public const int CASTLE_WALL_N = 11, CASTLE_WALL_S = 12, CASTLE_WALL_E = 13, CASTLE_WALL_W = 14;
		public const int CASTLE_DAY_KEEP = CastlesCommon.CASTLE_PIECE_STONE_WALL, CASTLE_NIGHT_KEEP = CastlesCommon.CASTLE_PIECE_WOOD_TOWER1;
		public const int CASTLE_TOWER = 21, CASTLE_WALL_CORNER_NW = 22, CASTLE_WALL_CORNER_NE = 23, CASTLE_WALL_CORNER_SW = 24,
			CASTLE_WALL_CORNER_SE = 25, CASTLE_STEPS_N = 26, CASTLE_STEPS_S = 27, CASTLE_STEPS_E = 28, CASTLE_STEPS_W = 29,
			CASTLE_DRAWBRIDGE = 30, CASTLE_WOODEN_WALL = CastlesCommon.CASTLE_PIECE_WOOD_WALL, CASTLE_DRAWBRIDGE_2 = 36,
			CASTLE_GATEHOUSE = CastlesCommon.CASTLE_PIECE_WOOD_GATE_HOUSE_NS, CASTLE_WOODEN_GATE = CastlesCommon.CASTLE_PIECE_WOOD_GATE_HOUSE_EW,
			CASTLE_LADDER = CastlesCommon.CASTLE_PIECE_BALLISTA_TOWER, CASTLE_PORTCULLIS = CastlesCommon.CASTLE_PIECE_MOAT;

		public const int CASTLE_PEASANT = 70, CASTLE_SWORDSMAN = 71, CASTLE_ARCHER = 72, CASTLE_PIKEMAN = 73, CASTLE_BOMBARD = 74,
			CASTLE_SKIRMISHER = 77, CASTLE_KNIGHT = 78, CASTLE_CAPTAIN = 85;
		public const int ATTACKER_PEASANT = 90, ATTACKER_SWORDSMAN = 91, ATTACKER_ARCHER = 92, ATTACKER_PIKEMAN = 93, CAMP_PAVILION = 94;
		public const int ATTACKER_CAPTAIN_1 = 100, ATTACKER_CAPTAIN_2 = 101, ATTACKER_CAPTAIN_3 = 102, ATTACKER_CAPTAIN_4 = 103,
			ATTACKER_CAPTAIN_5 = 104, ATTACKER_CAPTAIN_6 = 105, ATTACKER_CAPTAIN_7 = 106, ATTACKER_CAPTAIN_8 = 107;
		public const long STAIRCASE_TOP = Constants.NO_ELEM;
	}

	/// <summary>
	/// Village land types (0 lowland, 1 highland, 2 and 3 river, 4 mountain peak, 5 salt flat, 6
	/// marsh, 7 plains, 8 valley side, 9 forest).
	/// </summary>
	public enum EnumLand
	{
		Hill = 1,
		River = 2,
		Forest = 9,
	}

	public enum LandTypes
	{
		Highland = 1,
		Peak = 4,
		Forest = 9,
	}
}
