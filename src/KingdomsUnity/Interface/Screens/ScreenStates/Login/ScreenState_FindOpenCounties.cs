/*
 * Login screen state that asks the server which counties are open for new villages. It shows a
 * wait overlay, registers GetVillageStartLocationsCallback and then sends the request. On success
 * the reply's flat integer list is unpacked into the world's AvailableCounties dictionary, and the
 * flow moves to ScreenState_PickCounty. On failure it alerts and returns to
 * ScreenState_PickVillage.
 */
using System.Collections.Generic;

using Kingdoms;
using static Kingdoms.WorldMap;
using KingdomsUnity.Interface.Screens.ScreenStates.Popups;
using CommonTypes;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.Screens.ScreenStates;


using UnityEngine;
using KingdomsUnity.Interface;
using AssetLoading;
using KingdomsUnity.Interface.ComponentSections.Reports.ReportTypes;

namespace KingdomsUnity.Interface.Screens.ScreenStates.Login {
    class ScreenState_FindOpenCounties : ScreenState {
        public ScreenState_FindOpenCounties() {
        }
        public override void EnterState(TouchInterfacePanel panel) {
            panel.selectedVillageOverlay.Visible = true;
            panel.selectedVillageOverlay.ResetName(SK.Text("TOUCH_X_PleaseWait", "Please wait"), SK.Text("TOUCH_X_FindingOpenCounties", "Finding open Counties"));
            Kingdoms.RemoteServices.Instance.set_GetVillageStartLocations_UserCallBack(GetVillageStartLocationsCallback);
            // The callback is registered before the request is sent, so the reply has a handler to
            // reach.
            Kingdoms.RemoteServices.Instance.GetVillageStartLocations();

        }

        public override void ExitState(TouchInterfacePanel panel) {
            panel.selectedVillageOverlay.Visible = false;
        }


        public void GetVillageStartLocationsCallback(CommonTypes.GetVillageStartLocations_ReturnType returnData) {
            if (returnData.Success) {

                // Flat list in groups of four: county ID, available, total, maturity. For example,
                // [12, 3, 10, 2, 15, 0, 8, 1] gives county 12 with 3 of 10 available at maturity
                // 2, and county 15 with 0 of 8 at maturity 1.
                List<int> availableCons = returnData.availableCounties;

                // Replaces any earlier dictionary, so only counties from this reply remain.
                GameEngine.Instance.World.AvailableCounties = new Dictionary<int, AvailableCounty>();

                for (int i = 0; i < availableCons.Count; i += 4) {
                    AvailableCounty county = new AvailableCounty();
                    county.countyID = availableCons[i];
                    county.available = availableCons[i + 1];
                    county.total = availableCons[i + 2];
                    county.maturity = availableCons[i + 3];
                    // Dictionary.Add throws ArgumentException if the same county ID appears in two
                    // groups.
                    GameEngine.Instance.World.AvailableCounties.Add(county.countyID, county);
                }

                UniversalDebugLog.Log("Available Counties: " + GameEngine.Instance.World.AvailableCounties.Count + "/" + GameEngine.Instance.World.numCounties());
                // ScreenState_SelectStartingCounty later reads this dictionary to decide whether a
                // county is full.
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_PickCounty());

            } else {
                InterfaceMgr.Instance.showAlert(SK.Text("TOUCH_X_ErrorNoAvailableCounties", "Error: Couldn't find any available Counties"));
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenStates.Popups.ScreenState_PickVillage());
            }
        }
    }
}
