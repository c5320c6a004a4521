using System;
using System.Collections.Generic;
using CommonTypes;
using Stronghold.AuthClient;

namespace Kingdoms
{
	/// <summary>
	/// The player's strategy cards: the cards held (by user card ID), the cards in play, the
	/// discard pile of cards being traded in for card points, and playing a card through the card
	/// server.
	/// </summary>
	public class CardsManager
	{
		/// <summary>
		/// A trade-in takes at most this many cards; each card is worth 5 card points.
		/// </summary>
		private const int MAX_CARDS_PER_TRADE = 60;
		private const int POINTS_PER_TRADED_CARD = 5;

		public CardData UserCardData = new CardData();
		public Dictionary<int, CardTypes.CardDefinition> ProfileCards = new Dictionary<int, CardTypes.CardDefinition>();
		public List<int> ProfileCardsSet = new List<int>();
		public List<int> ProfileCardsSearch = new List<int>();
		public List<int> recentCards = new List<int>();
		public int SelectedUserCardID = -1;

		private Dictionary<int, int> discardPile = new Dictionary<int, int>();
		private List<int> availableCategories = new List<int>();

		/// <summary>
		/// A connection to the card server, and a request carrying the player's session.
		/// </summary>
		internal static XmlRpcCardsProvider cardsProvider()
		{
			return XmlRpcCardsProvider.CreateForEndpoint(URLs.ProfileProtocol, URLs.ProfileServerAddressCards, URLs.ProfileServerPort, URLs.ProfileCardPath, RPCGlobals.XMLRPC);
		}

		internal static XmlRpcCardsRequest cardsRequest()
		{
			XmlRpcCardsRequest request = new XmlRpcCardsRequest();
			request.UserGUID = RemoteServices.Instance.UserGuid.ToString().Replace("-", string.Empty);
			request.SessionGUID = RemoteServices.Instance.SessionGuid.ToString().Replace("-", string.Empty);
			request.WorldID = RemoteServices.Instance.ProfileWorldID.ToString();
			return request;
		}

		#region Cards held

		public void addProfileCard(int userCardID, string cardString)
		{
			CardTypes.CardDefinition def = CardTypes.getCardDefinitionFromString(cardString);
			if (def == null)
			{
				return;
			}
			ProfileCards[userCardID] = def;
			if (!ProfileCardsSet.Contains(userCardID))
			{
				ProfileCardsSet.Add(userCardID);
			}
		}

		public void removeProfileCard(int userCardID)
		{
			ProfileCards.Remove(userCardID);
			ProfileCardsSet.Remove(userCardID);
		}

		public List<int> getAllUserCardIDsByDefinition(CardTypes.CardDefinition def)
		{
			List<int> ids = new List<int>();
			foreach (KeyValuePair<int, CardTypes.CardDefinition> card in ProfileCards)
			{
				if (card.Value.id == def.id)
				{
					ids.Add(card.Key);
				}
			}
			return ids;
		}

		/// <summary>
		/// A user card ID of a card with this definition, or -1 when none is held.
		/// </summary>
		public int getUserCardIDByDefinition(CardTypes.CardDefinition def)
		{
			List<int> ids = getAllUserCardIDsByDefinition(def);
			return ids.Count > 0 ? ids[0] : -1;
		}

		public bool SelectedCardExists()
		{
			return ProfileCards.ContainsKey(SelectedUserCardID);
		}

		/// <summary>
		/// The player holds a card of this type, and neither it nor a card of the same kind is in
		/// play.
		/// </summary>
		public bool HasCardAndCanPlayIt(int cardType)
		{
			CardTypes.CardDefinition def = CardTypes.getCardDefinition(cardType);
			if (def == null || getUserCardIDByDefinition(def) < 0 || isCardInPlay(def))
			{
				return false;
			}
			int uniqueType = CardTypes.getBasicUniqueCardType(cardType);
			return uniqueType == -1 || !getInPlayCardSlots().Contains(uniqueType);
		}

		/// <summary>
		/// The cards whose name matches the search text, in the category of the filter (0: all).
		/// </summary>
		public void searchProfileCards(CardTypes.CardDefinition filter, string cardString, string searchText)
		{
			ProfileCardsSearch = new List<int>();
			foreach (KeyValuePair<int, CardTypes.CardDefinition> card in ProfileCards)
			{
				bool inCategory = filter.newCardCategoryFilter == 0 || card.Value.newCardCategoryFilter == filter.newCardCategoryFilter || CardTypes.getParentMajorCategory(card.Value.newCardCategoryFilter) == filter.newCardCategoryFilter;
				bool named = string.IsNullOrEmpty(searchText) || CardTypes.containsName(card.Value.id, searchText);
				if (inCategory && named)
				{
					ProfileCardsSearch.Add(card.Key);
				}
			}
		}

		/// <summary>
		/// The cards that act on the given resource.
		/// </summary>
		public void searchProfileCardsByGameResource(GameResource resource)
		{
			ProfileCardsSearch = new List<int>();
			foreach (KeyValuePair<int, CardTypes.CardDefinition> card in ProfileCards)
			{
				if (card.Value.target >= 0 && VillageMap.getResourceProducedByBuildingType(card.Value.target) == resource)
				{
					ProfileCardsSearch.Add(card.Key);
				}
			}
		}

		/// <summary>
		/// The card category of the cards that act on the resource, or 0 (all cards).
		/// </summary>
		public int getCategoryFromGameResource(GameResource resource)
		{
			foreach (CardTypes.CardDefinition def in CardTypes.cardList)
			{
				if (def.target >= 0 && VillageMap.getResourceProducedByBuildingType(def.target) == resource)
				{
					return def.newCardCategoryFilter;
				}
			}
			return 0;
		}

		/// <summary>
		/// The categories in which the player holds cards.
		/// </summary>
		public void calcAvailableCategories()
		{
			availableCategories.Clear();
			foreach (CardTypes.CardDefinition def in ProfileCards.Values)
			{
				if (!availableCategories.Contains(def.newCardCategoryFilter))
				{
					availableCategories.Add(def.newCardCategoryFilter);
				}
			}
		}

		#endregion

		#region Cards in play

		public List<CardTypes.CardDefinition> getCardsInPlay()
		{
			List<CardTypes.CardDefinition> cards = new List<CardTypes.CardDefinition>();
			foreach (int cardType in UserCardData.cards)
			{
				CardTypes.CardDefinition def = CardTypes.getCardDefinition(cardType);
				if (def != null)
				{
					cards.Add(def);
				}
			}
			return cards;
		}

		/// <summary>
		/// The kinds of card in play: one card of a kind may be in play at a time.
		/// </summary>
		public List<int> getInPlayCardSlots()
		{
			List<int> slots = new List<int>();
			foreach (int cardType in UserCardData.cards)
			{
				slots.Add(CardTypes.getBasicUniqueCardType(cardType));
			}
			return slots;
		}

		public bool isCardInPlay(CardTypes.CardDefinition def)
		{
			return Array.IndexOf(UserCardData.cards, def.id) >= 0;
		}

		/// <summary>
		/// Plays the held card on a village (-1: no village); it is handed back if the server turns
		/// the play down.
		/// </summary>
		public void playCard(CardTypes.CardDefinition def, int villageID)
		{
			int userCardID = ProfileCards.ContainsKey(SelectedUserCardID) && ProfileCards[SelectedUserCardID].id == def.id ? SelectedUserCardID : getUserCardIDByDefinition(def);
			if (userCardID < 0)
			{
				return;
			}
			removeProfileCard(userCardID);
			XmlRpcCardsRequest request = cardsRequest();
			request.UserCardID = userCardID.ToString();
			request.VillageID = villageID.ToString();
			cardsProvider().PlayUserCard(request, delegate(ICardsProvider sender, ICardsResponse response)
			{
				if (response.SuccessCode == 1)
				{
					CardPlayed(def.cardCategory, def.id, villageID);
					addRecentCard(def.id);
				}
				else
				{
					addProfileCard(userCardID, CardTypes.getStringFromCard(def.id));
					InterfaceMgr.Instance.showAlert(translateErrorShort(response.Message), 10.0f);
				}
			}, this);
		}

		/// <summary>
		/// Records a card the server has put in play, for its duration.
		/// </summary>
		public void CardPlayed(int category, int cardType, int villageID)
		{
			CardTypes.CardDefinition def = CardTypes.getCardDefinition(cardType);
			List<int> cards = new List<int>(UserCardData.cards);
			List<DateTime> expiries = new List<DateTime>(UserCardData.cardsExpiry);
			cards.Add(cardType);
			expiries.Add(VillageMap.getCurrentServerTime().AddHours(def != null ? def.durationHours : 0));
			UserCardData.cards = cards.ToArray();
			UserCardData.cardsExpiry = expiries.ToArray();
		}

		public void addRecentCard(int cardType)
		{
			recentCards.Remove(cardType);
			recentCards.Insert(0, cardType);
		}

		public void addRecentCardsFromServer(int[] cards)
		{
			recentCards = cards != null ? new List<int>(cards) : new List<int>();
		}

		#endregion

		#region Trading cards in

		public int numCardsInDiscardPile()
		{
			return discardPile.Count;
		}

		public bool canCashInCard()
		{
			return discardPile.Count < MAX_CARDS_PER_TRADE;
		}

		public void addCardToDiscardPile(int userCardID, int cardType)
		{
			removeProfileCard(userCardID);
			discardPile[userCardID] = cardType;
		}

		/// <summary>
		/// The cards set aside go back to the player.
		/// </summary>
		public void cancelTrade()
		{
			foreach (KeyValuePair<int, int> card in discardPile)
			{
				addProfileCard(card.Key, CardTypes.getStringFromCard(card.Value));
			}
			discardPile.Clear();
		}

		/// <summary>
		/// Trades the cards set aside in for card points; if the server refuses, they go back.
		/// </summary>
		public void confirmTrade()
		{
			Dictionary<int, int> traded = new Dictionary<int, int>(discardPile);
			discardPile.Clear();
			XmlRpcCardsRequest request = cardsRequest();
			request.CardString = string.Join(",", new List<int>(traded.Keys).ConvertAll(id => id.ToString()).ToArray());
			cardsProvider().cashInCards(request, delegate(ICardsProvider sender, ICardsResponse response)
			{
				if (response.SuccessCode == 1)
				{
					GameEngine.Instance.World.ProfileCardpoints += traded.Count * POINTS_PER_TRADED_CARD;
				}
				else
				{
					foreach (KeyValuePair<int, int> card in traded)
					{
						addProfileCard(card.Key, CardTypes.getStringFromCard(card.Value));
					}
					InterfaceMgr.Instance.showAlert(translateErrorShort(response.Message));
				}
			}, this);
		}

		#endregion

		#region Card rules

		/// <summary>
		/// The card that instantly builds the building, or -1.
		/// </summary>
		public static int getInstantBuildingCardType(int buildingType)
		{
			foreach (CardTypes.CardDefinition def in CardTypes.cardList)
			{
				if (def.target == buildingType && def.effect.IndexOf("instant", StringComparison.OrdinalIgnoreCase) >= 0 && def.effect.IndexOf("build", StringComparison.OrdinalIgnoreCase) >= 0)
				{
					return def.id;
				}
			}
			return -1;
		}

		/// <summary>
		/// The resource an instant card hands out.
		/// </summary>
		public static GameResource getInstantCardGameResource(int cardType)
		{
			CardTypes.CardDefinition def = CardTypes.getCardDefinition(cardType);
			if (def == null || def.target < 0)
			{
				return GameResource.NONE;
			}
			return VillageMap.getResourceProducedByBuildingType(def.target);
		}

		/// <summary>
		/// Why the server could not play the card, for the player.
		/// </summary>
		public static string translateCardError(string prefix, int cardType, int reason)
		{
			return prefix + SK.Text("CARDS_CantPlay_" + reason, "This card can't be played here") + ": " + CardTypes.getDescriptionFromCard(cardType);
		}

		/// <summary>
		/// A card server message as the player reads it.
		/// </summary>
		public static string translateErrorShort(string message)
		{
			if (string.IsNullOrEmpty(message))
			{
				return SK.Text("GENERIC_Error", "Error");
			}
			return SK.Text("CARDS_Error_" + message.Replace(" ", "_"), message);
		}

		#endregion
	}
}
