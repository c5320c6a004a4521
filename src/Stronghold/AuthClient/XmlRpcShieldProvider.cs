/*
 * Carries the shield designer's calls and the purchase country check to the profile server over
 * XML-RPC. XmlRpcShieldRequest edits one request struct of shield part and colour strings.
 * XmlRpcShieldProvider sends it as getunlockedelements or sendshielddata, wraps the reply in
 * XmlRpcShieldResponse, stores it in Response and then calls the handler. The response reads its
 * element lists through XmlRpcProvider.StringList on each access. XmlRpcPurchaseCountryProvider
 * sends canmakepurchase and hands a new XmlRpcPurchaseCountryResponse straight to its callback
 * without keeping it.
 */
using System.Collections.Generic;
using WelneVan.Unity.XMLRPC;

namespace Stronghold.AuthClient
{
	/// <summary>
	/// Setters write into the mRequest field; Request returns a copy of the struct, so the provider
	/// sends the values as they stand when the call starts.
	/// </summary>
	public class XmlRpcShieldRequest
	{
		protected XmlRpcReqStruct_Shield mRequest;

		public XmlRpcReqStruct_Shield Request { get { return mRequest; } }
		public string UserGUID { get { return mRequest.mUserGUID; } set { mRequest.mUserGUID = value; } }
		public string SessionGUID { get { return mRequest.mSessionGUID; } set { mRequest.mSessionGUID = value; } }
		public string BaseElementColor { get { return mRequest.mBaseElementColor; } set { mRequest.mBaseElementColor = value; } }
		public string Field { get { return mRequest.mField; } set { mRequest.mField = value; } }
		public string FieldColors { get { return mRequest.mFieldColors; } set { mRequest.mFieldColors = value; } }
		public string Ordinary { get { return mRequest.mOrdinary; } set { mRequest.mOrdinary = value; } }
		public string OrdinaryColors { get { return mRequest.mOrdinaryColors; } set { mRequest.mOrdinaryColors = value; } }
		public string Subordinary { get { return mRequest.mSubordinary; } set { mRequest.mSubordinary = value; } }
		public string SubordinaryColors { get { return mRequest.mSubordinaryColors; } set { mRequest.mSubordinaryColors = value; } }
		public string Charges { get { return mRequest.mCharges; } set { mRequest.mCharges = value; } }
		public string ChargesColors { get { return mRequest.mChargesColors; } set { mRequest.mChargesColors = value; } }
	}

	/// <summary>
	/// The shield designer's answer; the element lists hold element names.
	/// </summary>
	public class XmlRpcShieldResponse : IShieldResponse
	{
		protected XmlRpcRespStruct_Shield mResponse;

		public XmlRpcShieldResponse(XmlRpcRespStruct_Shield response)
		{
			mResponse = response;
		}

		/// <summary>
		/// Each of these is null when the reply lacked its member.
		/// </summary>
		public int? SuccessCode { get { return mResponse.mSuccessCode; } }
		public int? ErrorCode { get { return mResponse.mErrorCode; } }
		public int? IsBanned { get { return mResponse.mIsBanned; } }
		public string PopupMessage { get { return mResponse.mPopupMessage; } }
		/// <summary>
		/// Rebuilt on each read. A missing list (null) or a plain string gives an empty list, and
		/// an array or struct gives its values converted to strings.
		/// </summary>
		public List<string> Fields { get { return XmlRpcProvider.StringList(mResponse.mRawFields); } }
		public List<string> Ordinaries { get { return XmlRpcProvider.StringList(mResponse.mRawOrdinaries); } }
		public List<string> SubOrdinaries { get { return XmlRpcProvider.StringList(mResponse.mRawSubOrdinaries); } }
		public List<string> Charges { get { return XmlRpcProvider.StringList(mResponse.mRawCharges); } }
		public List<string> FixedCharges { get { return XmlRpcProvider.StringList(mResponse.mRawFixedCharges); } }
	}

	/// <summary>
	/// The shield designer's calls to the profile server.
	/// </summary>
	public class XmlRpcShieldProvider : XmlRpcProvider, IShieldProvider
	{
		/// <summary>
		/// Replaced by each reply before the handler runs, so it holds the last reply to arrive.
		/// </summary>
		public IShieldResponse Response { get; private set; }

		public static XmlRpcShieldProvider CreateForEndpoint(string protocol, string server, string port, string path, XMLRPCComponent component)
		{
			return Create<XmlRpcShieldProvider>(protocol, server, port, path, component);
		}

		public void GetUnlockedElements(XmlRpcShieldRequest req, Shield_EndResponseDelegate callbackHandler, object ctrl)
		{
			send("getunlockedelements", req, callbackHandler);
		}

		public void SendShieldData(XmlRpcShieldRequest req, Shield_EndResponseDelegate callbackHandler, object ctrl)
		{
			send("sendshielddata", req, callbackHandler);
		}

		private void send(string method, XmlRpcShieldRequest req, Shield_EndResponseDelegate callbackHandler)
		{
			// req must be non-null, since its Request struct is read when the call is sent.
			Call<XmlRpcRespStruct_Shield>(method, req.Request, reply =>
			{
				Response = new XmlRpcShieldResponse(reply);
				callbackHandler(this, Response);
			});
		}
	}

	/// <summary>
	/// Only the user and session are sent for the purchase check.
	/// </summary>
	public class XmlRpcPurchaseCountryRequest
	{
		protected XmlRpcReqStruct_PurchaseCountryValidator mRequest;

		public XmlRpcReqStruct_PurchaseCountryValidator Request { get { return mRequest; } }
		public string UserGUID { get { return mRequest.mUserGUID; } set { mRequest.mUserGUID = value; } }
		public string SessionGUID { get { return mRequest.mSessionGUID; } set { mRequest.mSessionGUID = value; } }
	}

	/// <summary>
	/// A purchase may be made when the server gives no reason against it.
	/// </summary>
	public class XmlRpcPurchaseCountryResponse : IPurchaseCountryResponse
	{
		protected XmlRpcRespStruct_PurchaseCountryValidator mResponse;

		public XmlRpcPurchaseCountryResponse(XmlRpcRespStruct_PurchaseCountryValidator response)
		{
			mResponse = response;
		}

		/// <summary>
		/// True for a null or empty message, so any message text, whatever it says, counts as a
		/// refusal.
		/// </summary>
		public bool HasSucceeded { get { return string.IsNullOrEmpty(mResponse.mMessage); } }
		public string Message { get { return mResponse.mMessage; } }
	}

	/// <summary>
	/// Asks the profile server whether purchases may be made from the player's country.
	/// </summary>
	public class XmlRpcPurchaseCountryProvider : XmlRpcProvider, IPurchaseCountryProvider
	{
		public static XmlRpcPurchaseCountryProvider CreateForEndpoint(string protocol, string server, string port, string path, XMLRPCComponent component)
		{
			return Create<XmlRpcPurchaseCountryProvider>(protocol, server, port, path, component);
		}

		public void CanMakePurchase(XmlRpcPurchaseCountryRequest req, PurchaseCountryValidator_EndResponseDelegate callbackHandler, object ctrl)
		{
			// The response is made per reply and not stored on the provider, unlike the Response
			// property of the shield and cards providers.
			Call<XmlRpcRespStruct_PurchaseCountryValidator>("canmakepurchase", req.Request, reply => callbackHandler(this, new XmlRpcPurchaseCountryResponse(reply)));
		}
	}
}
