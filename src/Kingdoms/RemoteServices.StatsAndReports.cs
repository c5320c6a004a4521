using System;
using System.Runtime.Remoting.Messaging;
using System.Net;
using WelneVan.Unity.HTTP;
using Kingdoms.Unity.Helper;

namespace Kingdoms
{
    public partial class RemoteServices
    {
        #region FullTick: gets all village/castle/army ticks

        /// <summary>
        /// Completion handler for the delegate-based FullTick call. OneWay marks it as
        /// fire-and-forget for .NET remoting, so no reply or exception goes back to the caller,
        /// which is why the catch below deals with failures here.
        /// </summary>
        [OneWayAttribute()]
        public void OurRemoteAsyncCallBack_FullTick(IAsyncResult ar)
        {
            // Retrieve the delegate.
            RemoteAsyncDelegate_FullTick del = (RemoteAsyncDelegate_FullTick)((AsyncResult)ar).AsyncDelegate;

            // Call EndInvoke to store the result.

            try
            {
                // EndInvoke either returns the remote result or rethrows whatever the asynchronous
                // call threw; on success storeRPCresult records the result against ar.
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception ex)
            {
                // A freshly constructed FullTick_ReturnType is built so manageRemoteExpection
                // receives an object of the expected return type together with ar and the
                // exception.
                CommonTypes.FullTick_ReturnType retVals = new CommonTypes.FullTick_ReturnType();
                manageRemoteExpection(ar, retVals, ex);
            }

        }
        #endregion

        #region LeaderBoard: gets list of users with most points

        /// <summary>
        /// The field is read only when a reply reaches LeaderBoardUnityCallback, so the handler in
        /// place at that moment is the one invoked. Setting null means later replies skip straight
        /// to GameEngine.Instance.CallBackFunction.
        /// </summary>
        public void set_LeaderBoard_UserCallBack(LeaderBoard_UserCallBack callback)
        {
            leaderBoard_UserCallBack = callback;
        }

        /// <summary>
        /// Short overload: it asks for mode without a value range or a timestamp.
        /// </summary>
        public void LeaderBoard(int mode)
        {
            // Same six-slot layout as the long overload. The two slots after mode hold -1 where
            // that overload sends minValue and maxValue, and the last slot holds DateTime.MinValue
            // where it sends lastUpdate.
            object[] args = new object[]
			    {
				    UserID,
				    SessionID,
				    mode,
				    -1,
				    -1,
				    DateTime.MinValue
			    };

            // beginRPC only starts the request and this method returns at once; the reply arrives
            // later in LeaderBoardUnityCallback.
            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "LeaderBoard", args, LeaderBoardUnityCallback);
        }

        public void LeaderBoard(int mode, int minValue, int maxValue, DateTime lastUpdate)
        {
            // The array is positional, so swapping minValue and maxValue, or moving lastUpdate,
            // would send each value in another slot.
            object[] args = new object[]
			    {
				    UserID,
				    SessionID,
				    mode,
				    minValue,
				    maxValue,
				    lastUpdate
			    };

            // Same remote method and callback as the short overload, so one registered handler
            // serves both.
            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "LeaderBoard", args, LeaderBoardUnityCallback);
        }

        /// <summary>
        /// Handles replies from both LeaderBoard overloads. Trace: status 200 with a handler set,
        /// UnityEndOfTheWorldHandler false and isDataNotNull true means the handler gets ret and
        /// then the engine callback runs. Status 404, or no handler, skips the cast and goes
        /// straight to GameEngine.Instance.CallBackFunction.
        /// </summary>
        private void LeaderBoardUnityCallback(Response response)
        {
            // Both conditions must hold before the cast. A non-OK status never reaches the
            // handler, but it still falls through to the engine callback.
            if (leaderBoard_UserCallBack != null && response.status == (int)HttpStatusCode.OK)
            {

                // This is a direct cast, so ReturnedObject must be a LeaderBoard_ReturnType or
                // derived from it; a null ReturnedObject gives a null ret.
                CommonTypes.LeaderBoard_ReturnType ret = (CommonTypes.LeaderBoard_ReturnType)response.ReturnedObject;

                // Returning here skips both the user handler and
                // GameEngine.Instance.CallBackFunction for this reply.
                if (UnityEndOfTheWorldHandler(ret))
                    return;

                // If isDataNotNull is false, only the user handler is skipped; the engine callback
                // below still runs.
                if (isDataNotNull(ret))
                    leaderBoard_UserCallBack.Invoke(ret);
            }
            // Runs for every reply that did not return early, whatever its status and whether or
            // not a handler is set.
            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Delegate-based completion for LeaderBoard, separate from the HTTP path above; it follows
        /// the same EndInvoke and storeRPCresult pattern as the FullTick handler.
        /// </summary>
        [OneWayAttribute()]
        public void OurRemoteAsyncCallBack_LeaderBoard(IAsyncResult ar)
        {
            // Retrieve the delegate.
            RemoteAsyncDelegate_LeaderBoard del = (RemoteAsyncDelegate_LeaderBoard)((AsyncResult)ar).AsyncDelegate;

            // Call EndInvoke to store the result.
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception ex)
            {
                // Any exception from EndInvoke or storeRPCresult lands here, and an empty
                // LeaderBoard_ReturnType goes to manageRemoteExpection with ar and the exception.
                CommonTypes.LeaderBoard_ReturnType retVals = new CommonTypes.LeaderBoard_ReturnType();
                manageRemoteExpection(ar, retVals, ex);
            }
        }

        #endregion

        #region LeaderBoardSearch: gets ranking of specific user

        /// <summary>
        /// Read by LeaderBoardSearchUnityCallback when each reply arrives; it is not captured when
        /// the request is made.
        /// </summary>
        public void set_LeaderBoardSearch_UserCallBack(LeaderBoardSearch_UserCallBack callback)
        {
            leaderBoardSearch_UserCallBack = callback;
        }

        public void LeaderBoardSearch(int mode, string searchString, DateTime lastUpdate)
        {
            // Five slots: there are no range slots as in LeaderBoard, and searchString takes the
            // fourth position, just before lastUpdate.
            object[] args = new object[]
			    {
				    UserID,
				    SessionID,
				    mode,
				    searchString,
				    lastUpdate
			    };

            // Starts the request and returns; the result comes back only through
            // LeaderBoardSearchUnityCallback.
            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "LeaderBoardSearch", args, LeaderBoardSearchUnityCallback);
        }

        /// <summary>
        /// Same gate, early exit and null check as LeaderBoardUnityCallback, applied to
        /// LeaderBoardSearch_ReturnType.
        /// </summary>
        private void LeaderBoardSearchUnityCallback(Response response)
        {
            if (leaderBoardSearch_UserCallBack != null && response.status == (int)HttpStatusCode.OK)
            {
                CommonTypes.LeaderBoardSearch_ReturnType ret = (CommonTypes.LeaderBoardSearch_ReturnType)response.ReturnedObject;


                // A true result ends handling here, so the engine callback at the bottom does not
                // run for this reply.
                if (UnityEndOfTheWorldHandler(ret))
                    return;

                if (isDataNotNull(ret))
                    leaderBoardSearch_UserCallBack.Invoke(ret);
            }
            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Delegate-based completion for LeaderBoardSearch, on the same pattern as the other OneWay
        /// handlers.
        /// </summary>
        [OneWayAttribute()]
        public void OurRemoteAsyncCallBack_LeaderBoardSearch(IAsyncResult ar)
        {
            // Retrieve the delegate.
            RemoteAsyncDelegate_LeaderBoardSearch del = (RemoteAsyncDelegate_LeaderBoardSearch)((AsyncResult)ar).AsyncDelegate;

            // Call EndInvoke to store the result.
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception ex)
            {
                // An empty LeaderBoardSearch_ReturnType is built so manageRemoteExpection gets an
                // object of the right type.
                CommonTypes.LeaderBoardSearch_ReturnType retVals = new CommonTypes.LeaderBoardSearch_ReturnType();
                manageRemoteExpection(ar, retVals, ex);
            }
        }

        #endregion

        #region LogOut: log out from game and close session

        /// <summary>
        /// Stores the logout handler; LogOutUnityCallback checks it for null on every reply.
        /// </summary>
        public void set_LogOut_UserCallBack(LogOut_UserCallBack callback)
        {
            logOut_UserCallBack = callback;
        }

        public void LogOut(bool manual, bool autoScout, bool autoTrade, bool autoAttack, bool autoAttackWolf, bool autoAttackBandit,
                bool autoAttackAI, int resourceType, int percent, bool autoRecruit, bool autoRecruitPeasant, bool autoRecruitArchers,
                bool autoRecruitPikemen, bool autoRecruitSwordsmen, bool autoRecruitCatapults, int autoRecruitPeasant_Cap, int autoRecruitArchers_Cap,
                int autoRecruitPikemen_Cap, int autoRecruitSwordsmen_Cap, int autoRecruitCatapults_Cap)
        {
            // Twenty-two values: UserID and SessionID, then the twenty parameters in declaration
            // order. Adding or reordering a parameter must be mirrored here, because the positions
            // are all the remote side receives.
            object[] args = new object[]
			    {
				    UserID,
				    SessionID,
				    manual,
                    autoScout,
                    autoTrade,
                    autoAttack,
                    autoAttackWolf,
                    autoAttackBandit,
                    autoAttackAI,
                    resourceType,
                    percent,
                    autoRecruit,
                    autoRecruitPeasant,
                    autoRecruitArchers,
                    autoRecruitPikemen,
                    autoRecruitSwordsmen,
                    autoRecruitCatapults,
                    autoRecruitPeasant_Cap,
                    autoRecruitArchers_Cap,
                    autoRecruitPikemen_Cap,
                    autoRecruitSwordsmen_Cap,
                    autoRecruitCatapults_Cap
			    };

            // Logout goes through the same asynchronous path as every other request here, so this
            // returns before the server has answered.
            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "LogOut", args, LogOutUnityCallback);
        }

        /// <summary>
        /// Same OK-status and handler gate as the other Unity callbacks, with the result cast to
        /// LogOut_ReturnType.
        /// </summary>
        private void LogOutUnityCallback(Response response)
        {
            if (logOut_UserCallBack != null && response.status == (int)HttpStatusCode.OK)
            {
                CommonTypes.LogOut_ReturnType ret = (CommonTypes.LogOut_ReturnType)response.ReturnedObject;


                // An early return here also means GameEngine.Instance.CallBackFunction never sees
                // the logout reply.
                if (UnityEndOfTheWorldHandler(ret))
                    return;

                if (isDataNotNull(ret))
                    logOut_UserCallBack.Invoke(ret);
            }
            GameEngine.Instance.CallBackFunction(response);
        }


        /// <summary>
        /// Delegate-based completion for LogOut; EndInvoke is called inside the try so a remote
        /// failure is caught.
        /// </summary>
        [OneWayAttribute()]
        public void OurRemoteAsyncCallBack_LogOut(IAsyncResult ar)
        {
            // Retrieve the delegate.
            RemoteAsyncDelegate_LogOut del = (RemoteAsyncDelegate_LogOut)((AsyncResult)ar).AsyncDelegate;

            // Call EndInvoke to store the result.
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception ex)
            {
                // On failure an empty LogOut_ReturnType goes to manageRemoteExpection together
                // with ar and the exception.
                CommonTypes.LogOut_ReturnType retVals = new CommonTypes.LogOut_ReturnType();
                manageRemoteExpection(ar, retVals, ex);
            }
        }

        #endregion

        #region GetLoginHistory: gets the last login times

        /// <summary>
        /// Stores the handler that GetLoginHistoryUnityCallback will look up when the reply
        /// arrives.
        /// </summary>
        public void set_GetLoginHistory_UserCallBack(GetLoginHistory_UserCallBack callback)
        {
            getLoginHistory_UserCallBack = callback;
        }

        public void GetLoginHistory()
        {
            // Only the session identity is sent; the request has no further arguments.
            object[] args = new object[] { UserID, SessionID };
            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetLoginHistory", args, GetLoginHistoryUnityCallback);
        }

        /// <summary>
        /// Casts to GetLoginHistory_ReturnType and follows the shared sequence: end-of-world check,
        /// null check, handler, then engine callback.
        /// </summary>
        private void GetLoginHistoryUnityCallback(Response response)
        {
            if (getLoginHistory_UserCallBack != null && response.status == (int)HttpStatusCode.OK)
            {
                CommonTypes.GetLoginHistory_ReturnType ret = (CommonTypes.GetLoginHistory_ReturnType)response.ReturnedObject;


                if (UnityEndOfTheWorldHandler(ret))
                    return;

                if (isDataNotNull(ret))
                    getLoginHistory_UserCallBack.Invoke(ret);
            }
            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Delegate-based completion for GetLoginHistory.
        /// </summary>
        [OneWayAttribute()]
        public void OurRemoteAsyncCallBack_GetLoginHistory(IAsyncResult ar)
        {
            // Retrieve the delegate.
            RemoteAsyncDelegate_GetLoginHistory del = (RemoteAsyncDelegate_GetLoginHistory)((AsyncResult)ar).AsyncDelegate;

            // Call EndInvoke to store the result.
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception ex)
            {
                // An empty GetLoginHistory_ReturnType is built for manageRemoteExpection when
                // EndInvoke throws.
                CommonTypes.GetLoginHistory_ReturnType retVals = new CommonTypes.GetLoginHistory_ReturnType();
                manageRemoteExpection(ar, retVals, ex);
            }
        }
        #endregion

        #region UserInfo: gets important info about user

        /// <summary>
        /// Stores the handler that UserInfoUnityCallback invokes.
        /// </summary>
        public void set_UserInfo_UserCallBack(UserInfo_UserCallBack callback)
        {
            userInfo_UserCallBack = callback;
        }

        public void UserInfo(int requestedUser)
        {
            // requestedUser is sent after the caller's own UserID and SessionID, so the caller's
            // session and the user asked about are separate values.
            object[] args = new object[]
			    {
				    UserID,
				    SessionID,
                    requestedUser
			    };

            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "UserInfo", args, UserInfoUnityCallback);
        }

        /// <summary>
        /// Follows the shared pattern except for the step before the handler, described below.
        /// </summary>
        private void UserInfoUnityCallback(Response response)
        {
            if (userInfo_UserCallBack != null && response.status == (int)HttpStatusCode.OK)
            {
                CommonTypes.UserInfo_ReturnType ret = (CommonTypes.UserInfo_ReturnType)response.ReturnedObject;

                if (UnityEndOfTheWorldHandler(ret))
                    return;

                // No isDataNotNull check comes before this call, unlike the other callbacks here,
                // so the handler receives whatever the cast produced once
                // UnityEndOfTheWorldHandler returns false.
                userInfo_UserCallBack.Invoke(ret);
            }
            // Reached on non-OK statuses and when no handler is set, as in the other callbacks.
            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Delegate-based completion for UserInfo.
        /// </summary>
        [OneWayAttribute()]
        public void OurRemoteAsyncCallBack_UserInfo(IAsyncResult ar)
        {
            // Retrieve the delegate.
            RemoteAsyncDelegate_UserInfo del = (RemoteAsyncDelegate_UserInfo)((AsyncResult)ar).AsyncDelegate;

            // Call EndInvoke to store the result.
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception ex)
            {
                // An empty UserInfo_ReturnType goes to manageRemoteExpection on any exception.
                CommonTypes.UserInfo_ReturnType retVals = new CommonTypes.UserInfo_ReturnType();
                manageRemoteExpection(ar, retVals, ex);
            }
        }
        #endregion

        #region GetArmyData: gets all army related information about user for scouting page

        /// <summary>
        /// Stores the handler for army data replies.
        /// </summary>
        public void set_GetArmyData_UserCallBack(GetArmyData_UserCallBack callback)
        {
            getArmyData_UserCallBack = callback;
        }

        public void GetArmyData(long highestSeen)
        {
            // A profiling mark is taken before the request is sent; it pairs with the mark taken
            // when the reply is parsed.
            LogHelper.ProfileStep("Requesting army data");
            // highestSeen is passed as a long in the third slot after the session values.
            object[] args = new object[]
			    {
				    UserID,
				    SessionID,
				    highestSeen
			    };

            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetArmyData", args, GetArmyDataUnityCallback);
        }

        private void GetArmyDataUnityCallback(Response response)
        {
            // This mark comes before the status check, so it is logged for every reply, failed
            // ones included.
            LogHelper.ProfileStep("Parsing army data");
            // From here on it is the shared gate: handler set and status 200 are both needed
            // before the cast.
            if (getArmyData_UserCallBack != null && response.status == (int)HttpStatusCode.OK)
            {
                CommonTypes.GetArmyData_ReturnType ret = (CommonTypes.GetArmyData_ReturnType)response.ReturnedObject;


                // A true result skips the handler and the engine callback alike.
                if (UnityEndOfTheWorldHandler(ret))
                    return;

                if (isDataNotNull(ret))
                    getArmyData_UserCallBack.Invoke(ret);
            }
            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Delegate-based completion for GetArmyData.
        /// </summary>
        [OneWayAttribute()]
        public void OurRemoteAsyncCallBack_GetArmyData(IAsyncResult ar)
        {
            // Retrieve the delegate.
            RemoteAsyncDelegate_GetArmyData del = (RemoteAsyncDelegate_GetArmyData)((AsyncResult)ar).AsyncDelegate;

            // Call EndInvoke to store the result.
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception ex)
            {
                // An empty GetArmyData_ReturnType goes to manageRemoteExpection when EndInvoke
                // throws.
                CommonTypes.GetArmyData_ReturnType retVals = new CommonTypes.GetArmyData_ReturnType();
                manageRemoteExpection(ar, retVals, ex);
            }
        }

        #endregion

        #region ArmyAttack: send army from village to attack village or castle

        /// <summary>
        /// Stores the attack handler that ArmyAttackUnityCallback reads.
        /// </summary>
        public void set_ArmyAttack_UserCallBack(ArmyAttack_UserCallBack callback)
        {
            armyAttack_UserCallBack = callback;
        }

        public void ArmyAttack(int armyID, int targetVillage, int attackType)
        {
            // armyID, targetVillage and attackType follow the session values in this order; all
            // three are int here.
            object[] args = new object[]
			    {
				    UserID,
				    SessionID,
				    armyID,
				    targetVillage,
                    attackType
			    };

            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "ArmyAttack", args, ArmyAttackUnityCallback);
        }

        /// <summary>
        /// Same flow as the other callbacks, with the result cast to ArmyAttack_ReturnType.
        /// </summary>
        private void ArmyAttackUnityCallback(Response response)
        {
            if (armyAttack_UserCallBack != null && response.status == (int)HttpStatusCode.OK)
            {
                CommonTypes.ArmyAttack_ReturnType ret = (CommonTypes.ArmyAttack_ReturnType)response.ReturnedObject;


                if (UnityEndOfTheWorldHandler(ret))
                    return;

                if (isDataNotNull(ret))
                    armyAttack_UserCallBack.Invoke(ret);
            }
            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Delegate-based completion for ArmyAttack.
        /// </summary>
        [OneWayAttribute()]
        public void OurRemoteAsyncCallBack_ArmyAttack(IAsyncResult ar)
        {
            // Retrieve the delegate.
            RemoteAsyncDelegate_ArmyAttack del = (RemoteAsyncDelegate_ArmyAttack)((AsyncResult)ar).AsyncDelegate;

            // Call EndInvoke to store the result.
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception ex)
            {
                // An empty ArmyAttack_ReturnType goes to manageRemoteExpection with ar and the
                // exception.
                CommonTypes.ArmyAttack_ReturnType retVals = new CommonTypes.ArmyAttack_ReturnType();
                manageRemoteExpection(ar, retVals, ex);
            }
        }

        #endregion

        #region RetrieveAttackResult: retrieves defending parties, returns list of awakened defenders and attacking party

        /// <summary>
        /// Stores the handler for attack-result replies.
        /// </summary>
        public void set_RetrieveAttackResult_UserCallBack(RetrieveAttackResult_UserCallBack callback)
        {
            retrieveAttackResult_UserCallBack = callback;
        }

        public void RetrieveAttackResult(long armyID, long startChangePos)
        {
            // Both values are longs here, unlike the int armyID sent by ArmyAttack; startChangePos
            // goes last.
            object[] args = new object[]
			    {
				    UserID,
				    SessionID,
				    armyID,
                    startChangePos
			    };

            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "RetrieveAttackResult", args, RetrieveAttackResultUnityCallback);
        }

        /// <summary>
        /// Same flow, with the result cast to RetrieveAttackResult_ReturnType.
        /// </summary>
        private void RetrieveAttackResultUnityCallback(Response response)
        {
            if (retrieveAttackResult_UserCallBack != null && response.status == (int)HttpStatusCode.OK)
            {
                CommonTypes.RetrieveAttackResult_ReturnType ret = (CommonTypes.RetrieveAttackResult_ReturnType)response.ReturnedObject;


                if (UnityEndOfTheWorldHandler(ret))
                    return;

                if (isDataNotNull(ret))
                    retrieveAttackResult_UserCallBack.Invoke(ret);
            }
            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Delegate-based completion for RetrieveAttackResult.
        /// </summary>
        [OneWayAttribute()]
        public void OurRemoteAsyncCallBack_RetrieveAttackResult(IAsyncResult ar)
        {
            // Retrieve the delegate.
            RemoteAsyncDelegate_RetrieveAttackResult del = (RemoteAsyncDelegate_RetrieveAttackResult)((AsyncResult)ar).AsyncDelegate;

            // Call EndInvoke to store the result.
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception ex)
            {
                // An empty RetrieveAttackResult_ReturnType goes to manageRemoteExpection on
                // failure.
                CommonTypes.RetrieveAttackResult_ReturnType retVals = new CommonTypes.RetrieveAttackResult_ReturnType();
                manageRemoteExpection(ar, retVals, ex);
            }
        }

        #endregion

        #region SetAdminMessage: used to debug some stuff on server

        /// <summary>
        /// Stores the handler for SetAdminMessage replies.
        /// </summary>
        public void set_SetAdminMessage_UserCallBack(SetAdminMessage_UserCallBack callback)
        {
            setAdminMessage_UserCallBack = callback;
        }

        public void SetAdminMessage(string message, int type)
        {
            // message and type are sent after the session values, in that order.
            object[] args = new object[]
			    {
				    UserID,
				    SessionID,
				    message,
                    type
			    };

            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "SetAdminMessage", args, SetAdminMessageUnityCallback);
        }

        /// <summary>
        /// Same flow, with the result cast to SetAdminMessage_ReturnType.
        /// </summary>
        private void SetAdminMessageUnityCallback(Response response)
        {
            if (setAdminMessage_UserCallBack != null && response.status == (int)HttpStatusCode.OK)
            {
                CommonTypes.SetAdminMessage_ReturnType ret = (CommonTypes.SetAdminMessage_ReturnType)response.ReturnedObject;


                if (UnityEndOfTheWorldHandler(ret))
                    return;

                if (isDataNotNull(ret))
                    setAdminMessage_UserCallBack.Invoke(ret);
            }
            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Delegate-based completion for SetAdminMessage.
        /// </summary>
        [OneWayAttribute()]
        public void OurRemoteAsyncCallBack_SetAdminMessage(IAsyncResult ar)
        {
            // Retrieve the delegate.
            RemoteAsyncDelegate_SetAdminMessage del = (RemoteAsyncDelegate_SetAdminMessage)((AsyncResult)ar).AsyncDelegate;

            // Call EndInvoke to store the result.
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception ex)
            {
                // An empty SetAdminMessage_ReturnType goes to manageRemoteExpection on failure.
                CommonTypes.SetAdminMessage_ReturnType retVals = new CommonTypes.SetAdminMessage_ReturnType();
                manageRemoteExpection(ar, retVals, ex);
            }
        }
        #endregion

        #region CompleteVillageCastle: Complete construction of village or castle

        /// <summary>
        /// Stores the handler for CompleteVillageCastle replies.
        /// </summary>
        public void set_CompleteVillageCastle_UserCallBack(CompleteVillageCastle_UserCallBack callback)
        {
            completeVillageCastle_UserCallBack = callback;
        }

        public void CompleteVillageCastle(int villageID, int mode)
        {
            // villageID and mode follow the session values.
            object[] args = new object[]
			    {
				    UserID,
				    SessionID,
				    villageID,
                    mode
			    };

            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "CompleteVillageCastle", args, CompleteVillageCastleUnityCallback);
        }

        /// <summary>
        /// Same flow, with the result cast to CompleteVillageCastle_ReturnType.
        /// </summary>
        private void CompleteVillageCastleUnityCallback(Response response)
        {
            if (completeVillageCastle_UserCallBack != null && response.status == (int)HttpStatusCode.OK)
            {
                CommonTypes.CompleteVillageCastle_ReturnType ret = (CommonTypes.CompleteVillageCastle_ReturnType)response.ReturnedObject;


                if (UnityEndOfTheWorldHandler(ret))
                    return;

                if (isDataNotNull(ret))
                    completeVillageCastle_UserCallBack.Invoke(ret);
            }
            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Delegate-based completion for CompleteVillageCastle.
        /// </summary>
        [OneWayAttribute()]
        public void OurRemoteAsyncCallBack_CompleteVillageCastle(IAsyncResult ar)
        {
            // Retrieve the delegate.
            RemoteAsyncDelegate_CompleteVillageCastle del = (RemoteAsyncDelegate_CompleteVillageCastle)((AsyncResult)ar).AsyncDelegate;

            // Call EndInvoke to store the result.
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception ex)
            {
                // An empty CompleteVillageCastle_ReturnType goes to manageRemoteExpection on
                // failure.
                CommonTypes.CompleteVillageCastle_ReturnType retVals = new CommonTypes.CompleteVillageCastle_ReturnType();
                manageRemoteExpection(ar, retVals, ex);
            }
        }

        #endregion

        #region RetrieveStats: get stats for the statistics page

        /// <summary>
        /// Stores the handler for RetrieveStats replies.
        /// </summary>
        public void set_RetrieveStats_UserCallBack(RetrieveStats_UserCallBack callback)
        {
            retrieveStats_UserCallBack = callback;
        }

        public void RetrieveStats()
        {
            // Sends only UserID and SessionID.
            object[] args = new object[] { UserID, SessionID };
            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "RetrieveStats", args, RetrieveStatsUnityCallback);
        }

        /// <summary>
        /// Same flow, with the result cast to RetrieveStats_ReturnType.
        /// </summary>
        private void RetrieveStatsUnityCallback(Response response)
        {
            if (retrieveStats_UserCallBack != null && response.status == (int)HttpStatusCode.OK)
            {
                CommonTypes.RetrieveStats_ReturnType ret = (CommonTypes.RetrieveStats_ReturnType)response.ReturnedObject;


                if (UnityEndOfTheWorldHandler(ret))
                    return;

                if (isDataNotNull(ret))
                    retrieveStats_UserCallBack.Invoke(ret);
            }
            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Delegate-based completion for RetrieveStats.
        /// </summary>
        [OneWayAttribute()]
        public void OurRemoteAsyncCallBack_RetrieveStats(IAsyncResult ar)
        {
            // Retrieve the delegate.
            RemoteAsyncDelegate_RetrieveStats del = (RemoteAsyncDelegate_RetrieveStats)((AsyncResult)ar).AsyncDelegate;

            // Call EndInvoke to store the result.
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception ex)
            {
                // An empty RetrieveStats_ReturnType goes to manageRemoteExpection on failure.
                CommonTypes.RetrieveStats_ReturnType retVals = new CommonTypes.RetrieveStats_ReturnType();
                manageRemoteExpection(ar, retVals, ex);
            }
        }

        #endregion

        #region GetAdminStats: get additional stats for admins

        /// <summary>
        /// Stores the handler for GetAdminStats replies.
        /// </summary>
        public void set_GetAdminStats_UserCallBack(GetAdminStats_UserCallBack callback)
        {
            getAdminStats_UserCallBack = callback;
        }

        public void GetAdminStats()
        {
            // Sends only UserID and SessionID, like RetrieveStats.
            object[] args = new object[] { UserID, SessionID };
            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetAdminStats", args, GetAdminStatsUnityCallback);
        }

        /// <summary>
        /// Same flow, with the result cast to GetAdminStats_ReturnType.
        /// </summary>
        private void GetAdminStatsUnityCallback(Response response)
        {
            if (getAdminStats_UserCallBack != null && response.status == (int)HttpStatusCode.OK)
            {
                CommonTypes.GetAdminStats_ReturnType ret = (CommonTypes.GetAdminStats_ReturnType)response.ReturnedObject;


                if (UnityEndOfTheWorldHandler(ret))
                    return;

                if (isDataNotNull(ret))
                    getAdminStats_UserCallBack.Invoke(ret);
            }
            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Delegate-based completion for GetAdminStats.
        /// </summary>
        [OneWayAttribute()]
        public void OurRemoteAsyncCallBack_GetAdminStats(IAsyncResult ar)
        {
            // Retrieve the delegate.
            RemoteAsyncDelegate_GetAdminStats del = (RemoteAsyncDelegate_GetAdminStats)((AsyncResult)ar).AsyncDelegate;

            // Call EndInvoke to store the result.
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception ex)
            {
                // An empty GetAdminStats_ReturnType goes to manageRemoteExpection on failure.
                CommonTypes.GetAdminStats_ReturnType retVals = new CommonTypes.GetAdminStats_ReturnType();
                manageRemoteExpection(ar, retVals, ex);
            }
        }


        #endregion

        #region GetReportsList: returns a list of reports

        /// <summary>
        /// One handler serves both GetReportsList overloads, since both name the same Unity
        /// callback.
        /// </summary>
        public void set_GetReportsList_UserCallBack(GetReportsList_UserCallBack callback)
        {
            getReportsList_UserCallBack = callback;
        }

        /// <summary>
        /// Version used from Incoming reports tab
        /// </summary>
        public void GetReportsList(int readFilter, long clientHighest)
        {
            // Six slots: an empty int array for the type filters and -1L for the folder, with
            // clientHighest in the last slot.
            object[] args = new object[] { UserID, SessionID, readFilter, new int[0], -1L, clientHighest };
            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetReportsList", args, GetReportsListUnityCallback);
        }

        /// <summary>
        /// Version used in others tabs that displays reports
        /// </summary>
        public void GetReportsList(int readFilter, int[] typeFilters, long folderID)
        {
            // Same six slots as the other overload, but here typeFilters and folderID are filled
            // and the last slot gets -1L.
            object[] args = new object[] { UserID, SessionID, readFilter, typeFilters, folderID, -1L };
            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetReportsList", args, GetReportsListUnityCallback);
        }

        /// <summary>
        /// Handles replies from both overloads with the shared sequence, casting to
        /// GetReportsList_ReturnType.
        /// </summary>
        private void GetReportsListUnityCallback(Response response)
        {
            if (getReportsList_UserCallBack != null && response.status == (int)HttpStatusCode.OK)
            {
                CommonTypes.GetReportsList_ReturnType ret = (CommonTypes.GetReportsList_ReturnType)response.ReturnedObject;

                if (UnityEndOfTheWorldHandler(ret)) return;

                // Calling the delegate directly is the same as calling Invoke on it.
                if (isDataNotNull(ret)) getReportsList_UserCallBack(ret);
            }
            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Delegate-based completion for GetReportsList.
        /// </summary>
        [OneWayAttribute()]
        public void OurRemoteAsyncCallBack_GetReportsList(IAsyncResult ar)
        {
            // Retrieve the delegate.
            RemoteAsyncDelegate_GetReportsList del = (RemoteAsyncDelegate_GetReportsList)((AsyncResult)ar).AsyncDelegate;

            // Call EndInvoke to store the result.
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception ex)
            {
                // An empty GetReportsList_ReturnType goes to manageRemoteExpection on failure.
                CommonTypes.GetReportsList_ReturnType retVals = new CommonTypes.GetReportsList_ReturnType();
                manageRemoteExpection(ar, retVals, ex);
            }
        }
        #endregion

        #region GetReport: return a report

        /// <summary>
        /// Stores the handler for single-report replies.
        /// </summary>
        public void set_GetReport_UserCallBack(GetReport_UserCallBack callback)
        {
            getReport_UserCallBack = callback;
        }

        public void GetReport(long reportID)
        {
            // reportID is sent as a long after the session values.
            object[] args = new object[] { UserID, SessionID, reportID };
            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetReport", args, GetReportUnityCallback);
        }

        /// <summary>
        /// Same flow, with the result cast to GetReport_ReturnType.
        /// </summary>
        private void GetReportUnityCallback(Response response)
        {
            if (getReport_UserCallBack != null && response.status == (int)HttpStatusCode.OK)
            {
                CommonTypes.GetReport_ReturnType ret = (CommonTypes.GetReport_ReturnType)response.ReturnedObject;

                if (UnityEndOfTheWorldHandler(ret)) return;

                if (isDataNotNull(ret)) getReport_UserCallBack(ret);
            }
            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Delegate-based completion for GetReport.
        /// </summary>
        [OneWayAttribute()]
        public void OurRemoteAsyncCallBack_GetReport(IAsyncResult ar)
        {
            // Retrieve the delegate.
            RemoteAsyncDelegate_GetReport del = (RemoteAsyncDelegate_GetReport)((AsyncResult)ar).AsyncDelegate;

            // Call EndInvoke to store the result.
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception ex)
            {
                // An empty GetReport_ReturnType goes to manageRemoteExpection on failure.
                CommonTypes.GetReport_ReturnType retVals = new CommonTypes.GetReport_ReturnType();
                manageRemoteExpection(ar, retVals, ex);
            }
        }
        #endregion

        #region ForwardReport: forwards a report

        /// <summary>
        /// Stores the handler for ForwardReport replies.
        /// </summary>
        public void set_ForwardReport_UserCallBack(ForwardReport_UserCallBack callback)
        {
            forwardReport_UserCallBack = callback;
        }

        public void ForwardReport(long reportID, string[] recipients)
        {
            // recipients becomes a single element of args, as one string array, so the request
            // always has four slots however many names it holds.
            object[] args = new object[] { UserID, SessionID, reportID, recipients };
            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "ForwardReport", args, ForwardReportUnityCallback);
        }

        /// <summary>
        /// Same flow, with the result cast to ForwardReport_ReturnType.
        /// </summary>
        private void ForwardReportUnityCallback(Response response)
        {
            if (forwardReport_UserCallBack != null && response.status == (int)HttpStatusCode.OK)
            {
                CommonTypes.ForwardReport_ReturnType ret = (CommonTypes.ForwardReport_ReturnType)response.ReturnedObject;
                

                if (UnityEndOfTheWorldHandler(ret)) return;

                if (isDataNotNull(ret)) forwardReport_UserCallBack(ret);
            }
            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Delegate-based completion for ForwardReport.
        /// </summary>
        [OneWayAttribute()]
        public void OurRemoteAsyncCallBack_ForwardReport(IAsyncResult ar)
        {
            // Retrieve the delegate.
            RemoteAsyncDelegate_ForwardReport del = (RemoteAsyncDelegate_ForwardReport)((AsyncResult)ar).AsyncDelegate;

            // Call EndInvoke to store the result.
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception ex)
            {
                // An empty ForwardReport_ReturnType goes to manageRemoteExpection on failure.
                CommonTypes.ForwardReport_ReturnType retVals = new CommonTypes.ForwardReport_ReturnType();
                manageRemoteExpection(ar, retVals, ex);
            }
        }
        #endregion

        #region ViewBattle: returns data for the battle view

        /// <summary>
        /// Stores the handler for ViewBattle replies.
        /// </summary>
        public void set_ViewBattle_UserCallBack(ViewBattle_UserCallBack callback)
        {
            viewBattle_UserCallBack = callback;
        }

        public void ViewBattle(long reportID)
        {
            // Same arguments as GetReport, but sent to the ViewBattle remote method.
            object[] args = new object[] { UserID, SessionID, reportID };
            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "ViewBattle", args, ViewBattleUnityCallback);
        }

        /// <summary>
        /// Same flow, with the result cast to ViewBattle_ReturnType.
        /// </summary>
        private void ViewBattleUnityCallback(Response response)
        {
            if (viewBattle_UserCallBack != null && response.status == (int)HttpStatusCode.OK)
            {
                CommonTypes.ViewBattle_ReturnType ret = (CommonTypes.ViewBattle_ReturnType)response.ReturnedObject;


                if (UnityEndOfTheWorldHandler(ret)) return;

                if (isDataNotNull(ret)) viewBattle_UserCallBack.Invoke(ret);
            }
            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Delegate-based completion for ViewBattle.
        /// </summary>
        [OneWayAttribute()]
        public void OurRemoteAsyncCallBack_ViewBattle(IAsyncResult ar)
        {
            // Retrieve the delegate.
            RemoteAsyncDelegate_ViewBattle del = (RemoteAsyncDelegate_ViewBattle)((AsyncResult)ar).AsyncDelegate;

            // Call EndInvoke to store the result.
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception ex)
            {
                // An empty ViewBattle_ReturnType goes to manageRemoteExpection on failure.
                CommonTypes.ViewBattle_ReturnType retVals = new CommonTypes.ViewBattle_ReturnType();
                manageRemoteExpection(ar, retVals, ex);
            }
        }
        #endregion

        #region ViewCastle: returns village/castle + defenders for castle view

        /// <summary>
        /// One handler serves both ViewCastle entry points.
        /// </summary>
        public void set_ViewCastle_UserCallBack(ViewCastle_UserCallBack callback)
        {
            viewCastle_UserCallBack = callback;
        }

        public void ViewCastle_Report(long reportID)
        {
            // The village slot gets -1 as an int and the report slot gets reportID, the opposite
            // filling to ViewCastle_Village.
            object[] args = new object[] { UserID, SessionID, -1, reportID };
            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "ViewCastle", args, ViewCastleUnityCallback);
        }

        public void ViewCastle_Village(int villageID)
        {
            // The village slot gets villageID and the report slot gets -1L, a long, so each slot
            // keeps the same type in both entry points.
            object[] args = new object[] { UserID, SessionID, villageID, -1L };
            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "ViewCastle", args, ViewCastleUnityCallback);
        }

        /// <summary>
        /// Handles replies from both entry points, casting to ViewCastle_ReturnType and following
        /// the shared sequence.
        /// </summary>
        private void ViewCastleUnityCallback(Response response)
        {
            if (viewCastle_UserCallBack != null && response.status == (int)HttpStatusCode.OK)
            {
                CommonTypes.ViewCastle_ReturnType ret = (CommonTypes.ViewCastle_ReturnType)response.ReturnedObject;
                

                if (UnityEndOfTheWorldHandler(ret)) return;

                // The handler runs only when isDataNotNull agrees; otherwise the reply goes only
                // to the engine callback below.
                if (isDataNotNull(ret)) viewCastle_UserCallBack.Invoke(ret);
            }
            // Reached for non-OK replies, replies with no handler set, and completed ones, but not
            // after an early return.
            GameEngine.Instance.CallBackFunction(response);
        }

        #endregion

    }
}
