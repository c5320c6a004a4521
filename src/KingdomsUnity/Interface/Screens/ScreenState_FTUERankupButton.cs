/*
 * Tutorial step that introduces the rank button on the world view. On entry it shows the world and
 * reports quest objective 10001 while the tutorial is at stage 6. It then shows the rank button
 * and the guide and points a focus arrow at the button. A tap changes to
 * ScreenState_FTUERankupMenu, and ExitState hides the button and guide and restores input.
 */
using CommonTypes;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents;
using System.Drawing;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_FTUERankupButton : ScreenState
    {
        public ScreenState_FTUERankupButton()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {

            ignoreDXInput = true;
            makeSureWorldIsShowing();

            // The objective is reported only at stage 6; entering this state at any other stage
            // does not report it.
            if (GameEngine.Instance.World.getTutorialStage() == 6)
            {
                GameEngine.Instance.World.handleQuestObjectiveHappening(10001);
            }

            panel.rankupButton.Visible = true;
            panel.rankupButton.setClickDelegate(openRankupMenu);

         


            panel.showTutorialGuy(SK.Text("Touch_FTUERankUpButton", "You now have enough honour to reach a new rank. Tap the RANK button."));
            InterfaceMgr.Instance.getTouchOverlay().ShowFocusArrow(panel.rankupButton.Rectangle, FocusArrow.Direction.RIGHT);
            TouchResourceCircle.AllInfoPopupsDisabled = true;
        }

        private void openRankupMenu()
        {
            ScreenState state = new ScreenState_FTUERankupMenu();
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(state);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            ignoreDXInput = false;
            panel.rankupButton.Visible = false;
            panel.hideTutorialGuy();
            TouchResourceCircle.AllInfoPopupsDisabled = false;
            InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
            InterfaceMgr.Instance.getTouchOverlay().HideFocusArrow();
        }
    }
}
