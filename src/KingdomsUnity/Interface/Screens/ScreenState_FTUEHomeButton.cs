/*
 * Tutorial step that teaches the HOME button. It shows the world, makes the center-on-village
 * button visible and the only control taking input, points a focus arrow at it and turns off
 * resource info popups. A tap clears the isolation, centers the camera on the player's village and
 * moves on to ScreenState_FTUETriggerAttack. Leaving ends tutorial stage 9 and undoes the visual
 * changes.
 */
using CommonTypes;
using Kingdoms;
using System.Drawing;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_FTUEHomeButton : ScreenState
    {
        public ScreenState_FTUEHomeButton()
        {
          

        }

        public override void EnterState(TouchInterfacePanel panel)
        {


            makeSureWorldIsShowing();

            panel.centerOnVillageButton.Visible = true;
            panel.centerOnVillageButton.setClickDelegate(centerOnVillage);

            // IsolatedControl limits input to this button until centerOnVillage clears it.
            CustomSelfDrawPanel.IsolatedControl = panel.centerOnVillageButton;

            panel.showTutorialGuy(SK.Text("Touch_FTUEHomeButton", "If you ever get lost, just tap the HOME button to find your village."));

            CustomSelfDrawPanel.IsolatedControl = panel.centerOnVillageButton;
            InterfaceMgr.Instance.getTouchOverlay().ShowFocusArrow(panel.centerOnVillageButton.Rectangle, KingdomsUnity.Interface.TouchUIComponents.FocusArrow.Direction.RIGHT);
            TouchResourceCircle.AllInfoPopupsDisabled = true;
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            GameEngine.Instance.FTUEAdvisors.EndFTUEStage(9);
            panel.centerOnVillageButton.Visible = false;

            panel.hideTutorialGuy();
            TouchResourceCircle.AllInfoPopupsDisabled = false;
            InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
            InterfaceMgr.Instance.getTouchOverlay().HideFocusArrow();
        }

        private void centerOnVillage()
        {
            // Isolation is cleared here because ExitState does not reset it, and later states need
            // normal input.
            CustomSelfDrawPanel.IsolatedControl = null;
         
            InterfaceMgr.Instance.cameraCentredOnVillage = true;
            InterfaceMgr.Instance.centerOnVillage();

            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_FTUETriggerAttack());
        }
    }
}
