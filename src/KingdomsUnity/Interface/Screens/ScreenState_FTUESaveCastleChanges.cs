/*
 * Castle edit-mode tutorial step that asks the player to SAVE the castle design. EnterState shows
 * the height view and all six edit-mode buttons but gives a handler only to the commit button.
 * Tapping it commits the castle, then moves through a connecting animation to quest reward 10010
 * and on to the castle designer card step. ExitState hides all six buttons, the advisor, the arrow
 * and any popover.
 */
using System.Drawing;
using CommonTypes;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents;
using CSDControl = Kingdoms.CustomSelfDrawPanel.CSDControl;
using KingdomsUnity.Interface.Screens.ScreenStates.General;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_FTUESaveCastleChanges : ScreenState
    {
        public ScreenState_FTUESaveCastleChanges()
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

            panel.deleteButton.setClickDelegate(null);
            panel.buildWallsButton.setClickDelegate(null);
            panel.buildDefencesButton.setClickDelegate(null);
            panel.pickTroopsButton.setClickDelegate(null);
            // The commit button is the only one given a handler, so commitCastleChanges is the
            // only way onward from this step.
            panel.commitBuildCommitButton.setClickDelegate(commitCastleChanges);
            panel.cancelBuildCommitButton.setClickDelegate(null);

            panel.TutorialPosition = TouchInterfacePanel.TutorialGuyPosition.MINI_AT_TOP;
            panel.showTutorialGuy(SK.Text("Touch_FTUESaveCastle", "Once you're happy with your castle design, tap SAVE to begin construction."));

            TouchResourceCircle.AllInfoPopupsDisabled = true;
            InterfaceMgr.Instance.getTouchOverlay().ShowFocusArrow(panel.commitBuildCommitButton.Rectangle, FocusArrow.Direction.LEFT);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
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

        private void commitCastleChanges()
        {
            // With no castle loaded, nothing is committed and the state does not change, so the
            // player stays on this step.
            if (GameEngine.Instance.Castle != null)
            {
                // The commit is made before the state change, so the connecting animation follows
                // the commit call.
                GameEngine.Instance.Castle.commitCastle();

                ScreenState postRewardScreen = new ScreenState_FTUEPlayCastleDesignerCard();
                ScreenState rewardScreen = new ScreenState_GetQuestReward(postRewardScreen, 10010);
                // The states nest outward: the animation wraps the reward, which wraps the card
                // step, so they run animation, then reward 10010, then the card step.
                ScreenState nextScreen = new ScreenState_ConnectingAnimation(rewardScreen);

                InterfaceMgr.Instance.GetTouchInterface().ChangeState(nextScreen);
            }
        }

    }
}
