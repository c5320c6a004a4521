/*
 * Screen state that shows a popover over a target village, offering an Attack action when the
 * attack comes from a vassal. EnterState rebuilds the button list, lays it out in a one-column
 * grid and attaches it with the village's name as the title. Attack switches to
 * ScreenState_Transition and starts attack setup from the player's own selected village through
 * the selected vassal village to this target. ExitState hides the popover.
 */
using System.Collections.Generic;
using Kingdoms;
using static Kingdoms.WorldMap;
using KingdomsUnity.Interface.Screens.ScreenStates.Popups;
using CommonTypes;
using KingdomsUnity.Interface.TouchUIComponents;

using System.Drawing;
using UnityEngine;
using AssetLoading;
using KingdomsUnity.Interface.ComponentSections;
using KingdomsUnity.Interface;


namespace KingdomsUnity.Interface.Screens.ScreenStates {
    class ScreenState_SelectTargetFromVassal : ScreenState {
        int villageID;
        string name = string.Empty;

        private List<TouchSmallButton> mapIconButtons = new List<TouchSmallButton>();
        public ScreenState_SelectTargetFromVassal(int villageid) {
            this.villageID = villageid;
            name = GameEngine.Instance.World.getVillageNameOrType(villageID);
        }

        public override void EnterState(TouchInterfacePanel panel) {
            // Cleared first, so entering the state again does not stack duplicate buttons.
            mapIconButtons.Clear();
            mapIconButtons.Add(new TouchSmallButton(GFXLibrary.tab_5b_normal, btnAttack_Click, SK.Text("GENERIC_Attack", "Attack")));
            

            Rectangle rect = GameEngine.Instance.World.getVillageDrawRectangle(villageID);
            Popover popover = InterfaceMgr.Instance.getTouchOverlay().GetPopOver(rect, true);

            // The grid has one column, so its row count is the button count rounded up: one Attack
            // button gives a 1 by 1 grid.
            int numC = 1;
            int numR = mapIconButtons.Count / numC;

            if (mapIconButtons.Count % numC != 0) {
                numR++;
            }

            TouchSmallButton[,] theGrid = new TouchSmallButton[numR, numC];

            UniversalDebugLog.Log("grid = c" + theGrid.GetLength(0) + ", r" + theGrid.GetLength(1));
            for (int i = 0; i < mapIconButtons.Count; i++) {
                // Buttons fill the grid row by row: index i goes to row i / numC and column i %
                // numC.
                theGrid[i / numC, i % numC] = mapIconButtons[i];
            }

            GenericGridPopoverLayout gridPopoverLayout = new GenericGridPopoverLayout(name, theGrid);

            popover.AttachLayout(gridPopoverLayout);
        }

        public override void ExitState(TouchInterfacePanel panel) {
            InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
        }

        private void btnAttack_Click() {
            // Switches to ScreenState_Transition before calling preAttackSetup, passing this
            // state's target village ID as the last argument.
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_Transition());
            GameEngine.Instance.preAttackSetup(InterfaceMgr.Instance.OwnSelectedVillage, InterfaceMgr.Instance.SelectedVassalVillage, villageID);
        }
    }
}
