using System;
using System.Collections.Generic;
using CommonTypes;
using AssetLoading;
using Stronghold.AuthClient;

namespace Kingdoms
{
	/// <summary>
	/// Card packs: the packs on offer, the packs the player holds, buying packs with crowns and
	/// opening them for cards.
	/// </summary>
	public class CardPackManager
	{
		public Dictionary<int, CardTypes.CardOffer> ProfileCardOffers = new Dictionary<int, CardTypes.CardOffer>();
		public Dictionary<int, CardTypes.UserCardPack> ProfileUserCardPacks = new Dictionary<int, CardTypes.UserCardPack>();

		public CardTypes.CardOffer GetCardOffer(int offerID)
		{
			CardTypes.CardOffer offer;
			ProfileCardOffers.TryGetValue(offerID, out offer);
			return offer;
		}

		/// <summary>
		/// The pack of the category, the one on sale first; with no pack of the category, one
		/// that is not for sale (Buyable 0), as the store's callers test.
		/// </summary>
		public CardTypes.CardOffer getBuyablePackInCategory(string category)
		{
			CardTypes.CardOffer found = null;
			foreach (CardTypes.CardOffer offer in ProfileCardOffers.Values)
			{
				if (offer.Category == category && (found == null || offer.Buyable == 1))
				{
					found = offer;
				}
			}
			return found ?? new CardTypes.CardOffer { Category = category };
		}

		public int CountOwnedCardPacksInCategory(string category)
		{
			int count = 0;
			foreach (CardTypes.UserCardPack pack in ProfileUserCardPacks.Values)
			{
				CardTypes.CardOffer offer = GetCardOffer(pack.OfferID);
				if (offer != null && offer.Category == category)
				{
					count += pack.Count;
				}
			}
			return count;
		}

		/// <summary>
		/// Adds (or, with a negative amount, takes away) packs of an offer.
		/// </summary>
		public void addCardPack(int offerID, int amount)
		{
			CardTypes.UserCardPack pack;
			if (!ProfileUserCardPacks.TryGetValue(offerID, out pack))
			{
				pack = new CardTypes.UserCardPack();
				pack.OfferID = offerID;
				ProfileUserCardPacks[offerID] = pack;
			}
			pack.Count = Math.Max(0, pack.Count + amount);
		}

		/// <summary>
		/// The text ID of the pack's name.
		/// </summary>
		public string getCardPackLocalizedStringID(string category)
		{
			return "CARDPACK_" + category;
		}

		/// <summary>
		/// The picture of a pack of the category; the random packs show their grade, the others
		/// their kind.
		/// </summary>
		public BaseImage getCardPackBaseImage(string category)
		{
			string name;
			switch (category)
			{
				case "SUPERRANDOM":
					name = "card_pack_random_silver_normal";
					break;
				case "ULTIMATERANDOM":
				case "PLATINUM":
				case "EXCLUSIVE":
					name = "card_pack_random_gold_normal";
					break;
				case "FARMING":
					name = "card_pack_food_standard_normal";
					break;
				case "INDUSTRY":
				case "RESEARCH":
					name = "card_pack_Industry_standard_normal";
					break;
				case "ARMY":
					name = "card_pack_army_standard_normal";
					break;
				case "CASTLE":
				case "DEFENCE":
					name = "card_pack_defence_standard_normal";
					break;
				default:
					name = "card_pack_random_standard_normal";
					break;
			}
			return GFXLibrary.CardPackImages[name];
		}

		/// <summary>
		/// Buys InterfaceMgr.BuyOfferMultiple packs of the offer with crowns.
		/// </summary>
		public void PurchasePack(CardTypes.CardOffer offer, Action<ICardsResponse> callback)
		{
			int numPacks = InterfaceMgr.Instance.BuyOfferMultiple;
			XmlRpcCardsRequest request = CardsManager.cardsRequest();
			request.OfferID = offer.ID.ToString();
			request.NumPacks = numPacks;
			CardsManager.cardsProvider().buyCardPack(request, delegate(ICardsProvider sender, ICardsResponse response)
			{
				if (response.SuccessCode == 1)
				{
					addCardPack(offer.ID, numPacks);
					GameEngine.Instance.World.ProfileCrowns -= offer.CrownCost * numPacks;
				}
				callback(response);
			}, this);
		}

		/// <summary>
		/// Opens InterfaceMgr.OpenPackMultiple packs of the offer; the cards in them join the
		/// player's cards.
		/// </summary>
		public void TryOpenPack(int offerID, Action<ICardsResponse> callback)
		{
			int numPacks = InterfaceMgr.Instance.OpenPackMultiple;
			XmlRpcCardsRequest request = CardsManager.cardsRequest();
			request.PackID = offerID.ToString();
			request.NumPacks = numPacks;
			CardsManager.cardsProvider().openCardPack(request, delegate(ICardsProvider sender, ICardsResponse response)
			{
				if (response.SuccessCode == 1)
				{
					addCardPack(offerID, -numPacks);
					foreach (KeyValuePair<int, CardTypes.CardDefinition> card in getCardsFromServerResponse(response.Strings))
					{
						GameEngine.Instance.cardsManager.addProfileCard(card.Key, CardTypes.getStringFromCard(card.Value.id));
					}
				}
				callback(response);
			}, this);
		}

		/// <summary>
		/// The cards the server lists as "userCardID:cardName", separated by commas.
		/// </summary>
		public Dictionary<int, CardTypes.CardDefinition> getCardsFromServerResponse(string strings)
		{
			Dictionary<int, CardTypes.CardDefinition> cards = new Dictionary<int, CardTypes.CardDefinition>();
			if (string.IsNullOrEmpty(strings))
			{
				return cards;
			}
			foreach (string entry in strings.TrimEnd(',').Split(','))
			{
				string[] parts = entry.Split(':');
				CardTypes.CardDefinition def = parts.Length == 2 ? CardTypes.getCardDefinitionFromString(parts[1].Trim()) : null;
				if (def != null)
				{
					cards[Convert.ToInt32(parts[0].Trim())] = def;
				}
			}
			return cards;
		}
	}
}
