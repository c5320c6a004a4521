/*
 * Finishes logging into the chosen world on the game server, then shows download progress until
 * the engine reports that the world is ready. EnterState sends the guid login and starts an
 * analytics timer keyed by the world name, and ExitState ends that timer. On success the login
 * callback stores the user and session IDs and switches the game to Playing. On failure it goes to
 * the update screen, retries once through the world sign-in screen, or shows an error popup that
 * leads back to the world list. PerFrameUpdate polls the download counter and moves on to joining
 * the world once login is done.
 */
using System;
using System.Windows.Forms;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using Kingdoms.Unity.Game;
using Kingdoms.Unity.Helper;
using KingdomsUnity.Interface.TouchUIComponents;


namespace KingdomsUnity.Interface.Screens.ScreenStates.General
{
	internal class ScreenState_CompleteWorldLogin : ScreenState
	{
		/// <summary>
		/// Set only when the last world ID is found in the world list; otherwise it stays null and
		/// is passed to the analytics calls as null.
		/// </summary>
		private string m_worldName;

		public ScreenState_CompleteWorldLogin()
		{
		}

		public override void EnterState(TouchInterfacePanel panel)
		{
			panel.shkLogo.Visible = true;
			beginCompleteLogin();

			// The world comes from the saved last world ID, which the sign-in screen writes before
			// this state is entered.
			WorldInfo info = WorldListProvider.GetWorld(Program.mySettings.LastWorldID);
			if (info != null)
			{
				m_worldName = WorldListProvider.GetWorldShortDesc(info);
				RemoteServices.Instance.MobileWorld = info.IsMobileOnly;
			}

			panel.selectedVillageOverlay.ResetName(SK.Text("TOUCH_X_EnteringWORLD", "Entering") + " " + WorldListProvider.GetWorldShortDesc(info), SK.Text("TOUCH_X_DownloadingState", "Downloading world state"));
			panel.selectedVillageOverlay.Visible = true;

			// This timer is ended in ExitState under the same name, so the two calls must use the
			// same m_worldName.
			KingdomsAnalytics.behaviour.startTimingProcess("login", m_worldName);
		}

        public override void PerFrameUpdate(TouchInterfacePanel panel)
        {
            // Four loads are expected, so each one adds 25 percent: a counter of 3 shows 75%, and
            // the clamp below caps a counter above 4 at 100%.
            int numLoadsRequired = 4;
            int percent = (100/numLoadsRequired)*GameEngine.Instance.World.downloadingCounter;
            percent = Math.Min(percent, 100);
            panel.selectedVillageOverlay.ResetName(SK.Text("TOUCH_X_EnteringWORLD", "Entering") + " " + m_worldName, SK.Text("TOUCH_X_DownloadingState", "Downloading world state") + " (" + percent + "%)");

            // Program.Main sets this once the world is downloaded and set up.
            if (GameEngine.Instance.DoneUnityLogin)
            {
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_JoiningWorld());
            }
        }

		public override void ExitState(TouchInterfacePanel panel)
		{
			KingdomsAnalytics.behaviour.endTimingProcess("login", m_worldName);
			panel.shkLogo.Visible = false;
			panel.selectedVillageOverlay.Visible = false;
			Program.notificationsBehaviour.UpdateMapActivity();
		}

		private void cancelLogin()
		{
			InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_RequestingCancelLogin", "Requesting cancel complete world login"));
			GameEngine.Instance.forceRelogin();
			GameEngine.Instance.forceLogout();
		}

		#region Login

		/// <summary>
		/// Static, so the single retry is shared by every instance of this screen, including the
		/// new one that the retry itself leads back to.
		/// </summary>
		private static bool hasRetriedLogin = false;

		private void beginCompleteLogin()
		{
			URLs.GameRPCAddress = "https://game-rpc.example/KingdomsRPC/rpc.aspx";
			// The callback is registered before the request is sent, so the reply is handled by
			// endCompleteLogin.
			RemoteServices.Instance.set_LoginUserGuid_UserCallBack(endCompleteLogin);

			RemoteServices.Instance.LoginUserGuid(
				RemoteServices.Instance.UserName,
				RemoteServices.Instance.UserGuid,
				RemoteServices.Instance.SessionGuid
			);
		}

		private void endCompleteLogin(CommonTypes.LoginUserGuid_ReturnType returnData)
		{
			// A null reply is handled as a connection problem and goes back to the world list.
			if (returnData == null)
			{
				string errorMessage = SK.Text("ProfileLoginWindow_Connection_Problems", "Connection problems, please try again a little later." );
				InterfaceMgr.Instance.showAlert( errorMessage );
				InterfaceMgr.Instance.GetTouchInterface().ChangeState( new ScreenState_PickWorld() );
				return;
			}
		
			if( returnData.Success && returnData.m_errorCode == ErrorCodes.ErrorCode.OK )
			{
				RemoteServices.Instance.UserID = returnData.m_userID;
				RemoteServices.Instance.SessionID = returnData.m_sessionID;
				// Login info is installed only when the server does not require verification.
				if( returnData.m_requiresVerification )
				{
					RemoteServices.Instance.RequiresVerification = true;
				}
				else
				{
					RemoteServices.Instance.RequiresVerification = false;
					ProfileLoginWindow.installLoginInfo( returnData );
				}
				RemoteServices.Instance.UserName = returnData.m_userName;
				RemoteServices.Instance.RealName = returnData.m_realName;

				Program.userEntryMode = false;
                GameState.getInstance().MainState = GameState.MainGameState.Playing;

				GameEngine.Instance.cardsManager.addRecentCardsFromServer(returnData.m_RecentCards);
			}
			else
			{
				// The message is shown only once the retry has been used up; the first failure of
				// any other kind just retries.
				string errorMsg = String.Empty;
				if( returnData.m_errorCode == ErrorCodes.ErrorCode.VACATION_MODE_LOGIN_NOT_ALLOWED )
				{
					errorMsg = SK.Text( "ProfileLoginWindow_Vacation_Mode_Active", "You cannot login, Vacation Mode is still active." );
				}
				else if( returnData.m_errorCode == ErrorCodes.ErrorCode.LOGIN_SERVER_INACTIVE )
				{
					errorMsg = returnData.m_maintenanceMessage;
				}
				else if( returnData.m_errorCode == ErrorCodes.ErrorCode.CONNECTION_NO_SERVER )
				{
					errorMsg = SK.Text( "ProfileLoginWindow_Connection_Problems", "Connection problems, please try again a little later." );
				}
				else
				{
					errorMsg = SK.Text( "ProfileLoginWindow_Login_User_Failed", "Login User Failed" ) + Environment.NewLine + ErrorCodes.getErrorString( returnData.m_errorCode, returnData.m_errorID );
				}

				// A new-version error always goes to the update screen and does not use up the
				// retry.
				if (returnData.m_errorCode == ErrorCodes.ErrorCode.LOGIN_NEW_VERSION)
				{
					InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_UpdateRequired());
				}
				else if (! hasRetriedLogin)
				{
					hasRetriedLogin = true;
					InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_RetryingLogin", "Retrying login..."));
					InterfaceMgr.Instance.GetTouchInterface().ChangeState( new ScreenState_LogInToWorld(Program.mySettings.LastWorldID, true) );
				}
				else
				{
					// A tap beside the popup leads to the world list as well.
					ScreenState pickWorld = new ScreenState_PickWorld();
					// The error code is appended directly after the message text.
					ScreenState alert = new ScreenState_AlertPopup(SK.Text("GENERIC_Error", "Error"), errorMsg + returnData.m_errorCode, pickWorld);
					alert.SetBackState(pickWorld);
					InterfaceMgr.Instance.GetTouchInterface().ChangeState(alert);
				}
			}
		}

		#endregion
	}
}
