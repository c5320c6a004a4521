/*
 * This state is active while a castle piece is being dragged by a handle. Each frame it shows the
 * handles and waits for the castle's gesture to return to NONE. It then goes to
 * ScreenState_PlaceWalls for a resizable element, or to ScreenState_PlaceCastleDefence for any
 * other.
 */
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;

namespace KingdomsUnity.Interface.Screens.ScreenStates.Castle
{
    class ScreenState_DraggingCastleDefence : ScreenState
    {
        private BuildingPlacementControls placementControls;

        public ScreenState_DraggingCastleDefence() { }

        public override void EnterState(TouchInterfacePanel panel) {
            placementControls = panel.castlePlacementHighlight;
            placementControls.Visible = true;
            // The nudge callback is null, so only the handle press and release do anything while
            // dragging.
            placementControls.SetNudgeCallbacks(null, mouseDownOnHandle, mouseUp);
        }

        public override void ExitState(TouchInterfacePanel panel) {
            panel.castlePlacementHighlight.Visible = false;
        }

        public override void PerFrameUpdate(TouchInterfacePanel panel) {
            placementControls.showCastleHandles();

            // EndGesture in mouseUp is what sets the gesture to NONE here and so ends this state.
            if (GameEngine.Instance.Castle.gesture == CastleMap.Gesture.NONE) {
                if (GameEngine.Instance.Castle.isPlacingResizableElement()) {
                    InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_PlaceWalls());
                } else {
                    InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_PlaceCastleDefence());
                }
            }
        }

        private void mouseDownOnHandle() {
            GameEngine.Instance.Castle.BeginGesture(CastleMap.Gesture.DRAGGING);
        }

        private void mouseUp() {
            GameEngine.Instance.Castle.EndGesture();
        }
    }
}
