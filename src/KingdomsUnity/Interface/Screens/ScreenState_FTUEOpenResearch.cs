/*
 * Village tutorial step that isolates and flashes the research button, alongside the resources
 * display and the build and happiness buttons, until the player taps it. The tap clears the
 * isolation and moves to the research panel intro step. While the step is active, PerTickUpdate
 * keeps the village resources display current. ExitState clears the research handler, stops the
 * flashing and hides all four controls, the advisor and the arrow.
 */
using System.Drawing;
using CommonTypes;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_FTUEOpenResearch : ScreenState
    {
        public ScreenState_FTUEOpenResearch()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            ignoreDXInput = true;

            makeSureVillageIsShowing();

            panel.showTutorialGuy(SK.Text("Touch_FTUEOpenResearch", "Open the RESEARCH panel"));

            enableControl(panel.villageResources);
            enableControl(panel.buildButton);
            enableControl(panel.happinessButton);
            enableControl(panel.researchButton);

            panel.researchButton.startFlashing();
            panel.researchButton.setClickDelegate(openResearchMenu);

            // The other enabled controls stay visible, but only the research button is isolated;
            // openResearchMenu clears the isolation again, because ExitState does not.
            CustomSelfDrawPanel.IsolatedControl = panel.researchButton;

            TouchResourceCircle.AllInfoPopupsDisabled = true;
            InterfaceMgr.Instance.getTouchOverlay().ShowFocusArrow(panel.researchButton.Rectangle, FocusArrow.Direction.LEFT);
        }

        private void openResearchMenu()
        {
            CustomSelfDrawPanel.IsolatedControl = null;
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_FTUEResearchPanelIntro());
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            ignoreDXInput = false;

            panel.hideTutorialGuy();
            panel.villageResources.Visible = false;

            panel.researchButton.setClickDelegate(null);
            panel.researchButton.stopFlashing();
            panel.researchButton.Visible = false;

            panel.buildButton.Visible = false;
            panel.happinessButton.Visible = false;

            InterfaceMgr.Instance.getTouchOverlay().HideFocusArrow();
            TouchResourceCircle.AllInfoPopupsDisabled = false;
        }

        public override void PerTickUpdate(TouchInterfacePanel panel)
        {
            // Called every tick so the resource figures stay current while the player looks at
            // them.
            panel.villageResources.ShowResources();
        }

    }
}
