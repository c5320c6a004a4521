/*
 * Requests historical data for the current UserID and SessionID and hands the typed reply to
 * whichever callback was last set through set_GetHistoricalData_UserCallBack. GetHistoricalData
 * only starts the HTTP call, and the reply arrives later in GetHistoricalDataUnityCallback. That
 * handler calls the user callback only on status 200, then passes the raw response to
 * GameEngine.Instance.CallBackFunction.
 */
using System;
using UnityEngine;
using CommonTypes;

namespace Kingdoms
{
    public partial class RemoteServices
    {
        public void set_GetHistoricalData_UserCallBack(GetHistoricalData_UserCallBack callback)
        {
            getHistoricalData_UserCallBack = callback;
        }

        void GetHistoricalDataUnityCallback(WelneVan.Unity.HTTP.Response response)
        {
            if (getHistoricalData_UserCallBack != null && response.status == 200)
            {
                GetHistoricalData_ReturnType result = (GetHistoricalData_ReturnType)response.ReturnedObject;

                // Returning here also skips the GameEngine forward below, so a true result ends
                // all handling of this response.
                if (UnityEndOfTheWorldHandler(result)) return;
                if (isDataNotNull(result))
                    getHistoricalData_UserCallBack(result);
            }

            // This sits outside the status check, so non-200 replies and replies with no
            // registered callback still reach the engine.
            GameEngine.Instance.CallBackFunction(response);
        }

        public void GetHistoricalData()
        {
            // Populate the parameters.
            object[] args = new object[]{
                UserID,
                SessionID};

            WelneVan.Unity.HTTP.WebRequestDelegate wdel = GetHistoricalDataUnityCallback;
            RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "GetHistoricalData", args, wdel);
        }

        // process the results for this method call - don't need to update form as async callback will occur
        // which updates the form
        [System.Runtime.Remoting.Messaging.OneWay]
        public void OurRemoteAsyncCallBack_GetHistoricalData(IAsyncResult ar)
        {
            RemoteAsyncDelegate_GetHistoricalData del = (RemoteAsyncDelegate_GetHistoricalData)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate;
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (System.Exception e)
            {
                GetHistoricalData_ReturnType nullResult = new GetHistoricalData_ReturnType();
                manageRemoteExpection(ar, nullResult, e);
            }

        }
    }
}
