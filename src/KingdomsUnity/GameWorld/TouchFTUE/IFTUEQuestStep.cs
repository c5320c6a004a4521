/*
 * Declares the completion check that an advisor quest step must answer, and the fixed integer
 * reward IDs the advisor quests claim from the server. The IDs run from 1 to 33 with no gaps or
 * repeats.
 */
namespace KingdomsUnity.GameWorld.TouchFTUE
{
	/// <summary>
	/// One step of an advisor quest.
	/// </summary>
	public interface IFTUEQuestStep
	{
		/// <summary>
		/// Each step answers this itself; nothing here says when or how often it is asked.
		/// </summary>
		bool isComplete();
	}

	/// <summary>
	/// The reward each advisor quest claims from the server; a claimed ID is kept in the completed
	/// quests list.
	/// </summary>
	public static class FTUERewardIDs
	{
		/// <summary>
		/// Because a claimed ID is kept in the completed quests list, each value must stay unique
		/// and unchanged. A new reward needs an unused number, or it would be taken as already
		/// claimed.
		/// </summary>
		public const int BUILD_STARTER_APPLE_ORCHARD = 1;
		public const int BUILD_STARTER_SAWYER = 2;
		public const int BUILD_STARTER_QUARRY = 3;
		public const int BUILD_STARTER_LUMBER_MILL = 4;
		public const int BUILD_STARTER_MASON = 5;
		public const int BUILD_STARTER_WELL = 6;
		public const int BUILD_STARTER_WELL_LVL2 = 7;
		public const int BUILD_STARTER_WINDMILL = 8;
		public const int BUILD_STARTER_BAKERY = 9;
		public const int BUILD_STARTER_POPULARITY_SETTING = 10;
		public const int BUILD_STARTER_ARMOURER = 11;
		public const int BUILD_STARTER_BARRACKS = 12;
		public const int BUILD_STARTER_ARMOURY = 13;
		public const int BUILD_STARTER_SHIPYARD = 14;
		public const int BUILD_STARTER_MARKET = 15;
		public const int RESEARCH_STARTER_ADV_FARMING = 16;
		public const int RESEARCH_STARTER_SMITHERY = 17;
		public const int RESEARCH_STARTER_MASONRY = 18;
		public const int RESEARCH_STARTER_BULDING_DESIGN = 19;
		public const int RESEARCH_STARTER_BUILDING_REPAIR = 20;
		public const int RESEARCH_STARTER_BRICK_MAKING = 21;
		public const int RESEARCH_STARTER_SLOW_BURN = 22;
		public const int RESEARCH_STARTER_CONSTRUCTION_TOOLS = 23;
		public const int RESEARCH_STARTER_CONSTRUCTION_TOOLS_LVL2 = 24;
		/// <summary>
		/// From here on the IDs are for rank-ups and other actions, not for buildings or research.
		/// </summary>
		public const int PERFORM_RANKUP_DUKE = 25;
		public const int PERFORM_RECRUIT = 26;
		public const int SCOUT_STASH = 27;
		public const int PERFORM_RANKUP_REGENT = 28;
		public const int HOLD_BANQUET = 29;
		public const int SELL_TO_MARKET = 30;
		public const int PERFORM_RANKUP_PRINCE = 31;
		public const int PERFORM_RANKUP_DUCHESS = 32;
		public const int PERFORM_FACTION_APPLY = 33;
	}
}
