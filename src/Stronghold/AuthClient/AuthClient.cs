/*
 * Declares the client-side contracts for a family of XML-RPC calls to an auth service: starter
 * packs, a payment URL, cards, guest account details, preset file upload and a query call. Each
 * feature follows one pattern. A request interface carries user and session identifiers plus call
 * arguments. A provider exposes its endpoint as protocol, server, port and path parts, takes the
 * request, and hands a typed response to a callback delegate. The XML-RPC structs fix the wire key
 * names, and the proxy interfaces bind remote method names to a synchronous call and to Begin/End
 * asynchronous pairs.
 */
using System;

using CookComputing.XmlRpc;
using System.Collections.Generic;

using Stronghold.AuthClient;

using static CommonTypes.CardTypes;

namespace Stronghold.AuthClient
{
    /// <summary>
    /// The numeric fields are nullable, so a reply that lacks a value can be told apart from one
    /// that carries zero.
    /// </summary>
    public interface IStarterPackResponse
    {
        int? SuccessCode { get; }
        string Message { get; }
        int? CardPoints { get; }
        int? Crowns { get; }

        List<UserCardPack> UserCardPacks { get; }
        Dictionary<int,PremiumToken> PremiumTokens { get; }
        List<string> Charges { get; }
    }

    public interface IStarterPackRequest
    {
        string UserGUID { get; set; }
        string SessionGUID { get; set; }
    }

    /// <summary>
    /// This delegate receives the typed result of a starter-pack call. The provider passes itself
    /// as sender, so one handler can serve several providers.
    /// </summary>
    public delegate void StarterPackEndResponseDelegate(IStarterPackProvider sender, IStarterPackResponse response);
    /// <summary>
    /// Its signature matches AsyncCallback, so it fits where the XML-RPC Begin calls take a
    /// callback.
    /// </summary>
    public delegate void StarterPackGetResponseDelegate(IAsyncResult asr);
    /// <summary>
    /// These variants hand the reply over as a raw string or an untyped object instead of the typed
    /// response.
    /// </summary>
    public delegate void StarterPackEndResponseStringDelegate(IStarterPackProvider sender, string response);
    public delegate void StarterPackEndResponseObjectDelegate(IStarterPackProvider sender, object response);

    public interface IStarterPackProvider
    {
        string EndpointProtocol { get; set; }
        string EndpointServerName { get; set; }
        string EndpointServerPort { get; set; }
        string EndpointServerPath { get; set; }
        /// <summary>
        /// Only readable, unlike the four settable endpoint parts above.
        /// </summary>
        string EndpointUri { get; }

        IStarterPackRequest Request { get; }
        IStarterPackResponse Response { get; }

        /// <summary>
        /// The method returns void, so the outcome reaches the caller only through callbackHandler;
        /// control is an untyped object the caller supplies with the call.
        /// </summary>
        void ClaimStarterPack(IStarterPackRequest req, StarterPackEndResponseDelegate callbackHandler, object control);
    }

    public interface IBPRequest
    {
        string UserGUID { get; set; }
        string SessionID { get; set; }
    }

    /// <summary>
    /// URL holds the link returned by the service, while SuccessCode and Message describe how the
    /// call went.
    /// </summary>
    public interface IBPResponse
    {
        int? SuccessCode { get; }
        string Message { get; }
        string URL { get; }
    }

    public interface IBPProvider
    {
        string EndpointProtocol { get; set; }
        string EndpointServerName { get; set; }
        string EndpointServerPort { get; set; }
        string EndpointServerPath { get; set; }
        string EndpointUri { get; }

        IBPRequest Request { get; }
        IBPResponse Response { get; }

        /// <summary>
        /// Returns nothing; the reply with its URL reaches the caller through callbackHandler.
        /// </summary>
        void GetPaymentURL(IBPRequest req, BPEndResponseDelegate callbackHandler, object control);
    }

    /// <summary>
    /// One request shape carries the arguments for several card operations. NumPacks and
    /// VacationLength are nullable, so they can stay unset like the string fields.
    /// </summary>
    public interface ICardsRequest
    {
        string UserGUID { get; set; }
        string SessionGUID { get; set; }
        string UserCardID { get; set; }
        string VillageID { get; set; }
        string WorldID { get; set; }

        string OfferID { get; set; }
        string Rank { get; set; }

        string PackID { get; set; }
        int? NumPacks { get; set; }


        string CardString { get; set; }
        string ChargeDesc { get; set; }

        int? VacationLength { get; set; }
    }

    public interface ICardsProvider
    {
        string EndpointProtocol { get; set; }
        string EndpointServerName { get; set; }
        string EndpointServerPort { get; set; }
        string EndpointServerPath { get; set; }
        string EndpointUri { get; }

        ICardsRequest Request { get; }
        ICardsResponse Response { get; }

        /// <summary>
        /// Both calls take the same request and callback types, so one handler can serve either
        /// reply.
        /// </summary>
        void GetUserCards(ICardsRequest req, CardsEndResponseDelegate callbackHandler, object ctrl);
        void GetCardCatalog(ICardsRequest req, CardsEndResponseDelegate callbackHandler, object ctrl);
    }

    // IGuestRequest object
    public interface IGuestRequest
    {
        string UserGUID { get; set; }
        string SessionID { get; set; }
        string Username { get; set; }
        string Email { get; set; }
        string KochavaDeviceID { get; set; }
        string AttributionData { get; set; }
        string FeedbackMessage { get; set; }
    }

    public interface IGuestResponse
    {
        int? SuccessCode { get; }
        string Message { get; }
    }

    public interface IGuestProvider
    {
        string EndpointProtocol { get; set; }
        string EndpointServerName { get; set; }
        string EndpointServerPort { get; set; }
        string EndpointServerPath { get; set; }
        string EndpointUri { get; }

        IGuestRequest Request { get; }
        IGuestResponse Response { get; }

        /// <summary>
        /// All three guest calls share one request type and one callback type.
        /// </summary>
        void SetUsernameAndEmail(IGuestRequest req, GuestEndResponseDelegate callbackHandler, object control);
        void SendAttributionData(IGuestRequest req, GuestEndResponseDelegate callbackHandler, object ctrl);
        void SendUserFeedback(IGuestRequest req, GuestEndResponseDelegate callbackHandler, object ctrl);
    }


    public interface IPresetRequest
    {
        string UserGUID { get; set; }
        string SessionID { get; set; }
        /// <summary>
        /// File contents travel as a string, matching the "filedata" member of
        /// XmlRpcReqStruct_Preset.
        /// </summary>
        string FileData { get; set; }
    }

    /// <summary>
    /// Unlike the other responses, this one carries only a success code and no message.
    /// </summary>
    public interface IPresetResponse
    {
        int? SuccessCode { get; }
    }

    public delegate void PresetEndResponseDelegate(IPresetProvider sender, IPresetResponse response);
    public delegate void PresetGetResponseDelegate(IAsyncResult asr);
    public delegate void PresetEndResponseStringDelegate(IPresetProvider sender, string response);
    public delegate void PresetEndResponseObjectDelegate(IPresetProvider sender, object response);

	/// <summary>
	/// Follows the same endpoint and callback pattern as the other providers, with a single upload
	/// call.
	/// </summary>
	public interface IPresetProvider
	{
		string EndpointProtocol { get; set; }
		string EndpointServerName { get; set; }
        string EndpointServerPort { get; set; }
        string EndpointServerPath { get; set; }
		string EndpointUri { get; }

		IPresetRequest Request { get; }
        IPresetResponse Response { get; }
		void UploadFileData(IPresetRequest req, PresetEndResponseDelegate callbackHandler, object control);
	}


    /// <summary>
    /// With MappingAction.Ignore, XML-RPC.NET leaves null members out when sending and tolerates
    /// absent members when reading, so unset fields raise no mapping errors.
    /// </summary>
    [XmlRpcMissingMapping(MappingAction.Ignore)]
    public struct XmlRpcReqStruct_Preset
    {
        /// <summary>
        /// The names sent on the wire are the strings in XmlRpcMember, not the field names.
        /// </summary>
        [XmlRpcMember("userguid")]
        public string mUserGUID;

        [XmlRpcMember("sessionid")]
        public string mSessionID;

        [XmlRpcMember("filedata")]
        public string mFileData;
    }

    /// <summary>
    /// The attribute gives a default URL on localhost. Because the proxy derives from IXmlRpcProxy,
    /// its Url property can point calls at another server at run time.
    /// </summary>
    [XmlRpcUrl("http://localhost:8080/services/auth.php")]//url to call
    public interface PresetProxy : IXmlRpcProxy
    {
        // synchronous
        [XmlRpcMethod("uploadpresetsfile")]
        XmlRpcRespStruct uploadPresetsFile(XmlRpcReqStruct_Preset request);

        // asynchronous
        [XmlRpcBegin("uploadpresetsfile")]
        IAsyncResult BeginUploadPresetsFile(XmlRpcReqStruct_Preset request);
        /// <summary>
        /// The overloads differ only in whether an AsyncCallback and a state object are passed; the
        /// state comes back as the AsyncState of the returned IAsyncResult.
        /// </summary>
        [XmlRpcBegin("uploadpresetsfile")]
        IAsyncResult BeginUploadPresetsFile(XmlRpcReqStruct_Preset request, AsyncCallback acb);
        [XmlRpcBegin("uploadpresetsfile")]
        IAsyncResult BeginUploadPresetsFile(XmlRpcReqStruct_Preset request, AsyncCallback acb, object state);
        /// <summary>
        /// Completes a Begin call when given the IAsyncResult that Begin returned, and yields the
        /// preset reply struct.
        /// </summary>
        [XmlRpcEnd]
        XmlRpcRespStruct_Preset EndUploadPresetsFile(IAsyncResult iasr);
    }

    [XmlRpcMissingMapping(MappingAction.Ignore)]
    public struct XmlRpcRespStruct_Adverts
    {
        [XmlRpcMember("successcode")]
        public int? mSuccessCode;

        /// <summary>
        /// This key starts with capitals, unlike the lowercase keys elsewhere, and is sent and read
        /// exactly as written.
        /// </summary>
        [XmlRpcMember("CardID")]
        public int? mCardID;

        [XmlRpcMember("available")]
        public int? mAvailable;
    }

    [XmlRpcMissingMapping(MappingAction.Ignore)]
    public struct XmlRpcReqStruct_Adverts
    {
        [XmlRpcMember("userguid")]
        public string mUserGUID;

        [XmlRpcMember("sessionid")]
        public string mSessionID;

        /// <summary>
        /// Nullable so a request can omit it entirely instead of sending zero.
        /// </summary>
        [XmlRpcMember("viewed")]
        public int? mViewed;
    }


    [XmlRpcMissingMapping(MappingAction.Ignore)]
    public struct XmlRpcReqStruct_BP
    {
        [XmlRpcMember("userguid")]
        public string mUserGUID;

        [XmlRpcMember("sessionid")]
        public string mSessionID;
    }

    [XmlRpcMissingMapping(MappingAction.Ignore)]
    public struct XmlRpcRespStruct_BP
    {
        [XmlRpcMember("message")]
        public string mMessage;

        /// <summary>
        /// The field is named for a success code, but its wire key is "success".
        /// </summary>
        [XmlRpcMember("success")]
        public int? mSuccessCode;

        [XmlRpcMember("url")]
        public string mURL;
    }

    [XmlRpcMissingMapping(MappingAction.Ignore)]
    public struct XmlRpcReqStruct_Guest
    {
        [XmlRpcMember("userguid")]
        public string mUserGUID;

        /// <summary>
        /// Sent under "sessionguid" even though the field is mSessionID; the BP and preset structs
        /// use "sessionid" instead.
        /// </summary>
        [XmlRpcMember("sessionguid")]
        public string mSessionID;

        [XmlRpcMember("username")]
        public string mUsername;

        [XmlRpcMember("email")]
        public string mEmail;

        /// <summary>
        /// IGuestRequest has no password or opt-in property, so these two fields can only be filled
        /// by code that builds this struct directly.
        /// </summary>
        [XmlRpcMember("password")]
        public string mPassword;

        [XmlRpcMember("optin")]
        public string mOptin;

        [XmlRpcMember("kochavadeviceid")]
        public string mKochavaDeviceID;

        [XmlRpcMember("attribution")]
        public string mAttributionData;

        [XmlRpcMember("feedbackdata")]
        public string mFeedbackData;
    }

    public interface ImySqlRequest
    {
        string Query { get; set; }
    }

    public interface ImySqlResponse
    {
        /// <summary>
        /// Typed as object, so callers must cast the result themselves.
        /// </summary>
        object Resultset { get; }
    }

    /// <summary>
    /// Unlike the other providers, this one declares no call method, only the endpoint parts,
    /// request and response.
    /// </summary>
    public interface ImySqlProvider
    {
        string EndpointProtocol { get; set; }
        string EndpointServerName { get; set; }
        string EndpointServerPort { get; set; }
        string EndpointServerPath { get; set; }
        string EndpointUri { get; }

        ImySqlRequest Request { get; }
        ImySqlResponse Response { get; }
    }

    [XmlRpcMissingMapping(MappingAction.Ignore)]
    public struct XmlRpcReqStruct_Sql
    {
        /// <summary>
        /// The key is capitalized as "Query", unlike most keys in this namespace.
        /// </summary>
        [XmlRpcMember("Query")]
        public string mQuery;
    }

    /// <summary>
    /// Uses the same default-URL arrangement as PresetProxy, bound to the remote "execute" method.
    /// </summary>
    [XmlRpcUrl("http://localhost:8080/services/auth.php")]//url to call
    public interface SqlProxy : IXmlRpcProxy
    {
        // synchronous
        [XmlRpcMethod("execute")]
        XmlRpcRespStruct_Cards Execute(XmlRpcReqStruct_Sql request);

        // asynchronous
        [XmlRpcBegin("execute")]
        IAsyncResult BeginExecute(XmlRpcReqStruct_Sql request);
        [XmlRpcBegin("execute")]
        IAsyncResult BeginExecute(XmlRpcReqStruct_Sql request, AsyncCallback acb);
        [XmlRpcBegin("execute")]
        IAsyncResult BeginExecute(XmlRpcReqStruct_Sql request, AsyncCallback acb, object state);
        [XmlRpcEnd]
        XmlRpcRespStruct_Sql EndExecute(IAsyncResult iasr);
    }

    /// <summary>
    /// Uses "sessionguid" like the guest struct, matching the SessionGUID property of
    /// IStarterPackRequest.
    /// </summary>
    [XmlRpcMissingMapping(MappingAction.Ignore)]
    public struct XmlRpcReqStruct_StarterPack
    {
        [XmlRpcMember("userguid")]
        public string mUserGUID;

        [XmlRpcMember("sessionguid")]
        public string mSessionGUID;
    }

}
