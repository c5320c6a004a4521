/*
 * Defines integer codes for achievements and badge levels as constants on one class, with no logic
 * of its own. Achievement IDs come in blocks of 32 per category, so each category starts at 1, 33,
 * 65, 97 and so on. For any ID, (id - 1) / 32 gives its block index; for example (129 - 1) / 32 =
 * 4 for the monks group. Badge levels are multiples of 2^28, which keeps them in bits 28 to 30,
 * above every achievement ID here.
 */
using System.Xml.Serialization;


namespace CommonTypes
{
    public class Achievements
    {
        // Badge Levels
        public const int IRON = 0;
        /// <summary>
        /// SILVER is 1 &lt;&lt; 28, IRON is zero, and each level below is a further multiple of
        /// 268435456.
        /// </summary>
        public const int SILVER = 268435456;
        public const int GOLD = 536870912;
        public const int DIAMOND = 1073741824;
        /// <summary>
        /// DIAMOND is 4 &lt;&lt; 28 and DIAMOND2 is 5 &lt;&lt; 28; no constant here uses 3 &lt;&lt;
        /// 28 (805306368).
        /// </summary>
        public const int DIAMOND2 = 1342177280;
        public const int DIAMOND3 = 1610612736;
        /// <summary>
        /// SAPPHIRE is 7 &lt;&lt; 28, the largest such multiple that is still a positive int, since
        /// 8 &lt;&lt; 28 exceeds int.MaxValue.
        /// </summary>
        public const int SAPPHIRE = 1879048192;

        // ATTACKING	
        public const int ATTACKING_WOLVES_PROTECTOR = 1;
        /// <summary>
        /// Attacking IDs run from 1 to 16 with no gaps, inside the first block of 32.
        /// </summary>
        public const int ATTACKING_BANDITS_LAW_BRINGER = 2;
        public const int ATTACKING_TROOPS_WARRIOR = 3;
        public const int ATTACKING_WOLFLAIRS_WOLF_HUNTER = 4;
        public const int ATTACKING_BANDITCAMPS_WEREGILD = 5;
        public const int ATTACKING_RATSCASTLE_RATTY_LOST_AGAIN = 6;
        public const int ATTACKING_SNAKESCASTLE_SNAKES_DOWNFALL = 7;
        public const int ATTACKING_PIGSCASTLE_SQUEALPIGGY = 8;
        public const int ATTACKING_WOLFSCASTLE_WOLFBANE = 9;
        public const int ATTACKING_FLAGS_FLAG_RAIDER = 10;
        public const int ATTACKING_RAZE_FIRESTARTER = 11;
        public const int ATTACKING_CAPTURE_CONQUEROR = 12;
        public const int ATTACKING_PILLAGE_VIKING = 13;
        public const int ATTACKING_RANSACK_VANDAL = 14;
        public const int ATTACKING_PALADINCASTLE_EVILLORD = 15;
        public const int ATTACKING_TREASURESCASTLE_TREASUREHUNTER = 16;

        // DEFENDING		
        public const int DEFENDING_SURVIVEATTACKS_CANT_TOUCH_ME = 33;
        /// <summary>
        /// The defending block starts at 33 (1 + 32), the first ID of the second block of 32.
        /// </summary>
        public const int DEFENDING_SURVIVEARMYSIZE_DEFENSIVE_MASTER = 34;
        public const int xxDEFENDING_REINFORCEMENTDEFEMD_HELPING_HAND = 35;
        public const int xxDEFENDING_SURVIVETROOPSDAILY_ROCKHARD = 36;
        public const int DEFENDING_KILLATTACKS_VANQUISHER = 37;

        // CASTLE		
        public const int CASTLE_FIREBALLISTAS_BALLISTA_CRAZY = 65;
        public const int CASTLE_POUROIL_FEEL_THE_HEAT = 66;
        public const int CASTLE_STAKE_TRAPS_DEATHTRAP = 67;

        // VILLAGE		
        public const int VILLAGE_HOPSFARM_HEAVY_DRINKER = 97;
        public const int VILLAGE_FOODFARMS_GLUTTON = 98;
        public const int VILLAGE_GARDENS_GARDENER = 99;
        public const int VILLAGE_GOLD_MISER = 100;
        public const int VILLAGE_SENDGOODS_CHARITY = 101;

        // MONKS		
        public const int MONKS_CUREDISEASE_HEALER = 129;
        public const int MONKS_INTERDICT_PEACEBRINGER = 130;
        public const int MONKS_INFLUENCE_DIPLOMAT = 131;

        // SCOUTING		
        public const int SCOUTING_SCOUTRESOURCES_HORSE_MASTER = 161;
        public const int SCOUTING_UNCOVERSTASHES_LIGHTNING_SPEED = 162;
        public const int SCOUTING_PACKETSRETREIVED_MASTER_FORAGER = 163;

        // FACTIONS		
        public const int FACTIONS_GLORYROUND_GLORY_STAR = 193;
        public const int FACTIONS_CONTROLAREA_KINGS_KIN = 194;
        public const int FACTIONS_SAMEFACTION_LOYAL_MEMBER = 195;

        // RESEARCH		
        public const int RESEARCH_BRANCHES_GENIUS = 225;
        public const int RESEARCH_COMPLETED_LEARNED_SCHOLAR = 226;

        // MARKET		
        public const int MARKET_MAKEGOLD_STOCKBROKER = 257;

        // BANQUETING		
        public const int BANQUETING_NUMTYPES_FINE_DINING = 289;
        public const int BANQUETING_HONOUR_BANQUET_KING = 290;

        // LEADERBOARD		
        public const int LEADERBOARD_POSITION_FAME = 321;

        // PARISH		
        public const int PARISH_DONATEPACKETS_TEAM_PLAYER = 353;
        public const int PARISH_PLACEBUILDINGS_SKILLED_RULER = 354;

        // BADGEOFOFFICE		
        public const int BADGEOFOFFICE_STEWARD_OFFICER = 385;
        public const int BADGEOFOFFICE_COUNTY_HIGH_OFFICER = 386;
        public const int BADGEOFOFFICE_PROVINCE_MIGHTY_RULER = 387;
        /// <summary>
        /// Each group's IDs stay below the start of the next block; this last group begins at 385 =
        /// 1 + 12 × 32.
        /// </summary>
        public const int BADGEOFOFFICE_COUNTRY_LIONHEART = 388;
    }
}
