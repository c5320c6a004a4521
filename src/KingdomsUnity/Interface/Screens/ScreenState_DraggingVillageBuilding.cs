/*
 * Keeps the village placement highlight visible and following a dragged building. Entering caches
 * the panel's highlight and shows it. Each frame re-projects the placement footprint to screen
 * space and moves the highlight and its four handles. Leaving hides the highlight again.
 * PerFrameUpdate writes through the cached field, so EnterState has to run before the first frame
 * update.
 */
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_DraggingVillageBuilding : ScreenState
    {

        /// <summary>
        /// Assigned only in EnterState; ExitState hides the highlight through the panel rather than
        /// through this field.
        /// </summary>
        private VillagePlacementControls placementHighlight;

        public ScreenState_DraggingVillageBuilding() { }

        public override void EnterState(TouchInterfacePanel panel)
        {
            placementHighlight = panel.villagePlacementHighlight;
            placementHighlight.Visible = true;
        }
        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.villagePlacementHighlight.Visible = false;
        }

        public override void PerFrameUpdate(TouchInterfacePanel panel)
        {
            if (GameEngine.Instance.Village != null)
            {
                System.Drawing.Point placementpos = GameEngine.Instance.Village.getPlacementScreenPosition();
                OrthoZoomHelper.AdjustPointForRetinaZoomInv(ref placementpos);
                // The emptiness test runs on the adjusted point. System.Drawing.Point.IsEmpty is
                // true only when X and Y are both zero, and then nothing is moved this frame.
                if (!placementpos.IsEmpty)
                {
                    System.Drawing.Point[] placementRect = GameEngine.Instance.Village.GetCurrentPlacementRect();
                    System.Drawing.Point p1, p2, p3, p4;
                    // Entries 0 to 3 of the placement rectangle are projected from tile to screen
                    // space and then adjusted like the anchor point, so the anchor and the handles
                    // share one coordinate space.
                    p1 = GameEngine.Instance.Village.Camera.MapTileToScreenSpace(placementRect[0]);
                    p2 = GameEngine.Instance.Village.Camera.MapTileToScreenSpace(placementRect[1]);
                    p3 = GameEngine.Instance.Village.Camera.MapTileToScreenSpace(placementRect[2]);
                    p4 = GameEngine.Instance.Village.Camera.MapTileToScreenSpace(placementRect[3]);
                    OrthoZoomHelper.AdjustPointForRetinaZoomInv(ref p4);
                    OrthoZoomHelper.AdjustPointForRetinaZoomInv(ref p1);
                    OrthoZoomHelper.AdjustPointForRetinaZoomInv(ref p2);
                    OrthoZoomHelper.AdjustPointForRetinaZoomInv(ref p3);
                    placementHighlight.Position = new System.Drawing.Point(placementpos.X, placementpos.Y);
                    placementHighlight.UpdateHandlePositions(p1, p2, p3, p4);
                    placementHighlight.updatePlacementStatus();
                }
            }
        }


    }
}
