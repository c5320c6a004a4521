/*
 * Castle edit-mode tutorial step that shows the six edit-mode buttons but wires only the WALLS
 * button, whose tap moves to the wall menu step. The delete, defences, troops, save and cancel
 * buttons are enabled with null handlers. ExitState hides all six buttons, the advisor, the arrow
 * and any popover.
 */
using System.Drawing;
using CommonTypes;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents;
using CSDControl = Kingdoms.CustomSelfDrawPanel.CSDControl;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_FTUEOpenWallMenu : ScreenState
    {
        public ScreenState_FTUEOpenWallMenu()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            makeSureCastleIsShowing();

            //show the height whilst doing this stage; it doesn't automatically occur in tutorial mode
            GameEngine.Instance.Castle.toggleHeight(false, false);
            
            enableControl(panel.deleteButton);
            enableControl(panel.buildWallsButton);
            enableControl(panel.buildDefencesButton);
            enableControl(panel.pickTroopsButton);
            enableControl(panel.commitBuildCommitButton);
            enableControl(panel.cancelBuildCommitButton);

            // Every button except WALLS gets a null handler here, so openWalls is the only route
            // onward that this state sets up.
            panel.deleteButton.setClickDelegate(null);
            panel.buildWallsButton.setClickDelegate(openWalls);
            panel.buildDefencesButton.setClickDelegate(null);
            panel.pickTroopsButton.setClickDelegate(null);
            panel.commitBuildCommitButton.setClickDelegate(null);
            panel.cancelBuildCommitButton.setClickDelegate(null);

            panel.showTutorialGuy(SK.Text("Touch_FTUEOpenWallsMenu", "Now open the WALLS menu"));

            TouchResourceCircle.AllInfoPopupsDisabled = true;
            InterfaceMgr.Instance.getTouchOverlay().ShowFocusArrow(panel.buildWallsButton.Rectangle, FocusArrow.Direction.DOWN);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            // Exit hides every button that EnterState enabled, whichever way the state is left.
            panel.deleteButton.Visible = false;
            panel.buildWallsButton.Visible = false;
            panel.buildDefencesButton.Visible = false;
            panel.pickTroopsButton.Visible = false;
            panel.commitBuildCommitButton.Visible = false;
            panel.cancelBuildCommitButton.Visible = false;

            panel.hideTutorialGuy();
            InterfaceMgr.Instance.getTouchOverlay().HideFocusArrow();
            InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
        }

        /// <summary>
        /// Wired only to the WALLS button in EnterState.
        /// </summary>
        private void openWalls()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_FTUEWallMenu());
        }
    }
}
