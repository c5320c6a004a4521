/*
 * Lets a player with no village get a new one, either by picking a county on the map, by asking
 * the server for a random placement, or by leaving for another world. Guest accounts skip the
 * popup and go straight to manual picking, and an ended world sends the player to log out. The
 * random route runs from confirm to SetStartingCountyCallback, which may resend the request itself
 * or set delayedRetry. PerTickUpdate polls delayedRetry and sends the request again once 30
 * seconds have passed. The retries and delayedRetry fields are shared between these methods and
 * are reset whenever a new attempt starts.
 */
using System;

using CommonTypes;
using KingdomsUnity.Interface.TouchUIComponents;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.Screens.ScreenStates.Login;

namespace KingdomsUnity.Interface.Screens.ScreenStates.Popups {
    public class ScreenState_PickVillage : ScreenState {
        CSDButton manualButton;
        CSDButton randomButton;
        CSDButton backButton;
        /// <summary>
        /// Counts server replies that returned a county list instead of a village; the second such
        /// reply ends the attempt.
        /// </summary>
        int retries;
        /// <summary>
        /// DateTime.MinValue means no delayed retry is pending; any other value is when the 30
        /// second wait began.
        /// </summary>
        DateTime delayedRetry = DateTime.MinValue;

		public ScreenState_PickVillage() {

		}
		/// <summary>
		/// Both counters are reset here so a re-entered state does not inherit a pending retry from
		/// an earlier visit.
		/// </summary>
		public override void EnterState(TouchInterfacePanel panel) {
            InterfaceMgr.Instance.getTouchOverlay().showTransition();
			panel.popupBgd.Visible = true;
            retries = 0;
            delayedRetry = DateTime.MinValue;

            if (GameEngine.Instance.World.WorldEnded) {
                InterfaceMgr.Instance.showAlert(SK.Text("WorldEnded", "This World has ended."));
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_LogOutOfWorld());
            }
            else if (Program.mySettings.IsGuestAccount) {
                manual();
            }
            else {
                showPopup();
            }
		}
		
		public override void ExitState(TouchInterfacePanel panel) {
            InterfaceMgr.Instance.getTouchOverlay().hideTransition();
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
			panel.popupBgd.Visible = false;
		}

        /// <summary>
        /// Builds a label sized to its text inside a nine-button-wide container, then attaches
        /// Manual, Random and the alternate Swap world button to the overlay popup.
        /// </summary>
        void showPopup() {
            CSDControl popout = new CSDControl();

            var villagePickText = CSDLabel.ButtonText();
            villagePickText.Alignment = CSD_Text_Alignment.TOP_LEFT;
            villagePickText.Width = InterfaceMgr.minButtonSize.Width * 6;
            popout.addControl(villagePickText);
            villagePickText.Text = SK.Text("TOUCH_X_FindANewVillage", "Find a new village");
            villagePickText.Height = villagePickText.TextSize.Height;

            popout.Size = new System.Drawing.Size(InterfaceMgr.minButtonSize.Width * 9, InterfaceMgr.minButtonSize.Height);

            TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetPopup(popout, true);
            manualButton = popup.AddButton(manual, SK.Text("WorldSelect_Manual", "Manual"));
            randomButton = popup.AddButton(confirm, SK.Text("WorldSelect_Random", "Random"));
            backButton = popup.AddButtonAlt(switchWorld, SK.Text("TOUCH_X_SwapWorld", "Swap world"));
        }

        /// <summary>
        /// Sets the world map filter and moves to the open-county search state so the player can
        /// choose a location.
        /// </summary>
        void manual() {
            GameEngine.Instance.World.worldMapFilter.setFilterMode(11);
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_FindOpenCounties());
        }

        /// <summary>
        /// Starts a fresh random placement: the callback is registered before the request is sent,
        /// and the buttons are disabled so the request cannot be repeated while it is pending.
        /// </summary>
        void confirm() {
            retries = 0;
            delayedRetry = DateTime.MinValue;
            InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_FindingVillage", "Finding Village..."));
            RemoteServices.Instance.set_SetStartingCounty_UserCallBack(SetStartingCountyCallback);
            RemoteServices.Instance.SetStartingCounty(9999);
            // The three buttons are only assigned together in showPopup, so this skips them when
            // the popup was never built.
            if (manualButton != null) {
                manualButton.Enabled = false;
                randomButton.Enabled = false;
                backButton.Enabled = false;
            }
        }

        /// <summary>
        /// Handles the placement reply in three success cases (county list, village, neither) plus
        /// failure.
        /// </summary>
        void SetStartingCountyCallback(SetStartingCounty_ReturnType returnData) {

            if (returnData.Success){
                if(returnData.availableCounties != null){
                    retries ++;
                    // Example: the first list reply makes retries 1 and resends; the second makes
                    // it 2, shows the error and logs out of the world.
                    if (retries >= 2) {
                        InterfaceMgr.Instance.showAlert(SK.Text("SelectVillageAreaPopup_Village_Placement_Error_Message", "The server failed to find you a village, please try again."));
                        InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_LogOutOfWorld());
                    }
                    else {
                        delayedRetry = DateTime.MinValue;
                        // Blocks the thread running this callback for two seconds before
                        // re-registering the callback and resending the same request.
                        System.Threading.Thread.Sleep(2000);
                        RemoteServices.Instance.set_SetStartingCounty_UserCallBack(SetStartingCountyCallback);
                        RemoteServices.Instance.SetStartingCounty(9999);
                    }
                }
                else if(returnData.villageID >= 0) {
                    GameEngine.Instance.World.setVillageName(returnData.villageID, returnData.villageName);
                    GameEngine.Instance.World.addUserVillage(returnData.villageID);
                    GameEngine.Instance.World.updateWorldMapOwnership();
                    GameEngine.Instance.World.setResearchData(returnData.m_researchData);

                    InterfaceMgr.Instance.selectUserVillage(returnData.villageID, false);
                    GameEngine.Instance.downloadCurrentVillage();
                    InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_FindingVillage());
                }
                else{
                    InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_RetryJoinWorld", "Retrying in 30 secs..."));
                    delayedRetry = DateTime.Now;
                }
            }
            else {
                InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_ErrorJoiningWorld", "Error joining world") + ": " + returnData.m_errorCode);
                if (manualButton != null) {
                    manualButton.Enabled = true;
                    randomButton.Enabled = true;
                    backButton.Enabled = true;
                }
            }
        }

        public override void PerTickUpdate(TouchInterfacePanel panel) {

            if (delayedRetry != DateTime.MinValue) {
                // Clearing delayedRetry before sending stops this from firing again on later
                // ticks; the resend passes -1 rather than the 9999 used elsewhere.
                if ((DateTime.Now - delayedRetry).TotalSeconds > 30) {
                    delayedRetry = DateTime.MinValue;
                    RemoteServices.Instance.set_SetStartingCounty_UserCallBack(SetStartingCountyCallback);
                    RemoteServices.Instance.SetStartingCounty(-1);
                }
            }
        }

        void switchWorld() {
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_LogOutOfWorld());
        }
    }
}
