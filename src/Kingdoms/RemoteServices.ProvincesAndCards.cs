/*
 * Client-side wrappers for a group of server calls covering county, province and country
 * elections, interdiction, excommunication, disbanding troops and people, capital-goods donation,
 * start locations and cards. Every call follows one pattern: a setter stores a typed user callback
 * in a field, and a request method packs UserID, SessionID and its arguments into an object array.
 * It then starts an HTTP RPC to URL_WEBSERVER, naming the server method by string, and a private
 * handler receives the reply. That handler passes the typed result to the stored callback only on
 * status 200 and then forwards the raw response to GameEngine.Instance.CallBackFunction. Separate
 * OneWay methods finish .NET Remoting asynchronous calls through the delegate's EndInvoke and
 * route either the result or the exception onward.
 */
using System;
using System.Runtime.Remoting.Messaging;

using Kingdoms;

namespace Kingdoms
{
	public partial class RemoteServices
	{
		/// <summary>
		/// Under .NET Remoting, OneWay means nothing is returned to the invoker and exceptions are
		/// not sent back to it, so the outcome leaves this method only through storeRPCresult or
		/// manageRemoteExpection.
		/// </summary>
		[OneWay]
		public void OurRemoteAsyncCallBack_MakeCountyVote(IAsyncResult ar) {
			// ar must come from BeginInvoke on a RemoteAsyncDelegate_MakeCountyVote; otherwise
			// these casts throw InvalidCastException, and because they sit before the try, the
			// catch below never sees that failure.
			RemoteAsyncDelegate_MakeCountyVote del = (RemoteAsyncDelegate_MakeCountyVote) ((AsyncResult)ar).AsyncDelegate;
			try 
			{
				// EndInvoke rethrows any exception raised during the asynchronous call, which is
				// why it is inside the try; on success the same ar is passed along with the
				// result.
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (Exception e) {
				// A failed call has no result, so a newly constructed return object of this call's
				// type goes to manageRemoteExpection together with the exception; its fields hold
				// whatever the constructor sets.
				CommonTypes.MakeCountyVote_ReturnType retObj = new CommonTypes.MakeCountyVote_ReturnType();
				manageRemoteExpection(ar, retObj, e);
			}
		}
		
		/// <summary>
		/// Only one callback per call kind is kept, so a later setter call replaces the earlier
		/// one; passing null stops delivery of typed results, while the engine still receives every
		/// response.
		/// </summary>
		public void set_GetProvinceElectionInfo_UserCallBack(GetProvinceElectionInfo_UserCallBack callback) {
			this.getProvinceElectionInfo_UserCallBack = callback;
		}
		
		/// <summary>
		/// The call returns at once and the result arrives later in
		/// GetProvinceElectionInfoUnityCallback; for example, GetProvinceElectionInfo(42) sends
		/// [UserID, SessionID, 42], with UserID and SessionID read at the moment of the call.
		/// </summary>
		public void GetProvinceElectionInfo(int villageID)
		{
			// The array is positional: order alone ties each value to a server argument, and in
			// this file UserID and SessionID always lead.
			object[] parameters = new object[] { 
			UserID, 
			SessionID, 
			villageID, 
			};
			// The server method is named only by this string, so renaming the C# method does not
			// change the request, and changing the string does not rename the handler.
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetProvinceElectionInfo", parameters, GetProvinceElectionInfoUnityCallback);
		}

		/// <summary>
		/// Trace: status 200 with a callback set leads to the cast, the end-of-world check, the
		/// null check, the user callback and finally the engine; status 500, or no callback set,
		/// skips straight to the engine.
		/// </summary>
		private void GetProvinceElectionInfoUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			// The callback check comes first, so with no callback registered ReturnedObject is
			// never cast, even on a 200 reply.
			if (getProvinceElectionInfo_UserCallBack != null && response.status == 200)
			{
				// ReturnedObject must be exactly this return type (or derived from it), because
				// the direct cast throws rather than yielding null.
				CommonTypes.GetProvinceElectionInfo_ReturnType retObj = (CommonTypes.GetProvinceElectionInfo_ReturnType)response.ReturnedObject;

				// When this returns true, both the user callback and the engine call are skipped;
				// it is the only exit in this handler that keeps the response from
				// GameEngine.Instance.CallBackFunction.
				if (UnityEndOfTheWorldHandler(retObj))
					return;

				// A false result here skips only the user callback; the response still reaches the
				// engine below.
				if (isDataNotNull(retObj))
					getProvinceElectionInfo_UserCallBack(retObj);
			}

			// This runs after the user callback returns, so if that callback throws, this line is
			// never reached for that response.
			GameEngine.Instance.CallBackFunction(response);
		}

		[OneWay]
		public void OurRemoteAsyncCallBack_GetProvinceElectionInfo(IAsyncResult ar) {
			// These are the same completion steps as the county-vote handler, so the delegate type
			// and the return type in the catch must be changed together.
			RemoteAsyncDelegate_GetProvinceElectionInfo del = (RemoteAsyncDelegate_GetProvinceElectionInfo) ((AsyncResult)ar).AsyncDelegate;
			try 
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (Exception e) {
				CommonTypes.GetProvinceElectionInfo_ReturnType retObj = new CommonTypes.GetProvinceElectionInfo_ReturnType();
				manageRemoteExpection(ar, retObj, e);
			}
		}
		
		public void set_GetProvinceFrontPageInfo_UserCallBack(GetProvinceFrontPageInfo_UserCallBack callback) {
			this.getProvinceFrontPageInfo_UserCallBack = callback;
		}
		
		/// <summary>
		/// This takes the same single villageID as GetProvinceElectionInfo, so
		/// GetProvinceFrontPageInfo(5) sends [UserID, SessionID, 5].
		/// </summary>
		public void GetProvinceFrontPageInfo(int villageID)
		{
			object[] parameters = new object[] { 
			UserID, 
			SessionID, 
			villageID, 
			};
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetProvinceFrontPageInfo", parameters, GetProvinceFrontPageInfoUnityCallback);
		}

		private void GetProvinceFrontPageInfoUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			// Any status other than 200, such as a redirect code, counts as failure here, even if
			// a body was returned.
			if (getProvinceFrontPageInfo_UserCallBack != null && response.status == 200)
			{
				CommonTypes.GetProvinceFrontPageInfo_ReturnType retObj = (CommonTypes.GetProvinceFrontPageInfo_ReturnType)response.ReturnedObject;

				// The end-of-world check runs before the null check, so it sees the object even
				// when its data would fail isDataNotNull.
				if (UnityEndOfTheWorldHandler(retObj))
					return;

				if (isDataNotNull(retObj))
					getProvinceFrontPageInfo_UserCallBack(retObj);
			}

			GameEngine.Instance.CallBackFunction(response);
		}

		[OneWay]
		public void OurRemoteAsyncCallBack_GetProvinceFrontPageInfo(IAsyncResult ar) {
			// The delegate type must match the one used for BeginInvoke on the front-page call, or
			// the cast fails outside the try.
			RemoteAsyncDelegate_GetProvinceFrontPageInfo del = (RemoteAsyncDelegate_GetProvinceFrontPageInfo) ((AsyncResult)ar).AsyncDelegate;
			try 
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (Exception e) {
				CommonTypes.GetProvinceFrontPageInfo_ReturnType retObj = new CommonTypes.GetProvinceFrontPageInfo_ReturnType();
				manageRemoteExpection(ar, retObj, e);
			}
		}
		
		public void set_MakeProvinceVote_UserCallBack(MakeProvinceVote_UserCallBack callback) {
			this.makeProvinceVote_UserCallBack = callback;
		}
		
		/// <summary>
		/// MakeProvinceVote(12, 7) sends four values, [UserID, SessionID, 12, 7]; swapping the two
		/// int arguments at the call site would not be caught, since both are int.
		/// </summary>
		public void MakeProvinceVote(int villageID, int votedParishID)
		{
			object[] parameters = new object[] { 
			UserID, 
			SessionID, 
			villageID, 
			votedParishID, 
			};
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "MakeProvinceVote", parameters, MakeProvinceVoteUnityCallback);
		}

		private void MakeProvinceVoteUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			// A vote whose reply is not 200 never reaches makeProvinceVote_UserCallBack; only
			// GameEngine.Instance.CallBackFunction receives it.
			if (makeProvinceVote_UserCallBack != null && response.status == 200)
			{
				CommonTypes.MakeProvinceVote_ReturnType retObj = (CommonTypes.MakeProvinceVote_ReturnType)response.ReturnedObject;

				if (UnityEndOfTheWorldHandler(retObj))
					return;

				if (isDataNotNull(retObj))
					makeProvinceVote_UserCallBack(retObj);
			}

			GameEngine.Instance.CallBackFunction(response);
		}

		[OneWay]
		public void OurRemoteAsyncCallBack_MakeProvinceVote(IAsyncResult ar) {
			// This finishes the remoting form of the province vote; errors end up in
			// manageRemoteExpection with an empty MakeProvinceVote_ReturnType.
			RemoteAsyncDelegate_MakeProvinceVote del = (RemoteAsyncDelegate_MakeProvinceVote) ((AsyncResult)ar).AsyncDelegate;
			try 
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (Exception e) {
				CommonTypes.MakeProvinceVote_ReturnType retObj = new CommonTypes.MakeProvinceVote_ReturnType();
				manageRemoteExpection(ar, retObj, e);
			}
		}
		
		public void set_GetCountryElectionInfo_UserCallBack(GetCountryElectionInfo_UserCallBack callback) {
			this.getCountryElectionInfo_UserCallBack = callback;
		}
		
		/// <summary>
		/// This packs the same three values as the province and county info calls; only the method
		/// name string and the handler choose the country level.
		/// </summary>
		public void GetCountryElectionInfo(int villageID)
		{
			object[] parameters = new object[] { 
			UserID, 
			SessionID, 
			villageID, 
			};
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetCountryElectionInfo", parameters, GetCountryElectionInfoUnityCallback);
		}

		private void GetCountryElectionInfoUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			if (getCountryElectionInfo_UserCallBack != null && response.status == 200)
			{
				// The cast type changes per call; copying this handler for a new call without
				// changing the type would throw on the first successful reply.
				CommonTypes.GetCountryElectionInfo_ReturnType retObj = (CommonTypes.GetCountryElectionInfo_ReturnType)response.ReturnedObject;

				if (UnityEndOfTheWorldHandler(retObj))
					return;

				if (isDataNotNull(retObj))
					getCountryElectionInfo_UserCallBack(retObj);
			}

			GameEngine.Instance.CallBackFunction(response);
		}

		[OneWay]
		public void OurRemoteAsyncCallBack_GetCountryElectionInfo(IAsyncResult ar) {
			// These are the same steps as the other completion handlers, typed for
			// GetCountryElectionInfo.
			RemoteAsyncDelegate_GetCountryElectionInfo del = (RemoteAsyncDelegate_GetCountryElectionInfo) ((AsyncResult)ar).AsyncDelegate;
			try 
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (Exception e) {
				CommonTypes.GetCountryElectionInfo_ReturnType retObj = new CommonTypes.GetCountryElectionInfo_ReturnType();
				manageRemoteExpection(ar, retObj, e);
			}
		}
		
		public void set_GetCountryFrontPageInfo_UserCallBack(GetCountryFrontPageInfo_UserCallBack callback) {
			this.getCountryFrontPageInfo_UserCallBack = callback;
		}
		
		/// <summary>
		/// GetCountryFrontPageInfo(8) sends [UserID, SessionID, 8].
		/// </summary>
		public void GetCountryFrontPageInfo(int villageID)
		{
			object[] parameters = new object[] { 
			UserID, 
			SessionID, 
			villageID, 
			};
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetCountryFrontPageInfo", parameters, GetCountryFrontPageInfoUnityCallback);
		}

		private void GetCountryFrontPageInfoUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			if (getCountryFrontPageInfo_UserCallBack != null && response.status == 200)
			{
				CommonTypes.GetCountryFrontPageInfo_ReturnType retObj = (CommonTypes.GetCountryFrontPageInfo_ReturnType)response.ReturnedObject;

				if (UnityEndOfTheWorldHandler(retObj))
					return;

				if (isDataNotNull(retObj))
					getCountryFrontPageInfo_UserCallBack(retObj);
			}

			GameEngine.Instance.CallBackFunction(response);
		}

		[OneWay]
		public void OurRemoteAsyncCallBack_GetCountryFrontPageInfo(IAsyncResult ar) {
			// Only the delegate type and the return type differ from the neighbouring completion
			// handlers.
			RemoteAsyncDelegate_GetCountryFrontPageInfo del = (RemoteAsyncDelegate_GetCountryFrontPageInfo) ((AsyncResult)ar).AsyncDelegate;
			try 
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (Exception e) {
				CommonTypes.GetCountryFrontPageInfo_ReturnType retObj = new CommonTypes.GetCountryFrontPageInfo_ReturnType();
				manageRemoteExpection(ar, retObj, e);
			}
		}
		
		public void set_MakeCountryVote_UserCallBack(MakeCountryVote_UserCallBack callback) {
			this.makeCountryVote_UserCallBack = callback;
		}
		
		/// <summary>
		/// This sends a parish ID as the vote, like MakeProvinceVote: MakeCountryVote(3, 9) sends
		/// [UserID, SessionID, 3, 9].
		/// </summary>
		public void MakeCountryVote(int villageID, int votedParishID)
		{
			object[] parameters = new object[] { 
			UserID, 
			SessionID, 
			villageID, 
			votedParishID, 
			};
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "MakeCountryVote", parameters, MakeCountryVoteUnityCallback);
		}

		private void MakeCountryVoteUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			// Setting makeCountryVote_UserCallBack to null before the reply arrives means the
			// result is only forwarded to the engine.
			if (makeCountryVote_UserCallBack != null && response.status == 200)
			{
				CommonTypes.MakeCountryVote_ReturnType retObj = (CommonTypes.MakeCountryVote_ReturnType)response.ReturnedObject;

				if (UnityEndOfTheWorldHandler(retObj))
					return;

				if (isDataNotNull(retObj))
					makeCountryVote_UserCallBack(retObj);
			}

			GameEngine.Instance.CallBackFunction(response);
		}

		[OneWay]
		public void OurRemoteAsyncCallBack_MakeCountryVote(IAsyncResult ar) {
			// If EndInvoke throws, the country vote's failure goes to manageRemoteExpection
			// instead of storeRPCresult.
			RemoteAsyncDelegate_MakeCountryVote del = (RemoteAsyncDelegate_MakeCountryVote) ((AsyncResult)ar).AsyncDelegate;
			try 
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (Exception e) {
				CommonTypes.MakeCountryVote_ReturnType retObj = new CommonTypes.MakeCountryVote_ReturnType();
				manageRemoteExpection(ar, retObj, e);
			}
		}
		
		public void set_GetIngameMessage_UserCallBack(GetIngameMessage_UserCallBack callback) {
			this.getIngameMessage_UserCallBack = callback;
		}
		
		/// <summary>
		/// With no arguments, the array holds only the two session values, [UserID, SessionID].
		/// </summary>
		public void GetIngameMessage()
		{
			object[] parameters = new object[] { 
			UserID, 
			SessionID, 
			};
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetIngameMessage", parameters, GetIngameMessageUnityCallback);
		}

		private void GetIngameMessageUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			// Replies to GetIngameMessage follow the same status and callback gate as the other
			// handlers.
			if (getIngameMessage_UserCallBack != null && response.status == 200)
			{
				CommonTypes.GetIngameMessage_ReturnType retObj = (CommonTypes.GetIngameMessage_ReturnType)response.ReturnedObject;

				if (UnityEndOfTheWorldHandler(retObj))
					return;

				if (isDataNotNull(retObj))
					getIngameMessage_UserCallBack(retObj);
			}

			GameEngine.Instance.CallBackFunction(response);
		}

		[OneWay]
		public void OurRemoteAsyncCallBack_GetIngameMessage(IAsyncResult ar) {
			// The typed failure object for this call is a fresh GetIngameMessage_ReturnType.
			RemoteAsyncDelegate_GetIngameMessage del = (RemoteAsyncDelegate_GetIngameMessage) ((AsyncResult)ar).AsyncDelegate;
			try 
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (Exception e) {
				CommonTypes.GetIngameMessage_ReturnType retObj = new CommonTypes.GetIngameMessage_ReturnType();
				manageRemoteExpection(ar, retObj, e);
			}
		}
		
		public void set_CancelInterdiction_UserCallBack(CancelInterdiction_UserCallBack callback) {
			this.cancelInterdiction_UserCallBack = callback;
		}
		
		/// <summary>
		/// CancelInterdiction(14) sends [UserID, SessionID, 14]; the method does no check on
		/// villageID, so 0 or negative IDs are sent as given.
		/// </summary>
		public void CancelInterdiction(int villageID)
		{
			object[] parameters = new object[] { 
			UserID, 
			SessionID, 
			villageID, 
			};
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "CancelInterdiction", parameters, CancelInterdictionUnityCallback);
		}

		private void CancelInterdictionUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			if (cancelInterdiction_UserCallBack != null && response.status == 200)
			{
				// The result is delivered through cancelInterdiction_UserCallBack only after both
				// checks below pass.
				CommonTypes.CancelInterdiction_ReturnType retObj = (CommonTypes.CancelInterdiction_ReturnType)response.ReturnedObject;

				if (UnityEndOfTheWorldHandler(retObj))
					return;

				if (isDataNotNull(retObj))
					cancelInterdiction_UserCallBack(retObj);
			}

			GameEngine.Instance.CallBackFunction(response);
		}

		[OneWay]
		public void OurRemoteAsyncCallBack_CancelInterdiction(IAsyncResult ar) {
			// These are the remoting completion steps for CancelInterdiction.
			RemoteAsyncDelegate_CancelInterdiction del = (RemoteAsyncDelegate_CancelInterdiction) ((AsyncResult)ar).AsyncDelegate;
			try 
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (Exception e) {
				CommonTypes.CancelInterdiction_ReturnType retObj = new CommonTypes.CancelInterdiction_ReturnType();
				manageRemoteExpection(ar, retObj, e);
			}
		}
		
		public void set_GetExcommunicationStatus_UserCallBack(GetExcommunicationStatus_UserCallBack callback) {
			this.getExcommunicationStatus_UserCallBack = callback;
		}
		
		/// <summary>
		/// The caller's village comes before the target: GetExcommunicationStatus(10, 20) sends
		/// [UserID, SessionID, 10, 20].
		/// </summary>
		public void GetExcommunicationStatus(int villageID, int targetVillageID)
		{
			object[] parameters = new object[] { 
			UserID, 
			SessionID, 
			villageID, 
			targetVillageID, 
			};
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetExcommunicationStatus", parameters, GetExcommunicationStatusUnityCallback);
		}

		private void GetExcommunicationStatusUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			if (getExcommunicationStatus_UserCallBack != null && response.status == 200)
			{
				CommonTypes.GetExcommunicationStatus_ReturnType retObj = (CommonTypes.GetExcommunicationStatus_ReturnType)response.ReturnedObject;

				// As elsewhere, a true result here ends handling before the engine sees this
				// excommunication reply.
				if (UnityEndOfTheWorldHandler(retObj))
					return;

				if (isDataNotNull(retObj))
					getExcommunicationStatus_UserCallBack(retObj);
			}

			GameEngine.Instance.CallBackFunction(response);
		}

		[OneWay]
		public void OurRemoteAsyncCallBack_GetExcommunicationStatus(IAsyncResult ar) {
			// The delegate must be the GetExcommunicationStatus one or the cast throws before the
			// try.
			RemoteAsyncDelegate_GetExcommunicationStatus del = (RemoteAsyncDelegate_GetExcommunicationStatus) ((AsyncResult)ar).AsyncDelegate;
			try 
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (Exception e) {
				CommonTypes.GetExcommunicationStatus_ReturnType retObj = new CommonTypes.GetExcommunicationStatus_ReturnType();
				manageRemoteExpection(ar, retObj, e);
			}
		}
		
		public void set_DisbandTroops_UserCallBack(DisbandTroops_UserCallBack callback) {
			this.disbandTroops_UserCallBack = callback;
		}
		
		/// <summary>
		/// DisbandTroops(4, 2, 50) sends five values, [UserID, SessionID, 4, 2, 50]; amount is not
		/// checked here, so 0 or -5 are sent unchanged.
		/// </summary>
		public void DisbandTroops(int villageID, int troopType, int amount)
		{
			object[] parameters = new object[] { 
			UserID, 
			SessionID, 
			villageID, 
			troopType, 
			amount, 
			};
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "DisbandTroops", parameters, DisbandTroopsUnityCallback);
		}

		private void DisbandTroopsUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			if (disbandTroops_UserCallBack != null && response.status == 200)
			{
				// This casts to DisbandTroops_ReturnType; a reply of another type throws here.
				CommonTypes.DisbandTroops_ReturnType retObj = (CommonTypes.DisbandTroops_ReturnType)response.ReturnedObject;

				if (UnityEndOfTheWorldHandler(retObj))
					return;

				if (isDataNotNull(retObj))
					disbandTroops_UserCallBack(retObj);
			}

			GameEngine.Instance.CallBackFunction(response);
		}

		[OneWay]
		public void OurRemoteAsyncCallBack_DisbandTroops(IAsyncResult ar) {
			// This is the completion handler for DisbandTroops, with the same try/catch shape as
			// the others.
			RemoteAsyncDelegate_DisbandTroops del = (RemoteAsyncDelegate_DisbandTroops) ((AsyncResult)ar).AsyncDelegate;
			try 
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (Exception e) {
				CommonTypes.DisbandTroops_ReturnType retObj = new CommonTypes.DisbandTroops_ReturnType();
				manageRemoteExpection(ar, retObj, e);
			}
		}
		
		public void set_DisbandPeople_UserCallBack(DisbandPeople_UserCallBack callback) {
			this.disbandPeople_UserCallBack = callback;
		}
		
		/// <summary>
		/// This has the same signature and array shape as DisbandTroops; only the method name
		/// string and the handler differ, so mixing them up sends the request to the other server
		/// method.
		/// </summary>
		public void DisbandPeople(int villageID, int troopType, int amount)
		{
			object[] parameters = new object[] { 
			UserID, 
			SessionID, 
			villageID, 
			troopType, 
			amount, 
			};
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "DisbandPeople", parameters, DisbandPeopleUnityCallback);
		}

		private void DisbandPeopleUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			// The gate is the same as in DisbandTroops: a non-200 status or an unset callback
			// leaves only the engine call.
			if (disbandPeople_UserCallBack != null && response.status == 200)
			{
				CommonTypes.DisbandPeople_ReturnType retObj = (CommonTypes.DisbandPeople_ReturnType)response.ReturnedObject;

				if (UnityEndOfTheWorldHandler(retObj))
					return;

				if (isDataNotNull(retObj))
					disbandPeople_UserCallBack(retObj);
			}

			GameEngine.Instance.CallBackFunction(response);
		}

		[OneWay]
		public void OurRemoteAsyncCallBack_DisbandPeople(IAsyncResult ar) {
			// Failures produce an empty DisbandPeople_ReturnType for manageRemoteExpection.
			RemoteAsyncDelegate_DisbandPeople del = (RemoteAsyncDelegate_DisbandPeople) ((AsyncResult)ar).AsyncDelegate;
			try 
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (Exception e) {
				CommonTypes.DisbandPeople_ReturnType retObj = new CommonTypes.DisbandPeople_ReturnType();
				manageRemoteExpection(ar, retObj, e);
			}
		}
		
		public void set_GetVillageInfoForDonateCapitalGoods_UserCallBack(GetVillageInfoForDonateCapitalGoods_UserCallBack callback) {
			this.getVillageInfoForDonateCapitalGoods_UserCallBack = callback;
		}
		
		/// <summary>
		/// The first argument is parishCapitalID rather than a village ID:
		/// GetVillageInfoForDonateCapitalGoods(30, 2) sends [UserID, SessionID, 30, 2].
		/// </summary>
		public void GetVillageInfoForDonateCapitalGoods(int parishCapitalID, int targetBuildingType)
		{
			object[] parameters = new object[] { 
			UserID, 
			SessionID, 
			parishCapitalID, 
			targetBuildingType, 
			};
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetVillageInfoForDonateCapitalGoods", parameters, GetVillageInfoForDonateCapitalGoodsUnityCallback);
		}

		private void GetVillageInfoForDonateCapitalGoodsUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			if (getVillageInfoForDonateCapitalGoods_UserCallBack != null && response.status == 200)
			{
				// This is the longest return type name in the file, and it is cast the same way;
				// it must match the reply object exactly.
				CommonTypes.GetVillageInfoForDonateCapitalGoods_ReturnType retObj = (CommonTypes.GetVillageInfoForDonateCapitalGoods_ReturnType)response.ReturnedObject;

				if (UnityEndOfTheWorldHandler(retObj))
					return;

				if (isDataNotNull(retObj))
					getVillageInfoForDonateCapitalGoods_UserCallBack(retObj);
			}

			GameEngine.Instance.CallBackFunction(response);
		}

		[OneWay]
		public void OurRemoteAsyncCallBack_GetVillageInfoForDonateCapitalGoods(IAsyncResult ar) {
			// These are the completion steps for the donation-info call.
			RemoteAsyncDelegate_GetVillageInfoForDonateCapitalGoods del = (RemoteAsyncDelegate_GetVillageInfoForDonateCapitalGoods) ((AsyncResult)ar).AsyncDelegate;
			try 
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (Exception e) {
				CommonTypes.GetVillageInfoForDonateCapitalGoods_ReturnType retObj = new CommonTypes.GetVillageInfoForDonateCapitalGoods_ReturnType();
				manageRemoteExpection(ar, retObj, e);
			}
		}
		
		public void set_DonateCapitalGoods_UserCallBack(DonateCapitalGoods_UserCallBack callback) {
			this.donateCapitalGoods_UserCallBack = callback;
		}
		
		/// <summary>
		/// This sends eight values, with the target before the source; targetBuildingID is a long,
		/// so (100, 200, 6, 500, 3, 90000000000) boxes the last value as Int64 and the others as
		/// Int32.
		/// </summary>
		public void DonateCapitalGoods(int targetVillageID, int sourceVillageID, int resourceType, int amount, int buildingType, long targetBuildingID)
		{
			object[] parameters = new object[] { 
			UserID, 
			SessionID, 
			targetVillageID, 
			sourceVillageID, 
			resourceType, 
			amount, 
			buildingType, 
			targetBuildingID, 
			};
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "DonateCapitalGoods", parameters, DonateCapitalGoodsUnityCallback);
		}

		private void DonateCapitalGoodsUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			// A donation whose reply fails the gate is not reported through
			// donateCapitalGoods_UserCallBack.
			if (donateCapitalGoods_UserCallBack != null && response.status == 200)
			{
				CommonTypes.DonateCapitalGoods_ReturnType retObj = (CommonTypes.DonateCapitalGoods_ReturnType)response.ReturnedObject;

				if (UnityEndOfTheWorldHandler(retObj))
					return;

				if (isDataNotNull(retObj))
					donateCapitalGoods_UserCallBack(retObj);
			}

			GameEngine.Instance.CallBackFunction(response);
		}

		[OneWay]
		public void OurRemoteAsyncCallBack_DonateCapitalGoods(IAsyncResult ar) {
			// The typed failure object here is a new DonateCapitalGoods_ReturnType.
			RemoteAsyncDelegate_DonateCapitalGoods del = (RemoteAsyncDelegate_DonateCapitalGoods) ((AsyncResult)ar).AsyncDelegate;
			try 
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (Exception e) {
				CommonTypes.DonateCapitalGoods_ReturnType retObj = new CommonTypes.DonateCapitalGoods_ReturnType();
				manageRemoteExpection(ar, retObj, e);
			}
		}
		
		public void set_GetVillageStartLocations_UserCallBack(GetVillageStartLocations_UserCallBack callback) {
			this.getVillageStartLocations_UserCallBack = callback;
		}
		
		/// <summary>
		/// This takes no arguments beyond the session values, like GetIngameMessage.
		/// </summary>
		public void GetVillageStartLocations()
		{
			object[] parameters = new object[] { 
			UserID, 
			SessionID, 
			};
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetVillageStartLocations", parameters, GetVillageStartLocationsUnityCallback);
		}

		private void GetVillageStartLocationsUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			if (getVillageStartLocations_UserCallBack != null && response.status == 200)
			{
				// The reply is cast to GetVillageStartLocations_ReturnType before the end-of-world
				// check sees it.
				CommonTypes.GetVillageStartLocations_ReturnType retObj = (CommonTypes.GetVillageStartLocations_ReturnType)response.ReturnedObject;

				if (UnityEndOfTheWorldHandler(retObj))
					return;

				if (isDataNotNull(retObj))
					getVillageStartLocations_UserCallBack(retObj);
			}

			GameEngine.Instance.CallBackFunction(response);
		}

		[OneWay]
		public void OurRemoteAsyncCallBack_GetVillageStartLocations(IAsyncResult ar) {
			// These are the completion steps for GetVillageStartLocations.
			RemoteAsyncDelegate_GetVillageStartLocations del = (RemoteAsyncDelegate_GetVillageStartLocations) ((AsyncResult)ar).AsyncDelegate;
			try 
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (Exception e) {
				CommonTypes.GetVillageStartLocations_ReturnType retObj = new CommonTypes.GetVillageStartLocations_ReturnType();
				manageRemoteExpection(ar, retObj, e);
			}
		}
		
		public void set_SetStartingCounty_UserCallBack(SetStartingCounty_UserCallBack callback) {
			this.setStartingCounty_UserCallBack = callback;
		}
		
		/// <summary>
		/// This takes a county ID, not a village ID: SetStartingCounty(6) sends [UserID, SessionID,
		/// 6].
		/// </summary>
		public void SetStartingCounty(int countyID)
		{
			object[] parameters = new object[] { 
			UserID, 
			SessionID, 
			countyID, 
			};
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "SetStartingCounty", parameters, SetStartingCountyUnityCallback);
		}

		private void SetStartingCountyUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			if (setStartingCounty_UserCallBack != null && response.status == 200)
			{
				// The result reaches setStartingCounty_UserCallBack only on 200 and when
				// isDataNotNull allows it.
				CommonTypes.SetStartingCounty_ReturnType retObj = (CommonTypes.SetStartingCounty_ReturnType)response.ReturnedObject;

				if (UnityEndOfTheWorldHandler(retObj))
					return;

				if (isDataNotNull(retObj))
					setStartingCounty_UserCallBack(retObj);
			}

			GameEngine.Instance.CallBackFunction(response);
		}

		[OneWay]
		public void OurRemoteAsyncCallBack_SetStartingCounty(IAsyncResult ar) {
			// These are the completion steps for SetStartingCounty.
			RemoteAsyncDelegate_SetStartingCounty del = (RemoteAsyncDelegate_SetStartingCounty) ((AsyncResult)ar).AsyncDelegate;
			try 
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (Exception e) {
				CommonTypes.SetStartingCounty_ReturnType retObj = new CommonTypes.SetStartingCounty_ReturnType();
				manageRemoteExpection(ar, retObj, e);
			}
		}
		
		public void set_CancelCard_UserCallBack(CancelCard_UserCallBack callback) {
			this.cancelCard_UserCallBack = callback;
		}
		
		/// <summary>
		/// The card is sent as a plain int: CancelCard(1234) sends [UserID, SessionID, 1234].
		/// </summary>
		public void CancelCard(int card)
		{
			object[] parameters = new object[] { 
			UserID, 
			SessionID, 
			card, 
			};
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "CancelCard", parameters, CancelCardUnityCallback);
		}

		private void CancelCardUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			if (cancelCard_UserCallBack != null && response.status == 200)
			{
				// This casts to CancelCard_ReturnType; the engine still receives the response
				// whether or not the callback runs, except on the end-of-world exit.
				CommonTypes.CancelCard_ReturnType retObj = (CommonTypes.CancelCard_ReturnType)response.ReturnedObject;

				if (UnityEndOfTheWorldHandler(retObj))
					return;

				if (isDataNotNull(retObj))
					cancelCard_UserCallBack(retObj);
			}

			GameEngine.Instance.CallBackFunction(response);
		}

		[OneWay]
		public void OurRemoteAsyncCallBack_CancelCard(IAsyncResult ar) {
			// Failures produce an empty CancelCard_ReturnType for manageRemoteExpection.
			RemoteAsyncDelegate_CancelCard del = (RemoteAsyncDelegate_CancelCard) ((AsyncResult)ar).AsyncDelegate;
			try 
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (Exception e) {
				CommonTypes.CancelCard_ReturnType retObj = new CommonTypes.CancelCard_ReturnType();
				manageRemoteExpection(ar, retObj, e);
			}
		}
		
		public void set_UpdateCurrentCards_UserCallBack(UpdateCurrentCards_UserCallBack callback) {
			this.updateCurrentCards_UserCallBack = callback;
		}
		
		/// <summary>
		/// With no arguments, this sends [UserID, SessionID] under the name UpdateCurrentCards.
		/// </summary>
		public void UpdateCurrentCards()
		{
			object[] parameters = new object[] { 
			UserID, 
			SessionID, 
			};
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "UpdateCurrentCards", parameters, UpdateCurrentCardsUnityCallback);
		}

		private void UpdateCurrentCardsUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			if (updateCurrentCards_UserCallBack != null && response.status == 200)
			{
				// This is the same cast, check and deliver sequence as the other handlers, typed
				// for UpdateCurrentCards.
				CommonTypes.UpdateCurrentCards_ReturnType retObj = (CommonTypes.UpdateCurrentCards_ReturnType)response.ReturnedObject;

				if (UnityEndOfTheWorldHandler(retObj))
					return;

				if (isDataNotNull(retObj))
					updateCurrentCards_UserCallBack(retObj);
			}

			// As in every handler above, this is reached after the user callback, or directly on a
			// non-200 status or an unset callback.
			GameEngine.Instance.CallBackFunction(response);
		}
	}
}
