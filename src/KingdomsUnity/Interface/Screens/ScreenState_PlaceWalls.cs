using Kingdoms;
using KingdomsUnity.Interface.Screens.ScreenStates.Castle;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.Screens
{
	/// <summary>
	/// Places a wall, moat or pit piece picked from the wall menu: the side handles move it, the
	/// corner handles stretch it, PLACE builds it. Both confirm and cancel go back to the wall
	/// menu.
	/// </summary>
	class ScreenState_PlaceWalls : ScreenState
	{
		private BuildingPlacementControls placementControls;

		public ScreenState_PlaceWalls() { }

		public override void EnterState(TouchInterfacePanel panel)
		{
			GameEngine.Instance.Castle.toggleHeight(false, false);
			placementControls = panel.castlePlacementHighlight;
			placementControls.Visible = true;
			placementControls.SetNudgeAndHandleCallbacks(nudge, mouseDownOnHandle, mouseUp, enlarge, mouseDownOnResize, mouseUp);
			panel.placementMenu.populateMenu(confirmPlacement, cancelPlacement, false);
			enableDockedMenu(panel.placementMenu, true);
		}

		public override void PerFrameUpdate(TouchInterfacePanel panel)
		{
			placementControls.showCastleHandles();
		}

		public override void ExitState(TouchInterfacePanel panel)
		{
			panel.castlePlacementHighlight.Visible = false;
			panel.placementMenu.Hide();
		}

		private void confirmPlacement()
		{
			GameEngine.Instance.Castle.pressConstructionConfirm();
			GameEngine.Instance.Castle.stopPlaceElement();
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_WallMenu());
		}

		private void cancelPlacement()
		{
			GameEngine.Instance.Castle.stopPlaceElement();
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_WallMenu());
		}

		private void nudge()
		{
			CSDControl clicked = StaticClickedControl;
			if (clicked != null)
			{
				// Data 0 to 3 are up, right, down, left.
				switch (clicked.Data)
				{
					case 0: GameEngine.Instance.Castle.nudgeElement(0, -1); break;
					case 1: GameEngine.Instance.Castle.nudgeElement(1, 0); break;
					case 2: GameEngine.Instance.Castle.nudgeElement(0, 1); break;
					case 3: GameEngine.Instance.Castle.nudgeElement(-1, 0); break;
				}
				GameEngine.Instance.Castle.EndGesture();
			}
		}

		private void enlarge()
		{
			CSDControl clicked = StaticClickedControl;
			if (clicked != null)
			{
				// Same directions as nudge, growing the piece instead of moving it.
				switch (clicked.Data)
				{
					case 0: GameEngine.Instance.Castle.enlargeElement(0, -1); break;
					case 1: GameEngine.Instance.Castle.enlargeElement(1, 0); break;
					case 2: GameEngine.Instance.Castle.enlargeElement(0, 1); break;
					case 3: GameEngine.Instance.Castle.enlargeElement(-1, 0); break;
				}
				GameEngine.Instance.Castle.EndGesture();
			}
		}

		private void mouseDownOnResize()
		{
			CSDControl clicked = StaticClickedControl;
			if (clicked != null)
			{
				CastleMap.Gesture g = CastleMap.Gesture.NONE;
				// Data 0 to 3 are the NW, NE, SE and SW corners.
				switch (clicked.Data)
				{
					case 0: g = CastleMap.Gesture.RESIZING_NORTHWEST; break;
					case 1: g = CastleMap.Gesture.RESIZING_NORTHEAST; break;
					case 2: g = CastleMap.Gesture.RESIZING_SOUTHEAST; break;
					case 3: g = CastleMap.Gesture.RESIZING_SOUTHWEST; break;
				}
				GameEngine.Instance.Castle.BeginGesture(g);
			}
		}

		/// <summary>
		/// Dragging the piece has its own state, which comes back here when the finger lifts.
		/// </summary>
		private void mouseDownOnHandle()
		{
			GameEngine.Instance.Castle.BeginGesture(CastleMap.Gesture.DRAGGING);
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_DraggingCastleDefence());
		}

		private void mouseUp()
		{
			GameEngine.Instance.Castle.EndGesture();
		}
	}
}
