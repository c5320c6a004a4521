namespace Kingdoms
{
   using System;
   using System.Runtime.Remoting.Messaging; // required for AsyncResult
      
   public partial class RemoteServices
   {
[System.Runtime.Remoting.Messaging.OneWayAttribute()] 
public void OurRemoteAsyncCallBack_SelfJoinHouse(IAsyncResult ar)   
 {
	RemoteAsyncDelegate_SelfJoinHouse del = (RemoteAsyncDelegate_SelfJoinHouse) ((AsyncResult) ar).AsyncDelegate;
	try
	{
		storeRPCresult(ar, del.EndInvoke(ar));
	}
	catch (Exception er)
        {
		CommonTypes.SelfJoinHouse_ReturnType tmp = new CommonTypes.SelfJoinHouse_ReturnType();
		
		manageRemoteExpection(ar, tmp, er);
        }
    }


public void set_HouseVote_UserCallBack(HouseVote_UserCallBack callback)
{
	houseVote_UserCallBack = callback;
}

#if UNITY_WEBPLAYER || UNITY_WEBGL || UNITY_IOS || UNITY_ANDROID || UNITY_WINRT
public void HouseVote(Int32 targetFaction,Boolean application,Boolean vote,Int64 factionsChangePos)
	{
		CommonTypes.FactionData tmpFaction = GameEngine.Instance.World.YourFaction;
		if (tmpFaction != null)
        {
            object[] args = { UserID, SessionID, tmpFaction.factionID, tmpFaction.houseID,targetFaction,application,vote,factionsChangePos };
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "HouseVote", args, HouseVoteUnityCallback);
        }
		
		
	}
	void HouseVoteUnityCallback(WelneVan.Unity.HTTP.Response response) {
		
		

		if(houseVote_UserCallBack != null)
        {
	        if(response.status == 200)
	        {
	        	CommonTypes.HouseVote_ReturnType tmpTypedResponse = (CommonTypes.HouseVote_ReturnType)response.ReturnedObject;
				
				//Is this the end of the world request?
				if (UnityEndOfTheWorldHandler(tmpTypedResponse))
				{
					return;
				}
				
				if (isDataNotNull(tmpTypedResponse))
				{				
					houseVote_UserCallBack(tmpTypedResponse);
				}				
			}
		}

		GameEngine.Instance.CallBackFunction(response);
	}
#endif



	[System.Runtime.Remoting.Messaging.OneWayAttribute()] 
public void OurRemoteAsyncCallBack_HouseVote(IAsyncResult ar)   
 {
	RemoteAsyncDelegate_HouseVote del = (RemoteAsyncDelegate_HouseVote) ((AsyncResult) ar).AsyncDelegate;
	try
	{
		storeRPCresult(ar, del.EndInvoke(ar));
	}
	catch (Exception er)
        {
		CommonTypes.HouseVote_ReturnType tmp = new CommonTypes.HouseVote_ReturnType();
		
		manageRemoteExpection(ar, tmp, er);
        }
    }


public void set_HouseVoteHouseLeader_UserCallBack(HouseVoteHouseLeader_UserCallBack callback)
{
	houseVoteHouseLeader_UserCallBack = callback;
}

#if UNITY_WEBPLAYER || UNITY_WEBGL || UNITY_IOS || UNITY_ANDROID || UNITY_WINRT
public void HouseVoteHouseLeader(Int32 factionID,Int32 houseID,Int32 votedFactionID,Int64 factionsChangePos)
	{
        object[] args = { UserID, SessionID, factionID, houseID, votedFactionID,factionsChangePos };
		RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "HouseVoteHouseLeader", args,HouseVoteHouseLeaderUnityCallback);
	}
	void HouseVoteHouseLeaderUnityCallback(WelneVan.Unity.HTTP.Response response) {
		
		

		if(houseVoteHouseLeader_UserCallBack != null)
        {
	        if(response.status == 200)
	        {
	        	CommonTypes.HouseVoteHouseLeader_ReturnType tmpTypedResponse = (CommonTypes.HouseVoteHouseLeader_ReturnType)response.ReturnedObject;
				
				//Is this the end of the world request?
				if (UnityEndOfTheWorldHandler(tmpTypedResponse))
				{
					return;
				}
				
				if (isDataNotNull(tmpTypedResponse))
				{				
					houseVoteHouseLeader_UserCallBack(tmpTypedResponse);
				}				
			}
		}

		GameEngine.Instance.CallBackFunction(response);
	}
#endif



	[System.Runtime.Remoting.Messaging.OneWayAttribute()] 
public void OurRemoteAsyncCallBack_HouseVoteHouseLeader(IAsyncResult ar)   
 {
	RemoteAsyncDelegate_HouseVoteHouseLeader del = (RemoteAsyncDelegate_HouseVoteHouseLeader) ((AsyncResult) ar).AsyncDelegate;
	try
	{
		storeRPCresult(ar, del.EndInvoke(ar));
	}
	catch (Exception er)
        {
		CommonTypes.HouseVoteHouseLeader_ReturnType tmp = new CommonTypes.HouseVoteHouseLeader_ReturnType();
		
		manageRemoteExpection(ar, tmp, er);
        }
    }


public void set_TouchHouseVisitDate_UserCallBack(TouchHouseVisitDate_UserCallBack callback)
{
	touchHouseVisitDate_UserCallBack = callback;
}

#if UNITY_WEBPLAYER || UNITY_WEBGL || UNITY_IOS || UNITY_ANDROID || UNITY_WINRT
public void TouchHouseVisitDate(Int32 factionID)
	{
        object[] args = { UserID, SessionID, factionID };
		RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "TouchHouseVisitDate", args,TouchHouseVisitDateUnityCallback);
	}
	void TouchHouseVisitDateUnityCallback(WelneVan.Unity.HTTP.Response response) {
		
		

		if(touchHouseVisitDate_UserCallBack != null)
        {
	        if(response.status == 200)
	        {
	        	CommonTypes.TouchHouseVisitDate_ReturnType tmpTypedResponse = (CommonTypes.TouchHouseVisitDate_ReturnType)response.ReturnedObject;
				
				//Is this the end of the world request?
				if (UnityEndOfTheWorldHandler(tmpTypedResponse))
				{
					return;
				}
				
				if (isDataNotNull(tmpTypedResponse))
				{				
					touchHouseVisitDate_UserCallBack(tmpTypedResponse);
				}				
			}
		}

		GameEngine.Instance.CallBackFunction(response);
	}
#endif



	[System.Runtime.Remoting.Messaging.OneWayAttribute()] 
public void OurRemoteAsyncCallBack_TouchHouseVisitDate(IAsyncResult ar)   
 {
	RemoteAsyncDelegate_TouchHouseVisitDate del = (RemoteAsyncDelegate_TouchHouseVisitDate) ((AsyncResult) ar).AsyncDelegate;
	try
	{
		storeRPCresult(ar, del.EndInvoke(ar));
	}
	catch (Exception er)
        {
		CommonTypes.TouchHouseVisitDate_ReturnType tmp = new CommonTypes.TouchHouseVisitDate_ReturnType();
		
		manageRemoteExpection(ar, tmp, er);
        }
    }


public void set_LeaveHouse_UserCallBack(LeaveHouse_UserCallBack callback)
{
	leaveHouse_UserCallBack = callback;
}

#if UNITY_WEBPLAYER || UNITY_WEBGL || UNITY_IOS || UNITY_ANDROID || UNITY_WINRT
public void LeaveHouse(Int32 factionID,Int32 houseID,Int64 factionsChangePos)
	{
        object[] args = { UserID, SessionID, factionID, houseID, factionsChangePos };
		RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "LeaveHouse", args,LeaveHouseUnityCallback);
	}
	void LeaveHouseUnityCallback(WelneVan.Unity.HTTP.Response response) {
		
		

		if(leaveHouse_UserCallBack != null)
        {
	        if(response.status == 200)
	        {
	        	CommonTypes.LeaveHouse_ReturnType tmpTypedResponse = (CommonTypes.LeaveHouse_ReturnType)response.ReturnedObject;
				
				//Is this the end of the world request?
				if (UnityEndOfTheWorldHandler(tmpTypedResponse))
				{
					return;
				}
				
				if (isDataNotNull(tmpTypedResponse))
				{				
					leaveHouse_UserCallBack(tmpTypedResponse);
				}				
			}
		}

		GameEngine.Instance.CallBackFunction(response);
	}
#endif



	[System.Runtime.Remoting.Messaging.OneWayAttribute()] 
public void OurRemoteAsyncCallBack_LeaveHouse(IAsyncResult ar)   
 {
	RemoteAsyncDelegate_LeaveHouse del = (RemoteAsyncDelegate_LeaveHouse) ((AsyncResult) ar).AsyncDelegate;
	try
	{
		storeRPCresult(ar, del.EndInvoke(ar));
	}
	catch (Exception er)
        {
		CommonTypes.LeaveHouse_ReturnType tmp = new CommonTypes.LeaveHouse_ReturnType();
		
		manageRemoteExpection(ar, tmp, er);
        }
    }


public void set_FactionApplication_UserCallBack(FactionApplication_UserCallBack callback)
{
	factionApplication_UserCallBack = callback;
}

#if UNITY_WEBPLAYER || UNITY_WEBGL || UNITY_IOS || UNITY_ANDROID || UNITY_WINRT
public void FactionApplication(Int32 factionID)
	{
        object[] args = { UserID, SessionID, factionID,false };
		RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "FactionApplication", args,FactionApplicationUnityCallback);
	}
public void FactionApplicationCancel(Int32 factionID)
	{
        object[] args = { UserID, SessionID, factionID,true };
		RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "FactionApplication", args,FactionApplicationUnityCallback);
	}
	void FactionApplicationUnityCallback(WelneVan.Unity.HTTP.Response response) {
		
		

		if(factionApplication_UserCallBack != null)
        {
	        if(response.status == 200)
	        {
	        	CommonTypes.FactionApplication_ReturnType tmpTypedResponse = (CommonTypes.FactionApplication_ReturnType)response.ReturnedObject;
				
				//Is this the end of the world request?
				if (UnityEndOfTheWorldHandler(tmpTypedResponse))
				{
					return;
				}
				
				if (isDataNotNull(tmpTypedResponse))
				{				
					factionApplication_UserCallBack(tmpTypedResponse);
				}				
			}
		}

		GameEngine.Instance.CallBackFunction(response);
	}
#endif



	[System.Runtime.Remoting.Messaging.OneWayAttribute()] 
public void OurRemoteAsyncCallBack_FactionApplication(IAsyncResult ar)   
 {
	RemoteAsyncDelegate_FactionApplication del = (RemoteAsyncDelegate_FactionApplication) ((AsyncResult) ar).AsyncDelegate;
	try
	{
		storeRPCresult(ar, del.EndInvoke(ar));
	}
	catch (Exception er)
        {
		CommonTypes.FactionApplication_ReturnType tmp = new CommonTypes.FactionApplication_ReturnType();
		
		manageRemoteExpection(ar, tmp, er);
        }
    }


public void set_FactionApplicationProcessing_UserCallBack(FactionApplicationProcessing_UserCallBack callback)
{
	factionApplicationProcessing_UserCallBack = callback;
}

#if UNITY_WEBPLAYER || UNITY_WEBGL || UNITY_IOS || UNITY_ANDROID || UNITY_WINRT
public void FactionApplicationAccept(Int32 userID)
	{
        object[] args = { UserID, SessionID, userID,true,false,false};
		RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "FactionApplicationProcessing", args,FactionApplicationProcessingUnityCallback);
	}
public void FactionApplicationReject(Int32 userID)
	{
        object[] args = { UserID, SessionID, userID,false,true,false};
		RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "FactionApplicationProcessing", args,FactionApplicationProcessingUnityCallback);
	}
public void FactionApplicationSetMode(Boolean accepting)
	{
        object[] args = { UserID, SessionID,-1,false,false,accepting};
		RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "FactionApplicationProcessing", args,FactionApplicationProcessingUnityCallback);
	}
public void FactionApplicationGoHeretic()
	{
        object[] args = { UserID, SessionID,4,true,true,true};
		RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "FactionApplicationProcessing", args,FactionApplicationProcessingUnityCallback);
	}
	void FactionApplicationProcessingUnityCallback(WelneVan.Unity.HTTP.Response response) {
		
		

		if(factionApplicationProcessing_UserCallBack != null)
        {
	        if(response.status == 200)
	        {
	        	CommonTypes.FactionApplicationProcessing_ReturnType tmpTypedResponse = (CommonTypes.FactionApplicationProcessing_ReturnType)response.ReturnedObject;
				
				//Is this the end of the world request?
				if (UnityEndOfTheWorldHandler(tmpTypedResponse))
				{
					return;
				}
				
				if (isDataNotNull(tmpTypedResponse))
				{				
					factionApplicationProcessing_UserCallBack(tmpTypedResponse);
				}				
			}
		}

		GameEngine.Instance.CallBackFunction(response);
	}
#endif



	[System.Runtime.Remoting.Messaging.OneWayAttribute()] 
public void OurRemoteAsyncCallBack_FactionApplicationProcessing(IAsyncResult ar)   
 {
	RemoteAsyncDelegate_FactionApplicationProcessing del = (RemoteAsyncDelegate_FactionApplicationProcessing) ((AsyncResult) ar).AsyncDelegate;
	try
	{
		storeRPCresult(ar, del.EndInvoke(ar));
	}
	catch (Exception er)
        {
		CommonTypes.FactionApplicationProcessing_ReturnType tmp = new CommonTypes.FactionApplicationProcessing_ReturnType();
		
		manageRemoteExpection(ar, tmp, er);
        }
    }


public void set_GetParishMembersList_UserCallBack(GetParishMembersList_UserCallBack callback)
{
	getParishMembersList_UserCallBack = callback;
}

#if UNITY_WEBPLAYER || UNITY_WEBGL || UNITY_IOS || UNITY_ANDROID || UNITY_WINRT
public void GetParishMembersList(Int32 villageID)
	{
        object[] args = { UserID, SessionID, villageID };
		RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetParishMembersList", args,GetParishMembersListUnityCallback);
	}
	void GetParishMembersListUnityCallback(WelneVan.Unity.HTTP.Response response) {
		
		

		if(getParishMembersList_UserCallBack != null)
        {
	        if(response.status == 200)
	        {
	        	CommonTypes.GetParishMembersList_ReturnType tmpTypedResponse = (CommonTypes.GetParishMembersList_ReturnType)response.ReturnedObject;
				
				//Is this the end of the world request?
				if (UnityEndOfTheWorldHandler(tmpTypedResponse))
				{
					return;
				}
				
				if (isDataNotNull(tmpTypedResponse))
				{				
					getParishMembersList_UserCallBack(tmpTypedResponse);
				}				
			}
		}

		GameEngine.Instance.CallBackFunction(response);
	}
#endif



	[System.Runtime.Remoting.Messaging.OneWayAttribute()] 
public void OurRemoteAsyncCallBack_GetParishMembersList(IAsyncResult ar)   
 {
	RemoteAsyncDelegate_GetParishMembersList del = (RemoteAsyncDelegate_GetParishMembersList) ((AsyncResult) ar).AsyncDelegate;
	try
	{
		storeRPCresult(ar, del.EndInvoke(ar));
	}
	catch (Exception er)
        {
		CommonTypes.GetParishMembersList_ReturnType tmp = new CommonTypes.GetParishMembersList_ReturnType();
		
		manageRemoteExpection(ar, tmp, er);
        }
    }


public void set_GetParishFrontPageInfo_UserCallBack(GetParishFrontPageInfo_UserCallBack callback)
{
	getParishFrontPageInfo_UserCallBack = callback;
}

#if UNITY_WEBPLAYER || UNITY_WEBGL || UNITY_IOS || UNITY_ANDROID || UNITY_WINRT
public void GetParishFrontPageInfo(Int32 villageID,DateTime lastTime)
	{
        object[] args = { UserID, SessionID, villageID,lastTime };
		RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetParishFrontPageInfo", args,GetParishFrontPageInfoUnityCallback);
	}
	void GetParishFrontPageInfoUnityCallback(WelneVan.Unity.HTTP.Response response) {
		
		

		if(getParishFrontPageInfo_UserCallBack != null)
        {
	        if(response.status == 200)
	        {
	        	CommonTypes.GetParishFrontPageInfo_ReturnType tmpTypedResponse = (CommonTypes.GetParishFrontPageInfo_ReturnType)response.ReturnedObject;
				
				//Is this the end of the world request?
				if (UnityEndOfTheWorldHandler(tmpTypedResponse))
				{
					return;
				}
				
				if (isDataNotNull(tmpTypedResponse))
				{				
					getParishFrontPageInfo_UserCallBack(tmpTypedResponse);
				}				
			}
		}

		GameEngine.Instance.CallBackFunction(response);
	}
#endif



	[System.Runtime.Remoting.Messaging.OneWayAttribute()] 
public void OurRemoteAsyncCallBack_GetParishFrontPageInfo(IAsyncResult ar)   
 {
	RemoteAsyncDelegate_GetParishFrontPageInfo del = (RemoteAsyncDelegate_GetParishFrontPageInfo) ((AsyncResult) ar).AsyncDelegate;
	try
	{
		storeRPCresult(ar, del.EndInvoke(ar));
	}
	catch (Exception er)
        {
		CommonTypes.GetParishFrontPageInfo_ReturnType tmp = new CommonTypes.GetParishFrontPageInfo_ReturnType();
		
		manageRemoteExpection(ar, tmp, er);
        }
    }


public void set_ParishWallDetailInfo_UserCallBack(ParishWallDetailInfo_UserCallBack callback)
{
	parishWallDetailInfo_UserCallBack = callback;
}

#if UNITY_WEBPLAYER || UNITY_WEBGL || UNITY_IOS || UNITY_ANDROID || UNITY_WINRT
public void ParishWallDetailInfo(Int32 parishCapitalID,Int64 wallInfoID)
	{
        object[] args = { UserID, SessionID, parishCapitalID,wallInfoID,-1L,-1 };
		RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "ParishWallDetailInfo", args,ParishWallDetailInfoUnityCallback);
	}

public void ParishWallDetailInfo(Int32 parishCapitalID,Int32 targetUserId, Int32 wallType)
	{
        object[] args = { UserID, SessionID, parishCapitalID,-1L,targetUserId,wallType };
		RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "ParishWallDetailInfo", args,ParishWallDetailInfoUnityCallback);
	}
	void ParishWallDetailInfoUnityCallback(WelneVan.Unity.HTTP.Response response) {
		
		

		if(parishWallDetailInfo_UserCallBack != null)
        {
	        if(response.status == 200)
	        {
	        	CommonTypes.ParishWallDetailInfo_ReturnType tmpTypedResponse = (CommonTypes.ParishWallDetailInfo_ReturnType)response.ReturnedObject;
				
				//Is this the end of the world request?
				if (UnityEndOfTheWorldHandler(tmpTypedResponse))
				{
					return;
				}
				
				if (isDataNotNull(tmpTypedResponse))
				{				
					parishWallDetailInfo_UserCallBack(tmpTypedResponse);
				}				
			}
		}

		GameEngine.Instance.CallBackFunction(response);
	}
#endif



	[System.Runtime.Remoting.Messaging.OneWayAttribute()] 
public void OurRemoteAsyncCallBack_ParishWallDetailInfo(IAsyncResult ar)   
 {
	RemoteAsyncDelegate_ParishWallDetailInfo del = (RemoteAsyncDelegate_ParishWallDetailInfo) ((AsyncResult) ar).AsyncDelegate;
	try
	{
		storeRPCresult(ar, del.EndInvoke(ar));
	}
	catch (Exception er)
        {
		CommonTypes.ParishWallDetailInfo_ReturnType tmp = new CommonTypes.ParishWallDetailInfo_ReturnType();
		
		manageRemoteExpection(ar, tmp, er);
        }
    }


public void set_StandDownAsParishDespot_UserCallBack(StandDownAsParishDespot_UserCallBack callback)
{
	standDownAsParishDespot_UserCallBack = callback;
}

#if UNITY_WEBPLAYER || UNITY_WEBGL || UNITY_IOS || UNITY_ANDROID || UNITY_WINRT
public void StandDownAsParishDespot(Int32 villageID)
	{
        object[] args = { UserID, SessionID, villageID };
		RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "StandDownAsParishDespot", args,StandDownAsParishDespotUnityCallback);
	}
	void StandDownAsParishDespotUnityCallback(WelneVan.Unity.HTTP.Response response) {
		
		

		if(standDownAsParishDespot_UserCallBack != null)
        {
	        if(response.status == 200)
	        {
	        	CommonTypes.StandDownAsParishDespot_ReturnType tmpTypedResponse = (CommonTypes.StandDownAsParishDespot_ReturnType)response.ReturnedObject;
				
				//Is this the end of the world request?
				if (UnityEndOfTheWorldHandler(tmpTypedResponse))
				{
					return;
				}
				
				if (isDataNotNull(tmpTypedResponse))
				{				
					standDownAsParishDespot_UserCallBack(tmpTypedResponse);
				}				
			}
		}

		GameEngine.Instance.CallBackFunction(response);
	}
#endif



	[System.Runtime.Remoting.Messaging.OneWayAttribute()] 
public void OurRemoteAsyncCallBack_StandDownAsParishDespot(IAsyncResult ar)   
 {
	RemoteAsyncDelegate_StandDownAsParishDespot del = (RemoteAsyncDelegate_StandDownAsParishDespot) ((AsyncResult) ar).AsyncDelegate;
	try
	{
		storeRPCresult(ar, del.EndInvoke(ar));
	}
	catch (Exception er)
        {
		CommonTypes.StandDownAsParishDespot_ReturnType tmp = new CommonTypes.StandDownAsParishDespot_ReturnType();
		
		manageRemoteExpection(ar, tmp, er);
        }
    }


public void set_MakeParishVote_UserCallBack(MakeParishVote_UserCallBack callback)
{
	makeParishVote_UserCallBack = callback;
}

#if UNITY_WEBPLAYER || UNITY_WEBGL || UNITY_IOS || UNITY_ANDROID || UNITY_WINRT
public void MakeParishVote(Int32 villageID,Int32 votedUserID)
	{
        object[] args = { UserID, SessionID, villageID,votedUserID };
		RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "MakeParishVote", args,MakeParishVoteUnityCallback);
	}
	void MakeParishVoteUnityCallback(WelneVan.Unity.HTTP.Response response) {
		
		

		if(makeParishVote_UserCallBack != null)
        {
	        if(response.status == 200)
	        {
	        	CommonTypes.MakeParishVote_ReturnType tmpTypedResponse = (CommonTypes.MakeParishVote_ReturnType)response.ReturnedObject;
				
				//Is this the end of the world request?
				if (UnityEndOfTheWorldHandler(tmpTypedResponse))
				{
					return;
				}
				
				if (isDataNotNull(tmpTypedResponse))
				{				
					makeParishVote_UserCallBack(tmpTypedResponse);
				}				
			}
		}

		GameEngine.Instance.CallBackFunction(response);
	}
#endif



	[System.Runtime.Remoting.Messaging.OneWayAttribute()] 
public void OurRemoteAsyncCallBack_MakeParishVote(IAsyncResult ar)   
 {
	RemoteAsyncDelegate_MakeParishVote del = (RemoteAsyncDelegate_MakeParishVote) ((AsyncResult) ar).AsyncDelegate;
	try
	{
		storeRPCresult(ar, del.EndInvoke(ar));
	}
	catch (Exception er)
        {
		CommonTypes.MakeParishVote_ReturnType tmp = new CommonTypes.MakeParishVote_ReturnType();
		
		manageRemoteExpection(ar, tmp, er);
        }
    }


public void set_SendTroopsToCapital_UserCallBack(SendTroopsToCapital_UserCallBack callback)
{
	sendTroopsToCapital_UserCallBack = callback;
}

#if UNITY_WEBPLAYER || UNITY_WEBGL || UNITY_IOS || UNITY_ANDROID || UNITY_WINRT
public void SendTroopsToCapital(Int32 sourceVillageID,Int32 targetVillageID,Int32 peasants, Int32 archers, Int32 pikemen, Int32 swordsmen,Int32 catapults)
	{
        object[] args = { UserID, SessionID, sourceVillageID,targetVillageID,peasants,archers,pikemen,swordsmen,catapults };
		RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "SendTroopsToCapital", args,SendTroopsToCapitalUnityCallback);
	}
	void SendTroopsToCapitalUnityCallback(WelneVan.Unity.HTTP.Response response) {
		
		

		if(sendTroopsToCapital_UserCallBack != null)
        {
	        if(response.status == 200)
	        {
	        	CommonTypes.SendTroopsToCapital_ReturnType tmpTypedResponse = (CommonTypes.SendTroopsToCapital_ReturnType)response.ReturnedObject;
				
				//Is this the end of the world request?
				if (UnityEndOfTheWorldHandler(tmpTypedResponse))
				{
					return;
				}
				
				if (isDataNotNull(tmpTypedResponse))
				{				
					sendTroopsToCapital_UserCallBack(tmpTypedResponse);
				}				
			}
		}

		GameEngine.Instance.CallBackFunction(response);
	}
#endif



	[System.Runtime.Remoting.Messaging.OneWayAttribute()] 
public void OurRemoteAsyncCallBack_SendTroopsToCapital(IAsyncResult ar)   
 {
	RemoteAsyncDelegate_SendTroopsToCapital del = (RemoteAsyncDelegate_SendTroopsToCapital) ((AsyncResult) ar).AsyncDelegate;
	try
	{
		storeRPCresult(ar, del.EndInvoke(ar));
	}
	catch (Exception er)
        {
		CommonTypes.SendTroopsToCapital_ReturnType tmp = new CommonTypes.SendTroopsToCapital_ReturnType();
		
		manageRemoteExpection(ar, tmp, er);
        }
    }


public void set_GetCapitalBarracksSpace_UserCallBack(GetCapitalBarracksSpace_UserCallBack callback)
{
	getCapitalBarracksSpace_UserCallBack = callback;
}

#if UNITY_WEBPLAYER || UNITY_WEBGL || UNITY_IOS || UNITY_ANDROID || UNITY_WINRT
public void GetCapitalBarracksSpace(Int32 sourceVillageID,Int32 targetVillageID)
	{
        object[] args = { UserID, SessionID, sourceVillageID,targetVillageID };
		RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetCapitalBarracksSpace", args,GetCapitalBarracksSpaceUnityCallback);
	}
	void GetCapitalBarracksSpaceUnityCallback(WelneVan.Unity.HTTP.Response response) {
		
		

		if(getCapitalBarracksSpace_UserCallBack != null)
        {
	        if(response.status == 200)
	        {
	        	CommonTypes.GetCapitalBarracksSpace_ReturnType tmpTypedResponse = (CommonTypes.GetCapitalBarracksSpace_ReturnType)response.ReturnedObject;
				
				//Is this the end of the world request?
				if (UnityEndOfTheWorldHandler(tmpTypedResponse))
				{
					return;
				}
				
				if (isDataNotNull(tmpTypedResponse))
				{				
					getCapitalBarracksSpace_UserCallBack(tmpTypedResponse);
				}				
			}
		}

		GameEngine.Instance.CallBackFunction(response);
	}
#endif



	[System.Runtime.Remoting.Messaging.OneWayAttribute()] 
public void OurRemoteAsyncCallBack_GetCapitalBarracksSpace(IAsyncResult ar)   
 {
	RemoteAsyncDelegate_GetCapitalBarracksSpace del = (RemoteAsyncDelegate_GetCapitalBarracksSpace) ((AsyncResult) ar).AsyncDelegate;
	try
	{
		storeRPCresult(ar, del.EndInvoke(ar));
	}
	catch (Exception er)
        {
		CommonTypes.GetCapitalBarracksSpace_ReturnType tmp = new CommonTypes.GetCapitalBarracksSpace_ReturnType();
		
		manageRemoteExpection(ar, tmp, er);
        }
    }


public void set_GetCountyElectionInfo_UserCallBack(GetCountyElectionInfo_UserCallBack callback)
{
	getCountyElectionInfo_UserCallBack = callback;
}

#if UNITY_WEBPLAYER || UNITY_WEBGL || UNITY_IOS || UNITY_ANDROID || UNITY_WINRT
public void GetCountyElectionInfo(Int32 villageID)
	{
        object[] args = { UserID, SessionID, villageID };
		RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetCountyElectionInfo", args,GetCountyElectionInfoUnityCallback);
	}
	void GetCountyElectionInfoUnityCallback(WelneVan.Unity.HTTP.Response response) {
		
		

		if(getCountyElectionInfo_UserCallBack != null)
        {
	        if(response.status == 200)
	        {
	        	CommonTypes.GetCountyElectionInfo_ReturnType tmpTypedResponse = (CommonTypes.GetCountyElectionInfo_ReturnType)response.ReturnedObject;
				
				//Is this the end of the world request?
				if (UnityEndOfTheWorldHandler(tmpTypedResponse))
				{
					return;
				}
				
				if (isDataNotNull(tmpTypedResponse))
				{				
					getCountyElectionInfo_UserCallBack(tmpTypedResponse);
				}				
			}
		}

		GameEngine.Instance.CallBackFunction(response);
	}
#endif



	[System.Runtime.Remoting.Messaging.OneWayAttribute()] 
public void OurRemoteAsyncCallBack_GetCountyElectionInfo(IAsyncResult ar)   
 {
	RemoteAsyncDelegate_GetCountyElectionInfo del = (RemoteAsyncDelegate_GetCountyElectionInfo) ((AsyncResult) ar).AsyncDelegate;
	try
	{
		storeRPCresult(ar, del.EndInvoke(ar));
	}
	catch (Exception er)
        {
		CommonTypes.GetCountyElectionInfo_ReturnType tmp = new CommonTypes.GetCountyElectionInfo_ReturnType();
		
		manageRemoteExpection(ar, tmp, er);
        }
    }


public void set_GetCountyFrontPageInfo_UserCallBack(GetCountyFrontPageInfo_UserCallBack callback)
{
	getCountyFrontPageInfo_UserCallBack = callback;
}

#if UNITY_WEBPLAYER || UNITY_WEBGL || UNITY_IOS || UNITY_ANDROID || UNITY_WINRT
public void GetCountyFrontPageInfo(Int32 villageID)
	{
        object[] args = { UserID, SessionID, villageID };
		RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetCountyFrontPageInfo", args,GetCountyFrontPageInfoUnityCallback);
	}
	void GetCountyFrontPageInfoUnityCallback(WelneVan.Unity.HTTP.Response response) {
		
		

		if(getCountyFrontPageInfo_UserCallBack != null)
        {
	        if(response.status == 200)
	        {
	        	CommonTypes.GetCountyFrontPageInfo_ReturnType tmpTypedResponse = (CommonTypes.GetCountyFrontPageInfo_ReturnType)response.ReturnedObject;
				
				//Is this the end of the world request?
				if (UnityEndOfTheWorldHandler(tmpTypedResponse))
				{
					return;
				}
				
				if (isDataNotNull(tmpTypedResponse))
				{				
					getCountyFrontPageInfo_UserCallBack(tmpTypedResponse);
				}				
			}
		}

		GameEngine.Instance.CallBackFunction(response);
	}
#endif



	[System.Runtime.Remoting.Messaging.OneWayAttribute()] 
public void OurRemoteAsyncCallBack_GetCountyFrontPageInfo(IAsyncResult ar)   
 {
	RemoteAsyncDelegate_GetCountyFrontPageInfo del = (RemoteAsyncDelegate_GetCountyFrontPageInfo) ((AsyncResult) ar).AsyncDelegate;
	try
	{
		storeRPCresult(ar, del.EndInvoke(ar));
	}
	catch (Exception er)
        {
		CommonTypes.GetCountyFrontPageInfo_ReturnType tmp = new CommonTypes.GetCountyFrontPageInfo_ReturnType();
		
		manageRemoteExpection(ar, tmp, er);
        }
    }


public void set_MakeCountyVote_UserCallBack(MakeCountyVote_UserCallBack callback)
{
	makeCountyVote_UserCallBack = callback;
}

#if UNITY_WEBPLAYER || UNITY_WEBGL || UNITY_IOS || UNITY_ANDROID || UNITY_WINRT
public void MakeCountyVote(Int32 villageID,Int32 votedParishID)
	{
        object[] args = { UserID, SessionID, villageID,votedParishID};
		RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "MakeCountyVote", args,MakeCountyVote_ReturnTypeUnityCallback);
	}
	void MakeCountyVote_ReturnTypeUnityCallback(WelneVan.Unity.HTTP.Response response) {
		
		

		if(makeCountyVote_UserCallBack != null)
        {
	        if(response.status == 200)
	        {
	        	CommonTypes.MakeCountyVote_ReturnType tmpTypedResponse = (CommonTypes.MakeCountyVote_ReturnType)response.ReturnedObject;
				
				//Is this the end of the world request?
				if (UnityEndOfTheWorldHandler(tmpTypedResponse))
				{
					return;
				}
				
				if (isDataNotNull(tmpTypedResponse))
				{				
					makeCountyVote_UserCallBack(tmpTypedResponse);
				}				
			}
		}

		GameEngine.Instance.CallBackFunction(response);
	}
#endif





   }

}
