/*
 * Sends faction, house and relationship requests to the web server and routes each HTTP reply back
 * to game code. Each request method puts the current UserID and SessionID ahead of its own
 * arguments in an object array, then starts an RPC named after the method through
 * RPCGlobals.HTTP.beginRPC, naming a matching response handler. That handler checks the reply
 * before passing it to the user callback that the paired set_ method last stored, then forwards
 * the raw response to GameEngine.Instance.CallBackFunction. A user callback is therefore called
 * only if it was set before the reply arrived. The OurRemoteAsyncCallBack_ methods serve a
 * delegate-based remoting path instead: they end the asynchronous call and store its result, or
 * hand an empty return object and the exception to manageRemoteExpection.
 */
using UnityEngine;
using System;
using System.Runtime.Remoting.Messaging;

// Include the Kingdoms Common Types
using CommonTypes;

namespace Kingdoms
{
	public partial class RemoteServices{	
		#region SpyGetResearchInfo
		/// <summary>
		/// Handles the HTTP reply for the research-info spy request. Every handler in this file
		/// follows this shape: it calls the typed user callback only for a 200 status with a
		/// registered callback, then calls the engine callback unless the end-of-world check
		/// returned early.
		/// </summary>
		void SpyGetResearchInfoUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			// Both conditions must hold before the typed data is read. With no callback set, or
			// with any status other than 200, the cast and checks are skipped and only the engine
			// callback at the end runs, so a failed request still reaches GameEngine.
			if (spyGetResearchInfo_UserCallBack != null && response.status == 200)
			{
				// The cast throws InvalidCastException if ReturnedObject holds another type, and
				// that exception would also skip the engine callback below. A null ReturnedObject
				// casts without error and goes on to the following checks.
				SpyGetResearchInfo_ReturnType returnData = (SpyGetResearchInfo_ReturnType)response.ReturnedObject;
				// When UnityEndOfTheWorldHandler returns true, the method returns at once, so
				// neither the user callback nor GameEngine.Instance.CallBackFunction sees this
				// response. Every handler in this file makes this check before its user callback.
				if (UnityEndOfTheWorldHandler(returnData)) return;
				// The user callback receives only data that isDataNotNull accepts. If it rejects
				// the data, control falls through to the engine callback and the user code is not
				// told.
				if (isDataNotNull(returnData))
					spyGetResearchInfo_UserCallBack(returnData);
			}
			// Reached after the user callback returns, or directly when the status or callback
			// test failed. The engine therefore sees every response except those stopped by the
			// end-of-world check.
			GameEngine.Instance.CallBackFunction(response); 
		}

		/// <summary>
		/// OneWayAttribute from System.Runtime.Remoting.Messaging marks the method as one-way for
		/// remoting, so no return value or exception goes back to its caller. Errors are handled
		/// inside, through manageRemoteExpection.
		/// </summary>
		[OneWay]
		public void OurRemoteAsyncCallBack_SpyGetResearchInfo(IAsyncResult ar)
		{
			// The IAsyncResult must be the AsyncResult produced by a BeginInvoke on
			// RemoteAsyncDelegate_SpyGetResearchInfo. Any other kind fails this cast before the
			// try block, so that exception is not routed to manageRemoteExpection.
			RemoteAsyncDelegate_SpyGetResearchInfo del = (RemoteAsyncDelegate_SpyGetResearchInfo)((AsyncResult)ar).AsyncDelegate;
			try
			{
				// EndInvoke yields the remote call's return value or rethrows the exception the
				// call raised. If it throws, storeRPCresult is skipped and the catch block runs.
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (Exception e)
			{
				// A new, empty return object is passed along with the exception, so the error path
				// still gets a value of the type this operation's handler casts to.
				SpyGetResearchInfo_ReturnType returnData = new SpyGetResearchInfo_ReturnType();
				manageRemoteExpection(ar, returnData, e);
			}
		}
	#endregion
    
        #region CreateFaction
		/// <summary>
		/// Replaces any earlier callback. The handler reads the field only when the reply arrives,
		/// so a callback set after CreateFaction is called but before the response comes back still
		/// takes effect.
		/// </summary>
		public void set_CreateFaction_UserCallBack(CreateFaction_UserCallBack callback)
		{
			createFaction_UserCallBack = callback;
		}
	
		/// <summary>
		/// Returns as soon as the request is started; the outcome arrives later through
		/// CreateFactionUnityCallback.
		/// </summary>
		public void CreateFaction(string factionName, string factionNameabrv, string factionMotto, int flagdata)
		{
			// Element order matters: UserID and SessionID lead, then the name, abbreviation, motto
			// and flag data. The casts fix each boxed element's runtime type, so flagdata is boxed
			// as int and the three texts as strings.
			object[] parms = new object[] {(int)UserID, (int)SessionID, (string)factionName, (string)factionNameabrv, (string)factionMotto, (int)flagdata};
			// The method name string and the parameter array are passed to beginRPC together, with
			// CreateFactionUnityCallback as the handler for the reply.
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "CreateFaction", parms, CreateFactionUnityCallback);
		}
		
		void CreateFactionUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			// A null check on the callback field makes an unset callback harmless here: the reply
			// still reaches the engine callback.
			if (createFaction_UserCallBack != null && response.status == 200)
			{
				CreateFaction_ReturnType returnData = (CreateFaction_ReturnType)response.ReturnedObject;
				if (UnityEndOfTheWorldHandler(returnData)) return;
				if (isDataNotNull(returnData))
					createFaction_UserCallBack(returnData);
			}
			// Called even when the user callback ran, so the engine gets each CreateFaction
			// response as well.
			GameEngine.Instance.CallBackFunction(response); 
		}

		[OneWay]
		public void OurRemoteAsyncCallBack_CreateFaction(IAsyncResult ar)
		{
			// The cast ties this method to RemoteAsyncDelegate_CreateFaction. Pairing it with a
			// BeginInvoke on any other delegate type fails here.
			RemoteAsyncDelegate_CreateFaction del = (RemoteAsyncDelegate_CreateFaction)((AsyncResult)ar).AsyncDelegate;
			try
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (Exception e)
			{
				// On failure, manageRemoteExpection still receives a CreateFaction_ReturnType, the
				// same type CreateFactionUnityCallback works with.
				CreateFaction_ReturnType returnData = new CreateFaction_ReturnType();
				manageRemoteExpection(ar, returnData, e);
			}
		}
		#endregion

		#region DisbandFaction
		public void set_DisbandFaction_UserCallBack(DisbandFaction_UserCallBack callback)
		{
			disbandFaction_UserCallBack = callback;
		}
	
		/// <summary>
		/// Takes no arguments: the faction to disband comes from UserFactionID as it stands at the
		/// moment of the call, so that value must already be set.
		/// </summary>
		public void DisbandFaction()
		{
			// Three elements: the session pair, then UserFactionID boxed as int.
			object[] parms = new object[] {(int)UserID, (int)SessionID, (int)UserFactionID};
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "DisbandFaction", parms, DisbandFactionUnityCallback);
		}
		
		void DisbandFactionUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			if (disbandFaction_UserCallBack != null && response.status == 200)
			{
				DisbandFaction_ReturnType returnData = (DisbandFaction_ReturnType)response.ReturnedObject;
				if (UnityEndOfTheWorldHandler(returnData)) return;
				if (isDataNotNull(returnData))
					disbandFaction_UserCallBack(returnData);
			}
			GameEngine.Instance.CallBackFunction(response); 
		}

		[OneWay]
		public void OurRemoteAsyncCallBack_DisbandFaction(IAsyncResult ar)
		{
			RemoteAsyncDelegate_DisbandFaction del = (RemoteAsyncDelegate_DisbandFaction)((AsyncResult)ar).AsyncDelegate;
			try
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (Exception e)
			{
				DisbandFaction_ReturnType returnData = new DisbandFaction_ReturnType();
				manageRemoteExpection(ar, returnData, e);
			}
		}
		#endregion

		#region FactionSendInvite
		public void set_FactionSendInvite_UserCallBack(FactionSendInvite_UserCallBack callback)
		{
			factionSendInvite_UserCallBack = callback;
		}
	
		/// <summary>
		/// The invite target is sent as a string, whereas FactionWithdrawInvite identifies the user
		/// by an int ID.
		/// </summary>
		public void FactionSendInvite(string targetUser)
		{
			// Three elements: UserID, SessionID, targetUser.
			object[] parms = new object[] {(int)UserID, (int)SessionID, (string)targetUser};
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "FactionSendInvite", parms, FactionSendInviteUnityCallback);
		}
		
		void FactionSendInviteUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			if (factionSendInvite_UserCallBack != null && response.status == 200)
			{
				FactionSendInvite_ReturnType returnData = (FactionSendInvite_ReturnType)response.ReturnedObject;
				if (UnityEndOfTheWorldHandler(returnData)) return;
				if (isDataNotNull(returnData))
					factionSendInvite_UserCallBack(returnData);
			}
			GameEngine.Instance.CallBackFunction(response); 
		}

		[OneWay]
		public void OurRemoteAsyncCallBack_FactionSendInvite(IAsyncResult ar)
		{
			RemoteAsyncDelegate_FactionSendInvite del = (RemoteAsyncDelegate_FactionSendInvite)((AsyncResult)ar).AsyncDelegate;
			try
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (Exception e)
			{
				FactionSendInvite_ReturnType returnData = new FactionSendInvite_ReturnType();
				manageRemoteExpection(ar, returnData, e);
			}
		}
		#endregion

		#region FactionWithdrawInvite
		public void set_FactionWithdrawInvite_UserCallBack(FactionWithdrawInvite_UserCallBack callback)
		{
			factionWithdrawInvite_UserCallBack = callback;
		}
	
		/// <summary>
		/// The user is named by int ID here, e.g. FactionWithdrawInvite(17) sends {UserID,
		/// SessionID, 17}.
		/// </summary>
		public void FactionWithdrawInvite(int targetUserID)
		{
			object[] parms = new object[] {(int)UserID, (int)SessionID, (int)targetUserID};
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "FactionWithdrawInvite", parms, FactionWithdrawInviteUnityCallback);
		}
		
		void FactionWithdrawInviteUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			if (factionWithdrawInvite_UserCallBack != null && response.status == 200)
			{
				FactionWithdrawInvite_ReturnType returnData = (FactionWithdrawInvite_ReturnType)response.ReturnedObject;
				if (UnityEndOfTheWorldHandler(returnData)) return;
				if (isDataNotNull(returnData))
					factionWithdrawInvite_UserCallBack(returnData);
			}
			GameEngine.Instance.CallBackFunction(response); 
		}

		[OneWay]
		public void OurRemoteAsyncCallBack_FactionWithdrawInvite(IAsyncResult ar)
		{
			RemoteAsyncDelegate_FactionWithdrawInvite del = (RemoteAsyncDelegate_FactionWithdrawInvite)((AsyncResult)ar).AsyncDelegate;
			try
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (Exception e)
			{
				FactionWithdrawInvite_ReturnType returnData = new FactionWithdrawInvite_ReturnType();
				manageRemoteExpection(ar, returnData, e);
			}
		}
		#endregion

		#region FactionReplyToInvite
		public void set_FactionReplyToInvite_UserCallBack(FactionReplyToInvite_UserCallBack callback)
		{
			factionReplyToInvite_UserCallBack = callback;
		}
	
		/// <summary>
		/// accept is boxed as bool, the only bool argument among this file's requests. For example,
		/// FactionReplyToInvite(5, true) sends {UserID, SessionID, 5, true}.
		/// </summary>
		public void FactionReplyToInvite(int factionID, bool accept)
		{
			object[] parms = new object[] {(int)UserID, (int)SessionID, (int)factionID, (bool)accept};
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "FactionReplyToInvite", parms, FactionReplyToInviteUnityCallback);
		}
		
		void FactionReplyToInviteUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			if (factionReplyToInvite_UserCallBack != null && response.status == 200)
			{
				FactionReplyToInvite_ReturnType returnData = (FactionReplyToInvite_ReturnType)response.ReturnedObject;
				if (UnityEndOfTheWorldHandler(returnData)) return;
				if (isDataNotNull(returnData))
					factionReplyToInvite_UserCallBack(returnData);
			}
			GameEngine.Instance.CallBackFunction(response); 
		}

		[OneWay]
		public void OurRemoteAsyncCallBack_FactionReplyToInvite(IAsyncResult ar)
		{
			RemoteAsyncDelegate_FactionReplyToInvite del = (RemoteAsyncDelegate_FactionReplyToInvite)((AsyncResult)ar).AsyncDelegate;
			try
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (Exception e)
			{
				FactionReplyToInvite_ReturnType returnData = new FactionReplyToInvite_ReturnType();
				manageRemoteExpection(ar, returnData, e);
			}
		}
		#endregion

		#region FactionChangeMemberStatus
		public void set_FactionChangeMemberStatus_UserCallBack(FactionChangeMemberStatus_UserCallBack callback)
		{
			factionChangeMemberStatus_UserCallBack = callback;
		}
	
		/// <summary>
		/// Sends the member's user ID and the requested rank as two ints after the session pair.
		/// For example, (42, 3) gives {UserID, SessionID, 42, 3}.
		/// </summary>
		public void FactionChangeMemberStatus(int memberUserID, int targetRank)
		{
			object[] parms = new object[] {(int)UserID, (int)SessionID, (int)memberUserID, (int)targetRank};
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "FactionChangeMemberStatus", parms, FactionChangeMemberStatusUnityCallback);
		}
		
		void FactionChangeMemberStatusUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			if (factionChangeMemberStatus_UserCallBack != null && response.status == 200)
			{
				FactionChangeMemberStatus_ReturnType returnData = (FactionChangeMemberStatus_ReturnType)response.ReturnedObject;
				if (UnityEndOfTheWorldHandler(returnData)) return;
				if (isDataNotNull(returnData))
					factionChangeMemberStatus_UserCallBack(returnData);
			}
			GameEngine.Instance.CallBackFunction(response); 
		}

		[OneWay]
		public void OurRemoteAsyncCallBack_FactionChangeMemberStatus(IAsyncResult ar)
		{
			RemoteAsyncDelegate_FactionChangeMemberStatus del = (RemoteAsyncDelegate_FactionChangeMemberStatus)((AsyncResult)ar).AsyncDelegate;
			try
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (Exception e)
			{
				FactionChangeMemberStatus_ReturnType returnData = new FactionChangeMemberStatus_ReturnType();
				manageRemoteExpection(ar, returnData, e);
			}
		}
		#endregion

		#region FactionLeave
		public void set_FactionLeave_UserCallBack(FactionLeave_UserCallBack callback)
		{
			factionLeave_UserCallBack = callback;
		}
	
		public void FactionLeave()
		{
			// Only the session pair is sent; no faction ID is included, unlike DisbandFaction,
			// which adds UserFactionID.
			object[] parms = new object[] {(int)UserID, (int)SessionID };
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "FactionLeave", parms, FactionLeaveUnityCallback);
		}
		
		void FactionLeaveUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			if (factionLeave_UserCallBack != null && response.status == 200)
			{
				FactionLeave_ReturnType returnData = (FactionLeave_ReturnType)response.ReturnedObject;
				if (UnityEndOfTheWorldHandler(returnData)) return;
				if (isDataNotNull(returnData))
					factionLeave_UserCallBack(returnData);
			}
			GameEngine.Instance.CallBackFunction(response); 
		}

		[OneWay]
		public void OurRemoteAsyncCallBack_FactionLeave(IAsyncResult ar)
		{
			RemoteAsyncDelegate_FactionLeave del = (RemoteAsyncDelegate_FactionLeave)((AsyncResult)ar).AsyncDelegate;
			try
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (Exception e)
			{
				FactionLeave_ReturnType returnData = new FactionLeave_ReturnType();
				manageRemoteExpection(ar, returnData, e);
			}
		}
		#endregion

		#region GetFactionData
		public void set_GetFactionData_UserCallBack(GetFactionData_UserCallBack callback)
		{
			getFactionData_UserCallBack = callback;
		}
	
		/// <summary>
		/// factionChangesPos is a long, so the fourth element is boxed as Int64 rather than Int32.
		/// </summary>
		public void GetFactionData(int factionID, long factionChangesPos)
		{
            // Records a profiling step when the request starts. The "Parsing faction data" step in
            // the handler is logged later, so the gap between the two covers the round trip.
            Kingdoms.Unity.Helper.LogHelper.ProfileStep("Requesting faction data");
			// factionID and factionChangesPos have no explicit casts, but their declared types
			// already give int and long boxes, the same types a cast would produce.
			object[] parms = new object[] {(int)UserID, (int)SessionID, factionID, factionChangesPos };
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetFactionData", parms, GetFactionDataUnityCallback);
		}
		
		void GetFactionDataUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			if (getFactionData_UserCallBack != null && response.status == 200)
			{
                // Logged only inside the gated branch, so a non-200 reply or a missing callback
                // produces no parsing step.
                Kingdoms.Unity.Helper.LogHelper.ProfileStep("Parsing faction data");
				GetFactionData_ReturnType returnData = (GetFactionData_ReturnType)response.ReturnedObject;
				// The end-of-world return happens after the parsing step is logged, so a profile
				// may show that step with no callback following it.
				if (UnityEndOfTheWorldHandler(returnData)) return;
				if (isDataNotNull(returnData))
					getFactionData_UserCallBack(returnData);
			}
			// Still reached for non-200 replies, which the profiling steps above do not record.
			GameEngine.Instance.CallBackFunction(response); 
		}

		[OneWay]
		public void OurRemoteAsyncCallBack_GetFactionData(IAsyncResult ar)
		{
			RemoteAsyncDelegate_GetFactionData del = (RemoteAsyncDelegate_GetFactionData)((AsyncResult)ar).AsyncDelegate;
			try
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (Exception e)
			{
				GetFactionData_ReturnType returnData = new GetFactionData_ReturnType();
				manageRemoteExpection(ar, returnData, e);
			}
		}
		#endregion

		#region CreateUserRelationship
		public void set_CreateUserRelationship_UserCallBack(CreateUserRelationship_UserCallBack callback)
		{
			createUserRelationship_UserCallBack = callback;
		}
	
		/// <summary>
		/// relationship is passed through as a plain int; this method does not check or interpret
		/// it.
		/// </summary>
		public void CreateUserRelationship(int targetUserID, int relationship)
		{
			object[] parms = new object[] {(int)UserID, (int)SessionID, (int)targetUserID, (int)relationship};
			// Four elements: the session pair, the target user ID and the relationship value.
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "CreateUserRelationship", parms, CreateUserRelationshipUnityCallback);
		}
		
		void CreateUserRelationshipUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			if (createUserRelationship_UserCallBack != null && response.status == 200)
			{
				CreateUserRelationship_ReturnType returnData = (CreateUserRelationship_ReturnType)response.ReturnedObject;
				if (UnityEndOfTheWorldHandler(returnData)) return;
				if (isDataNotNull(returnData))
					createUserRelationship_UserCallBack(returnData);
			}
			GameEngine.Instance.CallBackFunction(response); 
		}

		[OneWay]
		public void OurRemoteAsyncCallBack_CreateUserRelationship(IAsyncResult ar)
		{
			RemoteAsyncDelegate_CreateUserRelationship del = (RemoteAsyncDelegate_CreateUserRelationship)((AsyncResult)ar).AsyncDelegate;
			try
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (Exception e)
			{
				CreateUserRelationship_ReturnType returnData = new CreateUserRelationship_ReturnType();
				manageRemoteExpection(ar, returnData, e);
			}
		}
		#endregion

		#region CreateFactionRelationship
		public void set_CreateFactionRelationship_UserCallBack(CreateFactionRelationship_UserCallBack callback)
		{
			createFactionRelationship_UserCallBack = callback;
		}
	
		/// <summary>
		/// Uses the same four-element layout as CreateUserRelationship, with a faction ID as the
		/// target.
		/// </summary>
		public void CreateFactionRelationship(int targetFactionID, int relationship)
		{
			object[] parms = new object[] {(int)UserID, (int)SessionID, (int)targetFactionID, (int)relationship};
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "CreateFactionRelationship", parms, CreateFactionRelationshipUnityCallback);
		}
		
		void CreateFactionRelationshipUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			if (createFactionRelationship_UserCallBack != null && response.status == 200)
			{
				CreateFactionRelationship_ReturnType returnData = (CreateFactionRelationship_ReturnType)response.ReturnedObject;
				if (UnityEndOfTheWorldHandler(returnData)) return;
				if (isDataNotNull(returnData))
					createFactionRelationship_UserCallBack(returnData);
			}
			GameEngine.Instance.CallBackFunction(response); 
		}

		[OneWay]
		public void OurRemoteAsyncCallBack_CreateFactionRelationship(IAsyncResult ar)
		{
			RemoteAsyncDelegate_CreateFactionRelationship del = (RemoteAsyncDelegate_CreateFactionRelationship)((AsyncResult)ar).AsyncDelegate;
			try
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (Exception e)
			{
				CreateFactionRelationship_ReturnType returnData = new CreateFactionRelationship_ReturnType();
				manageRemoteExpection(ar, returnData, e);
			}
		}
		#endregion

		#region CreateHouseRelationship
		public void set_CreateHouseRelationship_UserCallBack(CreateHouseRelationship_UserCallBack callback)
		{
			createHouseRelationship_UserCallBack = callback;
		}
	
		/// <summary>
		/// Same layout again, with a house ID as the target; only the RPC name and handler differ.
		/// </summary>
		public void CreateHouseRelationship(int targetHouseID, int relationship)
		{
			object[] parms = new object[] {(int)UserID, (int)SessionID, (int)targetHouseID, (int)relationship};
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "CreateHouseRelationship", parms, CreateHouseRelationshipUnityCallback);
		}
		
		void CreateHouseRelationshipUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			if (createHouseRelationship_UserCallBack != null && response.status == 200)
			{
				CreateHouseRelationship_ReturnType returnData = (CreateHouseRelationship_ReturnType)response.ReturnedObject;
				if (UnityEndOfTheWorldHandler(returnData)) return;
				if (isDataNotNull(returnData))
					createHouseRelationship_UserCallBack(returnData);
			}
			GameEngine.Instance.CallBackFunction(response); 
		}

		[OneWay]
		public void OurRemoteAsyncCallBack_CreateHouseRelationship(IAsyncResult ar)
		{
			RemoteAsyncDelegate_CreateHouseRelationship del = (RemoteAsyncDelegate_CreateHouseRelationship)((AsyncResult)ar).AsyncDelegate;
			try
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (Exception e)
			{
				CreateHouseRelationship_ReturnType returnData = new CreateHouseRelationship_ReturnType();
				manageRemoteExpection(ar, returnData, e);
			}
		}
		#endregion

		#region GetHouseGloryPoints
		public void set_GetHouseGloryPoints_UserCallBack(GetHouseGloryPoints_UserCallBack callback)
		{
			getHouseGloryPoints_UserCallBack = callback;
		}
	
		public void GetHouseGloryPoints()
		{
			// Session-only layout, the same as FactionLeave: two elements, UserID and SessionID.
			object[] parms = new object[] {(int)UserID, (int)SessionID };
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetHouseGloryPoints", parms, GetHouseGloryPointsUnityCallback);
		}
		
		void GetHouseGloryPointsUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			if (getHouseGloryPoints_UserCallBack != null && response.status == 200)
			{
				GetHouseGloryPoints_ReturnType returnData = (GetHouseGloryPoints_ReturnType)response.ReturnedObject;
				if (UnityEndOfTheWorldHandler(returnData)) return;
				if (isDataNotNull(returnData))
					getHouseGloryPoints_UserCallBack(returnData);
			}
			GameEngine.Instance.CallBackFunction(response); 
		}

		[OneWay]
		public void OurRemoteAsyncCallBack_GetHouseGloryPoints(IAsyncResult ar)
		{
			RemoteAsyncDelegate_GetHouseGloryPoints del = (RemoteAsyncDelegate_GetHouseGloryPoints)((AsyncResult)ar).AsyncDelegate;
			try
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (Exception e)
			{
				GetHouseGloryPoints_ReturnType returnData = new GetHouseGloryPoints_ReturnType();
				manageRemoteExpection(ar, returnData, e);
			}
		}
		#endregion

		#region ChangeFactionMotto
		public void set_ChangeFactionMotto_UserCallBack(ChangeFactionMotto_UserCallBack callback)
		{
			changeFactionMotto_UserCallBack = callback;
		}
	
		/// <summary>
		/// Sends the same six-element layout as CreateFaction (name, abbreviation, motto and flag
		/// data), so a motto change also sends the other faction fields.
		/// </summary>
		public void ChangeFactionMotto(string factionName, string factionNameAbrv, string motto, int flagData)
		{
			// The parameter is named motto here rather than factionMotto, but it takes the same
			// fifth position as in CreateFaction.
			object[] parms = new object[] {(int)UserID, (int)SessionID, (string)factionName, (string)factionNameAbrv, (string)motto, (int)flagData};
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "ChangeFactionMotto", parms, ChangeFactionMottoUnityCallback);
		}
		
		void ChangeFactionMottoUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			if (changeFactionMotto_UserCallBack != null && response.status == 200)
			{
				ChangeFactionMotto_ReturnType returnData = (ChangeFactionMotto_ReturnType)response.ReturnedObject;
				if (UnityEndOfTheWorldHandler(returnData)) return;
				if (isDataNotNull(returnData))
					changeFactionMotto_UserCallBack(returnData);
			}
			GameEngine.Instance.CallBackFunction(response); 
		}

		[OneWay]
		public void OurRemoteAsyncCallBack_ChangeFactionMotto(IAsyncResult ar)
		{
			RemoteAsyncDelegate_ChangeFactionMotto del = (RemoteAsyncDelegate_ChangeFactionMotto)((AsyncResult)ar).AsyncDelegate;
			try
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (Exception e)
			{
				ChangeFactionMotto_ReturnType returnData = new ChangeFactionMotto_ReturnType();
				manageRemoteExpection(ar, returnData, e);
			}
		}
		#endregion

		#region FactionLeadershipVote
		public void set_FactionLeadershipVote_UserCallBack(FactionLeadershipVote_UserCallBack callback)
		{
			factionLeadershipVote_UserCallBack = callback;
		}
	
		/// <summary>
		/// factionID is passed by the caller rather than read from UserFactionID, so the vote goes
		/// to whatever faction ID is given.
		/// </summary>
		public void FactionLeadershipVote(int factionID, int votedID)
		{
			// Four ints: the session pair, the faction ID and the voted-for ID.
			object[] parms = new object[] {(int)UserID, (int)SessionID, (int)factionID, (int)votedID};
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "FactionLeadershipVote", parms, FactionLeadershipVoteUnityCallback);
		}
		
		void FactionLeadershipVoteUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			if (factionLeadershipVote_UserCallBack != null && response.status == 200)
			{
				FactionLeadershipVote_ReturnType returnData = (FactionLeadershipVote_ReturnType)response.ReturnedObject;
				if (UnityEndOfTheWorldHandler(returnData)) return;
				if (isDataNotNull(returnData))
					factionLeadershipVote_UserCallBack(returnData);
			}
			GameEngine.Instance.CallBackFunction(response); 
		}

		[OneWay]
		public void OurRemoteAsyncCallBack_FactionLeadershipVote(IAsyncResult ar)
		{
			RemoteAsyncDelegate_FactionLeadershipVote del = (RemoteAsyncDelegate_FactionLeadershipVote)((AsyncResult)ar).AsyncDelegate;
			try
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (Exception e)
			{
				FactionLeadershipVote_ReturnType returnData = new FactionLeadershipVote_ReturnType();
				manageRemoteExpection(ar, returnData, e);
			}
		}
		#endregion

		#region GetViewFactionData
		public void set_GetViewFactionData_UserCallBack(GetViewFactionData_UserCallBack callback)
		{
			getViewFactionData_UserCallBack = callback;
		}
	
		/// <summary>
		/// Sends a single faction ID after the session pair; the reply type is
		/// GetViewFactionData_ReturnType, distinct from GetFactionData's.
		/// </summary>
		public void GetViewFactionData(int factionID)
		{
			object[] parms = new object[] {(int)UserID, (int)SessionID, (int)factionID };
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetViewFactionData", parms, GetViewFactionDataUnityCallback);
		}
		
		void GetViewFactionDataUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			if (getViewFactionData_UserCallBack != null && response.status == 200)
			{
				GetViewFactionData_ReturnType returnData = (GetViewFactionData_ReturnType)response.ReturnedObject;
				if (UnityEndOfTheWorldHandler(returnData)) return;
				if (isDataNotNull(returnData))
					getViewFactionData_UserCallBack(returnData);
			}
			GameEngine.Instance.CallBackFunction(response); 
		}

		[OneWay]
		public void OurRemoteAsyncCallBack_GetViewFactionData(IAsyncResult ar)
		{
			RemoteAsyncDelegate_GetViewFactionData del = (RemoteAsyncDelegate_GetViewFactionData)((AsyncResult)ar).AsyncDelegate;
			try
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (Exception e)
			{
				GetViewFactionData_ReturnType returnData = new GetViewFactionData_ReturnType();
				manageRemoteExpection(ar, returnData, e);
			}
		}
		#endregion

		#region GetViewHouseData
		public void set_GetViewHouseData_UserCallBack(GetViewHouseData_UserCallBack callback)
		{
			getViewHouseData_UserCallBack = callback;
		}
	
		/// <summary>
		/// Same pattern as GetViewFactionData, keyed by a house ID.
		/// </summary>
		public void GetViewHouseData(int houseID)
		{
			object[] parms = new object[] {(int)UserID, (int)SessionID, (int)houseID };
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetViewHouseData", parms, GetViewHouseDataUnityCallback);
		}
		
		void GetViewHouseDataUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			if (getViewHouseData_UserCallBack != null && response.status == 200)
			{
				GetViewHouseData_ReturnType returnData = (GetViewHouseData_ReturnType)response.ReturnedObject;
				if (UnityEndOfTheWorldHandler(returnData)) return;
				if (isDataNotNull(returnData))
					getViewHouseData_UserCallBack(returnData);
			}
			GameEngine.Instance.CallBackFunction(response); 
		}

		[OneWay]
		public void OurRemoteAsyncCallBack_GetViewHouseData(IAsyncResult ar)
		{
			RemoteAsyncDelegate_GetViewHouseData del = (RemoteAsyncDelegate_GetViewHouseData)((AsyncResult)ar).AsyncDelegate;
			try
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (Exception e)
			{
				GetViewHouseData_ReturnType returnData = new GetViewHouseData_ReturnType();
				manageRemoteExpection(ar, returnData, e);
			}
		}
		#endregion

		#region SelfJoinHouse() 
		/* METHOD THAT GETS THE USER CALL BACK TO THE USER INTERFACE */
		// This method will get the USER-DEVELOPER's callback or 
		// method that will be called when the Remote Function gets back
		// with the results after the SelfJoinHouse RPC RemoteCall.
		public void set_SelfJoinHouse_UserCallBack(SelfJoinHouse_UserCallBack callback)
		{
			// Replaces any earlier callback. Without one, the join reply reaches only the
			// engine callback.
			selfJoinHouse_UserCallBack = callback;
		}
	
		/// <summary>
		/// Takes both a faction and a house ID, plus a change position of type long like
		/// GetFactionData's factionChangesPos.
		/// </summary>
		public void SelfJoinHouse(int factionID, int houseID, long factionsChangePos)
		{
			// Five elements: the session pair, two int IDs, and factionsChangePos boxed as Int64.
			object[] parms = new object[] {(int)UserID, (int)SessionID, (int)factionID, (int)houseID, (long)factionsChangePos};
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "SelfJoinHouse", parms, SelfJoinHouseUnityCallback);
		}
		
		/// <summary>
		/// This handler hands the response to GameEngine.Instance.CallBackFunction after the
		/// user callback, like the other handlers.
		/// </summary>
		void SelfJoinHouseUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			// Same gate as the other handlers: without a callback or a 200 status, the join result
			// is not given to user code.
			if (selfJoinHouse_UserCallBack != null && response.status == 200)
			{
				SelfJoinHouse_ReturnType returnData = (SelfJoinHouse_ReturnType)response.ReturnedObject;
				// An early return here skips the engine callback too, unlike the non-200 case,
				// which still reaches it.
				if (UnityEndOfTheWorldHandler(returnData)) return;
				if (isDataNotNull(returnData))
					selfJoinHouse_UserCallBack(returnData);
			}
			// Reached on every path except a thrown cast and the end-of-world return.
			GameEngine.Instance.CallBackFunction(response); 
		}
        #endregion
	}
}
