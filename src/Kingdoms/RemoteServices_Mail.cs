/*
 * Handles replies to the mail user search and manages the favourites list. AddUserToFavourites and
 * RemoveUserFromFavourites both call the remote method AddUserToFavourites, differing only in a
 * trailing boolean. Both share one reply handler, so the single registered favourites callback
 * receives the result of either action. Each reply handler calls its user callback only when one
 * is set and the status is 200, then passes the raw response to
 * GameEngine.Instance.CallBackFunction unless UnityEndOfTheWorldHandler returns true. The
 * OurRemoteAsyncCallBack handlers complete the async-delegate form of a call, storing its result
 * or reporting any exception with a new empty return object.
 */
using System;
using UnityEngine;
using CommonTypes;

namespace Kingdoms
{
    public partial class RemoteServices
    {
        void GetMailUserSearchUnityCallback(WelneVan.Unity.HTTP.Response response)
        {
            if (getMailUserSearch_UserCallBack != null && response.status == 200)
            {
                GetMailUserSearch_ReturnType result = (GetMailUserSearch_ReturnType)response.ReturnedObject;

                // A true result exits before the engine forward at the end, so nothing else sees
                // this response.
                if (UnityEndOfTheWorldHandler(result)) return;

                if (isDataNotNull(result))
                    getMailUserSearch_UserCallBack(result);
            }

            GameEngine.Instance.CallBackFunction(response);
        }

        // process the results for this method call - don't need to update form as async callback will occur
        // which updates the form
        [System.Runtime.Remoting.Messaging.OneWay]
        public void OurRemoteAsyncCallBack_GetMailUserSearch(IAsyncResult ar)
        {
            RemoteAsyncDelegate_GetMailUserSearch del = (RemoteAsyncDelegate_GetMailUserSearch)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate;
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (System.Exception e)
            {
                GetMailUserSearch_ReturnType nullResult = new GetMailUserSearch_ReturnType();
                manageRemoteExpection(ar, nullResult, e);
            }
        }




        public void set_AddUserToFavourites_UserCallBack(AddUserToFavourites_UserCallBack callback)
        {
            addUserToFavourites_UserCallBack = callback;
        }

        public void AddUserToFavourites(string userName)
        {
            // The final false selects adding; RemoveUserFromFavourites sends true to the same
            // remote method.
            object[] args = new object[]{UserID,
SessionID,
userName,
false};
            WelneVan.Unity.HTTP.WebRequestDelegate wdel = AddUserToFavouritesUnityCallback;


            RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "AddUserToFavourites", args, wdel);
        }

        public void RemoveUserFromFavourites(string userName)
        {
            object[] args = new object[]{UserID,
SessionID,
userName,
true};
            // Removal reuses the add handler, so replies to removals arrive at
            // addUserToFavourites_UserCallBack as AddUserToFavourites_ReturnType.
            WelneVan.Unity.HTTP.WebRequestDelegate wdel = AddUserToFavouritesUnityCallback;



            RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "AddUserToFavourites", args, wdel);
        }

        void AddUserToFavouritesUnityCallback(WelneVan.Unity.HTTP.Response response)
        {
            if (addUserToFavourites_UserCallBack != null && response.status == 200)
            {
                AddUserToFavourites_ReturnType result = (AddUserToFavourites_ReturnType)response.ReturnedObject;

                if (UnityEndOfTheWorldHandler(result)) return;

                if (isDataNotNull(result))
                    addUserToFavourites_UserCallBack(result);
            }

            GameEngine.Instance.CallBackFunction(response);
        }

        // process the results for this method call - don't need to update form as async callback will occur
        // which updates the form
        [System.Runtime.Remoting.Messaging.OneWay]
        public void OurRemoteAsyncCallBack_AddUserToFavourites(IAsyncResult ar)
        {
            RemoteAsyncDelegate_AddUserToFavourites del = (RemoteAsyncDelegate_AddUserToFavourites)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate;
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (System.Exception e)
            {
                // A fresh empty result is paired with the exception so the failure is recorded
                // against this call's async result.
                AddUserToFavourites_ReturnType nullResult = new AddUserToFavourites_ReturnType();
                manageRemoteExpection(ar, nullResult, e);
            }
        }










    }
}
