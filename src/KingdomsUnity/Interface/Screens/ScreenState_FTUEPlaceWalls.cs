/*
 * Tutorial step where the player drags or nudges a wall piece on the castle map and confirms it
 * with the placement menu. Each frame, PerFrameUpdate converts the current placement rectangle to
 * screen space and moves the placement highlight and its four handles onto it. The highlight's
 * callbacks drive CastleMap gestures: a drag begins on handle press, and the gesture ends on
 * release or after a nudge. Confirming, or entering when the layout check passes, stops placement
 * and moves to the save-changes step.
 */
using Kingdoms;
using CommonTypes;
using static Kingdoms.CustomSelfDrawPanel;
using CSD_ClickDelegate = Kingdoms.CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate;
using CSD_MouseDownDelegate = Kingdoms.CustomSelfDrawPanel.CSDControl.CSD_MouseDownDelegate;

using System.Drawing;

namespace KingdomsUnity.Interface.Screens
{
	class ScreenState_FTUEPlaceWalls : ScreenState
	{
		public ScreenState_FTUEPlaceWalls() {}
		
		public override void EnterState(TouchInterfacePanel panel)
		{
			makeSureCastleIsShowing();

			panel.TutorialPosition = TouchInterfacePanel.TutorialGuyPosition.MINI_AT_TOP;
			panel.showTutorialGuy(SK.Text("Touch_FTUEMoveWallPiece", "Move the wall piece to plug the gap in your castle wall. Tap PLACE to build it."));
			panel.castlePlacementHighlight.Visible = true;
			panel.castlePlacementHighlight.SetNudgeCallbacks(new CSD_ClickDelegate(nudge),
				new CSD_MouseDownDelegate(mouseDownOnHandle), new CSD_MouseDownDelegate(mouseUp));

			panel.placementMenu.populateMenu(new CSD_ClickDelegate(confirmPlacement), null, false);

			enableDockedMenu(panel.placementMenu, true);
			
			// When the layout check passes on entry, placement is stopped and the tutorial goes
			// straight to the save-changes step without waiting for a tap.
			if (GameEngine.Instance.Castle.castleLayout.isCastleEnclosedGateHouseBlocking())
			{
				GameEngine.Instance.Castle.stopPlaceElement();
				InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_FTUESaveCastleChanges());
			}
		}

		public override void ExitState(TouchInterfacePanel panel)
		{
			panel.hideTutorialGuy();
			panel.castlePlacementHighlight.Visible = false;
			panel.placementMenu.Hide();
		}

		private void confirmPlacement()
		{
			// The placement is confirmed before stopPlaceElement ends placement mode, and only
			// then does the state move on.
			GameEngine.Instance.Castle.pressConstructionConfirm();
			GameEngine.Instance.Castle.stopPlaceElement();
			InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_FTUESaveCastleChanges());
		}

		public override void PerFrameUpdate(TouchInterfacePanel panel)
		{
			if (GameEngine.Instance.Castle != null)
			{
				Point mapTile = GameEngine.Instance.Castle.GetCenterOfPlacementOnScreen();
				Rectangle rect = GameEngine.Instance.Castle.GetCurrentPlacementRect();

				// Each corner is converted from map tiles to screen space, then adjusted by the
				// inverse retina zoom like the centre point.
				Point pTL = GameEngine.Instance.Castle.Camera.MapTileToScreenSpace(new Point(rect.Left, rect.Top));
				Point pTR = GameEngine.Instance.Castle.Camera.MapTileToScreenSpace(new Point(rect.Right, rect.Top));
				Point pBR = GameEngine.Instance.Castle.Camera.MapTileToScreenSpace(new Point(rect.Right, rect.Bottom));
				Point pBL = GameEngine.Instance.Castle.Camera.MapTileToScreenSpace(new Point(rect.Left, rect.Bottom));

				OrthoZoomHelper.AdjustPointForRetinaZoomInv(ref mapTile);
				OrthoZoomHelper.AdjustPointForRetinaZoomInv(ref pTL);
				OrthoZoomHelper.AdjustPointForRetinaZoomInv(ref pTR);
				OrthoZoomHelper.AdjustPointForRetinaZoomInv(ref pBR);
				OrthoZoomHelper.AdjustPointForRetinaZoomInv(ref pBL);

				// Handles sit at edge midpoints: p0 top, p1 right, p2 left, p3 bottom. For
				// example, pTL (100, 40) and pTR (180, 60) give p0 (140, 50); integer division
				// truncates odd sums.
				Point p0 = new Point((pTL.X + pTR.X) / 2, (pTL.Y + pTR.Y) / 2);
				Point p1 = new Point((pBR.X + pTR.X) / 2, (pBR.Y + pTR.Y) / 2);
				Point p2 = new Point((pTL.X + pBL.X) / 2, (pTL.Y + pBL.Y) / 2);
				Point p3 = new Point((pBR.X + pBL.X) / 2, (pBR.Y + pBL.Y) / 2);

				panel.castlePlacementHighlight.Position = new Point(mapTile.X, mapTile.Y);
				panel.castlePlacementHighlight.UpdateHandlePositions(p0, p1, p2, p3);
			}
		}

		private void nudge()
		{
			// The clicked handle's Data picks the direction: 0 moves by (0, -1), 1 by (1, 0), 2 by
			// (0, 1), 3 by (-1, 0). Any other value moves nothing but still ends the gesture.
			CSDControl clicked = StaticClickedControl;
			if (clicked != null)
			{
				UniversalDebugLog.Log("NUDGE " + clicked.Data);

				switch(clicked.Data)
				{
					case 0:
						GameEngine.Instance.Castle.nudgeElement(0, -1);
					break;
					case 1:
						GameEngine.Instance.Castle.nudgeElement(1, 0);
					break;
					case 2:
						GameEngine.Instance.Castle.nudgeElement(0, 1);
					break;
					case 3:
						GameEngine.Instance.Castle.nudgeElement(-1, 0);
					break;
				}

				GameEngine.Instance.Castle.EndGesture();
			}
		}

		private void enlarge()
		{
			// Uses the same 0 to 3 direction mapping as nudge, but grows the element instead of
			// moving it, then ends the gesture.
			CSDControl clicked = StaticClickedControl;
			if (clicked != null)
			{
				UniversalDebugLog.Log("ENLARGE " + clicked.Data);

				switch(clicked.Data)
				{
					case 0:
						GameEngine.Instance.Castle.enlargeElement(0, -1);
						break;
					case 1:
						GameEngine.Instance.Castle.enlargeElement(1, 0);
						break;
					case 2:
						GameEngine.Instance.Castle.enlargeElement(0, 1);
						break;
					case 3:
						GameEngine.Instance.Castle.enlargeElement(-1, 0);
						break;
				}

				GameEngine.Instance.Castle.EndGesture();
			}
		}

		private void mouseDownOnResize()
		{
			UniversalDebugLog.Log("Down");

			CSDControl clicked = StaticClickedControl;
			if (clicked != null)
			{
				// Data values 0 to 3 select the north-west, north-east, south-east and south-west
				// resize gestures; any other value begins Gesture.NONE.
				CastleMap.Gesture g = CastleMap.Gesture.NONE;
				switch(clicked.Data)
				{
					case 0:
						g = CastleMap.Gesture.RESIZING_NORTHWEST;
						break;
					case 1:
						g = CastleMap.Gesture.RESIZING_NORTHEAST;
						break;
					case 2:
						g = CastleMap.Gesture.RESIZING_SOUTHEAST;
						break;
					case 3:
						g = CastleMap.Gesture.RESIZING_SOUTHWEST;
						break;
				}

				GameEngine.Instance.Castle.BeginGesture(g);
			}
		}

		/// <summary>
		/// Wired as the mouse-down callback in EnterState; mouseUp ends the drag this begins.
		/// </summary>
		private void mouseDownOnHandle()
		{
			GameEngine.Instance.Castle.BeginGesture(CastleMap.Gesture.DRAGGING);
		}

		private void mouseUp()
		{
			GameEngine.Instance.Castle.EndGesture();
		}
	}
}
