/*
 * Sends the client's requests for vassal relationships, tithe settings, troop transfers between
 * liege and vassal villages, village resource refreshes, the highest-army-seen marker and forums,
 * each as a named HTTP RPC. For every operation, a public setter stores a UI callback in a field.
 * A request method then puts UserID and SessionID ahead of its own arguments in an object array
 * and hands it to RPCGlobals.HTTP.beginRPC with the operation name. The matching private Unity
 * callback passes the typed result to the stored UI callback only when that callback is set, the
 * status is 200, UnityEndOfTheWorldHandler returns false and isDataNotNull accepts the data. It
 * then usually forwards the response to GameEngine.Instance.CallBackFunction. A parallel set of
 * OneWay methods completes remoting-style asynchronous calls, storing either the EndInvoke result
 * or, on an exception, an empty result object together with the exception.
 */
using System;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Remoting;
using UnityEngine;
using Object = System.Object;

using CommonTypes;
using WelneVan.Unity.HTTP;
using Kingdoms.Unity.Helper;

namespace Kingdoms
{
    public partial class RemoteServices
    {
                #region Support Functions
				/// <summary>
				/// OneWay tells .NET remoting that this method is fire-and-forget: the caller does
				/// not wait and gets nothing back, so the outcome has to be recorded here rather
				/// than thrown back. The same completion pattern repeats for every operation below.
				/// </summary>
				[OneWay]
				public void OurRemoteAsyncCallBack_VassalSendResources(IAsyncResult ar)
				{
				    // AsyncResult.AsyncDelegate returns the delegate whose BeginInvoke started the
				    // call, and EndInvoke must be called on that same delegate. The cast sits
				    // outside the try, so an ar that is not an AsyncResult throws here without
				    // reaching manageRemoteExpection.
				    RemoteAsyncDelegate_VassalSendResources remoteDel = (RemoteAsyncDelegate_VassalSendResources)((AsyncResult)ar).AsyncDelegate;
				
				    try
				    {
				        // EndInvoke rethrows any exception raised by the remote call, so a failed
				        // call goes to the catch block and storeRPCresult is never reached.
				        storeRPCresult(ar, remoteDel.EndInvoke(ar));
				    }
				    catch (Exception ex)
				    {
				        // A newly constructed, empty return object is passed so that
				        // manageRemoteExpection receives a value of the expected result type even
				        // though the call produced none.
				        VassalSendResources_ReturnType dummy = new VassalSendResources_ReturnType();
				        manageRemoteExpection(ar, dummy, ex);
				    }
				}
				
				/// <summary>
				/// Only one callback is kept per operation, so a later call replaces the earlier
				/// one. Passing null makes the Unity callback skip the UI step while still
				/// notifying GameEngine.
				/// </summary>
				public void set_UpdateSelectedTitheType_UserCallBack(UpdateSelectedTitheType_UserCallBack callback)  { updateSelectedTitheType_UserCallBack = callback; }

				/// <summary>
				/// Sends the request and returns at once. The outcome arrives later in
				/// UpdateSelectedTitheTypeUnityCallback, which reaches the UI only if
				/// set_UpdateSelectedTitheType_UserCallBack was called first. The type value is
				/// sent without any check on the client.
				/// </summary>
				public void UpdateSelectedTitheType(int villageID, int type)
				{
				    // Instantiate handler delegate to talk to the graphical portion of the game
				    Object[] param = new Object[] { UserID, SessionID, villageID, type };


				    // beginRPC takes the endpoint name as a string, so it has to match the server
				    // operation exactly. param is positional: UserID and SessionID come first,
				    // then the method's own arguments in the order written.
				    RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "UpdateSelectedTitheType", param, new WebRequestDelegate(this.UpdateSelectedTitheTypeUnityCallback));
				}
				
				/// <summary>
				/// Every Unity callback here follows this shape, except UpdateVillageResourcesInfo
				/// and NewForumThread. The UI hears of a result only on status 200, while
				/// GameEngine.Instance.CallBackFunction gets the response in every case except the
				/// early return below.
				/// </summary>
				private void UpdateSelectedTitheTypeUnityCallback(Response response)
				{
				    if (updateSelectedTitheType_UserCallBack != null)
				    {
				        // A non-200 response is never cast or handed to the UI. For example, a
				        // status of 500 goes straight to the GameEngine call, so the UI callback
				        // cannot be relied on to learn of transport failures.
				        if (response.status == 200)
				        {
				            // The cast assumes ReturnedObject holds this operation's return type.
				            // Any other object type throws InvalidCastException here.
				            UpdateSelectedTitheType_ReturnType results = (UpdateSelectedTitheType_ReturnType)response.ReturnedObject;
				
				            // When UnityEndOfTheWorldHandler returns true, the method returns
				            // immediately, so neither the UI callback nor
				            // GameEngine.Instance.CallBackFunction sees this response.
				            if (UnityEndOfTheWorldHandler(results)) return;
				
				            // If isDataNotNull rejects the result, the UI callback is skipped, but
				            // execution still falls through to the GameEngine call.
				            if (isDataNotNull(results))
				            {
				
				                updateSelectedTitheType_UserCallBack(results);
				            }
				        }
				    }
				
				    // This runs after the UI callback, so GameEngine receives the response only
				    // once the UI has handled it.
				    GameEngine.Instance.CallBackFunction(response);
				}
				
				[OneWay]
				public void OurRemoteAsyncCallBack_UpdateSelectedTitheType(IAsyncResult ar)
				{
				    // The delegate type must match the one used to begin the call, or this cast
				    // throws.
				    RemoteAsyncDelegate_UpdateSelectedTitheType remoteDel = (RemoteAsyncDelegate_UpdateSelectedTitheType)((AsyncResult)ar).AsyncDelegate;
				
				    try
				    {
				        storeRPCresult(ar, remoteDel.EndInvoke(ar));
				    }
				    catch (Exception ex)
				    {
				        // The empty result stands in for the missing reply when the exception is
				        // recorded.
				        UpdateSelectedTitheType_ReturnType dummy = new UpdateSelectedTitheType_ReturnType();
				        manageRemoteExpection(ar, dummy, ex);
				    }
				}
				
				/// <summary>
				/// Stores the handler that BreakVassalageUnityCallback calls with a
				/// BreakVassalage_ReturnType.
				/// </summary>
				public void set_BreakVassalage_UserCallBack(BreakVassalage_UserCallBack callback)  { breakVassalage_UserCallBack = callback; }

				/// <summary>
				/// Sends villageID and then targetVillage after the session values. Swapping the
				/// two arguments changes which village the server receives in each position.
				/// </summary>
				public void BreakVassalage(int villageID, int targetVillage)
				{
				    // Instantiate handler delegate to talk to the graphical portion of the game
				    Object[] param = new Object[] { UserID, SessionID, villageID, targetVillage };
				
				
				    RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "BreakVassalage", param, new WebRequestDelegate(this.BreakVassalageUnityCallback));
				}
				
				/// <summary>
				/// Uses the same gate order as the tithe callback: callback set, status 200,
				/// end-of-world check, non-null data, then the GameEngine notification.
				/// </summary>
				private void BreakVassalageUnityCallback(Response response)
				{
				    if (breakVassalage_UserCallBack != null)
				    {
				        if (response.status == 200)
				        {
				            BreakVassalage_ReturnType results = (BreakVassalage_ReturnType)response.ReturnedObject;
				
				            if (UnityEndOfTheWorldHandler(results)) return;
				
				            if (isDataNotNull(results))
				            {
				                breakVassalage_UserCallBack(results);
				            }
				        }
				    }
				
				    GameEngine.Instance.CallBackFunction(response);
				}
				
				[OneWay]
				public void OurRemoteAsyncCallBack_BreakVassalage(IAsyncResult ar)
				{
				    // The completion path matches the other OneWay handlers, differing only in the
				    // delegate and result types.
				    RemoteAsyncDelegate_BreakVassalage remoteDel = (RemoteAsyncDelegate_BreakVassalage)((AsyncResult)ar).AsyncDelegate;
				
				    try
				    {
				        storeRPCresult(ar, remoteDel.EndInvoke(ar));
				    }
				    catch (Exception ex)
				    {
				        BreakVassalage_ReturnType dummy = new BreakVassalage_ReturnType();
				        manageRemoteExpection(ar, dummy, ex);
				    }
				}
				
				public void set_BreakLiegeLord_UserCallBack(BreakLiegeLord_UserCallBack callback)  { breakLiegeLord_UserCallBack = callback; }

				/// <summary>
				/// Uses the same argument layout as BreakVassalage. Only the endpoint name and the
				/// callback field differ.
				/// </summary>
				public void BreakLiegeLord(int villageID, int targetVillage)
				{
				    // Instantiate handler delegate to talk to the graphical portion of the game
				    Object[] param = new Object[] { UserID, SessionID, villageID, targetVillage };
				
				
				    RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "BreakLiegeLord", param, new WebRequestDelegate(this.BreakLiegeLordUnityCallback));
				}
				
				private void BreakLiegeLordUnityCallback(Response response)
				{
				    // With no callback registered, this result is never inspected, but GameEngine
				    // still receives the raw response.
				    if (breakLiegeLord_UserCallBack != null)
				    {
				        if (response.status == 200)
				        {
				            BreakLiegeLord_ReturnType results = (BreakLiegeLord_ReturnType)response.ReturnedObject;
				
				            if (UnityEndOfTheWorldHandler(results)) return;
				
				            if (isDataNotNull(results))
				            {
				                breakLiegeLord_UserCallBack(results);
				            }
				        }
				    }
				
				    GameEngine.Instance.CallBackFunction(response);
				}
				
				[OneWay]
				public void OurRemoteAsyncCallBack_BreakLiegeLord(IAsyncResult ar)
				{
				    RemoteAsyncDelegate_BreakLiegeLord remoteDel = (RemoteAsyncDelegate_BreakLiegeLord)((AsyncResult)ar).AsyncDelegate;
				
				    try
				    {
				        storeRPCresult(ar, remoteDel.EndInvoke(ar));
				    }
				    catch (Exception ex)
				    {
				        BreakLiegeLord_ReturnType dummy = new BreakLiegeLord_ReturnType();
				        manageRemoteExpection(ar, dummy, ex);
				    }
				}
				
				public void set_GetPreVassalInfo_UserCallBack(GetPreVassalInfo_UserCallBack callback)  { getPreVassalInfo_UserCallBack = callback; }

				/// <summary>
				/// Shares its villageID, targetVillage layout with SendVassalRequest and the break
				/// calls.
				/// </summary>
				public void GetPreVassalInfo(int villageID, int targetVillage)
				{
				    // Instantiate handler delegate to talk to the graphical portion of the game
				    Object[] param = new Object[] { UserID, SessionID, villageID, targetVillage };
				
				
				    RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetPreVassalInfo", param, new WebRequestDelegate(this.GetPreVassalInfoUnityCallback));
				}
				
				/// <summary>
				/// Because the end-of-world check comes before the null check, a result that
				/// triggers UnityEndOfTheWorldHandler ends processing even if its data would
				/// otherwise be accepted.
				/// </summary>
				private void GetPreVassalInfoUnityCallback(Response response)
				{
				    if (getPreVassalInfo_UserCallBack != null)
				    {
				        if (response.status == 200)
				        {
				            GetPreVassalInfo_ReturnType results = (GetPreVassalInfo_ReturnType)response.ReturnedObject;
				
				            if (UnityEndOfTheWorldHandler(results)) return;
				
				            if (isDataNotNull(results))
				            {
				                getPreVassalInfo_UserCallBack(results);
				            }
				        }
				    }
				
				    GameEngine.Instance.CallBackFunction(response);
				}
				
				[OneWay]
				public void OurRemoteAsyncCallBack_GetPreVassalInfo(IAsyncResult ar)
				{
				    RemoteAsyncDelegate_GetPreVassalInfo remoteDel = (RemoteAsyncDelegate_GetPreVassalInfo)((AsyncResult)ar).AsyncDelegate;
				
				    try
				    {
				        storeRPCresult(ar, remoteDel.EndInvoke(ar));
				    }
				    catch (Exception ex)
				    {
				        GetPreVassalInfo_ReturnType dummy = new GetPreVassalInfo_ReturnType();
				        manageRemoteExpection(ar, dummy, ex);
				    }
				}
				
				public void set_SendVassalRequest_UserCallBack(SendVassalRequest_UserCallBack callback)  { sendVassalRequest_UserCallBack = callback; }

				/// <summary>
				/// Sends the request and returns immediately. Nothing here stops a second request
				/// before the first reply arrives, and each reply goes to whichever callback is
				/// stored at the time it arrives.
				/// </summary>
				public void SendVassalRequest(int villageID, int targetVillage)
				{
				    // Instantiate handler delegate to talk to the graphical portion of the game
				    Object[] param = new Object[] { UserID, SessionID, villageID, targetVillage };
				
				
				    RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "SendVassalRequest", param, new WebRequestDelegate(this.SendVassalRequestUnityCallback));
				}
				
				private void SendVassalRequestUnityCallback(Response response)
				{
				    if (sendVassalRequest_UserCallBack != null)
				    {
				        if (response.status == 200)
				        {
				            SendVassalRequest_ReturnType results = (SendVassalRequest_ReturnType)response.ReturnedObject;
				
				            if (UnityEndOfTheWorldHandler(results)) return;
				
				            if (isDataNotNull(results))
				            {
				                sendVassalRequest_UserCallBack(results);
				            }
				        }
				    }
				
				    GameEngine.Instance.CallBackFunction(response);
				}
				
				[OneWay]
				public void OurRemoteAsyncCallBack_SendVassalRequest(IAsyncResult ar)
				{
				    // On any remoting exception, a default SendVassalRequest_ReturnType is
				    // recorded in place of the reply.
				    RemoteAsyncDelegate_SendVassalRequest remoteDel = (RemoteAsyncDelegate_SendVassalRequest)((AsyncResult)ar).AsyncDelegate;
				
				    try
				    {
				        storeRPCresult(ar, remoteDel.EndInvoke(ar));
				    }
				    catch (Exception ex)
				    {
				        SendVassalRequest_ReturnType dummy = new SendVassalRequest_ReturnType();
				        manageRemoteExpection(ar, dummy, ex);
				    }
				}
				
				/// <summary>
				/// One callback field serves Accept, Decline and Cancel, because all three use the
				/// HandleVassalRequest endpoint. The handler cannot tell from the routing alone
				/// which of the three produced a given result.
				/// </summary>
				public void set_HandleVassalRequest_UserCallBack(HandleVassalRequest_UserCallBack callback)  { handleVassalRequest_UserCallBack = callback; }

				/// <summary>
				/// The action is chosen by a HandleVassalRequest_Type value cast to int and placed
				/// third, ahead of the two village IDs. This call therefore sends five values, one
				/// more than the other vassal calls.
				/// </summary>
				public void AcceptVassalRequest(int requesterVillageID, int vassalVillageID)
				{
				    // Instantiate handler delegate to talk to the graphical portion of the game
				    Object[] param = new Object[] { UserID, SessionID, (int)HandleVassalRequest_Type.HandleVassalRequest_TYPE_ACCEPT, requesterVillageID, vassalVillageID };
				
				
				    RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "HandleVassalRequest", param, new WebRequestDelegate(this.HandleVassalRequestUnityCallback));
				}
				
				/// <summary>
				/// Identical to AcceptVassalRequest except for the DECLINE action code in third
				/// position.
				/// </summary>
				public void DeclineVassalRequest(int requesterVillageID, int vassalVillageID)
				{
				    // Instantiate handler delegate to talk to the graphical portion of the game
				    Object[] param = new Object[] { UserID, SessionID, (int)HandleVassalRequest_Type.HandleVassalRequest_TYPE_DECLINE, requesterVillageID, vassalVillageID };
				
				
				    RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "HandleVassalRequest", param, new WebRequestDelegate(this.HandleVassalRequestUnityCallback));
				}
				
				/// <summary>
				/// Identical to AcceptVassalRequest except for the CANCEL action code. The same
				/// requester and vassal ID order applies.
				/// </summary>
				public void CancelVassalRequest(int requesterVillageID, int vassalVillageID)
				{
				    // Instantiate handler delegate to talk to the graphical portion of the game
				    Object[] param = new Object[] { UserID, SessionID, (int)HandleVassalRequest_Type.HandleVassalRequest_TYPE_CANCEL, requesterVillageID, vassalVillageID };
				
				
				    RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "HandleVassalRequest", param, new WebRequestDelegate(this.HandleVassalRequestUnityCallback));
				}
				
				/// <summary>
				/// Receives results for all three request actions through one handler.
				/// </summary>
				private void HandleVassalRequestUnityCallback(Response response)
				{
				    if (handleVassalRequest_UserCallBack != null)
				    {
				        if (response.status == 200)
				        {
				            HandleVassalRequest_ReturnType results = (HandleVassalRequest_ReturnType)response.ReturnedObject;
				
				            if (UnityEndOfTheWorldHandler(results)) return;
				
				            if (isDataNotNull(results))
				            {
				                handleVassalRequest_UserCallBack(results);
				            }
				        }
				    }
				
				    GameEngine.Instance.CallBackFunction(response);
				}
				
				[OneWay]
				public void OurRemoteAsyncCallBack_HandleVassalRequest(IAsyncResult ar)
				{
				    RemoteAsyncDelegate_HandleVassalRequest remoteDel = (RemoteAsyncDelegate_HandleVassalRequest)((AsyncResult)ar).AsyncDelegate;
				
				    try
				    {
				        storeRPCresult(ar, remoteDel.EndInvoke(ar));
				    }
				    catch (Exception ex)
				    {
				        HandleVassalRequest_ReturnType dummy = new HandleVassalRequest_ReturnType();
				        manageRemoteExpection(ar, dummy, ex);
				    }
				}
				
				public void set_GetVassalArmyInfo_UserCallBack(GetVassalArmyInfo_UserCallBack callback)  { getVassalArmyInfo_UserCallBack = callback; }

				/// <summary>
				/// mode and attackedVillage are sent as given. The client gives them no meaning and
				/// applies no check here.
				/// </summary>
				public void GetVassalArmyInfo(int vassalVillageID, int mode, int attackedVillage)
				{
				    // Instantiate handler delegate to talk to the graphical portion of the game
				    Object[] param = new Object[] { UserID, SessionID, vassalVillageID, mode, attackedVillage };
				
				
				    RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetVassalArmyInfo", param, new WebRequestDelegate(this.GetVassalArmyInfoUnityCallback));
				}
				
				/// <summary>
				/// The only route to the UI is getVassalArmyInfo_UserCallBack. Without it, the army
				/// data is seen only by GameEngine through the raw response.
				/// </summary>
				private void GetVassalArmyInfoUnityCallback(Response response)
				{
				    if (getVassalArmyInfo_UserCallBack != null)
				    {
				        if (response.status == 200)
				        {
				            GetVassalArmyInfo_ReturnType results = (GetVassalArmyInfo_ReturnType)response.ReturnedObject;
				
				            if (UnityEndOfTheWorldHandler(results)) return;
				
				            if (isDataNotNull(results))
				            {
				                getVassalArmyInfo_UserCallBack(results);
				            }
				        }
				    }
				
				    GameEngine.Instance.CallBackFunction(response);
				}
				
				[OneWay]
				public void OurRemoteAsyncCallBack_GetVassalArmyInfo(IAsyncResult ar)
				{
				    RemoteAsyncDelegate_GetVassalArmyInfo remoteDel = (RemoteAsyncDelegate_GetVassalArmyInfo)((AsyncResult)ar).AsyncDelegate;
				
				    try
				    {
				        storeRPCresult(ar, remoteDel.EndInvoke(ar));
				    }
				    catch (Exception ex)
				    {
				        GetVassalArmyInfo_ReturnType dummy = new GetVassalArmyInfo_ReturnType();
				        manageRemoteExpection(ar, dummy, ex);
				    }
				}
				
				public void set_SendTroopsToVassal_UserCallBack(SendTroopsToVassal_UserCallBack callback)  { sendTroopsToVassal_UserCallBack = callback; }

				/// <summary>
				/// Unit counts are sent in the fixed order peasants, archers, pikemen, swordsmen,
				/// catapults, after the liege and vassal village IDs. Reordering either list
				/// changes which unit type each number is read as. The counts are not checked on
				/// the client.
				/// </summary>
				public void SendTroopsToVassal(int liegeLordVillageID, int vassalVillageID, int peasants, int archers, int pikemen, int swordsmen, int catapults)
				{
				    // Instantiate handler delegate to talk to the graphical portion of the game
				    Object[] param = new Object[] { UserID, SessionID, liegeLordVillageID, vassalVillageID, peasants, archers, pikemen, swordsmen, catapults };
				
				
				    RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "SendTroopsToVassal", param, new WebRequestDelegate(this.SendTroopsToVassalUnityCallback));
				}
				
				private void SendTroopsToVassalUnityCallback(Response response)
				{
				    if (sendTroopsToVassal_UserCallBack != null)
				    {
				        if (response.status == 200)
				        {
				            SendTroopsToVassal_ReturnType results = (SendTroopsToVassal_ReturnType)response.ReturnedObject;
				
				            if (UnityEndOfTheWorldHandler(results)) return;
				
				            if (isDataNotNull(results))
				            {
				                sendTroopsToVassal_UserCallBack(results);
				            }
				        }
				    }
				
				    GameEngine.Instance.CallBackFunction(response);
				}
				
				[OneWay]
				public void OurRemoteAsyncCallBack_SendTroopsToVassal(IAsyncResult ar)
				{
				    RemoteAsyncDelegate_SendTroopsToVassal remoteDel = (RemoteAsyncDelegate_SendTroopsToVassal)((AsyncResult)ar).AsyncDelegate;
				
				    try
				    {
				        storeRPCresult(ar, remoteDel.EndInvoke(ar));
				    }
				    catch (Exception ex)
				    {
				        SendTroopsToVassal_ReturnType dummy = new SendTroopsToVassal_ReturnType();
				        manageRemoteExpection(ar, dummy, ex);
				    }
				}
				
				public void set_RetrieveTroopsFromVassal_UserCallBack(RetrieveTroopsFromVassal_UserCallBack callback)  { retrieveTroopsFromVassal_UserCallBack = callback; }

				/// <summary>
				/// Unlike SendTroopsToVassal, this call takes no unit counts, so the request names
				/// only the two villages.
				/// </summary>
				public void RetrieveTroopsFromVassal(int liegeLordVillageID, int vassalVillageID)
				{
				    // Instantiate handler delegate to talk to the graphical portion of the game
				    Object[] param = new Object[] { UserID, SessionID, liegeLordVillageID, vassalVillageID };
				
				
				    RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "RetrieveTroopsFromVassal", param, new WebRequestDelegate(this.RetrieveTroopsFromVassalUnityCallback));
				}
				
				/// <summary>
				/// Uses the same gating as the other callbacks. The blank line before the UI call
				/// carries no extra step.
				/// </summary>
				private void RetrieveTroopsFromVassalUnityCallback(Response response)
				{
				    if (retrieveTroopsFromVassal_UserCallBack != null)
				    {
				        if (response.status == 200)
				        {
				            RetrieveTroopsFromVassal_ReturnType results = (RetrieveTroopsFromVassal_ReturnType)response.ReturnedObject;
				
				            if (UnityEndOfTheWorldHandler(results)) return;
				
				            if (isDataNotNull(results))
				            {
				
				                retrieveTroopsFromVassal_UserCallBack(results);
				            }
				        }
				    }
				
				    GameEngine.Instance.CallBackFunction(response);
				}
				
				[OneWay]
				public void OurRemoteAsyncCallBack_RetrieveTroopsFromVassal(IAsyncResult ar)
				{
				    RemoteAsyncDelegate_RetrieveTroopsFromVassal remoteDel = (RemoteAsyncDelegate_RetrieveTroopsFromVassal)((AsyncResult)ar).AsyncDelegate;
				
				    try
				    {
				        storeRPCresult(ar, remoteDel.EndInvoke(ar));
				    }
				    catch (Exception ex)
				    {
				        RetrieveTroopsFromVassal_ReturnType dummy = new RetrieveTroopsFromVassal_ReturnType();
				        manageRemoteExpection(ar, dummy, ex);
				    }
				}
				
				public void set_UpdateVillageResourcesInfo_UserCallBack(UpdateVillageResourcesInfo_UserCallBack callback)  { updateVillageResourcesInfo_UserCallBack = callback; }

				public void UpdateVillageResourcesInfo(int villageID)
				{
				    // Instantiate handler delegate to talk to the graphical portion of the game
				    Object[] param = new Object[] { UserID, SessionID, villageID };
				
				
				    RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "UpdateVillageResourcesInfo", param, new WebRequestDelegate(this.UpdateVillageResourcesInfoUnityCallback));
				}
				
				/// <summary>
				/// Unlike the other Unity callbacks, this one never calls
				/// GameEngine.Instance.CallBackFunction. A resource refresh reaches only the stored
				/// UI callback, and goes nowhere when that callback is unset or the status is not
				/// 200.
				/// </summary>
				private void UpdateVillageResourcesInfoUnityCallback(Response response)
				{
				    if (updateVillageResourcesInfo_UserCallBack != null)
				    {
				        if (response.status == 200)
				        {
				            UpdateVillageResourcesInfo_ReturnType results = (UpdateVillageResourcesInfo_ReturnType)response.ReturnedObject;
				
				            if (UnityEndOfTheWorldHandler(results)) return;
				
				            if (isDataNotNull(results))
				            {
				                updateVillageResourcesInfo_UserCallBack(results);
				            }
				        }
				    }
				}
				
				[OneWay]
				public void OurRemoteAsyncCallBack_UpdateVillageResourcesInfo(IAsyncResult ar)
				{
				    // The OneWay remoting path still records the result normally for this
				    // operation, even though the HTTP path above does not notify GameEngine.
				    RemoteAsyncDelegate_UpdateVillageResourcesInfo remoteDel = (RemoteAsyncDelegate_UpdateVillageResourcesInfo)((AsyncResult)ar).AsyncDelegate;
				
				    try
				    {
				        storeRPCresult(ar, remoteDel.EndInvoke(ar));
				    }
				    catch (Exception ex)
				    {
				        UpdateVillageResourcesInfo_ReturnType dummy = new UpdateVillageResourcesInfo_ReturnType();
				        manageRemoteExpection(ar, dummy, ex);
				    }
				}
				
				public void set_SetHighestArmySeen_UserCallBack(SetHighestArmySeen_UserCallBack callback)  { setHighestArmySeen_UserCallBack = callback; }

				/// <summary>
				/// highestArmyIDSeen is a long, so army IDs beyond the int range are sent intact.
				/// </summary>
				public void SetHighestArmySeen(long highestArmyIDSeen)
				{
				    // Instantiate handler delegate to talk to the graphical portion of the game
				    Object[] param = new Object[] { UserID, SessionID, highestArmyIDSeen };
				
				
				    RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "SetHighestArmySeen", param, new WebRequestDelegate(this.SetHighestArmySeenUnityCallback));
				}
				
				private void SetHighestArmySeenUnityCallback(Response response)
				{
				    // The reply is handed to the UI only when a callback is set. Otherwise the
				    // engine is the only consumer.
				    if (setHighestArmySeen_UserCallBack != null)
				    {
				        if (response.status == 200)
				        {
				            SetHighestArmySeen_ReturnType results = (SetHighestArmySeen_ReturnType)response.ReturnedObject;
				
				            if (UnityEndOfTheWorldHandler(results)) return;
				
				            if (isDataNotNull(results))
				            {
				                setHighestArmySeen_UserCallBack(results);
				            }
				        }
				    }
				
				    GameEngine.Instance.CallBackFunction(response);
				}
				
				[OneWay]
				public void OurRemoteAsyncCallBack_SetHighestArmySeen(IAsyncResult ar)
				{
				    RemoteAsyncDelegate_SetHighestArmySeen remoteDel = (RemoteAsyncDelegate_SetHighestArmySeen)((AsyncResult)ar).AsyncDelegate;
				
				    try
				    {
				        storeRPCresult(ar, remoteDel.EndInvoke(ar));
				    }
				    catch (Exception ex)
				    {
				        SetHighestArmySeen_ReturnType dummy = new SetHighestArmySeen_ReturnType();
				        manageRemoteExpection(ar, dummy, ex);
				    }
				}
				
				public void set_GetForumList_UserCallBack(GetForumList_UserCallBack callback)  { getForumList_UserCallBack = callback; }

				/// <summary>
				/// areaID and areaType are sent in that order and are not checked on the client.
				/// </summary>
				public void GetForumList(int areaID, int areaType)
				{
				    // Instantiate handler delegate to talk to the graphical portion of the game
				    Object[] param = new Object[] { UserID, SessionID, areaID, areaType };
				
				
				    RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetForumList", param, new WebRequestDelegate(this.GetForumListUnityCallback));
				}
				
				/// <summary>
				/// Follows the common gate sequence, so a forum list with a non-200 status reaches
				/// only GameEngine.
				/// </summary>
				private void GetForumListUnityCallback(Response response)
				{
				    if (getForumList_UserCallBack != null)
				    {
				        if (response.status == 200)
				        {
				            GetForumList_ReturnType results = (GetForumList_ReturnType)response.ReturnedObject;

				            if (UnityEndOfTheWorldHandler(results)) return;
				
				            if (isDataNotNull(results))
				            {
				                getForumList_UserCallBack(results);
				            }
				        }
				    }
				
				    GameEngine.Instance.CallBackFunction(response);
				}
				
				[OneWay]
				public void OurRemoteAsyncCallBack_GetForumList(IAsyncResult ar)
				{
				    RemoteAsyncDelegate_GetForumList remoteDel = (RemoteAsyncDelegate_GetForumList)((AsyncResult)ar).AsyncDelegate;
				
				    try
				    {
				        storeRPCresult(ar, remoteDel.EndInvoke(ar));
				    }
				    catch (Exception ex)
				    {
				        GetForumList_ReturnType dummy = new GetForumList_ReturnType();
				        manageRemoteExpection(ar, dummy, ex);
				    }
				}
				
				public void set_GetForumThreadList_UserCallBack(GetForumThreadList_UserCallBack callback)  { getForumThreadList_UserCallBack = callback; }

				/// <summary>
				/// lastGet and forceGet are sent unchanged. This method keeps no record of the last
				/// fetch, so the caller must supply lastGet on each call.
				/// </summary>
				public void GetForumThreadList(long forumID, DateTime lastGet, bool forceGet)
				{
				    // Instantiate handler delegate to talk to the graphical portion of the game
				    Object[] param = new Object[] { UserID, SessionID, forumID, lastGet, forceGet };
				
				
				    RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetForumThreadList", param, new WebRequestDelegate(this.GetForumThreadListUnityCallback));
				}
				
				private void GetForumThreadListUnityCallback(Response response)
				{
				    if (getForumThreadList_UserCallBack != null)
				    {
				        if (response.status == 200)
				        {
				            GetForumThreadList_ReturnType results = (GetForumThreadList_ReturnType)response.ReturnedObject;
				
				            if (UnityEndOfTheWorldHandler(results)) return;
				
				            if (isDataNotNull(results))
				            {
				                getForumThreadList_UserCallBack(results);
				            }
				        }
				    }
				
				    GameEngine.Instance.CallBackFunction(response);
				}
				
				[OneWay]
				public void OurRemoteAsyncCallBack_GetForumThreadList(IAsyncResult ar)
				{
				    RemoteAsyncDelegate_GetForumThreadList remoteDel = (RemoteAsyncDelegate_GetForumThreadList)((AsyncResult)ar).AsyncDelegate;
				
				    try
				    {
				        storeRPCresult(ar, remoteDel.EndInvoke(ar));
				    }
				    catch (Exception ex)
				    {
				        GetForumThreadList_ReturnType dummy = new GetForumThreadList_ReturnType();
				        manageRemoteExpection(ar, dummy, ex);
				    }
				}
				
				public void set_GetForumThread_UserCallBack(GetForumThread_UserCallBack callback)  { getForumThread_UserCallBack = callback; }

				/// <summary>
				/// Puts forumID before threadID. PostToForumThread uses the reverse order, so take
				/// care when copying arguments between the two.
				/// </summary>
				public void GetForumThread(long forumID, long threadID, DateTime lastGet, bool forceGet)
				{
				    // Instantiate handler delegate to talk to the graphical portion of the game
				    Object[] param = new Object[] { UserID, SessionID, forumID, threadID, lastGet, forceGet };
				
				
				    RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetForumThread", param, new WebRequestDelegate(this.GetForumThreadUnityCallback));
				}
				
				private void GetForumThreadUnityCallback(Response response)
				{
				    if (getForumThread_UserCallBack != null)
				    {
				        if (response.status == 200)
				        {
				            GetForumThread_ReturnType results = (GetForumThread_ReturnType)response.ReturnedObject;
				
				            if (UnityEndOfTheWorldHandler(results)) return;
				
				            if (isDataNotNull(results))
				            {
				                getForumThread_UserCallBack(results);
				            }
				        }
				    }
				
				    GameEngine.Instance.CallBackFunction(response);
				}
				
				[OneWay]
				public void OurRemoteAsyncCallBack_GetForumThread(IAsyncResult ar)
				{
				    RemoteAsyncDelegate_GetForumThread remoteDel = (RemoteAsyncDelegate_GetForumThread)((AsyncResult)ar).AsyncDelegate;
				
				    try
				    {
				        storeRPCresult(ar, remoteDel.EndInvoke(ar));
				    }
				    catch (Exception ex)
				    {
				        GetForumThread_ReturnType dummy = new GetForumThread_ReturnType();
				        manageRemoteExpection(ar, dummy, ex);
				    }
				}
				
				public void set_NewForumThread_UserCallBack(NewForumThread_UserCallBack callback)  { newForumThread_UserCallBack = callback; }

				/// <summary>
				/// Sends the heading and then the body text exactly as given. No length or
				/// empty-string check happens on the client.
				/// </summary>
				public void NewForumThread(long forumID, string headingText, string bodyText)
				{
				    // Instantiate handler delegate to talk to the graphical portion of the game
				    Object[] param = new Object[] { UserID, SessionID, forumID, headingText, bodyText };
				
				
				    RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "NewForumThread", param, new WebRequestDelegate(this.NewForumThreadUnityCallback));
				}
				
				/// <summary>
				/// The only Unity callback here with an error-code branch, used to show a forum ban
				/// pop-up instead of passing the result on.
				/// </summary>
				private void NewForumThreadUnityCallback(Response response)
				{
				    if (newForumThread_UserCallBack != null)
				    {
				        if (response.status == 200)
				        {
				            NewForumThread_ReturnType results = (NewForumThread_ReturnType)response.ReturnedObject;
				
				            if (UnityEndOfTheWorldHandler(results)) return;
				
				            if (isDataNotNull(results))
				            {
				                // A failed result with error code 148 gets the ban pop-up instead
				                // of the UI callback. Any other result, whether success or another
				                // failure, goes to newForumThread_UserCallBack.
				                if (!results.Success && (int)results.m_errorCode == 148)
				                {
				                    MyMessageBoxPopUp popUp = new MyMessageBoxPopUp();
				                    // The pop-up message is the localized ban text followed by
				                    // URLs.IPSharingPage on its own line.
				                    popUp.init(SK.Text("ChatScreenManager_Ban_Message_forum", "Your forum posting privileges have been suspended for violations of the game rules or code of conduct.") + Environment.NewLine + URLs.IPSharingPage, SK.Text("GENERIC_Forum Banned", "Forum Posting Privileges Ban"), 2, null, true, 0, 30);
				                    // Returning here also skips
				                    // GameEngine.Instance.CallBackFunction, so the engine never
				                    // sees a response that ended in the ban pop-up. Because this
				                    // check sits inside the null test, the ban is detected only
				                    // when a NewForumThread callback is registered.
				                    return;
				                }
				                else
				                {
				                    newForumThread_UserCallBack(results);
				                }
				            }
				
				
				        }
				    }
				
				    GameEngine.Instance.CallBackFunction(response);
				}
				
				[OneWay]
				public void OurRemoteAsyncCallBack_NewForumThread(IAsyncResult ar)
				{
				    RemoteAsyncDelegate_NewForumThread remoteDel = (RemoteAsyncDelegate_NewForumThread)((AsyncResult)ar).AsyncDelegate;
				
				    try
				    {
				        storeRPCresult(ar, remoteDel.EndInvoke(ar));
				    }
				    catch (Exception ex)
				    {
				        NewForumThread_ReturnType dummy = new NewForumThread_ReturnType();
				        manageRemoteExpection(ar, dummy, ex);
				    }
				}
				
				public void set_PostToForumThread_UserCallBack(PostToForumThread_UserCallBack callback)  { postToForumThread_UserCallBack = callback; }

				/// <summary>
				/// threadID comes before forumID here, the reverse of GetForumThread.
				/// </summary>
				public void PostToForumThread(long threadID, long forumID, string text)
				{
				    // Instantiate handler delegate to talk to the graphical portion of the game
				    Object[] param = new Object[] { UserID, SessionID, threadID, forumID, text };
				
				
				    RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "PostToForumThread", param, new WebRequestDelegate(this.PostToForumThreadUnityCallback));
				}
				
				/// <summary>
				/// This callback has no error-code branch, so every non-null result, failed or not,
				/// goes straight to postToForumThread_UserCallBack.
				/// </summary>
				private void PostToForumThreadUnityCallback(Response response)
				{
				    if (postToForumThread_UserCallBack != null)
				    {
				        if (response.status == 200)
				        {
				            PostToForumThread_ReturnType results = (PostToForumThread_ReturnType)response.ReturnedObject;
				
				            if (UnityEndOfTheWorldHandler(results)) return;
				
				            if (isDataNotNull(results))
				            {
				                postToForumThread_UserCallBack(results);
				            }
				        }
				    }
				
				    GameEngine.Instance.CallBackFunction(response);
				}
				
				[OneWay]
				public void OurRemoteAsyncCallBack_PostToForumThread(IAsyncResult ar)
				{
				    // Records either the post reply or an empty PostToForumThread_ReturnType
				    // together with the exception, like the other completions.
				    RemoteAsyncDelegate_PostToForumThread remoteDel = (RemoteAsyncDelegate_PostToForumThread)((AsyncResult)ar).AsyncDelegate;
				
				    try
				    {
				        storeRPCresult(ar, remoteDel.EndInvoke(ar));
				    }
				    catch (Exception ex)
				    {
				        PostToForumThread_ReturnType dummy = new PostToForumThread_ReturnType();
				        manageRemoteExpection(ar, dummy, ex);
				    }
				}
				
				/// <summary>
				/// Only the setter for the GiveForumAccess callback appears in this group. It
				/// stores the handler the same way as the other setters.
				/// </summary>
				public void set_GiveForumAccess_UserCallBack(GiveForumAccess_UserCallBack callback)  { giveForumAccess_UserCallBack = callback; }
        #endregion
    }
}
