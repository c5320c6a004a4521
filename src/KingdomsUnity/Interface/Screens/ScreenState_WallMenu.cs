/*
 * This is the castle paint menu, which lists the element types that can be placed. On entry it
 * docks the menu and shows castle resources, which PerFrameUpdate refreshes every frame. Choosing
 * an element sets a 1x1 brush, starts placement at the centre of the screen and changes to
 * ScreenState_PlaceWalls. Cancel stops any placement and returns to ScreenState_CastleEditMenu.
 */
using Kingdoms;

namespace KingdomsUnity.Interface.Screens {
    class ScreenState_WallMenu : ScreenState {
		public ScreenState_WallMenu() {
		}

		public override void EnterState(TouchInterfacePanel panel) {
			panel.paintMenu.populatePaintElementsMenu(selectElementType, cancelPlacement, GameEngine.Instance.Castle);
            panel.castleResources.Visible = true;
            enableDockedMenu(panel.paintMenu, true);
		}

		public override void ExitState(TouchInterfacePanel panel)
		{
			panel.paintMenu.Hide();
            panel.castleResources.Visible = false;
            InterfaceMgr.Instance.closePopover();
		}

		private void cancelPlacement() {
			GameEngine.Instance.Castle.stopPlaceElement();
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_CastleEditMenu());
		}

		private void selectElementType() {
			if (CustomSelfDrawPanel.StaticClickedControl != null) {
				// The piece type comes from the Data of the tapped control. If no control is
				// recorded as clicked, nothing happens.
				int pieceType = (int) CustomSelfDrawPanel.StaticClickedControl.Data;
				selectElementType(pieceType);
			}
		}

		private void selectElementType(int pieceType) {
			// Only a positive piece type stops an element that is already being placed. Zero or a
			// negative value starts placement without stopping one first.
			if (pieceType > 0) {
				GameEngine.Instance.Castle.stopPlaceElement();
			}
			GameEngine.Instance.Castle.CurrentBrushSize = CastleMap.BrushSize.BRUSH_1X1;
			GameEngine.Instance.Castle.BeginPlacementScreenCenter(pieceType);
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_PlaceWalls());
		}

		public override void PerFrameUpdate(TouchInterfacePanel panel) {
			panel.updateResourceDisplay(panel.castleResources);
		}
    }
}
