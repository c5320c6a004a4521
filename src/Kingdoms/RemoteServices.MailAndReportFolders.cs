/*
 * Sends the signed-in user's mail, report and report-folder requests to the web server and routes
 * the replies back into the game. Each request method puts UserID and SessionID ahead of its own
 * arguments in an object array and passes it to RPCGlobals.HTTP.beginRPC with a server operation
 * name and a private response handler. A handler hands a status-200 reply to the callback stored
 * by the matching set_..._UserCallBack method, unless UnityEndOfTheWorldHandler returns true or
 * isDataNotNull rejects the data. It then forwards the raw response to
 * GameEngine.Instance.CallBackFunction. The OneWay OurRemoteAsyncCallBack_ methods are a separate
 * completion path for delegate-based asynchronous calls.
 */
using System;
using System.Runtime.Remoting.Messaging;
using System.Windows.Forms;
using CommonTypes;

namespace Kingdoms 
{
    public partial class RemoteServices
    {
  
        /// <summary>
        /// Completes a ViewCastle call started through a remoting delegate. With OneWay, the
        /// remoting caller does not wait for this method, so any failure is recorded here rather
        /// than thrown back.
        /// </summary>
        [OneWay()]
        public void OurRemoteAsyncCallBack_ViewCastle(IAsyncResult ar)
        {
            // AsyncResult.AsyncDelegate gives the delegate whose BeginInvoke started the call. The
            // cast assumes ar came from a RemoteAsyncDelegate_ViewCastle and sits outside the try,
            // so it is not covered by the catch below.
            RemoteAsyncDelegate_ViewCastle del = (RemoteAsyncDelegate_ViewCastle)((AsyncResult)ar).AsyncDelegate;
            try
            {
                // EndInvoke either returns the call's result or rethrows what the call threw. A
                // result is stored against ar by storeRPCresult; an exception goes to the catch.
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception e)
            {
                // A new default ViewCastle_ReturnType is given to manageRemoteExpection together
                // with ar and the exception, so the failure is recorded against the same async
                // handle a success would use.
                ViewCastle_ReturnType castle = new ViewCastle_ReturnType();
                manageRemoteExpection(ar, castle, e);
            }
        }

        /// <summary>
        /// One slot serves delete, move and mark-read results alike. Setting it replaces any
        /// earlier callback; null stops delivery, but replies still reach GameEngine.
        /// </summary>
        public void set_DeleteOrMoveReports_UserCallBack(DeleteReports_UserCallBack callback)
        {
            deleteReports_UserCallBack = callback;
        }

        // IMPLEMENTATION -----------------------------
        public void DeleteReports(long[] reportsToDelete)
        {
            // The three DeleteOrMoveReports requests share one slot layout: user, session, action
            // code, report IDs, folder ID. A delete uses action 0 and puts -1 in the folder slot,
            // since no folder is given.
            object[] p = new object[] { UserID, SessionID, (int)0, reportsToDelete, (long)-1 };
            // The reply goes to DeleteOrMoveReportsUnityCallback, the same handler the move and
            // mark-read requests use, so one user callback receives all three kinds of result.
            RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "DeleteOrMoveReports", p, DeleteOrMoveReportsUnityCallback);
        }
        /// <summary>
        /// Same operation as DeleteReports, but with action 1 and the caller's folderID in the last
        /// slot. Here reportsToDelete carries the reports to move.
        /// </summary>
        public void MoveReports(long[] reportsToDelete, long folderID)
        {
            object[] p = new object[] { UserID, SessionID, (int)1, reportsToDelete, folderID };
            RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "DeleteOrMoveReports", p, DeleteOrMoveReportsUnityCallback);
        }
        /// <summary>
        /// Action 2, with -1 in the folder slot, marks the listed reports read through the same
        /// server operation.
        /// </summary>
        public void MarkReportsRead(long[] reportsToMark)
        {
            object[] p = new object[] { UserID, SessionID, (int)2, reportsToMark, -1 };
            RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "DeleteOrMoveReports", p, DeleteOrMoveReportsUnityCallback);
        }

        /// <summary>
        /// The user callback runs only when one is registered and the status is 200. The reply
        /// object is then cast and passed to UnityEndOfTheWorldHandler; if that returns true, the
        /// method ends at once and GameEngine is not called. A non-200 status or a missing callback
        /// skips straight to the GameEngine forward.
        /// </summary>
        private void DeleteOrMoveReportsUnityCallback(WelneVan.Unity.HTTP.Response response)
        {
            if (deleteReports_UserCallBack != null && response.status == 200)
            {
                // The explicit cast requires ReturnedObject to be a DeleteReports_ReturnType or
                // null. Any other type throws InvalidCastException.
                DeleteReports_ReturnType d = (DeleteReports_ReturnType)response.ReturnedObject;

                if (UnityEndOfTheWorldHandler(d))
                    return;

                // The user callback runs only if isDataNotNull accepts d. If it is rejected, the
                // reply still reaches GameEngine below.
                if (isDataNotNull(d))
                {
                    deleteReports_UserCallBack(d);
                }
            }
            // Reached on every path except the early return above. The engine therefore sees
            // non-200 and unhandled replies as well as delivered ones.
            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Remoting completion for DeleteReports, following the same EndInvoke, storeRPCresult and
        /// manageRemoteExpection flow as the ViewCastle method.
        /// </summary>
        [OneWay()]
        public void OurRemoteAsyncCallBack_DeleteReports(IAsyncResult ar)
        {
            RemoteAsyncDelegate_DeleteReports del = (RemoteAsyncDelegate_DeleteReports)((AsyncResult)ar).AsyncDelegate;
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception e)
            {
                // The variable named castle holds a default DeleteReports_ReturnType, which is
                // paired with the exception for manageRemoteExpection.
                DeleteReports_ReturnType castle = new DeleteReports_ReturnType();
                manageRemoteExpection(ar, castle, e);
            }
        }

        /// <summary>
        /// Stores the single callback for filter-update results; a later call replaces it.
        /// </summary>
        public void set_UpdateReportFilters_UserCallBack(UpdateReportFilters_UserCallBack callback)
        {
            updateReportFilters_UserCallBack = callback;
        }

        // IMPLEMENTATION -----------------------------
        public void UpdateReportFilters(ReportFilterList filters)
        { 
            // The whole ReportFilterList is sent as one argument after user and session.
            object[] p = new object[] { UserID, SessionID, filters };
            RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "UpdateReportFilters", p, UpdateReportFiltersUnityCallback);
        }

        /// <summary>
        /// Follows the shared handler rule. The filter callback runs only on status 200 with a
        /// registered callback; every reply except the early-return case reaches GameEngine.
        /// </summary>
        private void UpdateReportFiltersUnityCallback(WelneVan.Unity.HTTP.Response response)
        {
            if (updateReportFilters_UserCallBack != null && response.status == 200)
            {
                UpdateReportFilters_ReturnType d = (UpdateReportFilters_ReturnType)response.ReturnedObject;

                // A true result here ends handling without the GameEngine forward, unlike the
                // non-200 path.
                if (UnityEndOfTheWorldHandler(d))
                    return;

                if (isDataNotNull(d))
                {
                    updateReportFilters_UserCallBack(d);
                }
            }
            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Remoting completion for UpdateReportFilters. A thrown error becomes a default
        /// UpdateReportFilters_ReturnType plus the exception.
        /// </summary>
        [OneWay()]
        public void OurRemoteAsyncCallBack_UpdateReportFilters(IAsyncResult ar)
        {
            RemoteAsyncDelegate_UpdateReportFilters del = (RemoteAsyncDelegate_UpdateReportFilters)((AsyncResult)ar).AsyncDelegate;
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception e)
            {
                UpdateReportFilters_ReturnType castle = new UpdateReportFilters_ReturnType();
                manageRemoteExpection(ar, castle, e);
            }
        }

        /// <summary>
        /// Stores the callback for option-save results; null disables delivery to the caller only.
        /// </summary>
        public void set_UpdateUserOptions_UserCallBack(UpdateUserOptions_UserCallBack callback)
        {
            updateUserOptions_UserCallBack = callback;
        }

        // IMPLEMENTATION -----------------------------
        public void UpdateUserOptions(GameOptionsData options)
        {
            // The GameOptionsData object is passed whole as the third argument.
            object[] p = new object[] { UserID, SessionID, options };
            RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "UpdateUserOptions", p, UpdateUserOptionsUnityCallback);
        }

        /// <summary>
        /// Delivers option-save replies only when a callback is set and the status is 200. The raw
        /// response then goes to GameEngine unless UnityEndOfTheWorldHandler returned true.
        /// </summary>
        private void UpdateUserOptionsUnityCallback(WelneVan.Unity.HTTP.Response response)
        {
            if (updateUserOptions_UserCallBack != null && response.status == 200)
            {
                UpdateUserOptions_ReturnType d = (UpdateUserOptions_ReturnType)response.ReturnedObject;

                if (UnityEndOfTheWorldHandler(d))
                    return;

                if (isDataNotNull(d))
                {
                    updateUserOptions_UserCallBack(d);
                }
            }
            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Remoting completion for UpdateUserOptions, with the same success and failure split as
        /// the other OneWay methods.
        /// </summary>
        [OneWay()]
        public void OurRemoteAsyncCallBack_UpdateUserOptions(IAsyncResult ar)
        {
            RemoteAsyncDelegate_UpdateUserOptions del = (RemoteAsyncDelegate_UpdateUserOptions)((AsyncResult)ar).AsyncDelegate;
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception e)
            {
                UpdateUserOptions_ReturnType castle = new UpdateUserOptions_ReturnType();
                manageRemoteExpection(ar, castle, e);
            }
        }
        /// <summary>
        /// Shared by the list, add and delete folder requests, which all reply through
        /// ManageReportFoldersUnityCallback.
        /// </summary>
        public void set_ManageReportFolders_UserCallBack(ManageReportFolders_UserCallBack callback)
        {
            manageReportFolders_UserCallBack = callback;
        }

        // IMPLEMENTATION -----------------------------
        public void getReportFolders()
        { 
            // Action 0 with folder 0 and an empty name requests the folder list. addReportFolder
            // fixes the action at 1, while deleteReportFolder lets the caller choose it.
            object[] p = new object[] { UserID, SessionID, (int)0, (int)0, string.Empty };
            RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "ManageReportFolders", p, ManageReportFoldersUnityCallback);
        }
        // IMPLEMENTATION -----------------------------
        public void addReportFolder(string folderName)
        { 
            // Action 1 carries folderName, with 0 in the folder-ID slot.
            object[] p = new object[] { UserID, SessionID, (int)1, (int)0, folderName };
            RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "ManageReportFolders", p, ManageReportFoldersUnityCallback);
        }
        // IMPLEMENTATION -----------------------------
        public void deleteReportFolder(long folderID,int mode)
        { 
            // Unlike the fixed codes above, the action slot takes the caller's mode. folderID
            // fills the fourth slot and the name is empty, so the mode value alone decides which
            // action the server receives.
            object[] p = new object[] { UserID, SessionID, mode, folderID, string.Empty };
            RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "ManageReportFolders", p, ManageReportFoldersUnityCallback);
        }

        //UnityCallback
        private void ManageReportFoldersUnityCallback(WelneVan.Unity.HTTP.Response response)
        {
            if (manageReportFolders_UserCallBack != null && response.status == 200)
            {
                ManageReportFolders_ReturnType d = (ManageReportFolders_ReturnType)response.ReturnedObject;

                // True ends the method before both the user callback and the GameEngine forward.
                if (UnityEndOfTheWorldHandler(d))
                    return;

                if (isDataNotNull(d))
                {
                    manageReportFolders_UserCallBack(d);
                }
            }
            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Remoting completion for ManageReportFolders; a failure is recorded with a default
        /// ManageReportFolders_ReturnType.
        /// </summary>
        [OneWay()]
        public void OurRemoteAsyncCallBack_ManageReportFolders(IAsyncResult ar)
        {
            RemoteAsyncDelegate_ManageReportFolders del = (RemoteAsyncDelegate_ManageReportFolders)((AsyncResult)ar).AsyncDelegate;
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception e)
            {
                ManageReportFolders_ReturnType castle = new ManageReportFolders_ReturnType();
                manageRemoteExpection(ar, castle, e);
            }
        }

        /// <summary>
        /// Stores the callback for thread-list results; setting it again replaces the earlier one.
        /// </summary>
        public void set_GetMailThreadList_UserCallBack(GetMailThreadList_UserCallBack callback)
        {
            getMailThreadList_UserCallBack = callback;
        }

        // IMPLEMENTATION -----------------------------
        public void GetMailThreadList(bool initialRequest, int mode, DateTime lastRetrieved)
        {
            // initialRequest, mode and lastRetrieved are passed through in that order. The
            // DateTime is sent as given, with no conversion here.
            object[] p = new object[] { UserID, SessionID, initialRequest, mode, lastRetrieved };
            RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "GetMailThreadList", p, GetMailThreadListUnityCallback);
        }

        /// <summary>
        /// Thread-list replies reach the caller's callback only on status 200 with data that
        /// isDataNotNull accepts. In every other case except the early return, only GameEngine sees
        /// them.
        /// </summary>
        private void GetMailThreadListUnityCallback(WelneVan.Unity.HTTP.Response response)
        {
            if (getMailThreadList_UserCallBack != null && response.status == 200)
            {
                GetMailThreadList_ReturnType d = (GetMailThreadList_ReturnType)response.ReturnedObject;

                if (UnityEndOfTheWorldHandler(d))
                    return;

                if (isDataNotNull(d))
                {
                    getMailThreadList_UserCallBack(d);
                }
            }
            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Remoting completion for GetMailThreadList, storing either the EndInvoke result or a
        /// default return object plus the exception.
        /// </summary>
        [OneWay()]
        public void OurRemoteAsyncCallBack_GetMailThreadList(IAsyncResult ar)
        {
            RemoteAsyncDelegate_GetMailThreadList del = (RemoteAsyncDelegate_GetMailThreadList)((AsyncResult)ar).AsyncDelegate;
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception e)
            {
                GetMailThreadList_ReturnType castle = new GetMailThreadList_ReturnType();
                manageRemoteExpection(ar, castle, e);
            }
        }

        /// <summary>
        /// Stores the callback that receives single-thread results.
        /// </summary>
        public void set_GetMailThread_UserCallBack(GetMailThread_UserCallBack callback)
        {
            getMailThread_UserCallBack = callback;
        }

        // IMPLEMENTATION -----------------------------
        public void GetMailThread(long threadID, int localCount, long highestSegmentID)
        {
            // threadID, localCount and highestSegmentID follow the session in that order. The
            // method does no checking of its own, so a caller's values reach the server unchanged.
            object[] p = new object[] { UserID, SessionID, threadID, localCount, highestSegmentID };
            RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "GetMailThread", p, GetMailThreadUnityCallback);
        }

        /// <summary>
        /// Same gate as the other handlers. A status other than 200, for example 500, skips the
        /// cast and the callback but is still forwarded to GameEngine.
        /// </summary>
        private void GetMailThreadUnityCallback(WelneVan.Unity.HTTP.Response response)
        {
            if (getMailThread_UserCallBack != null && response.status == 200)
            {
                GetMailThread_ReturnType d = (GetMailThread_ReturnType)response.ReturnedObject;

                if (UnityEndOfTheWorldHandler(d))
                    return;

                if (isDataNotNull(d))
                {
                    getMailThread_UserCallBack(d);
                }
            }
            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Remoting completion for GetMailThread.
        /// </summary>
        [OneWay()]
        public void OurRemoteAsyncCallBack_GetMailThread(IAsyncResult ar)
        {
            RemoteAsyncDelegate_GetMailThread del = (RemoteAsyncDelegate_GetMailThread)((AsyncResult)ar).AsyncDelegate;
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception e)
            {
                GetMailThread_ReturnType castle = new GetMailThread_ReturnType();
                manageRemoteExpection(ar, castle, e);
            }
        }

        /// <summary>
        /// Stores the callback for mail-folder list results.
        /// </summary>
        public void set_GetMailFolders_UserCallBack(GetMailFolders_UserCallBack callback)
        {
            getMailFolders_UserCallBack = callback;
        }

        // IMPLEMENTATION -----------------------------
        public void GetMailFolders()
        {
            // Only user and session are sent; the server alone decides which folders come back.
            object[] p = new object[] { UserID, SessionID };
            RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "GetMailFolders", p, GetMailFoldersUnityCallback);
        }

        /// <summary>
        /// Passes the folder list to the registered callback on status 200, then forwards the
        /// response to GameEngine unless UnityEndOfTheWorldHandler returned true.
        /// </summary>
        private void GetMailFoldersUnityCallback(WelneVan.Unity.HTTP.Response response)
        {
            if (getMailFolders_UserCallBack != null && response.status == 200)
            {
                GetMailFolders_ReturnType d = (GetMailFolders_ReturnType)response.ReturnedObject;

                if (UnityEndOfTheWorldHandler(d))
                    return;

                if (isDataNotNull(d))
                {
                    getMailFolders_UserCallBack(d);
                }
            }
            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Remoting completion for GetMailFolders; failures become a default
        /// GetMailFolders_ReturnType plus the exception.
        /// </summary>
        [OneWay()]
        public void OurRemoteAsyncCallBack_GetMailFolders(IAsyncResult ar)
        {
            RemoteAsyncDelegate_GetMailFolders del = (RemoteAsyncDelegate_GetMailFolders)((AsyncResult)ar).AsyncDelegate;
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception e)
            {
                GetMailFolders_ReturnType castle = new GetMailFolders_ReturnType();
                manageRemoteExpection(ar, castle, e);
            }
        }

        /// <summary>
        /// Stores the callback for folder-creation results.
        /// </summary>
        public void set_CreateMailFolder_UserCallBack(CreateMailFolder_UserCallBack callback)
        {
            createMailFolder_UserCallBack = callback;
        }
        public void CreateMailFolder(string folderName)
        {
            // folderName is the only argument after the session; no empty or duplicate check
            // happens here.
            object[] p = new object[] { UserID, SessionID, folderName };
            RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "CreateMailFolder", p, CreateMailFolderUnityCallback);
        }

        /// <summary>
        /// Creation results follow the shared handler rule: callback on 200 and accepted data, then
        /// the GameEngine forward.
        /// </summary>
        private void CreateMailFolderUnityCallback(WelneVan.Unity.HTTP.Response response)
        {
            if (createMailFolder_UserCallBack != null && response.status == 200)
            {
                CreateMailFolder_ReturnType d = (CreateMailFolder_ReturnType)response.ReturnedObject;

                if (UnityEndOfTheWorldHandler(d))
                    return;

                if (isDataNotNull(d))
                {
                    createMailFolder_UserCallBack(d);
                }
            }
            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Remoting completion for CreateMailFolder.
        /// </summary>
        [OneWay()]
        public void OurRemoteAsyncCallBack_CreateMailFolder(IAsyncResult ar)
        {
            RemoteAsyncDelegate_CreateMailFolder del = (RemoteAsyncDelegate_CreateMailFolder)((AsyncResult)ar).AsyncDelegate;
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception e)
            {
                CreateMailFolder_ReturnType castle = new CreateMailFolder_ReturnType();
                manageRemoteExpection(ar, castle, e);
            }
        }

        /// <summary>
        /// Stores the callback for thread-move results.
        /// </summary>
        public void set_MoveToMailFolder_UserCallBack(MoveToMailFolder_UserCallBack callback)
        {
            moveToMailFolder_UserCallBack = callback;
        }
        public void MoveToMailFolder(long threadID, long folderID)
        {
            // threadID comes before folderID in the argument list; swapping them would send the
            // IDs in the wrong slots.
            object[] p = new object[] { UserID, SessionID, threadID, folderID };
            RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "MoveToMailFolder", p, MoveToMailFolderUnityCallback);
        }

        /// <summary>
        /// Move results reach the caller only on a 200 status with a registered callback. The
        /// response reaches GameEngine in every case except the early return.
        /// </summary>
        private void MoveToMailFolderUnityCallback(WelneVan.Unity.HTTP.Response response)
        {
            if (moveToMailFolder_UserCallBack != null && response.status == 200)
            {
                MoveToMailFolder_ReturnType d = (MoveToMailFolder_ReturnType)response.ReturnedObject;

                if (UnityEndOfTheWorldHandler(d))
                    return;

                if (isDataNotNull(d))
                {
                    moveToMailFolder_UserCallBack(d);
                }
            }
            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Remoting completion for MoveToMailFolder.
        /// </summary>
        [OneWay()]
        public void OurRemoteAsyncCallBack_MoveToMailFolder(IAsyncResult ar)
        {
            RemoteAsyncDelegate_MoveToMailFolder del = (RemoteAsyncDelegate_MoveToMailFolder)((AsyncResult)ar).AsyncDelegate;
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception e)
            {
                MoveToMailFolder_ReturnType castle = new MoveToMailFolder_ReturnType();
                manageRemoteExpection(ar, castle, e);
            }
        }

        /// <summary>
        /// Stores the callback for folder-removal results.
        /// </summary>
        public void set_RemoveMailFolder_UserCallBack(RemoveMailFolder_UserCallBack callback)
        {
            removeMailFolder_UserCallBack = callback;
        }
        public void RemoveMailFolder(long folderID)
        {
            // Only folderID follows the session.
            object[] p = new object[] { UserID, SessionID, folderID };
            RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "RemoveMailFolder", p, RemoveMailFolderUnityCallback);
        }

        /// <summary>
        /// Removal replies pass the same three gates, namely callback present, status 200 and
        /// isDataNotNull, before the user callback runs.
        /// </summary>
        private void RemoveMailFolderUnityCallback(WelneVan.Unity.HTTP.Response response)
        {
            if (removeMailFolder_UserCallBack != null && response.status == 200)
            {
                RemoveMailFolder_ReturnType d = (RemoveMailFolder_ReturnType)response.ReturnedObject;

                if (UnityEndOfTheWorldHandler(d))
                    return;

                if (isDataNotNull(d))
                {
                    removeMailFolder_UserCallBack(d);
                }
            }
            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Remoting completion for RemoveMailFolder.
        /// </summary>
        [OneWay()]
        public void OurRemoteAsyncCallBack_RemoveMailFolder(IAsyncResult ar)
        {
            RemoteAsyncDelegate_RemoveMailFolder del = (RemoteAsyncDelegate_RemoveMailFolder)((AsyncResult)ar).AsyncDelegate;
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception e)
            {
                RemoveMailFolder_ReturnType castle = new RemoveMailFolder_ReturnType();
                manageRemoteExpection(ar, castle, e);
            }
        }

        /// <summary>
        /// Stores the callback for mail-report results.
        /// </summary>
        public void set_ReportMail_UserCallBack(ReportMail_UserCallBack callback)
        {
            reportMail_UserCallBack = callback;
        }

        // IMPLEMENTATION -----------------------------
        public void ReportMail(long mailID, long threadID, string reason, string summary)
        {
            // mailID, threadID, reason and summary follow the session in that order, all as given
            // by the caller.
            object[] p = new object[] { UserID, SessionID, mailID, threadID, reason, summary };
            RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "ReportMail", p, ReportMailUnityCallback);
        }

        /// <summary>
        /// Report-mail replies reach the callback on status 200 with accepted data, then go to
        /// GameEngine.
        /// </summary>
        private void ReportMailUnityCallback(WelneVan.Unity.HTTP.Response response)
        {
            if (reportMail_UserCallBack != null && response.status == 200)
            {
                ReportMail_ReturnType d = (ReportMail_ReturnType)response.ReturnedObject;

                if (UnityEndOfTheWorldHandler(d))
                    return;

                if (isDataNotNull(d))
                {
                    reportMail_UserCallBack(d);
                }
            }
            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Remoting completion for ReportMail.
        /// </summary>
        [OneWay()]
        public void OurRemoteAsyncCallBack_ReportMail(IAsyncResult ar)
        {
            RemoteAsyncDelegate_ReportMail del = (RemoteAsyncDelegate_ReportMail)((AsyncResult)ar).AsyncDelegate;
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception e)
            {
                ReportMail_ReturnType castle = new ReportMail_ReturnType();
                manageRemoteExpection(ar, castle, e);
            }
        }

        /// <summary>
        /// One callback receives the results of FlagMailRead, FlagThreadRead and FlagThreadUnread,
        /// since all three reply through FlagMailReadUnityCallback.
        /// </summary>
        public void set_FlagMailRead_UserCallBack(FlagMailRead_UserCallBack callback)
        {
            flagMailRead_UserCallBack = callback;
        }
        public void FlagMailRead(long mailID)
        {
            // The slots after the session are mail ID, thread ID and read flag, with -1 marking
            // the unused ID. FlagMailRead(42) sends 42, -1, true; FlagThreadRead(7) sends -1, 7,
            // true; FlagThreadUnread(7) sends -1, 7, false.
            object[] p = new object[] { UserID, SessionID, mailID, (long)-1, true };
            RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "FlagMailRead", p, FlagMailReadUnityCallback);
        }
        public void FlagThreadRead(long threadID)
        {
            object[] p = new object[] { UserID, SessionID, (long)-1, threadID, true };
            RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "FlagMailRead", p, FlagMailReadUnityCallback);
        }
        public void FlagThreadUnread(long threadID)
        {
            object[] p = new object[] { UserID, SessionID, (long)-1, threadID, false };
            RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "FlagMailRead", p, FlagMailReadUnityCallback);
        }

        /// <summary>
        /// All three flag requests reply here, so the callback cannot rely on the handler to tell a
        /// mail flag from a thread flag.
        /// </summary>
        private void FlagMailReadUnityCallback(WelneVan.Unity.HTTP.Response response)
        {
            if (flagMailRead_UserCallBack != null && response.status == 200)
            {
                FlagMailRead_ReturnType d = (FlagMailRead_ReturnType)response.ReturnedObject;

                if (UnityEndOfTheWorldHandler(d))
                    return;

                if (isDataNotNull(d))
                {
                    flagMailRead_UserCallBack(d);
                }
            }
            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Remoting completion for FlagMailRead.
        /// </summary>
        [OneWay()]
        public void OurRemoteAsyncCallBack_FlagMailRead(IAsyncResult ar)
        {
            RemoteAsyncDelegate_FlagMailRead del = (RemoteAsyncDelegate_FlagMailRead)((AsyncResult)ar).AsyncDelegate;
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception e)
            {
                FlagMailRead_ReturnType castle = new FlagMailRead_ReturnType();
                manageRemoteExpection(ar, castle, e);
            }
        }

        /// <summary>
        /// Stores the callback for send results. It is not called when the server reports a
        /// communication ban.
        /// </summary>
        public void set_SendMail_UserCallBack(SendMail_UserCallBack callback)
        {
            sendMail_UserCallBack = callback;
        }

        // IMPLEMENTATION -----------------------------
        public void SendMail(string subject, string body, string[] recipients, long threadID, bool forwardThread)
        {
            // subject, body, the recipients array, threadID and forwardThread follow the session
            // in that order.
            object[] p = new object[] { UserID, SessionID, subject, body, recipients, threadID, forwardThread };
            RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "SendMail", p, SendMailUnityCallback);
        }

        /// <summary>
        /// Adds one case to the shared handler pattern: a failed send caused by a communication ban
        /// shows a message box instead of calling the user callback.
        /// </summary>
        private void SendMailUnityCallback(WelneVan.Unity.HTTP.Response response)
        {
            if (sendMail_UserCallBack != null && response.status == 200)
            {
                SendMail_ReturnType d = (SendMail_ReturnType)response.ReturnedObject;

                if (UnityEndOfTheWorldHandler(d))
                    return;

                if (isDataNotNull(d))
                {
                    // Both conditions must hold. A failed send with any other error code, or a
                    // successful one, still goes to sendMail_UserCallBack.
                    if (!d.Success && d.m_errorCode == ErrorCodes.ErrorCode.COMMUNICATION_BAN)
                    {
                        MyMessageBoxPopUp pop = new MyMessageBoxPopUp();
                        // The message and title come from SK.Text calls, and URLs.IPSharingPage is
                        // appended to the message after a line break.
                        pop.init(SK.Text("ChatScreenManager_Ban_Message_mail", "Your mail posting privileges have been suspended for violations of the game rules or code of conduct.")
                            + Environment.NewLine + URLs.IPSharingPage,
                            SK.Text("GENERIC_Mail Banned", "Mail Posting Privileges Ban"),
                            2,
                            null,
                            true,
                            0,
                            30);
                        // This return skips both sendMail_UserCallBack and
                        // GameEngine.Instance.CallBackFunction, so on a ban the engine never
                        // receives this response.
                        return;
                    }
                    sendMail_UserCallBack(d);
                }
            }
            GameEngine.Instance.CallBackFunction(response);
        }
        /// <summary>
        /// Remoting completion for SendMail. No ban check happens on this path; the result or
        /// exception is only stored.
        /// </summary>
        [OneWay()]
        public void OurRemoteAsyncCallBack_SendMail(IAsyncResult ar)
        {
            RemoteAsyncDelegate_SendMail del = (RemoteAsyncDelegate_SendMail)((AsyncResult)ar).AsyncDelegate;
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception e)
            {
                SendMail_ReturnType castle = new SendMail_ReturnType();
                manageRemoteExpection(ar, castle, e);
            }
        }

        /// <summary>
        /// Stores the callback for special-mail results.
        /// </summary>
        public void set_SendSpecialMail_UserCallBack(SendSpecialMail_UserCallBack callback)
        {
            sendSpecialMail_UserCallBack = callback;
        }

        // IMPLEMENTATION -----------------------------
        public void SendSpecialMail(int mailType, int area, string subject, string body)
        {
            // mailType and area come before subject and body and are sent as plain ints.
            object[] p = new object[] { UserID, SessionID, mailType, area, subject, body };
            RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "SendSpecialMail", p, SendSpecialMailUnityCallback);
        }

        /// <summary>
        /// Special-mail replies follow the shared rule, without the ban popup that SendMail
        /// applies.
        /// </summary>
        private void SendSpecialMailUnityCallback(WelneVan.Unity.HTTP.Response response)
        {
            if (sendSpecialMail_UserCallBack != null && response.status == 200)
            {
                SendSpecialMail_ReturnType d = (SendSpecialMail_ReturnType)response.ReturnedObject;

                if (UnityEndOfTheWorldHandler(d))
                    return;

                if (isDataNotNull(d))
                {
                    sendSpecialMail_UserCallBack(d);
                }
            }
            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Remoting completion for SendSpecialMail.
        /// </summary>
        [OneWay()]
        public void OurRemoteAsyncCallBack_SendSpecialMail(IAsyncResult ar)
        {
            RemoteAsyncDelegate_SendSpecialMail del = (RemoteAsyncDelegate_SendSpecialMail)((AsyncResult)ar).AsyncDelegate;
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception e)
            {
                SendSpecialMail_ReturnType castle = new SendSpecialMail_ReturnType();
                manageRemoteExpection(ar, castle, e);
            }
        }

        /// <summary>
        /// Stores the callback for thread-deletion results.
        /// </summary>
        public void set_DeleteMailThread_UserCallBack(DeleteMailThread_UserCallBack callback)
        {
            deleteMailThread_UserCallBack = callback;
        }

        // IMPLEMENTATION -----------------------------
        public void DeleteMailThread(long threadID)
        {
            // Only threadID follows the session.
            object[] p = new object[] { UserID, SessionID, threadID };
            RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "DeleteMailThread", p, DeleteMailThreadUnityCallback);
        }

        /// <summary>
        /// Deletion replies reach the callback on status 200 with accepted data; the raw response
        /// then goes to GameEngine unless the early return fires.
        /// </summary>
        private void DeleteMailThreadUnityCallback(WelneVan.Unity.HTTP.Response response)
        {
            if (deleteMailThread_UserCallBack != null && response.status == 200)
            {
                DeleteMailThread_ReturnType d = (DeleteMailThread_ReturnType)response.ReturnedObject;

                if (UnityEndOfTheWorldHandler(d))
                    return;

                if (isDataNotNull(d))
                {
                    deleteMailThread_UserCallBack(d);
                }
            }
            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Stores the callback for recipient-history results.
        /// </summary>
        public void set_GetMailRecipientsHistory_UserCallBack(GetMailRecipientsHistory_UserCallBack callback)
        {
            getMailRecipientsHistory_UserCallBack = callback;
        }

        // IMPLEMENTATION -----------------------------
        public void GetMailRecipientsHistory()
        {
            // Only user and session are sent; the history comes from the server.
            object[] p = new object[] { UserID, SessionID };
            RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "GetMailRecipientsHistory", p, GetMailRecipientsHistoryUnityCallback);
        }
        /// <summary>
        /// History replies reach the callback under the same three gates, and are then forwarded to
        /// GameEngine.
        /// </summary>
        private void GetMailRecipientsHistoryUnityCallback(WelneVan.Unity.HTTP.Response response)
        {
            if (getMailRecipientsHistory_UserCallBack != null && response.status == 200)
            {
                GetMailRecipientsHistory_ReturnType d = (GetMailRecipientsHistory_ReturnType)response.ReturnedObject;

                if (UnityEndOfTheWorldHandler(d))
                    return;

                if (isDataNotNull(d))
                {
                    getMailRecipientsHistory_UserCallBack(d);
                }
            }
            GameEngine.Instance.CallBackFunction(response);
        }

        /// <summary>
        /// Remoting completion for GetMailRecipientsHistory.
        /// </summary>
        [OneWay()]
        public void OurRemoteAsyncCallBack_GetMailRecipientsHistory(IAsyncResult ar)
        {
            RemoteAsyncDelegate_GetMailRecipientsHistory del = (RemoteAsyncDelegate_GetMailRecipientsHistory)((AsyncResult)ar).AsyncDelegate;
            try
            {
                storeRPCresult(ar, del.EndInvoke(ar));
            }
            catch (Exception e)
            {
                GetMailRecipientsHistory_ReturnType castle = new GetMailRecipientsHistory_ReturnType();
                manageRemoteExpection(ar, castle, e);
            }
        }

        /// <summary>
        /// Stores the callback for user-search results.
        /// </summary>
        public void set_GetMailUserSearch_UserCallBack(GetMailUserSearch_UserCallBack callback)
        {
            getMailUserSearch_UserCallBack = callback;
        }
        /// <summary>
        /// filter is sent as given, with no trimming or length check, and the reply goes to
        /// GetMailUserSearchUnityCallback.
        /// </summary>
        public void GetMailUserSearch(string filter)
        {
            object[] p = new object[] { UserID, SessionID, filter };
            RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "GetMailUserSearch", p, GetMailUserSearchUnityCallback);
        }
    }
}
