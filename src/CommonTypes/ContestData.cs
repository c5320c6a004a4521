/*
 * Defines the shared contest vocabulary: the lifecycle status of a contest, the metric a contest
 * ranks players on, the kind of compound prize, and two reply structs that pair an error code with
 * either a status string or an array of winners. Every enum is int-backed with explicit values, so
 * adding a member never shifts the numbers of existing ones. The winners reply reuses
 * ContestWinnerEntry, so a winner carries only a rank band, a placement and a user GUID.
 */
using System;
using System.Xml.Serialization;

namespace CommonTypes
{
	/// <summary>
	/// Zero is EVENT_ERROR, so an unset or default ContestStatus reads as an error rather than as
	/// pending. The other values rise in lifecycle order, from 1 (pending) to 6 (prizes awarded).
	/// </summary>
	public enum ContestStatus : int
	{
		EVENT_ERROR = 0,					// Ooops broke no-go.
		EVENT_PENDING =	1,					// Not been started
		EVENT_AWAITING_INITIALISATION = 2,	// Contest initialisation server side
		EVENT_IN_PROGRESS =	3,				// In progress record users progress
		EVENT_AWAITING_COMPLETION =	4,		// Race has been completed. Waiting for start of next contest
		EVENT_COMPLETE = 5,					// Race has been completed. Server has all data and is ready to start next contest
		// Extra state added on client
		PRIZES_AWARDED = 6,					// Prizes have been awarded
	}
	
	/// <summary>
	/// Zero is NO_CONTEST, so a default value means no contest. Values run without gaps from 0 to
	/// 85, and each TOTAL_ member sits just before the specific items of its group, for example
	/// TOTAL_FOOD_SOLD is 14 and ALE_SOLD to VEGETABLES_SOLD are 15 to 21.
	/// </summary>
	public enum ContestType : int
	{
		NO_CONTEST						= 0,
		BANDITS_KILLED					= 1,
		BANDIT_CAMPS_DESTROYED			= 2,
		WOLVES_KILLED					= 3,
		WOLF_LAIRS_DESTROYED			= 4,
		AI_TROOPS_KILLED				= 5,
		AI_CASTLES_DESTROYED			= 6,
		RAT_CASTLES_DESTROYED			= 7,
		SNAKE_CASTLES_DESTROYED			= 8,
		PIG_CASTLES_DESTROYED			= 9,
		WOLF_CASTLES_DESTROYED			= 10,
		PALADIN_CASTLES_DESTROYED		= 11,
		TREASURE_CASTLES_DESTROYED		= 12,
		TOTAL_GOODS_SOLD				= 13,
		TOTAL_FOOD_SOLD					= 14,
		ALE_SOLD						= 15,
		APPLES_SOLD						= 16,
		BREAD_SOLD						= 17,
		CHEESE_SOLD						= 18,
		FISH_SOLD						= 19,
		MEAT_SOLD						= 20,
		VEGETABLES_SOLD					= 21,
		TOTAL_RESOURCES_SOLD			= 22,
		IRON_SOLD						= 23,
		PITCH_SOLD						= 24,
		STONE_SOLD						= 25,
		WOOD_SOLD						= 26,
		TOTAL_WEAPONS_SOLD				= 27,
		ARMOUR_SOLD						= 28,
		CATAPULTS_SOLD					= 29,
		BOWS_SOLD						= 30,
		PIKES_SOLD						= 31,
		SWORDS_SOLD						= 32,
		TOTAL_BANQUET_GOODS_SOLD		= 33,
		CLOTHES_SOLD					= 34,
		FURNITURE_SOLD					= 35,
		METALWARE_SOLD					= 36,
		SALT_SOLD						= 37,
		SILK_SOLD						= 38,
		SPICE_SOLD						= 39,
		VENISON_SOLD					= 40,
		WINE_SOLD						= 41,
		GOLD_FROM_SALES					= 42,
		HONOUR_FROM_BANQUETING			= 43,
		RESEARCH_COMPLETE				= 44,
		EXCOMMUNICATION_TIME			= 45,
		INTERDICTIONS					= 46,
		ABSOLUTION_SENT					= 47,
		TOTAL_BLESSING					= 48,
		TOTAL_INQUISITION				= 49,
		VOTES_INFLUENCED				= 50,
		DISEASE_CURED					= 51,
		FLAGS_CAPTURED					= 52,
		PACKETS_DONATED					= 53,
		TOTAL_ATTACKERS_KILLED			= 54,
		TOTAL_DEFENDERS_KILLED			= 55,
		SUCCESSFUL_RAZES				= 56,
		SUCCESSFUL_CAPTURES				= 57,
		BUILDINGS_RANSACKED				= 58,
		PACKETS_PILLAGED				= 59,
		TOTAL_ATTACKS					= 60,
		TOTAL_SCOUTING					= 61,
		STASHES_UNCOVERED				= 62,
		TOTAL_FORAGED					= 63,
		TOTAL_RESOURCES_FORAGED			= 64,
		TOTAL_FOOD_FORAGED				= 65,
		TOTAL_BANQUETING_FORAGED		= 66,
		ALE_FORAGED						= 67,
		APPLES_FORAGED					= 68,
		BREAD_FORAGED					= 69,
		CHEESE_FORAGED					= 70,
		FISH_FORAGED					= 71,
		MEAT_FORAGED					= 72,
		VEGETABLES_FORAGED				= 73,
		IRON_FORAGED					= 74,
		PITCH_FORAGED					= 75,
		STONE_FORAGED					= 76,
		WOOD_FORAGED					= 77,
		CLOTHES_FORAGED					= 78,
		FURNITURE_FORAGED				= 79,
		METALWARE_FORAGED				= 80,
		SALT_FORAGED					= 81,
		SILK_FORAGED					= 82,
		SPICE_FORAGED					= 83,
		VENISON_FORAGED					= 84,
		WINE_FORAGED					= 85,
	}
	
	/// <summary>
	/// NONE is zero, so a default value means no compound prize.
	/// </summary>
	public enum ContestCompoundPrize : int
	{
		NONE = 0,
		CARD = 1,
		PACK = 2,
		TOKEN = 3,
		SPIN = 4,
	}
	
	/// <summary>
	/// As a struct its default has errorCode 0 and a null status.
	/// </summary>
	public struct ContestResponseType
	{
		public Int32	errorCode;
		public string	status;
	}
	
	/// <summary>
	/// In a default instance winners is null, not an empty array, so check it before iterating.
	/// </summary>
	public struct ContestWinnersType
	{
		public Int32                    errorCode;
		public ContestWinnerEntry[]		winners;
	}
}
