/*
 * Loads quest definitions from the embedded quests CSV resource into static lookup tables, pairing
 * each row with a fixed table that maps a text identifier to a numeric ID, group and type. loadCSV
 * is the single entry point: getNewQuestDef and the private constructor both call it first, and it
 * returns at once when questData already holds any entry. Parsing fills new local collections and
 * assigns them to the four public statics only after the whole text has been read, so a failure
 * partway leaves the previous contents in place. findID resolves column 1 against questMapping,
 * and getNum turns numeric columns into ints, defaulting to 0. The named constants repeat the
 * mapping's quest IDs and add a separate numbering of quest events.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace CommonTypes
{
	/// <summary>
	/// Holds only static state and nested types; the private constructor keeps code outside the
	/// class from creating instances.
	/// </summary>
	public class NewQuests
	{
		/// <summary>
		/// Constructing an instance only ensures the CSV has been loaded; there is no instance
		/// state to set up.
		/// </summary>
		private NewQuests()
		{
			NewQuests.loadCSV();
		}

		/// <summary>
		/// Parses the resource into questData, questOrder, questSortOrder and questHighestKnownID.
		/// Call it, or getNewQuestDef, before reading those statics directly, because until a
		/// successful load they hold their empty initial values.
		/// </summary>
		public static void loadCSV()
		{
			// A non-empty questData is the only "already loaded" marker. If the text yields no
			// accepted rows, or parsing throws, questData stays empty and every later call parses
			// the resource again.
			if (NewQuests.questData.Count != 0)
			{
				return;
			}
			// Built in locals so the public statics change only after a complete parse, never with
			// a half-filled table.
			global::System.Collections.SparseArray sparseArray = new global::System.Collections.SparseArray();
			List<int> list = new List<int>();
			// Indexed directly by quest ID, so it can hold IDs 0 to 999; the highest ID in
			// questMapping is 202.
			int[] array = new int[1000];
			// Starts at -1 so that questHighestKnownID stays -1 when no row is accepted.
			int num = -1;
			try
			{
				// Plain comma split: quoting isn't recognised, so a comma inside a field shifts
				// every later field one column to the right and misaligns the rewards.
				char[] separator = new char[1]
				{
					','
				};
				// The resource string is encoded to UTF-8 bytes so a StreamReader can hand it back
				// one line at a time.
				MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(Properties.Resources.quests));
				TextReader textReader = new StreamReader(stream);
				// The first two lines are discarded without being inspected, so data rows must
				// start on the third line.
				textReader.ReadLine();
				textReader.ReadLine();
				// Runs until ReadLine returns null at the end of the text; resetting text to empty
				// after each pass has no effect on the next read.
				for (string text = string.Empty; (text = textReader.ReadLine()) != null; text = string.Empty)
				{
					// A fresh definition per row; it is stored only if the row has enough fields
					// and its identifier is found in questMapping.
					NewQuests.NewQuestDefinition newQuestDefinition = new NewQuests.NewQuestDefinition();
					// Columns used: 1 is the identifier, 5 to 14 and 16 to 17 are numbers, and 15
					// is kept as text. Columns 0 and 2 to 4, and any past 17, are never read.
					string[] w = text.Split(separator);
					// Rows with fewer than five fields are skipped; fields 5 and 6 keep 0 when a
					// row is too short to hold them.
					if (w.Length < 5)
					{
						continue;
					}
					// Looks up column 1 in questMapping and copies ID, tag, group and type into
					// the definition. Example: a row whose column 1 is MILITARY_WOLF_HUNT_1 gets
					// ID 15, group 3 and questType 39.
					NewQuests.findID(w[1], newQuestDefinition);
					// ID 0 means no mapping entry matched, since every mapped ID is 1 or higher;
					// such rows are dropped before any number column is parsed.
					if (newQuestDefinition.ID == 0)
					{
						continue;
					}
					// getNum turns empty or unparseable cells into 0, so a bad cell can't be told
					// apart from a real zero.
					newQuestDefinition.parameter = w.Length > 5 ? NewQuests.getNum(w[5]) : 0;
					newQuestDefinition.reward_glory = w.Length > 6 ? NewQuests.getNum(w[6]) : 0;
					// Each later column is read only when the row reaches it; fields for columns
					// the row doesn't reach keep their default of 0, or an empty string for
					// reward_charges.
					if (w.Length > 7)
					{
						newQuestDefinition.reward_honour = NewQuests.getNum(w[7]);
					}
					if (w.Length > 8)
					{
						newQuestDefinition.reward_gold = NewQuests.getNum(w[8]);
					}
					if (w.Length > 9)
					{
						newQuestDefinition.reward_wood = NewQuests.getNum(w[9]);
					}
					if (w.Length > 10)
					{
						newQuestDefinition.reward_stone = NewQuests.getNum(w[10]);
					}
					if (w.Length > 11)
					{
						newQuestDefinition.reward_apples = NewQuests.getNum(w[11]);
					}
					if (w.Length > 12)
					{
						newQuestDefinition.reward_card_pack = NewQuests.getNum(w[12]);
					}
					if (w.Length > 13)
					{
						newQuestDefinition.reward_2day_premium = NewQuests.getNum(w[13]);
					}
					if (w.Length > 14)
					{
						newQuestDefinition.reward_faithpoints = NewQuests.getNum(w[14]);
					}
					if (w.Length > 15)
					{
						// Stored as the raw cell text, with no parsing or trimming.
						newQuestDefinition.reward_charges = w[15];
					}
					if (w.Length > 16)
					{
						newQuestDefinition.timed = NewQuests.getNum(w[16]);
					}
					if (w.Length > 17)
					{
						newQuestDefinition.reward_tickets = NewQuests.getNum(w[17]);
					}
					// Keyed by quest ID. If two rows carry the same identifier, the later row
					// replaces the earlier definition here and in the position array, while the
					// list ends up holding that ID twice.
					sparseArray[newQuestDefinition.ID] = newQuestDefinition;
					// Records the position before appending, so the stored value equals the ID's
					// index in list. Example: rows for IDs 5 then 2 give list [5, 2], array[5] = 0
					// and array[2] = 1.
					array[newQuestDefinition.ID] = list.Count;
					list.Add(newQuestDefinition.ID);
					// Tracks the largest accepted ID; with rows for IDs 5 then 2 it ends at 5.
					if (newQuestDefinition.ID > num)
					{
						num = newQuestDefinition.ID;
					}
				}
				// Reached only when every line was read without an exception.
				textReader.Close();
			}
			catch (Exception)
			{
				// Any exception while reading or parsing abandons the local tables and returns
				// before the statics are touched; nothing is logged or rethrown, so callers see
				// the old, possibly empty, data.
				return;
			}
			// The four statics are assigned together; questData goes last because its Count is the
			// guard at the top of this method.
			NewQuests.questOrder = list;
			NewQuests.questSortOrder = array;
			// Stays -1 when parsing succeeded but no row was accepted; questData is then empty as
			// well, so the next call reads the resource again.
			NewQuests.questHighestKnownID = num;
			NewQuests.questData = sparseArray;
		}

		/// <summary>
		/// Returns the definition stored for questID after making sure the CSV has been loaded. Any
		/// exception from the lookup or the cast is swallowed and turned into null, so callers must
		/// be ready for a null result.
		/// </summary>
		public static NewQuests.NewQuestDefinition getNewQuestDef(int questID)
		{
			NewQuests.loadCSV();
			try
			{
				// Casting a null result gives null without throwing; an object of another type
				// would make the cast throw, and the catch below then produces null.
				return (NewQuests.NewQuestDefinition)NewQuests.questData[questID];
			}
			catch (Exception)
			{
			}
			// Reached only after an exception, since the empty catch falls through to here.
			return null;
		}

		/// <summary>
		/// Linear scan of questMapping using case-sensitive string equality; the first match wins
		/// and the loop stops. With no match newDef is left untouched, so its ID stays 0 and
		/// loadCSV skips the row.
		/// </summary>
		private static void findID(string str, NewQuests.NewQuestDefinition newDef)
		{
			foreach (NewQuests.QUEST_DEF quest_DEF in NewQuests.questMapping)
			{
				if (quest_DEF.strIdent == str)
				{
					newDef.ID = quest_DEF.ID;
					newDef.tagString = quest_DEF.strIdent;
					newDef.group = quest_DEF.group;
					newDef.questType = quest_DEF.questType;
					break;
				}
			}
		}

		/// <summary>
		/// Converts one CSV cell to an int, returning 0 for an empty cell and for any text
		/// Convert.ToInt32 rejects, such as letters, decimals like 1.5, or numbers beyond the int
		/// range. Example: 250 gives 250 and abc gives 0.
		/// </summary>
		private static int getNum(string text)
		{
			// Handled before the try so an empty cell returns 0 without going through an
			// exception.
			if (text.Length == 0)
			{
				return 0;
			}
			try
			{
				// Accepts an optional sign and surrounding whitespace, so " -3" parses as -3.
				return Convert.ToInt32(text);
			}
			catch (Exception)
			{
			}
			return 0;
		}

		/// <summary>
		/// Quest ID constants. Each value equals the ID that questMapping gives the identifier of
		/// the same name, so keep the two in step when editing either.
		/// </summary>
		public const int GAMEMECHANICS_MAKING_CONTACT = 1;

		public const int CIVILIAN_EXPANDING_KNOWLEDGE = 2;

		public const int CIVILIAN_HEALTY_RATIONS = 3;

		public const int GAMEMECHANICS_SPREAD_THE_WORD_1 = 4;

		public const int CIVILIAN_GOLD_HORDE_1 = 5;

		public const int GAMEMECHANICS_CHAINMAIL = 6;

		public const int GAMEMECHANICS_TEAM_PLAYER_1 = 7;

		public const int CIVILIAN_CONSTRUCTION_CRAZY_1 = 8;

		public const int SCOUTING_SCOUTS_1 = 9;

		public const int CIVILIAN_MASTER_FORESTER = 10;

		public const int SCOUTING_INTELLIGENCE_GATHERING_1 = 11;

		public const int CIVILIAN_CULTURED_PEASANT = 12;

		public const int SCOUTING_SCOUTS_2 = 13;

		public const int CIVILIAN_MASTER_MASON = 14;

		public const int MILITARY_WOLF_HUNT_1 = 15;

		public const int GAMEMECHANICS_SPREAD_THE_WORD_2 = 16;

		public const int SCOUTING_RIDE_LIKE_THE_WIND_1 = 17;

		public const int CIVILIAN_CONSTRUCTION_CRAZY_2 = 18;

		public const int CIVILIAN_DEER_HUNTER = 19;

		public const int CIVILIAN_GOLD_HORDE_2 = 20;

		public const int SCOUTING_SCOUTS_3 = 21;

		public const int SCOUTING_INTELLIGENCE_GATHERING_2 = 22;

		public const int SCOUTING_GATHERING_MATERIALS_1 = 23;

		public const int CIVILIAN_FABULOUS_HOST_1 = 24;

		public const int MILITARY_WOLF_HUNT_2 = 25;

		public const int SCOUTING_LIVING_OFF_THE_LAND_1 = 26;

		public const int MILITARY_BATTLE_HARDENED_1 = 27;

		public const int CIVILIAN_CONSTRUCTION_CRAZY_3 = 28;

		public const int SCOUTING_RESOURCEFUL = 29;

		public const int GAMEMECHANICS_TEAM_PLAYER_2 = 30;

		public const int CIVILIAN_FLOURISHING_TRADE_1 = 31;

		public const int SCOUTING_INTELLIGENCE_GATHERING_3 = 32;

		public const int SCOUTING_FEASTING_1 = 33;

		public const int GAMEMECHANICS_SPREAD_THE_WORD_3 = 34;

		public const int MILITARY_WOLF_HUNT_3 = 35;

		public const int MILITARY_RAT_HUNT_1 = 36;

		public const int SCOUTING_RIDE_LIKE_THE_WIND_2 = 37;

		public const int MILITARY_LAW_AND_ORDER_1 = 38;

		public const int CIVILIAN_CONSTRUCTION_CRAZY_4 = 39;

		public const int MILITARY_DIPLOMAT_1 = 40;

		public const int MILITARY_SILENCE_THE_WOLVES_1 = 41;

		public const int CIVILIAN_GOLD_HORDE_3 = 42;

		public const int MILITARY_DARING_RAID_ = 43;

		public const int SCOUTING_FEASTING_2 = 44;

		public const int MILITARY_ROBBER_BARON_1 = 45;

		public const int SCOUTING_GATHERING_MATERIALS_2 = 46;

		public const int MILITARY_BATTLE_HARDENED_2 = 47;

		public const int GAMEMECHANICS_SPREAD_THE_WORD_4 = 48;

		public const int CIVILIAN_FABULOUS_HOST_2 = 49;

		public const int MILITARY_WOLF_HUNT_4 = 50;

		public const int RELIGIOUS_HEALING_THE_SICK_1 = 51;

		public const int SCOUTING_INTELLIGENCE_GATHERING_4 = 52;

		public const int CIVILIAN_FLOURISHING_TRADE_2 = 53;

		public const int MILITARY_LAW_AND_ORDER_2 = 54;

		public const int MILITARY_DIPLOMAT_2 = 55;

		public const int GAMEMECHANICS_EXERCISE_YOUR_RIGHT = 56;

		public const int SCOUTING_LIVING_OFF_THE_LAND_2 = 57;

		public const int GAMEMECHANICS_TEAM_PLAYER_3 = 58;

		public const int RELIGIOUS_A_BLESSING_1 = 59;

		public const int SCOUTING_RIDE_LIKE_THE_WIND_3 = 60;

		public const int RELIGIOUS_HEALING_THE_SICK_2 = 61;

		public const int SCOUTING_INTELLIGENCE_GATHERING_5 = 62;

		public const int RELIGIOUS_STRIKING_FEAR_1 = 63;

		public const int GAMEMECHANICS_SPREAD_THE_WORD_5 = 64;

		public const int CIVILIAN_CONSTRUCTION_CRAZY_5 = 65;

		public const int SCOUTING_GOURMET = 66;

		public const int CIVILIAN_GOLD_HORDE_4 = 67;

		public const int CIVILIAN_FLOURISHING_TRADE_3 = 68;

		public const int MILITARY_VANDAL_1 = 69;

		public const int MILITARY_WOLF_HUNT_5 = 70;

		public const int CIVILIAN_FABULOUS_HOST_3 = 71;

		public const int SCOUTING_INTELLIGENCE_GATHERING_6 = 72;

		public const int RELIGIOUS_HEALING_THE_SICK_3 = 73;

		public const int SCOUTING_FEASTING_3 = 74;

		public const int MILITARY_LAW_AND_ORDER_3 = 75;

		public const int RELIGIOUS_A_BLESSING_2 = 76;

		public const int GAMEMECHANICS_TEAM_PLAYER_4 = 77;

		public const int RELIGIOUS_STRIKING_FEAR_2 = 78;

		public const int MILITARY_BATTLE_HARDENED_3 = 79;

		public const int MILITARY_SILENCE_THE_WOLVES_2 = 80;

		public const int CIVILIAN_FABULOUS_HOST_4 = 81;

		public const int SCOUTING_INTELLIGENCE_GATHERING_7 = 82;

		public const int MILITARY_VIPERS_NEST_1 = 83;

		public const int GAMEMECHANICS_SPREAD_THE_WORD_6 = 84;

		public const int MILITARY_JUSTICE_1 = 85;

		public const int SCOUTING_GATHERING_MATERIALS_3 = 86;

		public const int SCOUTING_RIDE_LIKE_THE_WIND_4 = 87;

		public const int RELIGIOUS_HEALING_THE_SICK_4 = 88;

		public const int CIVILIAN_CONSTRUCTION_CRAZY_6 = 89;

		public const int CIVILIAN_FABULOUS_HOST_5 = 90;

		public const int MILITARY_ROBBER_BARON_2 = 91;

		public const int SCOUTING_INTELLIGENCE_GATHERING_8 = 92;

		public const int SCOUTING_LIVING_OFF_THE_LAND_3 = 93;

		public const int CIVILIAN_FLOURISHING_TRADE_4 = 94;

		public const int MILITARY_LAW_AND_ORDER_4 = 95;

		public const int MILITARY_DARING_RAID_2 = 96;

		public const int GAMEMECHANICS_TEAM_PLAYER_5 = 97;

		public const int RELIGIOUS_A_BLESSING_3 = 98;

		public const int CIVILIAN_GOLD_HORDE_5 = 99;

		public const int MILITARY_DIPLOMAT_3 = 100;

		public const int GAMEMECHANICS_SPREAD_THE_WORD_7 = 101;

		public const int CIVILIAN_FABULOUS_HOST_6 = 102;

		public const int RELIGIOUS_STRIKING_FEAR_3 = 103;

		public const int MILITARY_BATTLE_HARDENED_4 = 104;

		public const int MILITARY_SILENCE_THE_WOLVES_3 = 105;

		public const int RELIGIOUS_HEALING_THE_SICK_5 = 106;

		public const int MILITARY_SUPREME_GENERAL_1 = 107;

		public const int SCOUTING_FEASTING_4 = 108;

		public const int MILITARY_RAT_HUNT_2 = 109;

		public const int MILITARY_LAW_AND_ORDER_5 = 110;

		public const int CIVILIAN_FLOURISHING_TRADE_5 = 111;

		public const int CIVILIAN_FABULOUS_HOST_7 = 112;

		public const int CIVILIAN_CONSTRUCTION_CRAZY_7 = 113;

		public const int RELIGIOUS_A_BLESSING_4 = 114;

		public const int GAMEMECHANICS_TEAM_PLAYER_6 = 115;

		public const int SCOUTING_GATHERING_MATERIALS_4 = 116;

		public const int SCOUTING_RIDE_LIKE_THE_WIND_5 = 117;

		public const int RELIGIOUS_HEALING_THE_SICK_6 = 118;

		public const int RELIGIOUS_STRIKING_FEAR_4 = 119;

		public const int MILITARY_BATTLE_HARDENED_5 = 120;

		public const int MILITARY_ROAST_PORK_1 = 121;

		public const int GAMEMECHANICS_SPREAD_THE_WORD_8 = 122;

		public const int SCOUTING_LIVING_OFF_THE_LAND_4 = 123;

		public const int CIVILIAN_FABULOUS_HOST_8 = 124;

		public const int CIVILIAN_GOLD_HORDE_6 = 125;

		public const int MILITARY_DARING_RAID_3 = 126;

		public const int MILITARY_JUSTICE_2 = 127;

		public const int MILITARY_VANDAL_2 = 128;

		public const int CIVILIAN_FLOURISHING_TRADE_6 = 129;

		public const int RELIGIOUS_A_BLESSING_5 = 130;

		public const int GAMEMECHANICS_TEAM_PLAYER_7 = 131;

		public const int RELIGIOUS_STRIKING_FEAR_5 = 132;

		public const int MILITARY_VIPERS_NEST_2 = 133;

		public const int MILITARY_BATTLE_HARDENED_6 = 134;

		public const int MILITARY_SUPREME_GENERAL_2 = 135;

		public const int RELIGIOUS_HEALING_THE_SICK_7 = 136;

		public const int SCOUTING_RIDE_LIKE_THE_WIND_6 = 137;

		public const int MILITARY_RAT_HUNT_3 = 138;

		public const int CIVILIAN_FLOURISHING_TRADE_7 = 139;

		public const int CIVILIAN_GOLD_HORDE_7 = 140;

		public const int RELIGIOUS_A_BLESSING_6 = 141;

		public const int RELIGIOUS_STRIKING_FEAR_6 = 142;

		public const int CIVILIAN_CONSTRUCTION_CRAZY_8 = 143;

		public const int GAMEMECHANICS_TEAM_PLAYER_8 = 144;

		public const int SCOUTING_FEASTING_5 = 145;

		public const int SCOUTING_HIGH_TABLE = 146;

		public const int MILITARY_WOLFS_NEMESIS_1 = 147;

		public const int CIVILIAN_GOLD_HORDE_8 = 148;

		public const int MILITARY_DARING_RAID_4 = 149;

		public const int RELIGIOUS_HEALING_THE_SICK_8 = 150;

		public const int CIVILIAN_FLOURISHING_TRADE_8 = 151;

		public const int MILITARY_DIPLOMAT_4 = 152;

		public const int MILITARY_BATTLE_HARDENED_7 = 153;

		public const int GAMEMECHANICS_TEAM_PLAYER_9 = 154;

		public const int RELIGIOUS_A_BLESSING_7 = 155;

		public const int MILITARY_VIPERS_NEST_3 = 156;

		public const int CIVILIAN_GOLD_HORDE_9 = 157;

		public const int RELIGIOUS_STRIKING_FEAR_7 = 158;

		public const int SCOUTING_GATHERING_MATERIALS_5 = 159;

		public const int MILITARY_JUSTICE_3 = 160;

		public const int MILITARY_ROAST_PORK_2 = 161;

		public const int CIVILIAN_FLOURISHING_TRADE_9 = 162;

		public const int SCOUTING_LIVING_OFF_THE_LAND_5 = 163;

		public const int MILITARY_WOLFS_NEMESIS_2 = 164;

		public const int RELIGIOUS_A_BLESSING_8 = 165;

		public const int GAMEMECHANICS_TEAM_PLAYER_10 = 166;

		public const int CIVILIAN_GOLD_HORDE_10 = 167;

		public const int RELIGIOUS_STRIKING_FEAR_8 = 168;

		public const int MILITARY_ROAST_PORK_3 = 169;

		public const int MILITARY_BATTLE_HARDENED_8 = 170;

		public const int MILITARY_DARING_RAID_5 = 171;

		public const int CIVILIAN_FLOURISHING_TRADE_10 = 172;

		public const int MILITARY_WOLFS_NEMESIS_3 = 173;

		public const int MILITARY_SUPREME_GENERAL_3 = 174;

		public const int MILITARY_VILLAIN_1 = 175;

		public const int MILITARY_VILLAIN_2 = 176;

		public const int MILITARY_VILLAIN_3 = 177;

		public const int MILITARY_VILLAIN_4 = 178;

		public const int MILITARY_VILLAIN_5 = 179;

		public const int MILITARY_RAT_HUNT_4 = 180;

		public const int MILITARY_RAT_HUNT_5 = 181;

		public const int MILITARY_VIPERS_NEST_4 = 182;

		public const int MILITARY_VIPERS_NEST_5 = 183;

		public const int MILITARY_ROAST_PORK_4 = 184;

		public const int MILITARY_ROAST_PORK_5 = 185;

		public const int MILITARY_WOLFS_NEMESIS_4 = 186;

		public const int MILITARY_WOLFS_NEMESIS_5 = 187;

		public const int RELIGIOUS_PEACEMAKER_1 = 188;

		public const int RELIGIOUS_PEACEMAKER_2 = 189;

		public const int RELIGIOUS_PEACEMAKER_3 = 190;

		public const int RELIGIOUS_REDEEMER_1 = 191;

		public const int RELIGIOUS_REDEEMER_2 = 192;

		public const int RELIGIOUS_REDEEMER_3 = 193;

		public const int RELIGIOUS_PERSECUTOR_1 = 194;

		public const int RELIGIOUS_PERSECUTOR_2 = 195;

		public const int RELIGIOUS_PERSECUTOR_3 = 196;

		public const int RELIGIOUS_PEACEMAKER_4 = 197;

		public const int RELIGIOUS_PEACEMAKER_5 = 198;

		public const int RELIGIOUS_REDEEMER_4 = 199;

		public const int RELIGIOUS_REDEEMER_5 = 200;

		public const int RELIGIOUS_PERSECUTOR_4 = 201;

		public const int RELIGIOUS_PERSECUTOR_5 = 202;

		/// <summary>
		/// Quest event codes, numbered from 1 independently of the quest IDs above. The values
		/// overlap: 5 is both CIVILIAN_GOLD_HORDE_1 and NEWQUEST_EVENT_MAIL_SENT. Nothing in this
		/// class reads them.
		/// </summary>
		public const int NEWQUEST_EVENT_BUILDING_COMPLETED = 1;

		public const int NEWQUEST_EVENT_RESEARCH_COMPLETED = 2;

		public const int NEWQUEST_EVENT_HOLD_BANQUET = 3;

		public const int NEWQUEST_EVENT_TRADE_GOLD = 4;

		public const int NEWQUEST_EVENT_MAIL_SENT = 5;

		public const int NEWQUEST_EVENT_VOTE_CAST = 6;

		public const int NEWQUEST_EVENT_PARISH_WALL_POST = 7;

		public const int NEWQUEST_EVENT_DONATE_PACKETS = 8;

		public const int NEWQUEST_EVENT_TROOPS_KILLED = 9;

		public const int NEWQUEST_EVENT_FLAGS_CAPTURED = 10;

		public const int NEWQUEST_EVENT_AI_ATTACK_DIPLOMACY_BLOCKED = 11;

		public const int NEWQUEST_EVENT_AI_ATTACK_NOT_BLOCKED = 12;

		public const int NEWQUEST_EVENT_BANDIT_CAMP_DESTROYED = 13;

		public const int NEWQUEST_EVENT_WOLF_LAIR_DESTROYED = 14;

		public const int NEWQUEST_EVENT_RAT_CASTLE_DESTROYED = 15;

		public const int NEWQUEST_EVENT_SNAKE_CASTLE_DESTROYED = 16;

		public const int NEWQUEST_EVENT_PIG_CASTLE_DESTROYED = 17;

		public const int NEWQUEST_EVENT_WOLF_CASTLE_DESTROYED = 18;

		public const int NEWQUEST_EVENT_PILLAGED_PLAYER = 19;

		public const int NEWQUEST_EVENT_RANSACK_PLAYER = 20;

		public const int NEWQUEST_EVENT_CAPTURE_PLAYER = 21;

		public const int NEWQUEST_EVENT_BLESSING = 22;

		public const int NEWQUEST_EVENT_DISEASE_CLEARED = 23;

		public const int NEWQUEST_EVENT_SCOUTED_BANQUET_GOODS_VENISION = 24;

		public const int NEWQUEST_EVENT_SCOUTED_BANQUET_GOODS_SALT = 25;

		public const int NEWQUEST_EVENT_SCOUTED_BANQUET_GOODS_WINE = 26;

		public const int NEWQUEST_EVENT_SCOUTED_BANQUET_GOODS_SPICES = 27;

		public const int NEWQUEST_EVENT_SCOUTED_BANQUET_GOODS_FURNITURE = 28;

		public const int NEWQUEST_EVENT_SCOUTED_BANQUET_GOODS_SILK = 29;

		public const int NEWQUEST_EVENT_SCOUTED_BANQUET_GOODS_METALWARE = 30;

		public const int NEWQUEST_EVENT_SCOUTED_BANQUET_GOODS_CLOTHES = 31;

		public const int NEWQUEST_EVENT_SCOUTED_RESOURCE_GOODS_WOOD = 32;

		public const int NEWQUEST_EVENT_SCOUTED_RESOURCE_GOODS_STONE = 33;

		public const int NEWQUEST_EVENT_SCOUTED_RESOURCE_GOODS_IRON = 34;

		public const int NEWQUEST_EVENT_SCOUTED_RESOURCE_GOODS_PITCH = 35;

		public const int NEWQUEST_EVENT_SCOUTED_FOOD_GOODS_APPLES = 36;

		public const int NEWQUEST_EVENT_SCOUTED_FOOD_GOODS_BREAD = 37;

		public const int NEWQUEST_EVENT_SCOUTED_FOOD_GOODS_CHEESE = 38;

		public const int NEWQUEST_EVENT_SCOUTED_FOOD_GOODS_MEAT = 39;

		public const int NEWQUEST_EVENT_SCOUTED_FOOD_GOODS_VEG = 40;

		public const int NEWQUEST_EVENT_SCOUTED_FOOD_GOODS_FISH = 41;

		public const int NEWQUEST_EVENT_SCOUTED_WOLF_LAIR = 42;

		public const int NEWQUEST_EVENT_SCOUTED_BANDIT_CAMP = 43;

		public const int NEWQUEST_EVENT_SCOUTED_PLAYER = 44;

		public const int NEWQUEST_EVENT_SCOUTED_RAT = 45;

		public const int NEWQUEST_EVENT_SCOUTED_SNAKE = 46;

		public const int NEWQUEST_EVENT_SCOUTED_PARISH_CAPITAL = 47;

		public const int NEWQUEST_EVENT_SCOUTED_PIG = 48;

		public const int NEWQUEST_EVENT_SCOUTED_WOLF = 49;

		public const int NEWQUEST_EVENT_SCOUTED_RESOURCE_STASH_UNCOVERED = 50;

		public const int NEWQUEST_EVENT_SUCCESSFUL_SCOUTING = 51;

		public const int NEWQUEST_EVENT_INQUISITIONS = 52;

		public const int NEWQUEST_EVENT_SCOUTED_GOODS_ALE = 53;

		public const int NEWQUEST_EVENT_PALADIN_CASTLE_DESTROYED = 54;

		public const int NEWQUEST_EVENT_INTERDICT = 55;

		public const int NEWQUEST_EVENT_ABSOLVE = 56;

		public const int NEWQUEST_EVENT_EXCOMMUNICATE = 57;

		public const int NEWQUEST_EVENT_SCOUTED_WEAPONS_BOWS = 58;

		public const int NEWQUEST_EVENT_SCOUTED_WEAPONS_PIKES = 59;

		public const int NEWQUEST_EVENT_SCOUTED_WEAPONS_SWORDS = 60;

		public const int NEWQUEST_EVENT_SCOUTED_WEAPONS_ARMOUR = 61;

		public const int NEWQUEST_EVENT_SCOUTED_WEAPONS_CATAPULTS = 62;

		/// <summary>
		/// Definitions keyed by quest ID, replaced wholesale by loadCSV. Its emptiness is what
		/// triggers reloading.
		/// </summary>
		public static global::System.Collections.SparseArray questData = new global::System.Collections.SparseArray();

		/// <summary>
		/// Accepted quest IDs in the order their rows appear in the CSV.
		/// </summary>
		public static List<int> questOrder = new List<int>();

		/// <summary>
		/// Maps a quest ID to its index in questOrder. IDs not in the CSV keep 0, the same value as
		/// the first loaded quest, so confirm the ID is in questData before trusting an entry.
		/// </summary>
		public static int[] questSortOrder = new int[1000];

		/// <summary>
		/// Largest ID loaded; stays -1 until a load accepts at least one row.
		/// </summary>
		public static int questHighestKnownID = -1;

		/// <summary>
		/// Fixed identifier table searched by findID; only CSV rows whose column 1 matches a
		/// strIdent here are loaded. In every entry the group follows the identifier's prefix: 0
		/// GAMEMECHANICS, 1 CIVILIAN, 2 SCOUTING, 3 MILITARY, 4 RELIGIOUS.
		/// </summary>
		private static NewQuests.QUEST_DEF[] questMapping = new NewQuests.QUEST_DEF[]
		{
			new NewQuests.QUEST_DEF(1, "GAMEMECHANICS_MAKING_CONTACT", 0, 23),
			new NewQuests.QUEST_DEF(2, "CIVILIAN_EXPANDING_KNOWLEDGE", 1, 10),
			new NewQuests.QUEST_DEF(3, "CIVILIAN_HEALTY_RATIONS", 1, 17),
			new NewQuests.QUEST_DEF(4, "GAMEMECHANICS_SPREAD_THE_WORD_1", 0, 33),
			new NewQuests.QUEST_DEF(5, "CIVILIAN_GOLD_HORDE_1", 1, 36),
			new NewQuests.QUEST_DEF(6, "GAMEMECHANICS_CHAINMAIL", 0, 3),
			new NewQuests.QUEST_DEF(7, "GAMEMECHANICS_TEAM_PLAYER_1", 0, 37),
			new NewQuests.QUEST_DEF(8, "CIVILIAN_CONSTRUCTION_CRAZY_1", 1, 4),
			new NewQuests.QUEST_DEF(9, "SCOUTING_SCOUTS_1", 2, 31),
			new NewQuests.QUEST_DEF(10, "CIVILIAN_MASTER_FORESTER", 1, 24),
			new NewQuests.QUEST_DEF(11, "SCOUTING_INTELLIGENCE_GATHERING_1", 2, 19),
			new NewQuests.QUEST_DEF(12, "CIVILIAN_CULTURED_PEASANT", 1, 5),
			new NewQuests.QUEST_DEF(13, "SCOUTING_SCOUTS_2", 2, 31),
			new NewQuests.QUEST_DEF(14, "CIVILIAN_MASTER_MASON", 1, 25),
			new NewQuests.QUEST_DEF(15, "MILITARY_WOLF_HUNT_1", 3, 40),
			new NewQuests.QUEST_DEF(16, "GAMEMECHANICS_SPREAD_THE_WORD_2", 0, 33),
			new NewQuests.QUEST_DEF(17, "SCOUTING_RIDE_LIKE_THE_WIND_1", 2, 28),
			new NewQuests.QUEST_DEF(18, "CIVILIAN_CONSTRUCTION_CRAZY_2", 1, 4),
			new NewQuests.QUEST_DEF(19, "CIVILIAN_DEER_HUNTER", 1, 7),
			new NewQuests.QUEST_DEF(20, "CIVILIAN_GOLD_HORDE_2", 1, 36),
			new NewQuests.QUEST_DEF(21, "SCOUTING_SCOUTS_3", 2, 31),
			new NewQuests.QUEST_DEF(22, "SCOUTING_INTELLIGENCE_GATHERING_2", 2, 19),
			new NewQuests.QUEST_DEF(23, "SCOUTING_GATHERING_MATERIALS_1", 2, 14),
			new NewQuests.QUEST_DEF(24, "CIVILIAN_FABULOUS_HOST_1", 1, 11),
			new NewQuests.QUEST_DEF(25, "MILITARY_WOLF_HUNT_2", 3, 40),
			new NewQuests.QUEST_DEF(26, "SCOUTING_LIVING_OFF_THE_LAND_1", 2, 22),
			new NewQuests.QUEST_DEF(27, "MILITARY_BATTLE_HARDENED_1", 3, 2),
			new NewQuests.QUEST_DEF(28, "CIVILIAN_CONSTRUCTION_CRAZY_3", 1, 4),
			new NewQuests.QUEST_DEF(29, "SCOUTING_RESOURCEFUL", 2, 27),
			new NewQuests.QUEST_DEF(30, "GAMEMECHANICS_TEAM_PLAYER_2", 0, 37),
			new NewQuests.QUEST_DEF(31, "CIVILIAN_FLOURISHING_TRADE_1", 1, 13),
			new NewQuests.QUEST_DEF(32, "SCOUTING_INTELLIGENCE_GATHERING_3", 2, 19),
			new NewQuests.QUEST_DEF(33, "SCOUTING_FEASTING_1", 2, 12),
			new NewQuests.QUEST_DEF(34, "GAMEMECHANICS_SPREAD_THE_WORD_3", 0, 33),
			new NewQuests.QUEST_DEF(35, "MILITARY_WOLF_HUNT_3", 3, 40),
			new NewQuests.QUEST_DEF(36, "MILITARY_RAT_HUNT_1", 3, 26),
			new NewQuests.QUEST_DEF(37, "SCOUTING_RIDE_LIKE_THE_WIND_2", 2, 28),
			new NewQuests.QUEST_DEF(38, "MILITARY_LAW_AND_ORDER_1", 3, 21),
			new NewQuests.QUEST_DEF(39, "CIVILIAN_CONSTRUCTION_CRAZY_4", 1, 4),
			new NewQuests.QUEST_DEF(40, "MILITARY_DIPLOMAT_1", 3, 8),
			new NewQuests.QUEST_DEF(41, "MILITARY_SILENCE_THE_WOLVES_1", 3, 32),
			new NewQuests.QUEST_DEF(42, "CIVILIAN_GOLD_HORDE_3", 1, 36),
			new NewQuests.QUEST_DEF(43, "MILITARY_DARING_RAID_", 3, 6),
			new NewQuests.QUEST_DEF(44, "SCOUTING_FEASTING_2", 2, 12),
			new NewQuests.QUEST_DEF(45, "MILITARY_ROBBER_BARON_1", 3, 30),
			new NewQuests.QUEST_DEF(46, "SCOUTING_GATHERING_MATERIALS_2", 2, 14),
			new NewQuests.QUEST_DEF(47, "MILITARY_BATTLE_HARDENED_2", 3, 2),
			new NewQuests.QUEST_DEF(48, "GAMEMECHANICS_SPREAD_THE_WORD_4", 0, 33),
			new NewQuests.QUEST_DEF(49, "CIVILIAN_FABULOUS_HOST_2", 1, 11),
			new NewQuests.QUEST_DEF(50, "MILITARY_WOLF_HUNT_4", 3, 40),
			new NewQuests.QUEST_DEF(51, "RELIGIOUS_HEALING_THE_SICK_1", 4, 16),
			new NewQuests.QUEST_DEF(52, "SCOUTING_INTELLIGENCE_GATHERING_4", 2, 19),
			new NewQuests.QUEST_DEF(53, "CIVILIAN_FLOURISHING_TRADE_2", 1, 13),
			new NewQuests.QUEST_DEF(54, "MILITARY_LAW_AND_ORDER_2", 3, 21),
			new NewQuests.QUEST_DEF(55, "MILITARY_DIPLOMAT_2", 3, 8),
			new NewQuests.QUEST_DEF(56, "GAMEMECHANICS_EXERCISE_YOUR_RIGHT", 0, 9),
			new NewQuests.QUEST_DEF(57, "SCOUTING_LIVING_OFF_THE_LAND_2", 2, 22),
			new NewQuests.QUEST_DEF(58, "GAMEMECHANICS_TEAM_PLAYER_3", 0, 37),
			new NewQuests.QUEST_DEF(59, "RELIGIOUS_A_BLESSING_1", 4, 1),
			new NewQuests.QUEST_DEF(60, "SCOUTING_RIDE_LIKE_THE_WIND_3", 2, 28),
			new NewQuests.QUEST_DEF(61, "RELIGIOUS_HEALING_THE_SICK_2", 4, 16),
			new NewQuests.QUEST_DEF(62, "SCOUTING_INTELLIGENCE_GATHERING_5", 2, 19),
			new NewQuests.QUEST_DEF(63, "RELIGIOUS_STRIKING_FEAR_1", 4, 34),
			new NewQuests.QUEST_DEF(64, "GAMEMECHANICS_SPREAD_THE_WORD_5", 0, 33),
			new NewQuests.QUEST_DEF(65, "CIVILIAN_CONSTRUCTION_CRAZY_5", 1, 4),
			new NewQuests.QUEST_DEF(66, "SCOUTING_GOURMET", 2, 15),
			new NewQuests.QUEST_DEF(67, "CIVILIAN_GOLD_HORDE_4", 1, 36),
			new NewQuests.QUEST_DEF(68, "CIVILIAN_FLOURISHING_TRADE_3", 1, 13),
			new NewQuests.QUEST_DEF(69, "MILITARY_VANDAL_1", 3, 38),
			new NewQuests.QUEST_DEF(70, "MILITARY_WOLF_HUNT_5", 3, 40),
			new NewQuests.QUEST_DEF(71, "CIVILIAN_FABULOUS_HOST_3", 1, 11),
			new NewQuests.QUEST_DEF(72, "SCOUTING_INTELLIGENCE_GATHERING_6", 2, 19),
			new NewQuests.QUEST_DEF(73, "RELIGIOUS_HEALING_THE_SICK_3", 4, 16),
			new NewQuests.QUEST_DEF(74, "SCOUTING_FEASTING_3", 2, 12),
			new NewQuests.QUEST_DEF(75, "MILITARY_LAW_AND_ORDER_3", 3, 21),
			new NewQuests.QUEST_DEF(76, "RELIGIOUS_A_BLESSING_2", 4, 1),
			new NewQuests.QUEST_DEF(77, "GAMEMECHANICS_TEAM_PLAYER_4", 0, 37),
			new NewQuests.QUEST_DEF(78, "RELIGIOUS_STRIKING_FEAR_2", 4, 34),
			new NewQuests.QUEST_DEF(79, "MILITARY_BATTLE_HARDENED_3", 3, 2),
			new NewQuests.QUEST_DEF(80, "MILITARY_SILENCE_THE_WOLVES_2", 3, 32),
			new NewQuests.QUEST_DEF(81, "CIVILIAN_FABULOUS_HOST_4", 1, 11),
			new NewQuests.QUEST_DEF(82, "SCOUTING_INTELLIGENCE_GATHERING_7", 2, 19),
			new NewQuests.QUEST_DEF(83, "MILITARY_VIPERS_NEST_1", 3, 39),
			new NewQuests.QUEST_DEF(84, "GAMEMECHANICS_SPREAD_THE_WORD_6", 0, 33),
			new NewQuests.QUEST_DEF(85, "MILITARY_JUSTICE_1", 3, 20),
			new NewQuests.QUEST_DEF(86, "SCOUTING_GATHERING_MATERIALS_3", 2, 14),
			new NewQuests.QUEST_DEF(87, "SCOUTING_RIDE_LIKE_THE_WIND_4", 2, 28),
			new NewQuests.QUEST_DEF(88, "RELIGIOUS_HEALING_THE_SICK_4", 4, 16),
			new NewQuests.QUEST_DEF(89, "CIVILIAN_CONSTRUCTION_CRAZY_6", 1, 4),
			new NewQuests.QUEST_DEF(90, "CIVILIAN_FABULOUS_HOST_5", 1, 11),
			new NewQuests.QUEST_DEF(91, "MILITARY_ROBBER_BARON_2", 3, 30),
			new NewQuests.QUEST_DEF(92, "SCOUTING_INTELLIGENCE_GATHERING_8", 2, 19),
			new NewQuests.QUEST_DEF(93, "SCOUTING_LIVING_OFF_THE_LAND_3", 2, 22),
			new NewQuests.QUEST_DEF(94, "CIVILIAN_FLOURISHING_TRADE_4", 1, 13),
			new NewQuests.QUEST_DEF(95, "MILITARY_LAW_AND_ORDER_4", 3, 21),
			new NewQuests.QUEST_DEF(96, "MILITARY_DARING_RAID_2", 3, 6),
			new NewQuests.QUEST_DEF(97, "GAMEMECHANICS_TEAM_PLAYER_5", 0, 37),
			new NewQuests.QUEST_DEF(98, "RELIGIOUS_A_BLESSING_3", 4, 1),
			new NewQuests.QUEST_DEF(99, "CIVILIAN_GOLD_HORDE_5", 1, 36),
			new NewQuests.QUEST_DEF(100, "MILITARY_DIPLOMAT_3", 3, 8),
			new NewQuests.QUEST_DEF(101, "GAMEMECHANICS_SPREAD_THE_WORD_7", 0, 33),
			new NewQuests.QUEST_DEF(102, "CIVILIAN_FABULOUS_HOST_6", 1, 11),
			new NewQuests.QUEST_DEF(103, "RELIGIOUS_STRIKING_FEAR_3", 4, 34),
			new NewQuests.QUEST_DEF(104, "MILITARY_BATTLE_HARDENED_4", 3, 2),
			new NewQuests.QUEST_DEF(105, "MILITARY_SILENCE_THE_WOLVES_3", 3, 32),
			new NewQuests.QUEST_DEF(106, "RELIGIOUS_HEALING_THE_SICK_5", 4, 16),
			new NewQuests.QUEST_DEF(107, "MILITARY_SUPREME_GENERAL_1", 3, 35),
			new NewQuests.QUEST_DEF(108, "SCOUTING_FEASTING_4", 2, 12),
			new NewQuests.QUEST_DEF(109, "MILITARY_RAT_HUNT_2", 3, 26),
			new NewQuests.QUEST_DEF(110, "MILITARY_LAW_AND_ORDER_5", 3, 21),
			new NewQuests.QUEST_DEF(111, "CIVILIAN_FLOURISHING_TRADE_5", 1, 13),
			new NewQuests.QUEST_DEF(112, "CIVILIAN_FABULOUS_HOST_7", 1, 11),
			new NewQuests.QUEST_DEF(113, "CIVILIAN_CONSTRUCTION_CRAZY_7", 1, 4),
			new NewQuests.QUEST_DEF(114, "RELIGIOUS_A_BLESSING_4", 4, 1),
			new NewQuests.QUEST_DEF(115, "GAMEMECHANICS_TEAM_PLAYER_6", 0, 37),
			new NewQuests.QUEST_DEF(116, "SCOUTING_GATHERING_MATERIALS_4", 2, 14),
			new NewQuests.QUEST_DEF(117, "SCOUTING_RIDE_LIKE_THE_WIND_5", 2, 28),
			new NewQuests.QUEST_DEF(118, "RELIGIOUS_HEALING_THE_SICK_6", 4, 16),
			new NewQuests.QUEST_DEF(119, "RELIGIOUS_STRIKING_FEAR_4", 4, 34),
			new NewQuests.QUEST_DEF(120, "MILITARY_BATTLE_HARDENED_5", 3, 2),
			new NewQuests.QUEST_DEF(121, "MILITARY_ROAST_PORK_1", 3, 29),
			new NewQuests.QUEST_DEF(122, "GAMEMECHANICS_SPREAD_THE_WORD_8", 0, 33),
			new NewQuests.QUEST_DEF(123, "SCOUTING_LIVING_OFF_THE_LAND_4", 2, 22),
			new NewQuests.QUEST_DEF(124, "CIVILIAN_FABULOUS_HOST_8", 1, 11),
			new NewQuests.QUEST_DEF(125, "CIVILIAN_GOLD_HORDE_6", 1, 36),
			new NewQuests.QUEST_DEF(126, "MILITARY_DARING_RAID_3", 3, 6),
			new NewQuests.QUEST_DEF(127, "MILITARY_JUSTICE_2", 3, 20),
			new NewQuests.QUEST_DEF(128, "MILITARY_VANDAL_2", 3, 38),
			new NewQuests.QUEST_DEF(129, "CIVILIAN_FLOURISHING_TRADE_6", 1, 13),
			new NewQuests.QUEST_DEF(130, "RELIGIOUS_A_BLESSING_5", 4, 1),
			new NewQuests.QUEST_DEF(131, "GAMEMECHANICS_TEAM_PLAYER_7", 0, 37),
			new NewQuests.QUEST_DEF(132, "RELIGIOUS_STRIKING_FEAR_5", 4, 34),
			new NewQuests.QUEST_DEF(133, "MILITARY_VIPERS_NEST_2", 3, 39),
			new NewQuests.QUEST_DEF(134, "MILITARY_BATTLE_HARDENED_6", 3, 2),
			new NewQuests.QUEST_DEF(135, "MILITARY_SUPREME_GENERAL_2", 3, 35),
			new NewQuests.QUEST_DEF(136, "RELIGIOUS_HEALING_THE_SICK_7", 4, 16),
			new NewQuests.QUEST_DEF(137, "SCOUTING_RIDE_LIKE_THE_WIND_6", 2, 28),
			new NewQuests.QUEST_DEF(138, "MILITARY_RAT_HUNT_3", 3, 26),
			new NewQuests.QUEST_DEF(139, "CIVILIAN_FLOURISHING_TRADE_7", 1, 13),
			new NewQuests.QUEST_DEF(140, "CIVILIAN_GOLD_HORDE_7", 1, 36),
			new NewQuests.QUEST_DEF(141, "RELIGIOUS_A_BLESSING_6", 4, 1),
			new NewQuests.QUEST_DEF(142, "RELIGIOUS_STRIKING_FEAR_6", 4, 34),
			new NewQuests.QUEST_DEF(143, "CIVILIAN_CONSTRUCTION_CRAZY_8", 1, 4),
			new NewQuests.QUEST_DEF(144, "GAMEMECHANICS_TEAM_PLAYER_8", 0, 37),
			new NewQuests.QUEST_DEF(145, "SCOUTING_FEASTING_5", 2, 12),
			new NewQuests.QUEST_DEF(146, "SCOUTING_HIGH_TABLE", 2, 18),
			new NewQuests.QUEST_DEF(147, "MILITARY_WOLFS_NEMESIS_1", 3, 41),
			new NewQuests.QUEST_DEF(148, "CIVILIAN_GOLD_HORDE_8", 1, 36),
			new NewQuests.QUEST_DEF(149, "MILITARY_DARING_RAID_4", 3, 6),
			new NewQuests.QUEST_DEF(150, "RELIGIOUS_HEALING_THE_SICK_8", 4, 16),
			new NewQuests.QUEST_DEF(151, "CIVILIAN_FLOURISHING_TRADE_8", 1, 13),
			new NewQuests.QUEST_DEF(152, "MILITARY_DIPLOMAT_4", 3, 8),
			new NewQuests.QUEST_DEF(153, "MILITARY_BATTLE_HARDENED_7", 3, 2),
			new NewQuests.QUEST_DEF(154, "GAMEMECHANICS_TEAM_PLAYER_9", 0, 37),
			new NewQuests.QUEST_DEF(155, "RELIGIOUS_A_BLESSING_7", 4, 1),
			new NewQuests.QUEST_DEF(156, "MILITARY_VIPERS_NEST_3", 3, 39),
			new NewQuests.QUEST_DEF(157, "CIVILIAN_GOLD_HORDE_9", 1, 36),
			new NewQuests.QUEST_DEF(158, "RELIGIOUS_STRIKING_FEAR_7", 4, 34),
			new NewQuests.QUEST_DEF(159, "SCOUTING_GATHERING_MATERIALS_5", 2, 14),
			new NewQuests.QUEST_DEF(160, "MILITARY_JUSTICE_3", 3, 20),
			new NewQuests.QUEST_DEF(161, "MILITARY_ROAST_PORK_2", 3, 29),
			new NewQuests.QUEST_DEF(162, "CIVILIAN_FLOURISHING_TRADE_9", 1, 13),
			new NewQuests.QUEST_DEF(163, "SCOUTING_LIVING_OFF_THE_LAND_5", 2, 22),
			new NewQuests.QUEST_DEF(164, "MILITARY_WOLFS_NEMESIS_2", 3, 41),
			new NewQuests.QUEST_DEF(165, "RELIGIOUS_A_BLESSING_8", 4, 1),
			new NewQuests.QUEST_DEF(166, "GAMEMECHANICS_TEAM_PLAYER_10", 0, 37),
			new NewQuests.QUEST_DEF(167, "CIVILIAN_GOLD_HORDE_10", 1, 36),
			new NewQuests.QUEST_DEF(168, "RELIGIOUS_STRIKING_FEAR_8", 4, 34),
			new NewQuests.QUEST_DEF(169, "MILITARY_ROAST_PORK_3", 3, 29),
			new NewQuests.QUEST_DEF(170, "MILITARY_BATTLE_HARDENED_8", 3, 2),
			new NewQuests.QUEST_DEF(171, "MILITARY_DARING_RAID_5", 3, 6),
			new NewQuests.QUEST_DEF(172, "CIVILIAN_FLOURISHING_TRADE_10", 1, 13),
			new NewQuests.QUEST_DEF(173, "MILITARY_WOLFS_NEMESIS_3", 3, 41),
			new NewQuests.QUEST_DEF(174, "MILITARY_SUPREME_GENERAL_3", 3, 35),
			new NewQuests.QUEST_DEF(175, "MILITARY_VILLAIN_1", 3, 42),
			new NewQuests.QUEST_DEF(176, "MILITARY_VILLAIN_2", 3, 42),
			new NewQuests.QUEST_DEF(177, "MILITARY_VILLAIN_3", 3, 42),
			new NewQuests.QUEST_DEF(178, "MILITARY_VILLAIN_4", 3, 42),
			new NewQuests.QUEST_DEF(179, "MILITARY_VILLAIN_5", 3, 42),
			new NewQuests.QUEST_DEF(180, "MILITARY_RAT_HUNT_4", 3, 26),
			new NewQuests.QUEST_DEF(181, "MILITARY_RAT_HUNT_5", 3, 26),
			new NewQuests.QUEST_DEF(182, "MILITARY_VIPERS_NEST_4", 3, 39),
			new NewQuests.QUEST_DEF(183, "MILITARY_VIPERS_NEST_5", 3, 39),
			new NewQuests.QUEST_DEF(184, "MILITARY_ROAST_PORK_4", 3, 29),
			new NewQuests.QUEST_DEF(185, "MILITARY_ROAST_PORK_5", 3, 29),
			new NewQuests.QUEST_DEF(186, "MILITARY_WOLFS_NEMESIS_4", 3, 41),
			new NewQuests.QUEST_DEF(187, "MILITARY_WOLFS_NEMESIS_5", 3, 41),
			new NewQuests.QUEST_DEF(188, "RELIGIOUS_PEACEMAKER_1", 4, 43),
			new NewQuests.QUEST_DEF(189, "RELIGIOUS_PEACEMAKER_2", 4, 43),
			new NewQuests.QUEST_DEF(190, "RELIGIOUS_PEACEMAKER_3", 4, 43),
			new NewQuests.QUEST_DEF(191, "RELIGIOUS_REDEEMER_1", 4, 44),
			new NewQuests.QUEST_DEF(192, "RELIGIOUS_REDEEMER_2", 4, 44),
			new NewQuests.QUEST_DEF(193, "RELIGIOUS_REDEEMER_3", 4, 44),
			new NewQuests.QUEST_DEF(194, "RELIGIOUS_PERSECUTOR_1", 4, 45),
			new NewQuests.QUEST_DEF(195, "RELIGIOUS_PERSECUTOR_2", 4, 45),
			new NewQuests.QUEST_DEF(196, "RELIGIOUS_PERSECUTOR_3", 4, 45),
			new NewQuests.QUEST_DEF(197, "RELIGIOUS_PEACEMAKER_4", 4, 43),
			new NewQuests.QUEST_DEF(198, "RELIGIOUS_PEACEMAKER_5", 4, 43),
			new NewQuests.QUEST_DEF(199, "RELIGIOUS_REDEEMER_4", 4, 44),
			new NewQuests.QUEST_DEF(200, "RELIGIOUS_REDEEMER_5", 4, 44),
			new NewQuests.QUEST_DEF(201, "RELIGIOUS_PERSECUTOR_4", 4, 45),
			new NewQuests.QUEST_DEF(202, "RELIGIOUS_PERSECUTOR_5", 4, 45)
		};

		/// <summary>
		/// One loaded quest: the identity fields come from questMapping through findID, and the
		/// rest come from CSV columns.
		/// </summary>
		public class NewQuestDefinition
		{
			public NewQuestDefinition()
			{
			}

			/// <summary>
			/// Returns half the stored glory reward using integer division, which rounds toward
			/// zero: 15 gives 7, 1 gives 0 and -3 gives -1.
			/// </summary>
			public int getRewardGlory()
			{
				return this.reward_glory / 2;
			}

			/// <summary>
			/// Copied from the matching QUEST_DEF; it stays 0 only on definitions that loadCSV
			/// discards.
			/// </summary>
			public int ID;

			/// <summary>
			/// Copied from the mapping entry, in the range 0 to 4.
			/// </summary>
			public int group;

			/// <summary>
			/// Already reduced by one in QUEST_DEF, so it runs from 0 to 44 for the entries in
			/// questMapping.
			/// </summary>
			public int questType;

			/// <summary>
			/// From column 16; 0 when the row doesn't reach that column or the cell doesn't parse.
			/// </summary>
			public int timed;

			/// <summary>
			/// From column 5; 0 when the row doesn't reach it or the cell doesn't parse.
			/// </summary>
			public int parameter;

			/// <summary>
			/// Raw value from column 6; getRewardGlory returns half of it.
			/// </summary>
			public int reward_glory;

			public int reward_honour;

			public int reward_gold;

			public int reward_wood;

			public int reward_stone;

			public int reward_apples;

			public int reward_card_pack;

			public int reward_2day_premium;

			public int reward_faithpoints;

			public int reward_tickets;

			/// <summary>
			/// Copy of the matched strIdent, so for loaded rows it equals the text in the CSV's
			/// column 1.
			/// </summary>
			public string tagString = string.Empty;

			/// <summary>
			/// Raw text of column 15; stays empty when the row is shorter.
			/// </summary>
			public string reward_charges = string.Empty;
		}

		/// <summary>
		/// One row of questMapping, linking a text identifier to its quest ID, group and type.
		/// </summary>
		public class QUEST_DEF
		{
			/// <summary>
			/// Stores id, ident and g unchanged; only q is adjusted.
			/// </summary>
			public QUEST_DEF(int id, string ident, int g, int q)
			{
				this.ID = id;
				this.strIdent = ident;
				this.group = g;
				// Shifts the one-based type argument to zero-based: GAMEMECHANICS_MAKING_CONTACT's
				// 23 becomes 22, and RELIGIOUS_A_BLESSING_1's 1 becomes 0.
				this.questType = q - 1;
			}

			/// <summary>
			/// Unique across questMapping, which numbers its entries 1 to 202 in order.
			/// </summary>
			public int ID;

			public int group;

			public int questType;

			/// <summary>
			/// Compared with == in findID, so spelling and case must match the CSV exactly.
			/// </summary>
			public string strIdent = string.Empty;
		}
	}
}
