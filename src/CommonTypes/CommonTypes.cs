/*
 * Serializable data classes carry end-of-world statistics, kill-streak, world-info and
 * achievement-progress results, and the return types derive from Common_ReturnData. TradingCalcs
 * holds static pricing rules that read trader capacity and trading-post tier settings from a
 * WorldData instance and keep no state of their own, so they can be called in any order. Buy price
 * comes from the three-argument calcGoldCost, which the four-argument overload averages across a
 * level change and calcSellCost cuts by a fifth.
 */
using System;
using System.Xml.Serialization;
using System.Security;

namespace CommonTypes
{
	/// <summary>
	/// Fields without initializers start at zero or null; endTime, winningFaction and
	/// winnerUsername start at DateTime.MinValue, -1 and an empty string until assigned.
	/// </summary>
	[Serializable]
	public class EndOfTheWorldStats_data
	{
		public int numCaptures;
		public int numRazes;
		public int numTradesSent;
		public int numMarketTransfers;
		public int numAttacks;
		public int numScouts;
		public double numGoodsPillaged;
		public int numBuildingsRansacked;
		public int gloryGained;
		public int numWolvesKilled;
		public int numBanditsKilled;
		public int numAITroopsKilled;
		public int numStashesUncovered;
		public int winningHouse;
		public int winningUser;
		public AvatarData m_avatarData;
		public DateTime endTime = DateTime.MinValue;
		public int winningFaction = -1;
		public string winnerUsername = string.Empty;
	}
	/// <summary>
	/// The same stats class is carried twice, once in globalData and once in yourData.
	/// </summary>
	[Serializable]
	public class EndOfTheWorldStats_ReturnType : Common_ReturnData
	{
		public EndOfTheWorldStats_data globalData;
		public EndOfTheWorldStats_data yourData;
	}
	[Serializable]
	public class GetKillStreakData_ReturnType : Common_ReturnData
	{
		public int killStreakCount;
		public int killStreakPoints;
		/// <summary>
		/// Holds DateTime.MinValue until assigned.
		/// </summary>
		public DateTime killStreakExpiry = DateTime.MinValue;
	}
	
	[Serializable]
	public class WorldInfoData
	{
		public int worldID;
		public int daysOld;
		public int age;
		public int housesInGlory;
		public int activePlayers;
	}
	
	/// <summary>
	/// Holds one int counter per achievement, each named for the achievement it tracks.
	/// </summary>
	[Serializable]
	public class AchievementProgress_ReturnType : Common_ReturnData
	{
		public int ATTACKING_WOLVES_PROTECTOR;
		public int ATTACKING_BANDITS_LAW_BRINGER;
		public int ATTACKING_BANDITCAMPS_WEREGILD;
		public int ATTACKING_RAZE_FIRESTARTER;
		public int ATTACKING_CAPTURE_CONQUEROR;
		public int ATTACKING_PILLAGE_VIKING;
		public int ATTACKING_RANSACK_VANDAL;
		public int DEFENDING_KILLATTACKS_VANQUISHER;
		public int SCOUTING_PACKETSRETREIVED_MASTER_FORAGER;
		public int RESEARCH_COMPLETED_LEARNED_SCHOLAR;
		public int MARKET_MAKEGOLD_STOCKBROKER;
		public int ATTACKING_WOLFLAIRS_WOLF_HUNTER;
		public int ATTACKING_RATSCASTLE_RATTY_LOST_AGAIN;
		public int ATTACKING_SNAKESCASTLE_SNAKES_DOWNFALL;
		public int ATTACKING_PIGSCASTLE_SQUEALPIGGY;
		public int ATTACKING_WOLFSCASTLE_WOLFBANE;
		public int ATTACKING_PALADINCASTLE_EVILLORD;
		public int ATTACKING_TREASURESCASTLE_TREASUREHUNTER;
		public int ATTACKING_FLAGS_FLAG_RAIDER;
		public int ATTACKING_TROOPS_WARRIOR;
		public int CASTLE_FIREBALLISTAS_BALLISTA_CRAZY;
		public int CASTLE_POUROIL_FEEL_THE_HEAT;
		public int CASTLE_STAKE_TRAPS_DEATHTRAP;
		public int MONKS_CUREDISEASE_HEALER;
		public int MONKS_INFLUENCE_DIPLOMAT;
		public int MONKS_INTERDICT_PEACEBRINGER;
		public int BANQUETING_HONOUR_BANQUET_KING;
		public int SCOUTING_UNCOVERSTASHES_LIGHTNING_SPEED;
		public int SCOUTING_SCOUTRESOURCES_HORSE_MASTER;
		public int PARISH_PLACEBUILDINGS_SKILLED_RULER;
		public int PARISH_DONATEPACKETS_TEAM_PLAYER;
		public int VILLAGE_SENDGOODS_CHARITY;
	}
	
	/// <summary>
	/// Declares no members, so it carries only what Common_ReturnData defines.
	/// </summary>
	[Serializable]
	public class XXX_ReturnType : Common_ReturnData
	{
	}
	
	public class TradingCalcs {
		public const int CAPITAL_CHURCH_FAITHPOINTS_PER_LEVEL_PER_DAY = 6;
		
		// calculate the cost to buy a load/level of Goods for a given Level
		//   trip down and up should be equal cost.
		public static int calcGoldCost(WorldData worldData, int storedLevel, int buildingType, int newStoredLevel)
		{
			int goldCost = calcGoldCost(worldData, storedLevel, buildingType);
			
			// With equal levels the single-level cost is returned unchanged.
			if( storedLevel != newStoredLevel ) {
				int tmpCost = calcGoldCost(worldData, newStoredLevel, buildingType);
				
				// Putting the smaller cost first means the two levels can be passed in either
				// order and give the same result.
				if( goldCost > tmpCost ) {
					int tmpI = goldCost;
					goldCost = tmpCost;
					tmpCost = tmpI;
				}
				
				// Gives the midpoint rounded toward the lower cost, e.g. costs 147 and 150 give 1
				// + 147 = 148.
				goldCost = (tmpCost - goldCost)/2 + goldCost;
			}
			return goldCost;
		}
		public static int calcGoldCost(WorldData worldData, int storedLevel, int buildingType)
		{
			double GoldPower = 1.5d; //defaults
			int GoldConstant = 1000;
			int traderCapacity = worldData.traderCarryingLevels[buildingType];
			
			double a = (double)GoldPower;  
			double b = 1.0/GoldConstant;  
			double c = -(double)storedLevel/(double)traderCapacity;  

			// Xq is the positive root, rounded up, of 0.001x² + 1.5x = storedLevel/traderCapacity,
			// so more stock lowers the price. For a ratio of 100 the root is 63.94, Xq is 64, and
			// the raw cost is 237.
			double Xq = Math.Ceiling((Math.Sqrt(System.Math.Pow(a,2) - (4*b*c)) - a)/(2*b));  
			int goldCost = (int)(301 - Xq);  
			
			// After clamping to 2..300 the cost is halved and then raised by a quarter, giving
			// 1..187. An empty store (Xq 0, raw 301) gives 300, then 150, then 187; the raw 237
			// above gives 118, then 147.
			if( goldCost < 2 ) {
				goldCost = 2;
			}
			if( goldCost > 300 ) {
				goldCost = 300;
			}

			goldCost = goldCost / 2;
				
			goldCost = goldCost + goldCost / 4;
			
			return goldCost;
		}
		/// <summary>
		/// Always returns 0, whatever world or building type is given.
		/// </summary>
		public static int calcStartingLevels(WorldData worldData, int buildingType)
		{
			return 0;
		}
		public static int calcMaxLevel(WorldData worldData, int buildingType)
		{
			double TradingPost_Scalar = 1d;
			int TradingPost_Divider = 1;
			int traderCapacity = worldData.traderCarryingLevels[buildingType];
			// The first threshold the capacity reaches picks the tier; scalars are stored in
			// tenths, so a stored 15 means 1.5.
			if (traderCapacity >= 1000) {
				TradingPost_Scalar = worldData.TradingPost_1000_Scalar / 10d;
				TradingPost_Divider = worldData.TradingPost_1000_Divider;
			}
			else if (traderCapacity >= 500) {
				TradingPost_Scalar = worldData.TradingPost_500_Scalar / 10d;
				TradingPost_Divider = worldData.TradingPost_500_Divider;
			}
			else if (traderCapacity >= 100) {
				TradingPost_Scalar = worldData.TradingPost_100_Scalar / 10d;
				TradingPost_Divider = worldData.TradingPost_100_Divider;
			}
			else if (traderCapacity >= 50) {
				TradingPost_Scalar = worldData.TradingPost_50_Scalar / 10d;
				TradingPost_Divider = worldData.TradingPost_50_Divider;
			}
			else if (traderCapacity >= 20) {
				TradingPost_Scalar = worldData.TradingPost_20_Scalar / 10d;
				TradingPost_Divider = worldData.TradingPost_20_Divider;
			}
			else if (traderCapacity >= 10) {
				TradingPost_Scalar = worldData.TradingPost_10_Scalar / 10d;
				TradingPost_Divider = worldData.TradingPost_10_Divider;
			}
			else {
				TradingPost_Scalar = worldData.TradingPost_1_Scalar / 10d;
				TradingPost_Divider = worldData.TradingPost_1_Divider;
			}
			
			// find out how much storage X trading places can have
			const double SOME_FUNKY_CONSTANT = 1000f;
			// Storage is (scalar × 1000 + 1,000,000 / divider) × capacity, cut to an int. For
			// example, capacity 100, scalar 1.5 and divider 1000 give (1500 + 1000) × 100 =
			// 250000.
			int tmp = (int)(((double)TradingPost_Scalar * SOME_FUNKY_CONSTANT + SOME_FUNKY_CONSTANT * SOME_FUNKY_CONSTANT / TradingPost_Divider) * traderCapacity);
			
			return tmp;
		}
		
		public static int calcSellCost(WorldData worldData, int storedLevel, int buildingType)
		{
			// Passing the same level twice skips the averaging, so this is the plain single-level
			// cost.
			int cost = calcGoldCost(worldData, storedLevel, buildingType, storedLevel);
			return calcSellCost(worldData, cost);
		}
		public static int calcSellCost(WorldData worldData, int buyCost)
		{
			// Integer division takes off a fifth rounded down, so 187 sells for 150; a zero or
			// negative buy cost gives 0.
			if( buyCost > 0 ) {
				buyCost = buyCost - buyCost / 5; // sell for 20% less
				return buyCost;
			}
			return 0;
		}
		
		public static int adjustInterdictionCostByTargetRank(int basePoints, int targetRank, bool secondAgeWorld) {
			targetRank ++;  // ranks are given as ID - 1
			
			if(targetRank <= 15) { return basePoints;
			} else {
				if(!secondAgeWorld) {
					return basePoints + (targetRank-15)*10; //Age I
				} else {
					return basePoints + (targetRank-15)*20; //Age II
				}
			}
		}
	}
}
