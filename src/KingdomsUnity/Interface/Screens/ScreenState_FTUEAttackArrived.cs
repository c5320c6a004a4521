/*
 * Tutorial step that limits input to the menu button, points a focus arrow at it and shows the
 * tutorial guy's battle-over prompt. Tapping the button lifts that limit and moves the touch
 * interface to the reports step. ExitState then hides the tutorial guy and the menu button and
 * removes the button's click handler.
 */
using Kingdoms;
using CommonTypes;
using static Kingdoms.CustomSelfDrawPanel;
using CSD_ClickDelegate = Kingdoms.CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate;
using System.Drawing;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens{
    class ScreenState_FTUEAttackArrived: ScreenState
	{

		public ScreenState_FTUEAttackArrived() {}
	
		public override void EnterState(TouchInterfacePanel panel)
		{
			enableControl(panel.menuButton);
			
			panel.menuButton.setClickDelegate(new CSD_ClickDelegate(openMenu));
			
			
			InterfaceMgr.Instance.getTouchOverlay().ShowFocusArrow(panel.menuButton.Rectangle, TouchUIComponents.FocusArrow.Direction.LEFT);
			CustomSelfDrawPanel.IsolatedControl = panel.menuButton;
			
			//Shows Dialog
			panel.TutorialPosition = TouchInterfacePanel.TutorialGuyPosition.BOTTOM_RIGHT;
			panel.showTutorialGuy(SK.Text("Touch_FTUEBattleOver", "The battle is over. Let's take a look at your reports to see what happened. Tap the MENU button."));
		}
	
		private void openMenu()
		{
			// Cleared before ChangeState so the isolation set in EnterState does not carry into
			// the reports step.
			CustomSelfDrawPanel.IsolatedControl = null;
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_FTUEReports());
		}
	
		public override void ExitState(TouchInterfacePanel panel)
		{
			
			panel.hideTutorialGuy();
			
			panel.menuButton.Visible = false;
			
			panel.menuButton.setClickDelegate(null);
		}

	}
}
