namespace CommonTypes
{
	/// <summary>
	/// Report type codes. The numbers 97, 98 and 119 have no name here, so the set is not a dense
	/// range.
	/// </summary>
	public class ReportTypes
	{
		public const int REPORT_VILLAGE_ATTACK = 1;
		public const int REPORT_GOLD_RAID = 2;
		
		public const int REPORT_VILLAGE_ATTACKED = 3;
		public const int REPORT_GOLD_RAIDED = 4;
		
		public const int REPORT_PARISH_CAPTURED = 5;
		public const int REPORT_PARISH_LOST = 6;
		
		public const int REPORT_COUNTY_CAPTURED = 7;
		public const int REPORT_COUNTY_LOST = 8;
		
		public const int REPORT_PROVINCE_CAPTURED = 9;
		public const int REPORT_PROVINCE_LOST = 10;
		
		public const int REPORT_COUNTRY_CAPTURED = 11;
		public const int REPORT_COUNTRY_LOST = 12;
		
		public const int REPORT_VASSAL_SEND_RESOURCES = 13;
		public const int REPORT_TITHE_RECEIVED = 14;
		public const int REPORT_VASSAL_LOST = 15;
		public const int REPORT_LIEGELORD_LOST = 16;
		
		public const int REPORT_REINFORCEMENTS_ARRIVED = 17;
		public const int REPORT_REINFORCEMENTS_RETURNED = 18;
		public const int REPORT_REINFORCEMENTS_RETRIEVED = 19;
		public const int REPORT_RESEARCH_COMPLETE = 20;
		
		public const int REPORT_VILLAGE_SCOUT_ATTACK = 21;
		public const int REPORT_VILLAGE_SCOUT_ATTACKED = 22;
		public const int REPORT_VILLAGE_FORAGING = 23;
		
		public const int REPORT_BANDITCAMP_ATTACK = 24;
		public const int REPORT_WOLFCAMP_ATTACK = 25;
		
		public const int REPORT_VILLAGE_SCOUT_ATTACK_BANDIT_CAMP = 26;
		public const int REPORT_VILLAGE_SCOUT_ATTACK_WOLF_CAMP = 27;
		
		public const int REPORT_PARISH_ELECTION = 28;

		/// <summary>
		/// These ten codes run in the same order as SpyCommands: the report code is 29 plus the
		/// command, e.g. Castle2 (5) gives 34.
		/// </summary>
		public const int REPORT_SPY_PLAYER1 = 29;
		public const int REPORT_SPY_VILLAGE1 = 30;
		public const int REPORT_SPY_CASTLE1 = 31;
		public const int REPORT_SPY_ARMY1 = 32;
		public const int REPORT_SPY_VILLAGE2 = 33;
		public const int REPORT_SPY_CASTLE2 = 34;
		public const int REPORT_SPY_PLAYER2 = 35;
		public const int REPORT_SPY_CASTLE3 = 36;
		public const int REPORT_SPY_ARMY2 = 37;
		public const int REPORT_SPY_CASTLE4 = 38;
		public const int REPORT_SPY_COMMAND_FAILED = 39;
		public const int REPORT_SPY_COUNTER_COMMAND_NONE_FOUND = 40;
		/// <summary>
		/// Five counter-command results follow the none-found case in sequence, 41 to 45.
		/// </summary>
		public const int REPORT_SPY_COUNTER_COMMAND_1 = 41;
		public const int REPORT_SPY_COUNTER_COMMAND_2 = 42;
		public const int REPORT_SPY_COUNTER_COMMAND_3 = 43;
		public const int REPORT_SPY_COUNTER_COMMAND_4 = 44;
		public const int REPORT_SPY_COUNTER_COMMAND_5 = 45;
		
		public const int REPORT_VASSAL_REQUEST_REQUEST = 46;
		public const int REPORT_VASSAL_REQUEST_ACCEPT = 47;
		public const int REPORT_VASSAL_REQUEST_DECLINE = 48;
		public const int REPORT_VASSAL_REQUEST_REVOKED = 49;
		
		public const int REPORT_FACTION_INVITE = 50;
		
		public const int REPORT_PARISH_TAX_TAKEN = 51;
		
		public const int REPORT_PARISH_CAPTURED_BY_FORCE = 52;
		
		public const int REPORT_COUNTY_ELECTION = 53;
		
		/// <summary>
		/// The rat, snake, pig and wolf groups keep that same order in every block of four below,
		/// e.g. 54..57 and 58..61.
		/// </summary>
		public const int REPORT_VILLAGE_SCOUT_ATTACK_AI_CASTLE_RAT = 54;
		public const int REPORT_VILLAGE_SCOUT_ATTACK_AI_CASTLE_SNAKE = 55;
		public const int REPORT_VILLAGE_SCOUT_ATTACK_AI_CASTLE_PIG = 56;
		public const int REPORT_VILLAGE_SCOUT_ATTACK_AI_CASTLE_WOLF = 57;
		
		public const int REPORT_AI_CASTLE_ATTACK_RAT = 58;
		public const int REPORT_AI_CASTLE_ATTACK_SNAKE = 59;
		public const int REPORT_AI_CASTLE_ATTACK_PIG = 60;
		public const int REPORT_AI_CASTLE_ATTACK_WOLF = 61;
		
		public const int REPORT_VILLAGE_ATTACKED_BY_RAT = 62;
		public const int REPORT_VILLAGE_ATTACKED_BY_SNAKE = 63;
		public const int REPORT_VILLAGE_ATTACKED_BY_PIG = 64;
		public const int REPORT_VILLAGE_ATTACKED_BY_WOLF = 65;
		
		public const int REPORT_MONK_INFLUENCE = 66;
		public const int REPORT_MONK_RESTORATION = 67;
		public const int REPORT_MONK_INTERDICTS = 68;
		public const int REPORT_MONK_INQUISITION = 69;
		public const int REPORT_MONK_EXCOMMUNICATION = 70;
		public const int REPORT_MONK_ABSOLUTION = 71;
		public const int REPORT_MONK_BLESSING = 72;

		public const int REPORT_TRADE_RECEIVED = 73;
	
		public const int REPORT_PROVINCE_ELECTION = 74;
		public const int REPORT_COUNTRY_ELECTION = 75;
		
		public const int REPORT_CARD_EXPIRE = 76;
		public const int REPORT_CARD_INSTANT = 77;
		public const int REPORT_TRADE_AUTO_SENT = 78;
		
		public const int REPORT_VILLAGE_ATTACKED_BY_THE_ENEMY = 79;
		public const int REPORT_ENEMY_WARNING_ARRIVE = 80;
		public const int REPORT_ENEMY_FIRST_ATTACK = 81;
		public const int REPORT_ENEMY_NORMAL_ATTACK = 82;
		public const int REPORT_ENEMY_PREFINAL_ATTACK = 83;
		public const int REPORT_ENEMY_FINAL_ATTACK = 84;
		public const int REPORT_ENEMY_LEAVE_MAP = 85;
		public const int REPORT_ENEMY_DIPLOMACY = 86;
		
		public const int REPORT_VILLAGE_DIPLOMACY_RAT = 87;
		public const int REPORT_VILLAGE_DIPLOMACY_SNAKE = 88;
		public const int REPORT_VILLAGE_DIPLOMACY_PIG = 89;
		public const int REPORT_VILLAGE_DIPLOMACY_WOLF = 90;
		
		public const int REPORT_MONK_EXCOMMUNICATION_INCOMING = 91;
		
		public const int REPORT_ACHIEVEMENT = 92;
		
		public const int REPORT_BUYVILLAGE_SUCCESS = 93;
		public const int REPORT_BUYVILLAGE_FAIL_GOLD = 94;
		public const int REPORT_BUYVILLAGE_FAIL_ALREADY_BOUGHT = 95;
		public const int REPORT_BUYVILLAGE_FAIL_OWN_TOO_MANY = 96;
		
		public const int REPORT_CARD_USED = 99;
		
		public const int REPORT_QUEST_COMPLETE = 100;
		public const int REPORT_QUEST_FAILED = 101;

		public const int REPORT_SPINS = 102;


		public const int REPORT_MONK_ABSOLUTION_INCOMING = 103;
		public const int REPORT_MONK_INQUISITION_INCOMING = 104;
		public const int REPORT_MONK_INTERDICTS_INCOMING = 105;
		public const int REPORT_MONK_INTERDICTS_ENDED = 106;

		public const int REPORT_FACTION_MEMBER_JOIN = 107;
		public const int REPORT_FACTION_MEMBER_LEAVE = 108;
		public const int REPORT_FACTION_MEMBER_DISMISSED = 109;
		public const int REPORT_FACTION_PROMOTED = 110;
		public const int REPORT_FACTION_DEMOTED = 111;
		public const int REPORT_FACTION_RELATIONSHIP_CHANGE = 112;
		public const int REPORT_FACTION_HOUSE_CHANGE = 113;
		public const int REPORT_FACTION_HOUSE_RELATIONSHIP_CHANGE = 114;
		public const int REPORT_FACTION_APPLICATION = 115;
		public const int REPORT_FACTION_APPLICATION_ACCEPTED = 116;
		public const int REPORT_FACTION_APPLICATION_REJECTED = 117;
		public const int REPORT_FACTION_MEMBER_BEEN_DISMISSED = 118;
		public const int REPORT_FACTION_GLORY_OBTAINED = 120;

		public const int REPORT_VILLAGE_SCOUT_ATTACK_AI_CASTLE_SMALL_PALADIN = 121;
		public const int REPORT_VILLAGE_SCOUT_ATTACK_AI_CASTLE_MEDIUM_PALADIN = 122;
		public const int REPORT_AI_CASTLE_ATTACK_SMALL_PALADIN = 123;
		public const int REPORT_AI_CASTLE_ATTACK_MEDIUM_PALADIN = 124;
		public const int REPORT_AI_CASTLE_ATTACK_TREASURE_CASTLE = 125;
		public const int REPORT_VILLAGE_SCOUT_ATTACK_AI_TREASURE_CASTLE = 126;

		public const int REPORT_VILLAGELOST = 127;
		public const int REPORT_VILLAGELOST_ABANDONED = 128;
		public const int REPORT_AI_RAZE_SPIN_PRIZE = 129;
		public const int REPORT_FORAGE_SPIN_PRIZE = 130;
		public const int REPORT_AI_RAZE_SPIN_PRIZE_CAPTURE = 131;
		public const int REPORT_AI_CASTLE_ATTACK_ROYAL_TOWER = 132;
		public const int REPORT_VILLAGE_SCOUT_ATTACK_AI_ROYAL_TOWER = 133;
		public const int REPORT_ROYAL_TOWER_GAINED = 134;
		public const int REPORT_ROYAL_TOWER_LOST = 135;
		public const int REPORT_PLAYER_HERETIC_RAZE_SPIN_PRIZE = 136;
		
		
		
		
	}
}
