/*
 * Integer codes for special village kinds, laid out in ranges: paired live and destroyed camps and
 * AI castles from 3 to 18, two siege camp codes, an invasion marker, treasure castles from 41 to
 * 90, resource stashes from 100 to 199 and royal towers from 200 to 220. Three checks test a code
 * against those inclusive ranges. getName turns a code into display text by choosing an SK.Text
 * key. Codes with no case there, such as NORMAL, INVASION_MARKER or FINISHED_RAZE, come back as
 * the Unknown text.
 */
namespace CommonTypes
{
/// <summary>
/// Special Village Types define the types that appear in the specialVillage Table.  This will include things like invasions
/// raidCamps, Treasure castles, piles of resources, Royal Towers etc..
/// </summary>
	public class SpecialVillageTypes
	{
		/// <summary>
		/// Reports give a stash as its offset into the stash codes, which start here.
		/// </summary>
		public enum Type
		{
			/// <summary>
			/// Has the value 100, the same as RESOURCE_PILE_UNKNOWN, so IS_RESOURCE_STASH is true
			/// for it once it is cast to int.
			/// </summary>
			DRUID_HERB_PATCH = RESOURCE_PILE_UNKNOWN,
		}

		/// <summary>
		/// The values from 0 to 2 are general states, not map features, and getName has no case for
		/// them.
		/// </summary>
		public const int NOT_SPECIAL 						= 0;
		public const int NORMAL								= 1;
		public const int FINISHED							= 2;
		/// <summary>
		/// From here to 18, each live kind has an odd code and its destroyed form has the next even
		/// code. For example, BANDIT_CAMP 3 pairs with 4 and AI_WOLF_CASTLE 13 pairs with 14.
		/// </summary>
		public const int BANDIT_CAMP						= 3;
		public const int BANDIT_CAMP_DESTROYED				= 4;
		public const int WOLF_CAMP							= 5;
		public const int WOLF_CAMP_DESTROYED				= 6;
		public const int AI_RAT_CASTLE						= 7;
		public const int AI_RAT_CASTLE_DESTROYED			= 8;
		public const int AI_SNAKE_CASTLE					= 9;
		public const int AI_SNAKE_CASTLE_DESTROYED			= 10;
		public const int AI_PIG_CASTLE						= 11;
		public const int AI_PIG_CASTLE_DESTROYED			= 12;
		public const int AI_WOLF_CASTLE						= 13;
		public const int AI_WOLF_CASTLE_DESTROYED			= 14;
		public const int AI_SMALL_PALADIN_CASTLE			= 15;
		public const int AI_SMALL_PALADIN_CASTLE_DESTROYED	= 16;
		public const int AI_MEDIUM_PALADIN_CASTLE			= 17;
		public const int AI_MEDIUM_PALADIN_CASTLE_DESTROYED	= 18;
		
		/// <summary>
		/// Both siege camp codes share one display name in getName.
		/// </summary>
		public const int ENEMY_CAMP_INVISIBLE				= 20;
		public const int ENEMY_CAMP_VISIBLE					= 21;
		
		public const int INVASION_MARKER					= 30;
		
		/// <summary>
		/// The destroyed code 40 sits just below the live range, so IS_TREASURE_CASTLE is false for
		/// it.
		/// </summary>
		public const int TREASURE_CASTLE_DESTROYED			= 40;
		/// <summary>
		/// Treasure castles take every code from 41 to 90 inclusive, 50 values in all. getName
		/// reads the level from the offset, so 41 is level 1.
		/// </summary>
		public const int TREASURE_CASTLE_01					= 41;
		public const int TREASURE_CASTLE_END				= 90;
		
		/// <summary>
		/// Stashes fill 100 to 199 inclusive. The offset from 100 picks the stash name in getName.
		/// </summary>
		public const int RESOURCE_PILE_UNKNOWN				= 100;
		/// <summary>
		/// IS_RESOURCE_STASH still returns true for 199, because its upper bound is inclusive.
		/// </summary>
		public const int RESOURCE_PILE_END					= 199;	//Not a resource, but declared here while where at it
		
		/// <summary>
		/// Towers run from 200 to 220 inclusive, 21 codes. 200 has a plain name, and 201 to 220
		/// carry their house number.
		/// </summary>
		public const int ROYAL_TOWER_00						= 200;
		public const int ROYAL_TOWER_01						= 201;
		public const int ROYAL_TOWER_02						= 202;
		public const int ROYAL_TOWER_03						= 203;
		public const int ROYAL_TOWER_04						= 204;
		public const int ROYAL_TOWER_05						= 205;
		public const int ROYAL_TOWER_06						= 206;
		public const int ROYAL_TOWER_07						= 207;
		public const int ROYAL_TOWER_08						= 208;
		public const int ROYAL_TOWER_09						= 209;
		public const int ROYAL_TOWER_10						= 210;
		public const int ROYAL_TOWER_11						= 211;
		public const int ROYAL_TOWER_12						= 212;
		public const int ROYAL_TOWER_13						= 213;
		public const int ROYAL_TOWER_14						= 214;
		public const int ROYAL_TOWER_15						= 215;
		public const int ROYAL_TOWER_16						= 216;
		public const int ROYAL_TOWER_17						= 217;
		public const int ROYAL_TOWER_18						= 218;
		public const int ROYAL_TOWER_19						= 219;
		public const int ROYAL_TOWER_20						= 220;
		
		
		
		/// <summary>
		/// The only negative code. It lies outside every range check and gets the Unknown text from
		/// getName.
		/// </summary>
		public const int FINISHED_RAZE						= -1;
		
		/// <summary>
		/// Inclusive range test: 100 and 199 give true, and 99 and 200 give false. It does not
		/// require getName to have a name for the code.
		/// </summary>
		public static bool IS_RESOURCE_STASH(int type)
		{
			if ((type >= RESOURCE_PILE_UNKNOWN) && (type <= RESOURCE_PILE_END))
			{
				return true;
			}

			return false;
		}
		
		/// <summary>
		/// Inclusive range test over 41 to 90. TREASURE_CASTLE_DESTROYED (40) gives false, so
		/// destroyed castles are not counted.
		/// </summary>
		public static bool IS_TREASURE_CASTLE(int type)
		{
			if ((type >= TREASURE_CASTLE_01) && (type <= TREASURE_CASTLE_END))
			{
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// Inclusive range test over 200 to 220. ROYAL_TOWER_00 counts as a tower as well.
		/// </summary>
		public static bool IS_ROYAL_TOWER(int type)
		{
			if ((type >= ROYAL_TOWER_00) && (type <= ROYAL_TOWER_20))
			{
				return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// Starts from the "GENERIC_Unknown" text and replaces it only when a case matches. Any
		/// code left out of the switch keeps that text, and so does a stash offset without a case.
		/// langID is read only in the treasure castle branch.
		/// </summary>
		public static string getName(int type, string langID)
		{
			string retVal  = SK.Text("GENERIC_Unknown", "Unknown");
			
			switch (type)
			{
				case BANDIT_CAMP:
					retVal = SK.Text("GENERIC_Bandit_Camp", "Bandit Camp");
					break;

				case BANDIT_CAMP_DESTROYED:
					retVal = SK.Text("CommonDataTypes_Destroyed_Bandit_Camp", "Destroyed Bandit Camp");
					break;

				case WOLF_CAMP:
					retVal = SK.Text("GENERIC_Wolf_Camp", "Wolf Lair");
					break;

				case WOLF_CAMP_DESTROYED:
					retVal = SK.Text("CommonDataTypes_Destroyed_Wolf_Lair", "Destroyed Wolf Lair");
					break;
					
				case AI_RAT_CASTLE:
					retVal = SK.Text("GENERIC_Rats_Castle", "Rat's Castle");
					break;
				
				case AI_RAT_CASTLE_DESTROYED:
					retVal = SK.Text("CommonDataTypes_Destroyed_Rats_Castle", "Destroyed Rat's Castle");
					break;
				
				case AI_SNAKE_CASTLE:
					retVal = SK.Text("GENERIC_Snakes_Castle", "Snake's Castle");
					break;
				
				case AI_SNAKE_CASTLE_DESTROYED:
					retVal = SK.Text("CommonDataTypes_Destroyed_Snakes_Castle", "Destroyed Snake's Castle");
					break;
				
				case AI_PIG_CASTLE:
					retVal = SK.Text("GENERIC_Pigs_Castle", "Pig's Castle");
					break;
				
				case AI_PIG_CASTLE_DESTROYED:
					retVal = SK.Text("CommonDataTypes_Destroyed_Pigs_Castle", "Destroyed Pig's Castle");
					break;
					
				case AI_WOLF_CASTLE:
					retVal = SK.Text("GENERIC_Wolfs_Castle", "Wolf's Castle");
					break;
				
				case AI_WOLF_CASTLE_DESTROYED:
					retVal = SK.Text("CommonDataTypes_Detroyed_Wolfs_Castle", "Destroyed Wolf's Castle");
					break;
				
				case AI_SMALL_PALADIN_CASTLE:
					retVal = SK.Text("GENERIC_Paladin_Castle", "Paladin's Castle");
					break;
					
				case AI_SMALL_PALADIN_CASTLE_DESTROYED:
					retVal = SK.Text("CommonDataTypes_Destroyed_Paladin_Castle", "Destroyed Paladin's Castle");
					break;
					
				// The medium castle uses the same keys as the small one, so both kinds show the
				// same name, live and destroyed.
				case AI_MEDIUM_PALADIN_CASTLE:
					retVal = SK.Text("GENERIC_Paladin_Castle", "Paladin's Castle");
					break;
				
				case AI_MEDIUM_PALADIN_CASTLE_DESTROYED:
					retVal = SK.Text("CommonDataTypes_Destroyed_Paladin_Castle", "Destroyed Paladin's Castle");
					break;
					
				case ENEMY_CAMP_INVISIBLE:
				case ENEMY_CAMP_VISIBLE:
					retVal = SK.Text("CommonDataTypes_Enemy_Siege_Camp", "Enemy Siege Camp");
					break;
					
				// Offset 0 gives the generic stash name. Only some offsets between 6 and 33 have
				// their own case: 1 to 5, 10, 11, 20, 27 and 34 to 99 have none. For example, code
				// 110 passes IS_RESOURCE_STASH but gets the Unknown text here.
				case RESOURCE_PILE_UNKNOWN:
					retVal = SK.Text("CommonDataTypes_Resource_Stash", "A Resource Stash");
					break;
					
				case RESOURCE_PILE_UNKNOWN+6:
					retVal = SK.Text("CommonDataTypes_Stash_Wood", "A Wood Stash");
					break;
					
				case RESOURCE_PILE_UNKNOWN+7:
					retVal = SK.Text("CommonDataTypes_Stash_Stone", "A Stone Stash");
					break;
					
				case RESOURCE_PILE_UNKNOWN+8:
					retVal = SK.Text("CommonDataTypes_Stash_Iron", "An Iron Stash");
					break;
					
				case RESOURCE_PILE_UNKNOWN+9:
					retVal = SK.Text("CommonDataTypes_Stash_Pitch", "A Pitch Stash");
					break;
					
				case RESOURCE_PILE_UNKNOWN+13:
					retVal = SK.Text("CommonDataTypes_Stash_Apple", "An Apples Stash");
					break;
					
				case RESOURCE_PILE_UNKNOWN+14:
					retVal = SK.Text("CommonDataTypes_Stash_Bread", "A Bread Stash");
					break;
					
				case RESOURCE_PILE_UNKNOWN+16:
					retVal = SK.Text("CommonDataTypes_Stash_Meat", "A Meat Stash");
					break;
					
				case RESOURCE_PILE_UNKNOWN+17:
					retVal = SK.Text("CommonDataTypes_Stash_Cheese", "A Cheese Stash");
					break;
					
				case RESOURCE_PILE_UNKNOWN+18:
					retVal = SK.Text("CommonDataTypes_Stash_Fish", "A Fish Stash");
					break;
					
				case RESOURCE_PILE_UNKNOWN+15:
					retVal = SK.Text("CommonDataTypes_Stash_Veg", "A Veg Stash");
					break;
					
				case RESOURCE_PILE_UNKNOWN+12:
					retVal = SK.Text("CommonDataTypes_Stash_Ale", "An Ale Stash");
					break;
					
				case RESOURCE_PILE_UNKNOWN+21:
					retVal = SK.Text("CommonDataTypes_Stash_Furniture", "A Furniture Stash");
					break;
				
				case RESOURCE_PILE_UNKNOWN+19:
					retVal = SK.Text("CommonDataTypes_Stash_Clothes", "A Clothes Stash");
					break;
					
				case RESOURCE_PILE_UNKNOWN+33:
					retVal = SK.Text("CommonDataTypes_Stash_Wine", "A Wine Stash");
					break;
					
				case RESOURCE_PILE_UNKNOWN+23:
					retVal = SK.Text("CommonDataTypes_Stash_Salt", "A Salt Stash");
					break;
					
				case RESOURCE_PILE_UNKNOWN+24:
					retVal = SK.Text("CommonDataTypes_Stash_Spice", "A Spice Stash");
					break;
					
				case RESOURCE_PILE_UNKNOWN+25:
					retVal = SK.Text("CommonDataTypes_Stash_Silk", "A Silk Stash");
					break;
					
				case RESOURCE_PILE_UNKNOWN+26:
					retVal = SK.Text("CommonDataTypes_Stash_Metalware", "A Metalware Stash");
					break;
					
				case RESOURCE_PILE_UNKNOWN+22:
					retVal = SK.Text("CommonDataTypes_Stash_Venison", "A Venison Stash");
					break;
				
				case RESOURCE_PILE_UNKNOWN+29:
					retVal = SK.Text("CommonDataTypes_Stash_Bows", "A Bow Stash");
					break;
					
				case RESOURCE_PILE_UNKNOWN+28:
					retVal = SK.Text("CommonDataTypes_Stash_Pikes", "A Pike Stash");
					break;
					
				case RESOURCE_PILE_UNKNOWN+30:
					retVal = SK.Text("CommonDataTypes_Stash_Swords", "A Sword Stash");
					break;
					
				case RESOURCE_PILE_UNKNOWN+31:
					retVal = SK.Text("CommonDataTypes_Stash_Armour", "An Armour Stash");
					break;
				
				case RESOURCE_PILE_UNKNOWN+32:
					retVal = SK.Text("CommonDataTypes_Stash_Catapults", "A Catapult Stash");
					break;
					
				// Code 200 gets the plain tower name, while 201 to 220 each have their own
				// numbered key.
				case SpecialVillageTypes.ROYAL_TOWER_00:
					retVal = SK.Text("CommonDataTypes_Royal_Tower", "Royal Tower");
					break;
				
				case SpecialVillageTypes.ROYAL_TOWER_01:
					retVal = SK.Text("CommonDataTypes_Royal_Tower_01", "Royal Tower House 1");
					break;
				
				case SpecialVillageTypes.ROYAL_TOWER_02:
					retVal = SK.Text("CommonDataTypes_Royal_Tower_02", "Royal Tower House 2");
					break;
				
				case SpecialVillageTypes.ROYAL_TOWER_03:
					retVal = SK.Text("CommonDataTypes_Royal_Tower_03", "Royal Tower House 3");
					break;
				
				case SpecialVillageTypes.ROYAL_TOWER_04:
					retVal = SK.Text("CommonDataTypes_Royal_Tower_04", "Royal Tower House 4");
					break;
				
				case SpecialVillageTypes.ROYAL_TOWER_05:
					retVal = SK.Text("CommonDataTypes_Royal_Tower_05", "Royal Tower House 5");
					break;
				
				case SpecialVillageTypes.ROYAL_TOWER_06:
					retVal = SK.Text("CommonDataTypes_Royal_Tower_06", "Royal Tower House 6");
					break;
				
				case SpecialVillageTypes.ROYAL_TOWER_07:
					retVal = SK.Text("CommonDataTypes_Royal_Tower_07", "Royal Tower House 7");
					break;
				
				case SpecialVillageTypes.ROYAL_TOWER_08:
					retVal = SK.Text("CommonDataTypes_Royal_Tower_08", "Royal Tower House 8");
					break;
				
				case SpecialVillageTypes.ROYAL_TOWER_09:
					retVal = SK.Text("CommonDataTypes_Royal_Tower_09", "Royal Tower House 9");
					break;
				
				case SpecialVillageTypes.ROYAL_TOWER_10:
					retVal = SK.Text("CommonDataTypes_Royal_Tower_10", "Royal Tower House 10");
					break;
				
				case SpecialVillageTypes.ROYAL_TOWER_11:
					retVal = SK.Text("CommonDataTypes_Royal_Tower_11", "Royal Tower House 11");
					break;
				
				case SpecialVillageTypes.ROYAL_TOWER_12:
					retVal = SK.Text("CommonDataTypes_Royal_Tower_12", "Royal Tower House 12");
					break;
				
				case SpecialVillageTypes.ROYAL_TOWER_13:
					retVal = SK.Text("CommonDataTypes_Royal_Tower_13", "Royal Tower House 13");
					break;
				
				case SpecialVillageTypes.ROYAL_TOWER_14:
					retVal = SK.Text("CommonDataTypes_Royal_Tower_14", "Royal Tower House 14");
					break;
				
				case SpecialVillageTypes.ROYAL_TOWER_15:
					retVal = SK.Text("CommonDataTypes_Royal_Tower_15", "Royal Tower House 15");
					break;
				
				case SpecialVillageTypes.ROYAL_TOWER_16:
					retVal = SK.Text("CommonDataTypes_Royal_Tower_16", "Royal Tower House 16");
					break;
				
				case SpecialVillageTypes.ROYAL_TOWER_17:
					retVal = SK.Text("CommonDataTypes_Royal_Tower_17", "Royal Tower House 17");
					break;
				
				case SpecialVillageTypes.ROYAL_TOWER_18:
					retVal = SK.Text("CommonDataTypes_Royal_Tower_18", "Royal Tower House 18");
					break;
				
				case SpecialVillageTypes.ROYAL_TOWER_19:
					retVal = SK.Text("CommonDataTypes_Royal_Tower_19", "Royal Tower House 19");
					break;
				
				case SpecialVillageTypes.ROYAL_TOWER_20:
					retVal = SK.Text("CommonDataTypes_Royal_Tower_20", "Royal Tower House 20");
					break;
					
				// Handled apart from the live range below, because it carries no level.
				case SpecialVillageTypes.TREASURE_CASTLE_DESTROYED:
					retVal = SK.Text("CommonDataTypes_Destroyed_Treasure_Castle", "Destroyed Treasure Castle");
					break;
					
				// These 50 labels cover 41 to 90, the same bounds that IS_TREASURE_CASTLE checks.
				// Each label shares the one level-text branch.
				case SpecialVillageTypes.TREASURE_CASTLE_01:
				case SpecialVillageTypes.TREASURE_CASTLE_01+1:
				case SpecialVillageTypes.TREASURE_CASTLE_01+2:
				case SpecialVillageTypes.TREASURE_CASTLE_01+3:
				case SpecialVillageTypes.TREASURE_CASTLE_01+4:
				case SpecialVillageTypes.TREASURE_CASTLE_01+5:
				case SpecialVillageTypes.TREASURE_CASTLE_01+6:
				case SpecialVillageTypes.TREASURE_CASTLE_01+7:
				case SpecialVillageTypes.TREASURE_CASTLE_01+8:
				case SpecialVillageTypes.TREASURE_CASTLE_01+9:
				case SpecialVillageTypes.TREASURE_CASTLE_01+10:
				case SpecialVillageTypes.TREASURE_CASTLE_01+11:
				case SpecialVillageTypes.TREASURE_CASTLE_01+12:
				case SpecialVillageTypes.TREASURE_CASTLE_01+13:
				case SpecialVillageTypes.TREASURE_CASTLE_01+14:
				case SpecialVillageTypes.TREASURE_CASTLE_01+15:
				case SpecialVillageTypes.TREASURE_CASTLE_01+16:
				case SpecialVillageTypes.TREASURE_CASTLE_01+17:
				case SpecialVillageTypes.TREASURE_CASTLE_01+18:
				case SpecialVillageTypes.TREASURE_CASTLE_01+19:
				case SpecialVillageTypes.TREASURE_CASTLE_01+20:
				case SpecialVillageTypes.TREASURE_CASTLE_01+21:
				case SpecialVillageTypes.TREASURE_CASTLE_01+22:
				case SpecialVillageTypes.TREASURE_CASTLE_01+23:
				case SpecialVillageTypes.TREASURE_CASTLE_01+24:
				case SpecialVillageTypes.TREASURE_CASTLE_01+25:
				case SpecialVillageTypes.TREASURE_CASTLE_01+26:
				case SpecialVillageTypes.TREASURE_CASTLE_01+27:
				case SpecialVillageTypes.TREASURE_CASTLE_01+28:
				case SpecialVillageTypes.TREASURE_CASTLE_01+29:
				case SpecialVillageTypes.TREASURE_CASTLE_01+30:
				case SpecialVillageTypes.TREASURE_CASTLE_01+31:
				case SpecialVillageTypes.TREASURE_CASTLE_01+32:
				case SpecialVillageTypes.TREASURE_CASTLE_01+33:
				case SpecialVillageTypes.TREASURE_CASTLE_01+34:
				case SpecialVillageTypes.TREASURE_CASTLE_01+35:
				case SpecialVillageTypes.TREASURE_CASTLE_01+36:
				case SpecialVillageTypes.TREASURE_CASTLE_01+37:
				case SpecialVillageTypes.TREASURE_CASTLE_01+38:
				case SpecialVillageTypes.TREASURE_CASTLE_01+39:
				case SpecialVillageTypes.TREASURE_CASTLE_01+40:
				case SpecialVillageTypes.TREASURE_CASTLE_01+41:
				case SpecialVillageTypes.TREASURE_CASTLE_01+42:
				case SpecialVillageTypes.TREASURE_CASTLE_01+43:
				case SpecialVillageTypes.TREASURE_CASTLE_01+44:
				case SpecialVillageTypes.TREASURE_CASTLE_01+45:
				case SpecialVillageTypes.TREASURE_CASTLE_01+46:
				case SpecialVillageTypes.TREASURE_CASTLE_01+47:
				case SpecialVillageTypes.TREASURE_CASTLE_01+48:
				case SpecialVillageTypes.TREASURE_CASTLE_01+49:
					// An exact ordinal match on "ru" picks a fixed suffix written into the code,
					// in place of the "GENERIC_TREASURE_CASTLE_LEVEL" text. Any other langID,
					// including null, takes the else branch.
					if(langID == "ru")
					{
						// The level is the code minus 41 plus 1, so 41 gives 1 and 90 gives 50.
						retVal = SK.Text("GENERIC_Treasure_Castle", "Treasure Castle") + " ур. " + (type - SpecialVillageTypes.TREASURE_CASTLE_01 + 1).ToString();
					}
					else
					{
						// Worked case: type 45 gives level 45 - 41 + 1 = 5, so the result is the
						// castle text, a space, the level text, " : " and "5".
						retVal = SK.Text("GENERIC_Treasure_Castle", "Treasure Castle") + " " + SK.Text("GENERIC_TREASURE_CASTLE_LEVEL", "Level") + " : " + (type - SpecialVillageTypes.TREASURE_CASTLE_01 + 1).ToString();
					}
					break;
				
			}
			
			return retVal;
		}
		
	}	
}
