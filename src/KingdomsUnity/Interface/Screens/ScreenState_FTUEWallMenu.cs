/*
 * Tutorial step on the castle view that opens the paint-elements menu and prompts the player to
 * select the wooden wall. Any element selection moves on to the auto-place-walls step. ExitState
 * hides the tutorial guy, the menu and the focus arrow.
 */
using Kingdoms;
using CommonTypes;
using static Kingdoms.CustomSelfDrawPanel;
using CSD_ClickDelegate = Kingdoms.CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate;

using System.Drawing;

namespace KingdomsUnity.Interface.Screens
{
	class ScreenState_FTUEWallMenu : ScreenState
	{
		public ScreenState_FTUEWallMenu() {}
		
		public override void EnterState(TouchInterfacePanel panel)
		{
			makeSureCastleIsShowing();

			panel.showTutorialGuy(SK.Text("Touch_FTUESelectWoodenWall", "Select WOODEN WALL"));
			
			panel.paintMenu.populatePaintElementsMenu(new CSD_ClickDelegate(selectElementType), null, GameEngine.Instance.Castle);

			enableDockedMenu(panel.paintMenu, true);
            // Points down at the bottom-right grid cell (0, 0), sized to the minimum button size
            // within the panel.
            InterfaceMgr.Instance.getTouchOverlay().ShowFocusArrow(InterfaceMgr.getButtonGridRectangle(InterfaceMgr.Corner.BOTTOMRIGHT, 0, 0, InterfaceMgr.minButtonSize, panel.Size), TouchUIComponents.FocusArrow.Direction.DOWN);

		}

		public override void ExitState(TouchInterfacePanel panel)
		{
			panel.hideTutorialGuy();
			panel.paintMenu.Hide();

            InterfaceMgr.Instance.getTouchOverlay().HideFocusArrow();
		}

		private void selectElementType()
		{
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_FTUEAutoPlaceWalls());
		}
	}
}
