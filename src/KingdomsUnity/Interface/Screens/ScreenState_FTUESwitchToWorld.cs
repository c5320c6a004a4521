/*
 * A tutorial step that shows the village and enables only the world button, with a tutorial
 * message and a focus arrow pointing at it. Tapping the button moves the touch interface to
 * ScreenState_FTUERankupButton. ExitState undoes what EnterState set up: the input flag, the
 * button's visibility and delegate, the tutorial guy, the info-popup block, the popover and the
 * arrow.
 */
using Kingdoms;
using CommonTypes;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens
{
	class ScreenState_FTUESwitchToWorld : ScreenState
	{
		public ScreenState_FTUESwitchToWorld() : base()
		{

		}

		public override void EnterState(TouchInterfacePanel panel)
		{
			ignoreDXInput = true;
			makeSureVillageIsShowing();
			enableControl(panel.worldButton);
			panel.worldButton.setClickDelegate(new CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate(switchToWorld));

			panel.TutorialPosition = TouchInterfacePanel.TutorialGuyPosition.BOTTOM_RIGHT;
			panel.showTutorialGuy(SK.Text("Touch_FTUEGoToWorldMap", "Great! Now let's go to the world map to use the honour you have just received. Tap the WORLD button."));

			InterfaceMgr.Instance.getTouchOverlay().ShowFocusArrow(panel.worldButton.Rectangle, FocusArrow.Direction.LEFT);

			// This static flag blocks resource-circle info popups for the whole step, so it must
			// be reset in ExitState or they stay disabled afterwards.
			TouchResourceCircle.AllInfoPopupsDisabled = true;

		}

		private void switchToWorld()
		{
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_FTUERankupButton());
		}

		public override void ExitState(TouchInterfacePanel panel)
		{
			ignoreDXInput = false;
			panel.worldButton.Visible = false;
			panel.worldButton.setClickDelegate(null);
			panel.hideTutorialGuy();

			TouchResourceCircle.AllInfoPopupsDisabled = false;


			InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
			InterfaceMgr.Instance.getTouchOverlay().HideFocusArrow();
		}


	}
}
