/*
 * Tutorial step that has the player place one building of a given type, then hands over to a
 * construction wait that carries the follow-up state. On entry it either skips ahead when the type
 * already exists, or starts placement at a default tile and docks the placement menu with its
 * confirm button isolated. PerFrameUpdate keeps the highlight on the placement building and
 * enables confirm only while the spot is valid; confirmPlacement commits the building.
 */
using System;
using System.Drawing;
using Kingdoms;
using CommonTypes;

namespace KingdomsUnity.Interface.Screens {
	internal class ScreenState_FTUEPlaceVillageBuilding : ScreenState {
        int m_buildingType = 0;
        ScreenState nextState = null;
        Point m_defaultPosition = new Point();

        /// <summary>
        /// A building type of zero or below, or a null follow-up state, throws ArgumentException at
        /// construction rather than on entry. For example, (0, s, p) throws.
        /// </summary>
        public ScreenState_FTUEPlaceVillageBuilding(int buildingType, ScreenState onPlaceState, Point defaultPosition) {
            if (buildingType <= 0 || onPlaceState == null)
                throw new System.ArgumentException("ERROR: ScreenState_FTUEPlaceVillageBuilding got invalid params");

            m_defaultPosition = defaultPosition;

            m_buildingType = buildingType;
            nextState = onPlaceState;
            
        }

        public override void EnterState(TouchInterfacePanel panel) {
            int alreadyBuilt = GameEngine.Instance.Village.numBuildingsOfType(m_buildingType);
            // With one such building already present, the alert reads "1 already built" and the
            // state goes straight to nextState, skipping both placement and the construction wait.
            if (alreadyBuilt > 0) {
                InterfaceMgr.Instance.showAlert(alreadyBuilt + " " + SK.Text("TOUCH_X_NumAlreadyBuilt", "already built"));
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(nextState);
            }
            else {
                // Placement restarts only when a different type is being placed, so re-entering
                // with the same type keeps the building where the player left it.
                if (GameEngine.Instance.Village.CurrentPlacementType != m_buildingType) {
                    GameEngine.Instance.Village.startPlaceBuilding(m_buildingType, false);

                    Point worldScreenPos = GameEngine.Instance.Village.Camera.MapTileToWorldSpace(m_defaultPosition);
                    GameEngine.Instance.Village.Camera.MoveToPosition(worldScreenPos);
                    GameEngine.Instance.Village.movePlacementBuildingToTile(m_defaultPosition);
                    GameEngine.Instance.Village.updatePlacementGrid();
                }


                // This runs on both paths, so the grid is refreshed even when placement was
                // already under way.
                GameEngine.Instance.Village.updatePlacementGrid();

                panel.villagePlacementHighlight.Visible = true;

                panel.placementMenu.populateMenu(confirmPlacement, cancelPlacement, true);
                enableDockedMenu(panel.placementMenu, true);

                // Types other than 13, 6 and 7 keep this plain message and whatever tutorial
                // position the panel already had.
                string tutorialMessage = "Place building";
                if (m_buildingType == 13) {
                    tutorialMessage = SK.Text("Touch_FTUEPlaceAppleFarm", "Place the apple orchard near the granary to maximise worker efficiency. Tap PLACE to build it.");
                    panel.TutorialPosition = TouchInterfacePanel.TutorialGuyPosition.MINI_AT_TOP;
                }
                else if (m_buildingType == 6) {
                    tutorialMessage = SK.Text("Touch_FTUEPlaceWoodCutter", "Build woodcutters huts by the trees. Tap PLACE to build it.");
                    panel.TutorialPosition = TouchInterfacePanel.TutorialGuyPosition.MINI_AT_BOTTOM;
                }
                else if (m_buildingType == 7) {
                    tutorialMessage = SK.Text("Touch_FTUEPlaceStoneQuarry", "Build stone quarries on top of areas of stone. Tap PLACE to build it");
                    panel.TutorialPosition = TouchInterfacePanel.TutorialGuyPosition.MINI_AT_TOP;
                }


                // confirmPlacement sets this back to null before committing the building.
                CustomSelfDrawPanel.IsolatedControl = panel.placementMenu.confirmButton;
                panel.showTutorialGuy(tutorialMessage);
                // Cell (1,0) of the small grid counted from the bottom-left corner, with the arrow
                // pointing down at it.
                Rectangle r = InterfaceMgr.getButtonGridRectangle(InterfaceMgr.Corner.BOTTOMLEFT, new Rectangle(1, 0, 1, 1), InterfaceMgr.smallGridSize);
                InterfaceMgr.Instance.getTouchOverlay().ShowFocusArrow(r, TouchUIComponents.FocusArrow.Direction.DOWN);
            }
        }

        public override void ExitState(TouchInterfacePanel panel) {
            panel.hideTutorialGuy();
            InterfaceMgr.Instance.getTouchOverlay().HideFocusArrow();
            panel.villagePlacementHighlight.Visible = false;
            panel.placementMenu.Hide();
        }

        public override void PerFrameUpdate(TouchInterfacePanel panel) {
            if(GameEngine.Instance.Village != null) {
				Point cameraPos = GameEngine.Instance.Village.getPlacementScreenPosition();

                // Point.IsEmpty is true when both coordinates are zero. The code treats that as
                // nothing to track and leaves the highlight as it is.
                if (!cameraPos.IsEmpty) {
					Point[] points = GameEngine.Instance.Village.GetCurrentPlacementRect();
                    // GetCurrentPlacementRect gives the corners in the order top-left, top-right,
                    // bottom-left, bottom-right, and each corner is mapped to screen space.
                    Point originalTopLeft = GameEngine.Instance.Village.Camera.MapTileToScreenSpace(points[0]);
                    Point originalTopRight = GameEngine.Instance.Village.Camera.MapTileToScreenSpace(points[1]);
                    Point originalBottomLeft = GameEngine.Instance.Village.Camera.MapTileToScreenSpace(points[2]);
                    Point originalBottomRight = GameEngine.Instance.Village.Camera.MapTileToScreenSpace(points[3]);

                    // All five points get the same inverse retina-zoom adjustment, so the position
                    // and the handles share one coordinate space.
                    OrthoZoomHelper.AdjustPointForRetinaZoomInv(ref cameraPos);
                    OrthoZoomHelper.AdjustPointForRetinaZoomInv(ref originalBottomRight);
                    OrthoZoomHelper.AdjustPointForRetinaZoomInv(ref originalTopLeft);
                    OrthoZoomHelper.AdjustPointForRetinaZoomInv(ref originalTopRight);
                    OrthoZoomHelper.AdjustPointForRetinaZoomInv(ref originalBottomLeft);


					panel.villagePlacementHighlight.Position = new Point(cameraPos.X, cameraPos.Y);
					panel.villagePlacementHighlight.UpdateHandlePositions(originalTopLeft, originalTopRight, originalBottomLeft, originalBottomRight);
                    panel.villagePlacementHighlight.updatePlacementStatus();

                    // Confirm follows isPlacementValid every frame, so moving onto an invalid spot
                    // disables it at once.
                    if ( GameEngine.Instance.Village.isPlacementValid)
                        panel.placementMenu.confirmButton.Enabled = true;
                    else
                        panel.placementMenu.confirmButton.Enabled = false;
                }
            }
        }

        public void confirmPlacement() {
            CustomSelfDrawPanel.IsolatedControl = null;
            
            GameEngine.Instance.Village.placeBuildingWhereItIs();
            // The building is committed before placement mode stops. The construction wait carries
            // both the type and nextState, so the chain continues afterwards.
            GameEngine.Instance.Village.stopPlaceBuilding(true);
            
            Program.effectsBehaviour.ScreenShake();

            ScreenState s = new ScreenState_FTUEWaitForConstruction(m_buildingType, nextState);
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(s);
        }

        public void cancelPlacement() {
        }
    }
}
