/*
 * Declares shared enumerations for avatar colouring, gender and item slots, button states, the
 * game's resource kinds and centroid types. None of them sets explicit values, so each member's
 * number is its position in the list, and inserting or reordering members shifts the number of
 * every later one.
 */
namespace Kingdoms
{
	public enum AvatarColourGroup
	{
        	/// <summary>
        	/// NONE comes last here, as it does in AvatarGender and AvatarItemType, so its value
        	/// equals the count of the real members before it: 5, 2 and 13 respectively.
        	/// </summary>
        	NORMAL	,
	NATURAL	,
	SKIN	,
	HAIR	,
	METAL 	,
    NONE	,
	}

    public enum AvatarGender { MALE, FEMALE, NONE };
    public enum AvatarItemType
    {
        ARMS, FACE, FEET, FLOOR, HAIR, HANDS, HEAD, LEGS, SHOULDERS, TABARD, TORSO, WEAPON, BODY, NONE
    };

	
	
	public enum BtnState
	{
		Inactive,
		Normal,
		MouseOver,
		Pushed
	}

#region "GameResource"
    /// <summary>
    /// GameResource mixes counters, tokens, player stats, castle goods, troops and titles in one
    /// list; NONE is 0, the enum default, so an unset field reads as NONE.
    /// </summary>
    public enum GameResource
    {
        NONE,
        MAIL,
        REPORTS,
        ATTACKS,

        //rando stores token
        SHIELD_CHARGE,

        //spins on the wheel
        TREASURE_SPIN_TIER1,
        TREASURE_SPIN_TIER2,
        TREASURE_SPIN_TIER3,
        TREASURE_SPIN_TIER4,
        TREASURE_SPIN_TIER5,

        PREMIUM_TOKEN,
        PREMIUM_IN_PLAY,

        //unopened cards,
        CARD_PACKS,
        XMAS_SPIN_TIER1,
        XMAS_SPIN_TIER2,
        XMAS_SPIN_TIER3,

        //player stats
        RANK,
        HONOUR,
        HONOUR_MULTIPLIER,
        GOLD,
        FAITHPOINTS,
        POLITICS_UNLOCKS,
        TECH_UNLOCKS,
        CURRENT_RESEARCH,
        RESEARCH,
        RESEARCH_QUEUE,

        /// <summary>
        /// The numbered research queue entries follow RESEARCH_QUEUE directly, so RESEARCH_QUEUE1
        /// through RESEARCH_QUEUE5 have consecutive values.
        /// </summary>
        RESEARCH_QUEUE1,

        RESEARCH_QUEUE2,

        RESEARCH_QUEUE3,

        RESEARCH_QUEUE4,

        RESEARCH_QUEUE5,

        RESEARCH_POINTS,
        VOTES,
        FLAGS,
        GLORY_POINTS,
        FACTION_MEMBERS,

        //castle resources
        WOOD,
        STONE,
        PITCH,
        IRON,

        TOTAL_FOOD,
        APPLES,
        CHEESE,
        MEAT,
        VEGETABLES,
        BREAD,
        FISH,
        ALE,


        POPULARITY,
        POPULATION_CHANGE,
        TIME,

        IDLE_VILLAGERS,
        TOTAL_VILLAGERS,
        BED_CAPACITY,

        VENISON,
        FURNITURE,
        METALWARE,
        CLOTHING,
        WINE,
        SALT,
        SPICES,
        SILK,
        BOWS,
        PIKES,
        ARMOUR,
        SWORDS,
        CATAPULTS,
        CASTLE_ENCLOSED,
        NATURAL_DEFENCES,
        GUARDHOUSE_CAPACITY,
        SMELTER_CAPACITY,
        ARMY_CAPACITY,
        UNIT_SPACE,
        PEASANT_TROOPS,
        ARCHER_TROOPS,
        PIKEMEN_TROOPS,
        SWORDSMEN_TROOPS,
        CATAPULT_TROOPS,
        CAPTAINS,

        IDLE_SCOUTS,
        IDLE_MERCHANTS,
        IDLE_MONKS,

        IDLE_TROOPS,

        TOTAL_SCOUTS,
        TOTAL_MERCHANTS,
        TOTAL_TROOPS,

        DISCARD_PILE,
        CARDPOINTS,
        CROWNS,

        REAL_CURRENCY,

        WHEEL_SPINS,

        TITLE_STEWARD,
        TITLE_SHERIFF,
        TITLE_GOVERNOR,
        TITLE_KING,
        VILLAGES,

    }
#endregion
/// <summary>
/// A plain four-member enum with no explicit values, so BARYCENTRE is 0 and is the default.
/// </summary>
public enum CentroidTypes {BARYCENTRE,MASS,BOUNDINGBOX, FIRSTPOINT} 
}
