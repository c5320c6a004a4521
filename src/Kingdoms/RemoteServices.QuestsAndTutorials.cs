/*
 * Wraps server calls for quests, tutorials, achievements, cards, diplomacy, commands, the reward
 * wheel and vacation mode, each as a request method paired with a response handler on the partial
 * RemoteServices class. Each request method packs UserID and SessionID, followed by its own
 * arguments, into a positional object array. It then starts an HTTP RPC to URL_WEBSERVER by method
 * name, with the matching UnityCallback as completion delegate. That handler runs the delegate
 * stored by the matching set_..._UserCallBack only on status 200, after the
 * UnityEndOfTheWorldHandler check and, in most handlers, an isDataNotNull check. It then forwards
 * the response to GameEngine.Instance.CallBackFunction. The OurRemoteAsyncCallBack_ methods end an
 * asynchronous delegate call and pass either its result, or a new empty return object plus the
 * exception, to storeRPCresult or manageRemoteExpection.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;

using CommonTypes;
using WelneVan.Unity.HTTP;
using WelneVan.Unity.XMLRPC;
namespace Kingdoms
{
	public partial class RemoteServices
    {
		/// <summary>
		/// Completion routine for an asynchronous delegate call, marked one-way so whoever invokes
		/// it does not wait for it or receive its outcome. For that reason every exception from
		/// ending the call is dealt with inside the try below rather than thrown out.
		/// </summary>
		[OneWayAttribute()]
		public void OurRemoteAsyncCallBack_UpdateCurrentCards(IAsyncResult ar)
		{
			// The IAsyncResult must be the AsyncResult produced by this delegate type's
			// BeginInvoke, or this cast throws before the try is reached.
			RemoteAsyncDelegate_UpdateCurrentCards RemoteDel = (RemoteAsyncDelegate_UpdateCurrentCards)((AsyncResult)ar).AsyncDelegate;
			try {
				// EndInvoke either yields the remote return value, which storeRPCresult records
				// against this async result, or rethrows whatever the call raised.
				storeRPCresult(ar,RemoteDel.EndInvoke(ar));
				// Do anything you want with the return value. 
			} catch (Exception e) {
                // A fresh, empty return object of the matching type is created so
                // manageRemoteExpection gets a typed result to pair with the exception. Every
                // completion routine in this file follows this same shape.
                CommonTypes.UpdateCurrentCards_ReturnType returnobject = new CommonTypes.UpdateCurrentCards_ReturnType();
				manageRemoteExpection(ar,returnobject,e);
			}
		}

        /// <summary>
        /// Holds a single handler: each call overwrites the previous one instead of adding to it.
        /// Passing null stops the user handler from running while responses still reach the game
        /// engine.
        /// </summary>
        public void set_TutorialCommand_UserCallBack(RemoteServices.TutorialCommand_UserCallBack callback)
        {
            tutorialCommand_UserCallBack = callback;
        }
        
        /// <summary>
        /// Arguments are positional, UserID first, SessionID second and command third, so the
        /// server method named in the string must take them in that order. The call returns at
        /// once, and the reply arrives later in TutorialCommandUnityCallback.
        /// </summary>
        public void TutorialCommand(int command) 
        {
            
			object[] objects = new object[]{UserID, SessionID, command};
            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "TutorialCommand", objects, new WebRequestDelegate (TutorialCommandUnityCallback));
        }
        
        void TutorialCommandUnityCallback(Response response)
        {
            // Both conditions gate only the user handler: a non-200 status or no registered
            // handler skips straight to the game-engine forward at the end.
            if(tutorialCommand_UserCallBack != null && response.status == 200)
            {
                // This is a direct cast, so a ReturnedObject of any other type throws
                // InvalidCastException here, and the rest of the method, including the forward,
                // does not run.
                CommonTypes.TutorialCommand_ReturnType returnObj = (CommonTypes.TutorialCommand_ReturnType)response.ReturnedObject;
                // When UnityEndOfTheWorldHandler reports true the method returns here. Neither the
                // user handler nor GameEngine.Instance.CallBackFunction then sees this response.
                if(UnityEndOfTheWorldHandler(returnObj)) return;
                // isDataNotNull decides only whether the user handler runs; when it is false the
                // response is still forwarded below.
                if(isDataNotNull(returnObj))
                {
                    tutorialCommand_UserCallBack(returnObj);
                }
            }
            // Reached for every response that did not take the early return or throw, including
            // failed statuses and replies with no handler registered.
            GameEngine.Instance.CallBackFunction(response);
        }
        
		[OneWayAttribute()]
		public void OurRemoteAsyncCallBack_TutorialCommand(IAsyncResult ar)
		{
			// Same completion pattern as the UpdateCurrentCards routine, typed for
			// TutorialCommand.
			RemoteAsyncDelegate_TutorialCommand RemoteDel = (RemoteAsyncDelegate_TutorialCommand)((AsyncResult)ar).AsyncDelegate;
			try {
				storeRPCresult(ar,RemoteDel.EndInvoke(ar));
				// Do anything you want with the return value. 
			} catch (Exception e) {
                CommonTypes.TutorialCommand_ReturnType returnobject = new CommonTypes.TutorialCommand_ReturnType();
				manageRemoteExpection(ar,returnobject,e);
			}
		}
        /// <summary>
        /// Single-slot like the other setters; it must be set before the GetQuestStatus reply
        /// arrives for the handler to see it.
        /// </summary>
        public void set_GetQuestStatus_UserCallBack(RemoteServices.GetQuestStatus_UserCallBack callback)
        {
            getQuestStatus_UserCallBack = callback;
        }
        
        /// <summary>
        /// Sends only the session pair, with no call-specific argument.
        /// </summary>
        public void GetQuestStatus() 
        {
            
			object[] objects = new object[]{UserID, SessionID};
            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetQuestStatus", objects, new WebRequestDelegate (GetQuestStatusUnityCallback));
        }
        
        /// <summary>
        /// Same order as TutorialCommandUnityCallback: status and handler gate, end-of-world check,
        /// isDataNotNull, then the forward.
        /// </summary>
        void GetQuestStatusUnityCallback(Response response)
        {
            if(getQuestStatus_UserCallBack != null && response.status == 200)
            {
                CommonTypes.GetQuestStatus_ReturnType returnObj = (CommonTypes.GetQuestStatus_ReturnType)response.ReturnedObject;
                if(UnityEndOfTheWorldHandler(returnObj)) return;
                if(isDataNotNull(returnObj))
                {
                    getQuestStatus_UserCallBack(returnObj);
                }
            }
            GameEngine.Instance.CallBackFunction(response);
        }
        
		[OneWayAttribute()]
		public void OurRemoteAsyncCallBack_GetQuestStatus(IAsyncResult ar)
		{
			RemoteAsyncDelegate_GetQuestStatus RemoteDel = (RemoteAsyncDelegate_GetQuestStatus)((AsyncResult)ar).AsyncDelegate;
			try {
				storeRPCresult(ar,RemoteDel.EndInvoke(ar));
				// Do anything you want with the return value. 
			} catch (Exception e) {
                CommonTypes.GetQuestStatus_ReturnType returnobject = new CommonTypes.GetQuestStatus_ReturnType();
				manageRemoteExpection(ar,returnobject,e);
			}
		}
        public void set_CompleteQuest_UserCallBack(RemoteServices.CompleteQuest_UserCallBack callback)
        {
            completeQuest_UserCallBack = callback;
        }
        
        /// <summary>
        /// The quest number goes in the third slot after UserID and SessionID.
        /// </summary>
        public void CompleteQuest(int quest) 
        {
            
			object[] objects = new object[]{UserID, SessionID, quest};
            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "CompleteQuest", objects, new WebRequestDelegate (CompleteQuestUnityCallback));
        }
        
        /// <summary>
        /// A true result from UnityEndOfTheWorldHandler returns before the forward, as in the other
        /// handlers.
        /// </summary>
        void CompleteQuestUnityCallback(Response response)
        {
            if(completeQuest_UserCallBack != null && response.status == 200)
            {
                CommonTypes.CompleteQuest_ReturnType returnObj = (CommonTypes.CompleteQuest_ReturnType)response.ReturnedObject;
                if(UnityEndOfTheWorldHandler(returnObj)) return;
                if(isDataNotNull(returnObj))
                {
                    completeQuest_UserCallBack(returnObj);
                }
            }
            GameEngine.Instance.CallBackFunction(response);
        }
        
		[OneWayAttribute()]
		public void OurRemoteAsyncCallBack_CompleteQuest(IAsyncResult ar)
		{
			RemoteAsyncDelegate_CompleteQuest RemoteDel = (RemoteAsyncDelegate_CompleteQuest)((AsyncResult)ar).AsyncDelegate;
			try {
				storeRPCresult(ar,RemoteDel.EndInvoke(ar));
				// Do anything you want with the return value. 
			} catch (Exception e) {
                CommonTypes.CompleteQuest_ReturnType returnobject = new CommonTypes.CompleteQuest_ReturnType();
				manageRemoteExpection(ar,returnobject,e);
			}
		}
        
        public void set_FlagQuestObjectiveComplete_UserCallBack(RemoteServices.FlagQuestObjectiveComplete_UserCallBack callback)
        {
			flagQuestObjectiveComplete_UserCallBack = callback;
        }
        
        /// <summary>
        /// The objective value is sent third; the reply is routed to
        /// FlagQuestObjectiveCompleteUnityCallback.
        /// </summary>
        public void FlagQuestObjectiveComplete(int objective) 
        {
			object[] objects = new object[]{UserID, SessionID, objective};
            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "FlagQuestObjectiveComplete", objects, new WebRequestDelegate (FlagQuestObjectiveCompleteUnityCallback));

        }
        
        void FlagQuestObjectiveCompleteUnityCallback(Response response)
        {
            // If no handler was set through set_FlagQuestObjectiveComplete_UserCallBack, the reply
            // is only forwarded to the game engine.
            if(flagQuestObjectiveComplete_UserCallBack != null && response.status == 200)
            {
                CommonTypes.FlagQuestObjectiveComplete_ReturnType returnObj = (CommonTypes.FlagQuestObjectiveComplete_ReturnType)response.ReturnedObject;
                if(UnityEndOfTheWorldHandler(returnObj)) return;
                if(isDataNotNull(returnObj))
                {
					flagQuestObjectiveComplete_UserCallBack(returnObj);
                }
            }
            GameEngine.Instance.CallBackFunction(response);
        }        
            
		[OneWayAttribute()]
		public void OurRemoteAsyncCallBack_FlagQuestObjectiveComplete(IAsyncResult ar)
		{
			RemoteAsyncDelegate_FlagQuestObjectiveComplete RemoteDel = (RemoteAsyncDelegate_FlagQuestObjectiveComplete)((AsyncResult)ar).AsyncDelegate;
			try {
				storeRPCresult(ar,RemoteDel.EndInvoke(ar));
				// Do anything you want with the return value. 
			} catch (Exception e) {
                CommonTypes.FlagQuestObjectiveComplete_ReturnType returnobject = new CommonTypes.FlagQuestObjectiveComplete_ReturnType();
				manageRemoteExpection(ar,returnobject,e);
			}
		}
        public void set_CheckQuestObjectiveComplete_UserCallBack(RemoteServices.CheckQuestObjectiveComplete_UserCallBack callback)
        {
            checkQuestObjectiveComplete_UserCallBack = callback;
        }
        
        /// <summary>
        /// The value sent in the third slot is the quest argument.
        /// </summary>
        public void CheckQuestObjectiveComplete(int quest) 
        {
            
			object[] objects = new object[]{UserID, SessionID, quest};
            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "CheckQuestObjectiveComplete", objects, new WebRequestDelegate (CheckQuestObjectiveCompleteUnityCallback));
        }
        
        void CheckQuestObjectiveCompleteUnityCallback(Response response)
        {
            if(checkQuestObjectiveComplete_UserCallBack != null && response.status == 200)
            {
                CommonTypes.CheckQuestObjectiveComplete_ReturnType returnObj = (CommonTypes.CheckQuestObjectiveComplete_ReturnType)response.ReturnedObject;
                if(UnityEndOfTheWorldHandler(returnObj)) return;
                if(isDataNotNull(returnObj))
                {
                    checkQuestObjectiveComplete_UserCallBack(returnObj);
                }
            }
            GameEngine.Instance.CallBackFunction(response);
        }
        
		[OneWayAttribute()]
		public void OurRemoteAsyncCallBack_CheckQuestObjectiveComplete(IAsyncResult ar)
		{
			RemoteAsyncDelegate_CheckQuestObjectiveComplete RemoteDel = (RemoteAsyncDelegate_CheckQuestObjectiveComplete)((AsyncResult)ar).AsyncDelegate;
			try {
				storeRPCresult(ar,RemoteDel.EndInvoke(ar));
				// Do anything you want with the return value. 
			} catch (Exception e) {
                CommonTypes.CheckQuestObjectiveComplete_ReturnType returnobject = new CommonTypes.CheckQuestObjectiveComplete_ReturnType();
				manageRemoteExpection(ar,returnobject,e);
			}
		}
        /// <summary>
        /// The handler stored here is called from inside a try in MobileTutorialUnityCallback, so
        /// an exception it throws is caught there rather than escaping.
        /// </summary>
        public void set_MobileTutorial_UserCallBack(RemoteServices.MobileTutorial_UserCallBack callback)
        {
            mobileTutorial_UserCallBack = callback;
        }
        
        /// <summary>
        /// The action value goes third. The reply goes to MobileTutorialUnityCallback, which
        /// differs from most handlers here in how it handles failures.
        /// </summary>
        public void MobileTutorial(int action) 
        {
            
			object[] objects = new object[]{UserID, SessionID, action};
            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "MobileTutorial", objects, new WebRequestDelegate (MobileTutorialUnityCallback));
        }
        
        void MobileTutorialUnityCallback(Response response)
        {
            // This handler has no isDataNotNull check, so the user handler receives whatever the
            // cast yields.
            if(mobileTutorial_UserCallBack != null && response.status == 200)
            {
                // The try covers the cast, the end-of-world check and the user handler, so an
                // exception from any of them lands in the catch.
                try {
                    CommonTypes.MobileTutorial_ReturnType returnObj = (CommonTypes.MobileTutorial_ReturnType)response.ReturnedObject;
                    // A true result returns from inside the try, which still skips the
                    // CallBackFunction forward at the end.
                    if(UnityEndOfTheWorldHandler(returnObj)) return;
                    mobileTutorial_UserCallBack(returnObj);
                }
                catch(Exception)
                {
                    //there was an error in the next callback - so we still need to let the loading screen go...
                    InterfaceMgr.Instance.showAlert(CommonTypes.SK.Text("TOUCH_X_ErrorClaimingTutorialreward", "Error claiming tutorial reward"));
                    // UIStageCallback is called with null instead of a return object, so that
                    // method has to accept null. After the catch the response still reaches
                    // CallBackFunction.
                    TutorialManager.UIStageCallback(null);
                }
            }
            GameEngine.Instance.CallBackFunction(response);
        }
        
		[OneWayAttribute()]
		public void OurRemoteAsyncCallBack_MobileTutorial(IAsyncResult ar)
		{
			// Same completion pattern as the other routines, typed for MobileTutorial.
			RemoteAsyncDelegate_MobileTutorial RemoteDel = (RemoteAsyncDelegate_MobileTutorial)((AsyncResult)ar).AsyncDelegate;
			try {
				storeRPCresult(ar,RemoteDel.EndInvoke(ar));
				// Do anything you want with the return value. 
			} catch (Exception e) {
                CommonTypes.MobileTutorial_ReturnType returnobject = new CommonTypes.MobileTutorial_ReturnType();
				manageRemoteExpection(ar,returnobject,e);
			}
		}
        public void set_MobileTutorialAdvisor_UserCallBack(RemoteServices.MobileTutorialAdvisor_UserCallBack callback)
        {
            mobileTutorialAdvisor_UserCallBack = callback;
        }
        
        /// <summary>
        /// Sends only UserID and SessionID.
        /// </summary>
        public void MobileTutorialAdvisor() 
        {
            
			object[] objects = new object[]{UserID, SessionID};
            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "MobileTutorialAdvisor", objects, new WebRequestDelegate (MobileTutorialAdvisorUnityCallback));
        }
        
        void MobileTutorialAdvisorUnityCallback(Response response)
        {
            // Mirrors MobileTutorialUnityCallback: no isDataNotNull check, and any exception from
            // the cast, the end-of-world check or the user handler is caught.
            if(mobileTutorialAdvisor_UserCallBack != null && response.status == 200)
            {
                try {
                    CommonTypes.MobileTutorialAdvisor_ReturnType returnObj = (CommonTypes.MobileTutorialAdvisor_ReturnType)response.ReturnedObject;
                    if(UnityEndOfTheWorldHandler(returnObj)) return;
                    mobileTutorialAdvisor_UserCallBack(returnObj);
                }
                catch(Exception)
                {
                    //there was an error in the next callback - so we still need to let the loading screen go...
                    InterfaceMgr.Instance.showAlert(CommonTypes.SK.Text("TOUCH_X_ErrorClaimingTutorialreward", "Error claiming tutorial reward"));
                    // The recovery path goes to UIAdvisorCallback here instead of UIStageCallback,
                    // again passing null, so the two tutorial handlers keep parallel but distinct
                    // error paths.
                    TutorialManager.UIAdvisorCallback(null);
                }
            }
            GameEngine.Instance.CallBackFunction(response);
        }
        
		[OneWayAttribute()]
		public void OurRemoteAsyncCallBack_MobileTutorialAdvisor(IAsyncResult ar)
		{
			// Same completion pattern, typed for MobileTutorialAdvisor.
			RemoteAsyncDelegate_MobileTutorialAdvisor RemoteDel = (RemoteAsyncDelegate_MobileTutorialAdvisor)((AsyncResult)ar).AsyncDelegate;
			try {
				storeRPCresult(ar,RemoteDel.EndInvoke(ar));
				// Do anything you want with the return value. 
			} catch (Exception e) {
                CommonTypes.MobileTutorialAdvisor_ReturnType returnobject = new CommonTypes.MobileTutorialAdvisor_ReturnType();
				manageRemoteExpection(ar,returnobject,e);
			}
		}
        public void set_UpdateDiplomacyStatus_UserCallBack(RemoteServices.UpdateDiplomacyStatus_UserCallBack callback)
        {
            updateDiplomacyStatus_UserCallBack = callback;
        }
        
        /// <summary>
        /// The bool is boxed into the object array as the third positional argument.
        /// </summary>
        public void UpdateDiplomacyStatus(bool state) 
        {
            
			object[] objects = new object[]{UserID, SessionID, state};
            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "UpdateDiplomacyStatus", objects, new WebRequestDelegate (UpdateDiplomacyStatusUnityCallback));
        }
        
        void UpdateDiplomacyStatusUnityCallback(Response response)
        {
            // Same gate and check order as the other standard handlers.
            if(updateDiplomacyStatus_UserCallBack != null && response.status == 200)
            {
                CommonTypes.UpdateDiplomacyStatus_ReturnType returnObj = (CommonTypes.UpdateDiplomacyStatus_ReturnType)response.ReturnedObject;
                if(UnityEndOfTheWorldHandler(returnObj)) return;
                if(isDataNotNull(returnObj))
                {
                    updateDiplomacyStatus_UserCallBack(returnObj);
                }
            }
            GameEngine.Instance.CallBackFunction(response);
        }
        
		[OneWayAttribute()]
		public void OurRemoteAsyncCallBack_UpdateDiplomacyStatus(IAsyncResult ar)
		{
			RemoteAsyncDelegate_UpdateDiplomacyStatus RemoteDel = (RemoteAsyncDelegate_UpdateDiplomacyStatus)((AsyncResult)ar).AsyncDelegate;
			try {
				storeRPCresult(ar,RemoteDel.EndInvoke(ar));
				// Do anything you want with the return value. 
			} catch (Exception e) {
                CommonTypes.UpdateDiplomacyStatus_ReturnType returnobject = new CommonTypes.UpdateDiplomacyStatus_ReturnType();
				manageRemoteExpection(ar,returnobject,e);
			}
		}
        public void set_SendCommands_UserCallBack(RemoteServices.SendCommands_UserCallBack callback)
        {
            sendCommands_UserCallBack = callback;
        }
        
        /// <summary>
        /// Sends six positional values: the caller's UserID and SessionID, then targetUserID,
        /// command, duration and reason in that order. The reason string is placed in the array
        /// unchanged.
        /// </summary>
        public void SendCommands(int targetUserID, int command, int duration, string reason) 
        {
            
			object[] objects = new object[]{UserID, SessionID, targetUserID, command, duration, reason};
            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "SendCommands", objects, new WebRequestDelegate (SendCommandsUnityCallback));
        }
        
        void SendCommandsUnityCallback(Response response)
        {
            // The user handler runs only for a 200 reply with a non-null result per isDataNotNull;
            // every other reply is just forwarded.
            if(sendCommands_UserCallBack != null && response.status == 200)
            {
                CommonTypes.SendCommands_ReturnType returnObj = (CommonTypes.SendCommands_ReturnType)response.ReturnedObject;
                if(UnityEndOfTheWorldHandler(returnObj)) return;
                if(isDataNotNull(returnObj))
                {
                    sendCommands_UserCallBack(returnObj);
                }
            }
            GameEngine.Instance.CallBackFunction(response);
        }
        
		[OneWayAttribute()]
		public void OurRemoteAsyncCallBack_SendCommands(IAsyncResult ar)
		{
			// Same completion pattern, typed for SendCommands.
			RemoteAsyncDelegate_SendCommands RemoteDel = (RemoteAsyncDelegate_SendCommands)((AsyncResult)ar).AsyncDelegate;
			try {
				storeRPCresult(ar,RemoteDel.EndInvoke(ar));
				// Do anything you want with the return value. 
			} catch (Exception e) {
                CommonTypes.SendCommands_ReturnType returnobject = new CommonTypes.SendCommands_ReturnType();
				manageRemoteExpection(ar,returnobject,e);
			}
		}
        public void set_InitialiseFreeCards_UserCallBack(RemoteServices.InitialiseFreeCards_UserCallBack callback)
        {
            initialiseFreeCards_UserCallBack = callback;
        }
        
        /// <summary>
        /// Sends only the session pair.
        /// </summary>
        public void InitialiseFreeCards() 
        {
            
			object[] objects = new object[]{UserID, SessionID};
            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "InitialiseFreeCards", objects, new WebRequestDelegate (InitialiseFreeCardsUnityCallback));
        }
        
        void InitialiseFreeCardsUnityCallback(Response response)
        {
            // Same gate and order as the other standard handlers.
            if(initialiseFreeCards_UserCallBack != null && response.status == 200)
            {
                CommonTypes.InitialiseFreeCards_ReturnType returnObj = (CommonTypes.InitialiseFreeCards_ReturnType)response.ReturnedObject;
                if(UnityEndOfTheWorldHandler(returnObj)) return;
                if(isDataNotNull(returnObj))
                {
                    initialiseFreeCards_UserCallBack(returnObj);
                }
            }
            GameEngine.Instance.CallBackFunction(response);
        }
        
		[OneWayAttribute()]
		public void OurRemoteAsyncCallBack_InitialiseFreeCards(IAsyncResult ar)
		{
			RemoteAsyncDelegate_InitialiseFreeCards RemoteDel = (RemoteAsyncDelegate_InitialiseFreeCards)((AsyncResult)ar).AsyncDelegate;
			try {
				storeRPCresult(ar,RemoteDel.EndInvoke(ar));
				// Do anything you want with the return value. 
			} catch (Exception e) {
                CommonTypes.InitialiseFreeCards_ReturnType returnobject = new CommonTypes.InitialiseFreeCards_ReturnType();
				manageRemoteExpection(ar,returnobject,e);
			}
		}
        /// <summary>
        /// As with every setter here, only the latest handler is kept.
        /// </summary>
        public void set_TestAchievements_UserCallBack(RemoteServices.TestAchievements_UserCallBack callback)
        {
            testAchievements_UserCallBack = callback;
        }
        
        /// <summary>
        /// achievementsToTest is sent as given, while achievementData is flattened into two
        /// parallel lists whose index i comes from the same element. For example, entries
        /// (achievement 5, data 2) and (achievement 9, data 0) become [5, 9] and [2, 0]. An empty
        /// achievementData sends two empty lists, and a null one throws in the foreach before any
        /// request starts.
        /// </summary>
        public void TestAchievements(List<int> achievementsToTest, List<CommonTypes.AchievementData> achievementData) 
        {
            List<int> achievementsList = new List<int>();
            List<int> achievementsDataList = new List<int>();
            // Iterating in list order is what keeps the two lists aligned, since each element adds
            // to both in one step.
            foreach(CommonTypes.AchievementData data in achievementData)
            {
                achievementsList.Add(data.achievement);
                achievementsDataList.Add(data.data);
            }
			// Five positional values: the session pair, the list to test, then the achievement
			// numbers and their data values.
			object[] objects = new object[]{UserID, SessionID, achievementsToTest, achievementsList, achievementsDataList};
            // The server method name here is TestAchievementsI rather than the C# method name, so
            // this string has to match the server, not this method.
            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "TestAchievementsI", objects, new WebRequestDelegate (TestAchievementsUnityCallback));
        }
        
        void TestAchievementsUnityCallback(Response response)
        {
            // Same gate and order as the other standard handlers.
            if(testAchievements_UserCallBack != null && response.status == 200)
            {
                CommonTypes.TestAchievements_ReturnType returnObj = (CommonTypes.TestAchievements_ReturnType)response.ReturnedObject;
                if(UnityEndOfTheWorldHandler(returnObj)) return;
                if(isDataNotNull(returnObj))
                {
                    testAchievements_UserCallBack(returnObj);
                }
            }
            GameEngine.Instance.CallBackFunction(response);
        }
        
		[OneWayAttribute()]
		public void OurRemoteAsyncCallBack_TestAchievements(IAsyncResult ar)
		{
			RemoteAsyncDelegate_TestAchievements RemoteDel = (RemoteAsyncDelegate_TestAchievements)((AsyncResult)ar).AsyncDelegate;
			try {
				storeRPCresult(ar,RemoteDel.EndInvoke(ar));
				// Do anything you want with the return value. 
			} catch (Exception e) {
                CommonTypes.TestAchievements_ReturnType returnobject = new CommonTypes.TestAchievements_ReturnType();
				manageRemoteExpection(ar,returnobject,e);
			}
		}
        public void set_AchievementProgress_UserCallBack(RemoteServices.AchievementProgress_UserCallBack callback)
        {
            achievementProgress_UserCallBack = callback;
        }
        
        /// <summary>
        /// Sends only the session pair.
        /// </summary>
        public void AchievementProgress() 
        {
            
			object[] objects = new object[]{UserID, SessionID};
            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "AchievementProgress", objects, new WebRequestDelegate (AchievementProgressUnityCallback));
        }
        
        void AchievementProgressUnityCallback(Response response)
        {
            // Same gate and order as the other standard handlers.
            if(achievementProgress_UserCallBack != null && response.status == 200)
            {
                CommonTypes.AchievementProgress_ReturnType returnObj = (CommonTypes.AchievementProgress_ReturnType)response.ReturnedObject;
                if(UnityEndOfTheWorldHandler(returnObj)) return;
                if(isDataNotNull(returnObj))
                {
                    achievementProgress_UserCallBack(returnObj);
                }
            }
            GameEngine.Instance.CallBackFunction(response);
        }
        
		[OneWayAttribute()]
		public void OurRemoteAsyncCallBack_AchievementProgress(IAsyncResult ar)
		{
			RemoteAsyncDelegate_AchievementProgress RemoteDel = (RemoteAsyncDelegate_AchievementProgress)((AsyncResult)ar).AsyncDelegate;
			try {
				storeRPCresult(ar,RemoteDel.EndInvoke(ar));
				// Do anything you want with the return value. 
			} catch (Exception e) {
                CommonTypes.AchievementProgress_ReturnType returnobject = new CommonTypes.AchievementProgress_ReturnType();
				manageRemoteExpection(ar,returnobject,e);
			}
		}
        public void set_GetQuestData_UserCallBack(RemoteServices.GetQuestData_UserCallBack callback)
        {
            getQuestData_UserCallBack = callback;
        }
        
        /// <summary>
        /// The full flag is boxed as the third positional argument.
        /// </summary>
        public void GetQuestData(bool full) 
        {
            
			object[] objects = new object[]{UserID, SessionID, full};
            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetQuestData", objects, new WebRequestDelegate (GetQuestDataUnityCallback));
        }
        
        void GetQuestDataUnityCallback(Response response)
        {
            // Same gate and order as the other standard handlers.
            if(getQuestData_UserCallBack != null && response.status == 200)
            {
                CommonTypes.GetQuestData_ReturnType returnObj = (CommonTypes.GetQuestData_ReturnType)response.ReturnedObject;
                if(UnityEndOfTheWorldHandler(returnObj)) return;
                if(isDataNotNull(returnObj))
                {
                    getQuestData_UserCallBack(returnObj);
                }
            }
            GameEngine.Instance.CallBackFunction(response);
        }
        
		[OneWayAttribute()]
		public void OurRemoteAsyncCallBack_GetQuestData(IAsyncResult ar)
		{
			RemoteAsyncDelegate_GetQuestData RemoteDel = (RemoteAsyncDelegate_GetQuestData)((AsyncResult)ar).AsyncDelegate;
			try {
				storeRPCresult(ar,RemoteDel.EndInvoke(ar));
				// Do anything you want with the return value. 
			} catch (Exception e) {
                CommonTypes.GetQuestData_ReturnType returnobject = new CommonTypes.GetQuestData_ReturnType();
				manageRemoteExpection(ar,returnobject,e);
			}
		}
        public void set_StartNewQuest_UserCallBack(RemoteServices.StartNewQuest_UserCallBack callback)
        {
            startNewQuest_UserCallBack = callback;
        }
        
        /// <summary>
        /// The questID goes in the third slot.
        /// </summary>
        public void StartNewQuest(int questID) 
        {
            
			object[] objects = new object[]{UserID, SessionID, questID};
            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "StartNewQuest", objects, new WebRequestDelegate (StartNewQuestUnityCallback));
        }
        
        void StartNewQuestUnityCallback(Response response)
        {
            // Same gate and order as the other standard handlers.
            if(startNewQuest_UserCallBack != null && response.status == 200)
            {
                CommonTypes.StartNewQuest_ReturnType returnObj = (CommonTypes.StartNewQuest_ReturnType)response.ReturnedObject;
                if(UnityEndOfTheWorldHandler(returnObj)) return;
                if(isDataNotNull(returnObj))
                {
                    startNewQuest_UserCallBack(returnObj);
                }
            }
            GameEngine.Instance.CallBackFunction(response);
        }
        
		[OneWayAttribute()]
		public void OurRemoteAsyncCallBack_StartNewQuest(IAsyncResult ar)
		{
			RemoteAsyncDelegate_StartNewQuest RemoteDel = (RemoteAsyncDelegate_StartNewQuest)((AsyncResult)ar).AsyncDelegate;
			try {
				storeRPCresult(ar,RemoteDel.EndInvoke(ar));
				// Do anything you want with the return value. 
			} catch (Exception e) {
                CommonTypes.StartNewQuest_ReturnType returnobject = new CommonTypes.StartNewQuest_ReturnType();
				manageRemoteExpection(ar,returnobject,e);
			}
		}
        /// <summary>
        /// One handler serves both CompleteNewQuest and AbandonNewQuest. Both requests use the same
        /// server method and the same response handler, so replies from either reach it.
        /// </summary>
        public void set_CompleteAbandonNewQuest_UserCallBack(RemoteServices.CompleteAbandonNewQuest_UserCallBack callback)
        {
            completeAbandonNewQuest_UserCallBack = callback;
        }
        
        /// <summary>
        /// Sends false in the fourth slot, then glory and villageID from the caller.
        /// </summary>
        public void CompleteNewQuest(int questID, bool glory, int villageID) 
        {
            
			// Six-element layout shared with AbandonNewQuest; only the boolean in the fourth slot
			// and the last two values differ between the two requests.
			object[] objects = new object[]{UserID, SessionID, questID, false, glory, villageID};
            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "CompleteAbandonNewQuest", objects, new WebRequestDelegate (CompleteAbandonNewQuestUnityCallback));
        }
        
        public void AbandonNewQuest(int questID) 
        {
            
			// Fixed values true, false and -1 fill the slots that CompleteNewQuest fills with
			// false, glory and villageID, keeping the six-element layout the server call takes.
			object[] objects = new object[]{UserID, SessionID, questID, true, false,-1};
            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "CompleteAbandonNewQuest", objects, new WebRequestDelegate (CompleteAbandonNewQuestUnityCallback));
        }
        
        void CompleteAbandonNewQuestUnityCallback(Response response)
        {
            // Same gate and order as the other standard handlers, whichever of the two requests
            // produced the reply.
            if(completeAbandonNewQuest_UserCallBack != null && response.status == 200)
            {
                CommonTypes.CompleteAbandonNewQuest_ReturnType returnObj = (CommonTypes.CompleteAbandonNewQuest_ReturnType)response.ReturnedObject;
                if(UnityEndOfTheWorldHandler(returnObj)) return;
                if(isDataNotNull(returnObj))
                {
                    completeAbandonNewQuest_UserCallBack(returnObj);
                }
            }
            GameEngine.Instance.CallBackFunction(response);
        }
        
		[OneWayAttribute()]
		public void OurRemoteAsyncCallBack_CompleteAbandonNewQuest(IAsyncResult ar)
		{
			RemoteAsyncDelegate_CompleteAbandonNewQuest RemoteDel = (RemoteAsyncDelegate_CompleteAbandonNewQuest)((AsyncResult)ar).AsyncDelegate;
			try {
				storeRPCresult(ar,RemoteDel.EndInvoke(ar));
				// Do anything you want with the return value. 
			} catch (Exception e) {
                CommonTypes.CompleteAbandonNewQuest_ReturnType returnobject = new CommonTypes.CompleteAbandonNewQuest_ReturnType();
				manageRemoteExpection(ar,returnobject,e);
			}
		}
        public void set_SpinTheWheel_UserCallBack(RemoteServices.SpinTheWheel_UserCallBack callback)
        {
            spinTheWheel_UserCallBack = callback;
        }
        
        /// <summary>
        /// The C# name says SpinTheRoyalWheel, but the RPC name, setter and handler all use
        /// SpinTheWheel. villageID and then wheelType follow the session pair.
        /// </summary>
        public void SpinTheRoyalWheel(int villageID, int wheelType)
        {
			object[] objects = new object[]{UserID, SessionID, villageID, wheelType};
            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "SpinTheWheel", objects, new WebRequestDelegate (SpinTheWheelUnityCallback));
        }
        
        void SpinTheWheelUnityCallback(Response response)
        {
            // Same gate and order as the other standard handlers.
            if(spinTheWheel_UserCallBack != null && response.status == 200)
            {
                CommonTypes.SpinTheWheel_ReturnType returnObj = (CommonTypes.SpinTheWheel_ReturnType)response.ReturnedObject;
                if(UnityEndOfTheWorldHandler(returnObj)) return;
                if(isDataNotNull(returnObj))
                {
                    spinTheWheel_UserCallBack(returnObj);
                }
            }
            GameEngine.Instance.CallBackFunction(response);
        }
        
		[OneWayAttribute()]
		public void OurRemoteAsyncCallBack_SpinTheWheel(IAsyncResult ar)
		{
			// Same completion pattern, typed for SpinTheWheel.
			RemoteAsyncDelegate_SpinTheWheel RemoteDel = (RemoteAsyncDelegate_SpinTheWheel)((AsyncResult)ar).AsyncDelegate;
			try {
				storeRPCresult(ar,RemoteDel.EndInvoke(ar));
				// Do anything you want with the return value. 
			} catch (Exception e) {
                CommonTypes.SpinTheWheel_ReturnType returnobject = new CommonTypes.SpinTheWheel_ReturnType();
				manageRemoteExpection(ar,returnobject,e);
			}
		}
        public void set_SetVacationMode_UserCallBack(RemoteServices.SetVacationMode_UserCallBack callback)
        {
            setVacationMode_UserCallBack = callback;
        }
        
        /// <summary>
        /// numDays is sent as given in the third slot.
        /// </summary>
        public void SetVacationMode(int numDays) 
        {
            
			object[] objects = new object[]{UserID, SessionID, numDays};
            RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "SetVacationMode", objects, new WebRequestDelegate (SetVacationModeUnityCallback));
        }
        
        /// <summary>
        /// Same gate and order as the other standard handlers; a true end-of-world result returns
        /// before the forward.
        /// </summary>
        void SetVacationModeUnityCallback(Response response)
        {
            if(setVacationMode_UserCallBack != null && response.status == 200)
            {
                CommonTypes.SetVacationMode_ReturnType returnObj = (CommonTypes.SetVacationMode_ReturnType)response.ReturnedObject;
                if(UnityEndOfTheWorldHandler(returnObj)) return;
                if(isDataNotNull(returnObj))
                {
                    setVacationMode_UserCallBack(returnObj);
                }
            }
            // Reached for every reply that did not return early or throw, including non-200
            // statuses.
            GameEngine.Instance.CallBackFunction(response);
        }

    }
}
