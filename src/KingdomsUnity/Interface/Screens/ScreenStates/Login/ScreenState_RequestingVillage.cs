/*
 * Login screen state that asks the server to place the player's first village in a chosen county.
 * It shows a wait overlay and sends SetStartingCounty at once. A reply with a village ID of 0 or
 * more registers the village in the world, selects it, starts its download and moves to
 * ScreenState_FindingVillage. A negative ID arms a timer that PerTickUpdate uses to resend the
 * same request, and a failed reply alerts and returns to ScreenState_PickVillage.
 */
using System;

using Kingdoms;
using CommonTypes;
using KingdomsUnity.Interface.Screens.ScreenStates.Popups;

namespace KingdomsUnity.Interface.Screens.ScreenStates.Login { 
    class ScreenState_RequestingVillage : ScreenState {
        private int m_countyID;
        private int retries = 0;
        /// <summary>
        /// Time of the last reply that asked for a retry; DateTime.MinValue means no retry is
        /// pending.
        /// </summary>
        private DateTime delayedRetry = DateTime.MinValue;

        public ScreenState_RequestingVillage(int countyID) {
            m_countyID = countyID;
        }
        public override void EnterState(TouchInterfacePanel panel) {
            panel.selectedVillageOverlay.Visible = true;
            panel.selectedVillageOverlay.ResetName("Placing Village", "Please Wait");

            makeRequest();
        }

        public override void ExitState(TouchInterfacePanel panel) {
            panel.selectedVillageOverlay.Visible = false;
            
        }

        private void makeRequest() {
            // The callback is registered before each send so the reply always reaches
            // SetStartingCountyCallback.
            RemoteServices.Instance.set_SetStartingCounty_UserCallBack(SetStartingCountyCallback);
            RemoteServices.Instance.SetStartingCounty(m_countyID);
        }

        private void SetStartingCountyCallback(CommonTypes.SetStartingCounty_ReturnType returnData) {
            if (returnData.Success) {
                // A success with a negative village id schedules a delayed retry, leaving this
                // state and its wait overlay showing until it fires.
                if (returnData.villageID >= 0) {
                    // The name, ownership and research data are stored in the world before the
                    // village is selected and downloaded.
                    GameEngine.Instance.World.setVillageName(returnData.villageID, returnData.villageName);
                    GameEngine.Instance.World.addUserVillage(returnData.villageID);
                    GameEngine.Instance.World.updateWorldMapOwnership();

                    GameEngine.Instance.World.setResearchData(returnData.m_researchData);

                    InterfaceMgr.Instance.selectUserVillage(returnData.villageID, false);
                    GameEngine.Instance.downloadCurrentVillage();

                    InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_FoundVillage", "Found village") + " " + returnData.villageID + " " + returnData.villageName);
                    // The alert shows the new village ID and name; the state change that follows
                    // removes this state's wait overlay through ExitState.
                    InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_FindingVillage());
                } else {
                    delayedRetry = DateTime.Now;
                }
            } else {
                InterfaceMgr.Instance.showAlert(SK.Text("SelectVillageAreaPopup_Village_Placement_Error_Message", "The server failed to find you a village, please try again."));
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenStates.Popups.ScreenState_PickVillage());
            }
        }

        public override void PerTickUpdate(TouchInterfacePanel panel) {
            // Retry timing: if a reply asks for a retry at time T, the first tick more than 30
            // seconds after T resends the request.
            if (delayedRetry != DateTime.MinValue) {
                if ((DateTime.Now - delayedRetry).TotalSeconds > 30) {
                    // Reset before resending, so each armed retry sends exactly one request; a
                    // further negative reply arms the timer again.
                    delayedRetry = DateTime.MinValue;
                    RemoteServices.Instance.set_SetStartingCounty_UserCallBack(SetStartingCountyCallback);
                    RemoteServices.Instance.SetStartingCounty(m_countyID);
                }
            }
        }

    }
}
