using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using CommonTypes;
using WelneVan.Unity.HTTP;
using Kingdoms.Unity.Helper;

namespace Kingdoms
{
	public partial class RemoteServices
	{
		// Fields
		private List<CallBackEntryClass> resultList = new List<CallBackEntryClass>();
		private ArrayList queuedResultList = new ArrayList();
		/// <summary>
		/// -1 means no user is logged in. The value is sent unchecked as the first parameter of
		/// most requests.
		/// </summary>
		private int userID = -1;
		private string username = string.Empty;
		private string realname = string.Empty;
		private Guid worldGUID = Guid.Empty;
		/// <summary>
		/// -1 means no profile world has been set.
		/// </summary>
		private int profileWorldID = -1;
		private AvatarData userAvatar = new AvatarData();
		private List<int> achievements = new List<int>();
		private GameOptionsData userOptions = new GameOptionsData();
		private Guid userGuid = Guid.Empty;
		private Guid sessionGuid = Guid.Empty;

		/// <summary>
		/// This list is public and mutable, and no locking is shown around it.
		/// </summary>
		public List<RTT_Log_data> rtt_logging = new List<RTT_Log_data>();

		/// <summary>
		/// Gets the URL of the web server we are currently using.
		/// Note that this is loaded from the RPCGlobals class.
		/// </summary>
		public static string URL_WEBSERVER
		{
			// This is read on every request, so a change in RPCGlobals takes effect from the next
			// call onward.
			get { return RPCGlobals.URL_CURRENT_GAME_WEB_SERVER; }
		}

		// Singleton
		private RemoteServices()
		{

		}

		/// <summary>
		/// Get the singleton instance of the RemoteServices class
		/// </summary>
		public static RemoteServices Instance
		{
			// This returns the shared instance, and the private constructor prevents any other
			// instance from being created outside this class.
			get { return instance; }
		}

		/// <summary>
		/// Gets whether the game has current results it is parsing (Out of thread)
		/// </summary>
		public bool InResultsProcessing
		{
			get { return inResultsProcessing; }
		}

		/// <summary>
		/// Sets or gets the active chatstate of the game
		/// </summary>
		public bool ChatActive
		{
			set { chatActive = value; }
			get { return chatActive; }
		}

		/// <summary>
		/// Sets or gets the active world of the currently profiled person
		/// </summary>
		public int ProfileWorldID
		{
			set
			{
				profileWorldID = value;
			}
			get { return profileWorldID; }
		}

		/// <summary>
		/// Sets or gets the active GUID of the player we are currently logged in as
		/// </summary>
		public Guid UserGuid
		{
			set { userGuid = value; }
			get { return userGuid; }
		}

		/// <summary>
		/// Sets or gets the active GUID of the Session we are currently logged in as
		/// </summary>
		public Guid SessionGuid
		{
			set { sessionGuid = value; }
			get { return sessionGuid; }
		}

		/// <summary>
		/// Gets the active GUID of the player we are currently logged in as - for profile website use, dash removed
		/// </summary>
		public string UserGuidProfileSite
		{
			// The GUID is shown as 32 hex digits with no dashes, for example
			// "0f8fad5b-d9cb-469f-a165-70867728950e" becomes "0f8fad5bd9cb469fa16570867728950e".
			// An unset Guid.Empty gives 32 zeros.
			get { return UserGuid.ToString().Replace("-", string.Empty); }
		}

		/// <summary>
		/// Gets the active GUID of the Session we are currently logged in as - for profile website use, dash removed
		/// </summary>
		public string SessionGuidProfileSite
		{
			// This uses the same format as UserGuidProfileSite, a 32-character dash-free string.
			get { return SessionGuid.ToString().Replace("-", string.Empty); }
		}

		/// <summary>
		/// The UserID of the player we are currently logged in as
		/// </summary>
		public int UserID
		{
			set { userID = value; }
			get { return userID; }
		}

		/// <summary>
		/// The Session ID of the player we are currently logged in as
		/// </summary>
		public int SessionID
		{
			set { sessionID = value; }
			get { return sessionID; }
		}

		/// <summary>
		/// The Faction ID of the player we are currently logged in as
		/// </summary>
		public int UserFactionID
		{
			set { userFactionID = value; }
			get { return userFactionID; }
		}

		/// <summary>
		/// The username of the player we are currently logged in as
		/// </summary>
		public string UserName
		{
			set { username = value; }
			get { return username; }
		}

		/// <summary>
		/// The real name of the player we are currently logged in as
		/// </summary>
		public string RealName
		{
			set { realname = value; }
			get { return realname; }
		}

		/// <summary>
		/// The World ID of the player we are currently logged in as
		/// </summary>
		public Guid WorldGUID
		{
			set { worldGUID = value; }
			get { return worldGUID; }
		}

		/// <summary>
		/// Stores whether this user is an admin
		/// </summary>
		public bool Admin
		{
			set { admin = value; }
			get { return admin; }
		}

		/// <summary>
		/// Stores whether this user is a map editor
		/// </summary>
		public bool MapEditor
		{
			set { mapEditor = value; }
			get { return mapEditor; }
		}

		/// <summary>
		/// Stores whether this user is a Moderator
		/// </summary>
		public bool Moderator
		{
			set { moderator = value; }
			get { return moderator; }
		}

		/// <summary>
		/// Stores whether to show a Village Admin message to the player this tick
		/// </summary>
		public bool ShowAdminMessage
		{
			set { showAdminMessage = value; }
			get
			{
				// Reading this property consumes the flag: the first read returns the stored value
				// and resets it to false. Only the first reader sees true, and any diagnostic read
				// also clears it. The same applies to all the ShowNthAgeMessage properties.
				bool temp = showAdminMessage;
				showAdminMessage = false;
				return temp;
			}
		}

		/// <summary>
		/// Stores whether to show the player a 2nd age message
		/// </summary>
		public bool Show2ndAgeMessage
		{
			set { show2ndAgeMessage = value; }
			get
			{
				// This is a one-shot read, so a true value is returned only once per set.
				bool temp = show2ndAgeMessage;
				show2ndAgeMessage = false;
				return temp;
			}
		}

		/// <summary>
		/// Stores whether to show 3rd age message
		/// </summary>
		public bool Show3rdAgeMessage
		{
			set { show3rdAgeMessage = value; }
			get
			{
				bool temp = show3rdAgeMessage;
				show3rdAgeMessage = false;
				return temp;
			}
		}

		/// <summary>
		/// Stores whether to show 4th age message
		/// </summary>
		public bool Show4thAgeMessage
		{
			set { show4thAgeMessage = value; }
			get
			{
				bool temp = show4thAgeMessage;
				show4thAgeMessage = false;
				return temp;
			}
		}

		/// <summary>
		/// Stores whether to show 5th age message
		/// </summary>
		public bool Show5thAgeMessage
		{
			set { show5thAgeMessage = value; }
			get
			{
				bool temp = show5thAgeMessage;
				show5thAgeMessage = false;
				return temp;
			}
		}

		/// <summary>
		/// Stores whether to show 6th age message
		/// </summary>
		public bool Show6thAgeMessage
		{
			set { show6thAgeMessage = value; }
			get
			{
				bool temp = show6thAgeMessage;
				show6thAgeMessage = false;
				return temp;
			}
		}

		/// <summary>
		/// Stores whether to show 7th age message
		/// </summary>
		public bool Show7thAgeMessage
		{
			set { show7thAgeMessage = value; }
			get
			{
				bool temp = show7thAgeMessage;
				show7thAgeMessage = false;
				return temp;
			}
		}

		/// <summary>
		/// Gets or sets the fillter options for the latest report
		/// </summary>
		public ReportFilterList ReportFilters
		{
			get { return reportFilters; }
			set { reportFilters = value; }
		}

		/// <summary>
		/// Gets or sets whether the player requires a verification
		/// for the captcha and the underlying value
		/// </summary>
		public bool RequiresVerification
		{
			get { return requiresVerification; }
			set { requiresVerification = value; }
		}


		/// <summary>
		/// Gets or sets the leaders information returned at login
		/// </summary>
		public LoginLeadersInfo LoginLeaderInfo
		{
			get { return loginLeaderInfo; }
			set { loginLeaderInfo = value; }
		}

		/// <summary>
		/// Stores whether this user is logged in using a Box input device, as determined by their browser headers.
		/// </summary>
		public bool BoxUser
		{
			get { return boxUser; }
			set { boxUser = value; }
		}

		/// <summary>
		/// Stores whether this is our mobile world
		/// </summary>
		public bool MobileWorld
		{
			get { return mobileWorld; }
			set { mobileWorld = value; }
		}

		/// <summary>
		/// Stores the user's avatar that they are using
		/// </summary>
		public AvatarData UserAvatar
		{
			get { return userAvatar; }
			set { userAvatar = value; }
		}

		/// <summary>
		/// Stores the user's game options that they are using
		/// </summary>
		public GameOptionsData UserOptions
		{
			get { return userOptions; }
			set { userOptions = value; }
		}

		/// <summary>
		/// Gets or sets the current achievements the player has
		/// </summary>
		public List<int> UserAchievements
		{
			get { return achievements; }
			set { achievements = value; }
		}

		/// <summary>
		/// The call back to handle the Unity-management of the end of the world
		/// </summary>
		/// <param name="returnData">The return data structure to check</param>
		/// <returns>True if the world has reached the end of time, false otherwise</returns>
		private bool UnityEndOfTheWorldHandler(Common_ReturnData returnData)
		{
			if(returnData == null)
			{
				// A null reply is not an end-of-world signal, so the caller goes on to its own
				// null check.
				return false;
			}

			// Error code 153 on a failed reply is treated as the end of the world. A successful
			// reply is never treated as the end, even if it carries that code.
			if (!returnData.Success && (int)returnData.m_errorCode == 153)
			{
				// The world has ended
				return true;
			}
			return false;
		}
#region createNewUser
		/// <summary>
		/// Saved Unity Delegate in the above
		/// </summary>
		/// <param name="callback">The Unity delegate</param>
		public void set_CreateNewUser_UserCallBack(CreateNewUser_UserCallBack callback)
		{
			// Only one handler is held at a time; a later call replaces the earlier one. Passing
			// null makes CreateNewUserUnityCallback skip the user callback but still forward the
			// response to GameEngine.
			createNewUser_UserCallBack = callback;
		}

		/// <summary>
		/// Request the server creates an account for the player
		/// </summary>
		public void createNewUser(string username, string password, string realname, string emailaddress)
		{
			
			// The build version goes with the request, and the last slot is always sent as an
			// empty string.
			object[] parameters = { username, password, realname, emailaddress, BuildVersion.VersionNumber, string.Empty };

			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "CreateNewUser", parameters, CreateNewUserUnityCallback);
		}

		private void CreateNewUserUnityCallback(Response response)
		{
			// The handler runs only when one is registered and the HTTP status is 200. Otherwise
			// the response goes straight to GameEngine.Instance.CallBackFunction, which runs on
			// every path except the end-of-world return.
			if (createNewUser_UserCallBack != null && response.status == 200)
			{
				CreateNewUser_ReturnType temp = (CreateNewUser_ReturnType)response.ReturnedObject;

				// An end-of-world reply returns before GameEngine.Instance.CallBackFunction, so
				// the common handler never sees this response from here. The same early return
				// appears in every Unity callback in this file.
				if (UnityEndOfTheWorldHandler(temp))
				{
					// The world has ended - exit now
					return;	// Handled in the common code
				}

				// Check that we've got a valid structure.
				if (isDataNotNull(temp))
				{
					createNewUser_UserCallBack(temp);
				}
			}
			GameEngine.Instance.CallBackFunction(response);
		}
		// The routine called in response to the result coming back from the server.
		// Decode the structure about the user and pass it back to the GUI.
		// A put under the List lock as can be run by a background thread.
		[OneWayAttribute()]
		public void OurRemoteAsyncCallBack_CreateNewUser(IAsyncResult ar)
		{
			// This runs on a background thread when the remoting call completes. The result is
			// queued through storeRPCresult rather than handled directly. Any exception, including
			// one from the remote side, is turned into an empty result through
			// manageRemoteExpection.
			RemoteAsyncDelegate_CreateNewUser dlgt = (RemoteAsyncDelegate_CreateNewUser)((AsyncResult)ar).AsyncDelegate;

			// Call EndInvoke to retrieve the results.
			try
			{
				storeRPCresult(ar, dlgt.EndInvoke(ar));
			}
			catch (Exception e)
			{
				CreateNewUser_ReturnType result = new CreateNewUser_ReturnType();
				manageRemoteExpection(ar, result, e);
			}
		}
#endregion

#region loginUser
		/// <summary>
		/// Saved Unity Delegate in the above
		/// </summary>
		/// <param name="callback">The Unity delegate</param>
		public void set_LoginUser_UserCallBack(LoginUser_UserCallBack callback)
		{
			loginUser_UserCallBack = callback;
		}

		/// <summary>
		/// Logs a user in, providing them with a returnData, userid and session id
		/// </summary>
		public void LoginUser(string username, string password, string verificationString)
		{
			// Only ask for the starting buildings if we don't have building info yet
			bool buildBuildings = true;
			// If building data is already loaded, buildBuildings is false and the server is asked
			// not to send the starting buildings again. This also applies to a second login within
			// the same run.
			if (VillageMap.villageBuildingData != null)
			{
				buildBuildings = false;
			}

			object[] parameters = { username, password, BuildVersion.VersionNumber, verificationString, buildBuildings };

			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "LoginUser", parameters, LoginUserUnityCallback);
		}

		private void LoginUserUnityCallback(Response response)
		{
			if (loginUser_UserCallBack != null && response.status == 200)
			{
				LoginUser_ReturnType temp = (LoginUser_ReturnType)response.ReturnedObject;

				if (UnityEndOfTheWorldHandler(temp))
				{
					// The world has ended - exit now
					return;	// Handled in the common code
				}
				// Check that we've got a valid structure.
				if (isDataNotNull(temp) && temp.Success)
				{
					loginUser_UserCallBack(temp);
				}
			}
			GameEngine.Instance.CallBackFunction(response);
		}
		[OneWayAttribute()]
		public void OurRemoteAsyncCallBack_LoginUser(IAsyncResult ar)
		{
			RemoteAsyncDelegate_LoginUser dlgt = (RemoteAsyncDelegate_LoginUser)((AsyncResult)ar).AsyncDelegate;

			// Call EndInvoke to retrieve the results.
			try
			{
				storeRPCresult(ar, dlgt.EndInvoke(ar));
			}
			catch (Exception e)
			{
				LoginUser_ReturnType result = new LoginUser_ReturnType();
				manageRemoteExpection(ar, result, e);
			}
		}

		/// <summary>
		/// Saved Unity Delegate in the above
		/// </summary>
		/// <param name="callback">The Unity delegate</param>
		public void set_LoginUserGuid_UserCallBack(LoginUserGuid_UserCallBack callback)
		{
			loginUserGuid_UserCallBack = callback;
		}

		/// <summary>
		/// Logs a user in, providing them with a returnData, userid and session id
		/// </summary>
		public void LoginUserGuid(string username, Guid userGuid, Guid sessionGuid)
		{
			// Only ask for the starting buildings if we don't have building info yet
			bool buildBuildings = true;
			if (VillageMap.villageBuildingData != null)
			{
				buildBuildings = false;
			}

			// The GUIDs are sent as strings in the default dashed format, and the parameter order
			// differs from LoginUser: the version is last.
			object[] parameters = { username, userGuid.ToString(), sessionGuid.ToString(), buildBuildings, BuildVersion.VersionNumber };
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "LoginUserGuid", parameters, LoginUserGuidUnityCallback);
		}

		private void LoginUserGuidUnityCallback(Response response)
		{
			if (loginUserGuid_UserCallBack != null && response.status == 200)
			{
				LoginUserGuid_ReturnType temp = (LoginUserGuid_ReturnType)response.ReturnedObject;

				if (UnityEndOfTheWorldHandler(temp))
				{
					// The world has ended - exit now
					return;	// Handled in the common code
				}
				// There is no isDataNotNull check here, so the handler can receive null or a
				// failed result and has to cope with both.
				loginUserGuid_UserCallBack(temp);
			}
			GameEngine.Instance.CallBackFunction(response);
		}

		// The routine called in response to the result coming back from the server.
		// Decode the structure about the user and pass it back to the GUI.
		// A put under the List lock as can be run by a background thread.
		[OneWayAttribute()]
		public void OurRemoteAsyncCallBack_LoginUserGuid(IAsyncResult ar)
		{
			RemoteAsyncDelegate_LoginUserGuid dlgt = (RemoteAsyncDelegate_LoginUserGuid)((AsyncResult)ar).AsyncDelegate;

			// Call EndInvoke to retrieve the results.
			try
			{
				storeRPCresult(ar, dlgt.EndInvoke(ar));
			}
			catch (Exception e)
			{
				LoginUserGuid_ReturnType result = new LoginUserGuid_ReturnType();
				manageRemoteExpection(ar, result, e);
			}
		}
#endregion

#region resendVerificationEmail
		/// <summary>
		/// Saved Unity Delegate in the above
		/// </summary>
		/// <param name="callback">The Unity delegate</param>
		public void set_ResendVerificationEmail_UserCallBack(ResendVerificationEmail_UserCallBack callback)
		{
			resendVerificationEmail_UserCallBack = callback;
		}

		/// <summary>
		/// Requests that the server resend a verification email to the account's address,
		/// and return whether it succeeded.
		/// </summary>
		/// <param name="username">The account's username</param>
		/// <param name="password">The account's password</param>
		public void ResendVerificationEmail(string username, string password)
		{
			object[] parameters = { username, password };
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "ResendVerificationEmail", parameters, ResendVerificationEmailUnityCallback);
		}

		private void ResendVerificationEmailUnityCallback(Response response)
		{
			if (resendVerificationEmail_UserCallBack != null && response.status == 200)
			{
				ResendVerificationEmail_ReturnType temp = (ResendVerificationEmail_ReturnType)response.ReturnedObject;

				if (UnityEndOfTheWorldHandler(temp))
				{
					// The world has ended - exit now
					return;	// Handled in the common code
				}
				// Check that we've got a valid structure.
				if (isDataNotNull(temp))
				{
					resendVerificationEmail_UserCallBack(temp);
				}
			}
			GameEngine.Instance.CallBackFunction(response);
		}
		[OneWayAttribute()]
		public void OurRemoteAsyncCallBack_ResendVerificationEmail(IAsyncResult ar)
		{
			RemoteAsyncDelegate_ResendVerificationEmail dlgt = (RemoteAsyncDelegate_ResendVerificationEmail)((AsyncResult)ar).AsyncDelegate;

			// Call EndInvoke to retrieve the results.
			try
			{
				storeRPCresult(ar, dlgt.EndInvoke(ar));
			}
			catch (Exception e)
			{
				ResendVerificationEmail_ReturnType result = new ResendVerificationEmail_ReturnType();
				manageRemoteExpection(ar, result, e);
			}
		}
#endregion
		// Lists

#region getAllVillageOwnerFactions
		/// <summary>
		/// Saved Unity Delegate in the above
		/// </summary>
		/// <param name="callback">The Unity delegate</param>
		public void set_GetAllVillageOwnerFactions_UserCallBack(GetAllVillageOwnerFactions_UserCallBack callback)
		{
			getAllVillageOwnerFactions_UserCallBack = callback;
		}

		public void GetAllVillageOwnerFactions()
		{
			// some map data requests do not always finish (e.g. Users tab) and block other requests,
			// so we keep track of the index/validity varibles so we can discard late results
			// when a later request completes first. 
			GetAllVillageOwnerFactions_ValidDownload = false;
			// The index is increased before sending, so each request carries a number one higher
			// than the last. Only a reply whose sendIndex equals the current index is stored; an
			// older reply is dropped with removeRPCresult.
			GetAllVillageOwnerFactions_Index++;
			object[] parameters = { UserID, SessionID, GetAllVillageOwnerFactions_Index};
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetAllVillageOwnerFactions", parameters, GetAllVillageOwnerFactionsUnityCallback);
		}

		private void GetAllVillageOwnerFactionsUnityCallback(Response response)
		{
			// Since we are only guaranteed success (via the code just above)
			// when writing the actual command, we set 'valid' when it actually comes back.
			if (getAllVillageOwnerFactions_UserCallBack != null && response.status == 200)
			{
				// The flag is set even when the user callback is skipped for an end-of-world reply
				// or a null one. It is not set on a non-200 status, so after a failed request it
				// stays false until the next successful reply.
				GetAllVillageOwnerFactions_ValidDownload = true;
				GetAllVillageOwnerFactions_ReturnType temp = (GetAllVillageOwnerFactions_ReturnType)response.ReturnedObject;

				if (UnityEndOfTheWorldHandler(temp))
				{
					// The world has ended - exit now
					return;

				}	// Handled in the common code
				// Check that we've got a valid structure.
				if (isDataNotNull(temp))
				{
					getAllVillageOwnerFactions_UserCallBack(temp);
				}
			}
			GameEngine.Instance.CallBackFunction(response);
		}

		// The routine called in response to the result coming back from the server.
		// Decode the structure about the user and pass it back to the GUI.
		// A put under the List lock as can be run by a background thread.
		[OneWayAttribute()]
		public void OurRemoteAsyncCallBack_GetAllVillageOwnerFactions(IAsyncResult ar)
		{
			RemoteAsyncDelegate_GetAllVillageOwnerFactions dlgt = (RemoteAsyncDelegate_GetAllVillageOwnerFactions)((AsyncResult)ar).AsyncDelegate;

			// Call EndInvoke to retrieve the results.
			try
			{
				// Check we've got the expected packet index
				// The index is to work around the issue where if one request does not return
				// it blocks all others. So a new request is valid if the old one returns later.
				GetAllVillageOwnerFactions_ReturnType callResult = (GetAllVillageOwnerFactions_ReturnType)dlgt.EndInvoke(ar);
				// The comparison uses the index as it is when the reply arrives. If another
				// request has been sent since, this reply is stale and gets discarded. For
				// example, with sends 3 and 4 outstanding, a late reply carrying 3 is removed.
				if (callResult.sendIndex == GetAllVillageOwnerFactions_Index)
				{
					// A stale reply leaves the flag as it was, which is false while the newer
					// request is still pending.
					GetAllVillageOwnerFactions_ValidDownload = true;
					storeRPCresult(ar, callResult);
				}
				else
				{
					removeRPCresult(ar);
				}
			}
			catch (Exception e)
			{
				// A failed EndInvoke is passed to manageRemoteExpection with an empty result and
				// no index check. Its sendIndex is whatever the default constructor sets.
				GetAllVillageOwnerFactions_ReturnType result = new GetAllVillageOwnerFactions_ReturnType();
				manageRemoteExpection(ar, result, e);
			}
		}
#endregion
#region getVillageFactionChanges
		/// <summary>
		/// Saved Unity Delegate in the above
		/// </summary>
		/// <param name="callback">The Unity delegate</param>
		public void set_GetVillageFactionChanges_UserCallBack(GetVillageFactionChanges_UserCallBack callback)
		{
			getVillageFactionChanges_UserCallBack = callback;
		}

		public void GetVillageFactionChanges(long startChangePos, long factionsChangePos)
		{			
			// The profiling step is logged before clamping, so it is recorded for every request.
			LogHelper.ProfileStep("Requesting village faction changes");
			// Positions below -1 are raised to -1, so -1 is the lowest value ever sent. For
			// example, -5 becomes -1, while -1 and 0 are sent unchanged.
			if (startChangePos < -1)
			{
				startChangePos = -1;
			}
			if (factionsChangePos < -1)
			{
				factionsChangePos = -1;
			}
			// some map data requests do not always finish (e.g. Users tab) and block other requests,
			// so we keep track of the index/validity varibles so we can discard late results
			// when a later request completes first. 
			GetVillageFactionChanges_ValidDownload = false;
			GetVillageFactionChanges_Index++;

			object[] parameters = { UserID, SessionID, startChangePos, factionsChangePos, GetVillageFactionChanges_Index };
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetVillageFactionChanges", parameters, GetVillageFactionChangesUnityCallback);
		}

		private void GetVillageFactionChangesUnityCallback(Response response)
		{
			// The valid flag is set outside the null checks, since
			// it would make no sense if the request comes back valid but we ignore the result
			GetVillageFactionChanges_ValidDownload = true;
			if (getVillageFactionChanges_UserCallBack != null && response.status == 200)
			{
				LogHelper.ProfileStep("Parsing village faction changes");
				GetVillageFactionChanges_ReturnType temp = (GetVillageFactionChanges_ReturnType)response.ReturnedObject;

				if (UnityEndOfTheWorldHandler(temp))
				{
					// The world has ended - exit now
					return;	// Handled in the common code
				}
				// Check that we've got a valid structure.
				if (isDataNotNull(temp))
				{
					getVillageFactionChanges_UserCallBack(temp);
				}
			}
			GameEngine.Instance.CallBackFunction(response);
		}

		// The routine called in response to the result coming back from the server.
		// Decode the structure about the user and pass it back to the GUI.
		// A put under the List lock as can be run by a background thread.
		[OneWayAttribute()]
		public void OurRemoteAsyncCallBack_GetVillageFactionChanges(IAsyncResult ar)
		{
			RemoteAsyncDelegate_GetVillageFactionChanges dlgt = (RemoteAsyncDelegate_GetVillageFactionChanges)((AsyncResult)ar).AsyncDelegate;

			// Call EndInvoke to retrieve the results.
			try
			{
				// Check we've got the expected packet index
				// The index is to work around the issue where if one request does not return
				// it blocks all others. So a new request is valid if the old one returns later.
				GetVillageFactionChanges_ReturnType callResult = (GetVillageFactionChanges_ReturnType)dlgt.EndInvoke(ar);
				if (callResult.sendIndex == GetVillageFactionChanges_Index)
				{
					GetVillageFactionChanges_ValidDownload = true;
					storeRPCresult(ar, callResult);
				}
				else
				{
					removeRPCresult(ar);
				}
			}
			catch (Exception e)
			{
				GetVillageFactionChanges_ReturnType result = new GetVillageFactionChanges_ReturnType();
				manageRemoteExpection(ar, result, e);
			}
		}
		#endregion
#region getVillageNames
		/// <summary>
		/// Saved Unity Delegate in the above
		/// </summary>
		/// <param name="callback">The Unity delegate</param>
		public void set_GetVillageNames_UserCallBack(GetVillageNames_UserCallBack callback)
		{
			getVillageNames_UserCallBack = callback;
		}

		public void GetVillageNames(long changePos)
		{
			LogHelper.ProfileStep("Requesting village names");
			// Get all the information for villages
			// some map data requests do not always finish (e.g. Users tab) and block other requests,
			// so we keep track of the index/validity varibles so we can discard late results
			// when a later request completes first. 
			GetVillageNames_ValidDownload = false;
			GetVillageNames_Index++;
			object[] parameters = { UserID, SessionID, changePos, GetVillageNames_Index };
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetVillageNames", parameters, GetVillageNamesUnityCallback);
		}
		private void GetVillageNamesUnityCallback(Response response)
		{
			// Since we are only guaranteed success (via the code just above)
			// when writing the actual command, we set 'valid' when it actually comes back.
			if (getVillageNames_UserCallBack != null && response.status == 200)
			{
				LogHelper.ProfileStep("Parsing village names");
				// The valid flag is set before the end-of-world check, so an end-of-world reply
				// still marks the download valid.
				GetVillageNames_ValidDownload = true;
				GetVillageNames_ReturnType temp = (GetVillageNames_ReturnType)response.ReturnedObject;

				if (UnityEndOfTheWorldHandler(temp))
				{
					// The world has ended - exit now
					return;	// Handled in the common code
				}
				// Check that we've got a valid structure.
				if (isDataNotNull(temp))
				{
					getVillageNames_UserCallBack(temp);
				}
			}
			GameEngine.Instance.CallBackFunction(response);
		}

		// The routine called in response to the result coming back from the server.
		// Decode the structure about the user and pass it back to the GUI.
		// A put under the List lock as can be run by a background thread.
		[OneWayAttribute()]
		public void OurRemoteAsyncCallBack_GetVillageNames(IAsyncResult ar)
		{
			RemoteAsyncDelegate_GetVillageNames dlgt = (RemoteAsyncDelegate_GetVillageNames)((AsyncResult)ar).AsyncDelegate;

			// Call EndInvoke to retrieve the results.
			try
			{
				// Check we've got the expected packet index
				// The index is to work around the issue where if one request does not return
				// it blocks all others. So a new request is valid if the old one returns later.
				GetVillageNames_ReturnType callResult = (GetVillageNames_ReturnType)dlgt.EndInvoke(ar);
				if (callResult.sendIndex == GetVillageNames_Index)
				{
					GetVillageNames_ValidDownload = true;
					storeRPCresult(ar, callResult);
				}
				else
				{
					removeRPCresult(ar);
				}
			}
			catch (Exception e)
			{
				GetVillageNames_ReturnType result = new GetVillageNames_ReturnType();
				manageRemoteExpection(ar, result, e);
			}
		}
#endregion
#region getAreaFactionChanges
		/// <summary>
		/// Saved Unity Delegate in the above
		/// </summary>
		/// <param name="callback">The Unity delegate</param>
		public void set_GetAreaFactionChanges_UserCallBack(GetAreaFactionChanges_UserCallBack callback)
		{
			getAreaFactionChanges_UserCallBack = callback;
		}

		public void GetAreaFactionChanges(long regionStartPos, long countyStartPos, long provinceStartPos, long countryStartPos, long parishFlagsPos, long countyFlagsPos, long provinceFlagsPos, long countryFlagsPos)
		{
			LogHelper.ProfileStep("Requesting area faction changes");
			// Only the four start positions are raised to -1. The four flags positions are sent
			// exactly as given.
			if (regionStartPos < -1)
			{
				regionStartPos = -1;
			}
			if (countyStartPos < -1)
			{
				countyStartPos = -1;
			}
			if (provinceStartPos < -1)
			{
				provinceStartPos = -1;
			}
			if (countryStartPos < -1)
			{
				countryStartPos = -1;
			}
			// This request carries no send index, so a late reply is always stored rather than
			// discarded as stale.
			object[] parameters = { UserID, SessionID, regionStartPos, countyStartPos, provinceStartPos, countryStartPos, parishFlagsPos, countyFlagsPos, provinceFlagsPos, countryFlagsPos };
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetAreaFactionChanges", parameters, GetAreaFactionChangesUnityCallback);
		}

		private void GetAreaFactionChangesUnityCallback(Response response)
		{
			if (getAreaFactionChanges_UserCallBack != null && response.status == 200)
			{
				LogHelper.ProfileStep("Parsing area faction changes");
				GetAreaFactionChanges_ReturnType temp = (GetAreaFactionChanges_ReturnType)response.ReturnedObject;

				if (UnityEndOfTheWorldHandler(temp))
				{
					// The world has ended - exit now
					return;	// Handled in the common code
				}
				// Check that we've got a valid structure.
				if (isDataNotNull(temp))
				{
					getAreaFactionChanges_UserCallBack(temp);
				}
			}
			GameEngine.Instance.CallBackFunction(response);
		}

		// The routine called in response to the result coming back from the server.
		// Decode the structure about the user and pass it back to the GUI.
		// A put under the List lock as can be run by a background thread.
		[OneWayAttribute()]
		public void OurRemoteAsyncCallBack_GetAreaFactionChanges(IAsyncResult ar)
		{
			RemoteAsyncDelegate_GetAreaFactionChanges dlgt = (RemoteAsyncDelegate_GetAreaFactionChanges)((AsyncResult)ar).AsyncDelegate;

			// Call EndInvoke to retrieve the results.
			try
			{
				storeRPCresult(ar, dlgt.EndInvoke(ar));
			}
			catch (Exception e)
			{
				GetAreaFactionChanges_ReturnType result = new GetAreaFactionChanges_ReturnType();
				manageRemoteExpection(ar, result, e);
			}
		}
#endregion

#region getUserVillages
		/// <summary>
		/// Saved Unity Delegate in the above
		/// </summary>
		/// <param name="callback">The Unity delegate</param>
		public void set_GetUserVillages_UserCallBack(GetUserVillages_UserCallBack callback)
		{
			getUserVillages_UserCallBack = callback;
		}

		/// <summary>
		/// Get the list of all villages a user owns
		/// </summary>
		public void GetUserVillages()
		{
			LogHelper.ProfileStep("Requesting user villages");

			object[] parameters = { UserID, SessionID };
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetUserVillages", parameters, GetUserVillagesUnityCallback);
		}

		private void GetUserVillagesUnityCallback(Response response)
		{
			if (getUserVillages_UserCallBack != null && response.status == 200)
			{
				LogHelper.ProfileStep("Parsing user villages");
				GetUserVillages_ReturnType temp = (GetUserVillages_ReturnType)response.ReturnedObject;

				if (UnityEndOfTheWorldHandler(temp))
				{
					// The world has ended - exit now
					return;	// Handled in the common code
				}
				// Check that we've got a valid structure.
				if (isDataNotNull(temp))
				{
					getUserVillages_UserCallBack(temp);
				}
			}
			GameEngine.Instance.CallBackFunction(response);
		}

		// The routine called in response to the result coming back from the server.
		// Decode the structure about the user and pass it back to the GUI.
		// A put under the List lock as can be run by a background thread.
		[OneWayAttribute()]
		public void OurRemoteAsyncCallBack_GetUserVillages(IAsyncResult ar)
		{
			RemoteAsyncDelegate_GetUserVillages dlgt = (RemoteAsyncDelegate_GetUserVillages)((AsyncResult)ar).AsyncDelegate;

			// Call EndInvoke to retrieve the results.
			try
			{
				storeRPCresult(ar, dlgt.EndInvoke(ar));
			}
			catch (Exception e)
			{
				GetUserVillages_ReturnType result = new GetUserVillages_ReturnType();
				manageRemoteExpection(ar, result, e);
			}
		}
#endregion

#region getOtherUserVillageIDList
		/// <summary>
		/// Saved Unity Delegate in the above
		/// </summary>
		/// <param name="callback">The Unity delegate</param>
		public void set_GetOtherUserVillageIDList_UserCallBack(GetOtherUserVillageIDList_UserCallBack callback)
		{
			getOtherUserVillageIDList_UserCallBack = callback;
		}

		/// <summary>
		/// Gets the list of villages a user selected can go to - this is from
		/// their list of currently owned/squatted villages
		/// </summary>
		/// <param name="targetUser"></param>
		public void GetOtherUserVillageIDList(string targetUser)
		{
			object[] parameters = { UserID, targetUser, SessionID };
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetOtherUserVillageIDList", parameters, GetOtherUserVillageIDListUnityCallback);
		}

		private void GetOtherUserVillageIDListUnityCallback(Response response)
		{
			if (getOtherUserVillageIDList_UserCallBack != null && response.status == 200)
			{
				GetOtherUserVillageIDList_ReturnType temp = (GetOtherUserVillageIDList_ReturnType)response.ReturnedObject;

				if (UnityEndOfTheWorldHandler(temp))
				{
					// The world has ended - exit now
					return;	// Handled in the common code
				}
				// There is no null check before the handler is called, so it must accept null.
				// There is also no OurRemoteAsyncCallBack for this call in this file.
				getOtherUserVillageIDList_UserCallBack(temp);
			}
			GameEngine.Instance.CallBackFunction(response);
		}
#endregion

#region BuyVillage
		/// <summary>
		/// Saved Unity Delegate in the above
		/// </summary>
		/// <param name="callback">The Unity delegate</param>
		public void set_BuyVillage_UserCallBack(BuyVillage_UserCallBack callback)
		{
			buyVillage_UserCallBack = callback;
		}

		/// <summary>
		/// Takes control of a blank or squatted village
		/// </summary>
		/// <param name="villageID">The village to take control of</param>
		public void BuyVillage(int fromVillageID, int villageID, int mapType, long startChangePos, bool peaceTime)
		{
			// The values are sent as given, with no clamping of startChangePos, unlike
			// GetVillageFactionChanges.
			object[] parameters = { UserID, SessionID, fromVillageID, villageID, mapType, startChangePos, peaceTime };
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "BuyVillage", parameters, BuyVillageUnityCallback);
		}

		private void BuyVillageUnityCallback(Response response)
		{
			if (buyVillage_UserCallBack != null && response.status == 200)
			{
				BuyVillage_ReturnType temp = (BuyVillage_ReturnType)response.ReturnedObject;

				if (UnityEndOfTheWorldHandler(temp))
				{
					// The world has ended - exit now
					return;	// Handled in the common code
				}
				// Check that we've got a valid structure.
				if (isDataNotNull(temp))
				{
					buyVillage_UserCallBack(temp);
				}
			}
			GameEngine.Instance.CallBackFunction(response);
		}

		// The routine called in response to the result coming back from the server.
		// Decode the structure about the user and pass it back to the GUI.
		// A put under the List lock as can be run by a background thread.
		[OneWayAttribute()]
		public void OurRemoteAsyncCallBack_BuyVillage(IAsyncResult ar)
		{
			RemoteAsyncDelegate_BuyVillage dlgt = (RemoteAsyncDelegate_BuyVillage)((AsyncResult)ar).AsyncDelegate;

			// Call EndInvoke to retrieve the results.
			try
			{
				storeRPCresult(ar, dlgt.EndInvoke(ar));
			}
			catch (Exception e)
			{
				BuyVillage_ReturnType result = new BuyVillage_ReturnType();
				manageRemoteExpection(ar, result, e);
			}
		}
#endregion

#region convertVillage
		/// <summary>
		/// Saved Unity Delegate in the above
		/// </summary>
		/// <param name="callback">The Unity delegate</param>
		public void set_ConvertVillage_UserCallBack(ConvertVillage_UserCallBack callback)
		{
			convertVillage_UserCallBack = callback;
		}

		/// <summary>
		/// Converts a squatted village to a owned village, using expansion points. Deprecated now.
		/// </summary>
		/// <param name="villageID">The village to convert. Hope it's a squat...</param>
		public void ConvertVillage(int villageID, int mapType)
		{
			object[] parameters = { UserID, SessionID, villageID, mapType };
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "ConvertVillage", parameters, ConvertVillageUnityCallback);
		}

		private void ConvertVillageUnityCallback(Response response)
		{
			if (convertVillage_UserCallBack != null && response.status == 200)
			{
				ConvertVillage_ReturnType temp = (ConvertVillage_ReturnType)response.ReturnedObject;

				if (UnityEndOfTheWorldHandler(temp))
				{
					// The world has ended - exit now
					return;	// Handled in the common code
				}
				// Check that we've got a valid structure.
				if (isDataNotNull(temp))
				{
					convertVillage_UserCallBack(temp);
				}
			}
			GameEngine.Instance.CallBackFunction(response);
		}
		// The routine called in response to the result coming back from the server.
		// Decode the structure about the user and pass it back to the GUI.
		// A put under the List lock as can be run by a background thread.
		[OneWayAttribute()]
		public void OurRemoteAsyncCallBack_ConvertVillage(IAsyncResult ar)
		{
			RemoteAsyncDelegate_ConvertVillage dlgt = (RemoteAsyncDelegate_ConvertVillage)((AsyncResult)ar).AsyncDelegate;

			// Call EndInvoke to retrieve the results.
			try
			{
				storeRPCresult(ar, dlgt.EndInvoke(ar));
			}
			catch (Exception e)
			{
				ConvertVillage_ReturnType result = new ConvertVillage_ReturnType();
				manageRemoteExpection(ar, result, e);
			}
		}
#endregion

#region fullTick
		/// <summary>
		/// Saved Unity Delegate in the above
		/// </summary>
		/// <param name="callback">The Unity delegate</param>
		public void set_FullTick_UserCallBack(FullTick_UserCallBack callback)
		{
			fullTick_UserCallBack = callback;
		}

		public void FullTick(long startChangePos, long regionStartPos, long countyStartPos, long provinceStartPos, long countryStartPos, bool registerSession, long villageNamePos, long factionsChangePos, DateTime lastTraderTime, DateTime lastPeopleTime, long parishFlagsPos, long countyFlagsPos, long provinceFlagsPos, long countryFlagsPos, long highestArmyID, int mode, bool fullMode)
		{
			// The order of this array must match the parameter order the server expects for
			// FullTick. UserID and SessionID always come first.
			object[] parameters = { UserID, SessionID, startChangePos, regionStartPos, countyStartPos, provinceStartPos, countryStartPos, registerSession, villageNamePos, factionsChangePos, lastTraderTime, lastPeopleTime, parishFlagsPos, countyFlagsPos, provinceFlagsPos, countryFlagsPos, highestArmyID, mode, fullMode};
			RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "FullTick", parameters, FullTickUnityCallback);
		}

		private void FullTickUnityCallback(Response response)
		{
			if (fullTick_UserCallBack != null && response.status == 200)
			{
				// Close connection error window if open
				if (InterfaceMgr.Instance.isConnectionErrorWindow())
				{
					InterfaceMgr.Instance.closeConnectionErrorWindow();
				}

				FullTick_ReturnType temp = (FullTick_ReturnType)response.ReturnedObject;

				if (UnityEndOfTheWorldHandler(temp))
				{
					// The world has ended - exit now
					return;	// Handled in the common code
				}
				// Check that we've got a valid structure.
				if (isDataNotNull(temp))
				{
					fullTick_UserCallBack(temp);
				}
			}
			GameEngine.Instance.CallBackFunction(response);
		}
#endregion
    }
}
