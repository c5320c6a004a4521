/*
 * Asks the web server for a resource level of one building type in one village, sending the
 * current UserID and SessionID first. The typed reply goes to the callback set by
 * set_GetResourceLevel_UserCallBack, but only on status 200. The raw response then goes to the
 * game engine. The async-delegate handler stores the result of the other call style, or reports
 * its exception with an empty return object.
 */
using System;
using UnityEngine;
using CommonTypes;

namespace Kingdoms
{
    public partial class RemoteServices
    {
        public void set_GetResourceLevel_UserCallBack(GetResourceLevel_UserCallBack callback)
        {
            getResourceLevel_UserCallBack = callback;
        }

        void GetResourceLevelUnityCallback(WelneVan.Unity.HTTP.Response response)
        {
            if (getResourceLevel_UserCallBack != null && response.status == 200)
            {
                GetResourceLevel_ReturnType result = (GetResourceLevel_ReturnType)response.ReturnedObject;
                // When this returns true the method exits before the engine forward, so the
                // response is dropped entirely.
                if (UnityEndOfTheWorldHandler(result)) return;

                if (isDataNotNull(result))
                    getResourceLevel_UserCallBack(result);
            }

            GameEngine.Instance.CallBackFunction(response);
        }

        public void GetResourceLevel(int villageID, int buildingType)
        {
            // Populate the parameters.
            object[] args = new object[]{
                UserID,
                SessionID,
            villageID,
            buildingType};

            WelneVan.Unity.HTTP.WebRequestDelegate wdel = GetResourceLevelUnityCallback;
            // The args array is positional: UserID, SessionID, villageID, buildingType, in that
            // order.
            RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "GetResourceLevel", args, wdel);
        }

        // process the results for this method call - don't need to update form as async callback will occur
        // which updates the form
        [System.Runtime.Remoting.Messaging.OneWay]
        public void OurRemoteAsyncCallBack_GetResourceLevel(IAsyncResult ar)
        {
            RemoteAsyncDelegate_GetResourceLevel del = (RemoteAsyncDelegate_GetResourceLevel)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate;
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (System.Exception e)
            {
                GetResourceLevel_ReturnType nullResult = new GetResourceLevel_ReturnType();
                manageRemoteExpection(ar, nullResult, e);
            }

        }
    }
}
