/*
 * Gives each kind of wheel reward an integer code and pairs one code with an amount in a
 * serializable object. The codes are plain int constants, so a WheelReward stores and compares
 * them as raw numbers.
 */
using UnityEngine;

namespace CommonTypes
{
	/// <summary>
	/// Only constants live here. Codes below 200 name single resources, and codes from 200 up name
	/// currencies, points, card packs, spins and individual cards.
	/// </summary>
	public class WheelRewardTypes
	{
		/// <summary>
		/// Zero is the only code outside both ranges.
		/// </summary>
		public const int NO_REWARD = 0;
		/// <summary>
		/// Resource codes run from 6 to 33 but are neither contiguous nor in declaration order; for
		/// example BREAD is 14 while CHEESE is 17.
		/// </summary>
		public const int RESOURCE_WOOD = 6;
		public const int RESOURCE_STONE = 7;
		public const int RESOURCE_IRON = 8;
		public const int RESOURCE_PITCH = 9;
		public const int RESOURCE_ALE = 12;
		public const int RESOURCE_APPLES = 13;
		public const int RESOURCE_MEAT = 16;
		public const int RESOURCE_CHEESE = 17;
		public const int RESOURCE_BREAD = 14;
		public const int RESOURCE_VEG = 15;
		public const int RESOURCE_FISH = 18;
		
		/// <summary>
		/// Weapon, siege and luxury goods share the same numeric space as the food and raw
		/// materials above.
		/// </summary>
		public const int RESOURCE_BOWS = 29;
		public const int RESOURCE_PIKES = 28;
		public const int RESOURCE_SWORDS = 30;
		public const int RESOURCE_ARMOUR = 31;
		public const int RESOURCE_CATAPULTS = 32;
		public const int RESOURCE_VENISON = 22;
		public const int RESOURCE_FURNITURE = 21;
		public const int RESOURCE_CLOTHES = 19;
		public const int RESOURCE_METALWARE = 26;
		public const int RESOURCE_WINE = 33;
		public const int RESOURCE_SALT = 23;
		public const int RESOURCE_SPICES = 24;
		public const int RESOURCE_SILK = 25;
		
		/// <summary>
		/// From here codes start at 200, well clear of the resource values.
		/// </summary>
		public const int GOLD = 200;
		public const int HONOUR = 201;
		public const int FAITHPOINTS = 202;
		public const int CARD_POINTS = 203;
		
		/// <summary>
		/// Each card pack kind has its own code rather than a base code plus an offset.
		/// </summary>
		public const int CARD_PACKS_RANDOM = 204;
		public const int CARD_PACKS_FOOD = 205;
		public const int CARD_PACKS_ARMY = 206;
		public const int CARD_PACKS_INDUSTRY = 207;
		public const int CARD_PACKS_DEFENSE = 208;
		
		public const int RESEARCH_POINTS = 209;
		
		public const int FREE_SPIN = 210;
		
		public const int CARD_PACKS_ALL = 211;
		
		/// <summary>
		/// Individual card rewards start at 212, directly after CARD_PACKS_ALL.
		/// </summary>
		public const int CARD_BASIC_CHIVALRY = 212;
		public const int CARD_MED_WOOD_HAUL = 213;
		public const int CARD_MED_APPLE_HAUL = 214;
		public const int CARD_SMALL_BOW_HAUL = 215;
		public const int CARD_MED_DAIRY_HAUL = 216;
		public const int CARD_MED_STONE_HAUL = 217;
		public const int CARD_SMALL_ARMOUR_HAUL = 218;
		public const int CARD_SMALL_PIKE_HAUL = 219;
		
		public const int CARD_ADVANCED_CHIVALRY = 220;
		
		public const int CARD_EXPERT_CHIVALRY = 221;

		/// <summary>
		/// NOTHING has its own code, 222, separate from NO_REWARD's 0, so a check against one value
		/// does not match the other.
		/// </summary>
		public const int NOTHING = 222;
		
		public const int CARD_PACKS_SUPER_RANDOM = 223;
		public const int CARD_ULTIMATE_RANDOM_PACK = 224;
		public const int CARD_MERCENCARIES_PEASANTS_SMALL = 225;
		public const int CARD_CASTLE_DESIGNER = 226;
		public const int CARD_LARGE_WOOD_HAUL = 227;
		public const int CARD_LARGE_DAIRY_HAUL = 228;
		public const int CARD_SMALL_IRON_HAUL = 229;
		public const int CARD_MASTER_MASON = 230;
		public const int CARD_LARGE_STONE_HAUL = 231;
		public const int CARD_MERCENARIES_ARCHERS_MEDIUM = 232;
		public const int CARD_MASONRY_TEAM = 233;
		public const int CARD_MASTER_CASTLE_DESIGNER = 234;
		public const int CARD_MERCENARIES_ARCHERS_LARGE = 235;
		public const int CARD_ARAB_STALLIONS = 236;
		public const int CARD_MERCENARIES_PIKEMEN_MEDIUM = 237;
		public const int CARD_MERCENARIES_SWORDSMEN_MEDIUM = 238;
		public const int CARD_EXPERT_MASONS = 239;
		public const int CARD_MERCENARIES_ARCHERS_VERY_LARGE = 240;
		public const int CARD_EXPERT_CASTLE_DESIGNER = 241;
		public const int CARD_MERCENARIES_PIKEMEN_LARGE = 242;
		public const int CARD_MERCENARIES_ARCHERS_SMALL = 243;
		public const int CARD_INSTANT_WOODCUTTERS_HUT = 244;
		public const int CARD_LARGE_IRON_HAUL = 245;
		public const int CARD_INSTANT_STONE_QUARRY = 246;
		public const int CARD_SCOUTING_RANGE_EXPERT = 247;
		public const int CARD_LOGISTICS_EXPERT = 248;
		
		/// <summary>
		/// No constant uses 249; this block picks up again at 250.
		/// </summary>
		public const int CARD_ADVANCED_GUARD_HOUSES = 250;
		public const int CARD_EXPERT_OIL_POTS = 251;
		public const int CARD_MERCENARIES_SWORDSMEN_LARGE = 252;
		public const int CARD_INSTANT_FLETCHER = 253;
		public const int CARD_EXPERT_GUARD_HOUSES = 254;
		public const int CARD_MERCENARIES_CATAPULTS_VERY_LARGE = 255;
		public const int CARD_HOLY_ENVOY = 256;
	}
	
	/// <summary>
	/// The Serializable attribute lets Unity's serializer write and read the two public fields.
	/// </summary>
	[System.Serializable]
	public class WheelReward
	{
		/// <summary>
		/// Any int is accepted for either argument; nothing checks type against WheelRewardTypes or
		/// checks that amount is positive.
		/// </summary>
		public WheelReward(int type, int amount)
		{
			rewardType = type;
			rewardAmount = amount;
		}

		/// <summary>
		/// Expected to be one of the WheelRewardTypes codes.
		/// </summary>
		public int rewardType;
		/// <summary>
		/// The quantity of the reward named by rewardType.
		/// </summary>
		public int rewardAmount;
	}	
	
}
