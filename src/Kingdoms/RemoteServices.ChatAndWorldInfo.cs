/*
 * Wraps server calls for premium status, the last attacker, card pre-checks, invasion and world
 * state, kill streaks and chat. Most operations are a trio: a setter that stores a result
 * delegate, a request method that packs positional arguments for RPCGlobals.HTTP.beginRPC, and a
 * private handler that runs when the HTTP reply arrives. A handler passes the cast result to its
 * stored delegate only when a delegate is set, the status is 200, UnityEndOfTheWorldHandler
 * returns false and isDataNotNull accepts the result. Some handlers also forward the raw response
 * to GameEngine.Instance.CallBackFunction. Every operation also has a OneWay remoting callback
 * that finishes a delegate-based asynchronous call and routes its result or exception onward. A
 * handler reads its delegate field only when the reply arrives, so the setter must run before
 * that.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Lifetime;




using WelneVan.Unity.XMLRPC;

using System.Runtime.Remoting.Messaging;

using Kingdoms.Unity.Game;


using WelneVan.Unity.HTTP;


using CommonTypes;



namespace Kingdoms {
	public partial class RemoteServices  {
	
		/// <summary>
		/// Completion handler for an asynchronous delegate call; OneWay lets remoting invoke it
		/// without waiting for a reply. The IAsyncResult is cast to AsyncResult to recover the
		/// delegate that started the call, and that delegate must be a
		/// RemoteAsyncDelegate_SetVacationMode or the cast throws.
		/// </summary>
		[System.Runtime.Remoting.Messaging.OneWayAttribute()]
		public void OurRemoteAsyncCallBack_SetVacationMode(System.IAsyncResult ar)
		{	
			RemoteAsyncDelegate_SetVacationMode del = (RemoteAsyncDelegate_SetVacationMode)((AsyncResult)ar).AsyncDelegate;
			try 
			{
				// EndInvoke yields the call's result or rethrows any exception raised during the
				// call. On success the result goes to storeRPCresult together with the same
				// IAsyncResult.
				storeRPCresult(ar, del.EndInvoke(ar));
			} 
			catch (Exception exception ) 
			{
				// On failure, a new empty SetVacationMode_ReturnType goes to manageRemoteExpection
				// with the exception, so the failure path carries the same result type as success.
				CommonTypes.SetVacationMode_ReturnType returnObj = new CommonTypes.SetVacationMode_ReturnType();
				manageRemoteExpection (ar, returnObj, exception);
			} 
		}

		
		/// <summary>
		/// Replaces any earlier delegate. Passing null stops results reaching the caller, but
		/// PremiumOverviewUnityCallback still hands every response to the gameplay callback.
		/// </summary>
		public void set_PremiumOverview_UserCallBack(PremiumOverview_UserCallBack callback)
		{
			premiumOverview_UserCallBack = callback;
		}	
		
		/// <summary>
		/// Sends UserID then SessionID as the positional arguments of the PremiumOverview call. The
		/// method returns nothing; the reply is handled in PremiumOverviewUnityCallback.
		/// </summary>
		public void PremiumOverview()
		{	
			object[] _methodArgs = new object[]
			{UserID,SessionID};
			
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER,"PremiumOverview",_methodArgs,new WebRequestDelegate(this.PremiumOverviewUnityCallback));
		}
		
		/// <summary>
		/// With a delegate set and status 200, the result is cast and passed on. With status 500 or
		/// no delegate, the cast is skipped and only GameEngine.Instance.CallBackFunction sees the
		/// response.
		/// </summary>
		private void PremiumOverviewUnityCallback(Response response)
		{	
			// Unity Callback
			if (premiumOverview_UserCallBack != null && response.status == 200) //sucess
			{
				// The direct cast assumes ReturnedObject holds a PremiumOverview_ReturnType and
				// throws InvalidCastException otherwise. A null ReturnedObject simply casts to
				// null.
				CommonTypes.PremiumOverview_ReturnType rslt = (CommonTypes.PremiumOverview_ReturnType) response.ReturnedObject;

				// A true result ends handling here, so neither the stored delegate nor the
				// gameplay callback at the end runs for this response.
				if(UnityEndOfTheWorldHandler(rslt))
				{	return;	}
					
				
				if(isDataNotNull(rslt))
				{
					premiumOverview_UserCallBack(rslt);
				}
			}
			
			// Gameplay Callback
			GameEngine.Instance.CallBackFunction(response);
		}

		
		/// <summary>
		/// Same completion pattern as the vacation-mode callback, but the delegate recovered from
		/// AsyncResult must be a RemoteAsyncDelegate_PremiumOverview.
		/// </summary>
		[System.Runtime.Remoting.Messaging.OneWayAttribute()]
		public void OurRemoteAsyncCallBack_PremiumOverview(System.IAsyncResult ar)
		{	
			RemoteAsyncDelegate_PremiumOverview del = (RemoteAsyncDelegate_PremiumOverview)((AsyncResult)ar).AsyncDelegate;
			try 
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			} 
			catch (Exception exception ) 
			{
				// The empty PremiumOverview_ReturnType gives manageRemoteExpection a result of the
				// expected type to pair with the exception.
				CommonTypes.PremiumOverview_ReturnType returnObj = new CommonTypes.PremiumOverview_ReturnType();
				manageRemoteExpection (ar, returnObj, exception);
			} 
		}		

		
		/// <summary>
		/// Stores the delegate GetLastAttackerUnityCallback invokes. A later call to this setter
		/// overwrites it, so only one receiver exists at a time.
		/// </summary>
		public void set_GetLastAttacker_UserCallBack(GetLastAttacker_UserCallBack callback)
		{
			
			getLastAttacker_UserCallBack = callback;
		}	
		
		/// <summary>
		/// Sends only UserID and SessionID. The answer is delivered through
		/// GetLastAttackerUnityCallback, not returned here.
		/// </summary>
		public void GetLastAttacker()
		{	
			object[] _methodArgs = new object[]
			{UserID,SessionID};
			
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER,"GetLastAttacker",_methodArgs,new WebRequestDelegate(this.GetLastAttackerUnityCallback));
		}
		
		/// <summary>
		/// Runs the same gate as the premium handler: delegate set, status 200,
		/// UnityEndOfTheWorldHandler false, then isDataNotNull. The gameplay callback at the end
		/// sees non-200 replies too, but not ones cut off by the early return.
		/// </summary>
		private void GetLastAttackerUnityCallback(Response response)
		{	
			// Unity Callback
			if (getLastAttacker_UserCallBack != null && response.status == 200) //sucess
			{
				CommonTypes.GetLastAttacker_ReturnType rslt = (CommonTypes.GetLastAttacker_ReturnType) response.ReturnedObject;

				// Returning here also skips GameEngine.Instance.CallBackFunction for this
				// response.
				if(UnityEndOfTheWorldHandler(rslt))
				{	return;	}
					
				
				if(isDataNotNull(rslt))
				{
					getLastAttacker_UserCallBack(rslt);
				}
			}
			
			// Gameplay Callback
			GameEngine.Instance.CallBackFunction(response);
		}
		
		/// <summary>
		/// Finishes a delegate-based GetLastAttacker call. Any exception from EndInvoke is caught
		/// and reported instead of escaping the one-way callback.
		/// </summary>
		[System.Runtime.Remoting.Messaging.OneWayAttribute()]
		public void OurRemoteAsyncCallBack_GetLastAttacker(System.IAsyncResult ar)
		{	
			RemoteAsyncDelegate_GetLastAttacker del = (RemoteAsyncDelegate_GetLastAttacker)((AsyncResult)ar).AsyncDelegate;
			try 
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			} 
			catch (Exception exception ) 
			{
				CommonTypes.GetLastAttacker_ReturnType returnObj = new CommonTypes.GetLastAttacker_ReturnType();
				manageRemoteExpection (ar, returnObj, exception);
			} 
		}

		
		/// <summary>
		/// Stores the delegate that receives pre-validation results. A null here still lets the
		/// gameplay callback receive responses.
		/// </summary>
		public void set_PreValidateCardToBePlayed_UserCallBack(PreValidateCardToBePlayed_UserCallBack callback)
		{
			
			preValidateCardToBePlayed_UserCallBack = callback;
		}	
		
		/// <summary>
		/// card and data follow UserID and SessionID as the third and fourth arguments. For
		/// example, card 12 and data 0 give {UserID, SessionID, 12, 0}.
		/// </summary>
		public void PreValidateCardToBePlayed(System.Int32 card, System.Int32 data)
		{	
			object[] _methodArgs = new object[]
			{UserID,SessionID,card,data};
			
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER,"PreValidateCardToBePlayed",_methodArgs,new WebRequestDelegate(this.PreValidateCardToBePlayedUnityCallback));
		}
		
		/// <summary>
		/// If isDataNotNull rejects the result, the delegate is skipped but the gameplay callback
		/// below still runs, because only the end-of-world check returns early.
		/// </summary>
		private void PreValidateCardToBePlayedUnityCallback(Response response)
		{	
			// Unity Callback
			if (preValidateCardToBePlayed_UserCallBack != null && response.status == 200) //sucess
			{
				CommonTypes.PreValidateCardToBePlayed_ReturnType rslt = (CommonTypes.PreValidateCardToBePlayed_ReturnType) response.ReturnedObject;

				if(UnityEndOfTheWorldHandler(rslt))
				{	return;	}
					
				
				if(isDataNotNull(rslt))
				{
					preValidateCardToBePlayed_UserCallBack(rslt);
				}
			}
			
			// Gameplay Callback
			GameEngine.Instance.CallBackFunction(response);
		}
		
		/// <summary>
		/// Recovers a RemoteAsyncDelegate_PreValidateCardToBePlayed from the AsyncResult. A
		/// delegate of another type makes the cast throw before the try block is entered.
		/// </summary>
		[System.Runtime.Remoting.Messaging.OneWayAttribute()]
		public void OurRemoteAsyncCallBack_PreValidateCardToBePlayed(System.IAsyncResult ar)
		{	
			RemoteAsyncDelegate_PreValidateCardToBePlayed del = (RemoteAsyncDelegate_PreValidateCardToBePlayed)((AsyncResult)ar).AsyncDelegate;
			try 
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			} 
			catch (Exception exception ) 
			{
				CommonTypes.PreValidateCardToBePlayed_ReturnType returnObj = new CommonTypes.PreValidateCardToBePlayed_ReturnType();
				manageRemoteExpection (ar, returnObj, exception);
			} 
		}		

		
		/// <summary>
		/// Stores the invasion-info receiver. The handler reads the field when the reply arrives,
		/// so setting it after the request but before the reply still works.
		/// </summary>
		public void set_GetInvasionInfo_UserCallBack(GetInvasionInfo_UserCallBack callback)
		{
			
			getInvasionInfo_UserCallBack = callback;
		}	
		
		/// <summary>
		/// Same two identity arguments as the other user-scoped calls above.
		/// </summary>
		public void GetInvasionInfo()
		{	
			object[] _methodArgs = new object[]
			{UserID,SessionID};
			
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER,"GetInvasionInfo",_methodArgs,new WebRequestDelegate(this.GetInvasionInfoUnityCallback));
		}
		
		/// <summary>
		/// Last handler in this file that forwards the response to
		/// GameEngine.Instance.CallBackFunction after the user delegate. The chat receiving-state
		/// handler calls it first instead.
		/// </summary>
		private void GetInvasionInfoUnityCallback(Response response)
		{	
			// Unity Callback
			if (getInvasionInfo_UserCallBack != null && response.status == 200) //sucess
			{
				CommonTypes.GetInvasionInfo_ReturnType rslt = (CommonTypes.GetInvasionInfo_ReturnType) response.ReturnedObject;

				if(UnityEndOfTheWorldHandler(rslt))
				{	return;	}
					
				
				if(isDataNotNull(rslt))
				{
					getInvasionInfo_UserCallBack(rslt);
				}
			}
			
			// Gameplay Callback
			GameEngine.Instance.CallBackFunction(response);
		}
		
		/// <summary>
		/// Completion for a delegate-based GetInvasionInfo call. The result or a new empty
		/// GetInvasionInfo_ReturnType plus the exception is passed on.
		/// </summary>
		[System.Runtime.Remoting.Messaging.OneWayAttribute()]
		public void OurRemoteAsyncCallBack_GetInvasionInfo(System.IAsyncResult ar)
		{	
			RemoteAsyncDelegate_GetInvasionInfo del = (RemoteAsyncDelegate_GetInvasionInfo)((AsyncResult)ar).AsyncDelegate;
			try 
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			} 
			catch (Exception exception ) 
			{
				CommonTypes.GetInvasionInfo_ReturnType returnObj = new CommonTypes.GetInvasionInfo_ReturnType();
				manageRemoteExpection (ar, returnObj, exception);
			} 
		}

		
		/// <summary>
		/// Stores the world-info receiver. Without it, WorldInfoUnityCallback does nothing at all
		/// with a reply.
		/// </summary>
		public void set_WorldInfo_UserCallBack(WorldInfo_UserCallBack callback)
		{
			
			worldInfo_UserCallBack = callback;
		}	
		
		public void WorldInfo()
		{	
			// Sends an empty argument array, so this request carries neither UserID nor SessionID.
			object[] _methodArgs = new object[0]{};
			
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER,"WorldInfo",_methodArgs,new WebRequestDelegate(this.WorldInfoUnityCallback));
		}
		
		/// <summary>
		/// Unlike the handlers above, this one never calls GameEngine.Instance.CallBackFunction.
		/// With no delegate set or a non-200 status, the response is dropped.
		/// </summary>
		private void WorldInfoUnityCallback(Response response)
		{	
			// Unity Callback
			if (worldInfo_UserCallBack != null && response.status == 200) //sucess
			{
				CommonTypes.WorldInfo_ReturnType rslt = (CommonTypes.WorldInfo_ReturnType) response.ReturnedObject;

				if(UnityEndOfTheWorldHandler(rslt))
				{	return;	}
					
				
				if(isDataNotNull(rslt))
				{
					worldInfo_UserCallBack(rslt);
				}
			}
		}
		
		/// <summary>
		/// Completion for a delegate-based WorldInfo call, with the same success and failure
		/// routing as the other callbacks.
		/// </summary>
		[System.Runtime.Remoting.Messaging.OneWayAttribute()]
		public void OurRemoteAsyncCallBack_WorldInfo(System.IAsyncResult ar)
		{	
			RemoteAsyncDelegate_WorldInfo del = (RemoteAsyncDelegate_WorldInfo)((AsyncResult)ar).AsyncDelegate;
			try 
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			} 
			catch (Exception exception ) 
			{
				CommonTypes.WorldInfo_ReturnType returnObj = new CommonTypes.WorldInfo_ReturnType();
				manageRemoteExpection (ar, returnObj, exception);
			} 
		}

		
		/// <summary>
		/// Stores the EndWorld receiver. Only this field decides whether EndWorldUnityCallback
		/// passes anything on.
		/// </summary>
		public void set_EndWorld_UserCallBack(EndWorld_UserCallBack callback)
		{
			
			endWorld_UserCallBack = callback;
		}	
		
		/// <summary>
		/// Sends UserID and SessionID, and returns nothing to the caller.
		/// </summary>
		public void EndWorld()
		{	
			object[] _methodArgs = new object[]
			{UserID,SessionID};
			
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER,"EndWorld",_methodArgs,new WebRequestDelegate(this.EndWorldUnityCallback));
		}
		
		/// <summary>
		/// There is no gameplay forwarding here, so a reply is seen only if a delegate is set, the
		/// status is 200 and both checks pass.
		/// </summary>
		private void EndWorldUnityCallback(Response response)
		{	
			// Unity Callback
			if (endWorld_UserCallBack != null && response.status == 200) //sucess
			{
				CommonTypes.EndWorld_ReturnType rslt = (CommonTypes.EndWorld_ReturnType) response.ReturnedObject;

				if(UnityEndOfTheWorldHandler(rslt))
				{	return;	}
					
				
				if(isDataNotNull(rslt))
				{
					endWorld_UserCallBack(rslt);
				}
			}
		}
		
		/// <summary>
		/// Completion for a delegate-based EndWorld call. A failure pairs a new empty
		/// EndWorld_ReturnType with the exception.
		/// </summary>
		[System.Runtime.Remoting.Messaging.OneWayAttribute()]
		public void OurRemoteAsyncCallBack_EndWorld(System.IAsyncResult ar)
		{	
			RemoteAsyncDelegate_EndWorld del = (RemoteAsyncDelegate_EndWorld)((AsyncResult)ar).AsyncDelegate;
			try 
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			} 
			catch (Exception exception ) 
			{
				CommonTypes.EndWorld_ReturnType returnObj = new CommonTypes.EndWorld_ReturnType();
				manageRemoteExpection (ar, returnObj, exception);
			} 
		}

		
		/// <summary>
		/// Stores the end-of-world statistics receiver.
		/// </summary>
		public void set_EndOfTheWorldStats_UserCallBack(EndOfTheWorldStats_UserCallBack callback)
		{
			
			endOfTheWorldStats_UserCallBack = callback;
		}	
		
		/// <summary>
		/// Identity-only request; the reply is handled in EndOfTheWorldStatsUnityCallback.
		/// </summary>
		public void EndOfTheWorldStats()
		{	
			object[] _methodArgs = new object[]
			{UserID, SessionID};
			
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER,"EndOfTheWorldStats",_methodArgs,new WebRequestDelegate(this.EndOfTheWorldStatsUnityCallback));
		}
		
		/// <summary>
		/// The result passes through UnityEndOfTheWorldHandler like every other reply here. If that
		/// returns true, the statistics never reach the delegate.
		/// </summary>
		private void EndOfTheWorldStatsUnityCallback(Response response)
		{	
			// Unity Callback
			if (endOfTheWorldStats_UserCallBack != null && response.status == 200) //sucess
			{
				CommonTypes.EndOfTheWorldStats_ReturnType rslt = (CommonTypes.EndOfTheWorldStats_ReturnType) response.ReturnedObject;

				if(UnityEndOfTheWorldHandler(rslt))
				{	return;	}
					
				
				if(isDataNotNull(rslt))
				{
					endOfTheWorldStats_UserCallBack(rslt);
				}
			}
		}

		
		/// <summary>
		/// Completion for a delegate-based EndOfTheWorldStats call, with the same routing as the
		/// other callbacks.
		/// </summary>
		[System.Runtime.Remoting.Messaging.OneWayAttribute()]
		public void OurRemoteAsyncCallBack_EndOfTheWorldStats(System.IAsyncResult ar)
		{	
			RemoteAsyncDelegate_EndOfTheWorldStats del = (RemoteAsyncDelegate_EndOfTheWorldStats)((AsyncResult)ar).AsyncDelegate;
			try 
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			} 
			catch (Exception exception ) 
			{
				CommonTypes.EndOfTheWorldStats_ReturnType returnObj = new CommonTypes.EndOfTheWorldStats_ReturnType();
				manageRemoteExpection (ar, returnObj, exception);
			} 
		}

		
		/// <summary>
		/// Stores the kill-streak receiver.
		/// </summary>
		public void set_GetKillStreakData_UserCallBack(GetKillStreakData_UserCallBack callback)
		{
			
			getKillStreakData_UserCallBack = callback;
		}	
		
		/// <summary>
		/// Identity-only request for kill-streak data.
		/// </summary>
		public void GetKillStreakData()
		{	
			object[] _methodArgs = new object[]
			{UserID,SessionID};
			
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER,"GetKillStreakData",_methodArgs,new WebRequestDelegate(this.GetKillStreakDataUnityCallback));
		}
		
		/// <summary>
		/// Drops non-200 replies silently, since no gameplay callback follows.
		/// </summary>
		private void GetKillStreakDataUnityCallback(Response response)
		{	
			// Unity Callback
			if (getKillStreakData_UserCallBack != null && response.status == 200) //sucess
			{
				CommonTypes.GetKillStreakData_ReturnType rslt = (CommonTypes.GetKillStreakData_ReturnType) response.ReturnedObject;

				if(UnityEndOfTheWorldHandler(rslt))
				{	return;	}
					
				
				if(isDataNotNull(rslt))
				{
					getKillStreakData_UserCallBack(rslt);
				}
			}
		}
		
		/// <summary>
		/// Completion for a delegate-based GetKillStreakData call.
		/// </summary>
		[System.Runtime.Remoting.Messaging.OneWayAttribute()]
		public void OurRemoteAsyncCallBack_GetKillStreakData(System.IAsyncResult ar)
		{	
			RemoteAsyncDelegate_GetKillStreakData del = (RemoteAsyncDelegate_GetKillStreakData)((AsyncResult)ar).AsyncDelegate;
			try 
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			} 
			catch (Exception exception ) 
			{
				CommonTypes.GetKillStreakData_ReturnType returnObj = new CommonTypes.GetKillStreakData_ReturnType();
				manageRemoteExpection (ar, returnObj, exception);
			} 
		}
		
		#region chat methods
		
		/// <summary>
		/// Stores the chat-login receiver. Nothing calls it when ChatActive is false, because no
		/// request is sent then.
		/// </summary>
		public void set_Chat_Login_UserCallBack(Chat_Login_UserCallBack callback)
		{
			chat_Login_UserCallBack = callback;
		}	
		
		/// <summary>
		/// Returns without sending anything when ChatActive is false. The stored delegate is then
		/// never called, so callers get no signal either way.
		/// </summary>
		public void Chat_Login()
		{	
			if (!ChatActive)
				return;
	
			// Identity is read through Instance rather than this object's own UserID and
			// SessionID, unlike the calls outside this region.
			object[] _methodArgs = new object[]
			{
				Instance.UserID,
				Instance.SessionID
			};
			
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "Chat_Login", _methodArgs, new WebRequestDelegate(this.Chat_LoginUnityCallback));
		}
		
		/// <summary>
		/// Chat handlers do not forward to the gameplay callback, except the receiving-state
		/// handler.
		/// </summary>
		private void Chat_LoginUnityCallback(Response response)
		{
			// Unity Callback
			if (chat_Login_UserCallBack != null && response.status == 200) //sucess
			{
				CommonTypes.Chat_Login_ReturnType rslt = (CommonTypes.Chat_Login_ReturnType) response.ReturnedObject;

				if(UnityEndOfTheWorldHandler(rslt))
				{	return;	}
					
				
				if(isDataNotNull(rslt))
				{
					chat_Login_UserCallBack(rslt);
				}
			}
		}
		
		/// <summary>
		/// Completion for a delegate-based Chat_Login call.
		/// </summary>
		[System.Runtime.Remoting.Messaging.OneWayAttribute()]
		public void OurRemoteAsyncCallBack_Chat_Login(System.IAsyncResult ar)
		{	
			RemoteAsyncDelegate_Chat_Login del = (RemoteAsyncDelegate_Chat_Login)((AsyncResult)ar).AsyncDelegate;
			try 
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			} 
			catch (Exception exception ) 
			{
				CommonTypes.Chat_Login_ReturnType returnObj = new CommonTypes.Chat_Login_ReturnType();
				manageRemoteExpection (ar, returnObj, exception);
			} 
		}
		
		
		/// <summary>
		/// Stores the chat-logout receiver.
		/// </summary>
		public void set_Chat_Logout_UserCallBack(Chat_Logout_UserCallBack callback)
		{
			chat_Logout_UserCallBack = callback;
		}	
		
		public void Chat_Logout()
		{	
			if (!ChatActive)
				return;
			
			// A SessionID of 0 also skips the request. This check reads this object's SessionID,
			// while the arguments below read Instance.SessionID.
			if (SessionID == 0)
				return;
	
			object[] _methodArgs = new object[]
			{
				Instance.UserID,
				Instance.SessionID
			};
			
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "Chat_Logout", _methodArgs, new WebRequestDelegate(this.Chat_LogoutUnityCallback));
		}
		
		/// <summary>
		/// Invoked only for status 200 with a set delegate and a result that passes both checks.
		/// </summary>
		private void Chat_LogoutUnityCallback(Response response)
		{	
			// Unity Callback
			if (chat_Logout_UserCallBack != null && response.status == 200) //sucess
			{
				CommonTypes.Chat_Logout_ReturnType rslt = (CommonTypes.Chat_Logout_ReturnType) response.ReturnedObject;

				if(UnityEndOfTheWorldHandler(rslt))
				{	return;	}
					
				
				if(isDataNotNull(rslt))
				{
					chat_Logout_UserCallBack(rslt);
				}
			}
		}
		
		/// <summary>
		/// Completion for a delegate-based Chat_Logout call.
		/// </summary>
		[System.Runtime.Remoting.Messaging.OneWayAttribute()]
		public void OurRemoteAsyncCallBack_Chat_Logout(System.IAsyncResult ar)
		{	
			RemoteAsyncDelegate_Chat_Logout del = (RemoteAsyncDelegate_Chat_Logout)((AsyncResult)ar).AsyncDelegate;
			try 
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			} 
			catch (Exception exception ) 
			{
				CommonTypes.Chat_Logout_ReturnType returnObj = new CommonTypes.Chat_Logout_ReturnType();
				manageRemoteExpection (ar, returnObj, exception);
			} 
		}
		
		
		/// <summary>
		/// One delegate serves both Chat_StartReceiving and Chat_StopReceiving, since they share
		/// this handler.
		/// </summary>
		public void set_Chat_SetReceivingState_UserCallBack(Chat_SetReceivingState_UserCallBack callback)
		{
			chat_SetReceivingState_UserCallBack = callback;
		}	
		
		/// <summary>
		/// Sends Chat_SetReceivingState with true as the third argument after UserID and SessionID.
		/// </summary>
		public void Chat_StartReceiving()
		{	
			if (!ChatActive)
				return;
	
			object[] _methodArgs = new object[]
			{
				Instance.UserID,
				Instance.SessionID,
				true
			};
			
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "Chat_SetReceivingState", _methodArgs, new WebRequestDelegate(this.Chat_SetReceivingStateUnityCallback));
		}
		
		/// <summary>
		/// The gameplay callback runs first here, so it receives every response. That includes
		/// non-200 replies and ones for which UnityEndOfTheWorldHandler later returns true.
		/// </summary>
		private void Chat_SetReceivingStateUnityCallback(Response response)
		{	
			// Gameplay Callback
			GameEngine.Instance.CallBackFunction(response);
			
			// Unity Callback
			if (chat_SetReceivingState_UserCallBack != null && response.status == 200) //sucess
			{
				CommonTypes.Chat_SetReceivingState_ReturnType rslt = (CommonTypes.Chat_SetReceivingState_ReturnType) response.ReturnedObject;

				if(UnityEndOfTheWorldHandler(rslt))
				{	return;	}
					
				
				if(isDataNotNull(rslt))
				{
					chat_SetReceivingState_UserCallBack(rslt);
				}
			}
		}
		
		/// <summary>
		/// Same RPC and handler as Chat_StartReceiving with false as the third argument. The
		/// handler alone cannot tell which of the two calls a reply answers.
		/// </summary>
		public void Chat_StopReceiving()
		{	
			if (!ChatActive)
				return;
	
			object[] _methodArgs = new object[]
			{
				Instance.UserID,
				Instance.SessionID,
				false
			};
			
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "Chat_SetReceivingState", _methodArgs, new WebRequestDelegate(this.Chat_SetReceivingStateUnityCallback));
		}
		
		/// <summary>
		/// Completion for a delegate-based Chat_SetReceivingState call, covering both start and
		/// stop.
		/// </summary>
		[System.Runtime.Remoting.Messaging.OneWayAttribute()]
		public void OurRemoteAsyncCallBack_Chat_SetReceivingState(System.IAsyncResult ar)
		{	
			RemoteAsyncDelegate_Chat_SetReceivingState del = (RemoteAsyncDelegate_Chat_SetReceivingState)((AsyncResult)ar).AsyncDelegate;
			try 
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			} 
			catch (Exception exception ) 
			{
				CommonTypes.Chat_SetReceivingState_ReturnType returnObj = new CommonTypes.Chat_SetReceivingState_ReturnType();
				manageRemoteExpection (ar, returnObj, exception);
			} 
		}
		
		
		/// <summary>
		/// Stores the receiver for send-text results.
		/// </summary>
		public void set_Chat_SendText_UserCallBack(Chat_SendText_UserCallBack callback)
		{
			chat_SendText_UserCallBack = callback;
		}	
		
		/// <summary>
		/// Arguments go out as roomType, roomID, text, not in parameter order, followed by the
		/// profanityFilter option. For example, Chat_SendText("hi", 1, 7) sends {UserID, SessionID,
		/// 1, 7, "hi", filter}.
		/// </summary>
		public void Chat_SendText(string text, int roomType, int roomID)
		{	
			if (!ChatActive)
				return;
	
			object[] _methodArgs = new object[]
			{
				Instance.UserID,
				Instance.SessionID,
				roomType,
				roomID,
				text,
				Instance.UserOptions.profanityFilter
			};
			
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "Chat_SendText", _methodArgs, new WebRequestDelegate(this.Chat_SendTextUnityCallback));
		}
		
		/// <summary>
		/// Passes the reply on only after the status, end-of-world and isDataNotNull checks.
		/// </summary>
		private void Chat_SendTextUnityCallback(Response response)
		{	
			// Unity Callback
			if (chat_SendText_UserCallBack != null && response.status == 200) //sucess
			{
				CommonTypes.Chat_SendText_ReturnType rslt = (CommonTypes.Chat_SendText_ReturnType) response.ReturnedObject;

				if(UnityEndOfTheWorldHandler(rslt))
				{	return;	}
					
				
				if(isDataNotNull(rslt))
				{
					chat_SendText_UserCallBack(rslt);
				}
			}
		}
		
		/// <summary>
		/// Completion for a delegate-based Chat_SendText call.
		/// </summary>
		[System.Runtime.Remoting.Messaging.OneWayAttribute()]
		public void OurRemoteAsyncCallBack_Chat_SendText(System.IAsyncResult ar)
		{	
			RemoteAsyncDelegate_Chat_SendText del = (RemoteAsyncDelegate_Chat_SendText)((AsyncResult)ar).AsyncDelegate;
			try 
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			} 
			catch (Exception exception ) 
			{
				CommonTypes.Chat_SendText_ReturnType returnObj = new CommonTypes.Chat_SendText_ReturnType();
				manageRemoteExpection (ar, returnObj, exception);
			} 
		}
		
		
		/// <summary>
		/// This delegate receives the results of Chat_GetText, whose RPC is named Chat_ReceiveText.
		/// </summary>
		public void set_Chat_ReceiveText_UserCallBack(Chat_ReceiveText_UserCallBack callback)
		{
			chat_ReceiveText_UserCallBack = callback;
		}	
		
		/// <summary>
		/// Sends roomsToRegister as the list object itself, then changeRooms and the
		/// profanityFilter option, under the RPC name Chat_ReceiveText.
		/// </summary>
		public void Chat_GetText(List<CommonTypes.Chat_RoomID> roomsToRegister, bool changeRooms)
		{	
			if (!ChatActive)
				return;
	
			object[] _methodArgs = new object[]
			{
				Instance.UserID,
				Instance.SessionID,
				roomsToRegister,
				changeRooms,
				Instance.UserOptions.profanityFilter
			};
			
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "Chat_ReceiveText", _methodArgs, new WebRequestDelegate(this.Chat_ReceiveTextUnityCallback));
		}
		
		/// <summary>
		/// Named for the RPC, not for Chat_GetText, which is the method that triggers it.
		/// </summary>
		private void Chat_ReceiveTextUnityCallback(Response response)
		{	
			// Unity Callback
			if (chat_ReceiveText_UserCallBack != null && response.status == 200) //sucess
			{
				CommonTypes.Chat_ReceiveText_ReturnType rslt = (CommonTypes.Chat_ReceiveText_ReturnType) response.ReturnedObject;

				if(UnityEndOfTheWorldHandler(rslt))
				{	return;	}
					
				
				if(isDataNotNull(rslt))
				{
					chat_ReceiveText_UserCallBack(rslt);
				}
			}
		}
		
		/// <summary>
		/// Completion for a delegate-based Chat_ReceiveText call.
		/// </summary>
		[System.Runtime.Remoting.Messaging.OneWayAttribute()]
		public void OurRemoteAsyncCallBack_Chat_ReceiveText(System.IAsyncResult ar)
		{	
			RemoteAsyncDelegate_Chat_ReceiveText del = (RemoteAsyncDelegate_Chat_ReceiveText)((AsyncResult)ar).AsyncDelegate;
			try 
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			} 
			catch (Exception exception ) 
			{
				CommonTypes.Chat_ReceiveText_ReturnType returnObj = new CommonTypes.Chat_ReceiveText_ReturnType();
				manageRemoteExpection (ar, returnObj, exception);
			} 
		}
		
		
		/// <summary>
		/// Stores the receiver for parish text sends.
		/// </summary>
		public void set_Chat_SendParishText_UserCallBack(Chat_SendParishText_UserCallBack callback)
		{
			chat_SendParishText_UserCallBack = callback;
		}	
		
		/// <summary>
		/// Arguments are ordered parishID, subForumID, text, lastTime, then the profanityFilter
		/// option, so text moves from first parameter to fifth argument.
		/// </summary>
		public void Chat_SendParishText(string text, int parishID, int subForumID, DateTime lastTime)
		{	
			if (!ChatActive)
				return;
	
			object[] _methodArgs = new object[]
			{
				Instance.UserID,
				Instance.SessionID,
				parishID,
				subForumID,
				text,
				lastTime,
				Instance.UserOptions.profanityFilter
			};
			
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "Chat_SendParishText", _methodArgs, new WebRequestDelegate(this.Chat_SendParishTextUnityCallback));
		}
		
		/// <summary>
		/// Same gate as the other chat handlers: status 200, delegate set, end-of-world check
		/// false, non-null data.
		/// </summary>
		private void Chat_SendParishTextUnityCallback(Response response)
		{	
			// Unity Callback
			if (chat_SendParishText_UserCallBack != null && response.status == 200) //sucess
			{
				CommonTypes.Chat_SendParishText_ReturnType rslt = (CommonTypes.Chat_SendParishText_ReturnType) response.ReturnedObject;

				if(UnityEndOfTheWorldHandler(rslt))
				{	return;	}
					
				
				if(isDataNotNull(rslt))
				{
					chat_SendParishText_UserCallBack(rslt);
				}
			}
		}
		
		/// <summary>
		/// Completion for a delegate-based Chat_SendParishText call.
		/// </summary>
		[System.Runtime.Remoting.Messaging.OneWayAttribute()]
		public void OurRemoteAsyncCallBack_Chat_SendParishText(System.IAsyncResult ar)
		{	
			RemoteAsyncDelegate_Chat_SendParishText del = (RemoteAsyncDelegate_Chat_SendParishText)((AsyncResult)ar).AsyncDelegate;
			try 
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			} 
			catch (Exception exception ) 
			{
				CommonTypes.Chat_SendParishText_ReturnType returnObj = new CommonTypes.Chat_SendParishText_ReturnType();
				manageRemoteExpection (ar, returnObj, exception);
			} 
		}
		
		
		/// <summary>
		/// Stores the receiver for incoming parish text.
		/// </summary>
		public void set_Chat_ReceiveParishText_UserCallBack(Chat_ReceiveParishText_UserCallBack callback)
		{
			chat_ReceiveParishText_UserCallBack = callback;
		}	
		
		/// <summary>
		/// Sends parishID, lastTime and the profanityFilter option after the identity pair.
		/// </summary>
		public void Chat_ReceiveParishText(int parishID, DateTime lastTime)
		{	
			if (!ChatActive)
				return;
	
			object[] _methodArgs = new object[]
			{
				Instance.UserID,
				Instance.SessionID,
				parishID,
				lastTime,
				Instance.UserOptions.profanityFilter
			};
			
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "Chat_ReceiveParishText", _methodArgs, new WebRequestDelegate(this.Chat_ReceiveParishTextUnityCallback));
		}
		
		/// <summary>
		/// A reply that fails any check is discarded without notifying anyone.
		/// </summary>
		private void Chat_ReceiveParishTextUnityCallback(Response response)
		{	
			// Unity Callback
			if (chat_ReceiveParishText_UserCallBack != null && response.status == 200) //sucess
			{
				CommonTypes.Chat_ReceiveParishText_ReturnType rslt = (CommonTypes.Chat_ReceiveParishText_ReturnType) response.ReturnedObject;

				if(UnityEndOfTheWorldHandler(rslt))
				{	return;	}
					
				
				if(isDataNotNull(rslt))
				{
					chat_ReceiveParishText_UserCallBack(rslt);
				}
			}
		}
		
		/// <summary>
		/// Completion for a delegate-based Chat_ReceiveParishText call.
		/// </summary>
		[System.Runtime.Remoting.Messaging.OneWayAttribute()]
		public void OurRemoteAsyncCallBack_Chat_ReceiveParishText(System.IAsyncResult ar)
		{	
			RemoteAsyncDelegate_Chat_ReceiveParishText del = (RemoteAsyncDelegate_Chat_ReceiveParishText)((AsyncResult)ar).AsyncDelegate;
			try 
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			} 
			catch (Exception exception ) 
			{
				CommonTypes.Chat_ReceiveParishText_ReturnType returnObj = new CommonTypes.Chat_ReceiveParishText_ReturnType();
				manageRemoteExpection (ar, returnObj, exception);
			} 
		}
		
		
		/// <summary>
		/// Stores the receiver for back-filled parish text.
		/// </summary>
		public void set_Chat_BackFillParishText_UserCallBack(Chat_BackFillParishText_UserCallBack callback)
		{
			chat_BackFillParishText_UserCallBack = callback;
		}	
		
		/// <summary>
		/// Arguments after identity are parishID, pageID, oldestKnownID as a long, lastTime, then
		/// the profanityFilter option. For example, parish 3, page 0, id 500 gives {UserID,
		/// SessionID, 3, 0, 500L, lastTime, filter}.
		/// </summary>
		public void Chat_BackFillParishText(int parishID, int pageID, long oldestKnownID, DateTime lastTime)
		{	
			if (!ChatActive)
				return;
	
			object[] _methodArgs = new object[]
			{
				Instance.UserID,
				Instance.SessionID,
				parishID,
				pageID,
				oldestKnownID,
				lastTime,
				Instance.UserOptions.profanityFilter						
			};
			
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "Chat_BackFillParishText", _methodArgs, new WebRequestDelegate(this.Chat_BackFillParishTextUnityCallback));
		}
		
		/// <summary>
		/// Delivers the back-fill result only through the stored delegate, with no gameplay
		/// forwarding.
		/// </summary>
		private void Chat_BackFillParishTextUnityCallback(Response response)
		{	
			// Unity Callback
			if (chat_BackFillParishText_UserCallBack != null && response.status == 200) //sucess
			{
				CommonTypes.Chat_BackFillParishText_ReturnType rslt = (CommonTypes.Chat_BackFillParishText_ReturnType) response.ReturnedObject;

				if(UnityEndOfTheWorldHandler(rslt))
				{	return;	}
					
				
				if(isDataNotNull(rslt))
				{
					chat_BackFillParishText_UserCallBack(rslt);
				}
			}
		}
		
		/// <summary>
		/// Completion for a delegate-based Chat_BackFillParishText call.
		/// </summary>
		[System.Runtime.Remoting.Messaging.OneWayAttribute()]
		public void OurRemoteAsyncCallBack_Chat_BackFillParishText(System.IAsyncResult ar)
		{	
			RemoteAsyncDelegate_Chat_BackFillParishText del = (RemoteAsyncDelegate_Chat_BackFillParishText)((AsyncResult)ar).AsyncDelegate;
			try 
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			} 
			catch (Exception exception ) 
			{
				CommonTypes.Chat_BackFillParishText_ReturnType returnObj = new CommonTypes.Chat_BackFillParishText_ReturnType();
				manageRemoteExpection (ar, returnObj, exception);
			} 
		}
		
		
		/// <summary>
		/// Stores the receiver for mark-as-read results.
		/// </summary>
		public void set_Chat_MarkParishTextRead_UserCallBack(Chat_MarkParishTextRead_UserCallBack callback)
		{
			chat_MarkParishTextRead_UserCallBack = callback;
		}	
		
		/// <summary>
		/// Unlike the other parish calls, this sends no profanityFilter and no time, only parishID,
		/// pageID and readID as a long.
		/// </summary>
		public void Chat_MarkParishTextRead(int parishID, int pageID, long readID)
		{	
			if (!ChatActive)
				return;
	
			object[] _methodArgs = new object[]
			{
				Instance.UserID,
				Instance.SessionID,
				parishID,
				pageID,
				readID
			};
			
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "Chat_MarkParishTextRead", _methodArgs, new WebRequestDelegate(this.Chat_MarkParishTextReadUnityCallback));
		}
		
		/// <summary>
		/// Invoked only for status 200 with a set delegate and a result that passes both checks.
		/// </summary>
		private void Chat_MarkParishTextReadUnityCallback(Response response)
		{	
			// Unity Callback
			if (chat_MarkParishTextRead_UserCallBack != null && response.status == 200) //sucess
			{
				CommonTypes.Chat_MarkParishTextRead_ReturnType rslt = (CommonTypes.Chat_MarkParishTextRead_ReturnType) response.ReturnedObject;

				if(UnityEndOfTheWorldHandler(rslt))
				{	return;	}
					
				
				if(isDataNotNull(rslt))
				{
					chat_MarkParishTextRead_UserCallBack(rslt);
				}
			}
		}
		
		/// <summary>
		/// Completion for a delegate-based Chat_MarkParishTextRead call. A new empty result type is
		/// paired with any exception.
		/// </summary>
		[System.Runtime.Remoting.Messaging.OneWayAttribute()]
		public void OurRemoteAsyncCallBack_Chat_MarkParishTextRead(System.IAsyncResult ar)
		{	
			RemoteAsyncDelegate_Chat_MarkParishTextRead del = (RemoteAsyncDelegate_Chat_MarkParishTextRead)((AsyncResult)ar).AsyncDelegate;
			try 
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			} 
			catch (Exception exception ) 
			{
				CommonTypes.Chat_MarkParishTextRead_ReturnType returnObj = new CommonTypes.Chat_MarkParishTextRead_ReturnType();
				manageRemoteExpection (ar, returnObj, exception);
			} 
		}
		
		#endregion
	}
}
