// Stand-in for the profile (sign-in), cards and shield servers: XML-RPC calls answered with a signed-in player, one world on this stand-in, and nothing bought.
using System;
using System.Collections;
using System.Globalization;
using System.Security;
using System.Text;
using System.Xml;

namespace GameServer
{
	/// <summary>
	/// Answers each XML-RPC method with a struct. Sign-in takes any e-mail address with the
	/// stand-in's password (and any guest); a wrong password is refused. Purchases are refused
	/// (nothing is paid, the player has no crowns); every other call succeeds. The player holds
	/// Woodsmanship and Apple Harvest and one food pack, which holds Stonemasonry and Baking; the
	/// free card is Woodsmanship; there is one tourney and one special offer. The player has
	/// reached the first veteran level's goal, and n cards a week come at veteran level n.
	/// </summary>
	public static class ProfileRpc
	{
		private static readonly string userGuid = Guid.NewGuid().ToString("N");
		private static readonly string sessionGuid = Guid.NewGuid().ToString("N");
		private static int nextCardID = 100;
		/// <summary>
		/// The veteran levels unlocked, one more at each level-up.
		/// </summary>
		private static int veteranLevel;

		/// <summary>
		/// True shuts today's nine advent calendar doors, with one chance; else there are none today.
		/// </summary>
		public static bool Advent;
		/// <summary>
		/// The days of vacation mode the player has started (0: none); from then on sign-in answers
		/// that the player is on vacation, cancellable after 3 days, and refuses entry to the world.
		/// </summary>
		public static int VacationDays;
		/// <summary>
		/// The account is under 30 days old, so vacation mode is not yet possible.
		/// </summary>
		public static bool NewAccount;
		/// <summary>
		/// The world is in its seventh age, the age of the royal towers.
		/// </summary>
		public static bool SeventhAge;

		public static string Answer(string xml)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			string method = doc.SelectSingleNode("/methodCall/methodName").InnerText;
			XmlNode param = doc.SelectSingleNode("/methodCall/params/param/value/struct");
			Hashtable request = new Hashtable();
			if (param != null)
			{
				foreach (XmlNode member in param.SelectNodes("member"))
				{
					request[member.SelectSingleNode("name").InnerText] = member.SelectSingleNode("value").InnerText;
				}
			}
			Hashtable reply = new Hashtable();
			reply["successcode"] = 1;
			reply["message"] = string.Empty;
			switch (method)
			{
				case "clientlogin":
					if ((string)request["steamid"] != "guestlogin" && (string)request["password"] != Program.Password)
					{
						reply["successcode"] = 0;
						reply["message"] = "Invalid e-mail address or password";
						break;
					}
					SignedIn(reply, (string)request["email"]);
					break;
				case "createusersteam":
					SignedIn(reply, (string)request["email"]);
					break;
				case "getworlds":
				case "chooseworld":
					reply["worlds"] = Worlds();
					break;
				case "loginbetauser":
					if (VacationDays > 0)
					{
						reply["successcode"] = 0;
						reply["message"] = "On Vacation.";
						break;
					}
					SignedIn(reply, null);
					reply["rawtokens"] = new Hashtable();
					// Veteran level n gives n free cards a week.
					Hashtable secondsBetweenCards = new Hashtable();
					for (int level = 1; level <= 10; level++)
					{
						secondsBetweenCards[level.ToString()] = 604800 / level;
					}
					reply["secondsbetweencards"] = secondsBetweenCards;
					// Two cards, and one pack held of the one pack on sale.
					reply["rawcards"] = new Hashtable { { "1", new Hashtable { { "name", "CARDTYPE_WOODSMANSHIP" } } }, { "2", new Hashtable { { "name", "CARDTYPE_APPLE_HARVEST" } } } };
					reply["rawoffers"] = new Hashtable { { "1", new Hashtable { { "id", 1 }, { "category", "FARMING" }, { "crowncost", 50 }, { "buyable", 1 } } } };
					reply["rawpacks"] = new Hashtable { { "1", new Hashtable { { "offerid", 1 }, { "count", 1 } } } };
					Veteran(reply);
					break;
				case "getfreecard":
					reply["strings"] = nextCardID++ + ",CARDTYPE_WOODSMANSHIP";
					Veteran(reply);
					break;
				case "opencardpack":
					reply["strings"] = nextCardID++ + ":CARDTYPE_STONEMASONRY," + nextCardID++ + ":CARDTYPE_BAKING";
					break;
				case "getveteranlevel":
					Veteran(reply);
					break;
				case "veteranlevelup":
					veteranLevel++;
					Veteran(reply);
					break;
				case "buymultiplecards":
				case "buycardpack":
				case "buypremiumtoken":
				case "purchasespecialoffer":
					reply["successcode"] = 0;
					reply["message"] = "Not enough crowns";
					reply["errormessage"] = "Not enough crowns";
					break;
				case "geteventhistory":
					Hashtable contest = Contest();
					contest["type"] = 1;
					reply["events"] = new ArrayList { contest };
					break;
				case "geteventdata":
					foreach (DictionaryEntry member in Contest())
					{
						reply[member.Key] = member.Value;
					}
					break;
				case "claimeventprize":
					reply["claimedprize"] = Prize();
					break;
				case "getunlockedelements":
					// The one element of each kind (Resources/Shields) is unlocked; no charge is fixed.
					reply["banned"] = 0;
					foreach (string list in new[] { "fields", "ordinary", "sub-ordinary", "charge" })
					{
						reply[list] = new ArrayList { "blank" };
					}
					reply["fixedCharges"] = new ArrayList();
					break;
				case "getspecialoffers":
					Hashtable offer = new Hashtable();
					offer["offerid"] = 1;
					offer["name"] = "Special offer";
					offer["description"] = "Gold for your villages";
					offer["crowns"] = 100;
					offer["expires"] = UnixTime(DateTime.UtcNow.AddDays(7));
					offer["purchased"] = 0;
					offer["content"] = Prize();
					reply["offers"] = new Hashtable { { "1", offer } };
					break;
			}
			StringBuilder answer = new StringBuilder("<?xml version=\"1.0\"?><methodResponse><params><param>");
			Write(answer, reply);
			return answer.Append("</param></params></methodResponse>").ToString();
		}

		private static void SignedIn(Hashtable reply, string email)
		{
			reply["userguid"] = userGuid;
			reply["sessionid"] = sessionGuid;
			reply["username"] = GameRpc.UserName;
			reply["email"] = email ?? string.Empty;
			reply["worlds"] = Worlds();
			reply["shields"] = new Hashtable();
			foreach (string zero in new[] { "onvacation", "vacationstaken", "vacationsecondsleft", "vacationsecondstocancel", "cancelvacation", "salestarttime", "saleendtime", "salepercentage", "premiumbox", "crowns", "premiumcards", "cardpoints", "friends", "bigpoint" })
			{
				reply[zero] = 0;
			}
			reply["vacationpossible"] = NewAccount ? -1 : 1;
			if (VacationDays > 0)
			{
				reply["onvacation"] = 1;
				reply["vacationstaken"] = 1;
				reply["vacationsecondsleft"] = VacationDays * 86400;
				reply["vacationsecondstocancel"] = 3 * 86400;
			}
		}

		private static void Veteran(Hashtable reply)
		{
			// The first level's goal, a village placed, is reached once the player has one.
			for (int level = 1; level <= 10; level++)
			{
				reply["veteranlevel" + level] = level == 1 && !GameRpc.NewPlayer ? 1 : 0;
			}
			reply["veterancurrentlevel"] = veteranLevel;
			reply["veteransecondsleft"] = 0;
		}

		/// <summary>
		/// The advent calendar's web API (a form with interface and data): on login today's doors, and
		/// a picked door opens on a card pack.
		/// </summary>
		public static string AdventCalendar(string form)
		{
			if (form.Contains("IChristmas_pickDoor"))
			{
				return "{ \"compo\" : { \"today\" : { \"guesses\" : 1, \"won\" : true, \"doors\" : [1,1,1,1,1,1,1,1,1], \"actual_prizes\" : [1] }, \"chances\" : 1 } }";
			}
			string doors = Advent ? "[0,0,0,0,0,0,0,0,0]" : "[]";
			return "{ \"compo\" : { \"today\" : { \"guesses\" : 0, \"won\" : false, \"doors\" : " + doors + " }, \"chances\" : 1 }, \"daystogo\" : 12 }";
		}

		/// <summary>
		/// The one tourney (id 1, bandits killed), begun yesterday and ending in six days, with one
		/// prize for the first three places of the first tier.
		/// </summary>
		private static Hashtable Contest()
		{
			Hashtable prize = new Hashtable();
			prize["rank_band"] = 0;
			prize["rank_band_min_rank"] = 1;
			prize["prize_tier"] = 1;
			prize["tier_width"] = 3;
			prize["tier_qualifier"] = 0;
			prize["prize"] = Prize();
			Hashtable contest = new Hashtable();
			contest["id"] = 1;
			contest["name"] = "Bandit hunt";
			contest["description"] = "Kill the most bandits";
			contest["start_date"] = UnixTime(DateTime.UtcNow.AddDays(-1));
			contest["end_date"] = UnixTime(DateTime.UtcNow.AddDays(6));
			contest["prizes"] = new ArrayList { prize };
			return contest;
		}

		private static Hashtable Prize()
		{
			Hashtable prize = new Hashtable();
			prize["id"] = 1;
			prize["name"] = "Gold chest";
			prize["gold"] = 1000;
			prize["honour"] = 0;
			prize["faith_points"] = 0;
			prize["reputation_points"] = 0;
			return prize;
		}

		private static int UnixTime(DateTime utc)
		{
			return (int)(utc - new DateTime(1970, 1, 1)).TotalSeconds;
		}

		/// <summary>
		/// One world, whose game server is this stand-in.
		/// </summary>
		private static ArrayList Worlds()
		{
			Hashtable world = new Hashtable();
			world["KingdomsWorldID"] = 1;
			world["NewWorld"] = true;
			world["AvailableToJoin"] = true;
			world["Online"] = true;
			world["Playing"] = true;
			world["WorldName"] = "World 1";
			world["ShortDesc"] = "World 1";
			world["Supportculture"] = "en";
			world["MapCulture"] = "en";
			world["IsMobileOnly"] = true;
			world["HostExt"] = "127.0.0.1:" + Program.Port;
			if (SeventhAge)
			{
				world["ActiveAge"] = 7;
			}
			return new ArrayList { world };
		}

		private static void Write(StringBuilder xml, object value)
		{
			xml.Append("<value>");
			if (value is Hashtable)
			{
				xml.Append("<struct>");
				foreach (DictionaryEntry member in (Hashtable)value)
				{
					xml.Append("<member><name>").Append(SecurityElement.Escape((string)member.Key)).Append("</name>");
					Write(xml, member.Value);
					xml.Append("</member>");
				}
				xml.Append("</struct>");
			}
			else if (value is ArrayList)
			{
				xml.Append("<array><data>");
				foreach (object item in (ArrayList)value)
				{
					Write(xml, item);
				}
				xml.Append("</data></array>");
			}
			else if (value is bool)
			{
				xml.Append("<boolean>").Append((bool)value ? "1" : "0").Append("</boolean>");
			}
			else if (value is int)
			{
				xml.Append("<int>").Append(((int)value).ToString(CultureInfo.InvariantCulture)).Append("</int>");
			}
			else
			{
				xml.Append("<string>").Append(SecurityElement.Escape(Convert.ToString(value))).Append("</string>");
			}
			xml.Append("</value>");
		}
	}
}
