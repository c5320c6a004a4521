/*
 * Wraps the cards server's XML-RPC calls. A request object edits one request struct whose members
 * carry the wire names, and each provider method sends that struct under a fixed method name
 * through the base class's Call. When the reply arrives, it is mapped onto the response struct,
 * wrapped in XmlRpcCardsResponse, stored in Response and passed to the caller's callback, while
 * Request keeps the request last sent. Both properties hold only the latest call, so with
 * overlapping calls they may belong to different calls. cancelVacation is the one call that blocks
 * and polls for its reply instead of taking a callback.
 */
using CookComputing.XmlRpc;
using WelneVan.Unity.XMLRPC;

namespace Stronghold.AuthClient
{
	/// <summary>
	/// Handler for every asynchronous cards call; response is the wrapper the provider has just
	/// stored in its Response property.
	/// </summary>
	public delegate void CardsEndResponseDelegate(ICardsProvider sender, ICardsResponse response);

	public interface ICardsResponse
	{
		/// <summary>
		/// Null when the reply lacked successcode, and 0 when the call reported an error, as set by
		/// the base class's Fill.
		/// </summary>
		int? SuccessCode { get; }
		string Message { get; }
		string Strings { get; }
	}

	/// <summary>
	/// With MappingAction.Ignore, members that are missing or left null do not fail the XML-RPC
	/// mapping, so each call fills only the members it needs.
	/// </summary>
	[XmlRpcMissingMapping(MappingAction.Ignore)]
	public struct XmlRpcReqStruct_Cards
	{
		[XmlRpcMember("userguid")]
		public string mUserGUID;
		[XmlRpcMember("sessionguid")]
		public string mSessionGUID;
		[XmlRpcMember("usercardid")]
		public string mUserCardID;
		[XmlRpcMember("villageid")]
		public string mVillageID;
		[XmlRpcMember("worldid")]
		public string mWorldID;
		[XmlRpcMember("offerid")]
		public string mOfferID;
		[XmlRpcMember("rank")]
		public string mRank;
		[XmlRpcMember("packid")]
		public string mPackID;
		[XmlRpcMember("numpacks")]
		public int? mNumPacks;
		[XmlRpcMember("cardstring")]
		public string mCardString;
		[XmlRpcMember("chargedesc")]
		public string mChargeDesc;
		[XmlRpcMember("vacationlength")]
		public int? mVacationLength;
		[XmlRpcMember("cardpoints")]
		public int? mCardPoints;
	}

	/// <summary>
	/// Members the reply lacks stay null; when the call reported an error, Fill sets only
	/// successcode to 0 and message to the error text, leaving the veteran members null.
	/// </summary>
	[XmlRpcMissingMapping(MappingAction.Ignore)]
	public struct XmlRpcRespStruct_Cards
	{
		[XmlRpcMember("successcode")]
		public int? mSuccessCode;
		[XmlRpcMember("message")]
		public string mMessage;
		[XmlRpcMember("strings")]
		public string mStrings;
		[XmlRpcMember("veteranlevel1")]
		public int? mVeteranLevel1;
		[XmlRpcMember("veteranlevel2")]
		public int? mVeteranLevel2;
		[XmlRpcMember("veteranlevel3")]
		public int? mVeteranLevel3;
		[XmlRpcMember("veteranlevel4")]
		public int? mVeteranLevel4;
		[XmlRpcMember("veteranlevel5")]
		public int? mVeteranLevel5;
		[XmlRpcMember("veteranlevel6")]
		public int? mVeteranLevel6;
		[XmlRpcMember("veteranlevel7")]
		public int? mVeteranLevel7;
		[XmlRpcMember("veteranlevel8")]
		public int? mVeteranLevel8;
		[XmlRpcMember("veteranlevel9")]
		public int? mVeteranLevel9;
		[XmlRpcMember("veteranlevel10")]
		public int? mVeteranLevel10;
		[XmlRpcMember("veterancurrentlevel")]
		public int? mVeteranCurrentLevel;
		[XmlRpcMember("veteransecondsleft")]
		public int? mVeteranSecondsLeft;
	}

	/// <summary>
	/// Setters write into the mRequest field in place. Because the struct is a value type, Request
	/// hands out a copy, so changes made after a call was sent do not reach that call.
	/// </summary>
	public class XmlRpcCardsRequest : ICardsRequest
	{
		protected XmlRpcReqStruct_Cards mRequest;

		public XmlRpcCardsRequest()
		{
		}

		public XmlRpcCardsRequest(string userGUID)
		{
			mRequest.mUserGUID = userGUID;
		}

		/// <summary>
		/// Sets the members most calls share; the rest stay null until their properties are set.
		/// </summary>
		public XmlRpcCardsRequest(string userGUID, string sessionGUID, string userCardID, string villageID, string worldID)
		{
			mRequest.mUserGUID = userGUID;
			mRequest.mSessionGUID = sessionGUID;
			mRequest.mUserCardID = userCardID;
			mRequest.mVillageID = villageID;
			mRequest.mWorldID = worldID;
		}

		public XmlRpcReqStruct_Cards Request { get { return mRequest; } }
		public string UserGUID { get { return mRequest.mUserGUID; } set { mRequest.mUserGUID = value; } }
		public string SessionGUID { get { return mRequest.mSessionGUID; } set { mRequest.mSessionGUID = value; } }
		public string UserCardID { get { return mRequest.mUserCardID; } set { mRequest.mUserCardID = value; } }
		public string VillageID { get { return mRequest.mVillageID; } set { mRequest.mVillageID = value; } }
		public string WorldID { get { return mRequest.mWorldID; } set { mRequest.mWorldID = value; } }
		public string OfferID { get { return mRequest.mOfferID; } set { mRequest.mOfferID = value; } }
		public string Rank { get { return mRequest.mRank; } set { mRequest.mRank = value; } }
		public string PackID { get { return mRequest.mPackID; } set { mRequest.mPackID = value; } }
		public int? NumPacks { get { return mRequest.mNumPacks; } set { mRequest.mNumPacks = value; } }
		public string CardString { get { return mRequest.mCardString; } set { mRequest.mCardString = value; } }
		public string ChargeDesc { get { return mRequest.mChargeDesc; } set { mRequest.mChargeDesc = value; } }
		public int? VacationLength { get { return mRequest.mVacationLength; } set { mRequest.mVacationLength = value; } }
		/// <summary>
		/// Reads 0 while unset, but any set, even of 0, makes the member non-null in the struct.
		/// </summary>
		public int CardPoints { get { return mRequest.mCardPoints.GetValueOrDefault(); } set { mRequest.mCardPoints = value; } }
	}

	/// <summary>
	/// Wraps one reply struct; the veteran values pass through unchanged and are null when the
	/// reply lacked them.
	/// </summary>
	public class XmlRpcCardsResponse : ICardsResponse
	{
		protected XmlRpcRespStruct_Cards mResponse;

		public XmlRpcCardsResponse(XmlRpcRespStruct_Cards response)
		{
			mResponse = response;
		}

		public XmlRpcRespStruct_Cards Response { get { return mResponse; } }
		public int? SuccessCode { get { return mResponse.mSuccessCode; } }
		public string Message { get { return mResponse.mMessage; } }
		public string Strings { get { return mResponse.mStrings; } }
		public int? VeteranLevel1 { get { return mResponse.mVeteranLevel1; } }
		public int? VeteranLevel2 { get { return mResponse.mVeteranLevel2; } }
		public int? VeteranLevel3 { get { return mResponse.mVeteranLevel3; } }
		public int? VeteranLevel4 { get { return mResponse.mVeteranLevel4; } }
		public int? VeteranLevel5 { get { return mResponse.mVeteranLevel5; } }
		public int? VeteranLevel6 { get { return mResponse.mVeteranLevel6; } }
		public int? VeteranLevel7 { get { return mResponse.mVeteranLevel7; } }
		public int? VeteranLevel8 { get { return mResponse.mVeteranLevel8; } }
		public int? VeteranLevel9 { get { return mResponse.mVeteranLevel9; } }
		public int? VeteranLevel10 { get { return mResponse.mVeteranLevel10; } }
		public int? VeteranCurrentLevel { get { return mResponse.mVeteranCurrentLevel; } }
		public int? VeteranSecondsLeft { get { return mResponse.mVeteranSecondsLeft; } }
	}

	/// <summary>
	/// Card, veteran level and vacation calls to the cards server.
	/// </summary>
	public class XmlRpcCardsProvider : XmlRpcProvider, ICardsProvider
	{
		/// <summary>
		/// Set by each call from the request passed in; Response is replaced in the reply callback
		/// just before the handler runs.
		/// </summary>
		public ICardsRequest Request { get; private set; }
		public ICardsResponse Response { get; private set; }

		public static XmlRpcCardsProvider CreateForEndpoint(string protocol, string server, string port, string path, XMLRPCComponent component)
		{
			return Create<XmlRpcCardsProvider>(protocol, server, port, path, component);
		}

		/// <summary>
		/// Goes through send, which casts req to XmlRpcCardsRequest, so any other ICardsRequest
		/// implementation fails there with an InvalidCastException.
		/// </summary>
		public void GetUserCards(ICardsRequest req, CardsEndResponseDelegate callbackHandler, object ctrl)
		{
			send("getusercards", req, callbackHandler);
		}

		public void GetCardCatalog(ICardsRequest req, CardsEndResponseDelegate callbackHandler, object ctrl)
		{
			send("getcardcatalog", req, callbackHandler);
		}

		/// <summary>
		/// From here on, the methods take XmlRpcCardsRequest directly, so the cast in send cannot
		/// fail for them.
		/// </summary>
		public void buyMultipleCards(XmlRpcCardsRequest req, CardsEndResponseDelegate callbackHandler, object ctrl)
		{
			send("buymultiplecards", req, callbackHandler);
		}

		public void PlayUserCard(XmlRpcCardsRequest req, CardsEndResponseDelegate callbackHandler, object ctrl)
		{
			send("playusercard", req, callbackHandler);
		}

		public void getFreeCard(XmlRpcCardsRequest req, CardsEndResponseDelegate callbackHandler, object ctrl)
		{
			send("getfreecard", req, callbackHandler);
		}

		public void getVeteranLevel(XmlRpcCardsRequest req, CardsEndResponseDelegate callbackHandler, object ctrl)
		{
			send("getveteranlevel", req, callbackHandler);
		}

		public void veteranLevelUp(XmlRpcCardsRequest req, CardsEndResponseDelegate callbackHandler, object ctrl)
		{
			send("veteranlevelup", req, callbackHandler);
		}

		public void buyCardPack(XmlRpcCardsRequest req, CardsEndResponseDelegate callbackHandler, object ctrl)
		{
			send("buycardpack", req, callbackHandler);
		}

		public void openCardPack(XmlRpcCardsRequest req, CardsEndResponseDelegate callbackHandler, object ctrl)
		{
			send("opencardpack", req, callbackHandler);
		}

		public void cashInCards(XmlRpcCardsRequest req, CardsEndResponseDelegate callbackHandler, object ctrl)
		{
			send("cashincards", req, callbackHandler);
		}

		public void buyPremiumToken(XmlRpcCardsRequest req, CardsEndResponseDelegate callbackHandler, object ctrl)
		{
			send("buypremiumtoken", req, callbackHandler);
		}

		public void playPremiumToken(XmlRpcCardsRequest req, CardsEndResponseDelegate callbackHandler, object ctrl)
		{
			send("playpremiumtoken", req, callbackHandler);
		}

		/// <summary>
		/// Waits for the answer, at most timeout milliseconds.
		/// </summary>
		public XmlRpcCardsResponse cancelVacation(XmlRpcCardsRequest req, int timeout)
		{
			Request = req;
			// Blocks the calling thread, checking every 10 ms, until the reply is done or timeout
			// milliseconds pass; with timeout 2000 it gives up after about two seconds and builds
			// the result from a failed response instead.
			XmlRpcCardsResponse response = new XmlRpcCardsResponse(CallAndWait<XmlRpcRespStruct_Cards>("cancelvacation", req.Request, timeout));
			// Unlike send, Response is set on the calling thread before returning, and no callback
			// runs.
			Response = response;
			return response;
		}

		/// <summary>
		/// Records the request, snapshots its struct for the call, and on reply replaces Response
		/// before invoking the handler, so the handler's response argument is the one just stored.
		/// </summary>
		private void send(string method, ICardsRequest req, CardsEndResponseDelegate callbackHandler)
		{
			Request = req;
			Call<XmlRpcRespStruct_Cards>(method, ((XmlRpcCardsRequest)req).Request, reply =>
			{
				Response = new XmlRpcCardsResponse(reply);
				callbackHandler(this, Response);
			});
		}
	}
}
