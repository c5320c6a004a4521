/*
 * Sends trade, stock exchange, troop, rank, attack, village, research and vassal requests to the
 * game web server and routes each reply back to a stored handler. Each request method puts UserID
 * and SessionID ahead of its own arguments in an object array and starts an HTTP RPC named after a
 * server method, with a matching Unity callback bound to the reply. That callback passes a
 * status-200 result to the single handler set through the set_ method, after the
 * UnityEndOfTheWorldHandler and isDataNotNull checks, and then gives the raw response to
 * GameEngine.Instance.CallBackFunction. A handler has to be set before the reply arrives, or only
 * the engine sees it. The OurRemoteAsyncCallBack_ methods serve a separate delegate-based path:
 * they end the asynchronous call and store its result, or hand an empty return object and the
 * exception to manageRemoteExpection.
 */
using System;
using System.Runtime.Remoting.Messaging;
using WelneVan.Unity.HTTP;
using CommonTypes;
using Kingdoms.Unity.Helper;

namespace Kingdoms
{
    public partial class RemoteServices
    {
        #region GetUserTraders

        /// <summary>
        /// Completion handler for an asynchronous delegate call. OneWay lets a remoting caller go
        /// on without waiting for it to finish. The result is not returned: it is stored against
        /// the IAsyncResult so the code that began the call can pick it up by that handle.
        /// </summary>
        [OneWay()]
        public void OurRemoteAsyncCallBack_GetUserTraders(IAsyncResult ar)
        {
            // The cast to AsyncResult holds for handles produced by a delegate's BeginInvoke, and
            // AsyncDelegate is the instance that began the call, so its EndInvoke is the one that
            // can collect the result.
            RemoteServices.RemoteAsyncDelegate_GetUserTraders del = (RemoteServices.RemoteAsyncDelegate_GetUserTraders)((AsyncResult)ar).AsyncDelegate;
            // EndInvoke rethrows any exception raised during the call, so it must stay inside the
            // try for the failure branch to run.
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception exc)
            {
                // On failure a newly constructed object of this call's return type goes to
                // manageRemoteExpection with the exception and the handle, so the failure is
                // recorded against the same handle a success would have used.
                CommonTypes.GetUserTraders_ReturnType d = new CommonTypes.GetUserTraders_ReturnType();
                manageRemoteExpection(ar, d, exc);
            }
        }
        #endregion

        #region GetActiveTraders
        /// <summary>
        /// Assignment replaces any earlier handler rather than adding to it, so only the last one
        /// set is called. Setting null stops delivery to a handler, but the engine still receives
        /// every response.
        /// </summary>
        public void set_GetActiveTraders_UserCallBack(GetActiveTraders_UserCallBack callback)
        {
            getActiveTraders_UserCallBack = callback;
        }

        /// <summary>
        /// lastTime follows the session pair as the third array element. The reply is handled later
        /// by GetActiveTradersUnityCallback, not by this method, which returns as soon as the
        /// request has started.
        /// </summary>
        public void GetActiveTraders(DateTime lastTime)
        {
            // Marks the start of the request in the profiling log; the matching parse step is
            // logged in the reply callback, so the gap between the two covers the round trip.
            LogHelper.ProfileStep("Requesting active merchants");

            object[] param = { UserID, SessionID, lastTime };

            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetActiveTraders", param, new WebRequestDelegate(GetActiveTradersUnityCallback));
        }

        /// <summary>
        /// Runs when the HTTP reply arrives. The typed result reaches the handler only when a
        /// handler is set and the status is 200. With any other status, or with no handler, the
        /// method skips straight to the engine call at the end.
        /// </summary>
        private void GetActiveTradersUnityCallback(Response response)
        {
            if (getActiveTraders_UserCallBack != null && response.status == 200)
            {
                Kingdoms.Unity.Helper.LogHelper.ProfileStep("Parsing active merchants");

                // This is a direct cast, so a ReturnedObject of any other type throws
                // InvalidCastException here. A null ReturnedObject passes the cast as null and is
                // left to the checks that follow.
                CommonTypes.GetActiveTraders_ReturnType ret = (CommonTypes.GetActiveTraders_ReturnType)response.ReturnedObject;

                // When UnityEndOfTheWorldHandler reports true, the method returns at once, so
                // neither the handler nor GameEngine.Instance.CallBackFunction sees this response.
                if (UnityEndOfTheWorldHandler(ret)) return;

                // isDataNotNull screens the result before the handler is called. If it fails, the
                // handler is skipped but execution still falls through to the engine call.
                if (isDataNotNull(ret))
                {
                    getActiveTraders_UserCallBack((CommonTypes.GetActiveTraders_ReturnType)ret);
                }
            }

            // Reached on every path except the early return above, so the engine gets the response
            // after the handler has run, including for failed statuses.
            GameEngine.Instance.CallBackFunction(response);
        }

        [OneWay()]
        public void OurRemoteAsyncCallBack_GetActiveTraders(IAsyncResult ar)
        {
            RemoteServices.RemoteAsyncDelegate_GetActiveTraders del = (RemoteServices.RemoteAsyncDelegate_GetActiveTraders)((AsyncResult)ar).AsyncDelegate;
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception exc)
            {
                CommonTypes.GetActiveTraders_ReturnType d = new CommonTypes.GetActiveTraders_ReturnType();
                manageRemoteExpection(ar, d, exc);
            }
        }
        #endregion

        #region GetStockExchangeData

        /// <summary>
        /// Holds the one handler that receives results from both the plain and the premium stock
        /// exchange requests.
        /// </summary>
        public void set_GetStockExchangeData_UserCallBack(GetStockExchangeData_UserCallBack callback)
        {
            getStockExchangeData_UserCallBack = callback;
        }

        /// <summary>
        /// The fourth element is the caller's stockExchange flag, and an empty int array fills the
        /// fifth slot. This keeps the same five-argument shape that GetStockExchangePremiumData
        /// sends to the same server method.
        /// </summary>
        public void GetStockExchangeData(int villageID, bool stockExchange)
        {
            object[] param = { UserID, SessionID, villageID, stockExchange, new int[0] };

            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetStockExchangeData", param, new WebRequestDelegate(GetStockExchangeDataUnityCallback));
        }

        /// <summary>
        /// Uses the same server method and reply callback as GetStockExchangeData, but the flag is
        /// fixed to true and the caller's closeVillages array takes the fifth slot. Replies from
        /// both variants reach the same handler.
        /// </summary>
        public void GetStockExchangePremiumData(int villageID, int[] closeVillages)
        {
            object[] param = { UserID, SessionID, villageID, true, closeVillages};

            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetStockExchangeData", param, new WebRequestDelegate(GetStockExchangeDataUnityCallback));
        }

        /// <summary>
        /// Shared reply path for both stock exchange requests. It follows the same status,
        /// end-of-world and null checks as the other callbacks before forwarding to the engine.
        /// </summary>
        private void GetStockExchangeDataUnityCallback(Response response)
        {
            if (getStockExchangeData_UserCallBack != null && response.status == 200)
            {
                CommonTypes.GetStockExchangeData_ReturnType ret = (CommonTypes.GetStockExchangeData_ReturnType)response.ReturnedObject;

                // A true result ends the method here, and the engine call below is skipped as
                // well.
                if (UnityEndOfTheWorldHandler(ret)) return;

                if (isDataNotNull(ret))
                {
                    getStockExchangeData_UserCallBack((CommonTypes.GetStockExchangeData_ReturnType)ret);
                }
            }

           // Runs for non-200 replies too, so the engine can react to failed stock exchange
           // requests even when no handler is set.
           GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Delegate-path completion for stock exchange data. It mirrors the other
        /// OurRemoteAsyncCallBack_ methods and stores the result against ar.
        /// </summary>
        [OneWay()]
        public void OurRemoteAsyncCallBack_GetStockExchangeData(IAsyncResult ar)
        {
            RemoteServices.RemoteAsyncDelegate_GetStockExchangeData del = (RemoteServices.RemoteAsyncDelegate_GetStockExchangeData)((AsyncResult)ar).AsyncDelegate;
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception exc)
            {
                CommonTypes.GetStockExchangeData_ReturnType d = new CommonTypes.GetStockExchangeData_ReturnType();
                manageRemoteExpection(ar, d, exc);
            }
        }

        #endregion

        #region StockExchangeTrade

        /// <summary>
        /// Single-slot setter; a second call overwrites the first handler.
        /// </summary>
        public void set_StockExchangeTrade_UserCallBack(StockExchangeTrade_UserCallBack callback)
        {
            stockExchangeTrade_UserCallBack = callback;
        }

        /// <summary>
        /// Arguments follow the session pair in the order villageID, targetExchange, resource,
        /// amount, buy. The array is positional, so reordering it changes what the server receives.
        /// No range check is made on amount here.
        /// </summary>
        public void StockExchangeTrade(int villageID, int targetExchange, int resource, int amount, bool buy)
        {
            object[] param = { UserID, SessionID, villageID, targetExchange, resource, amount, buy };

            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "StockExchangeTrade", param, new WebRequestDelegate(StockExchangeTradeUnityCallback));
        }

        /// <summary>
        /// Trade replies are handled only if a handler exists and the status is 200; otherwise only
        /// the engine is told.
        /// </summary>
        private void StockExchangeTradeUnityCallback(Response response)
        {
            if (stockExchangeTrade_UserCallBack != null && response.status == 200)
            {
                CommonTypes.StockExchangeTrade_ReturnType ret = (CommonTypes.StockExchangeTrade_ReturnType)response.ReturnedObject;

                // If the end-of-world check reports true, the trade result is dropped and the
                // engine is not notified.
                if (UnityEndOfTheWorldHandler(ret)) return;

                if (isDataNotNull(ret))
                {
                    stockExchangeTrade_UserCallBack((CommonTypes.StockExchangeTrade_ReturnType)ret);
                }
            }

            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Failure on the delegate path records a fresh StockExchangeTrade_ReturnType together with
        /// the exception.
        /// </summary>
        [OneWay()]
        public void OurRemoteAsyncCallBack_StockExchangeTrade(IAsyncResult ar)
        {
            RemoteServices.RemoteAsyncDelegate_StockExchangeTrade del = (RemoteServices.RemoteAsyncDelegate_StockExchangeTrade)((AsyncResult)ar).AsyncDelegate;
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception exc)
            {
                CommonTypes.StockExchangeTrade_ReturnType d = new CommonTypes.StockExchangeTrade_ReturnType();
                manageRemoteExpection(ar, d, exc);
            }
        }

        #endregion

        #region UpdateVillageFavourites

        /// <summary>
        /// Replaces any previously stored favourites handler.
        /// </summary>
        public void set_UpdateVillageFavourites_UserCallBack(UpdateVillageFavourites_UserCallBack callback)
        {
            updateVillageFavourites_UserCallBack = callback;
        }

        /// <summary>
        /// mode and villageID are sent after the session pair in that order. How mode is read is
        /// left to the server.
        /// </summary>
        public void UpdateVillageFavourites(int mode, int villageID)
        {
            object[] param = { UserID, SessionID, mode, villageID };

            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "UpdateVillageFavourites", param, new WebRequestDelegate(UpdateVillageFavouritesUnityCallback));
        }

        /// <summary>
        /// Same gate as the other callbacks: handler present and status 200, then the end-of-world
        /// check, then the null-data check.
        /// </summary>
        private void UpdateVillageFavouritesUnityCallback(Response response)
        {
            if (updateVillageFavourites_UserCallBack != null && response.status == 200)
            {
                CommonTypes.UpdateVillageFavourites_ReturnType ret = (CommonTypes.UpdateVillageFavourites_ReturnType)response.ReturnedObject;

                if (UnityEndOfTheWorldHandler(ret)) return;

                if (isDataNotNull(ret))
                {
                    updateVillageFavourites_UserCallBack((CommonTypes.UpdateVillageFavourites_ReturnType)ret);
                }
            }

            // The engine is informed once the handler has run, or immediately when the gate fails.
            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Collects the favourites result via EndInvoke on the delegate that started the call.
        /// </summary>
        [OneWay()]
        public void OurRemoteAsyncCallBack_UpdateVillageFavourites(IAsyncResult ar)
        {
            RemoteServices.RemoteAsyncDelegate_UpdateVillageFavourites del = (RemoteServices.RemoteAsyncDelegate_UpdateVillageFavourites)((AsyncResult)ar).AsyncDelegate;
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception exc)
            {
                CommonTypes.UpdateVillageFavourites_ReturnType d = new CommonTypes.UpdateVillageFavourites_ReturnType();
                manageRemoteExpection(ar, d, exc);
            }
        }

        #endregion

        #region MakeTroop

        /// <summary>
        /// Stores the handler called with MakeTroop results.
        /// </summary>
        public void set_MakeTroop_UserCallBack(MakeTroop_UserCallBack callback)
        {
            makeTroop_UserCallBack = callback;
        }

        /// <summary>
        /// Sends villageID, troopType and amount. The count is passed through unchecked, so zero or
        /// negative values reach the server as given.
        /// </summary>
        public void MakeTroop(int villageID, int troopType, int amount)
        {
            object[] param = { UserID, SessionID, villageID, troopType, amount };

            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "MakeTroop", param, new WebRequestDelegate(MakeTroopUnityCallback));
        }

        /// <summary>
        /// Delivers the troop result to the handler only when the status is 200 and both checks
        /// pass.
        /// </summary>
        private void MakeTroopUnityCallback(Response response)
        {
            if (makeTroop_UserCallBack != null && response.status == 200)
            {
                CommonTypes.MakeTroop_ReturnType ret = (CommonTypes.MakeTroop_ReturnType)response.ReturnedObject;

                // An early return here skips both the troop handler and the engine notification.
                if (UnityEndOfTheWorldHandler(ret)) return;

                if (isDataNotNull(ret))
                {
                    makeTroop_UserCallBack((CommonTypes.MakeTroop_ReturnType)ret);
                }
            }

            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// On exception, an empty MakeTroop_ReturnType goes to manageRemoteExpection so the failure
        /// is stored against ar.
        /// </summary>
        [OneWay()]
        public void OurRemoteAsyncCallBack_MakeTroop(IAsyncResult ar)
        {
            RemoteServices.RemoteAsyncDelegate_MakeTroop del = (RemoteServices.RemoteAsyncDelegate_MakeTroop)((AsyncResult)ar).AsyncDelegate;
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception exc)
            {
                CommonTypes.MakeTroop_ReturnType d = new CommonTypes.MakeTroop_ReturnType();
                manageRemoteExpection(ar, d, exc);
            }
        }

        #endregion

        #region UpgradeRank

        /// <summary>
        /// Stores the rank upgrade handler, replacing any earlier one.
        /// </summary>
        public void set_UpgradeRank_UserCallBack(UpgradeRank_UserCallBack callback)
        {
            upgradeRank_UserCallBack = callback;
        }

        /// <summary>
        /// rank and rankSubLevel follow the session pair. No validation is done here, so any pair
        /// of values is sent.
        /// </summary>
        public void UpgradeRank(int rank, int rankSubLevel)
        {
            object[] param = { UserID, SessionID, rank, rankSubLevel };

            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "UpgradeRank", param, new WebRequestDelegate(UpgradeRankUnityCallback));
        }

        /// <summary>
        /// A typed rank result reaches the handler only on status 200.
        /// </summary>
        private void UpgradeRankUnityCallback(Response response)
        {
            if (upgradeRank_UserCallBack != null && response.status == 200)
            {
                CommonTypes.UpgradeRank_ReturnType ret = (CommonTypes.UpgradeRank_ReturnType)response.ReturnedObject;

                if (UnityEndOfTheWorldHandler(ret)) return;

                if (isDataNotNull(ret))
                {
                    upgradeRank_UserCallBack((CommonTypes.UpgradeRank_ReturnType)ret);
                }
            }

            // The engine receives the rank response whether or not a handler was called.
            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Delegate-path completion for rank upgrades.
        /// </summary>
        [OneWay()]
        public void OurRemoteAsyncCallBack_UpgradeRank(IAsyncResult ar)
        {
            RemoteServices.RemoteAsyncDelegate_UpgradeRank del = (RemoteServices.RemoteAsyncDelegate_UpgradeRank)((AsyncResult)ar).AsyncDelegate;
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception exc)
            {
                CommonTypes.UpgradeRank_ReturnType d = new CommonTypes.UpgradeRank_ReturnType();
                manageRemoteExpection(ar, d, exc);
            }
        }

        #endregion

        #region PreAttackSetup
        /// <summary>
        /// Stores the handler for attack setup replies.
        /// </summary>
        public void set_PreAttackSetup_UserCallBack(PreAttackSetup_UserCallBack callback)
        {
            preAttackSetup_UserCallBack = callback;
        }

        /// <summary>
        /// Thirteen values are sent: the session pair, three village IDs, five troop counts in the
        /// order peasants, archers, pikemen, swordsmen, catapults, and then attackType,
        /// pillagePercent and captainsCommand. Nothing here checks counts or the percentage, so
        /// they reach the server as passed.
        /// </summary>
        public void PreAttackSetup(int parentAttackingVillage, int attackingVillage, int targetVillage, int numPeasants, int numArchers, int numPikemen, int numSwordsmen, int numCatapults, int attackType, int pillagePercent, int captainsCommand)
        {
            // Element order must match the server's parameter order exactly. Swapping two troop
            // counts would send one unit type's count as another's without any error.
            object[] param = { UserID, SessionID, parentAttackingVillage, attackingVillage, targetVillage, numPeasants, numArchers,numPikemen, numSwordsmen, numCatapults, attackType, pillagePercent, captainsCommand} ;

            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "PreAttackSetup", param, new WebRequestDelegate(PreAttackSetupUnityCallback));
        }

        /// <summary>
        /// Reply handler for attack setup. It uses the same status-200 gate and two result checks
        /// as the other callbacks.
        /// </summary>
        private void PreAttackSetupUnityCallback(Response response)
        {
            if (preAttackSetup_UserCallBack != null && response.status == 200)
            {
                CommonTypes.PreAttackSetup_ReturnType ret = (CommonTypes.PreAttackSetup_ReturnType)response.ReturnedObject;

                // A true end-of-world result returns before the engine is notified of the attack
                // reply.
                if (UnityEndOfTheWorldHandler(ret)) return;

                if (isDataNotNull(ret))
                {
                    preAttackSetup_UserCallBack((CommonTypes.PreAttackSetup_ReturnType)ret);
                }
            }

            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Stores the attack setup result from EndInvoke, or records the exception with an empty
        /// result.
        /// </summary>
        [OneWay()]
        public void OurRemoteAsyncCallBack_PreAttackSetup(IAsyncResult ar)
        {
            RemoteServices.RemoteAsyncDelegate_PreAttackSetup del = (RemoteServices.RemoteAsyncDelegate_PreAttackSetup)((AsyncResult)ar).AsyncDelegate;
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception exc)
            {
                CommonTypes.PreAttackSetup_ReturnType d = new CommonTypes.PreAttackSetup_ReturnType();
                manageRemoteExpection(ar, d, exc);
            }
        }

        #endregion

        #region GetBattleHonourRating
        /// <summary>
        /// Only the most recently set honour rating handler is called.
        /// </summary>
        public void set_GetBattleHonourRating_UserCallBack(GetBattleHonourRating_UserCallBack callback)
        {
            getBattleHonourRating_UserCallBack = callback;
        }

        /// <summary>
        /// Sends only the attacked village ID after the session pair.
        /// </summary>
        public void GetBattleHonourRating(int attackedVillage)
        {
            object[] param = { UserID, SessionID, attackedVillage };

            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetBattleHonourRating", param, new WebRequestDelegate(GetBattleHonourRatingUnityCallback));
        }

        /// <summary>
        /// Typed rating results reach the handler only when a handler is set and the status is 200.
        /// </summary>
        private void GetBattleHonourRatingUnityCallback(Response response)
        {
            if (getBattleHonourRating_UserCallBack != null && response.status == 200)
            {
                CommonTypes.GetBattleHonourRating_ReturnType ret = (CommonTypes.GetBattleHonourRating_ReturnType)response.ReturnedObject;

                if (UnityEndOfTheWorldHandler(ret)) return;

                if (isDataNotNull(ret))
                {
                    getBattleHonourRating_UserCallBack((CommonTypes.GetBattleHonourRating_ReturnType)ret);
                }
            }
            
            // Reached after the handler runs, or directly when the gate fails.
            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Delegate-path completion for the honour rating request.
        /// </summary>
        [OneWay()]
        public void OurRemoteAsyncCallBack_GetBattleHonourRating(IAsyncResult ar)
        {
            RemoteServices.RemoteAsyncDelegate_GetBattleHonourRating del = (RemoteServices.RemoteAsyncDelegate_GetBattleHonourRating)((AsyncResult)ar).AsyncDelegate;
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception exc)
            {
                CommonTypes.GetBattleHonourRating_ReturnType d = new CommonTypes.GetBattleHonourRating_ReturnType();
                manageRemoteExpection(ar, d, exc);
            }
        }
        #endregion

        #region RetrieveArmyFromGarrison
        /// <summary>
        /// Stores the handler for garrison retrieval replies.
        /// </summary>
        public void set_RetrieveArmyFromGarrison_UserCallBack(RetrieveArmyFromGarrison_UserCallBack callback)
        {
            retrieveArmyFromGarrison_UserCallBack = callback;
        }

        /// <summary>
        /// Sends the single village ID whose garrison is being retrieved.
        /// </summary>
        public void RetrieveArmyFromGarrison(int villageID)
        {
            object[] param = { UserID, SessionID, villageID };

            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "RetrieveArmyFromGarrison", param, new WebRequestDelegate(RetrieveArmyFromGarrisonUnityCallback));
        }

        /// <summary>
        /// Same gate and ordering as the other callbacks: handler first, then the engine.
        /// </summary>
        private void RetrieveArmyFromGarrisonUnityCallback(Response response)
        {
            if (retrieveArmyFromGarrison_UserCallBack != null && response.status == 200)
            {
                CommonTypes.RetrieveArmyFromGarrison_ReturnType ret = (CommonTypes.RetrieveArmyFromGarrison_ReturnType)response.ReturnedObject;

                // An early return here leaves both the handler and the engine without this
                // garrison response.
                if (UnityEndOfTheWorldHandler(ret)) return;

                if (isDataNotNull(ret))
                {
                    retrieveArmyFromGarrison_UserCallBack((CommonTypes.RetrieveArmyFromGarrison_ReturnType)ret);
                }
            }
            
            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Records the garrison result or its exception against ar.
        /// </summary>
        [OneWay()]
        public void OurRemoteAsyncCallBack_RetrieveArmyFromGarrison(IAsyncResult ar)
        {
            RemoteServices.RemoteAsyncDelegate_RetrieveArmyFromGarrison del = (RemoteServices.RemoteAsyncDelegate_RetrieveArmyFromGarrison)((AsyncResult)ar).AsyncDelegate;
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception exc)
            {
                CommonTypes.RetrieveArmyFromGarrison_ReturnType d = new CommonTypes.RetrieveArmyFromGarrison_ReturnType();
                manageRemoteExpection(ar, d, exc);
            }
        }
        #endregion

        #region RetrieveVillageUserInfo
        /// <summary>
        /// Overwrites any earlier village/user info handler.
        /// </summary>
        public void set_RetrieveVillageUserInfo_UserCallBack(RetrieveVillageUserInfo_UserCallBack callback)
        {
            retrieveVillageUserInfo_UserCallBack = callback;
        }

        /// <summary>
        /// villageID, targetUserID and the extended flag are sent in that order after the session
        /// pair.
        /// </summary>
        public void RetrieveVillageUserInfo(int villageID, int targetUserID, bool extended)
        {
            object[] param = { UserID, SessionID, villageID, targetUserID, extended };

            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "RetrieveVillageUserInfo", param, new WebRequestDelegate(RetrieveVillageUserInfoUnityCallback));
        }

        /// <summary>
        /// The typed info result is passed on only for status 200 with a handler set.
        /// </summary>
        private void RetrieveVillageUserInfoUnityCallback(Response response)
        {
            if (retrieveVillageUserInfo_UserCallBack != null && response.status == 200)
            {
                CommonTypes.RetrieveVillageUserInfo_ReturnType ret = (CommonTypes.RetrieveVillageUserInfo_ReturnType)response.ReturnedObject;

                if (UnityEndOfTheWorldHandler(ret)) return;

                if (isDataNotNull(ret))
                {
                    retrieveVillageUserInfo_UserCallBack((CommonTypes.RetrieveVillageUserInfo_ReturnType)ret);
                }
            }
            
            // The engine is notified of the info response in every case except the end-of-world
            // return.
            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Delegate-path completion for village/user info.
        /// </summary>
        [OneWay()]
        public void OurRemoteAsyncCallBack_RetrieveVillageUserInfo(IAsyncResult ar)
        {
            RemoteServices.RemoteAsyncDelegate_RetrieveVillageUserInfo del = (RemoteServices.RemoteAsyncDelegate_RetrieveVillageUserInfo)((AsyncResult)ar).AsyncDelegate;
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception exc)
            {
                CommonTypes.RetrieveVillageUserInfo_ReturnType d = new CommonTypes.RetrieveVillageUserInfo_ReturnType();
                manageRemoteExpection(ar, d, exc);
            }
        }
        #endregion

        #region SpecialVillageInfo
        /// <summary>
        /// Stores the special village info handler.
        /// </summary>
        public void set_SpecialVillageInfo_UserCallBack(SpecialVillageInfo_UserCallBack callback)
        {
            specialVillageInfo_UserCallBack = callback;
        }

        /// <summary>
        /// Sends one village ID after the session pair.
        /// </summary>
        public void SpecialVillageInfo(int villageID)
        {
            object[] param = { UserID, SessionID, villageID };

            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "SpecialVillageInfo", param, new WebRequestDelegate(SpecialVillageInfoUnityCallback));
        }

        /// <summary>
        /// The handler is called only when a result survives both checks on a status-200 reply.
        /// </summary>
        private void SpecialVillageInfoUnityCallback(Response response)
        {
            if (specialVillageInfo_UserCallBack != null && response.status == 200)
            {
                CommonTypes.SpecialVillageInfo_ReturnType ret = (CommonTypes.SpecialVillageInfo_ReturnType)response.ReturnedObject;

                if (UnityEndOfTheWorldHandler(ret)) return;

                if (isDataNotNull(ret))
                {
                    specialVillageInfo_UserCallBack((CommonTypes.SpecialVillageInfo_ReturnType)ret);
                }
            }
            
            // Forwards the response to the engine after any handler call.
            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Stores the special village result or records the exception with an empty return object.
        /// </summary>
        [OneWay()]
        public void OurRemoteAsyncCallBack_SpecialVillageInfo(IAsyncResult ar)
        {
            RemoteServices.RemoteAsyncDelegate_SpecialVillageInfo del = (RemoteServices.RemoteAsyncDelegate_SpecialVillageInfo)((AsyncResult)ar).AsyncDelegate;
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception exc)
            {
                CommonTypes.SpecialVillageInfo_ReturnType d = new CommonTypes.SpecialVillageInfo_ReturnType();
                manageRemoteExpection(ar, d, exc);
            }
        }
        #endregion

        #region GetVillageRankTaxTree
        /// <summary>
        /// Stores the handler for the tax tree result.
        /// </summary>
        public void set_GetVillageRankTaxTree_UserCallBack(GetVillageRankTaxTree_UserCallBack callback)
        {
            getVillageRankTaxTree_UserCallBack = callback;
        }

        /// <summary>
        /// Takes no arguments of its own: only UserID and SessionID are sent.
        /// </summary>
        public void GetVillageRankTaxTree()
        {
            object[] param = { UserID, SessionID };

            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetVillageRankTaxTree", param, new WebRequestDelegate(GetVillageRankTaxTreeUnityCallback));
        }

        /// <summary>
        /// The tax tree result reaches the handler only on status 200.
        /// </summary>
        private void GetVillageRankTaxTreeUnityCallback(Response response)
        {
            if (getVillageRankTaxTree_UserCallBack != null && response.status == 200)
            {
                CommonTypes.GetVillageRankTaxTree_ReturnType ret = (CommonTypes.GetVillageRankTaxTree_ReturnType)response.ReturnedObject;

                if (UnityEndOfTheWorldHandler(ret)) return;

                if (isDataNotNull(ret))
                {
                    getVillageRankTaxTree_UserCallBack((CommonTypes.GetVillageRankTaxTree_ReturnType)ret);
                }
            }
            
            // The engine call follows the handler, so engine-side handling sees any state the
            // handler changed.
            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Delegate-path completion for the tax tree request.
        /// </summary>
        [OneWay()]
        public void OurRemoteAsyncCallBack_GetVillageRankTaxTree(IAsyncResult ar)
        {
            RemoteServices.RemoteAsyncDelegate_GetVillageRankTaxTree del = (RemoteServices.RemoteAsyncDelegate_GetVillageRankTaxTree)((AsyncResult)ar).AsyncDelegate;
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception exc)
            {
                CommonTypes.GetVillageRankTaxTree_ReturnType d = new CommonTypes.GetVillageRankTaxTree_ReturnType();
                manageRemoteExpection(ar, d, exc);
            }
        }
        #endregion

        #region GetResearchData
        /// <summary>
        /// Stores the research data handler; a later call replaces it.
        /// </summary>
        public void set_GetResearchData_UserCallBack(GetResearchData_UserCallBack callback)
        {
            getResearchData_UserCallBack = callback;
        }

        /// <summary>
        /// Sends only the session pair, so the request covers the signed-in user as a whole.
        /// </summary>
        public void GetResearchData()
        {
            object[] param = { UserID, SessionID};

            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetResearchData", param, new WebRequestDelegate(GetResearchDataUnityCallback));
        }

        /// <summary>
        /// Follows the common gate: handler set, status 200, end-of-world check, then the null-data
        /// check.
        /// </summary>
        private void GetResearchDataUnityCallback(Response response)
        {
            if (getResearchData_UserCallBack != null && response.status == 200)
            {
                CommonTypes.GetResearchData_ReturnType ret = (CommonTypes.GetResearchData_ReturnType)response.ReturnedObject;

                if (UnityEndOfTheWorldHandler(ret)) return;

                if (isDataNotNull(ret))
                {
                    getResearchData_UserCallBack((CommonTypes.GetResearchData_ReturnType)ret);
                }
            }
            
            // The research response always reaches the engine unless the end-of-world check
            // returned early.
            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Records the research data result against ar, or the exception with an empty result.
        /// </summary>
        [OneWay()]
        public void OurRemoteAsyncCallBack_GetResearchData(IAsyncResult ar)
        {
            RemoteServices.RemoteAsyncDelegate_GetResearchData del = (RemoteServices.RemoteAsyncDelegate_GetResearchData)((AsyncResult)ar).AsyncDelegate;
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception exc)
            {
                CommonTypes.GetResearchData_ReturnType d = new CommonTypes.GetResearchData_ReturnType();
                manageRemoteExpection(ar, d, exc);
            }
        }
        #endregion

        #region DoResearch
        /// <summary>
        /// This single handler receives replies from both DoResearch and CancelQueuedResearch,
        /// because both are bound to the same reply callback.
        /// </summary>
        public void set_DoResearch_UserCallBack(DoResearch_UserCallBack callback)
        {
            doResearch_UserCallBack = callback;
        }

        /// <summary>
        /// Calls the same server method as CancelQueuedResearch, and the fourth element is the only
        /// difference between the two. It is fixed at -1 here where the other passes queuePos.
        /// </summary>
        public void DoResearch(int researchType)
        {
            object[] param = { UserID, SessionID, researchType, -1};

            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "DoResearch", param, new WebRequestDelegate(DoResearchUnityCallback));
        }

        /// <summary>
        /// Shares the server method and reply path with DoResearch. For example,
        /// CancelQueuedResearch(5, -1) builds exactly the array DoResearch(5) builds, so the server
        /// receives identical requests.
        /// </summary>
        public void CancelQueuedResearch(int researchType, int queuePos)
        {
            object[] param = { UserID, SessionID, researchType, queuePos };

            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "DoResearch", param, new WebRequestDelegate(DoResearchUnityCallback));
        }

        /// <summary>
        /// Handles replies for both research requests, so the handler cannot use the callback
        /// itself to tell a start from a cancel.
        /// </summary>
        private void DoResearchUnityCallback(Response response)
        {
            if (doResearch_UserCallBack != null && response.status == 200)
            {
                CommonTypes.DoResearch_ReturnType ret = (CommonTypes.DoResearch_ReturnType)response.ReturnedObject;

                // An early return here drops the research reply for both the handler and the
                // engine.
                if (UnityEndOfTheWorldHandler(ret)) return;

                if (isDataNotNull(ret))
                {
                    doResearch_UserCallBack((CommonTypes.DoResearch_ReturnType)ret);
                }
            }
            
            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Delegate-path completion for research actions.
        /// </summary>
        [OneWay()]
        public void OurRemoteAsyncCallBack_DoResearch(IAsyncResult ar)
        {
            RemoteServices.RemoteAsyncDelegate_DoResearch del = (RemoteServices.RemoteAsyncDelegate_DoResearch)((AsyncResult)ar).AsyncDelegate;
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception exc)
            {
                CommonTypes.DoResearch_ReturnType d = new CommonTypes.DoResearch_ReturnType();
                manageRemoteExpection(ar, d, exc);
            }
        }
        #endregion

        #region BuyResearchPoint
        /// <summary>
        /// Stores the research point purchase handler.
        /// </summary>
        public void set_BuyResearchPoint_UserCallBack(BuyResearchPoint_UserCallBack callback)
        {
            buyResearchPoint_UserCallBack = callback;
        }

        /// <summary>
        /// Sends only the session pair; each call makes one purchase request.
        /// </summary>
        public void BuyResearchPoint()
        {
            object[] param = { UserID, SessionID};

            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "BuyResearchPoint", param, new WebRequestDelegate(BuyResearchPointUnityCallback));
        }

        /// <summary>
        /// The purchase result reaches the handler only when the status is 200 and both checks
        /// pass.
        /// </summary>
        private void BuyResearchPointUnityCallback(Response response)
        {
            if (buyResearchPoint_UserCallBack != null && response.status == 200)
            {
                CommonTypes.BuyResearchPoint_ReturnType ret = (CommonTypes.BuyResearchPoint_ReturnType)response.ReturnedObject;

                if (UnityEndOfTheWorldHandler(ret)) return;

                if (isDataNotNull(ret))
                {
                    buyResearchPoint_UserCallBack((CommonTypes.BuyResearchPoint_ReturnType)ret);
                }
            }
            
            // The engine is told about the purchase response after any handler call, including
            // failed statuses.
            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Records the purchase result, or the exception with an empty BuyResearchPoint_ReturnType.
        /// </summary>
        [OneWay()]
        public void OurRemoteAsyncCallBack_BuyResearchPoint(IAsyncResult ar)
        {
            RemoteServices.RemoteAsyncDelegate_BuyResearchPoint del = (RemoteServices.RemoteAsyncDelegate_BuyResearchPoint)((AsyncResult)ar).AsyncDelegate;
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception exc)
            {
                CommonTypes.BuyResearchPoint_ReturnType d = new CommonTypes.BuyResearchPoint_ReturnType();
                manageRemoteExpection(ar, d, exc);
            }
        }
        #endregion

        #region VassalInfo
        /// <summary>
        /// Stores the vassal info handler, replacing any earlier one.
        /// </summary>
        public void set_VassalInfo_UserCallBack(VassalInfo_UserCallBack callback)
        {
            vassalInfo_UserCallBack = callback;
        }

        /// <summary>
        /// Sends one village ID after the session pair.
        /// </summary>
        public void VassalInfo(int villageID)
        {
            object[] param = { UserID, SessionID, villageID };

            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "VassalInfo", param, new WebRequestDelegate(VassalInfoUnityCallback));
        }

        /// <summary>
        /// Typed vassal info reaches the handler only on status 200 with both checks passed.
        /// </summary>
        private void VassalInfoUnityCallback(Response response)
        {
            if (vassalInfo_UserCallBack != null && response.status == 200)
            {
                CommonTypes.VassalInfo_ReturnType ret = (CommonTypes.VassalInfo_ReturnType)response.ReturnedObject;

                if (UnityEndOfTheWorldHandler(ret)) return;

                if (isDataNotNull(ret))
                {
                    vassalInfo_UserCallBack((CommonTypes.VassalInfo_ReturnType)ret);
                }
            }
            
            // Runs after the handler, or straight away when the gate fails.
            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Delegate-path completion for vassal info.
        /// </summary>
        [OneWay()]
        public void OurRemoteAsyncCallBack_VassalInfo(IAsyncResult ar)
        {
            RemoteServices.RemoteAsyncDelegate_VassalInfo del = (RemoteServices.RemoteAsyncDelegate_VassalInfo)((AsyncResult)ar).AsyncDelegate;
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception exc)
            {
                CommonTypes.VassalInfo_ReturnType d = new CommonTypes.VassalInfo_ReturnType();
                manageRemoteExpection(ar, d, exc);
            }
        }
        #endregion

        #region VassalSendResources
        /// <summary>
        /// Stores the handler for resource transfer replies.
        /// </summary>
        public void set_VassalSendResources_UserCallBack(VassalSendResources_UserCallBack callback)
        {
            vassalSendResources_UserCallBack = callback;
        }

        /// <summary>
        /// Sends villageID, targetVillage, type and amount in that order. The amount is not checked
        /// here, so zero or negative values are sent as given.
        /// </summary>
        public void VassalSendResources(int villageID, int targetVillage, int type, int amount)
        {
            object[] param = { UserID, SessionID, villageID, targetVillage, type, amount };

            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "VassalSendResources", param, new WebRequestDelegate(VassalSendResourcesUnityCallback));
        }

        /// <summary>
        /// Results from this request are delivered only through this HTTP callback. It applies the
        /// same gate and end-of-world return, then forwards to the engine.
        /// </summary>
        private void VassalSendResourcesUnityCallback(Response response)
        {
            if (vassalSendResources_UserCallBack != null && response.status == 200)
            {
                CommonTypes.VassalSendResources_ReturnType ret = (CommonTypes.VassalSendResources_ReturnType)response.ReturnedObject;

                // When the end-of-world check reports true, the transfer reply is dropped before
                // the engine call.
                if (UnityEndOfTheWorldHandler(ret)) return;

                if (isDataNotNull(ret))
                {
                    vassalSendResources_UserCallBack((CommonTypes.VassalSendResources_ReturnType)ret);
                }
            }
            
            // Notifies the engine of the transfer response, including non-200 replies and replies
            // with no handler set.
            GameEngine.Instance.CallBackFunction(response);
        }
        #endregion

    }
}
