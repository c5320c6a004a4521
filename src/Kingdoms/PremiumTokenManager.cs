using System;
using System.Collections.Generic;
using CommonTypes;
using Stronghold.AuthClient;

namespace Kingdoms
{
	/// <summary>
	/// Premium tokens: the tokens the player holds, buying them and playing one, which makes the
	/// account premium for the token's time.
	/// </summary>
	public class PremiumTokenManager
	{
		public Dictionary<int, CardTypes.PremiumToken> ProfilePremiumTokens = new Dictionary<int, CardTypes.PremiumToken>();

		/// <summary>
		/// The number of premium cards on the player's profile.
		/// </summary>
		public int ProfilePremiumCards;

		private CardData cardData
		{
			get { return GameEngine.Instance.cardsManager.UserCardData; }
		}

		public bool PremiumInPlay
		{
			get { return cardData.premiumCard != 0 && cardData.premiumCardExpiry > VillageMap.getCurrentServerTime(); }
		}

		public TimeSpan ExpiryTimeSpan
		{
			get { return cardData.premiumCardExpiry - VillageMap.getCurrentServerTime(); }
		}

		public int countPremiumTokensOfType(int tokenType)
		{
			int count = 0;
			foreach (CardTypes.PremiumToken token in ProfilePremiumTokens.Values)
			{
				if (token.Type == tokenType)
				{
					count++;
				}
			}
			return count;
		}

		public CardTypes.PremiumToken getUserTokenOfType(int tokenType)
		{
			foreach (CardTypes.PremiumToken token in ProfilePremiumTokens.Values)
			{
				if (token.Type == tokenType)
				{
					return token;
				}
			}
			return null;
		}

		public void AddToken(CardTypes.PremiumToken token)
		{
			ProfilePremiumTokens[token.UserPremiumTokenID] = token;
		}

		/// <summary>
		/// Buys a token of the type with crowns; the server answers with the new token's ID.
		/// </summary>
		public void buyToken(int tokenType, CardsEndResponseDelegate callback, object control = null)
		{
			XmlRpcCardsRequest request = CardsManager.cardsRequest();
			request.OfferID = tokenType.ToString();
			CardsManager.cardsProvider().buyPremiumToken(request, delegate(ICardsProvider sender, ICardsResponse response)
			{
				int tokenID;
				if (response.SuccessCode == 1 && int.TryParse(response.Strings, out tokenID))
				{
					CardTypes.PremiumToken token = new CardTypes.PremiumToken();
					token.UserPremiumTokenID = tokenID;
					token.Type = tokenType;
					token.WorldID = RemoteServices.Instance.ProfileWorldID;
					AddToken(token);
				}
				callback(sender, response);
			}, control);
		}

		/// <summary>
		/// Plays the token: the 2, 7 and 30 day tokens make the account premium for that long,
		/// counted on from any premium time left.
		/// </summary>
		public void PlayToken(CardTypes.PremiumToken token, CardsEndResponseDelegate callback, object control = null)
		{
			XmlRpcCardsRequest request = CardsManager.cardsRequest();
			request.UserCardID = token.UserPremiumTokenID.ToString();
			CardsManager.cardsProvider().playPremiumToken(request, delegate(ICardsProvider sender, ICardsResponse response)
			{
				if (response.SuccessCode == 1)
				{
					ProfilePremiumTokens.Remove(token.UserPremiumTokenID);
					int days = token.Type == (int)CardTypes.PremiumToken.TokenType.Token_30Day ? 30 : token.Type == (int)CardTypes.PremiumToken.TokenType.Token_7Day ? 7 : token.Type == (int)PremiumCards.ValidTypes.VT_2_6 ? 2 : 0;
					if (days > 0)
					{
						DateTime from = PremiumInPlay ? cardData.premiumCardExpiry : VillageMap.getCurrentServerTime();
						cardData.premiumCard = token.Type;
						cardData.premiumCardExpiry = from.AddDays(days);
					}
				}
				callback(sender, response);
			}, control);
		}
	}
}
