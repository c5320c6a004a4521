using UnityEngine;
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using WelneVan.Unity.HTTP;
using Kingdoms.Unity.Helper;
using System.Collections.Generic;


namespace Kingdoms
{
    public partial class RemoteServices
    {
        // ---------------------------------
        // GetCastle
        // ---------------------------------

        // response for non-threaded, basic RPC — OneWay means you don't care about the response
        [System.Runtime.Remoting.Messaging.OneWayAttribute]
        public void OurRemoteAsyncCallBack_GetCastle( IAsyncResult ar ) { // the C# style DELEGATE for the interface
            // The IAsyncResult must be the AsyncResult made by BeginInvoke on this delegate type,
            // or this cast throws outside the try below.
            RemoteAsyncDelegate_GetCastle del = (RemoteAsyncDelegate_GetCastle)((AsyncResult)ar).AsyncDelegate;
            try { // put result into the queue
                // EndInvoke rethrows any exception raised by the remote call, which lands in the
                // catch rather than escaping this one-way callback.
                storeRPCresult( ar, del.EndInvoke( ar ) );
            } catch ( System.Exception e ) { // an exception happened

                // give it something to return!
                CommonTypes.GetCastle_ReturnType returnObject = new CommonTypes.GetCastle_ReturnType();

                // manage it for me..
                manageRemoteExpection( ar, returnObject, e );

            }// exception

        }// OurRemoteAsyncCallBack_GetCastle


        // ----------------
        // AddCastleElement (Reinforcements / Regular)
        // ----------------

        public void set_AddCastleElement_UserCallBack( AddCastleElement_UserCallBack callback ) {
            // A single delegate is stored and replaces any earlier one. Passing null stops
            // delivery to the screen, but replies still go to GameEngine.
            addCastleElement_UserCallBack = callback;
        }// set_OurRemoteRPC_UserCallBack
        
        /// <summary>
        /// This is a single regular element, with no reinforcement flags and no list data.
        /// </summary>
        public void AddCastleElement(int villageID, int elementType, int x, int y, long clientElementNumber   ) {
            AddCastleElement(villageID, elementType, x, y, clientElementNumber, false, false, null, null, null);
        }// AddCastleElement

        /// <summary>
        /// The vassalReinforcement flag is always false from this overload.
        /// </summary>
        public void AddCastleElement(int villageID, int elementType, int x, int y, long clientElementNumber, bool reinforcement ) {
            AddCastleElement(villageID, elementType, x, y, clientElementNumber, reinforcement, false, null, null, null);
        }// AddCastleElement -- With Reinforcements

        /// <summary>
        /// List placement sends elementType 0, position 0,0 and clientElementNumber -1. The grid in
        /// elementList carries the content, so the single-element slots are placeholders.
        /// </summary>
        public void AddCastleElementList( int villageID, byte[,] elementList ) {
            AddCastleElement( villageID, 0, 0, 0, -1, false, false, elementList, null, null );
        }// AddCastleElement -- ElementList

        /// <summary>
        /// This is the same as the overload above, plus troops to delete and to move in the same
        /// request. Either array may be null and becomes empty.
        /// </summary>
        public void AddCastleElementList( int villageID, byte[,] elementList, long[] troopsToDelete, CommonTypes.MoveElementData[] troopsToMove ) {
            AddCastleElement( villageID, 0, 0, 0, -1, false, false, elementList, troopsToDelete, troopsToMove );
        }// AddCastleElement -- ElementList

        /// <summary>
        /// Every AddCastleElement variant ends here or sends the same 14-slot list. The server
        /// reads the slots by position, so the order below must not change and no slot may be
        /// dropped, even when unused.
        /// </summary>
        public void AddCastleElement(int villageID, int elementType, int x, int y, long clientElementNumber, bool reinforcement, bool vassalReinforcement, byte[,] elementList, long[] troopsToDelete, CommonTypes.MoveElementData[] troopsToMove) {
            // maybe null..
            if (troopsToDelete == null) {
                // A null array is replaced by an empty one, so slots 12 and 13 always hold an
                // array on this path.
                troopsToDelete = new long[0];
            }
            if (troopsToMove == null) {
                troopsToMove = new CommonTypes.MoveElementData[0];
            }
            // Slots 7 and 8 are -1 here because only AddCastleWallElement sends real wall
            // coordinates. For example, a tower at x=5, y=9 goes out with xPos=-1, yPos=-1.
            object[] paramList = new object[] {
                UserID, // 0 userID
                SessionID, // 1 sessionID
                villageID, // 2 villageID
                elementType ,//3 elementType
                x, //4 x
                y,//5 y
                clientElementNumber, //6 clientElementNumber
                -1, //7 xPos
                -1, //8 yPos
                reinforcement, //9
                vassalReinforcement,  // 10 vassalReinforcement
                elementList,// 11 elementList
                troopsToDelete,  // 12 troopsToDelete
                troopsToMove // 13 troopsToMove
            };// paramList
            RPCGlobals.HTTP.beginRPC( URL_WEBSERVER, "AddCastleElement", paramList, new WebRequestDelegate(AddCastleElementUnityCallback)); //delegate to an objects not a delegate creator       
            
        }// AddCastleElement -- with reinforcement..
        
        
        /// <summary>
        /// This sends the same method name and slot layout as AddCastleElement, but puts
        /// wallX/wallY into slots 7 and 8 and sends null in slots 11 to 13 rather than empty
        /// arrays.
        /// </summary>
        public void AddCastleWallElement(int villageID, int elementType, int x, int y, long clientElementNumber, int wallX, int wallY ) {
            object[] paramList = new object[] {
                UserID, // 0 userID
                SessionID, // 1 sessionID
                villageID, // 2 villageID
                elementType ,//3 elementType
                x, //4 x
                y,//5 y
                clientElementNumber, //6 clientElementNumber
                wallX, //7 xPos
                wallY, //8 yPos
                false, //9 reinforcement
                false, //10 vassalReinforcement
                null, //11 elementList
                null, //12 troopsToDelete
                null //13 troopsToMove
            };// paramList
            RPCGlobals.HTTP.beginRPC( URL_WEBSERVER, "AddCastleElement", paramList, new WebRequestDelegate(AddCastleElementUnityCallback)); //delegate to an objects not a delegate creator       
        }// AddCastleWallElement


        private void AddCastleElementUnityCallback(Response response ) {
            
            // The screen's callback runs only when one is registered and the HTTP status is
            // exactly 200. Any other status skips the typed reply, but the response still reaches
            // GameEngine below.
            if (addCastleElement_UserCallBack != null && response.status == 200) {
                // A direct cast, not "as": if ReturnedObject is some other type this throws
                // InvalidCastException, while a null ReturnedObject passes through as null and is
                // then filtered by isDataNotNull.
                CommonTypes.AddCastleElement_ReturnType returnObject = (CommonTypes.AddCastleElement_ReturnType)response.ReturnedObject;
                // When this check reports true the method returns at once, so
                // GameEngine.CallBackFunction is not called for this reply either. Keep this
                // return above the engine call only if that skip is intended.
                if (UnityEndOfTheWorldHandler(returnObject)) {
                    return;
                }

                // A reply that passes the check above but carries no data is not sent to the
                // screen, yet still goes on to GameEngine.
                if ( isDataNotNull(returnObject) ) {
                    addCastleElement_UserCallBack(returnObject);
                }// data
            }// callback

            // This is reached for non-200 replies and when no screen callback is registered, so
            // the central handler sees every response except those stopped by the check above.
            GameEngine.Instance.CallBackFunction(response); 
            
        }// AddCastleElementUnityCallback

     

        // response for non-threaded, basic RPC — OneWay means you don't care about the response
        [System.Runtime.Remoting.Messaging.OneWayAttribute]
        public void OurRemoteAsyncCallBack_AddCastleElement(IAsyncResult ar) {
            // As with GetCastle, the cast happens before the try, so a wrong IAsyncResult type is
            // not caught here.
            RemoteAsyncDelegate_AddCastleElement del = (RemoteAsyncDelegate_AddCastleElement)((AsyncResult)ar).AsyncDelegate;
            try { // put result into the queue
                // On failure an empty AddCastleElement_ReturnType is handed on with the exception,
                // so whoever reads the stored result still gets the expected type.
                storeRPCresult(ar, del.EndInvoke(ar));
            } catch (System.Exception e) { // an exception happened

                // give it something to return!
                CommonTypes.AddCastleElement_ReturnType returnObject = new CommonTypes.AddCastleElement_ReturnType();

                // manage it for me..
                manageRemoteExpection(ar, returnObject, e);

            }// exception

        }// OurRemoteAsyncCallBack_AddCastleElement


        // ----------------
        // DeleteCastleElement
        // -1 to CANCEL FIRST ELEMENT (elementId)
        // -51 to CANCEL ALL
        // -61 to CANCEL PITS
        // -71 to CANCEL MOAT
        // -81 to OIL POTS
        // ----------------
        public void set_DeleteCastleElement_UserCallBack( DeleteCastleElement_UserCallBack callback ) {
            // This replaces the previous delegate; delete replies for all delete variants go to
            // this one target.
            deleteCastleElement_UserCallBack = callback;
        }// set_OurRemoteRPC_UserCallBack


        /// <summary>
        /// A single element is named by slot 3 and the list in slot 4 is sent empty. The list
        /// overload below does the reverse, with -1 in slot 3.
        /// </summary>
        public void DeleteCastleElement(int villageID, long elementID) {
            List<long> empty = new List<long>();
            // Slot 3 is boxed as a long here because elementID is long. The other delete calls
            // cast their codes to long so that the slot keeps the same type on every call.
            object[] paramList = new object[] {
                UserID, // 0 userID
                SessionID, // 1 sessionID
                villageID, // 2 villageID
                elementID, //3 where to delete list
                empty
            };// paramList
            RPCGlobals.HTTP.beginRPC( URL_WEBSERVER, "DeleteCastleElement", paramList, new WebRequestDelegate(DeleteCastleElementUnityCallback)); //delegate to an objects not a delegate creator       

        }// DeleteCastleElement

        /// <summary>
        /// Slot 3 is fixed at -1, so the contents of elementList choose what is deleted. An empty
        /// list gives the same request as DeleteConstructingCastleElements.
        /// </summary>
        public void DeleteCastleElement(int villageID, List<long> elementList ) {
            
            // Without the (long) cast, -1 would be boxed as an int and the slot type would differ
            // from the single-element overload.
            object[] paramList = new object[] {
                UserID, // 0 userID
                SessionID, // 1 sessionID
                villageID, // 2 villageID
                (long)-1, //3 where to delete list
                elementList
            };// paramList
            RPCGlobals.HTTP.beginRPC( URL_WEBSERVER, "DeleteCastleElement", paramList, new WebRequestDelegate(DeleteCastleElementUnityCallback)); //delegate to an objects not a delegate creator       

        }// DeleteCastleElement


        /// <summary>
        /// This sends -1 with an empty list, the code the section header lists for cancelling the
        /// first element.
        /// </summary>
        public void DeleteConstructingCastleElements( int villageID ) {
            List<long> empty = new List<long>();

            object[] paramList = new object[] {
                UserID, // 0 userID
                SessionID, // 1 sessionID
                villageID, // 2 villageID
                (long)-1, //3 where to delete list
                empty
            };
            RPCGlobals.HTTP.beginRPC( URL_WEBSERVER, "DeleteCastleElement", paramList, new WebRequestDelegate( DeleteCastleElementUnityCallback ) );

        }// DeleteConstructingCastleElements

        /// <summary>
        /// The -51 code is listed in the section header as cancel all; the list stays empty.
        /// </summary>
        public void DeleteAllCastleElements( int villageID ) {
            List<long> empty = new List<long>();

            object[] paramList = new object[] {
                UserID, // 0 userID
                SessionID, // 1 sessionID
                villageID, // 2 villageID
                (long)-51, //51 where to delete list
                empty
            };
            RPCGlobals.HTTP.beginRPC( URL_WEBSERVER, "DeleteCastleElement", paramList, new WebRequestDelegate( DeleteCastleElementUnityCallback ) );

        }// DeleteAllCastleElements


        /// <summary>
        /// The -61 code is listed in the section header as the pits cancel.
        /// </summary>
        public void DeleteAllCastlePitsElements( int villageID ) {
            List<long> empty = new List<long>();

            object[] paramList = new object[] {
                UserID, // 0 userID
                SessionID, // 1 sessionID
                villageID, // 2 villageID
                (long)-61, //61 where to delete list
                empty
            };
            RPCGlobals.HTTP.beginRPC( URL_WEBSERVER, "DeleteCastleElement", paramList, new WebRequestDelegate( DeleteCastleElementUnityCallback ) );

        }// DeleteAllCastlePitsElements


        /// <summary>
        /// The -71 code is listed in the section header as the moat cancel.
        /// </summary>
        public void DeleteAllCastleMoatElements( int villageID ) {
            List<long> empty = new List<long>();

            object[] paramList = new object[] {
                UserID, // 0 userID
                SessionID, // 1 sessionID
                villageID, // 2 villageID
                (long)-71, //71 where to delete list
                empty
            };
            RPCGlobals.HTTP.beginRPC( URL_WEBSERVER, "DeleteCastleElement", paramList, new WebRequestDelegate( DeleteCastleElementUnityCallback ) );

        }// DeleteAllCastleMoatElements

        /// <summary>
        /// The -81 code is listed in the section header as the oil pots cancel.
        /// </summary>
        public void DeleteAllCastleOilPotsElements(int villageID) {
            List<long> empty = new List<long>();

            object[] paramList = new object[] {
                UserID, // 0 userID
                SessionID, // 1 sessionID
                villageID, // 2 villageID
                (long)-81, //81 where to delete list
                empty
            };
            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "DeleteCastleElement", paramList, new WebRequestDelegate(DeleteCastleElementUnityCallback));

        }// DeleteAllCastleOilPotsElements

        /// <summary>
        /// This is shared by every delete variant above, so the screen callback cannot tell from
        /// the call site which code was sent.
        /// </summary>
        private void DeleteCastleElementUnityCallback(Response response ) {
            
            if (deleteCastleElement_UserCallBack != null && response.status == 200) {
                CommonTypes.DeleteCastleElement_ReturnType returnObject = (CommonTypes.DeleteCastleElement_ReturnType)response.ReturnedObject;
                if (UnityEndOfTheWorldHandler(returnObject)) {
                    return;
                }

                if ( isDataNotNull(returnObject) ) {
                    deleteCastleElement_UserCallBack(returnObject);
                }// data
            }// callback

            GameEngine.Instance.CallBackFunction(response); 
            
        }// DeleteCastleElementUnityCallback
  
        

        // response for non-threaded, basic RPC — OneWay means you don't care about the response
        [System.Runtime.Remoting.Messaging.OneWayAttribute]
        public void OurRemoteAsyncCallBack_DeleteCastleElement(IAsyncResult ar) {
            // The cast sits outside the try; only EndInvoke failures reach the catch.
            RemoteAsyncDelegate_DeleteCastleElement del = (RemoteAsyncDelegate_DeleteCastleElement)((AsyncResult)ar).AsyncDelegate;
            try { // put result into the queue
                // A failed call stores an empty DeleteCastleElement_ReturnType together with the
                // exception, instead of no result.
                storeRPCresult(ar, del.EndInvoke(ar));
            } catch (System.Exception e) { // an exception happened

                // give it something to return!
                CommonTypes.DeleteCastleElement_ReturnType returnObject = new CommonTypes.DeleteCastleElement_ReturnType();

                // manage it for me..
                manageRemoteExpection(ar, returnObject, e);

            }// exception

        }// OurRemoteAsyncCallBack_DeleteCastleElement


        // -----------------------------------
        // ChangeCastleElementAggressiveDefender
        // -----------------------------------
        public void set_ChangeCastleElementAggressiveDefender_UserCallBack( ChangeCastleElementAggressiveDefender_UserCallBack callback ) {
            changeCastleElementAggressiveDefender_UserCallBack = callback;
        }// set_OurRemoteRPC_UserCallBack
        
        /// <summary>
        /// The same state is applied to every ID in the array. The array is sent as-is, so a null
        /// or empty array goes to the server unchanged.
        /// </summary>
        public void ChangeCastleElementAggressiveDefender( int villageID, long[] elementID, bool state ) {
            object[] paramList = new object[] {
                UserID, // 0 userID
                SessionID, // 1 sessionID
                villageID, // 2 villageID
                elementID,
                state
            };// paramList
            RPCGlobals.HTTP.beginRPC( URL_WEBSERVER, "ChangeCastleElementAggressiveDefender", paramList, new WebRequestDelegate(ChangeCastleElementAggressiveDefenderUnityCallback)); //delegate to an objects not a delegate creator       
            
        }// ChangeCastleElementAggressiveDefender
        
        
        private void ChangeCastleElementAggressiveDefenderUnityCallback(Response response ) {
            
            if (changeCastleElementAggressiveDefender_UserCallBack != null && response.status == 200) {
                CommonTypes.ChangeCastleElementAggressiveDefender_ReturnType returnObject = (CommonTypes.ChangeCastleElementAggressiveDefender_ReturnType)response.ReturnedObject;
                if (UnityEndOfTheWorldHandler(returnObject)) {
                    return;
                }

                if ( isDataNotNull(returnObject) ) {
                    changeCastleElementAggressiveDefender_UserCallBack(returnObject);
                }// data
            }// callback

            GameEngine.Instance.CallBackFunction(response); 
            
        }// ChangeCastleElementAggressiveDefenderUnityCallback

     

        // response for non-threaded, basic RPC — OneWay means you don't care about the response
        [System.Runtime.Remoting.Messaging.OneWayAttribute]
        public void OurRemoteAsyncCallBack_ChangeCastleElementAggressiveDefender(IAsyncResult ar) {
            RemoteAsyncDelegate_ChangeCastleElementAggressiveDefender del = (RemoteAsyncDelegate_ChangeCastleElementAggressiveDefender)((AsyncResult)ar).AsyncDelegate;
            try { // put result into the queue
                storeRPCresult(ar, del.EndInvoke(ar));
            } catch (System.Exception e) { // an exception happened

                // give it something to return!
                CommonTypes.ChangeCastleElementAggressiveDefender_ReturnType returnObject = new CommonTypes.ChangeCastleElementAggressiveDefender_ReturnType();

                // manage it for me..
                manageRemoteExpection(ar, returnObject, e);

            }// exception

        }// OurRemoteAsyncCallBack_ChangeCastleElementAggressiveDefender


        // -----------------------------------
        // AutoRepairCastle
        // -----------------------------------
        public void set_AutoRepairCastle_UserCallBack( AutoRepairCastle_UserCallBack callback ) {
            autoRepairCastle_UserCallBack = callback;
        }// set_OurRemoteRPC_UserCallBack
        
        /// <summary>
        /// Only the village is sent, and the reply shape comes from AutoRepairCastle_ReturnType.
        /// </summary>
        public void AutoRepairCastle( int villageID ) {
            object[] paramList = new object[] {
                UserID, // 0 userID
                SessionID, // 1 sessionID
                villageID // 2 villageID
            };// paramList
            RPCGlobals.HTTP.beginRPC( URL_WEBSERVER, "AutoRepairCastle", paramList, new WebRequestDelegate(AutoRepairCastleUnityCallback)); //delegate to an objects not a delegate creator       
            
        }// AutoRepairCastle
        
        
        private void AutoRepairCastleUnityCallback(Response response ) {
            
            if (autoRepairCastle_UserCallBack != null && response.status == 200) {
                CommonTypes.AutoRepairCastle_ReturnType returnObject = (CommonTypes.AutoRepairCastle_ReturnType)response.ReturnedObject;
                if (UnityEndOfTheWorldHandler(returnObject)) {
                    return;
                }

                if ( isDataNotNull(returnObject) ) {
                    autoRepairCastle_UserCallBack(returnObject);
                }// data
            }// callback
            
            GameEngine.Instance.CallBackFunction(response); 
            
        }// AutoRepairCastleUnityCallback

     

        // response for non-threaded, basic RPC — OneWay means you don't care about the response
        [System.Runtime.Remoting.Messaging.OneWayAttribute]
        public void OurRemoteAsyncCallBack_AutoRepairCastle(IAsyncResult ar) {
            RemoteAsyncDelegate_AutoRepairCastle del = (RemoteAsyncDelegate_AutoRepairCastle)((AsyncResult)ar).AsyncDelegate;
            try { // put result into the queue
                storeRPCresult(ar, del.EndInvoke(ar));
            } catch (System.Exception e) { // an exception happened

                // give it something to return!
                CommonTypes.AutoRepairCastle_ReturnType returnObject = new CommonTypes.AutoRepairCastle_ReturnType();

                // manage it for me..
                manageRemoteExpection(ar, returnObject, e);

            }// exception

        }// OurRemoteAsyncCallBack_AutoRepairCastle


        // -----------------------------------
        // MemorizeCastleTroops
        // -----------------------------------
        public void set_MemorizeCastleTroops_UserCallBack( MemorizeCastleTroops_UserCallBack callback ) {
            memorizeCastleTroops_UserCallBack = callback;
        }// set_OurRemoteRPC_UserCallBack
        
        /// <summary>
        /// This sends only user, session and village, the same layout as RestoreCastleTroops.
        /// </summary>
        public void MemorizeCastleTroops( int villageID ) {
            object[] paramList = new object[] {
                UserID, // 0 userID
                SessionID, // 1 sessionID
                villageID // 2 villageID
            };// paramList
            RPCGlobals.HTTP.beginRPC( URL_WEBSERVER, "MemorizeCastleTroops", paramList, new WebRequestDelegate(MemorizeCastleTroopsUnityCallback)); //delegate to an objects not a delegate creator       
            
        }// MemorizeCastleTroops
        
        
        private void MemorizeCastleTroopsUnityCallback(Response response ) {
            
            if (memorizeCastleTroops_UserCallBack != null && response.status == 200) {
                CommonTypes.MemorizeCastleTroops_ReturnType returnObject = (CommonTypes.MemorizeCastleTroops_ReturnType)response.ReturnedObject;
                if (UnityEndOfTheWorldHandler(returnObject)) {
                    return;
                }

                if ( isDataNotNull(returnObject) ) {
                    memorizeCastleTroops_UserCallBack(returnObject);
                }// data
            }// callback

            GameEngine.Instance.CallBackFunction(response); 
            
        }// MemorizeCastleTroopsUnityCallback

     

        // response for non-threaded, basic RPC — OneWay means you don't care about the response
        [System.Runtime.Remoting.Messaging.OneWayAttribute]
        public void OurRemoteAsyncCallBack_MemorizeCastleTroops(IAsyncResult ar) {
            RemoteAsyncDelegate_MemorizeCastleTroops del = (RemoteAsyncDelegate_MemorizeCastleTroops)((AsyncResult)ar).AsyncDelegate;
            try { // put result into the queue
                storeRPCresult(ar, del.EndInvoke(ar));
            } catch (System.Exception e) { // an exception happened

                // give it something to return!
                CommonTypes.MemorizeCastleTroops_ReturnType returnObject = new CommonTypes.MemorizeCastleTroops_ReturnType();

                // manage it for me..
                manageRemoteExpection(ar, returnObject, e);

            }// exception

        }// OurRemoteAsyncCallBack_MemorizeCastleTroops

  
  
        // -----------------------------------
        // RestoreCastleTroops
        // -----------------------------------
        public void set_RestoreCastleTroops_UserCallBack( RestoreCastleTroops_UserCallBack callback ) {
            restoreCastleTroops_UserCallBack = callback;
        }// set_OurRemoteRPC_UserCallBack
        
        /// <summary>
        /// This uses the same three-slot layout as MemorizeCastleTroops, differing only in the
        /// method name and callback.
        /// </summary>
        public void RestoreCastleTroops( int villageID ) {
            object[] paramList = new object[] {
                UserID, // 0 userID
                SessionID, // 1 sessionID
                villageID // 2 villageID
            };// paramList
            RPCGlobals.HTTP.beginRPC( URL_WEBSERVER, "RestoreCastleTroops", paramList, new WebRequestDelegate(RestoreCastleTroopsUnityCallback)); //delegate to an objects not a delegate creator       
            
        }// RestoreCastleTroops
        
        
        private void RestoreCastleTroopsUnityCallback(Response response ) {
            
            if (restoreCastleTroops_UserCallBack != null && response.status == 200) {
                CommonTypes.RestoreCastleTroops_ReturnType returnObject = (CommonTypes.RestoreCastleTroops_ReturnType)response.ReturnedObject;
                if (UnityEndOfTheWorldHandler(returnObject)) {
                    return;
                }

                if ( isDataNotNull(returnObject) ) {
                    restoreCastleTroops_UserCallBack(returnObject);
                }// data
            }// callback

            GameEngine.Instance.CallBackFunction(response); 
            
        }// RestoreCastleTroopsUnityCallback

     

        // response for non-threaded, basic RPC — OneWay means you don't care about the response
        [System.Runtime.Remoting.Messaging.OneWayAttribute]
        public void OurRemoteAsyncCallBack_RestoreCastleTroops(IAsyncResult ar) {
            RemoteAsyncDelegate_RestoreCastleTroops del = (RemoteAsyncDelegate_RestoreCastleTroops)((AsyncResult)ar).AsyncDelegate;
            try { // put result into the queue
                storeRPCresult(ar, del.EndInvoke(ar));
            } catch (System.Exception e) { // an exception happened

                // give it something to return!
                CommonTypes.RestoreCastleTroops_ReturnType returnObject = new CommonTypes.RestoreCastleTroops_ReturnType();

                // manage it for me..
                manageRemoteExpection(ar, returnObject, e);

            }// exception

        }// OurRemoteAsyncCallBack_RestoreCastleTroops


        // ----------------
        // CheatAddTroops
        // ----------------
        public void set_CheatAddTroops_UserCallBack( CheatAddTroops_UserCallBack callback ) {
            cheatAddTroops_UserCallBack = callback;
        }// set_OurRemoteRPC_UserCallBack
        
        
        /// <summary>
        /// The troop type and count are passed through unchecked; any limits are left to the
        /// server.
        /// </summary>
        public void CheatAddTroops( int villageID, int troopsType, int numTroops ) {
            object[] paramList = new object[] {
                UserID, // 0 userID
                SessionID, // 1 sessionID
                villageID, // 2 villageID
                troopsType ,//3 troopsType
                numTroops
            };// paramList
            RPCGlobals.HTTP.beginRPC( URL_WEBSERVER, "CheatAddTroops", paramList, new WebRequestDelegate(CheatAddTroopsUnityCallback)); //delegate to an objects not a delegate creator       
            
        }// CheatAddTroops

        
        
        private void CheatAddTroopsUnityCallback(Response response ) {
            
            if (cheatAddTroops_UserCallBack != null && response.status == 200) {
                CommonTypes.CheatAddTroops_ReturnType returnObject = (CommonTypes.CheatAddTroops_ReturnType)response.ReturnedObject;
                if (UnityEndOfTheWorldHandler(returnObject)) {
                    return;
                }

                if ( isDataNotNull(returnObject) ) {
                    cheatAddTroops_UserCallBack(returnObject);
                }// data
            }// callback

            GameEngine.Instance.CallBackFunction(response); 
            
        }// CheatAddTroopsUnityCallback

     

        // response for non-threaded, basic RPC — OneWay means you don't care about the response
        [System.Runtime.Remoting.Messaging.OneWayAttribute]
        public void OurRemoteAsyncCallBack_CheatAddTroops(IAsyncResult ar) {
            RemoteAsyncDelegate_CheatAddTroops del = (RemoteAsyncDelegate_CheatAddTroops)((AsyncResult)ar).AsyncDelegate;
            try { // put result into the queue
                storeRPCresult(ar, del.EndInvoke(ar));
            } catch (System.Exception e) { // an exception happened

                // give it something to return!
                CommonTypes.CheatAddTroops_ReturnType returnObject = new CommonTypes.CheatAddTroops_ReturnType();

                // manage it for me..
                manageRemoteExpection(ar, returnObject, e);

            }// exception

        }// OurRemoteAsyncCallBack_CheatAddTroops



        // ----------------
        // LaunchCastleAttack
        // ----------------
        public void set_LaunchCastleAttack_UserCallBack( LaunchCastleAttack_UserCallBack callback ) {
            launchCastleAttack_UserCallBack = callback;
        }// set_OurRemoteRPC_UserCallBack
        
  
        /// <summary>
        /// The parameter order differs from the wire order. Source comes before target in this
        /// signature, but slot 3 is target and slot 4 is source. Swapping these arguments would
        /// send the attack the other way.
        /// </summary>
        public void LaunchCastleAttack(  int parentOfAttackingVillageID, int sourceVillageID, int targetVillageID, byte[] troopMap, int numPeasants, int numArchers, int numPikemen, int numSwordsmen, int numCatapults, int attackType, int pillagePercent, int CaptainsCommand, int numCaptains) {
            // The slots run 2 to 14 by position on the server side. CaptainsCommand and
            // numCaptains are the last two, so any new field must keep them at 13 and 14 or the
            // server must change in step.
            object[] paramList = new object[] {
                UserID, // 0 userID
                SessionID, // 1 sessionID
                parentOfAttackingVillageID,// 2 parentOfAttackingVillageID
                targetVillageID, //3 target ID
                sourceVillageID, // 4 source ID
                troopMap, // 5 TroopMap
                numPeasants, // 6
                numArchers, // 7
                numPikemen, // 8
                numSwordsmen, // 9
                numCatapults, // 10
                attackType, // 11
                pillagePercent,// 12
                CaptainsCommand, // 13 <<< Captains Command temporaliry set by the AttackConfirmation HUD >>>
                numCaptains // 14
            }; 
            RPCGlobals.HTTP.beginRPC( URL_WEBSERVER, "LaunchCastleAttack", paramList, new WebRequestDelegate(LaunchCastleAttackUnityCallback)); //delegate to an objects not a delegate creator       
        }// LaunchCastleAttack


        
        private void LaunchCastleAttackUnityCallback(Response response ) {
            
            if (launchCastleAttack_UserCallBack != null && response.status == 200) {
                CommonTypes.LaunchCastleAttack_ReturnType returnObject = (CommonTypes.LaunchCastleAttack_ReturnType)response.ReturnedObject;
                if (UnityEndOfTheWorldHandler(returnObject)) {
                    return;
                }

                if ( isDataNotNull(returnObject) ) {
                    launchCastleAttack_UserCallBack(returnObject);
                }// data
            }// callback

            GameEngine.Instance.CallBackFunction(response); 
            
        }// LaunchCastleAttackUnityCallback



        // response for non-threaded, basic RPC — OneWay means you don't care about the response
        [System.Runtime.Remoting.Messaging.OneWayAttribute]
        public void OurRemoteAsyncCallBack_LaunchCastleAttack(IAsyncResult ar) {
            // A failed attack call stores an empty LaunchCastleAttack_ReturnType so the result
            // queue still gets a typed entry.
            RemoteAsyncDelegate_LaunchCastleAttack del = (RemoteAsyncDelegate_LaunchCastleAttack)((AsyncResult)ar).AsyncDelegate;
            try { // put result into the queue
                storeRPCresult(ar, del.EndInvoke(ar));
            } catch (System.Exception e) { // an exception happened

                // give it something to return!
                CommonTypes.LaunchCastleAttack_ReturnType returnObject = new CommonTypes.LaunchCastleAttack_ReturnType();

                // manage it for me..
                manageRemoteExpection(ar, returnObject, e);

            }// exception

        }// OurRemoteAsyncCallBack_LaunchCastleAttack
        

        // ----------------
        // SendScouts
        // ----------------
        public void set_SendScouts_UserCallBack(SendScouts_UserCallBack callback) {
            sendScouts_UserCallBack = callback;
        }// set_OurRemoteRPC_UserCallBack

        /// <summary>
        /// As in LaunchCastleAttack, the signature takes source first but slot 2 is target and slot
        /// 3 is source.
        /// </summary>
        public void SendScouts(int sourceVillageID, int targetVillageID, int numScouts) {
            object[] paramList = new object[] {
                UserID, // 0 userID
                SessionID, // 1 sessionID
                targetVillageID, //2 target ID
                sourceVillageID, //3 source ID
                numScouts
            };
            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "SendScouts", paramList, new WebRequestDelegate(SendScoutsUnityCallback)); //delegate to an objects not a delegate creator       
        }// SendScouts


        private void SendScoutsUnityCallback(Response response) {

            if (sendScouts_UserCallBack != null && response.status == 200) {
                CommonTypes.SendScouts_ReturnType returnObject = (CommonTypes.SendScouts_ReturnType)response.ReturnedObject;
                if (UnityEndOfTheWorldHandler(returnObject)) {
                    return;
                }

                if (isDataNotNull(returnObject)) {
                    sendScouts_UserCallBack(returnObject);
                }// data
            }// callback

            GameEngine.Instance.CallBackFunction(response);

        }// SendScoutsUnityCallback
        


        // response for non-threaded, basic RPC — OneWay means you don't care about the response
        [System.Runtime.Remoting.Messaging.OneWayAttribute]
        public void OurRemoteAsyncCallBack_SendScouts(IAsyncResult ar) {
            RemoteAsyncDelegate_SendScouts del = (RemoteAsyncDelegate_SendScouts)((AsyncResult)ar).AsyncDelegate;
            try { // put result into the queue
                storeRPCresult(ar, del.EndInvoke(ar));
            } catch (System.Exception e) { // an exception happened

                // give it something to return!
                CommonTypes.SendScouts_ReturnType returnObject = new CommonTypes.SendScouts_ReturnType();

                // manage it for me..
                manageRemoteExpection(ar, returnObject, e);

            }// exception

        }// OurRemoteAsyncCallBack_SendScouts



        // ----------------
        // CancelCastleAttack
        // ----------------
        public void set_CancelCastleAttack_UserCallBack( CancelCastleAttack_UserCallBack callback ) {
            cancelCastleAttack_UserCallBack = callback;
        }// set_OurRemoteRPC_UserCallBack

        /// <summary>
        /// Only the army ID is sent; the village is not part of this request.
        /// </summary>
        public void CancelCastleAttack( long armyID) {
            object[] paramList = new object[] {
                UserID, // 0 userID
                SessionID, // 1 sessionID
                armyID //2 army id
            }; 
            RPCGlobals.HTTP.beginRPC( URL_WEBSERVER, "CancelCastleAttack", paramList, new WebRequestDelegate(CancelCastleAttackUnityCallback)); 
        }// CancelCastleAttack


        
        private void CancelCastleAttackUnityCallback(Response response ) {
            
            if (cancelCastleAttack_UserCallBack != null && response.status == 200) {
                CommonTypes.CancelCastleAttack_ReturnType returnObject = (CommonTypes.CancelCastleAttack_ReturnType)response.ReturnedObject;
                if (UnityEndOfTheWorldHandler(returnObject)) {
                    return;
                }

                if ( isDataNotNull(returnObject) ) {
                    cancelCastleAttack_UserCallBack(returnObject);
                }// data
            }// callback

            GameEngine.Instance.CallBackFunction(response); 
            
        }// CancelCastleAttackUnityCallback



        // response for non-threaded, basic RPC — OneWay means you don't care about the response
        [System.Runtime.Remoting.Messaging.OneWayAttribute]
        public void OurRemoteAsyncCallBack_CancelCastleAttack(IAsyncResult ar) {
            RemoteAsyncDelegate_CancelCastleAttack del = (RemoteAsyncDelegate_CancelCastleAttack)((AsyncResult)ar).AsyncDelegate;
            try { // put result into the queue
                storeRPCresult(ar, del.EndInvoke(ar));
            } catch (System.Exception e) { // an exception happened

                // give it something to return!
                CommonTypes.CancelCastleAttack_ReturnType returnObject = new CommonTypes.CancelCastleAttack_ReturnType();

                // manage it for me..
                manageRemoteExpection(ar, returnObject, e);

            }// exception

        }// OurRemoteAsyncCallBack_CancelCastleAttack
        


        // ----------------
        // SendReinforcements
        // ----------------
        public void set_SendReinforcements_UserCallBack( SendReinforcements_UserCallBack callback ) {
            sendReinforcements_UserCallBack = callback;
        }// set_OurRemoteRPC_UserCallBack

        /// <summary>
        /// Unlike attacks and scouts, reinforcements go out source first (slot 2), then target
        /// (slot 3).
        /// </summary>
        public void SendReinforcements( int sourceVillageID, int targetVillageID, int numPeasants, int numArchers, int numPikemen, int numSwordsmen, int numCatapults) {
            object[] paramList = new object[] {
                UserID, // 0 userID
                SessionID, // 1 sessionID
                sourceVillageID, //2 source ID
                targetVillageID, // 3 target ID
                numPeasants, // 4
                numArchers, // 5
                numPikemen, // 6
                numSwordsmen, // 7
                numCatapults // 8
            };
            RPCGlobals.HTTP.beginRPC( URL_WEBSERVER, "SendReinforcements", paramList, new WebRequestDelegate(SendReinforcementsUnityCallback)); //delegate to an objects not a delegate creator       
        }// SendReinforcements


        
        private void SendReinforcementsUnityCallback(Response response ) {
            
            if (sendReinforcements_UserCallBack != null && response.status == 200) {
                CommonTypes.SendReinforcements_ReturnType returnObject = (CommonTypes.SendReinforcements_ReturnType)response.ReturnedObject;
                if (UnityEndOfTheWorldHandler(returnObject)) {
                    return;
                }

                if ( isDataNotNull(returnObject) ) {
                    sendReinforcements_UserCallBack(returnObject);
                }// data
            }// callback

            GameEngine.Instance.CallBackFunction(response); 
            
        }// SendReinforcementsUnityCallback



        // response for non-threaded, basic RPC — OneWay means you don't care about the response
        [System.Runtime.Remoting.Messaging.OneWayAttribute]
        public void OurRemoteAsyncCallBack_SendReinforcements(IAsyncResult ar) {
            RemoteAsyncDelegate_SendReinforcements del = (RemoteAsyncDelegate_SendReinforcements)((AsyncResult)ar).AsyncDelegate;
            try { // put result into the queue
                storeRPCresult(ar, del.EndInvoke(ar));
            } catch (System.Exception e) { // an exception happened

                // give it something to return!
                CommonTypes.SendReinforcements_ReturnType returnObject = new CommonTypes.SendReinforcements_ReturnType();

                // manage it for me..
                manageRemoteExpection(ar, returnObject, e);

            }// exception

        }// OurRemoteAsyncCallBack_SendReinforcements
        

        // ----------------
        // ReturnReinforcements
        // ----------------
        public void set_ReturnReinforcements_UserCallBack( ReturnReinforcements_UserCallBack callback ) {
            returnReinforcements_UserCallBack = callback;
        }// set_OurRemoteRPC_UserCallBack

        // called by UI
        public void ReturnReinforcements(long reinforcementID) {
            // return all
            object[] paramList = new object[] {
                UserID, // 0 userID
                SessionID, // 1 sessionID
                reinforcementID, //2 reinforcement ID
                -1, // 3 peasants
                -1, // 4 archers
                -1, // 5 pikemen
                -1, // 6 swordsmen
                -1 // 7 catapults
            };
            RPCGlobals.HTTP.beginRPC( URL_WEBSERVER, "ReturnReinforcements", paramList, new WebRequestDelegate(ReturnReinforcementsUnityCallback)); //delegate to an objects not a delegate creator       
        }// ReturnReinforcements
        
        // called by UI
        public void ReturnReinforcements(long reinforcementID, int numPeasants, int numArchers, int numPikemen, int numSwordsmen, int numCatapults) {
            object[] paramList = new object[] {
                UserID, // 0 userID
                SessionID, // 1 sessionID
                reinforcementID, //2 reinforcement ID
                numPeasants, // 3
                numArchers, // 4
                numPikemen, // 5
                numSwordsmen, // 6
                numCatapults // 7
            };
            RPCGlobals.HTTP.beginRPC( URL_WEBSERVER, "ReturnReinforcements", paramList, new WebRequestDelegate(ReturnReinforcementsUnityCallback)); //delegate to an objects not a delegate creator       
       
        }// ReturnReinforcements


        
        private void ReturnReinforcementsUnityCallback(Response response ) {
            
            if (returnReinforcements_UserCallBack != null && response.status == 200) {
                CommonTypes.ReturnReinforcements_ReturnType returnObject = (CommonTypes.ReturnReinforcements_ReturnType)response.ReturnedObject;
                if (UnityEndOfTheWorldHandler(returnObject)) {
                    return;
                }

                if ( isDataNotNull(returnObject) ) {
                    returnReinforcements_UserCallBack(returnObject);
                }// data
            }// callback

            GameEngine.Instance.CallBackFunction(response); 
            
        }// ReturnReinforcementsUnityCallback



        // response for non-threaded, basic RPC — OneWay means you don't care about the response
        [System.Runtime.Remoting.Messaging.OneWayAttribute]
        public void OurRemoteAsyncCallBack_ReturnReinforcements(IAsyncResult ar) {
            RemoteAsyncDelegate_ReturnReinforcements del = (RemoteAsyncDelegate_ReturnReinforcements)((AsyncResult)ar).AsyncDelegate;
            try { // put result into the queue
                storeRPCresult(ar, del.EndInvoke(ar));
            } catch (System.Exception e) { // an exception happened

                // give it something to return!
                CommonTypes.ReturnReinforcements_ReturnType returnObject = new CommonTypes.ReturnReinforcements_ReturnType();

                // manage it for me..
                manageRemoteExpection(ar, returnObject, e);

            }// exception

        }// OurRemoteAsyncCallBack_ReturnReinforcements
        

        // ----------------
        // SendMarketResources
        // ----------------
        public void set_SendMarketResources_UserCallBack( SendMarketResources_UserCallBack callback ) {
            sendMarketResources_UserCallBack = callback;
        }// set_OurRemoteRPC_UserCallBack

        /// <summary>
        /// The resource and amount are sent as given, with no check here for zero or negative
        /// amounts.
        /// </summary>
        public void SendMarketResources(int homeVillageID, int targetVillage, int resource, int amount ) {          
            // call it
            object[] paramList = new object[] {
                UserID, // 0 userID
                SessionID, // 1 sessionID
                homeVillageID,//2 homeVillageID
                targetVillage,//3 targetVillage,
                resource,//4 resource,
                amount//5 amount,
            };
            RPCGlobals.HTTP.beginRPC( URL_WEBSERVER, "SendMarketResources", paramList, new WebRequestDelegate(SendMarketResourcesUnityCallback)); //delegate to an objects not a delegate creator       

        }// SendMarketResources


        
        private void SendMarketResourcesUnityCallback(Response response ) {
            
            if (sendMarketResources_UserCallBack != null && response.status == 200) {
                CommonTypes.SendMarketResources_ReturnType returnObject = (CommonTypes.SendMarketResources_ReturnType)response.ReturnedObject;
                if (UnityEndOfTheWorldHandler(returnObject)) {
                    return;
                }

                if ( isDataNotNull(returnObject) ) {
                    sendMarketResources_UserCallBack(returnObject);
                }// data
            }// callback

            GameEngine.Instance.CallBackFunction(response); 
            
        }// SendMarketResourcesUnityCallback



        // response for non-threaded, basic RPC — OneWay means you don't care about the response
        [System.Runtime.Remoting.Messaging.OneWayAttribute]
        public void OurRemoteAsyncCallBack_SendMarketResources(IAsyncResult ar) {
            RemoteAsyncDelegate_SendMarketResources del = (RemoteAsyncDelegate_SendMarketResources)((AsyncResult)ar).AsyncDelegate;
            try { // put result into the queue
                storeRPCresult(ar, del.EndInvoke(ar));
            } catch (System.Exception e) { // an exception happened

                // give it something to return!
                CommonTypes.SendMarketResources_ReturnType returnObject = new CommonTypes.SendMarketResources_ReturnType();

                // manage it for me..
                manageRemoteExpection(ar, returnObject, e);

            }// exception

        }// OurRemoteAsyncCallBack_SendMarketResources


        // ----------------
        // GetUserTraders
        // ----------------
        public void set_GetUserTraders_UserCallBack( GetUserTraders_UserCallBack callback ) {
            getUserTraders_UserCallBack = callback;
        }// set_OurRemoteRPC_UserCallBack

        /// <summary>
        /// Without a village ID, slot 2 is sent as -1. Otherwise the request is the same as the
        /// villageID overload, and both replies go to the same callback.
        /// </summary>
        public void GetUserTraders() {
            // This pairs with the "Parsing users merchants" step in the reply handler, so the gap
            // between the two steps covers the round trip.
            LogHelper.ProfileStep("Requesting users merchants");
            object[] paramList = new object[] {
                UserID, // 0 userID
                SessionID, // 1 sessionID
                -1
            };
            RPCGlobals.HTTP.beginRPC( URL_WEBSERVER, "GetUserTraders", paramList, new WebRequestDelegate(GetUserTradersUnityCallback)); //delegate to an objects not a delegate creator       
        }// GetUserTraders

        public void GetUserTraders( int villageID ) {
            object[] paramList = new object[] {
                UserID, // 0 userID
                SessionID, // 1 sessionID
                villageID
            };
            RPCGlobals.HTTP.beginRPC( URL_WEBSERVER, "GetUserTraders", paramList, new WebRequestDelegate(GetUserTradersUnityCallback));     
        }// GetUserTraders

        private void GetUserTradersUnityCallback(Response response ) {
            // This step is logged before the status check, so it is recorded even for failed
            // replies.
            LogHelper.ProfileStep("Parsing users merchants");
            // GetUserTraders replies from both overloads arrive here. The screen callback needs a
            // registered delegate and status 200, and the early return below also skips
            // GameEngine.
            if (getUserTraders_UserCallBack != null && response.status == 200) {
                CommonTypes.GetUserTraders_ReturnType returnObject = (CommonTypes.GetUserTraders_ReturnType)response.ReturnedObject;
                if (UnityEndOfTheWorldHandler(returnObject)) {
                    return;
                }

                if ( isDataNotNull(returnObject) ) {
                    getUserTraders_UserCallBack(returnObject);
                }// data
            }// callback

            GameEngine.Instance.CallBackFunction(response); 
        }// GetUserTradersUnityCallback


    }// RemoteServices
}// Kingdoms
