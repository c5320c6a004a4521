/*
 * Wraps the village remote calls. Each public method packs UserID and SessionID, followed by
 * call-specific values, into a positional argument array and starts an HTTP RPC to URL_WEBSERVER;
 * a matching private handler receives the reply. Each handler checks for a registered user
 * callback and status 200, then casts ReturnedObject. It stops completely if
 * UnityEndOfTheWorldHandler returns true, and calls the callback if isDataNotNull passes. Finally
 * it forwards the raw response to GameEngine.Instance.CallBackFunction. Several public methods
 * share one remote method and one handler, differing only in flag or sentinel arguments, so one
 * user callback serves several actions.
 */
using System;
using System.Drawing;
using UnityEngine;
using CommonTypes;
using WelneVan.Unity.XMLRPC;

namespace Kingdoms
{
	/// <summary>
	/// Handles the remote service calls for settlements (panel_village)
	/// </summary>
	public partial class RemoteServices
	{	
	//################################################################################
	// Handles the get Village Buildings List calls

		public void set_GetVillageBuildingsList_UserCallBack(GetVillageBuildingsList_UserCallBack callback)
		{
			// This replaces any earlier callback, so only one receiver gets
			// GetVillageBuildingsList replies at a time.
			getVillageBuildingsList_UserCallBack = callback;
		}

        public void SetVillageLoadedDelegate(GenericUIDelegate del)
        {
            // Stored apart from the user callback, it runs after every buildings-list reply that
            // is not stopped early, whatever its status.
            villageLoadedDelegate = del;
        }


		/// <summary>
		/// Runs when the GetVillageBuildingsList HTTP request finishes; it is the only handler in
		/// this file that also notifies villageLoadedDelegate.
		/// </summary>
		void GetVillageBuildingsListUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			// The cast happens only inside this check, so a non-200 reply never touches
			// ReturnedObject here.
			if (getVillageBuildingsList_UserCallBack != null && response.status == 200) 
			{
				// A non-null ReturnedObject of any other type makes this cast throw, before the
				// engine forward and the load notification run.
				GetVillageBuildingsList_ReturnType result = (GetVillageBuildingsList_ReturnType)response.ReturnedObject;
				// A true result returns before both the engine forward and villageLoadedDelegate,
				// so listeners waiting for a village load are not notified.
				if (UnityEndOfTheWorldHandler(result)) return;
				if (isDataNotNull(result))
					getVillageBuildingsList_UserCallBack(result);
			}

			// The engine receives the raw response before villageLoadedDelegate runs, so the load
			// listener always runs after the engine forward.
			GameEngine.Instance.CallBackFunction(response);


            // This fires even when the status was not 200 or no user callback was set, because it
            // sits outside the status check.
            if(villageLoadedDelegate != null)
                villageLoadedDelegate();
  

		}
		
		/// <summary>
		/// fullUpdate and needParishPeople pass through as given, and the fifth argument is always
		/// false from this method. For example, GetVillageBuildingsList(42, true, false) sends
		/// [UserID, SessionID, 42, true, false, false].
		/// </summary>
		public void GetVillageBuildingsList(int villageID, bool fullUpdate, bool needParishPeople)
		{
            UniversalDebugLog.Log("GetVillageBuildingList " + villageID);
			// Populate the parameters.
			object [] args = new object[]{	UserID, 
											SessionID, 
											villageID,
											fullUpdate, 
											false, 
											needParishPeople};
			// Set the delegate for when the result arrives.
			WelneVan.Unity.HTTP.WebRequestDelegate wdel = GetVillageBuildingsListUnityCallback;

			// Call the service.
			RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "GetVillageBuildingsList", args, wdel);
		}		
		
		// process the results for this method call - don't need to update form as async callback will occur
		// which updates the form
		[System.Runtime.Remoting.Messaging.OneWay] 
		public void OurRemoteAsyncCallBack_GetVillageBuildingsList(IAsyncResult ar)
		{			
			// The cast is outside the try, so an IAsyncResult from any other delegate type throws
			// to the caller instead of reaching manageRemoteExpection.
			RemoteAsyncDelegate_GetVillageBuildingsList del = 
				(RemoteAsyncDelegate_GetVillageBuildingsList)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate;
			try
			{
				// EndInvoke rethrows an exception raised by the invoked call, which the catch
				// below hands to manageRemoteExpection.
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (System.Exception e)
			{
				// A new empty result is passed alongside the exception so the failure is recorded
				// against this call.
				GetVillageBuildingsList_ReturnType nullResult = new GetVillageBuildingsList_ReturnType();
				manageRemoteExpection(ar, nullResult, e);
			}		
		}	
		
	//################################################################################
		public void set_PlaceVillageBuilding_UserCallBack(PlaceVillageBuilding_UserCallBack callback)
		{
			placeVillageBuilding_UserCallBack = callback;
		}

		/// <summary>
		/// Runs once per finished placement request; a placement reply with a non-200 status
		/// reaches only the engine forward.
		/// </summary>
		void PlaceVillageBuildingUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			if (placeVillageBuilding_UserCallBack != null && response.status == 200) 
			{
				PlaceVillageBuilding_ReturnType result = (PlaceVillageBuilding_ReturnType)response.ReturnedObject;
				if (UnityEndOfTheWorldHandler(result)) return;
				if (isDataNotNull(result))
					placeVillageBuilding_UserCallBack(result);
			}

			GameEngine.Instance.CallBackFunction(response);
		}
		
		public void PlaceVillageBuilding(int villageID, int buildingType, Point buildingLocation)
		{
			// Populate the parameters.
			object [] args = new object[]{	UserID, 
											SessionID, 
											villageID,
											buildingType, 
											buildingLocation.X, 
											buildingLocation.Y};

			// Set the delegate for when the result arrives.
			WelneVan.Unity.HTTP.WebRequestDelegate wdel = PlaceVillageBuildingUnityCallback;

			// Call the service.
			RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "PlaceVillageBuildingI", args, wdel);
		}		
		
		// process the results for this method call - don't need to update form as async callback will occur
		// which updates the form
		[System.Runtime.Remoting.Messaging.OneWay] 
		public void OurRemoteAsyncCallBack_PlaceVillageBuilding(IAsyncResult ar)
		{			
			RemoteAsyncDelegate_PlaceVillageBuilding del = 
				(RemoteAsyncDelegate_PlaceVillageBuilding)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate;
			try
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (System.Exception e)
			{
				PlaceVillageBuilding_ReturnType nullResult = new PlaceVillageBuilding_ReturnType();
				manageRemoteExpection(ar, nullResult, e);
			}		
		}	
		

	//################################################################################
		public void set_DeleteVillageBuilding_UserCallBack(DeleteVillageBuilding_UserCallBack callback)
		{
			deleteVillageBuilding_UserCallBack = callback;
		}

		/// <summary>
		/// Delete replies and cancel-delete replies go to separate callbacks, even though both
		/// requests carry the same four arguments.
		/// </summary>
		void DeleteVillageBuildingUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			if (deleteVillageBuilding_UserCallBack != null && response.status == 200) 
			{
				DeleteVillageBuilding_ReturnType result = (DeleteVillageBuilding_ReturnType)response.ReturnedObject;
				if (UnityEndOfTheWorldHandler(result)) return;
				if (isDataNotNull(result))
					deleteVillageBuilding_UserCallBack(result);
			}

			GameEngine.Instance.CallBackFunction(response);
		}
		
		/// <summary>
		/// buildingID is a long while villageID is an int, and both go into args as boxed values of
		/// those types.
		/// </summary>
		public void DeleteVillageBuilding(int villageID, long buildingID)
		{
			
			// Populate the parameters.
			object [] args = new object[]{	UserID, 
											SessionID, 
											villageID,
											buildingID};

			// Set the delegate for when the result arrives.
			WelneVan.Unity.HTTP.WebRequestDelegate wdel = DeleteVillageBuildingUnityCallback;

			// Call the service.
			RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "DeleteVillageBuilding", args, wdel);			
		}		
		
		// process the results for this method call - don't need to update form as async callback will occur
		// which updates the form
		[System.Runtime.Remoting.Messaging.OneWay] 
		public void OurRemoteAsyncCallBack_DeleteVillageBuilding(IAsyncResult ar)
		{			
			RemoteAsyncDelegate_DeleteVillageBuilding del = 
				(RemoteAsyncDelegate_DeleteVillageBuilding)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate;
			try
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (System.Exception e)
			{
				DeleteVillageBuilding_ReturnType nullResult = new DeleteVillageBuilding_ReturnType();
				manageRemoteExpection(ar, nullResult, e);
			}		
		}	

	//################################################################################
		public void set_CancelDeleteVillageBuilding_UserCallBack(CancelDeleteVillageBuilding_UserCallBack callback)
		{
			cancelDeleteVillageBuilding_UserCallBack = callback;
		}

		void CancelDeleteVillageBuildingUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			// A cancel reply reaches only cancelDeleteVillageBuilding_UserCallBack, never the
			// delete callback.
			if (cancelDeleteVillageBuilding_UserCallBack != null && response.status == 200) 
			{
				CancelDeleteVillageBuilding_ReturnType result = (CancelDeleteVillageBuilding_ReturnType)response.ReturnedObject;
				if (UnityEndOfTheWorldHandler(result)) return;
				if (isDataNotNull(result))
					cancelDeleteVillageBuilding_UserCallBack(result);
			}

			GameEngine.Instance.CallBackFunction(response);
		}
		
		/// <summary>
		/// Sends the same argument shape as DeleteVillageBuilding, but to the
		/// CancelDeleteVillageBuilding remote method, with its own reply handler.
		/// </summary>
		public void CancelDeleteVillageBuilding(int villageID, long buildingID)
		{
			
			// Populate the parameters.
			object [] args = new object[]{	UserID, 
											SessionID, 
											villageID,
											buildingID};

			// Set the delegate for when the result arrives.
			WelneVan.Unity.HTTP.WebRequestDelegate wdel = CancelDeleteVillageBuildingUnityCallback;

			// Call the service.
			RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "CancelDeleteVillageBuilding", args, wdel);			
		}		
		
		// process the results for this method call - don't need to update form as async callback will occur
		// which updates the form
		[System.Runtime.Remoting.Messaging.OneWay] 
		public void OurRemoteAsyncCallBack_CancelDeleteVillageBuilding(IAsyncResult ar)
		{			
			RemoteAsyncDelegate_CancelDeleteVillageBuilding del = 
				(RemoteAsyncDelegate_CancelDeleteVillageBuilding)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate;
			try
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (System.Exception e)
			{
				CancelDeleteVillageBuilding_ReturnType nullResult = new CancelDeleteVillageBuilding_ReturnType();
				manageRemoteExpection(ar, nullResult, e);
			}		
		}	
		
	//################################################################################
		public void set_MoveVillageBuilding_UserCallBack(MoveVillageBuilding_UserCallBack callback)
		{
			moveVillageBuilding_UserCallBack = callback;
		}

		void MoveVillageBuildingUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			if (moveVillageBuilding_UserCallBack != null && response.status == 200) 
			{
				MoveVillageBuilding_ReturnType result = (MoveVillageBuilding_ReturnType)response.ReturnedObject;
				if (UnityEndOfTheWorldHandler(result)) return;
				if (isDataNotNull(result))
					moveVillageBuilding_UserCallBack(result);
			}

			GameEngine.Instance.CallBackFunction(response);
		}
		
		/// <summary>
		/// Unlike PlaceVillageBuilding, this names an existing building by buildingID rather than
		/// by type, then sends the new X and Y. The remote name MoveVillageBuildingI also ends in
		/// I.
		/// </summary>
		public void MoveVillageBuilding(int villageID, long buildingID, Point buildingLocation)
		{
			
			// Populate the parameters.
			object [] args = new object[]{	UserID, 
											SessionID, 
											villageID,
											buildingID, 
											buildingLocation.X, 
											buildingLocation.Y};

			// Set the delegate for when the result arrives.
			WelneVan.Unity.HTTP.WebRequestDelegate wdel = MoveVillageBuildingUnityCallback;

			// Call the service.
			RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "MoveVillageBuildingI", args, wdel);			
		}		
		
		// process the results for this method call - don't need to update form as async callback will occur
		// which updates the form
		[System.Runtime.Remoting.Messaging.OneWay] 
		public void OurRemoteAsyncCallBack_MoveVillageBuilding(IAsyncResult ar)
		{			
			RemoteAsyncDelegate_MoveVillageBuilding del = 
				(RemoteAsyncDelegate_MoveVillageBuilding)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate;
			try
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (System.Exception e)
			{
				MoveVillageBuilding_ReturnType nullResult = new MoveVillageBuilding_ReturnType();
				manageRemoteExpection(ar, nullResult, e);
			}		
		}	
		
	//################################################################################
		public void set_VillageBuildingCompleteDataRetrieval_UserCallBack(VillageBuildingCompleteDataRetrieval_UserCallBack callback)
		{
			villageBuildingCompleteDataRetrieval_UserCallBack = callback;
		}

		/// <summary>
		/// This handler is shared by the complete and delete data-retrieval requests below.
		/// </summary>
		void VillageBuildingCompleteDataRetrievalUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			if (villageBuildingCompleteDataRetrieval_UserCallBack != null && response.status == 200) 
			{
				VillageBuildingCompleteDataRetrieval_ReturnType result = (VillageBuildingCompleteDataRetrieval_ReturnType)response.ReturnedObject;
				if (UnityEndOfTheWorldHandler(result)) return;
				if (isDataNotNull(result))
					villageBuildingCompleteDataRetrieval_UserCallBack(result);
			}

			GameEngine.Instance.CallBackFunction(response);
		}

		/// <summary>
		/// The trailing 0 separates this request from VillageBuildingDeleteDataRetrieval, which
		/// sends 1 to the same remote method. For example, VillageBuildingCompleteDataRetrieval(12,
		/// 345) sends [UserID, SessionID, 12, 345L, 0].
		/// </summary>
		public void VillageBuildingCompleteDataRetrieval(int villageID, long buildingID)
		{
			
			// Populate the parameters.
			object [] args = new object[]{	UserID, 
											SessionID, 
											villageID,
											buildingID, 
											0};

			// Set the delegate for when the result arrives.
			WelneVan.Unity.HTTP.WebRequestDelegate wdel = VillageBuildingCompleteDataRetrievalUnityCallback;

			// Call the service.
			RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "VillageBuildingCompleteDataRetrieval", args, wdel);						
		}		

		/// <summary>
		/// Shares the remote method and reply handler with VillageBuildingCompleteDataRetrieval, so
		/// the one callback receives replies to both requests.
		/// </summary>
		public void VillageBuildingDeleteDataRetrieval(int villageID, long buildingID)
		{
			
			// Populate the parameters.
			object [] args = new object[]{	UserID, 
											SessionID, 
											villageID,
											buildingID, 
											1};

			// Set the delegate for when the result arrives.
			WelneVan.Unity.HTTP.WebRequestDelegate wdel = VillageBuildingCompleteDataRetrievalUnityCallback;

			// Call the service.
			RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "VillageBuildingCompleteDataRetrieval", args, wdel);						
		}		
		
		// process the results for this method call - don't need to update form as async callback will occur
		// which updates the form
		[System.Runtime.Remoting.Messaging.OneWay] 
		public void OurRemoteAsyncCallBack_VillageBuildingCompleteDataRetrieval(IAsyncResult ar)
		{			
			RemoteAsyncDelegate_VillageBuildingCompleteDataRetrieval del = 
				(RemoteAsyncDelegate_VillageBuildingCompleteDataRetrieval)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate;
			try
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (System.Exception e)
			{
				VillageBuildingCompleteDataRetrieval_ReturnType nullResult = new VillageBuildingCompleteDataRetrieval_ReturnType();
				manageRemoteExpection(ar, nullResult, e);
			}		
		}	

		public void set_VillageBuildingSetActive_UserCallBack(VillageBuildingSetActive_UserCallBack callback)
		{
			// This one callback serves all three set-active methods below.
			villageBuildingSetActive_UserCallBack = callback;
		}
		
		
		/// <summary>
		/// Here buildingID comes before villageID, the reverse of the other calls in this file, and
		/// -1 fills the building-type slot. For example, VillageBuildingSetActive(12, 345, true)
		/// sends [UserID, SessionID, 345L, 12, -1, true].
		/// </summary>
		public void VillageBuildingSetActive(int villageID, long buildingID, bool state)
		{
			// Populate the parameters.
			object [] args = new object[]{	UserID, 
											SessionID, 
											buildingID, 
											villageID,
											-1, 
											state};

			// Set the delegate for when the result arrives.
			WelneVan.Unity.HTTP.WebRequestDelegate wdel = VillageBuildingSetActiveUnityCallback;

			// Call the service.
			RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "VillageBuildingSetActive", args, wdel);			
		
		}
	
		/// <summary>
		/// Targets a building type rather than one building: -1L fills the buildingID slot as a
		/// long, the same type that VillageBuildingSetActive sends there. For example, type 7 in
		/// village 12 switched off sends [UserID, SessionID, -1L, 12, 7, false].
		/// </summary>
		public void VillageBuildingTypeSetActive(int villageID, int buildingType, bool state)
		{
			// Populate the parameters.
			object [] args = new object[]{	UserID, 
											SessionID, 
											-1L, 
											villageID,
											buildingType, 
											state};

			// Set the delegate for when the result arrives.
			WelneVan.Unity.HTTP.WebRequestDelegate wdel = VillageBuildingSetActiveUnityCallback;

			// Call the service.
			RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "VillageBuildingSetActive", args, wdel);			
		
		}

		/// <summary>
		/// Both selectors are -1 here, a long in the building slot and an int in the type slot, so
		/// neither a single building nor a type is named. For example,
		/// VillageAllBuildingsSetActive(12, true) sends [UserID, SessionID, -1L, 12, -1, true].
		/// </summary>
		public void VillageAllBuildingsSetActive(int villageID, bool state)
		{
			// Populate the parameters.
			object [] args = new object[]{	UserID, 
											SessionID, 
											-1L, 
											villageID,
											-1, 
											state};

			// Set the delegate for when the result arrives.
			WelneVan.Unity.HTTP.WebRequestDelegate wdel = VillageBuildingSetActiveUnityCallback;

			// Call the service.
			RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "VillageBuildingSetActive", args, wdel);			
		
		}


		/// <summary>
		/// Receives replies from VillageBuildingSetActive, VillageBuildingTypeSetActive and
		/// VillageAllBuildingsSetActive alike.
		/// </summary>
		void VillageBuildingSetActiveUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			if (villageBuildingSetActive_UserCallBack != null && response.status == 200) 
			{
				VillageBuildingSetActive_ReturnType result = (VillageBuildingSetActive_ReturnType)response.ReturnedObject;
				if (UnityEndOfTheWorldHandler(result)) return;
				if (isDataNotNull(result))
					villageBuildingSetActive_UserCallBack(result);
			}

			GameEngine.Instance.CallBackFunction(response);
		}
			

		
		// process the results for this method call - don't need to update form as async callback will occur
		// which updates the form
		[System.Runtime.Remoting.Messaging.OneWay] 
		public void OurRemoteAsyncCallBack_VillageBuildingSetActive(IAsyncResult ar)
		{			
			RemoteAsyncDelegate_VillageBuildingSetActive del = 
				(RemoteAsyncDelegate_VillageBuildingSetActive)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate;
			try
			{
				// storeRPCresult gets the EndInvoke value only when EndInvoke returns normally;
				// otherwise the catch reports the failure instead.
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (System.Exception e)
			{
				VillageBuildingSetActive_ReturnType nullResult = new VillageBuildingSetActive_ReturnType();
				manageRemoteExpection(ar, nullResult, e);
			}		
		}	

		
	//################################################################################
		public void set_VillageBuildingChangeRates_UserCallBack(VillageBuildingChangeRates_UserCallBack callback)
		{
			villageBuildingChangeRates_UserCallBack = callback;
		}

		void VillageBuildingChangeRatesUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			if (villageBuildingChangeRates_UserCallBack != null && response.status == 200) 
			{
				VillageBuildingChangeRates_ReturnType result = (VillageBuildingChangeRates_ReturnType)response.ReturnedObject;
				if (UnityEndOfTheWorldHandler(result)) return;
				if (isDataNotNull(result))
					villageBuildingChangeRates_UserCallBack(result);
			}

			GameEngine.Instance.CallBackFunction(response);
		}
		
		/// <summary>
		/// The four rate values follow villageID in parameter order (tax, rations, ale rations,
		/// capital tax), and no range check is made on them here.
		/// </summary>
		public void VillageBuildingChangeRates(int villageID, int taxLevel, int rationsLevel, int aleRationsLevel, int capitalTaxRate)
		{
			// Populate the parameters.
			object [] args = new object[]{	UserID, 
											SessionID, 							
											villageID,
											taxLevel,											
											rationsLevel, 
											aleRationsLevel, 
											capitalTaxRate };
			
			WelneVan.Unity.HTTP.WebRequestDelegate wdel = VillageBuildingChangeRatesUnityCallback;

			// Call the service.
			RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "VillageBuildingChangeRates", args, wdel);						
		}		
		
		// process the results for this method call - don't need to update form as async callback will occur
		// which updates the form
		[System.Runtime.Remoting.Messaging.OneWay] 
		public void OurRemoteAsyncCallBack_VillageBuildingChangeRates(IAsyncResult ar)
		{			
			RemoteAsyncDelegate_VillageBuildingChangeRates del = 
				(RemoteAsyncDelegate_VillageBuildingChangeRates)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate;
			try
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (System.Exception e)
			{
				VillageBuildingChangeRates_ReturnType nullResult = new VillageBuildingChangeRates_ReturnType();
				manageRemoteExpection(ar, nullResult, e);
			}		
		}	
		
	//################################################################################
		public void set_VillageRename_UserCallBack(VillageRename_UserCallBack callback)
		{
			// One callback receives the replies for rename, name reset and abandon, which all go
			// through the VillageRename remote method.
			villageRename_UserCallBack = callback;
		}

		/// <summary>
		/// This is the single reply path for renames, resets and abandonments; any of them with
		/// status 200 can reach villageRename_UserCallBack.
		/// </summary>
		void VillageRenameUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			if (villageRename_UserCallBack != null && response.status == 200) 
			{
				VillageRename_ReturnType result = (VillageRename_ReturnType)response.ReturnedObject;
				if (UnityEndOfTheWorldHandler(result)) return;
				if (isDataNotNull(result))
					villageRename_UserCallBack(result);
			}

			GameEngine.Instance.CallBackFunction(response);
		}
		
		/// <summary>
		/// The two trailing flags are false, false for a plain rename; VillageAbandon sends true,
		/// false, and VillageResetName sends false, true.
		/// </summary>
		public void VillageRename(int villageID, string villageName)
		{
			// Populate the parameters.
			object [] args = new object[]{	UserID, 
											SessionID, 							
											villageID,
											villageName,											
											false,  
											false };

			WelneVan.Unity.HTTP.WebRequestDelegate wdel = VillageRenameUnityCallback;

			// Call the service.
			RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "VillageRename", args, wdel);						
		}		
		
		
		/// <summary>
		/// Sends the literal name "DoReset" with the second flag true, reusing the rename remote
		/// method. For example, VillageResetName(12) sends [UserID, SessionID, 12, "DoReset",
		/// false, true].
		/// </summary>
		public void VillageResetName( int villageID)
		{
			// Populate the parameters.
			object [] args = new object[]{	UserID, 
											SessionID, 							
											villageID,
											"DoReset",											
											false,  
											true };


			WelneVan.Unity.HTTP.WebRequestDelegate wdel = VillageRenameUnityCallback;

			// Call the service.
			RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "VillageRename", args, wdel);						
		}		
		
	//################################################################################
		
		public void VillageAbandon( int villageID)
		{
			// Populate the parameters.
			object [] args = new object[]{	UserID, 
											SessionID, 							
											villageID,
											"DoAbandon",											
											true,  
											false };

			// Abandoning reuses the rename handler, so its result arrives at
			// villageRename_UserCallBack as a VillageRename_ReturnType.
			WelneVan.Unity.HTTP.WebRequestDelegate wdel = VillageRenameUnityCallback;

			// Call the service.
			RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "VillageRename", args, wdel);						
		}
		
	//################################################################################
		
		// process the results for this method call - don't need to update form as async callback will occur
		// which updates the form
		[System.Runtime.Remoting.Messaging.OneWay] 
		public void OurRemoteAsyncCallBack_VillageRename(IAsyncResult ar)
		{			
			RemoteAsyncDelegate_VillageRename del = 
				(RemoteAsyncDelegate_VillageRename)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate;
			try
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (System.Exception e)
			{
				VillageRename_ReturnType nullResult = new VillageRename_ReturnType();
				manageRemoteExpection(ar, nullResult, e);
			}		
		}	

		
	//################################################################################
		public void set_VillageProduceWeapons_UserCallBack(VillageProduceWeapons_UserCallBack callback)
		{
			villageProduceWeapons_UserCallBack = callback;
		}

		void VillageProduceWeaponsUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			if (villageProduceWeapons_UserCallBack != null && response.status == 200) 
			{
				VillageProduceWeapons_ReturnType result = (VillageProduceWeapons_ReturnType)response.ReturnedObject;
				if (UnityEndOfTheWorldHandler(result)) return;
				if (isDataNotNull(result))
					villageProduceWeapons_UserCallBack(result);
			}

			GameEngine.Instance.CallBackFunction(response);
		}
		
		/// <summary>
		/// weaponType and amount pass through unchecked, so zero or negative amounts are sent as
		/// given.
		/// </summary>
		public void VillageProduceWeapons( int villageID, int weaponType, int amount)
		{
			// Populate the parameters.
			object [] args = new object[]{	UserID, 
											SessionID, 							
											villageID,
											weaponType,											
											amount  };
			
			WelneVan.Unity.HTTP.WebRequestDelegate wdel = VillageProduceWeaponsUnityCallback;

			// Call the service.
			RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "VillageProduceWeapons", args, wdel);						
		}		
		
		// process the results for this method call - don't need to update form as async callback will occur
		// which updates the form
		[System.Runtime.Remoting.Messaging.OneWay] 
		public void OurRemoteAsyncCallBack_VillageProduceWeapons(IAsyncResult ar)
		{			
			RemoteAsyncDelegate_VillageProduceWeapons del = 
				(RemoteAsyncDelegate_VillageProduceWeapons)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate;
			try
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (System.Exception e)
			{
				VillageProduceWeapons_ReturnType nullResult = new VillageProduceWeapons_ReturnType();
				manageRemoteExpection(ar, nullResult, e);
			}		
		}	

		
	//################################################################################
		public void set_VillageHoldBanquet_UserCallBack(VillageHoldBanquet_UserCallBack callback)
		{
			villageHoldBanquet_UserCallBack = callback;
		}

		void VillageHoldBanquetUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			if (villageHoldBanquet_UserCallBack != null && response.status == 200) 
			{
				VillageHoldBanquet_ReturnType result = (VillageHoldBanquet_ReturnType)response.ReturnedObject;
				if (UnityEndOfTheWorldHandler(result)) return;
				if (isDataNotNull(result))
					villageHoldBanquet_UserCallBack(result);
			}

			GameEngine.Instance.CallBackFunction(response);
		}
		
		/// <summary>
		/// The args order differs from the parameter order. After villageID it sends venison, wine,
		/// salt, spice, silk, clothing, furniture, metalwork, so values must be matched by name,
		/// not position, when editing either list. For example, VillageHoldBanquet(12, 1, 2, 3, 4,
		/// 5, 6, 7, 8) sends [UserID, SessionID, 12, 1, 5, 6, 7, 8, 4, 2, 3].
		/// </summary>
		public void VillageHoldBanquet( int villageID, int venison, int furniture, int metalwork, int clothing, int wine, int salt, int spice,int silk)
		{
			// Populate the parameters.
			object [] args = new object[]{	UserID, 
											SessionID, 							
											villageID,
											venison,	
											wine,
											salt,
											spice,
											silk,
											clothing,
											furniture,
											metalwork};
			
			WelneVan.Unity.HTTP.WebRequestDelegate wdel = VillageHoldBanquetUnityCallback;

			// Call the service.
			RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "VillageHoldBanquet", args, wdel);						
		}		
		
		// process the results for this method call - don't need to update form as async callback will occur
		// which updates the form
		[System.Runtime.Remoting.Messaging.OneWay] 
		public void OurRemoteAsyncCallBack_VillageHoldBanquet(IAsyncResult ar)
		{			
			RemoteAsyncDelegate_VillageHoldBanquet del = 
				(RemoteAsyncDelegate_VillageHoldBanquet)((System.Runtime.Remoting.Messaging.AsyncResult)ar).AsyncDelegate;
			try
			{
				storeRPCresult(ar, del.EndInvoke(ar));
			}
			catch (System.Exception e)
			{
				VillageHoldBanquet_ReturnType nullResult = new VillageHoldBanquet_ReturnType();
				manageRemoteExpection(ar, nullResult, e);
			}		
		}	

		
	//################################################################################	
		public void set_GetCastle_UserCallBack(GetCastle_UserCallBack callback)
		{
			getCastle_UserCallBack = callback;
		}

		void GetCastleUnityCallback(WelneVan.Unity.HTTP.Response response)
		{
			if (getCastle_UserCallBack != null && response.status == 200) 
			{
				GetCastle_ReturnType result = (GetCastle_ReturnType)response.ReturnedObject;
				if (UnityEndOfTheWorldHandler(result)) return;
				// A reply that fails isDataNotNull is withheld from the user callback but still
				// reaches the engine below.
				if (isDataNotNull(result))
					getCastle_UserCallBack(result);
			}

			GameEngine.Instance.CallBackFunction(response);
		}

		/// <summary>
		/// The reply arrives at GetCastleUnityCallback and reaches getCastle_UserCallBack if that
		/// was set at any time before the reply came in, since the check runs at reply time.
		/// </summary>
		public void GetCastle(int villageID)
		{
			// Populate the parameters.
			object [] args = new object[]{UserID,
											SessionID,
											villageID};
			
			WelneVan.Unity.HTTP.WebRequestDelegate wdel = GetCastleUnityCallback;

			// Call the service.
			RPCGlobals.HTTP.beginRPC(RemoteServices.URL_WEBSERVER, "GetCastle", args, wdel);
		}
	}
}
