/*
 * Creates a guest account for this device as soon as the screen is entered, then logs into it.
 * BeginGuestSignup builds an XML-RPC create-user request from the guest and device IDs. It keeps
 * the password and guest ID in fields because guestSignupCallback needs them when the reply
 * arrives. On success the callback saves the credentials to settings with auto-login on, passes
 * the response to GuestAccount, switches to ScreenState_ProfileLogin with the saved credentials
 * and logs analytics. On failure, or when no GuestAccount instance exists, it alerts and goes to
 * ScreenState_NewPlayer.
 */
using CommonTypes;
using Stronghold.AuthClient;
using System;
using UnityEngine;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens
{
	class ScreenState_CreatingGuestAccount : ScreenState
	{
		/// <summary>
		/// These hold the values sent in the request until guestSignupCallback stores them in
		/// settings.
		/// </summary>
		string guestPasswordtemp;
		string guestIDtemp;

		string username;
		string Email;

		#region ScreenState overrides


		public ScreenState_CreatingGuestAccount() : base()
		{
		}

		public override void EnterState(TouchInterfacePanel panel)
		{
			// The logo shows only while this screen is active. ExitState hides it again.
			panel.shkLogo.Visible = true;
			BeginGuestSignup();
		}

		
		
		public override void ExitState(TouchInterfacePanel panel)
		{
			panel.shkLogo.Visible = false;
		}

		#endregion

		#region guest account


		void BeginGuestSignup()
		{
			GuestAccount guestObj = GuestAccount.Instance;
			if (guestObj != null)
			{
				UniversalDebugLog.Log("Creating guest account");
				String guestID = guestObj.GetGuestID();
				String deviceID = guestObj.GetDeviceID();
				// The endpoint is built from the profile server's login URL settings.
				XmlRpcAuthProvider xmlRpcProvider = XmlRpcAuthProvider.CreateForEndpoint(URLs.ProfileProtocol, URLs.ProfileServerAddressLogin, URLs.ProfileServerPort, URLs.ProfilePath, RPCGlobals.XMLRPC);
				Stronghold.AuthClient.XmlRpcAuthRequest request = new Stronghold.AuthClient.XmlRpcAuthRequest();
				request.SteamID = "guestlogin";
				request.EmailAddress = guestID;
				// The password is the first 25 characters of the device ID. Substring throws if
				// the device ID is shorter than 25 characters.
				request.Password = deviceID.Substring(0, 25);
				request.GuestID = guestID;
				request.DeviceID = deviceID;
				request.ParishID = 50;		//new guests should be created in Settlementcounty
				request.Culture = Program.mySettings.LanguageIdent.ToLower();
	

				request.Username = "guestlogin";

				guestPasswordtemp = request.Password;
				guestIDtemp = guestID;

				// The outcome is delivered to guestSignupCallback.
				xmlRpcProvider.CreateUserSteam(request, guestSignupCallback, this);

				Debug.Log("setting DeviceID");
				Debug.Log("setting guest password");
				Debug.Log("setting guestID: " + guestIDtemp);

			}
			else
			{
				InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_GuestAccountNotAvailable", "Guest account not available or not implemented for this platform"));
				InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_NewPlayer());
			}
		}

		void guestSignupCallback(IAuthProvider sender, IAuthResponse response)
		{
			Debug.Log("Finished guest account create call");
			// Only SuccessCode 1 counts as success. On failure the server message is shown and the
			// player is sent back to the new player screen.
			if (response.SuccessCode != 1)
			{
				Debug.Log("Guest account create failed: " + response.Message);
				InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_AccountCreationFailed", "Account creation failed") + ": " + response.Message);
				InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_NewPlayer());
			}
			else
			{
				Debug.Log("Guest account create success: " + response.Message);
				this.username = response.Username;
				this.Email = response.EmailAddress;
				// The saved Username is the email address from the response. response.Username
				// goes to GuestUsername instead. The automatic login below uses the saved Username
				// and Password.
				Program.mySettings.Username = response.EmailAddress;
				Program.mySettings.Password = guestPasswordtemp;
				Program.mySettings.GuestID = guestIDtemp;
				Program.mySettings.IsGuestAccount = true;
				Program.mySettings.AutoLogin = true;
				Program.mySettings.GuestUsername = this.username;
				// Settings are saved before switching to the login screen below.
				Program.mySettings.Save();

				// The response must be an XmlRpcAuthResponse here, or the cast throws.
				GuestAccount.Instance.HandleSignup((XmlRpcAuthResponse)response);

				Debug.Log("saved guest password");
				Debug.Log("saved guestID: " + guestIDtemp);

				//automatically login guest user to the server
				InterfaceMgr.Instance.GetTouchInterface().ChangeState( new ScreenState_ProfileLogin( Program.mySettings.Username, Program.mySettings.Password));

                System.Collections.Generic.Dictionary<string, object> eventData = new System.Collections.Generic.Dictionary<string, object>();
                // The analytics event and the identity link both use the server's UserGUID.
                eventData.Add("SHK_ID", response.UserGUID);
                Kingdoms.Unity.Helper.KingdomsAnalytics.behaviour.logMajorEvent("CREATE_USER", eventData);

                Kingdoms.Unity.Helper.KingdomsAnalytics.behaviour.linkIdentity(response.UserGUID, this.username);
			}
		}
        

		#endregion

	}
}
