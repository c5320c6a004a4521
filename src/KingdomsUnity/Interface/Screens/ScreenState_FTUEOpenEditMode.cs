/*
 * Castle-view tutorial step that asks the player to tap MODIFY. It enables the edit castle button
 * with a focus arrow, clears the research button handler, and moves the village button into the
 * bottom-left small-button grid. A tap on the edit button goes to the wall-menu step. ExitState
 * hides the edit button, advisor, arrow and popover and restores input and info popups.
 */
using System.Drawing;
using CommonTypes;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents;
using CSDControl = Kingdoms.CustomSelfDrawPanel.CSDControl;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_FTUEOpenEditMode : ScreenState
    {
        public ScreenState_FTUEOpenEditMode()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            ignoreDXInput = true;

            makeSureCastleIsShowing();

            enableControl(panel.editCastleButton);

            panel.researchButton.setClickDelegate(null);
            panel.editCastleButton.setClickDelegate(editCastle);

            // Places the village button at grid slot (1, 0), counted from the bottom-left corner.
            panel.villageButton.Position = InterfaceMgr.getSmallButtonGridPosition(InterfaceMgr.Corner.BOTTOMLEFT, 1, 0);

            panel.showTutorialGuy(SK.Text("Touch_FTUECastleModify", "Tap the MODIFY button to start making changes to your castle"));

            TouchResourceCircle.AllInfoPopupsDisabled = true;
            InterfaceMgr.Instance.getTouchOverlay().ShowFocusArrow(panel.editCastleButton.Rectangle, FocusArrow.Direction.RIGHT);
        }

        private void editCastle()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_FTUEOpenWallMenu());
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            ignoreDXInput = false;

            TouchResourceCircle.AllInfoPopupsDisabled = false;
            panel.editCastleButton.Visible = false;

            panel.hideTutorialGuy();
            InterfaceMgr.Instance.getTouchOverlay().HideFocusArrow();
            InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
        }

    }
}
