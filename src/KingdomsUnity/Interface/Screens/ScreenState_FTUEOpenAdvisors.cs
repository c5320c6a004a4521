/*
 * Last tutorial step, which directs the player to the advisors. It shows the world, enables and
 * flashes the advisor button, limits input to it and points a focus arrow at it. A tap clears the
 * isolation, ends the tutorial and opens ScreenState_Advisors. Leaving ends tutorial stage 12 and
 * hides the button and the guide.
 */
using CommonTypes;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents;

using System.Drawing;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_FTUEOpenAdvisors : ScreenState
    {
        public ScreenState_FTUEOpenAdvisors()
        {
          

        }

        public override void EnterState(TouchInterfacePanel panel)
        {



            makeSureWorldIsShowing();


            enableControl(panel.advisorButton);

            panel.advisorButton.setClickDelegate(openQuestMenu);
            panel.advisorButton.Flashing = true;

            CustomSelfDrawPanel.IsolatedControl = panel.advisorButton;


            panel.showTutorialGuy(SK.Text("Touch_FTUEOpenAdvisors", "Great, my work with you is done. Consult your ADVISORS for advice on what you might like to do next."));
            InterfaceMgr.Instance.getTouchOverlay().ShowFocusArrow(panel.advisorButton.Rectangle, FocusArrow.Direction.LEFT);
            TouchResourceCircle.AllInfoPopupsDisabled = true;
        }

        private void openQuestMenu()
        {
            // Isolation is cleared before the change because ExitState does not reset it.
            CustomSelfDrawPanel.IsolatedControl = null;
            GameEngine.Instance.World.endTutorial();
            ScreenState state = new ScreenState_Advisors();
            // Gives the advisors screen ScreenState_WorldNormal as the state to go back to.
            state.SetBackState(new ScreenState_WorldNormal());
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(state);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {

            GameEngine.Instance.FTUEAdvisors.EndFTUEStage(12);
            
            panel.advisorButton.Visible = false;

            panel.hideTutorialGuy();
            TouchResourceCircle.AllInfoPopupsDisabled = false;
            InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
            InterfaceMgr.Instance.getTouchOverlay().HideFocusArrow();
        }

        private void centerOnVillage()
        {
         
            InterfaceMgr.Instance.cameraCentredOnVillage = true;
            InterfaceMgr.Instance.centerOnVillage();
        }
    }
}
