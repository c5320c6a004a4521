/*
 * Fetches and buys the store's special offers over XML-RPC. A request object edits one request
 * struct, and the provider sends it as getspecialoffers or purchasespecialoffer through the base
 * class's Call, then wraps the reply, stores it in Response and passes it to the callback. The
 * response parses lazily: Offers turns each raw offer struct into a PremiumOfferData, which
 * converts its fields and copies its prize content from ContestPrizeContent, and CardsUniqueIDs
 * splits the card id lists of a purchase. Both properties rebuild their lists on every read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CommonTypes;
using Kingdoms;
using WelneVan.Unity.XMLRPC;

namespace Stronghold.AuthClient
{
	public class XmlRpcPremiumOffersRequest
	{
		protected XmlRpcReqStruct_PremiumOffers mRequest;

		public XmlRpcReqStruct_PremiumOffers Request { get { return mRequest; } }
		public string UserGUID { get { return mRequest.mUserGUID; } set { mRequest.mUserGUID = value; } }
		public string SessionGUID { get { return mRequest.mSessionGUID; } set { mRequest.mSessionGUID = value; } }
		/// <summary>
		/// WorldID and OfferID read 0 while unset; setting either makes it a non-null member of the
		/// struct.
		/// </summary>
		public int WorldID { get { return mRequest.mWorldID.GetValueOrDefault(); } set { mRequest.mWorldID = value; } }
		public int OfferID { get { return mRequest.mOfferID.GetValueOrDefault(); } set { mRequest.mOfferID = value; } }
	}

	/// <summary>
	/// What a premium offer gives.
	/// </summary>
	public class PremiumOfferContent
	{
		public int Gold;
		public int Honour;
		public int Faith;
		public List<ContestPrizeCardDefinition> Cards;
		public List<ContestPrizePackDefinition> CardPacks;
		public List<ContestPrizeTokenDefinition> Tokens;
		public List<int> Charges;
		public int[] Wheelspins;
	}

	/// <summary>
	/// One special offer of the store, read from the offer struct: offerid, name, description,
	/// crowns, expires (seconds since 1970), purchased and content (a prize struct).
	/// </summary>
	public class PremiumOfferData
	{
		public int OfferID;
		public string Name;
		public string Description;
		public int CrownsPrice;
		public DateTime ExpirationDate;
		public bool HasBeenPurchased;
		/// <summary>
		/// Created here so the constructor can fill its fields directly.
		/// </summary>
		public PremiumOfferContent Content = new PremiumOfferContent();

		public PremiumOfferData(Hashtable raw)
		{
			// Convert turns a missing member (null) into 0 for the numbers, so an offer without
			// offerid reads as id 0.
			OfferID = Convert.ToInt32(raw["offerid"]);
			Name = Convert.ToString(raw["name"]);
			Description = Convert.ToString(raw["description"]);
			CrownsPrice = Convert.ToInt32(raw["crowns"]);
			// Expiry is counted in seconds from the start of 1970; expires 3600 lands one hour
			// after that start, with an unspecified DateTimeKind.
			ExpirationDate = new DateTime(1970, 1, 1).AddSeconds(Convert.ToDouble(raw["expires"]));
			// Only the value 1 counts as purchased; 0, 2 or a missing member give false.
			HasBeenPurchased = Convert.ToInt32(raw["purchased"]) == 1;
			ContestPrizeContent prize = new ContestPrizeContent();
			// The content member must be a struct (Hashtable); the cast fails for any other type.
			prize.Generate((Hashtable)raw["content"]);
			Content.Gold = prize.Gold;
			Content.Honour = prize.Honour;
			Content.Faith = prize.FaithPoints;
			// These lists are the prize object's own list objects, assigned by reference.
			Content.Cards = prize.Cards;
			Content.CardPacks = prize.Packs;
			Content.Tokens = prize.Tokens;
			Content.Charges = prize.ShieldCharges;
			Content.Wheelspins = prize.WheelSpins.ToArray();
		}

		public bool HasEnded
		{
			// Compares with server time from VillageMap, not the local clock; an offer expiring at
			// exactly the current time counts as ended.
			get { return ExpirationDate <= VillageMap.getCurrentServerTime(); }
		}
	}

	public class XmlRpcPremiumOffersResponse : IPremiumOffersResponse
	{
		protected XmlRpcRespStruct_PremiumOffers mResponse;

		public XmlRpcPremiumOffersResponse(XmlRpcRespStruct_PremiumOffers response)
		{
			mResponse = response;
		}

		public int? SuccessCode { get { return mResponse.mSuccessCode; } }
		public string ErrorMessage { get { return mResponse.mErrorMessage; } }

		public List<PremiumOfferData> Offers
		{
			get
			{
				// Built anew on every read, so each read parses all offers again and returns new
				// objects.
				List<PremiumOfferData> offers = new List<PremiumOfferData>();
				IDictionary raw = mResponse.mRawOffers as IDictionary;
				// The offers may come as a struct, whose values are used in the struct's own
				// order, or as an array; when absent, the empty array gives an empty list. Each
				// element must be a Hashtable, or the foreach cast throws.
				IEnumerable values = raw != null ? raw.Values : mResponse.mRawOffers as IEnumerable;
				foreach (Hashtable offer in values ?? new object[0])
				{
					offers.Add(new PremiumOfferData(offer));
				}
				return offers;
			}
		}

		/// <summary>
		/// The cards a purchase gave, with the player's new card ids: a struct of card name to a
		/// comma list of ids.
		/// </summary>
		public List<ContestPrizeCardDefinition> CardsUniqueIDs
		{
			get
			{
				List<ContestPrizeCardDefinition> cards = new List<ContestPrizeCardDefinition>();
				IDictionary raw = mResponse.mRawCardsUniqueIDs as IDictionary;
				if (raw != null)
				{
					foreach (DictionaryEntry entry in raw)
					{
						ContestPrizeCardDefinition card = new ContestPrizeCardDefinition();
						card.ID = CardTypes.getCardTypeFromString((string)entry.Key);
						// A value "41,42,,43" yields ids 41, 42 and 43 and Amount 3, since empty
						// pieces are dropped; a non-numeric piece makes int.Parse throw.
						foreach (string id in Convert.ToString(entry.Value).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
						{
							card.UniqueIDs.Add(int.Parse(id));
						}
						card.Amount = card.UniqueIDs.Count;
						cards.Add(card);
					}
				}
				return cards;
			}
		}
	}

	/// <summary>
	/// The store's special offers: the list, and buying one.
	/// </summary>
	public class XmlRpcPremiumOffersProvider : XmlRpcProvider, IPremiumOffersProvider
	{
		/// <summary>
		/// Holds the reply of the last call to complete, replaced before each callback runs.
		/// </summary>
		public IPremiumOffersResponse Response { get; private set; }

		public static XmlRpcPremiumOffersProvider CreateForEndpoint(string protocol, string server, string port, string path, XMLRPCComponent component)
		{
			return Create<XmlRpcPremiumOffersProvider>(protocol, server, port, path, component);
		}

		public void GetSpecialOffers(XmlRpcPremiumOffersRequest req, PremiumOffer_EndResponseDelegate callbackHandler, object ctrl)
		{
			send("getspecialoffers", req, callbackHandler);
		}

		public void PurchaseSpecialOffer(XmlRpcPremiumOffersRequest req, PremiumOffer_EndResponseDelegate callbackHandler, object ctrl)
		{
			send("purchasespecialoffer", req, callbackHandler);
		}

		private void send(string method, XmlRpcPremiumOffersRequest req, PremiumOffer_EndResponseDelegate callbackHandler)
		{
			Call<XmlRpcRespStruct_PremiumOffers>(method, req.Request, reply =>
			{
				Response = new XmlRpcPremiumOffersResponse(reply);
				callbackHandler(this, Response);
			});
		}
	}
}
