/*
 * Defines a fixed set of numeric result codes and turns any code into display text. The
 * one-argument getErrorString maps a code through a single switch, mostly by passing a text key
 * and an English fallback to SK.Text, sometimes by returning a fixed string, and otherwise by
 * building "Unknown Error : " plus the number. The two-argument overload takes that text and, for
 * a chosen group of storage-related codes and the two mobile reward codes, appends a
 * caller-supplied ID. Nothing holds state, so the methods can be called in any order and need no
 * instance.
 */
using System;
namespace CommonTypes
{
	/// <summary>
	/// Holds the enum, one constant and two static lookups. The empty constructor means an instance
	/// carries no data, and every method shown is static, so callers use the type name rather than
	/// creating objects.
	/// </summary>
	public class ErrorCodes
	{
		/// <summary>
		/// The numeric values are fixed explicitly because the server returns codes to clients.
		/// Renumbering or reusing a value would change what every stored or transmitted code means.
		/// New codes go after the current highest value, USER_LEADERSHIP_WRONG_LEVEL = 188.
		/// </summary>
		public enum ErrorCode : int
		{
			/// <summary>
			/// Zero is the default value of any C# enum, so an ErrorCode field or array element
			/// that was never assigned reads as OK. getErrorString returns the literal "OK" for it
			/// without calling SK.Text.
			/// </summary>
			OK = 0,
			/// <summary>
			/// GeneralError below is defined as this member, so code written against either name
			/// gets the value 1 and the same text.
			/// </summary>
			UNKNOWN_FAILURE = 1,
			LOGIN_INVALID_PASSWORD = 2,
			LOGIN_UNKNOWN_USER = 3,
			LOGIN_USER_ALREADY_EXISTS = 4,
			LOGIN_DATABASE_ERROR = 5,
			LOGIN_DATABASE_WRITE_ERROR = 6,
			LOGIN_USERNAME_TOO_LONG = 7,
			LOGIN_PASSWORD_TOO_LONG = 8,
			LOGIN_REALNAME_TOO_LONG = 9,
			LOGIN_EMAIL_TOO_LONG = 10,
			LOGIN_NEW_VERSION = 11,
			LOGIN_SERVER_INACTIVE = 12,
			LOGIN_INVALID_EMAIL_ADDRESS = 13,
			LOGIN_SQL_CONNECTION_ISSUE = 14,
			/// <summary>
			/// The CONNECTION_* codes each have their own text case. None of them is in the list
			/// that gets an ID appended, so the two-argument overload returns their text unchanged.
			/// </summary>
			CONNECTION_SESSION_ENDED = 15,
			CONNECTION_TIMED_OUT = 16,
			CONNECTION_NO_SERVER = 17,
			CONNECTION_SERVER_EXCEPTION = 18,
			/// <summary>
			/// Every code from 19 to 34 is in the two-argument overload's append list. For example,
			/// WORLDDATA_DB_ERROR with ID 12 becomes the WorldData text followed by " : 12".
			/// </summary>
			VILLAGES_DB_ERROR = 19,
			USERS_DB_ERROR = 20,
			WORLDDATA_DB_ERROR = 21,
			ARMIES_DB_ERROR = 22,
			EVENT_DB_ERROR = 23,
			TRANSIENT_DB_ERROR = 24,
			REPORTS_DB_ERROR = 25,
			HISTORICALDATA_DB_ERROR = 26,
			MAIL_DB_ERROR = 27,
			VILLAGE_DATA_CACHE_DB_ERROR = 28,
			VILLAGE_BUILDINGS_DB_ERROR = 29,
			POP_EVENT_DB_ERROR = 30,
			CASTLE_DB_ERROR = 31,
			TRADER_DB_ERROR = 32,
			HISTORYANDFAVOURITES_DB_ERROR = 33,
			LOGGING_DB_ERROR = 34,
			BUYVILLAGE_NOT_ENOUGH_GOLD = 35,
			BUYVILLAGE_ALREADY_OWNED = 36,
			BUYVILLAGE_IS_CAPITAL = 37,
			BUYVILLAGE_ERROR = 38,
			BUYVILLAGE_CANNOT_OWN_MORE_VILLAGES = 39,
			/// <summary>
			/// The ARMY_* codes have text cases in the one-argument method and no suffix in the
			/// two-argument one.
			/// </summary>
			ARMY_NOT_VALID_ARMY = 40,
			ARMY_ALREADY_ATTACKING = 41,
			ARMY_NOT_ENEMY_VILLAGE = 42,
			ARMY_NOT_REGION_CAPITAL = 43,
			ARMY_NOT_VALID_GOLD_TARGET = 44,
			REPORTS_NO_REPORT = 45,
			MAIL_SUBJECT_TOO_LONG = 46,
			MAIL_NO_SUBJECT = 47,
			MAIL_NO_BODY = 48,
			MAIL_NO_VALID_RECIPIENTS = 49,
			/// <summary>
			/// Most VILLAGE_BUILDINGS_* placement codes have a text case, so the default branch
			/// does not produce their messages.
			/// </summary>
			VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_BUILDINGS_ALREADY_HERE = 50,
			VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_WRONG_LOGIC = 51,
			VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_NEEDS_TO_BE_PLACED_ON_STONE = 52,
			VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_NEEDS_TO_BE_PLACED_ON_IRON = 53,
			VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_OFF_MAP = 54,
			/// <summary>
			/// This is the only non-storage code in the two-argument overload's append list. A call
			/// with ID 5 returns "You no longer own this village." (or whatever SK.Text gives for
			/// its key) followed by " : 5".
			/// </summary>
			VILLAGE_BUILDINGS_NO_LONGER_OWNER = 55,
			VILLAGE_BUILDINGS_CANNOT_DELETE_FIXED_BUILDINGS = 56,
			VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_NOT_NEAR_FOREST = 57,
			VILLAGE_BUILDINGS_NOT_ENOUGH_RESOURCES = 58,
			VILLAGE_BUILDINGS_CANT_PLACE_ANYMORE_OF_THAT_TYPE = 59,
			VILLAGE_NAME_TOO_SHORT = 60,
			VILLAGE_NAME_TOO_LONG = 61,
			VILLAGE_BUILDINGS_TOO_MANY_CONSTRUCTING = 62,
			VILLAGE_BUILDINGS_CANT_PLACE_THIS_BUILDINGTYPE_ON_THIS_LANDTYPE = 63,
			VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_NEEDS_TO_BE_PLACED_ON_MARSH = 64,
			VILLAGE_BUILDINGS_CANT_AFFORD_WEAPONS = 65,
			MAKE_TROOPS_NOT_ENOUGH_GOLD = 66,
			MAKE_TROOPS_NOT_ENOUGH_WEAPONS = 67,
			MAKE_TROOPS_NOT_ENOUGH_WORKERS = 68,
			MAKE_TROOPS_NO_BARRACKS = 69,
			MAKE_TROOPS_NOT_RESEARCHED = 70,
			/// <summary>
			/// ATTACKING_NOT_ENOUGH_TROOPS and ATTACKING_INVALID_TARGET are far apart numerically,
			/// but each has its own case. Switch order has no effect on which case matches.
			/// </summary>
			ATTACKING_NOT_ENOUGH_TROOPS = 71,
			CASTLE_ILLEGAL_PLACEMENT = 72,
			TRADE_NOT_ENOUGH_SPARE_TRADERS = 73,
			TRADE_NOT_ENOUGH_RESOURCES = 74,
			TRADE_NOT_ENOUGH_GOLD = 75,
			TRADE_EXCHANGE_TOO_FAR = 76,
			RESEARCH_CANNOT_DO_RESEARCH_ALREADY_RESEARCHING = 77,
			RESEARCH_CANNOT_DO_RESEARCH_NOT_ENOUGH_POINTS = 78,
			RESEARCH_CANNOT_DO_RESEARCH_NOT_AVAILABLE = 79,
			RESEARCH_CANNOT_DO_RESEARCH_FULL = 80,
			RESEARCH_SKILL_NOT_AVAILABLE = 81,
			RESEARCH_NOT_ENOUGH_HONOUR = 82,
			MAKE_TROOPS_NO_MORE_TROOPS_ALLOWED_IN_VILLAGE = 83,
			// DB Errors
			INDIVIDUAL_DB_ERROR = 84,
			LOGIN_USER_INVALID_SECURITYCODE = 85,
			// Events
			EVENT_START = 86,
			EVENT_SUCCESS = 87,
			TRADE_EXCHANGE_INVALID = 88,
			VILLAGE_BUILDINGS_NO_ROOM_FOR_WEAPONS = 89,
			ATTACKING_INVALID_TARGET = 90,
			VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_NEEDS_TO_BE_PLACED_NEAR_WATER = 91,
			FORUM_TOPIC_TOO_LONG = 92,
			FORUM_TOPIC_EXISTS = 93,
			MAKE_PEOPLE_NOT_ENOUGH_GOLD = 94,
			MAKE_PEOPLE_NOT_ENOUGH_WORKERS = 95,
			MAKE_PEOPLE_NO_MORE_ALLOWED = 96,
			PEOPLE_NOT_ENOUGH_SPARE_PEOPLE = 97,
			CASTLE_CREATES_ENCLOSED_CASTLE = 98,
			ATTACKING_NOT_ENOUGH_HONOUR = 99,
			MAKE_TROOPS_CAPTAIN_ALREADY_CREATING = 100,
			VASSALREQUEST_INVALID_TARGET = 101,
			VASSALREQUEST_ALREADY_REQUEST = 102,
			VASSALREQUEST_RANK_TOO_HIGH = 103,
			VASSALREQUEST_ALREADY_VASSALED = 104,
			VASSALREQUEST_ALREADY_MAX_VASSALS = 105,
			FACTION_ALREADY_IN_FACTION = 106,
			FACTION_INVALID_INVITE = 107,
			FACTION_INVITE_ALREADY_EXISTS = 108,
			FACTION_FULL = 109,
			FACTION_INVALID_WITHDRAW = 110,
			HOUSE_FULL = 111,
			HOUSE_REQUIRES_INVITE = 112,
			HOUSE_ALREADY_IN_HOUSE = 113,
			/// <summary>
			/// FACTION_UNKNOWN_USER has a text case whose fallback reads "Unknown Player". That is
			/// a different key and fallback from LOGIN_UNKNOWN_USER, so changing one message does
			/// not change the other.
			/// </summary>
			FACTION_UNKNOWN_USER = 114,
			VASSAL_ARMY_TOO_MANY_TROOPS = 115,
			ACTION_NOT_IMPLEMENTED = 116,
			VASSAL_ARMY_VILLAGE_NOT_VASSAL = 117, //Village is not a vassal of your own
			// More DB Errors
			STANDINGS_CACHE_DB_ERROR = 118,
			STATS_LOGGING_DB_ERROR = 119,
			AICASTLE_DB_ERROR = 120,
			PEOPLE_ILLEGAL_COMMAND = 121,
			PEOPLE_NOT_ENOUGH_POINTS = 122,
			ATTACKING_VILLAGE_INTERDICT_PROTECTED = 123,
			PEOPLE_INTERDICT_RANK_TOO_HIGH = 124,
			PEOPLE_EXCOMMUNICATED = 125,
			// Mail Folders
			MAIL_FOLDER_ALREADY_EXISTS = 126,
			MAIL_FOLDER_TOO_MANY_FOLDERS = 127,
			MAIL_FOLDER_INVALID_NAME = 128,
			// More DB ERRORS
			CHAT_DB_ERROR = 129,
			CAPITALS_DB_ERROR = 130,
			// Capitals Errors
			CAPITALS_DONATE_FAILURE = 131, // cannot donate
			FACTION_INVALID_NAME = 132, // invalid faction name/shortname
			FACTION_NAME_EXISTS = 133, //faction name or shortname exists already
			LOGIN_INVALID_SESSION = 134,
			FACTION_INVITEE_TOO_LOW = 135, // Faction Join Request, Rank too low
			ABANDONED_TOO_SOON = 136,
			CANT_ABANDON_WITH_INCOMING_ATTACKS = 137,
			VILLAGE_NAME_INVALID = 138,
			BUYVILLAGE_NO_CAPTAINS = 139,
			/// <summary>
			/// The six SHARED_* codes each have a separate text case with a full sentence as the
			/// fallback. None of them gets an ID appended.
			/// </summary>
			SHARED_TRADING = 140,
			SHARED_VASSALS = 141,
			SHARED_ATTACK_TARGET = 142,
			SHARED_REINFORCEMENTS = 143,
			SHARED_MONKS = 144,
			SHARED_VOTING = 145,
			LEADERBOARD_SEARCH_ILLEGAL_SEARCH_STRING = 146,
			/// <summary>
			/// SERVER_CLASS_DB_ERROR is the last entry in the append list. Its base fallback text
			/// is the short "SC Error".
			/// </summary>
			SERVER_CLASS_DB_ERROR = 147,
			COMMUNICATION_BAN = 148,
			/// <summary>
			/// CHAT_FAIL1 to CHAT_FAIL3 match no case in getErrorString, so they reach the default
			/// branch. For example, CHAT_FAIL2 yields "Unknown Error : 150".
			/// </summary>
			CHAT_FAIL1 = 149,
			CHAT_FAIL2 = 150,
			CHAT_FAIL3 = 151,
			HOUSE_FACTION_NEEDS_5_MEMBERS = 152,
			/// <summary>
			/// LOCK_OUT returns the fixed string "Lock Out" without calling SK.Text, so its text is
			/// the same whatever SK.Text would return.
			/// </summary>
			LOCK_OUT = 153,
			BUYVILLAGE_NOT_ENOUGH_HONOUR = 154,
			NEW_QUESTS_IN_PROGRESS = 155,
			NEW_QUESTS_NOT_AVAILABLE = 156,
			NEW_QUESTS_FAILED_REWARD = 157,
			/// <summary>
			/// The VACATION_MODE_* codes use keys that begin with "VM_" instead of the "ERRORCODE_"
			/// prefix used by most cases. The last two codes in the group return fixed strings
			/// instead.
			/// </summary>
			VACATION_MODE_NOT_PREMIUM = 158,
      VACATION_MODE_ALREADY_STARTED = 159,
      VACATION_MODE_USED_TOO_OFTEN = 160,
      VACATION_MODE_INVALID_DURATION = 161,
      VACATION_MODE_LOGIN_NOT_ALLOWED = 162,
      // Special Mails
      SPECIAL_MAIL_NO_PERMISSION = 163, // Don't have permissions to send special mail
      SPECIAL_MAIL_DONE = 164, // Special mail sent
			// Faction Applications
			FACTION_APP_ALREADY_GOT_APP = 165, // Already got an app that is active
			FACTION_APP_NOT_OPEN = 166, // Faction not accepting apps right now
			// Contests
			CONTEST_USER_DATA_UNAVAILABLE = 167,
			// Mobile Reward
			MOBILE_REWARD_ALREADY_GIVEN = 168,
			MOBILE_REWARD_GIVEN_FAILED = 169,
			/// <summary>
			/// Codes 170 through 188 match no case in getErrorString, so each one produces the
			/// default text. For example, HERETIC returns "Unknown Error : 170".
			/// </summary>
			HERETIC = 170,
			ALREADY_IN_FACTION = 171,
			ERROR_FACTION_HOUSE_SELECTION_COUNT = 172,
			ERROR_FACTION_HOUSE_SELECTION_COUNT_LOW = 173,
			ERR_FACTION_MUST_BE_IN_HOUSE = 174,
			ERR_HOUSE_FACTION_NEEDS_10_MEMBERS = 175,
			FACTION_INVITE_ALREADY_SENT = 176,
			/// <summary>
			/// C# identifiers are case-sensitive, so Faction_Full (177) and FACTION_FULL (109) are
			/// separate members with separate values. Only 109 reaches the "Faction full" case; 177
			/// takes the default branch.
			/// </summary>
			Faction_Full = 177,
			INCORRECT_RANK_FACTION_INVITE = 178,
			INSUFFICIENT_RESEARCH_POINTS = 179,
			QUEST_IN_PROGRESS = 180,
			RANK_NEW_CAPITAL_FULL = 181,
			RECIPIENT_NOT_TAKING_ATTACKS = 182,
			REPORT_DELETED = 183,
			UNKNOWN_USER_NAME = 184,
			USER_ALREADY_RESEARCHING = 185,
			USER_GOLD_LEVEL_TOO_LOW = 186,
			USER_INVALID_RESEARCH_REQUEST = 187,
			USER_LEADERSHIP_WRONG_LEVEL = 188
    }

		/// <summary>
		/// Because this is a const, its value is copied into each compiled caller. If it were
		/// pointed at another member, code in other assemblies would keep the old value until it
		/// was rebuilt.
		/// </summary>
		public const ErrorCode GeneralError = ErrorCode.UNKNOWN_FAILURE;

		/// <summary>
		/// The constructor does nothing, and no instance member reads or writes state, so creating
		/// an ErrorCodes object has no effect on the static methods.
		/// </summary>
		public ErrorCodes()
		{
		}

		/// <summary>
		/// Builds the same text as the one-argument overload, then uses the switch to decide
		/// whether to append errorID and in which format. For codes outside both lists errorID is
		/// ignored. With USERS_DB_ERROR and 7 the result is the Users text plus " : 7"; with
		/// MAIL_NO_BODY and 7 it is just the No message text.
		/// </summary>
		public static string getErrorString(ErrorCode code, int errorID)
		{
			// The base text comes from the one-argument overload, so both overloads give the same
			// wording before any suffix. That includes the "Unknown Error : n" form for unmatched
			// codes.
			string retString = getErrorString(code);

			// Only decides the suffix. The text itself was already fixed by the call above, and no
			// branch here replaces it.
			switch(code)
			{
				case ErrorCode.VILLAGES_DB_ERROR:
				case ErrorCode.USERS_DB_ERROR:
				case ErrorCode.WORLDDATA_DB_ERROR:
				case ErrorCode.ARMIES_DB_ERROR:
				case ErrorCode.EVENT_DB_ERROR:
				case ErrorCode.TRANSIENT_DB_ERROR:
				case ErrorCode.REPORTS_DB_ERROR:
				case ErrorCode.HISTORICALDATA_DB_ERROR:
				case ErrorCode.MAIL_DB_ERROR:
				case ErrorCode.VILLAGE_DATA_CACHE_DB_ERROR:
				case ErrorCode.VILLAGE_BUILDINGS_DB_ERROR:
				case ErrorCode.POP_EVENT_DB_ERROR:
				case ErrorCode.CASTLE_DB_ERROR:
				case ErrorCode.TRADER_DB_ERROR:
				case ErrorCode.HISTORYANDFAVOURITES_DB_ERROR:
				case ErrorCode.LOGGING_DB_ERROR:
				case ErrorCode.STANDINGS_CACHE_DB_ERROR:
				case ErrorCode.AICASTLE_DB_ERROR:
				case ErrorCode.CHAT_DB_ERROR:
				case ErrorCode.CAPITALS_DB_ERROR:
				// This non-storage code shares the plain " : " suffix with the storage group.
				// Removing it from this list would drop the ID from its message.
				case ErrorCode.VILLAGE_BUILDINGS_NO_LONGER_OWNER:
				case ErrorCode.INDIVIDUAL_DB_ERROR:
				case ErrorCode.SERVER_CLASS_DB_ERROR:
					// errorID is turned into text with int.ToString, so 0 shows as "0" and
					// negative IDs keep their minus sign. The code does no range check.
					retString += " : " + errorID.ToString();
					break;
				case ErrorCode.MOBILE_REWARD_ALREADY_GIVEN:
				case ErrorCode.MOBILE_REWARD_GIVEN_FAILED:
					// This separator differs from the storage group's one, so the two groups read
					// differently even with the same ID.
					retString += " : RewardID - " + errorID.ToString();
					break;
				// All other codes, including unmatched values, leave retString unchanged. The
				// caller gets exactly the one-argument text.
				default:
					break;
			}

			return retString;
		}

		/// <summary>
		/// Maps a code to text with one case per handled member. Most cases return what SK.Text
		/// gives for an "ERRORCODE_"-style key and an English fallback; a few return fixed
		/// literals. Anything unmatched, including an int cast to ErrorCode that names no member,
		/// goes to the default branch, so the method always returns a string and never throws.
		/// </summary>
		public static string getErrorString(ErrorCode code)
		{
			switch(code)
			{
				// The only case that returns a fixed word for a success code. Every other
				// fixed-literal case is a failure code.
				case ErrorCode.OK:                              return "OK";
				case ErrorCode.UNKNOWN_FAILURE:                 return SK.Text("ERRORCODE_UNKNOWN_FAILURE", "Unknown Failure");
				case ErrorCode.LOGIN_INVALID_PASSWORD:          return SK.Text("ERRORCODE_LOGIN_INVALID_PASSWORD", "Invalid Password");
				case ErrorCode.LOGIN_UNKNOWN_USER:              return SK.Text("ERRORCODE_LOGIN_UNKNOWN_USER", "Unknown User");
				case ErrorCode.LOGIN_USER_ALREADY_EXISTS:       return SK.Text("ERRORCODE_LOGIN_USER_ALREADY_EXISTS", "User Already Exists");
				case ErrorCode.LOGIN_DATABASE_ERROR:            return SK.Text("ERRORCODE_LOGIN_DATABASE_ERROR", "Database Error");
				case ErrorCode.LOGIN_DATABASE_WRITE_ERROR:      return SK.Text("ERRORCODE_LOGIN_DATABASE_WRITE_ERROR", "Database Write Error");
				case ErrorCode.LOGIN_USERNAME_TOO_LONG:         return SK.Text("ERRORCODE_LOGIN_USERNAME_TOO_LONG", "Username Too Long");
				case ErrorCode.LOGIN_PASSWORD_TOO_LONG:         return SK.Text("ERRORCODE_LOGIN_PASSWORD_TOO_LONG", "Password Too Long");
				case ErrorCode.LOGIN_REALNAME_TOO_LONG:         return SK.Text("ERRORCODE_LOGIN_REALNAME_TOO_LONG", "Realname Too Long");
				case ErrorCode.LOGIN_EMAIL_TOO_LONG:            return SK.Text("ERRORCODE_LOGIN_EMAIL_TOO_LONG", "Email Too Long");
				// The fallback text contains a "\n", so whatever shows it has to handle a two-line
				// message.
				case ErrorCode.LOGIN_NEW_VERSION:               return SK.Text("ERRORCODE_LOGIN_NEW_VERSION", "There is a new version of Stronghold Kingdoms available.\nThe game will now exit, re-launch it to commence downloading.");
				case ErrorCode.LOGIN_SERVER_INACTIVE:           return SK.Text("ERRORCODE_LOGIN_SERVER_INACTIVE", "The Server is down for maintenance, please try again later");
				case ErrorCode.LOGIN_INVALID_EMAIL_ADDRESS:     return SK.Text("ERRORCODE_LOGIN_INVALID_EMAIL_ADDRESS", "Your email address is invalid.");
				// LOGIN_USER_INVALID_SECURITYCODE is value 85 but is handled next to the other
				// login cases. The position of a case in the switch has no effect on matching.
				case ErrorCode.LOGIN_USER_INVALID_SECURITYCODE: return SK.Text("ERRORCODE_LOGIN_USER_INVALID_SECURITYCODE", "Invalid security code.");
				case ErrorCode.CONNECTION_SESSION_ENDED:        return SK.Text("ERRORCODE_CONNECTION_SESSION_ENDED", "Session Ended");
				case ErrorCode.CONNECTION_TIMED_OUT:            return SK.Text("ERRORCODE_CONNECTION_TIMED_OUT", "Connection Timed Out");
				case ErrorCode.CONNECTION_NO_SERVER:            return SK.Text("ERRORCODE_CONNECTION_NO_SERVER", "Cannot Connect to Server");
				case ErrorCode.CONNECTION_SERVER_EXCEPTION:     return SK.Text("ERRORCODE_CONNECTION_SERVER_EXCEPTION", "Server Exception");
				case ErrorCode.BUYVILLAGE_NOT_ENOUGH_GOLD:      return SK.Text("ERRORCODE_BUYVILLAGE_NOT_ENOUGH_GOLD", "Not Enough Gold");
				// This case passes the "ERRORCODE_RESEARCH_NOT_ENOUGH_HONOUR" key, the same key
				// and fallback used for RESEARCH_NOT_ENOUGH_HONOUR further down. Editing that
				// key's text changes both messages.
				case ErrorCode.BUYVILLAGE_NOT_ENOUGH_HONOUR:    return SK.Text("ERRORCODE_RESEARCH_NOT_ENOUGH_HONOUR", "Not enough honour");
				case ErrorCode.BUYVILLAGE_ALREADY_OWNED:        return SK.Text("ERRORCODE_BUYVILLAGE_ALREADY_OWNED", "Village Already Owned");
				case ErrorCode.BUYVILLAGE_IS_CAPITAL:           return SK.Text("ERRORCODE_BUYVILLAGE_IS_CAPITAL", "Village is a Capital, you cannot buy these.");
				case ErrorCode.BUYVILLAGE_ERROR:                return SK.Text("ERRORCODE_BUYVILLAGE_ERROR", "unknown BuyVillage error");
				case ErrorCode.BUYVILLAGE_CANNOT_OWN_MORE_VILLAGES: return SK.Text("ERRORCODE_BUYVILLAGE_CANNOT_OWN_MORE_VILLAGES", "You cannot own more villages.");
				// BUYVILLAGE_NO_CAPTAINS is value 139 but is handled here with the other
				// BUYVILLAGE cases.
				case ErrorCode.BUYVILLAGE_NO_CAPTAINS:          return SK.Text("ERRORCODE_BUYVILLAGE_NO_CAPTAINS", "You need a captain to buy a village.");
				case ErrorCode.ARMY_NOT_VALID_ARMY:             return SK.Text("ERRORCODE_ARMY_NOT_VALID_ARMY", "Not valid army");
				case ErrorCode.ARMY_ALREADY_ATTACKING:          return SK.Text("ERRORCODE_ARMY_ALREADY_ATTACKING", "Army already attacking");
				case ErrorCode.ARMY_NOT_ENEMY_VILLAGE:          return SK.Text("ERRORCODE_ARMY_NOT_ENEMY_VILLAGE", "Army: Not an enemy village");
				case ErrorCode.ARMY_NOT_REGION_CAPITAL:         return SK.Text("ERRORCODE_ARMY_NOT_REGION_CAPITAL", "Army: not a region capital");
				case ErrorCode.ARMY_NOT_VALID_GOLD_TARGET:      return SK.Text("ERRORCODE_ARMY_NOT_VALID_GOLD_TARGET", "Army: not a valid gold target");
				case ErrorCode.REPORTS_NO_REPORT:               return SK.Text("ERRORCODE_REPORTS_NO_REPORT", "Report Missing");
				case ErrorCode.MAIL_SUBJECT_TOO_LONG:           return SK.Text("ERRORCODE_MAIL_SUBJECT_TOO_LONG", "Subject too long");
				case ErrorCode.MAIL_NO_SUBJECT:                 return SK.Text("ERRORCODE_MAIL_NO_SUBJECT", "No subject");
				case ErrorCode.MAIL_NO_BODY:                    return SK.Text("ERRORCODE_MAIL_NO_BODY", "No message");
				case ErrorCode.MAIL_NO_VALID_RECIPIENTS:        return SK.Text("ERRORCODE_MAIL_NO_VALID_RECIPIENTS", "No valid recipients");
					// DB Errors
				case ErrorCode.VILLAGES_DB_ERROR:               return SK.Text("ERRORCODE_VILLAGES_DB_ERROR", "Villages Error");
				case ErrorCode.USERS_DB_ERROR:                  return SK.Text("ERRORCODE_USERS_DB_ERROR", "Users Error");
				case ErrorCode.WORLDDATA_DB_ERROR:              return SK.Text("ERRORCODE_WORLDDATA_DB_ERROR", "WorldData Error");
				case ErrorCode.ARMIES_DB_ERROR:                 return SK.Text("ERRORCODE_ARMIES_DB_ERROR", "Armies Error");
				case ErrorCode.EVENT_DB_ERROR:                  return SK.Text("ERRORCODE_EVENT_DB_ERROR", "Event Error");
				case ErrorCode.POP_EVENT_DB_ERROR:              return SK.Text("ERRORCODE_POP_EVENT_DB_ERROR", "Pop Event Error");
				case ErrorCode.TRANSIENT_DB_ERROR:              return SK.Text("ERRORCODE_TRANSIENT_DB_ERROR", "Transient Data Error");
				case ErrorCode.REPORTS_DB_ERROR:                return SK.Text("ERRORCODE_REPORTS_DB_ERROR", "Reports Error");
				case ErrorCode.HISTORICALDATA_DB_ERROR:         return SK.Text("ERRORCODE_HISTORICALDATA_DB_ERROR", "Historical Data Error");
				case ErrorCode.MAIL_DB_ERROR:                   return SK.Text("ERRORCODE_MAIL_DB_ERROR", "Mail Data Error");
				case ErrorCode.CASTLE_DB_ERROR:                 return SK.Text("ERRORCODE_CASTLE_DB_ERROR", "Castle Error");
				case ErrorCode.TRADER_DB_ERROR:                 return SK.Text("ERRORCODE_TRADER_DB_ERROR", "Trader Error");
				case ErrorCode.STANDINGS_CACHE_DB_ERROR:        return SK.Text("ERRORCODE_STANDINGS_CACHE_DB_ERROR", "Standings Cache Error");
				case ErrorCode.HISTORYANDFAVOURITES_DB_ERROR:   return SK.Text("ERRORCODE_HISTORYANDFAVOURITES_DB_ERROR", "History & Favourites Error");
				case ErrorCode.LOGGING_DB_ERROR:                return SK.Text("ERRORCODE_LOGGING_DB_ERROR", "Logging Error");
				case ErrorCode.STATS_LOGGING_DB_ERROR:          return SK.Text("ERRORCODE_STATS_LOGGING_DB_ERROR", "Stats Logging Error");
				case ErrorCode.AICASTLE_DB_ERROR:               return SK.Text("ERRORCODE_AICASTLE_DB_ERROR", "AICastle Error");
				case ErrorCode.INDIVIDUAL_DB_ERROR:             return SK.Text("ERRORCODE_INDIVIDUAL_DB_ERROR", "Individual Error");
				case ErrorCode.CHAT_DB_ERROR:                   return SK.Text("ERRORCODE_CHAT_DB_ERROR", "Chat Error");
					// Capitals Errors
				case ErrorCode.CAPITALS_DB_ERROR:               return SK.Text("ERRORCODE_CAPITALS_DB_ERROR", "Capitals Error");
				// VILLAGE_DATA_CACHE_DB_ERROR and VILLAGE_BUILDINGS_DB_ERROR sit under the
				// capitals heading but are storage codes, and both are in the append list.
				case ErrorCode.VILLAGE_DATA_CACHE_DB_ERROR:     return SK.Text("ERRORCODE_VILLAGE_DATA_CACHE_DB_ERROR", "Village Data Cache Data Error");
				case ErrorCode.VILLAGE_BUILDINGS_DB_ERROR:      return SK.Text("ERRORCODE_VILLAGE_BUILDINGS_DB_ERROR", "Village Buildings Data Error");
				case ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_BUILDINGS_ALREADY_HERE: return SK.Text("ERRORCODE_VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_BUILDINGS_ALREADY_HERE", "Building already in this location.");
				case ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_WRONG_LOGIC: return SK.Text("ERRORCODE_VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_WRONG_LOGIC", "Can't place building here.");
				case ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_NEEDS_TO_BE_PLACED_ON_STONE: return SK.Text("ERRORCODE_VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_NEEDS_TO_BE_PLACED_ON_STONE", "Needs to be placed on Stone.");
				case ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_NEEDS_TO_BE_PLACED_ON_IRON: return SK.Text("ERRORCODE_VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_NEEDS_TO_BE_PLACED_ON_IRON", "Needs to be placed on Iron.");
				case ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_NEEDS_TO_BE_PLACED_ON_MARSH: return SK.Text("ERRORCODE_VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_NEEDS_TO_BE_PLACED_ON_MARSH", "Needs to be placed on Marsh.");
				case ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_NEEDS_TO_BE_PLACED_NEAR_WATER: return SK.Text("ERRORCODE_VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_NEEDS_TO_BE_PLACED_NEAR_WATER", "Needs to be placed near Water.");
				case ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_OFF_MAP: return SK.Text("ERRORCODE_VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_OFF_MAP", "Must be placed on map.");
				case ErrorCode.VILLAGE_BUILDINGS_NO_LONGER_OWNER: return SK.Text("ERRORCODE_VILLAGE_BUILDINGS_NO_LONGER_OWNER", "You no longer own this village.");
				case ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_NOT_NEAR_FOREST: return SK.Text("ERRORCODE_VILLAGE_BUILDINGS_CANT_PLACE_BUILDING_HERE_NOT_NEAR_FOREST", "Building needs to be near forest.");
				case ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_ANYMORE_OF_THAT_TYPE: return SK.Text("ERRORCODE_VILLAGE_BUILDINGS_CANT_PLACE_ANYMORE_OF_THAT_TYPE", "You cannot place anymore of that type of building.");
				case ErrorCode.VILLAGE_NAME_TOO_SHORT: return SK.Text("ERRORCODE_VILLAGE_NAME_TOO_SHORT", "The Village Name is too short.");
				case ErrorCode.VILLAGE_NAME_TOO_LONG: return SK.Text("ERRORCODE_VILLAGE_NAME_TOO_LONG", "The Village Name is too long.");
				case ErrorCode.VILLAGE_BUILDINGS_TOO_MANY_CONSTRUCTING: return SK.Text("ERRORCODE_VILLAGE_BUILDINGS_TOO_MANY_CONSTRUCTING", "Too many buildings being constructed.");
				case ErrorCode.VILLAGE_BUILDINGS_CANT_PLACE_THIS_BUILDINGTYPE_ON_THIS_LANDTYPE: return SK.Text("ERRORCODE_VILLAGE_BUILDINGS_CANT_PLACE_THIS_BUILDINGTYPE_ON_THIS_LANDTYPE", "You cannot place this type of building on this area type.");
				case ErrorCode.VILLAGE_BUILDINGS_CANT_AFFORD_WEAPONS: return SK.Text("ERRORCODE_VILLAGE_BUILDINGS_CANT_AFFORD_WEAPONS", "Cannot afford to make the weapons.");
				case ErrorCode.VILLAGE_BUILDINGS_NO_ROOM_FOR_WEAPONS: return SK.Text("ERRORCODE_VILLAGE_BUILDINGS_NO_ROOM_FOR_WEAPONS", "No storage space for weapons.");
				// Several codes share the same English fallback, for example
				// MAKE_TROOPS_NOT_ENOUGH_GOLD and MAKE_PEOPLE_NOT_ENOUGH_GOLD. Each still passes
				// its own key, so their texts can differ.
				case ErrorCode.MAKE_TROOPS_NOT_ENOUGH_GOLD: return SK.Text("ERRORCODE_MAKE_TROOPS_NOT_ENOUGH_GOLD", "Not enough gold.");
				case ErrorCode.MAKE_TROOPS_NOT_ENOUGH_WEAPONS: return SK.Text("ERRORCODE_MAKE_TROOPS_NOT_ENOUGH_WEAPONS", "Not enough weapons.");
				case ErrorCode.MAKE_TROOPS_NOT_ENOUGH_WORKERS: return SK.Text("ERRORCODE_MAKE_TROOPS_NOT_ENOUGH_WORKERS", "Not enough workers.");
				case ErrorCode.MAKE_TROOPS_NO_BARRACKS: return SK.Text("ERRORCODE_MAKE_TROOPS_NO_BARRACKS", "You don't have a Barracks.");
				case ErrorCode.MAKE_TROOPS_NOT_RESEARCHED: return SK.Text("ERRORCODE_MAKE_TROOPS_NOT_RESEARCHED", "You haven't researched that troop type.");
				case ErrorCode.MAKE_TROOPS_NO_MORE_TROOPS_ALLOWED_IN_VILLAGE: return SK.Text("ERRORCODE_MAKE_TROOPS_NO_MORE_TROOPS_ALLOWED_IN_VILLAGE", "No more troops can be made in this village.");
				case ErrorCode.VILLAGE_BUILDINGS_NOT_ENOUGH_RESOURCES: return SK.Text("ERRORCODE_VILLAGE_BUILDINGS_NOT_ENOUGH_RESOURCES", "Not enough resources.");
				case ErrorCode.ATTACKING_NOT_ENOUGH_TROOPS: return SK.Text("ERRORCODE_ATTACKING_NOT_ENOUGH_TROOPS", "You don't have enough troops for this attack.");
				case ErrorCode.ATTACKING_INVALID_TARGET:    return SK.Text("ERRORCODE_ATTACKING_INVALID_TARGET", "Invalid Target.");
				case ErrorCode.TRADE_NOT_ENOUGH_SPARE_TRADERS: return SK.Text("ERRORCODE_TRADE_NOT_ENOUGH_SPARE_TRADERS", "Not enough Traders.");
				case ErrorCode.TRADE_NOT_ENOUGH_RESOURCES: return SK.Text("ERRORCODE_TRADE_NOT_ENOUGH_RESOURCES", "Not enough resources to send.");
				case ErrorCode.TRADE_NOT_ENOUGH_GOLD: return SK.Text("ERRORCODE_TRADE_NOT_ENOUGH_GOLD", "Not enough Gold.");
				case ErrorCode.TRADE_EXCHANGE_TOO_FAR: return SK.Text("ERRORCODE_TRADE_EXCHANGE_TOO_FAR", "The Exchange is too far away to trade with.");
				// The fallback here is two sentences, while most fallbacks are short labels.
				case ErrorCode.TRADE_EXCHANGE_INVALID: return SK.Text("ERRORCODE_TRADE_EXCHANGE_INVALID", "Unable to trade with this village. It is not a Trading Post.");
				case ErrorCode.CASTLE_ILLEGAL_PLACEMENT: return SK.Text("ERRORCODE_CASTLE_ILLEGAL_PLACEMENT", "Cannot place that there.");
				case ErrorCode.CASTLE_CREATES_ENCLOSED_CASTLE: return SK.Text("ERRORCODE_CASTLE_CREATES_ENCLOSED_CASTLE", "Creates an enclosed castle.");
				case ErrorCode.RESEARCH_CANNOT_DO_RESEARCH_ALREADY_RESEARCHING: return SK.Text("ERRORCODE_RESEARCH_CANNOT_DO_RESEARCH_ALREADY_RESEARCHING", "Already doing a research.");
				case ErrorCode.RESEARCH_CANNOT_DO_RESEARCH_NOT_ENOUGH_POINTS: return SK.Text("ERRORCODE_RESEARCH_CANNOT_DO_RESEARCH_NOT_ENOUGH_POINTS", "No available research point.");
				case ErrorCode.RESEARCH_CANNOT_DO_RESEARCH_NOT_AVAILABLE: return SK.Text("ERRORCODE_RESEARCH_CANNOT_DO_RESEARCH_NOT_AVAILABLE", "You don't have access to that research.");
				case ErrorCode.RESEARCH_CANNOT_DO_RESEARCH_FULL: return SK.Text("ERRORCODE_RESEARCH_CANNOT_DO_RESEARCH_FULL", "You have fully researched that skill.");
				case ErrorCode.RESEARCH_SKILL_NOT_AVAILABLE: return SK.Text("ERRORCODE_RESEARCH_SKILL_NOT_AVAILABLE", "Research Skill not available.");
				// The EVENT_START and EVENT_SUCCESS texts go through SK.Text like the failure
				// texts, so callers get their messages the same way as any other code.
				case ErrorCode.EVENT_START: return SK.Text("ERRORCODE_EVENT_START", "Event Start");
				case ErrorCode.EVENT_SUCCESS: return SK.Text("ERRORCODE_EVENT_SUCCESS", "Event Success");
				case ErrorCode.FORUM_TOPIC_TOO_LONG: return SK.Text("ERRORCODE_FORUM_TOPIC_TOO_LONG", "Forum topic too long.");
				case ErrorCode.FORUM_TOPIC_EXISTS: return SK.Text("ERRORCODE_FORUM_TOPIC_EXISTS", "Forum topic already exists.");
				case ErrorCode.MAKE_PEOPLE_NOT_ENOUGH_GOLD: return SK.Text("ERRORCODE_MAKE_PEOPLE_NOT_ENOUGH_GOLD", "Not enough gold.");
				case ErrorCode.MAKE_PEOPLE_NOT_ENOUGH_WORKERS: return SK.Text("ERRORCODE_MAKE_PEOPLE_NOT_ENOUGH_WORKERS", "Not enough workers.");
				case ErrorCode.MAKE_PEOPLE_NO_MORE_ALLOWED: return SK.Text("ERRORCODE_MAKE_PEOPLE_NO_MORE_ALLOWED", "No more allowed in village.");
				case ErrorCode.PEOPLE_NOT_ENOUGH_SPARE_PEOPLE: return SK.Text("ERRORCODE_PEOPLE_NOT_ENOUGH_SPARE_PEOPLE", "Not enough spare people.");
				case ErrorCode.ATTACKING_NOT_ENOUGH_HONOUR: return SK.Text("ERRORCODE_ATTACKING_NOT_ENOUGH_HONOUR", "You need positive honour to raze a village.");
				case ErrorCode.MAKE_TROOPS_CAPTAIN_ALREADY_CREATING: return SK.Text("ERRORCODE_MAKE_TROOPS_CAPTAIN_ALREADY_CREATING", "You have a captain already being created.");
				case ErrorCode.FACTION_ALREADY_IN_FACTION: return SK.Text("ERRORCODE_FACTION_ALREADY_IN_FACTION", "You are already in a faction.");
				case ErrorCode.MAIL_FOLDER_ALREADY_EXISTS: return SK.Text("ERRORCODE_MAIL_FOLDER_ALREADY_EXISTS", "Mail folder already exists.");
				case ErrorCode.MAIL_FOLDER_TOO_MANY_FOLDERS: return SK.Text("ERRORCODE_MAIL_FOLDER_TOO_MANY_FOLDERS", "You have reached the maximum number of folders allowed.");
				case ErrorCode.MAIL_FOLDER_INVALID_NAME: return SK.Text("ERRORCODE_MAIL_FOLDER_INVALID_NAME", "Invalid folder name.");
				// The fallback reads "Unknown Player", while the key matches the
				// FACTION_UNKNOWN_USER member name. Whoever edits the message should search by the
				// key.
				case ErrorCode.FACTION_UNKNOWN_USER: return SK.Text("ERRORCODE_FACTION_UNKNOWN_USER", "Unknown Player");
				case ErrorCode.ATTACKING_VILLAGE_INTERDICT_PROTECTED: return SK.Text("ERRORCODE_ATTACKING_VILLAGE_INTERDICT_PROTECTED", "Village is Protected");
				case ErrorCode.FACTION_INVALID_NAME: return SK.Text("ERRORCODE_FACTION_INVALID_NAME", "Invalid Faction Details");
				case ErrorCode.FACTION_NAME_EXISTS: return SK.Text("ERRORCODE_FACTION_NAME_EXISTS", "Faction already exists");
				case ErrorCode.LOGIN_INVALID_SESSION: return SK.Text("ERRORCODE_LOGIN_INVALID_SESSION", "Invalid Session");
				// LOGIN_SQL_CONNECTION_ISSUE is value 14 but is handled here. It is not in the
				// append list, so it never shows an ID.
				case ErrorCode.LOGIN_SQL_CONNECTION_ISSUE: return SK.Text("ERRORCODE_LOGIN_SQL_CONNECTION_ISSUE", "DB Connection Issue");
				case ErrorCode.VILLAGE_BUILDINGS_CANNOT_DELETE_FIXED_BUILDINGS: return SK.Text("ERRORCODE_VILLAGE_BUILDINGS_CANNOT_DELETE_FIXED_BUILDINGS", "Cannot delete Fixed buildings");
				case ErrorCode.RESEARCH_NOT_ENOUGH_HONOUR: return SK.Text("ERRORCODE_RESEARCH_NOT_ENOUGH_HONOUR", "Not enough honour");
				case ErrorCode.VASSALREQUEST_INVALID_TARGET: return SK.Text("ERRORCODE_VASSALREQUEST_INVALID_TARGET", "Vassal Invalid Target");
				case ErrorCode.VASSALREQUEST_ALREADY_REQUEST: return SK.Text("ERRORCODE_VASSALREQUEST_ALREADY_REQUEST", "Already has a request");
				case ErrorCode.VASSALREQUEST_RANK_TOO_HIGH: return SK.Text("ERRORCODE_VASSALREQUEST_RANK_TOO_HIGH", "Vassal Rank too high");
				case ErrorCode.VASSALREQUEST_ALREADY_VASSALED: return SK.Text("ERRORCODE_VASSALREQUEST_ALREADY_VASSALED", "Already has a vassal");
				case ErrorCode.VASSALREQUEST_ALREADY_MAX_VASSALS: return SK.Text("ERRORCODE_VASSALREQUEST_ALREADY_MAX_VASSALS", "You already have the maximum vassals allowed");
				case ErrorCode.FACTION_INVALID_INVITE: return SK.Text("ERRORCODE_FACTION_INVALID_INVITE", "Invalid Faction invite");
				case ErrorCode.FACTION_INVITE_ALREADY_EXISTS: return SK.Text("ERRORCODE_FACTION_INVITE_ALREADY_EXISTS", "Faction invite already exists");
				case ErrorCode.FACTION_FULL: return SK.Text("ERRORCODE_FACTION_FULL", "Faction full");
				case ErrorCode.FACTION_INVALID_WITHDRAW: return SK.Text("ERRORCODE_FACTION_INVALID_WITHDRAW", "Invalid Faction invite withdrawal");
				case ErrorCode.HOUSE_FULL: return SK.Text("ERRORCODE_HOUSE_FULL", "House Full");
				case ErrorCode.HOUSE_REQUIRES_INVITE: return SK.Text("ERRORCODE_HOUSE_REQUIRES_INVITE", "House entry requires invite");
				case ErrorCode.HOUSE_ALREADY_IN_HOUSE: return SK.Text("ERRORCODE_HOUSE_ALREADY_IN_HOUSE", "You are already in a house");
				case ErrorCode.VASSAL_ARMY_TOO_MANY_TROOPS: return SK.Text("ERRORCODE_VASSAL_ARMY_TOO_MANY_TROOPS", "Vassal Army is Full");
				case ErrorCode.ACTION_NOT_IMPLEMENTED: return SK.Text("ERRORCODE_ACTION_NOT_IMPLEMENTED", "Action Not Implemented");
				case ErrorCode.VASSAL_ARMY_VILLAGE_NOT_VASSAL: return SK.Text("ERRORCODE_VASSAL_ARMY_VILLAGE_NOT_VASSAL", "Not a vassal Village");
				case ErrorCode.PEOPLE_ILLEGAL_COMMAND: return SK.Text("ERRORCODE_PEOPLE_ILLEGAL_COMMAND", "Illegal People Command");
				case ErrorCode.PEOPLE_NOT_ENOUGH_POINTS: return SK.Text("ERRORCODE_PEOPLE_NOT_ENOUGH_POINTS", "Not enough points");
				case ErrorCode.PEOPLE_INTERDICT_RANK_TOO_HIGH: return SK.Text("ERRORCODE_PEOPLE_INTERDICT_RANK_TOO_HIGH", "Interdict rank too high");
				case ErrorCode.PEOPLE_EXCOMMUNICATED: return SK.Text("ERRORCODE_PEOPLE_EXCOMMUNICATED", "You are Excommunicated");
				//Capitals Errors
				case ErrorCode.CAPITALS_DONATE_FAILURE: return SK.Text("ERRORCODE_CAPITALS_DONATE_FAILURE", "Donation Failed");
				// The rank name and number are fixed inside the fallback string. Nothing here
				// computes them, so if the rule changes this text must be edited too.
				case ErrorCode.FACTION_INVITEE_TOO_LOW: return SK.Text("ERRORCODE_FACTION_INVITEE_TOO_LOW", "Player is ranked to low to join your faction. Rank : Bondsman (7) is needed to be invited."); 
				case ErrorCode.ABANDONED_TOO_SOON : return SK.Text("ERRORCODE_ABANDONED_TOO_SOON", "Cannot abandon your village yet.");
				case ErrorCode.CANT_ABANDON_WITH_INCOMING_ATTACKS : return SK.Text("ERRORCODE_CANT_ABANDON_WITH_INCOMING_ATTACKS", "Cannot abandon your village while you have incoming attacks.");
				case ErrorCode.VILLAGE_NAME_INVALID : return SK.Text("ERRORCODE_VILLAGE_NAME_INVALID", "Village Name contains invalid characters.");
				// The fallbacks for this group are long sentences. Each passes a separate key, so
				// each can be reworded on its own.
				case ErrorCode.SHARED_TRADING:      return SK.Text("ERRORCODE_SHARED_TRADING", "Trading with other players sharing the same Internet connection (same public IP address) is prohibited.");
				case ErrorCode.SHARED_VASSALS:      return SK.Text("ERRORCODE_SHARED_VASSALS", "Taking a vassal or being a Liege Lord to other players sharing the same Internet connection (same public IP address) is prohibited.");
				case ErrorCode.SHARED_ATTACK_TARGET:return SK.Text("ERRORCODE_SHARED_ATTACK_TARGET", "Sending an attack to the same target as other players sharing the same Internet connection (same public IP address) is prohibited.");
				case ErrorCode.SHARED_REINFORCEMENTS:return SK.Text("ERRORCODE_SHARED_REINFORCEMENTS", "Sending reinforcements to other players sharing the same Internet connection (same public IP address) is prohibited.");
				case ErrorCode.SHARED_MONKS:        return SK.Text("ERRORCODE_SHARED_MONKS", "Sending monks to protect (interdict) other players sharing the same Internet connection (same public IP address) is prohibited.");
				case ErrorCode.SHARED_VOTING:       return SK.Text("ERRORCODE_SHARED_VOTING", "Voting (including monks) for players sharing the same Internet connection (same public IP address) is prohibited.");
				case ErrorCode.LEADERBOARD_SEARCH_ILLEGAL_SEARCH_STRING: return SK.Text("ERRORCODE_LEADERBOARD_SEARCH_ILLEGAL_SEARCH_STRING", "Illegal search string.");
				// SERVER_CLASS_DB_ERROR is the one storage code whose case sits after the sharing
				// rules. Its text still gets " : " and the ID in the two-argument overload.
				case ErrorCode.SERVER_CLASS_DB_ERROR :return SK.Text("ERRORCODE_SERVER_CLASS_DB_ERROR", "SC Error");
				case ErrorCode.COMMUNICATION_BAN:   return SK.Text("ERRORCODE_COMMUNICATION_BAN", "Communication Ban");
				// The number 5 is written into the fallback text and the member name. This method
				// checks nothing against it.
				case ErrorCode.HOUSE_FACTION_NEEDS_5_MEMBERS: return SK.Text("ERRORCODE_HOUSE_FACTION_NEEDS_5_MEMBERS", "Your faction needs 5 members to join a house.");
				// This case and the two NEW_QUESTS cases below return fixed English strings. The
				// first NEW_QUESTS case passes a key whose spelling,
				// "ERRORCODE_NEWQUESTS_IN_PROGRESS", has no underscore between NEW and QUESTS.
				case ErrorCode.LOCK_OUT: return "Lock Out";
				case ErrorCode.NEW_QUESTS_IN_PROGRESS: return SK.Text("ERRORCODE_NEWQUESTS_IN_PROGRESS", "Quest In Progress");
				case ErrorCode.NEW_QUESTS_NOT_AVAILABLE: return "Quest Not Available";
				case ErrorCode.NEW_QUESTS_FAILED_REWARD: return "Failed Quest Reward";
				// The VACATION_MODE_* keys use the "VM_" prefix, so a search for "ERRORCODE_" will
				// not find them.
				case ErrorCode.VACATION_MODE_NOT_PREMIUM: return SK.Text("VM_Not_Premium", "Vacation Mode requires you to have a 7 day or 30 day Premium Token active.");
        case ErrorCode.VACATION_MODE_ALREADY_STARTED: return SK.Text("VM_Already_in_play", "Vacation mode is already in operation.");
        case ErrorCode.VACATION_MODE_USED_TOO_OFTEN: return SK.Text("VM_Unavailable", "Vacation mode is currently not available for you.");
        // These two cases return fixed strings and never reach SK.Text.
        case ErrorCode.VACATION_MODE_INVALID_DURATION: return "Vacation mode, invalid duration";
        case ErrorCode.VACATION_MODE_LOGIN_NOT_ALLOWED: return "Vacation mode, not allowed to log in";
        // SPECIAL_MAIL_NO_PERMISSION goes through SK.Text. The faction application, contest and
        // mobile reward cases after it all return fixed strings.
        case ErrorCode.SPECIAL_MAIL_NO_PERMISSION: return SK.Text("ERRORCODE_SPECIAL_MAIL_NO_PERMISSION", "You don't have permission to Send this proclamation.");
        case ErrorCode.FACTION_APP_ALREADY_GOT_APP: return "Faction application, Already exists";
        case ErrorCode.FACTION_APP_NOT_OPEN: return "Faction applications not open";
        case ErrorCode.CONTEST_USER_DATA_UNAVAILABLE: return "Content user data Unavailable";
        // The mobile reward texts here are the base part of the two-argument overload's result.
        // The " : RewardID - " suffix is added there, not here.
        case ErrorCode.MOBILE_REWARD_ALREADY_GIVEN: return "Mobile reward Already given";
        case ErrorCode.MOBILE_REWARD_GIVEN_FAILED: return "Mobile reward failed";
				// The (int) cast makes the string show the number, not the member name. For
				// example, (ErrorCode)500 gives "Unknown Error : 500", and CHAT_FAIL1 gives
				// "Unknown Error : 149".
				default:                                        return "Unknown Error : " + (int)code;
			}
		}
	}
}
