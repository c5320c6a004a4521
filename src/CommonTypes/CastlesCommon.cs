using System;
using System.Collections.Generic;
namespace CommonTypes
{
	/// <summary>
	/// This static class contains all of the constants and documentation that is shared between the client and
	/// the web server.  Any constant that is used by both should be in this class.
	/// </summary>
	public class CastlesCommon
	{
		//All pieces are 118 pixels in size
		public const int GRIDSIZE = 118;				
		//The centre of this screen is X = 922, Y = 474
		public const int GRID_SCREEN_X = 922;
		public const int GRID_SCREEN_Y = 474;
			
		/*********************************************
		 * Piece Constants
		 *********************************************/
		public const int CASTLE_PIECE_BLANK = 0;
		public const int CASTLE_PIECE_KEEP1 = 1;
		public const int CASTLE_PIECE_KEEP2 = 2;
		public const int CASTLE_PIECE_KEEP3 = 3;
		public const int CASTLE_PIECE_KEEP4 = 4;
		public const int CASTLE_PIECE_KEEP5 = 5;
		public const int CASTLE_PIECE_KEEP6 = 6;
		public const int CASTLE_PIECE_KEEP7 = 7;
		public const int CASTLE_PIECE_KEEP8 = 8;
		public const int CASTLE_PIECE_KEEP9 = 9;
		public const int CASTLE_PIECE_KEEP10 = 10;
		public const int CASTLE_PIECE_STONE_TOWER1 = 11;
		public const int CASTLE_PIECE_STONE_TOWER2 = 12;
		public const int CASTLE_PIECE_STONE_TOWER3 = 13;
		public const int CASTLE_PIECE_STONE_TOWER4 = 14;
		public const int CASTLE_PIECE_STONE_TOWER5 = 15;
		public const int CASTLE_PIECE_STONE_TOWER6 = 16;
		public const int CASTLE_PIECE_STONE_TOWER7 = 17;
		public const int CASTLE_PIECE_STONE_TOWER8 = 18;
		public const int CASTLE_PIECE_STONE_TOWER9 = 19;
		public const int CASTLE_PIECE_STONE_TOWER10 = 20;
		public const int CASTLE_PIECE_WOOD_TOWER1 = 21;
		public const int CASTLE_PIECE_WOOD_TOWER2 = 22;
		public const int CASTLE_PIECE_WOOD_TOWER3 = 23;
		public const int CASTLE_PIECE_WOOD_TOWER4 = 24;
		public const int CASTLE_PIECE_WOOD_TOWER5 = 25;
		public const int CASTLE_PIECE_WOOD_TOWER6 = 26;
		public const int CASTLE_PIECE_WOOD_TOWER7 = 27;
		public const int CASTLE_PIECE_WOOD_TOWER8 = 28;
		public const int CASTLE_PIECE_WOOD_TOWER9 = 29;
		public const int CASTLE_PIECE_WOOD_TOWER10 = 30;
		public const int CASTLE_PIECE_GUARD_HOUSE = 31;
		public const int CASTLE_PIECE_SMELTER = 32;
		public const int CASTLE_PIECE_WOOD_WALL = 33;
		public const int CASTLE_PIECE_STONE_WALL = 34;
		public const int CASTLE_PIECE_MOAT = 35;
		public const int CASTLE_PIECE_PIT = 36;
		public const int CASTLE_PIECE_GATE_HOUSE_NS = 37;
		public const int CASTLE_PIECE_GATE_HOUSE_EW = 38;
		public const int CASTLE_PIECE_WOOD_GATE_HOUSE_NS = 39;
		public const int CASTLE_PIECE_WOOD_GATE_HOUSE_EW = 40;
		public const int CASTLE_PIECE_TURRET = 41;
		public const int CASTLE_PIECE_BALLISTA_TOWER = 42;
		public const int CASTLE_PIECE_TUNNEL = 43;
		public const int CASTLE_PIECE_BOMBARD = 44;
		public const int CASTLE_PIECE_CHEST = 45;
		public const int CASTLE_PIECE_STATUE = 46;
		public const int CASTLE_PIECE_ROCK_SMALL_1 = 51;
		public const int CASTLE_PIECE_ROCK_SMALL_2 = 52;
		public const int CASTLE_PIECE_ROCK_SMALL_3 = 53;
		public const int CASTLE_PIECE_ROCK_SMALL_4 = 54;
		public const int CASTLE_PIECE_ROCK_MEDIUM_1 = 55;
		public const int CASTLE_PIECE_ROCK_MEDIUM_2 = 56;
		public const int CASTLE_PIECE_ROCK_LARGE_1 = 57;
		/// <summary>
		/// Code that checks for rocks by range relies on this matching ROCK_LARGE_1. If a rock type
		/// is added after it, this value must be raised as well.
		/// </summary>
		public const int CASTLE_PIECE_ROCK_END = 57;  // THIS NEEDS TO BE THE SAME VALUE AS THE LAST ROCK
		
		public const int CASTLE_PIECE_GUARD_HOUSE_2_GFXONLY = 60;
		public const int CASTLE_PIECE_GUARD_HOUSE_3_GFXONLY = 61;
		public const int CASTLE_PIECE_GUARD_HOUSE_4_GFXONLY = 62;
		
		// These pieces are used when randomising the wall type, they should not be part of the castle building data
		public const int CASTLE_PIECE_STONE_WALL_BLOCK = 65;
		public const int CASTLE_PIECE_WOOD_WALL_BLOCK = 66;
		

		
		/*********************************************
		 * Unit Constants
		 *********************************************/
		public const int CASTLE_UNITS = 69;
		//Everything with an ID of less than 69 is a piece, and not a Unit
		
		//These units are only for use when defending a battle (although the activeattacker is attcker peasant)
		public const int CASTLE_UNIT_DEFENDER_PEASANT = 70;
		public const int CASTLE_UNIT_DEFENDER_SWORDSMAN = 71;
		public const int CASTLE_UNIT_DEFENDER_ARCHER = 72;
		public const int CASTLE_UNIT_DEFENDER_PIKEMAN = 73;
		public const int CASTLE_UNIT_DEFENDER_CATAPULT = 74;
		public const int CASTLE_UNIT_DEFENDER_OIL = 75;
		public const int CASTLE_UNIT_SCOUT = 76;
		public const int CASTLE_UNIT_DEFENDER_WOLF = 77;
		public const int CASTLE_UNIT_DEFENDER_KNIGHT = 78;
		public const int CASTLE_UNIT_DEFENDER_TUNNELLER_SPECIAL = 79;
		
		//This can be changed to be one of the above, but for display when someone is attacking it's
		//better for these units to be separated
		public const int CASTLE_UNIT_AGGRESSIVEDEFENDER_PEASANT = 80;
		public const int CASTLE_UNIT_AGGRESSIVEDEFENDER_SWORDSMAN = 81;
		public const int CASTLE_UNIT_AGGRESSIVEDEFENDER_PIKEMAN = 82;
		public const int CASTLE_UNIT_DEFENSIVEDEFENDER_SWORDSMAN = 83;
		
		public const int CASTLE_UNIT_DEFENDER_CAPTAIN_COMMAND1 = 85;
		/// <summary>
		/// This evaluates to 89 and marks the top of the captain block that starts at 85.
		/// </summary>
		public const int CASTLE_UNIT_DEFENDER_CAPTAIN_END = CASTLE_UNIT_DEFENDER_CAPTAIN_COMMAND1+4;
		
		// These units are on the attackers side, but not in defending villages
		public const int CASTLE_UNIT_ATTACKER_PEASANT = 90;
		public const int CASTLE_UNIT_ATTACKER_SWORDSMAN = 91;
		public const int CASTLE_UNIT_ATTACKER_ARCHER = 92;
		public const int CASTLE_UNIT_ATTACKER_PIKEMAN = 93;
		public const int CASTLE_UNIT_ATTACKER_CATAPULT = 94;
		
		/* These are the combat Command powers (called 'Actions' in the database) */
		public const int CASTLE_UNIT_CAPTAIN_DELAY = 100;
		public const int CASTLE_UNIT_CAPTAIN_RALLYING_CRY = 101;
		public const int CASTLE_UNIT_CAPTAIN_ARROW_VOLLEY = 102;
		public const int CASTLE_UNIT_CAPTAIN_CATAPULT_VOLLEY = 103;
		public const int CASTLE_UNIT_CAPTAIN_BATTLE_CRY = 104;
		public const int CASTLE_UNIT_CAPTAIN_COMMAND6 = 105;
		public const int CASTLE_UNIT_CAPTAIN_COMMAND7 = 106;
		public const int CASTLE_UNIT_CAPTAIN_COMMAND8 = 107;
		
		/// <summary>
		/// This evaluates to 109, two above the last named command.
		/// </summary>
		public const int CASTLE_UNIT_CAPTAIN_END = CASTLE_UNIT_CAPTAIN_COMMAND8+2;
		
		/// <summary>
		/// This evaluates to 110, the inclusive upper bound used by isTroop.
		/// </summary>
		public const int CASTLE_UNIT_MAX_VALUE = CASTLE_UNIT_CAPTAIN_END+1;



		/******************************************************
		 * Attack Types
		 ******************************************************/
		  
		//CAPTURE - Attacker needs to take out the Keep
		public const int CASTLE_ATTACK_TYPE_CAPTURE = 1;
		//PILLAGE - Attacker just needs to defeat the troops on destroying the storeHouse
		public const int CASTLE_ATTACK_TYPE_PILLAGE_stockpile = 2;
		//RANSACK - Attacker just needs to defeat the troops on destroying the GuardHouse
		public const int CASTLE_ATTACK_TYPE_RANSACK = 3;
		//PILLAGE granary
		public const int CASTLE_ATTACK_TYPE_PILLAGE_granary = 4;
		//PILLAGE hall
		public const int CASTLE_ATTACK_TYPE_PILLAGE_hall = 5;
		//PILLAGE inn
		public const int CASTLE_ATTACK_TYPE_PILLAGE_inn = 6;
		//PILLAGE armoury
		public const int CASTLE_ATTACK_TYPE_PILLAGE_armoury = 7;
		//Make Vassal
		public const int CASTLE_ATTACK_TYPE_MAKE_VASSAL = 8;
		//Raze
		public const int CASTLE_ATTACK_TYPE_RAZE = 9;
		//Scout
		public const int CASTLE_ATTACK_TYPE_SCOUTING = 10;
		//Generic attack.  We may use this in future to make the attack faster, etc.
		public const int CASTLE_ATTACK_TYPE_GENERIC_ATTACK = 11;
		public const int CASTLE_ATTACK_TYPE_RAID = 12;
		//Tutorial attack - can't lose it
		public const int CASTLE_ATTACK_TYPE_TUTORIAL_ATTACK = 13;
		//dynamic - event to run combat
		public const int CASTLE_ATTACK_TYPE_SPECIAL = 15;
		//Invasion
		public const int CASTLE_ATTACK_TYPE_INVASION_ATTACK = 17;
		// Captain Powers
		public const int CASTLE_ATTACK_TYPE_CAPTAIN_BUY_VILLAGE = 18;

		// The same attack types under the names the attack screens use.
		public const int ATTACK_TROOPS = CASTLE_ATTACK_TYPE_GENERIC_ATTACK, ATTACK_TYPE_ATTACK = CASTLE_ATTACK_TYPE_GENERIC_ATTACK;
		public const int ATTACK_CONQUER = CASTLE_ATTACK_TYPE_CAPTURE, ATTACK_TYPE_CONQUER = CASTLE_ATTACK_TYPE_CAPTURE;
		public const int PILLAGE_1 = CASTLE_ATTACK_TYPE_PILLAGE_stockpile, PILLAGE_2 = CASTLE_ATTACK_TYPE_PILLAGE_granary, PILLAGE_3 = CASTLE_ATTACK_TYPE_PILLAGE_hall,
			PILLAGE_4 = CASTLE_ATTACK_TYPE_PILLAGE_inn, PILLAGE_5 = CASTLE_ATTACK_TYPE_PILLAGE_armoury;
		public const int ATTACK_TYPE_PILLAGE_WAREHOUSE = CASTLE_ATTACK_TYPE_PILLAGE_stockpile, ATTACK_TYPE_PILLAGE_ADMIN_BLOCK = CASTLE_ATTACK_TYPE_PILLAGE_granary,
			ATTACK_TYPE_PILLAGE_VILLAGE = CASTLE_ATTACK_TYPE_PILLAGE_hall, ATTACK_TYPE_PILLAGE_BARRACKS = CASTLE_ATTACK_TYPE_PILLAGE_inn,
			ATTACK_TYPE_PILLAGE_ARMOURY = CASTLE_ATTACK_TYPE_PILLAGE_armoury;
		public const int RANSACK = CASTLE_ATTACK_TYPE_RANSACK, ATTACK_TYPE_RANSACK = CASTLE_ATTACK_TYPE_RANSACK;
		public const int RAZE = CASTLE_ATTACK_TYPE_RAZE, ATTACK_TYPE_RAZE = CASTLE_ATTACK_TYPE_RAZE;
		public const int ATTACK_TYPE_GOLD_RAID = CASTLE_ATTACK_TYPE_RAID;
		public const int ALTERNATE_RULESET_STANDARD = 0;
		
		/*********************************************
		 * Reinforcement types
		 *********************************************/
		//Just supporting
		public const int CASTLE_REINFORCEMENTS_SUPPORTING = 20;
		//Ready to return
		public const int CASTLE_REINFORCEMENTS_RETURNING = 21;
		

		/*********************************************
		 * Vassal orders types - Designed to work off a slider for gold.
		 *********************************************/
		//Send Troops
		public const int CASTLE_ATTACK_TYPE_SEND_TROOPS_TO_VASSAL = 30;
		//AdminTroops - {gold} gold per minute rounded up
		public const int CASTLE_ATTACK_TYPE_SEND_TROOPS_TO_CAPITAL = 31;

		public const int BATTLE_HONOUR_3RD_AGE_MULTIPLIER = 10;

		public const int CASTLE_SNAPSHOT_SPY_REPORT = 0;
		public const int CASTLE_SNAPSHOT_PRE_ATTACK_ATTACKER_SETUP = 1;
		public const int CASTLE_SNAPSHOT_BATTLE_SETUP = 2;
		public const int CASTLE_SNAPSHOT_TROOP_POSITION_MEMORY = 3;
		public const int CASTLE_SNAPSHOT_SCOUT_LAYOUT_CASTLE = 4;
		public const int CASTLE_SNAPSHOT_SCOUT_LAYOUT_TROOPS = 5;
		
		
		// This DateTime is used for the Forest Land change, until we know for definite that the change date
		// is in the future, and we can get a database date to compare with, we should be using localClock for
		// this check.  Once we know the server has been updated we need to check it once.  If there are 
		// any further problems, we do a server update to tell everyone.
		public static readonly DateTime PRE_FOREST_CHANGE_DATE = new DateTime(2014, 10, 2, 10, 20, 0);
		

		/// <summary>
		/// Is the attack type a pillage attack?
		/// </summary>
		/// <returns><c>true</c> if this instance is pillage the specified attackType; otherwise, <c>false</c>.</returns>
		/// <param name="attackType">Attack type.</param>
		public static bool isPillage(int attackType)
		{
			// All five pillage targets count as pillage. Raid (12) is a separate type and is not
			// included.
			return ((attackType == CASTLE_ATTACK_TYPE_PILLAGE_armoury)
			        || (attackType == CASTLE_ATTACK_TYPE_PILLAGE_granary)
			        || (attackType == CASTLE_ATTACK_TYPE_PILLAGE_hall)
			        || (attackType == CASTLE_ATTACK_TYPE_PILLAGE_inn)
			        || (attackType == CASTLE_ATTACK_TYPE_PILLAGE_stockpile));
		}

		public static bool canBeAimed(int elementType)
		{
			// Only the attacking catapult and the two volley powers take a target point. Defender
			// catapults are not included.
			return ((elementType == CASTLE_UNIT_ATTACKER_CATAPULT)
				|| (elementType == CASTLE_UNIT_CAPTAIN_ARROW_VOLLEY)
				|| (elementType == CASTLE_UNIT_CAPTAIN_CATAPULT_VOLLEY));
		}

		public static bool isTower(int elementType)
		{
			// Only stone towers 1..4 and wood tower 1 count as towers. Tower codes 15..20 and
			// 22..30 return false.
			return (((elementType >=  CASTLE_PIECE_STONE_TOWER1) && (elementType <= CASTLE_PIECE_STONE_TOWER4))||
				(elementType == CASTLE_PIECE_WOOD_TOWER1));
		}

		public static bool isTroop(int elementType)
		{
			// Both ends are inclusive, running from 69 up to CASTLE_UNIT_MAX_VALUE (110). That
			// range includes the captain command codes 100..109, not only fighting troops.
			return ((elementType >= CASTLE_UNITS) && (elementType <= CASTLE_UNIT_MAX_VALUE));
		}

		public static bool isCaptainPower(int elementType)
		{
			// Only the five codes 100..104 count as captain powers. COMMAND6..COMMAND8 (105..107)
			// are outside this range.
			return ((elementType >= CASTLE_UNIT_CAPTAIN_DELAY) && (elementType <= CASTLE_UNIT_CAPTAIN_BATTLE_CRY));
		}

		public static bool isGatehouse(int elementType)
		{
			return ((elementType == CASTLE_PIECE_GATE_HOUSE_EW) ||
				(elementType == CASTLE_PIECE_GATE_HOUSE_NS) ||
				(elementType == CASTLE_PIECE_WOOD_GATE_HOUSE_EW)||
				(elementType == CASTLE_PIECE_WOOD_GATE_HOUSE_NS));
		}

		public static bool validatePlacement(CastleElement element)
		{
			return CastlesCommon.validatePlacement((int)element.elementType, (int)element.xPos, (int)element.yPos);
		}

		public static bool validatePlacement(int elementType, int xPos, int yPos)
		{
			// getElementSize takes xPos and yPos by ref and moves them to the top-left cell of the
			// footprint. Every bounds check below therefore works on the top-left corner, not on
			// the stored anchor. The parameters are locals, so the caller's values are not
			// changed.
			int size = CastlesCommon.getElementSize(elementType, ref xPos, ref yPos);

			if (elementType < CastlesCommon.CASTLE_UNITS)
			{
				if (elementType != CASTLE_PIECE_TUNNEL)
				{
					//Place not allowed over keep
					if ((xPos < CastlesCommon.CASTLE_PIECE_WOOD_WALL) || (yPos < CastlesCommon.CASTLE_PIECE_WOOD_WALL))
					{
						return false;
					}
					//Place not allowed outside of the wall
					if (((xPos + (size - 1)) >= CastlesCommon.CASTLE_UNIT_DEFENDER_CAPTAIN_COMMAND1) ||
					    ((yPos + (size - 1)) >= CastlesCommon.CASTLE_UNIT_DEFENDER_CAPTAIN_COMMAND1))
					{
						return false;
					}
					//Place not allowed inside rock
					for (int x = xPos; x < (xPos + size); x++)
					{
						for (int y = yPos; y < (yPos + size); y++)
						{
							if ((x >= CastlesCommon.CASTLE_PIECE_ROCK_MEDIUM_1)
							    && (y >= CastlesCommon.CASTLE_PIECE_ROCK_MEDIUM_1)
							    && (x < 63)
							    && (y < 63))
							{
								return false;
							}
						}
					}
				}
				//Tunnels can't be placed inside the castle area
				else if ((xPos >= CastlesCommon.CASTLE_PIECE_WOOD_WALL) &&
				         (xPos < CastlesCommon.CASTLE_UNIT_DEFENDER_CAPTAIN_COMMAND1) &&
				         (yPos >= CastlesCommon.CASTLE_PIECE_WOOD_WALL) &&
				         (yPos < CastlesCommon.CASTLE_UNIT_DEFENDER_CAPTAIN_COMMAND1))
				{
					return false;
				}
			}
			else
			{
				//Can't be outside the stone wall
				if ((xPos < CASTLE_PIECE_WOOD_WALL) || (yPos < CASTLE_PIECE_WOOD_WALL))
				{
					return false;
				}
				//Can't be on or outside the keep line
				if (((xPos + (size - 1)) >= CastlesCommon.CASTLE_UNIT_DEFENDER_CAPTAIN_COMMAND1) ||
				    ((yPos + (size - 1)) >= CastlesCommon.CASTLE_UNIT_DEFENDER_CAPTAIN_COMMAND1))
				{
					return false;
				}
				//Not allowing units 'in' rocks, unless they're in a forest - which are a 1 x 2 gap.
				if ((xPos >= CastlesCommon.CASTLE_PIECE_ROCK_MEDIUM_2) &&
				    (yPos >= CastlesCommon.CASTLE_PIECE_ROCK_MEDIUM_2) &&
				    (xPos < CastlesCommon.CASTLE_PIECE_GUARD_HOUSE_4_GFXONLY) &&
				    (yPos < CastlesCommon.CASTLE_PIECE_GUARD_HOUSE_4_GFXONLY))
				{
					//Forest checking
					if ((yPos == CastlesCommon.CASTLE_PIECE_GUARD_HOUSE_4_GFXONLY-4) &&
					    (xPos >= CastlesCommon.CASTLE_PIECE_ROCK_MEDIUM_2) &&
					    (xPos <= CastlesCommon.CASTLE_PIECE_GUARD_HOUSE_4_GFXONLY-3))
					{
						//Good
					}
					else if ((yPos == CastlesCommon.CASTLE_PIECE_GUARD_HOUSE_4_GFXONLY-3) &&
					         (xPos >= CastlesCommon.CASTLE_PIECE_GUARD_HOUSE_4_GFXONLY-4) &&
					         (xPos <= CastlesCommon.CASTLE_PIECE_GUARD_HOUSE_4_GFXONLY-3))

					{
						//Good
					}
					else
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Any piece/unit that is larger than 1 grid cell large returns a size greater than 1.
		/// 
		/// One thing to note.  Most pieces actually centre don't have their xPos/yPos in the top left corner.  
		/// If this method has to adjust the corner in any way, it sets the xPos and yPos to be the TOP LEFT of
		/// the piece/unit on grid, and then the caller to the method won't need to bothered with adjustments.
		/// </summary>
		/// <returns>The element size.</returns>
		/// <param name="elementType">Element type.</param>
		public static int getElementSize(int elementType, ref int xPos, ref int yPos)
		{
			// The sizes are side lengths of square footprints, and the anchor shifts depend on the
			// size. For example, a keep stored at (40,40) becomes top-left (38,37) and covers 6x6
			// cells. Any type not listed, including every unit, has size 1 with no shift.
			switch (elementType)
			{
				case CASTLE_PIECE_STONE_TOWER1:
				case CASTLE_PIECE_WOOD_TOWER1:
				case CASTLE_PIECE_TURRET:
				case CASTLE_PIECE_ROCK_MEDIUM_1:
				case CASTLE_PIECE_ROCK_MEDIUM_2:
				{
					// Size-2 pieces shift only on y, so their anchor is already in the left
					// column.
					yPos--;
					return 2;	
				}
				case CASTLE_PIECE_STONE_TOWER2:
				case CASTLE_PIECE_GUARD_HOUSE:
				case CASTLE_PIECE_GATE_HOUSE_NS:
				case CASTLE_PIECE_GATE_HOUSE_EW:
				case CASTLE_PIECE_WOOD_GATE_HOUSE_NS:
				case CASTLE_PIECE_WOOD_GATE_HOUSE_EW:
				case CASTLE_PIECE_BALLISTA_TOWER:
				case CASTLE_PIECE_BOMBARD:
				case CASTLE_PIECE_ROCK_LARGE_1:
				{
					yPos--;
					xPos--;
					return 3;	
				}
				case CASTLE_PIECE_STONE_TOWER3:
				case CASTLE_PIECE_SMELTER:
				{
					yPos-=2;
					xPos--;
					return 4;		
				}
				case CASTLE_PIECE_STONE_TOWER4:
				{
					yPos-=2;
					xPos-=2;
					return 5;	
				}
				case CASTLE_PIECE_KEEP1:
				case CASTLE_PIECE_KEEP2:
				case CASTLE_PIECE_KEEP3:
				case CASTLE_PIECE_KEEP4:
				case CASTLE_PIECE_KEEP5:
				case CASTLE_PIECE_KEEP6:
				case CASTLE_PIECE_KEEP7:
				case CASTLE_PIECE_KEEP8:
				case CASTLE_PIECE_KEEP9:
				case CASTLE_PIECE_KEEP10:
				{
					xPos-=2;
					yPos-=3;
					return 6;	
				}

				default:
				{
					return 1;
				}	
			}
		}
		
		public static CastleLayout buildCastleLayout(List<CastleElement> elements)
		{
			CastleLayout layout = new CastleLayout();
			layout.clearMap();
			layout.addElements(elements);
			return layout;
		}

		public static CastleLayout buildCastleLayoutNoMap(List<CastleElement> elements)
		{
			CastleLayout layout = new CastleLayout();
			// No map clear is done here, so only the element list is filled, without grid
			// occupancy.
			layout.addElementsNoMap(elements);
			return layout;
		}

		public static CastleLayout buildCastleLayoutCombat(List<CastleElement> elements)
		{
			CastleLayout layout = new CastleLayout();
			// The combat clear is given true here and false in the rebuild variant. Only the flag
			// differs between the two calls.
			layout.clearMapCombat(true);
			layout.addElements(elements);
			
			//Many code paths coming next use a sparse array of the elements.  For combat purposes
			//build this here.
			layout.createSparseArray();
			
			return layout;
		}
		
		
		/// <summary>
		/// This method counts the 'land tiles' occupied by the castle elements.  If you are adding new elements,
		/// please modify this method to take their 'land area' into account.
		/// </summary>
		public static int countCastleTiles(List<CastleElement> elements)
		{
			int usedGridCells = 0;

			foreach (CastleElement element in elements)
			{
				//    CASTLE_PIECE_KEEP1 = 1 .. CASTLE_PIECE_KEEP10 = 10
				// and 
				//    CASTLE_UNITS = 69
				// Both ranges are excluded
				if ((element.elementType > CastlesCommon.CASTLE_PIECE_KEEP10)
					&& (element.elementType < CastlesCommon.CASTLE_UNITS))
				{
					// The same dummy variable is passed for both ref arguments, and its adjusted
					// value is thrown away. Only the returned size is used.
					int dummy = 0;
					// This adds the side length, not the area. A 3x3 guard house adds 3, and a
					// single wall block adds 1.
					usedGridCells += CastlesCommon.getElementSize(element.elementType, ref dummy, ref dummy);
				}
			}
			
			return usedGridCells;
		}

		//These methods can either create the map from scratch, or reread the data and build the map from new.
		public static void buildCastleLayout(List<CastleElement> elements, ref CastleLayout map)
		{
			// When map is null, a new layout is created and written back through the ref
			// parameter. An existing layout is cleared and refilled in place, so other holders of
			// the same reference see the new contents.
			if (map == null)
			{
				map = new CastleLayout();
			}
			
			map.clearMap();
			map.addElements(elements);
		}

		public static void buildCastleLayoutClient(List<CastleElement> elements, ref CastleLayout map)
		{
			if (map == null)
			{
				map = new CastleLayout();
			}
			
			map.clearMapCombat(true);
			map.addElements(elements);
		}
		
		/// <summary>
		/// This is the version of the method for combat, only used on the client.  OLD CODE.
		/// </summary>
		public static void buildCastleLayoutCombat(List<CastleElement> elements, ref CastleLayout map)
		{
			if (map == null)
			{
				map = new CastleLayout();
			}

			map.clearMapCombat(true);
			map.addElements(elements);
			
			//Many code paths coming next use a sparse array of the elements.  For combat purposes
			//build this here.
			map.createSparseArray();
		}

		/// <summary>
		/// This is the version of the method for combat, only used on the client.
		/// </summary>
		public static void buildCastleLayoutCombatRebuild(List<CastleElement> elements, ref CastleLayout map, bool newElements)
		{
			if (map == null)
			{
				map = new CastleLayout();
			}

			// The sparse array is only rebuilt when newElements is true. Otherwise the array built
			// by an earlier call is kept as it was.
			map.clearMapCombat(false);
			map.addElements(elements);
			
			//New elements created since we last did it, so update the sparse array
			if (newElements)
			{
				map.rebuildSparseArray();
			}
		}

		/// <summary>
		/// Calcs the construction time.  The research level, capital status and cards all affect the speed, and
		/// this method works out how long to build the element in seconds.
		/// </summary>
		public static double calcConstrTime(WorldData worldData, CastleElement element, int constructionResearchLevel,
		                                    bool isCapital, CardData cardData)
		{
			return CastlesCommon.calcConstrTime(worldData, (int)element.elementType, constructionResearchLevel, isCapital, cardData);
		}

		public static double calcConstrTime(WorldData worldData, int elementType, int constructionResearchLevel,
		                                    bool isCapital, CardData cardData)
		{
			double castleConstructionMultiplier = 1.0;

			if (!isCapital)
			{
				// constructionResearchLevel is used directly as an array index. A level outside
				// the table throws IndexOutOfRangeException. It is not clamped.
				castleConstructionMultiplier = ResearchData.CastleConstructionTimes[constructionResearchLevel];
			}
			else
			{
				// Capitals read a separate table indexed by the same level. Because of this, both
				// tables need the same number of entries.
				castleConstructionMultiplier = ResearchData.CastleConstructionTimes_Capitals[constructionResearchLevel];
			}
			
			// Cards alter time, but this isn't based on research
			castleConstructionMultiplier *= CardTypes.getCastleConstructionSpeed(cardData); // (multiplier 1.0)
			
			switch (elementType)
			{
				case CASTLE_PIECE_STONE_TOWER1:
				{
					return worldData.castleConstrTime_StoneTower1*castleConstructionMultiplier;	
				}
				case CASTLE_PIECE_STONE_TOWER2:
				{
					return worldData.castleConstrTime_StoneTower2*castleConstructionMultiplier;	
				}
				case CASTLE_PIECE_STONE_TOWER3:
				{
					return worldData.castleConstrTime_StoneTower3*castleConstructionMultiplier;		
				}
				case CASTLE_PIECE_STONE_TOWER4:
				{
					return worldData.castleConstrTime_StoneTower4*castleConstructionMultiplier;	
				}
				case CASTLE_PIECE_WOOD_TOWER1:
				{
					return worldData.castleConstrTime_WoodTower*castleConstructionMultiplier;	
				}
				case CASTLE_PIECE_STONE_WALL:
				{
					return worldData.castleConstrTime_StoneWall*castleConstructionMultiplier;	
				}
				case CASTLE_PIECE_WOOD_WALL:
				{
					return worldData.castleConstrTime_WoodWall*castleConstructionMultiplier;	
				}
				case CASTLE_PIECE_GUARD_HOUSE:
				{
					return worldData.castleConstrTime_GuardHouse*castleConstructionMultiplier;	
				}
				case CASTLE_PIECE_SMELTER:
				{
					return worldData.castleConstrTime_Smelter*castleConstructionMultiplier;	
				}
				case CASTLE_PIECE_MOAT:
				{
					return worldData.castleConstrTime_Moat*castleConstructionMultiplier;	
				}
				case CASTLE_PIECE_PIT:
				{
					return worldData.castleConstrTime_Pit*castleConstructionMultiplier;	
				}
				case CASTLE_PIECE_GATE_HOUSE_NS:
				case CASTLE_PIECE_GATE_HOUSE_EW:
				{
					return worldData.castleConstrTime_GateHouse*castleConstructionMultiplier;	
				}
				case CASTLE_PIECE_WOOD_GATE_HOUSE_NS:
				case CASTLE_PIECE_WOOD_GATE_HOUSE_EW:
				{
					return worldData.castleConstrTime_GateHouse_Wood*castleConstructionMultiplier;	
				}
				case CASTLE_PIECE_TURRET:
				{
					return worldData.castleConstrTime_Turret*castleConstructionMultiplier;	
				}
				case CASTLE_PIECE_TUNNEL:
				{
					return worldData.castleConstrTime_Tunnel*castleConstructionMultiplier;	
				}
				case CASTLE_PIECE_BALLISTA_TOWER:
				{
					return worldData.castleConstrTime_Ballista*castleConstructionMultiplier;	
				}
				case CASTLE_PIECE_BOMBARD:
				{
					return worldData.castleConstrTime_Bombard*castleConstructionMultiplier;	
				}

				default:
				{
					// We should never really hit this as we should always be able to calculate
					// how long something might take to build
					return 0.0;	
				}			
			}			
		}
		
		/// <summary>
		/// Gets the construction cost for the specified element.
		/// </summary>
		public static void getConstrCost(WorldData worldData, int elementType, ref int woodCost, ref int stoneCost, ref int goldCost, ref int oilCost, ref int ironCost)
		{
			// Each case writes only the resources that piece uses. The other ref values keep
			// whatever the caller passed in, so callers should zero them first. Only the default
			// branch clears all five.
			switch (elementType)
			{
				case CASTLE_PIECE_STONE_TOWER1:
				{
					stoneCost = worldData.castleCost_StoneTower1;
					break;	
				}
				case CASTLE_PIECE_STONE_TOWER2:
				{
					stoneCost = worldData.castleCost_StoneTower2;
					break;	
				}
				case CASTLE_PIECE_STONE_TOWER3:
				{
					stoneCost = worldData.castleCost_StoneTower3;
					break;		
				}
				case CASTLE_PIECE_STONE_TOWER4:
				{
					stoneCost = worldData.castleCost_StoneTower4;
					break;	
				}
				case CASTLE_PIECE_WOOD_TOWER1:
				{
					woodCost = worldData.castleCost_WoodTower;
					break;	
				}
				// Oil pots are priced here even though their code is a unit code, not a piece
				// code.
				case CASTLE_UNIT_DEFENDER_OIL:
				{
					oilCost = worldData.castleCost_OilPot;
					break;	
				}
				case CASTLE_PIECE_STONE_WALL:
				{
					stoneCost = worldData.castleCost_StoneWall;
					break;	
				}
				case CASTLE_PIECE_WOOD_WALL:
				{
					woodCost = worldData.castleCost_WoodWall;
					break;	
				}
				case CASTLE_PIECE_GUARD_HOUSE:
				{
					woodCost = worldData.castleCost_GuardHouse;
					break;	
				}
				case CASTLE_PIECE_SMELTER:
				{
					ironCost = worldData.castleCost_Smelter;
					break;	
				}
				case CASTLE_PIECE_MOAT:
				{
					goldCost = worldData.castleCost_Moat;
					break;	
				}
				case CASTLE_PIECE_PIT:
				{
					ironCost = worldData.castleCost_Pit;
					break;	
				}
				case CASTLE_PIECE_GATE_HOUSE_NS:
				case CASTLE_PIECE_GATE_HOUSE_EW:
				{
					stoneCost = worldData.castleCost_GateHouse;
					break;	
				}
				case CASTLE_PIECE_WOOD_GATE_HOUSE_NS:
				case CASTLE_PIECE_WOOD_GATE_HOUSE_EW:
				{
					woodCost = worldData.castleCost_GateHouse_Wood;
					break;	
				}
				// The turret is the only piece that costs two resources.
				case CASTLE_PIECE_TURRET:
				{
					woodCost = worldData.castleCost_Turret_Wood;
					stoneCost = worldData.castleCost_Turret_Stone;
					break;	
				}
				case CASTLE_PIECE_TUNNEL:
				{
					goldCost = worldData.castleCost_Tunnel;
					break;	
				}
				case CASTLE_PIECE_BALLISTA_TOWER:
				{
					woodCost = worldData.castleCost_BallistaTower;
					break;	
				}
				case CASTLE_PIECE_BOMBARD:
				{
					ironCost = worldData.castleCost_Bombard_Iron;
					break;	
				}
				default:
				{
					woodCost = 0;
					stoneCost = 0;
					goldCost = 0;
					oilCost = 0;
					ironCost = 0;
					break;	
				}			
			}			
		}
		
		
		/// <summary>
		/// Attempts to return the standard string to use for the piece name.  The
		/// string is localizable, so this is client only.
		/// </summary>		
		public static string getPieceName(int elementType)
		{
			switch (elementType)
			{
				case CASTLE_PIECE_STONE_TOWER1:
				{
					return SK.Text("CastlePiece_Lookout Tower", "Lookout Tower");	
				}
				case CASTLE_PIECE_STONE_TOWER2:
				{
					return SK.Text("CastlePiece_Small_Tower", "Small Tower");	
				}
				case CASTLE_PIECE_STONE_TOWER3:
				{
					return SK.Text("CastlePiece_Large_Tower", "Large Tower");	
				}
				case CASTLE_PIECE_STONE_TOWER4:
				{
					return SK.Text("CastlePiece_Great_Tower", "Great Tower");	
				}
				case CASTLE_PIECE_WOOD_TOWER1:
				{
					return SK.Text("CastlePiece_Wooden_Tower", "Wooden Tower");	
				}
				case CASTLE_PIECE_STONE_WALL:
				{
					return SK.Text("CastlePiece_Stone_Wall", "Stone Wall");	
				}
				case CASTLE_PIECE_WOOD_WALL:
				{
					return SK.Text("CastlePiece_Wooden_Wall", "Wooden Wall");	
				}
				case CASTLE_PIECE_STONE_WALL_BLOCK:
				{
					return SK.Text("CastlePiece_Stone_Wallblock", "Stone Wall Block");	
				}
				case CASTLE_PIECE_WOOD_WALL_BLOCK:
				{
					return SK.Text("CastlePiece_Wooden_Wallblock", "Wooden Wall Block");	
				}
				case CASTLE_PIECE_GUARD_HOUSE:
				{
					return SK.Text("CastlePiece_Guard_House", "Guard House");	
				}
				case CASTLE_PIECE_SMELTER:
				{
					return SK.Text("CastlePiece_Smelter", "Smelter");	
				}
				case CASTLE_PIECE_MOAT:
				{
					return SK.Text("CastlePiece_Moat", "Moat");	
				}
				case CASTLE_PIECE_PIT:
				{
					return SK.Text("CastlePiece_Killing_Pits", "Killing Pits");	
				}
				case CASTLE_UNIT_DEFENDER_OIL:
				{
					return SK.Text("CastlePiece_Oil_Pots", "Oil Pots");	
				}
				case CASTLE_PIECE_GATE_HOUSE_NS:
				case CASTLE_PIECE_GATE_HOUSE_EW:
				{
					return SK.Text("CastlePiece_Stone_Gatehouse", "Stone Gatehouse");	
				}
				case CASTLE_PIECE_WOOD_GATE_HOUSE_NS:
				case CASTLE_PIECE_WOOD_GATE_HOUSE_EW:
				{
					return SK.Text("CastlePiece_Wooden_Gatehouse", "Wooden Gatehouse");	
				}
				case CASTLE_PIECE_TURRET:
				{
					return SK.Text("CastlePiece_Turret", "Turret");	
				}
				case CASTLE_PIECE_TUNNEL:
				{
					return SK.Text("CastlePiece_Tunnel", "Tunnel");	
				}
				case CASTLE_PIECE_BALLISTA_TOWER:
				{
					return SK.Text("CastlePiece_Ballista_Tower", "Ballista Tower");	
				}
				case CASTLE_PIECE_BOMBARD:
				{
					return SK.Text("CastlePiece_Bombard", "Bombard");	
				}
				case CASTLE_PIECE_CHEST:
				{
					return SK.Text("CastlePiece_Chest", "Treasure Chest");	
				}
				case CASTLE_PIECE_STATUE:
				{
					// The Statue name is a fixed string and does not go through SK.Text.
					return "Statue";	//Only used for Idols so don't localise
				}
				
				//BATTLE TROOPS
				case CASTLE_UNIT_DEFENDER_PEASANT:
				case CASTLE_UNIT_ATTACKER_PEASANT:
				{
					return SK.Text("GENERIC_Peasant", "Peasant");	
				}
				case CASTLE_UNIT_DEFENDER_ARCHER:
				case CASTLE_UNIT_ATTACKER_ARCHER:
				{
					return SK.Text("GENERIC_Archer", "Archer");	
				}
				case CASTLE_UNIT_DEFENDER_PIKEMAN:
				case CASTLE_UNIT_ATTACKER_PIKEMAN:
				{
					return SK.Text("GENERIC_Pikeman", "Pikeman");	
				}
				case CASTLE_UNIT_DEFENDER_SWORDSMAN:
				case CASTLE_UNIT_ATTACKER_SWORDSMAN:
				{
					return SK.Text("GENERIC_Swordsman", "Swordsman");	
				}
				case CASTLE_UNIT_DEFENDER_CATAPULT:
				case CASTLE_UNIT_ATTACKER_CATAPULT:
				{
					return SK.Text("GENERIC_Catapult", "Catapult");	
				}
				case CASTLE_UNIT_CAPTAIN_DELAY:
				// Both the first captain command code (85) and the delay power (100) show as
				// Captain. The other captain codes fall through to an empty name.
				case CASTLE_UNIT_DEFENDER_CAPTAIN_COMMAND1:
				{
					return SK.Text("GENERIC_Captain", "Captain");	
				}

				default:
				{
					//If we hit this, we don't have a name for the piece so return the empty string
					//and it's hopefully caught by the client at that point....
					return string.Empty;
				}
			}			
		}

		public static string getVillageTroopString(int troopType)
		{
			switch (troopType)
			{
				case CASTLE_UNIT_DEFENDER_PEASANT:
				case CASTLE_UNIT_ATTACKER_PEASANT:
				{
					return "Troops_Peasants";
				}
				case CASTLE_UNIT_DEFENDER_PIKEMAN:
				case CASTLE_UNIT_ATTACKER_PIKEMAN:
				{
					return "Troops_Pikemen";
				}
				case CASTLE_UNIT_DEFENDER_SWORDSMAN:
				case CASTLE_UNIT_ATTACKER_SWORDSMAN:
				{
					return "Troops_Swordsmen";
					
				}
				case CASTLE_UNIT_DEFENDER_ARCHER:
				case CASTLE_UNIT_ATTACKER_ARCHER:
				{
					return "Troops_Archers";
					
				}
				case CASTLE_UNIT_DEFENDER_CATAPULT:
				case CASTLE_UNIT_ATTACKER_CATAPULT:
				{
					return "Troops_Catapults";
					
				}
				case CASTLE_UNIT_SCOUT:
				{
					return "Troops_Scouts";
					
				}
				// All captain command codes map to the same captain key, so their counts share one
				// entry.
				case CASTLE_UNIT_DEFENDER_CAPTAIN_COMMAND1:
				case CASTLE_UNIT_CAPTAIN_DELAY:
				case CASTLE_UNIT_CAPTAIN_RALLYING_CRY:
				case CASTLE_UNIT_CAPTAIN_ARROW_VOLLEY:
				case CASTLE_UNIT_CAPTAIN_CATAPULT_VOLLEY:
				case CASTLE_UNIT_CAPTAIN_BATTLE_CRY:
				case CASTLE_UNIT_CAPTAIN_COMMAND6:
				case CASTLE_UNIT_CAPTAIN_COMMAND7:
				case CASTLE_UNIT_CAPTAIN_COMMAND8:
				{
					return "Troops_Captains";
				}
				default:
				{
					// Types not listed, such as wolves, knights and wall pieces, give an empty
					// key.
					return string.Empty;
				}
			}				
		}
		
		public static string getVillageStationedTroopString(int troopType)
		{
			switch (troopType)
			{
				case CASTLE_UNIT_DEFENDER_PEASANT:
				case CASTLE_UNIT_ATTACKER_PEASANT:
				{
					// Scouts and captains have no stationed key, so they return empty here, unlike
					// getVillageTroopString.
					return "StationedTroops_Peasants";	
				}
				case CASTLE_UNIT_DEFENDER_PIKEMAN:
				case CASTLE_UNIT_ATTACKER_PIKEMAN:
				{
					return "StationedTroops_Pikemen";	
				}
				case CASTLE_UNIT_DEFENDER_SWORDSMAN:
				case CASTLE_UNIT_ATTACKER_SWORDSMAN:
				{
					return "StationedTroops_Swordsmen";	
				}
				case CASTLE_UNIT_DEFENDER_ARCHER:
				case CASTLE_UNIT_ATTACKER_ARCHER:
				{
					return "StationedTroops_Archers";	
				}
				case CASTLE_UNIT_DEFENDER_CATAPULT:
				case CASTLE_UNIT_ATTACKER_CATAPULT:
				{
					return "StationedTroops_Catapults";	
				}
				default:
				{
					return string.Empty;
				}
			}						
		}
		public static int getFullStandHeight(int elementType)
		{
			switch (elementType)
			{
				case CASTLE_PIECE_STONE_WALL:
				{
					return 88;
				}
				case CASTLE_PIECE_WOOD_WALL:
				{
					// This returns 56 through the ROCK_MEDIUM_2 constant. The value is a height,
					// not a piece code.
					return CASTLE_PIECE_ROCK_MEDIUM_2;
				}
				/* These values were determined by eyeballing */
				case CASTLE_PIECE_STONE_TOWER1:
				{
					return 140;
				}
				case CASTLE_PIECE_STONE_TOWER2:
				{
					return 161;
				}
				case CASTLE_PIECE_STONE_TOWER3:
				{
					return 149;	
				}
				case CASTLE_PIECE_STONE_TOWER4:
				{
					return 170;
				}
				case CASTLE_PIECE_WOOD_TOWER1:
				{
					// This returns 83 through the DEFENSIVEDEFENDER_SWORDSMAN constant, used as a
					// height.
					return CASTLE_UNIT_DEFENSIVEDEFENDER_SWORDSMAN;
				}
				default:
				{
					// Anything that is not a wall or one of these towers has no standing height,
					// so the result is 0.
					return 0;
				}
			}		
		}

		public static int getCollapsedStandHeight(int elementType)
		{
			switch (elementType)
			{
				case CASTLE_PIECE_STONE_WALL:
				{
					return 8;
				}
				case CASTLE_PIECE_WOOD_WALL:
				{
					return 6;
				}
				/* These values were determined by eyeballing */
				case CASTLE_PIECE_STONE_TOWER1:
				{
					return 11;
				}
				case CASTLE_PIECE_STONE_TOWER2:
				{
					return 12;
				}
				case CASTLE_PIECE_STONE_TOWER3:
				{
					// This returns 14 through the STONE_TOWER4 constant, used as a height.
					return CASTLE_PIECE_STONE_TOWER4;	
				}
				case CASTLE_PIECE_STONE_TOWER4:
				{
					// This returns 16 through the STONE_TOWER6 constant, used as a height.
					return CASTLE_PIECE_STONE_TOWER6;
				}
				case CASTLE_PIECE_WOOD_TOWER1:
				{
					return 18;
				}
				default:
				{
					return 0;
				}
			}		
		}
		
		public static string getAttackTypeLabel(int attackType)
		{
			switch (attackType)
			{
				case CASTLE_ATTACK_TYPE_CAPTURE:
				{
					return SK.Text("GENERIC_Capture", "Capture");
				}
				case CASTLE_ATTACK_TYPE_RAZE:
				{
					return SK.Text("GENERIC_Raze", "Raze");
				}
				case CASTLE_ATTACK_TYPE_RANSACK:
				{
					return SK.Text("GENERIC_Ransack", "Ransack");
				}
				case CASTLE_ATTACK_TYPE_RAID:
				{
					return SK.Text("GENERIC_Gold_Raid", "Gold Raid");
				}
				case CASTLE_ATTACK_TYPE_PILLAGE_stockpile:
				case CASTLE_ATTACK_TYPE_PILLAGE_granary:
				case CASTLE_ATTACK_TYPE_PILLAGE_hall:
				case CASTLE_ATTACK_TYPE_PILLAGE_inn:
				case CASTLE_ATTACK_TYPE_PILLAGE_armoury:
				{
					return SK.Text("GENERIC_Pillage", "Pillage");
				}
				default:
				{
					// Scouting, vassal, invasion and all other unlisted types show the generic
					// Attack label.
					return SK.Text("GENERIC_Attack", "Attack");
				}
			}
		}

		/// <summary>
		/// Compress the castle data running it through the run-length encoder.
		/// </summary>
		/// <param name="fullData">byte[] of 'fullData' as per server database.</param>
		/// <returns>compressed data</returns>
		public static byte[] compressCastleData(byte[] fullData)
		{
			// The output of this must stay readable by decompressCastleData. The same encoder is
			// shared by client and server, so both sides agree on the format.
			return RLECompress.EncodeData(fullData);
		}

		/// <summary>
		/// Decompress the castle data running it through the run-length decoder.
		/// </summary>
		/// <param name="compressedData">byte[] of 'compressed data' as per server database</param>
		/// <returns>uncompressed data</returns>
		public static byte[] decompressCastleData(byte[] compressedData)
		{
			try
			{
				return RLECompress.DecodeData(compressedData);
			}
			catch (Exception)
			{
				// Any decode failure, whatever the exception, is swallowed. The caller receives a
				// zero-filled buffer of fixed length instead of an error, so a corrupt blob looks
				// like an empty layout.
				return new byte[13924];
			}
		}

		private static double[] baseHonourCosts = new double[] {
			1, 1, 2, 4, 8,
			10, 20, 30, 60, 100,
			200, 400, 600, 800, 1100,
			1500, 2000, 2500, 3000, 3600,
			4200, 5200, 6000 };
		private static double[] villageMultiplierDefender1 = new double[] {2, 3, 4, 5, 5.5, 6, 6.5, 7, 7.5, 8};
		private static double[] villageMultiplierDefender2 = new double[] {0.9, 1.5, 2, 2.6, 3.2, 3.7, 4.3, 4.9, 5.4, 6};
		private static double[] villageMultiplierDefender3 = new double[] {0.8, 1.3, 1.9, 2.4, 2.9, 3.5, 4, 4.6, 5.1, 5.6};
		private static double[] villageMultiplierDefender4 = new double[] {0.7, 1.2, 1.7, 2.2, 2.7, 3.2, 3.7, 4.2, 4.7, 5.3};
		private static double[] villageMultiplierDefender5 = new double[] {0.6, 1.1, 1.6, 2, 2.5, 3, 3.5, 3.9, 4.4, 4.9};
		private static double[] villageMultiplierDefender6 = new double[] {0.5, 0.9, 1.4, 1.8, 2.3, 2.7, 3.2, 3.6, 4.1, 4.5};
		private static double[] villageMultiplierDefender7 = new double[] {0.4, 0.8, 1.2, 1.6, 2.1, 2.5, 2.9, 3.3, 3.7, 4.1};
		private static double[] villageMultiplierDefender8 = new double[] {0.3, 0.7, 1.1, 1.5, 1.8, 2.2, 2.6, 3, 3.4, 3.8};
		private static double[] villageMultiplierDefender9 = new double[] {0.2, 0.6, 0.9, 1.3, 1.6, 2, 2.3, 2.7, 3, 3.4};
		private static double[] villageMultiplierDefender10 = new double[] {0.1, 0.4, 0.7, 1.1, 1.4, 1.7, 2, 2.4, 2.7, 3};
		private static double[] rankDiffs = new double[] {0.05, 0.1, 0.1, 0.1, 0.1, 0.2, 0.4, 0.8, 1.2, 1.5, 1.8, 2.1, 2.4, 2.7, 
			3, 3.3, 3.6, 3.9, 4.2, 4.5, 4.8, 5, 5, 5, 5, 5, 5, 5 };

		public static int calcBattleHonourCost(BattleHonourData data, int altRules, bool eraWorld) {
			bool hasRankAdvantage = false;

			// Using this system you can get honour from attacking lower level players to some extent ( 5->10, 4->9, 3->8)
			if (altRules == 1) {
				hasRankAdvantage = true;
			} else if (altRules == 101) {
				return 0;
			}

			// attackerRank indexes a 23-entry table, so it must be between 0 and 22. It is not
			// clamped, and a value outside that range throws.
			double hc = baseHonourCosts[data.attackerRank];
			double vm = 0;
			double adm = 0;
			double atm = 0;

			// The attacker's village count is shifted down by one and clamped to 0..9. Counts of 0
			// and 1 both use the first column, and 11 or more use the last.
			int v = data.attackNumVillages - 1;
			if (v < 0) {
				v = 0;
			} else if (v > 9) {
				v = 9;
			}

			int dv = data.defenderNumVillages;
			// A defender with 0 or 1 villages uses the first table. Any count of 10 or more, and
			// any negative count, falls through to the tenth table.
			switch (dv) {
			case 0:
			case 1:
				vm = villageMultiplierDefender1[v];
				break;
			case 2:
				vm = villageMultiplierDefender2[v];
				break;
			case 3:
				vm = villageMultiplierDefender3[v];
				break;
			case 4:
				vm = villageMultiplierDefender4[v];
				break;
			case 5:
				vm = villageMultiplierDefender5[v];
				break;
			case 6:
				vm = villageMultiplierDefender6[v];
				break;
			case 7:
				vm = villageMultiplierDefender7[v];
				break;
			case 8:
				vm = villageMultiplierDefender8[v];
				break;
			case 9:
				vm = villageMultiplierDefender9[v];
				break;
			default:
				vm = villageMultiplierDefender10[v];
				break;
			}

			int rd = data.attackerRank - data.defenderRank;
			// This early return checks the unclamped rank difference, so it happens before the
			// clamp below.
			if (hasRankAdvantage && rd <= 0 && data.attackType != CASTLE_ATTACK_TYPE_RAZE) {
				return 0;
			}

			// The difference is clamped to -6..21. Adding 6 then gives an index of 0..27, which
			// covers all 28 entries of rankDiffs.
			if (rd < -6) {
				rd = -6;
			} else if (rd > 21) {
				rd = 21;
			}

			rd += 6;
			// For example, attacker rank 10 against defender rank 8 gives rd 2, index 8, and a
			// factor of 1.2. Attacker rank 3 against rank 9 clamps to -6, giving index 0 and a
			// factor of 0.05.
			adm = rankDiffs[rd];

			switch (data.attackType) {
			case CASTLE_ATTACK_TYPE_PILLAGE_armoury:
			case CASTLE_ATTACK_TYPE_PILLAGE_granary:
			case CASTLE_ATTACK_TYPE_PILLAGE_hall:
			case CASTLE_ATTACK_TYPE_PILLAGE_inn:
			case CASTLE_ATTACK_TYPE_PILLAGE_stockpile:
				atm = 0.4;
				break;
			case CASTLE_ATTACK_TYPE_RANSACK:
				atm = 1;
				break;
			case CASTLE_ATTACK_TYPE_GENERIC_ATTACK:
			case CASTLE_ATTACK_TYPE_TUTORIAL_ATTACK:
				atm = 1.5;
				break;
			case CASTLE_ATTACK_TYPE_CAPTURE:
				atm = 15;
				break;
			case CASTLE_ATTACK_TYPE_RAZE:
				atm = 20;
				// In era worlds a raze squares the rank factor, but only when it is above 1. For
				// example, 1.5 becomes 2.25, while 0.8 stays 0.8 rather than shrinking.
				if (eraWorld && adm > 1) {
					adm *= adm;
				}
				break;
			default:
				atm = 1;
				break;
			}

			// Worked example: attacker rank 10 gives a base of 200. The attacker has 3 villages
			// (column 2) and the defender has 1, giving a village factor of 4. The rank difference
			// of 2 gives 1.2, and a capture gives 15. The result is 200 * 4 * 1.2 * 15 = 14400.
			hc = hc * vm * adm * atm;

			// The cast truncates toward zero, so any total below 1 becomes 0 honour.
			return (int)hc;
		}
		
		// Raw castle elements (x, y, type triples) added for each land type (to go in the db).
		public static int[] forestCastleMap = new int[]{81, 32, 56, 83, 32, 52, 84, 31, 53, 83, 31, 51, 80, 31, 51, 79, 32, 51, 78, 32, 54, 76, 32, 51, 77, 32, 51, 81, 30, 53, 69, 32, 54, 69, 31, 52, 68, 32, 53, 85, 33, 55, 85, 34, 53, 86, 35, 53, 85, 35, 53, 84, 32, 54, 86, 36, 53, 87, 36, 53, 87, 37, 52 };
		
		public static int[] highlandCastleMap = new int[]{31, 39, 57, 31, 36, 56, 28, 43, 56, 36, 31, 56, 36, 32, 54, 35, 32, 52, 34, 32, 53, 33, 31, 54, 32, 31, 53, 32, 32, 51, 33, 32, 51, 34, 31, 51, 30, 31, 54, 31, 32, 51, 31, 34, 52, 32, 34, 52, 32, 33, 52, 32, 37, 53, 31, 37, 52, 30, 36, 54, 30, 41, 54, 32, 41, 53, 29, 44, 54, 30, 44, 53, 30, 45, 52, 31, 42, 53, 31, 41, 54, 29, 40, 51, 29, 39, 51, 38, 32, 52, 38, 30, 51, 36, 29, 54, 34, 30, 53, 47, 31, 57, 50, 32, 56, 53, 31, 56, 31, 52, 56, 32, 53, 51, 32, 50, 53, 49, 32, 52, 52, 32, 54, 53, 32, 52, 52, 31, 52, 54, 32, 54, 56, 32, 51, 57, 32, 51, 45, 32, 54, 44, 32, 52, 43, 32, 54, 45, 31, 52, 51, 30, 52 };
		
		public static int[] peakCastleMap = new int[]{31, 84, 57, 34, 86, 55, 37, 87, 55, 53, 86, 56, 56, 87, 55, 60, 86, 57, 31, 72, 56, 62, 85, 52, 62, 87, 53, 58, 86, 54, 55, 86, 54, 55, 85, 52, 52, 85, 52, 52, 88, 53, 53, 87, 51, 36, 85, 53, 36, 86, 53, 33, 85, 53, 32, 86, 53, 30, 86, 52, 29, 85, 53, 29, 83, 54, 32, 82, 51, 32, 81, 53, 31, 82, 52, 39, 85, 51, 40, 85, 52, 32, 73, 53, 32, 70, 52, 32, 69, 53, 63, 85, 51, 59, 89, 57, 79, 86, 57, 83, 86, 55, 85, 83, 55, 75, 86, 56, 85, 84, 53, 85, 85, 53, 86, 84, 51, 85, 81, 51, 85, 80, 54, 85, 78, 52, 81, 85, 54, 81, 86, 52, 74, 85, 52, 77, 85, 53, 77, 86, 54, 77, 87, 51, 73, 85, 54, 82, 85, 51, 82, 86, 52, 85, 86, 53, 86, 85, 52, 84, 87, 51, 85, 79, 51, 87, 82, 53 };
		
		/// <summary>
		/// Inserts the land type additions.  Done like this because the int[] values above can never be upgraded...... For now
		/// we are using an int[], and in future this should be moved across to a string, that have more flexibility potentially.
		/// </summary>
		/// <param name="elements">Elements.</param>
		/// <param name="landType">Land type.</param>
		public static void addLandTypeAdditions(List<CastleElement> elements, int landType)
		{
			// Terrain IDs start at 1000000000 and count up by one per element. Every call starts
			// again from the same value, so the same land type always yields the same IDs. Two
			// calls on one list would produce duplicate IDs.
			long counter = 1000000000;
			int[] terrainToUse = null;

			// Land types other than Forest, Highland and Peak add nothing, and the list is left
			// unchanged.
			if (landType == (int)LandTypes.Forest)
			{
				terrainToUse = forestCastleMap;
			}
			else if (landType == (int)LandTypes.Highland){
				terrainToUse = highlandCastleMap;
			}
			else if (landType == (int)LandTypes.Peak)
			{
				terrainToUse = peakCastleMap;
			}

			if (terrainToUse != null)
			{
				// The arrays are read as (x, y, type) triples. The loop assumes the length is a
				// multiple of 3, because a partial final triple would index past the end.
				for (int i = 0; i < terrainToUse.Length; i += 3)
				{
					CastleElement newElement = new CastleElement();
					// Each value is cast to byte, so anything above 255 would wrap. The types used
					// here are rock codes 51..57.
					newElement.elementType = (byte)terrainToUse[i + 2];
					newElement.xPos = (byte)terrainToUse[i];
					newElement.yPos = (byte)terrainToUse[i + 1];
					// DateTime.MinValue marks the element as already complete, because that
					// completion time is earlier than any real time.
					newElement.completionTime = DateTime.MinValue;
					newElement.elementID = counter++;
					// Elements are appended after whatever the caller already placed. Existing
					// entries are neither checked nor removed.
					elements.Add(newElement);
				}
			}

		}
	}
}
