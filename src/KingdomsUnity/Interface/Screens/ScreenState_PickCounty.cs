/*
 * Screen state in which the player chooses a county for their first village on the world map.
 * EnterState switches the world into start-county picking with a matching map filter and shows the
 * selection overlays. ExitState turns picking off, restores the neutral filter and hides the
 * overlays, the cancel button and the tutorial guide. The cancel button is offered only to
 * non-guest accounts, while guests instead see a one-time welcome tip.
 */
using System;
using Kingdoms;
using static Kingdoms.WorldMap;
using KingdomsUnity.Interface.Screens;
using CommonTypes;
using KingdomsUnity.Interface.Screens.ScreenStates.Popups;
using KingdomsUnity.Interface.TouchUIComponents;
using AssetLoading;
using UnityEngine;

namespace KingdomsUnity.Interface.Screens {
    class ScreenState_PickCounty : ScreenState {
        public ScreenState_PickCounty() {
        }
        public override void EnterState(TouchInterfacePanel panel) {
            // Non-guest accounts get a cancel button that leads back to ScreenState_PickVillage.
            if (!Program.mySettings.IsGuestAccount) {
                this.enableControl(panel.cancelLoginButton);
                panel.cancelLoginButton.setClickDelegate(cancel);
            } else {
                // PlayerPrefs.GetInt returns 0 for a missing key, so the tip shows on the first
                // visit on this device and is then marked as shown just below.
                if (PlayerPrefs.GetInt("Place_Village_Tip_Shown") == 0) {
                    string tipText = SK.Text("Touch_FTUEPickStartingCounty1", "Hail and well met, Sire! Welcome to Stronghold Kingdoms.") + Environment.NewLine
                        + SK.Text("Touch_FTUEPickStartingCounty2", "Before we continue, please select a location for your first village") + Environment.NewLine;
                    panel.TutorialPosition = TouchInterfacePanel.TutorialGuyPosition.BOTTOM_LEFT;
                    panel.showTutorialGuyClosable(tipText);

                    PlayerPrefs.SetInt("Place_Village_Tip_Shown", 1);
                }
            }

            // These three world settings are undone in ExitState, which resets the filter to
            // DISPLAY_NEUTRAL and sets always-show-your-villages back to true.
            GameEngine.Instance.World.PickingStartCounty = true;
            GameEngine.Instance.World.worldMapFilter.setFilterMode(WorldMapFilter.MapFilterMode.PICK_START_COUNTY);
            GameEngine.Instance.World.worldMapFilter.FilterAlwaysShowYourVillages = false;
            panel.selectedVillageOverlay.Visible = true;
            panel.selectedVillageOverlay.ResetName(SK.Text("TOUCH_X_SelectStartingLocation", "Place your First Village"), SK.Text("TOUCH_X_StartingLocation_Controls", "Tap to select. Pinch to Zoom"));
            panel.selectCountyOverlay.Visible = true;

        }

        public override void ExitState(TouchInterfacePanel panel) {
            // Runs for guests too, even though their EnterState never enabled the button.
            panel.cancelLoginButton.setClickDelegate(null);
            panel.cancelLoginButton.Visible = false;
            GameEngine.Instance.World.PickingStartCounty = false;
            GameEngine.Instance.World.worldMapFilter.setFilterMode(WorldMapFilter.MapFilterMode.DISPLAY_NEUTRAL);
            GameEngine.Instance.World.worldMapFilter.FilterAlwaysShowYourVillages = true;
            panel.selectedVillageOverlay.Visible = false;
            panel.selectCountyOverlay.Visible = false;
            panel.hideTutorialGuy();
        }

        /// <summary>
        /// Resets the overlay text on every frame, so the subtitle set in EnterState ("Tap to
        /// select. Pinch to Zoom") is replaced by "Pinch to Zoom" from the first frame onward.
        /// </summary>
        public override void PerFrameUpdate(TouchInterfacePanel panel) {
            panel.selectedVillageOverlay.ResetName(SK.Text("TOUCH_X_SelectStartingLocation", "Place your First Village"), SK.Text("TOUCH_X_PinchToZoom", "Pinch to Zoom"));
        }

        private void cancel() {
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenStates.Popups.ScreenState_PickVillage());
        }
    }
}
