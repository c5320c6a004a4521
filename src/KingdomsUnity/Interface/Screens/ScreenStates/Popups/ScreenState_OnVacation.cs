/*
 * Shows a popup for a player whose account is in vacation mode, with the time left and, if
 * cancelling is not yet allowed, the time until it is. The close button is hidden, so the player
 * can only leave through Cancel Vacation Mode or Logout. cancelVacationMode makes a blocking call
 * to the card server and moves to the world picker on success. logout clears the saved password
 * and returns to the login box.
 */
using System;
using static Kingdoms.CustomSelfDrawPanel;
using Kingdoms;
using CommonTypes;

using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.Screens.ScreenStates.General;
using KingdomsUnity.Interface.Screens.ScreenStates.Login;

namespace KingdomsUnity.Interface.Screens.ScreenStates.Popups
{
    internal class ScreenState_OnVacation : ScreenState
    {
        private int m_secondsLeft;
        private int m_secondsLeftToCancel;
        /// <summary>
        /// When false, the cancel button is disabled and the popup also shows the time until
        /// cancelling is allowed.
        /// </summary>
        private bool m_canCancel;

        private CSDButton confirmButton;

        public ScreenState_OnVacation(int secondsLeft, int secondsLeftToCancel, bool canCancel)
        {
            m_secondsLeft = secondsLeft;
            m_secondsLeftToCancel = secondsLeftToCancel;
            m_canCancel = canCancel;
        }

		public override void EnterState(TouchInterfacePanel panel)
		{
            panel.popupBgd.Visible = true;
            showPopup();
		}

        private void showPopup()
        {
            CSDLabel popupText = CSDLabel.ButtonText();
            popupText.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            popupText.Width = InterfaceMgr.minButtonSize.Width * 8;

            // createBuildTimeString turns the seconds into the displayed duration.
            popupText.Text = SK.Text("VACATION_Expires_In", "Vacation Mode Expires in") + " - " + VillageMap.createBuildTimeString(m_secondsLeft) + Environment.NewLine;

            if (!m_canCancel)
            {
                popupText.Text += "\n\r" + SK.Text("VACATION_Cancel_In", "You can cancel in") + " - " + VillageMap.createBuildTimeString(m_secondsLeftToCancel);
            }

            popupText.Height = popupText.TextSize.Height + InterfaceMgr.padding;

            TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(popupText, false);
            // With the close button hidden, the popup can only be left through its two buttons.
            popup.hideCloseButton();

            confirmButton = popup.AddButton(cancelVacationMode, SK.Text("Vacation_Cancel", "Cancel Vacation Mode"));
            confirmButton.Enabled = m_canCancel;
            popup.AddButtonAlt(logout, SK.Text("LogoutPanel_Logout", "Logout"));
		}

        public void cancelVacationMode()
        {
            // Disabled before the request so it can't be pressed again while the call runs; after
            // a failed call it stays disabled.
            confirmButton.Enabled = false;

            Stronghold.AuthClient.XmlRpcCardsRequest Request = new Stronghold.AuthClient.XmlRpcCardsRequest();

            // Both GUIDs are sent with their dashes removed.
            Request.UserGUID = RemoteServices.Instance.UserGuid.ToString().Replace("-", string.Empty); ;
            Request.SessionGUID = RemoteServices.Instance.SessionGuid.ToString().Replace("-", string.Empty); ;

            Stronghold.AuthClient.XmlRpcCardsProvider cardsProvider = Stronghold.AuthClient.XmlRpcCardsProvider.CreateForEndpoint(URLs.ProfileProtocol, URLs.ProfileServerAddressLogin, URLs.ProfileServerPort, "/services/cardserver.php", RPCGlobals.XMLRPC);
            // A synchronous call with 30000 passed as its timeout, so the interface waits for the
            // reply.
            Stronghold.AuthClient.XmlRpcCardsResponse Result = cardsProvider.cancelVacation(Request, 30000);

            // A missing success code, or any code other than 1, counts as failure.
            if (Result.SuccessCode == null || Result.SuccessCode != 1)
            {
                InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_CantCancelVM", "Couldn't cancel vacation mode."));
            }
            else
            {
				InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_VMCanceled", "Vacation mode canceled"));

            	// go to world list after canceling
            	InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_PickWorld());
            }
        }

        /// <summary>
        /// On success moves to ScreenState_FindingVillage; on failure shows an alert and enables
        /// the cancel button again.
        /// </summary>
        private void SetStartingCountyCallback(SetStartingCounty_ReturnType returndata)
        {
            if (((Common_ReturnData)returndata).Success)
            {
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_FindingVillage());
            }
            else
            {
                InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_CantFindVillageFull", "Couldn't find village, world may be full."));

                confirmButton.Enabled = true;
            }
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
			panel.popupBgd.Visible = false;
			InterfaceMgr.Instance.getTouchOverlay().HidePopup();
		}

        private void logout()
        {
            // The stored password is blanked and saved before the login box opens.
            Program.mySettings.Password = string.Empty;
            Program.mySettings.Save();

            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_LoginBox());
        }
    }
}
