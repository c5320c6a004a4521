using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace CommonTypes
{
	/// <summary>
	/// A card that the card views can show.
	/// </summary>
	public interface ICardData
	{
	}

	/// <summary>
	/// The strategy card catalogue, read from the "cards" text resource (one &lt;card&gt; element per
	/// card), and the effects of the cards a user has in play. A card's effect is a multiplier
	/// (value) on one game rule, optionally limited to one building or resource type (target).
	/// </summary>
	public class CardTypes
	{
		public const int CARD_LAYED_TYPE_BANNER_POPULARITY_BASIC = 3300;
		public const int CARD_LAYED_TYPE_BANNER_POPULARITY_INSANE = 3303;

		public class CardDefinition : ICardData
		{
			public int id;
			public string name = string.Empty;
			public string title = string.Empty;
			public int type;
			public string effect = string.Empty;
			public int target = -1;
			public double cardEffect1 = 1.0;
			public int durationHours;
			public int cardRank;
			public int cardGrade;
			public int cardRarity;
			public int cardPoints;
			public int cardCategory;
			public int newCardCategoryFilter;
			public int available;

			public string Description
			{
				get { return SK.Text("TOOLTIP_CARD_EFFECT_EXPLANATION_" + name, title); }
			}
		}

		public class CardOffer
		{
			public int ID;
			public string Category;
			public int CrownCost;
			public int Buyable;
		}

		public class UserCardPack
		{
			public int OfferID;
			public int Count;
		}

		public class PremiumToken
		{
			public enum TokenType
			{
				Token_7Day = 4112,
				Token_RandomCard = 4113,
				Token_30Day = 4114,
			}

			public int UserPremiumTokenID;
			public int Type;
			public int Reward;
			public int WorldID;
		}

		public class CardsXMLFile
		{
			public XmlDocument Document;
		}

		private static CardsXMLFile cardsXML;
		private static List<CardDefinition> cards;
		private static Dictionary<int, CardDefinition> cardsByID;
		private static Dictionary<string, CardDefinition> cardsByName;

		public static CardsXMLFile CardsXML
		{
			get
			{
				load();
				return cardsXML;
			}
		}

		public static List<CardDefinition> cardList
		{
			get
			{
				load();
				return cards;
			}
		}

		private static void load()
		{
			if (cards != null)
			{
				return;
			}
			XmlDocument document = new XmlDocument();
			document.LoadXml(Properties.Resources.Cards);
			List<CardDefinition> list = new List<CardDefinition>();
			Dictionary<int, CardDefinition> byID = new Dictionary<int, CardDefinition>();
			Dictionary<string, CardDefinition> byName = new Dictionary<string, CardDefinition>();
			foreach (XmlNode node in document.DocumentElement.ChildNodes)
			{
				if (node.Name != "card")
				{
					continue;
				}
				CardDefinition def = new CardDefinition();
				def.id = attribute(node, "id", 0);
				def.name = node.Attributes["name"].Value.Trim();
				def.title = (node.Attributes["title"] != null) ? node.Attributes["title"].Value : def.name;
				def.type = attribute(node, "type", def.id);
				def.effect = (node.Attributes["effect"] != null) ? node.Attributes["effect"].Value : string.Empty;
				def.target = attribute(node, "target", -1);
				def.cardEffect1 = (node.Attributes["value"] != null) ? double.Parse(node.Attributes["value"].Value, CultureInfo.InvariantCulture) : 1.0;
				def.durationHours = attribute(node, "hours", 0);
				def.cardRank = attribute(node, "rank", 0);
				def.cardGrade = attribute(node, "grade", 65536);
				def.cardRarity = attribute(node, "rarity", 1);
				def.cardPoints = attribute(node, "points", 0);
				def.cardCategory = attribute(node, "section", CardSections.None);
				def.newCardCategoryFilter = attribute(node, "filter", 0);
				def.available = attribute(node, "available", 1);
				list.Add(def);
				byID[def.id] = def;
				byName[def.name] = def;
			}
			cardsXML = new CardsXMLFile();
			cardsXML.Document = document;
			cardsByID = byID;
			cardsByName = byName;
			cards = list;
		}

		private static int attribute(XmlNode node, string name, int defaultValue)
		{
			XmlAttribute a = node.Attributes[name];
			return (a != null) ? int.Parse(a.Value, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static CardDefinition getCardDefinition(int cardID)
		{
			load();
			CardDefinition def;
			cardsByID.TryGetValue(cardID, out def);
			return def;
		}

		public static CardDefinition getCardDefinitionFromString(string name)
		{
			load();
			CardDefinition def;
			cardsByName.TryGetValue(name.Trim(), out def);
			return def;
		}

		public static int getCardTypeFromString(string name)
		{
			CardDefinition def = getCardDefinitionFromString(name);
			return (def != null) ? def.id : -1;
		}

		public static string getStringFromCard(int cardID)
		{
			CardDefinition def = getCardDefinition(cardID);
			return (def != null) ? def.name : string.Empty;
		}

		/// <summary>
		/// The rule a card plays as; grades of one card share it. Unknown ids give 0 (no card).
		/// </summary>
		public static int getCardType(int cardID)
		{
			CardDefinition def = getCardDefinition(cardID);
			return (def != null) ? def.type : 0;
		}

		/// <summary>
		/// Cards with an effect may not be in play twice, so they share their type; -1 otherwise.
		/// </summary>
		public static int getBasicUniqueCardType(int cardID)
		{
			CardDefinition def = getCardDefinition(cardID);
			return (def != null && def.effect.Length > 0) ? def.type : -1;
		}

		public static string getDescriptionFromCard(int cardID)
		{
			CardDefinition def = getCardDefinition(cardID);
			return (def != null) ? SK.Text(def.name, def.title) : SK.Text("GENERIC_Unknown", "Unknown");
		}

		public static bool containsName(int cardID, string text)
		{
			return getDescriptionFromCard(cardID).IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
		}

		public static string getCardDurationString(int cardID)
		{
			CardDefinition def = getCardDefinition(cardID);
			if (def == null || def.durationHours <= 0)
			{
				return SK.Text("CARDS_Instant", "Instant");
			}
			if (def.durationHours % 24 == 0)
			{
				return (def.durationHours / 24).ToString() + " " + SK.Text("GENERIC_Days", "Days");
			}
			return def.durationHours.ToString() + " " + SK.Text("GENERIC_Hours", "Hours");
		}

		// ==============================================
		// categories: a major category is one bit from 1 << 12, its sub-categories add 1, 2, ...
		// ==============================================

		public static bool isValidCategory(int category)
		{
			return category == 0 || CardFilters.getName2(category).Length > 0;
		}

		public static bool isMajorCategory(int category)
		{
			return category >= (1 << 12) && (category & (category - 1)) == 0;
		}

		public static int getParentMajorCategory(int category)
		{
			return category & ~0xFFF;
		}

		public static int[] getSubCategories(int category)
		{
			List<int> result = new List<int>();
			if (isMajorCategory(category))
			{
				for (int sub = category + 1; CardFilters.getName2(sub).Length > 0; sub++)
				{
					result.Add(sub);
				}
			}
			return result.ToArray();
		}

		/// <summary>
		/// The cards on sale in a sub-category, lowest rank first.
		/// </summary>
		public static int[] getCatalogCardOrder(int subCategory)
		{
			List<CardDefinition> inCategory = cardList.FindAll(def => def.newCardCategoryFilter == subCategory && def.available == 1);
			inCategory.Sort((a, b) => (a.cardRank != b.cardRank) ? a.cardRank.CompareTo(b.cardRank) : a.id.CompareTo(b.id));
			return inCategory.ConvertAll(def => def.id).ToArray();
		}

		// ==============================================
		// effects of the cards in play
		// ==============================================

		/// <summary>
		/// The product of the values of the cards in play with this effect (and target, if given).
		/// </summary>
		private static double effectMultiplier(CardData cardData, string effect, int target)
		{
			double result = 1.0;
			foreach (CardDefinition def in cardsInPlay(cardData, effect))
			{
				if (def.target < 0 || target < 0 || def.target == target)
				{
					result *= def.cardEffect1;
				}
			}
			return result;
		}

		private static List<CardDefinition> cardsInPlay(CardData cardData, string effect)
		{
			List<CardDefinition> result = new List<CardDefinition>();
			if (cardData != null && cardData.cards != null)
			{
				foreach (int cardID in cardData.cards)
				{
					CardDefinition def = getCardDefinition(cardID);
					if (def != null && def.effect == effect)
					{
						result.Add(def);
					}
				}
			}
			return result;
		}

		public static double getCastleConstructionSpeed(CardData cardData)
		{
			return effectMultiplier(cardData, "CASTLE_CONSTRUCTION", -1);
		}

		public static double cards_adjustTradeTimes(CardData cardData)
		{
			return effectMultiplier(cardData, "TRADE_SPEED", -1);
		}

		public static double cards_adjustTradeTimesCompleteContract(CardData cardData, double time)
		{
			return time * effectMultiplier(cardData, "TRADE_COMPLETE_CONTRACT", -1);
		}

		public static double cards_adjustTradeTimesCompleteDelivery(CardData cardData, double time)
		{
			return time * effectMultiplier(cardData, "TRADE_COMPLETE_DELIVERY", -1);
		}

		public static int adjustTraderCarryLevels(CardData cardData, int level)
		{
			return (int)(level * effectMultiplier(cardData, "TRADER_CARRY", -1));
		}

		public static double adjustPayloadSize(CardData cardData, double payload, int buildingType)
		{
			return payload * effectMultiplier(cardData, "PAYLOAD", buildingType);
		}

		/// <summary>
		/// Capacity cards name one resource and raise the room of every resource kept in the same
		/// store (stockpile, granary, inn, armoury or hall).
		/// </summary>
		public static double getResourceCapMultiplier(int resourceType, CardData cardData)
		{
			double result = 1.0;
			foreach (CardDefinition def in cardsInPlay(cardData, "CAPACITY"))
			{
				if (storeOf(def.target) == storeOf(resourceType))
				{
					result *= def.cardEffect1;
				}
			}
			return result;
		}

		private static int storeOf(int resourceType)
		{
			if (resourceType >= 6 && resourceType <= 9)
			{
				return 0;
			}
			if (resourceType >= 13 && resourceType <= 18)
			{
				return 1;
			}
			if (resourceType == 12)
			{
				return 2;
			}
			if (resourceType >= 28 && resourceType <= 32)
			{
				return 3;
			}
			return 4;
		}

		public static double getArmySpeed(CardData cardData)
		{
			return effectMultiplier(cardData, "ARMY_SPEED", -1);
		}

		public static double getScoutSpeed(CardData cardData)
		{
			return effectMultiplier(cardData, "SCOUT_SPEED", -1);
		}

		public static double adjustMonkSpeed(CardData cardData)
		{
			return effectMultiplier(cardData, "MONK_SPEED", -1);
		}

		public static int adjustForagingLevel(CardData cardData, int level)
		{
			return (int)(level * effectMultiplier(cardData, "FORAGING", -1));
		}

		public static int adjustScoutingHonourRange(CardData cardData, int range)
		{
			return (int)(range * effectMultiplier(cardData, "SCOUT_HONOUR_RANGE", -1));
		}

		/// <summary>
		/// Honour gained per point of popularity from the cards in play (their values add up).
		/// </summary>
		public static double getPopToHonourFromCards(CardData cardData)
		{
			double result = 0;
			foreach (CardDefinition def in cardsInPlay(cardData, "POP_TO_HONOUR"))
			{
				result += def.cardEffect1;
			}
			return result;
		}

		public static bool checkFairerJusticeCard(CardData cardData)
		{
			return cardsInPlay(cardData, "FAIRER_JUSTICE").Count > 0;
		}

		/// <summary>
		/// True while a card in play lets this building be placed for free; wonderIndex is that
		/// card's place among the cards in play.
		/// </summary>
		public static bool isFreeBuildingPlacement(CardData cardData, int buildingType, ref int wonderIndex)
		{
			if (cardData != null && cardData.cards != null)
			{
				for (int i = 0; i < cardData.cards.Length; i++)
				{
					CardDefinition def = getCardDefinition(cardData.cards[i]);
					if (def != null && def.effect == "FREE_BUILDING" && def.target == buildingType)
					{
						wonderIndex = i;
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Cards that hand over troops, people or goods are checked with the server first, since
		/// the village may lack the room for them.
		/// </summary>
		public static bool cardNeedsValidation(int cardType)
		{
			CardDefinition def = getCardDefinition(cardType);
			if (def == null)
			{
				return false;
			}
			switch (def.effect)
			{
				case "MERCENARY_TROOPS":
				case "SCOUTS":
				case "MONKS":
				case "MERCHANTS":
				case "RESOURCES":
					return true;
			}
			return false;
		}

		public static bool isMercenaryTroopCardType(int cardType)
		{
			CardDefinition def = getCardDefinition(cardType);
			return def != null && def.effect == "MERCENARY_TROOPS";
		}
	}
}
