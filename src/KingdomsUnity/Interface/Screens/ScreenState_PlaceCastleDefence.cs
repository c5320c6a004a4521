/*
 * This state positions a castle defence piece before it is confirmed. On entry it calls
 * toggleHeight(false, false), shows the placement highlight with nudge and handle callbacks, and
 * docks a confirm/cancel menu. Confirming and cancelling both return to
 * ScreenState_CastleEditMenu. Touching a handle starts a drag gesture and changes to
 * ScreenState_DraggingCastleDefence. That state comes back here, or goes to wall placement, once
 * the gesture ends.
 */
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_PlaceCastleDefence : ScreenState
    {
        private BuildingPlacementControls placementControls;
        private bool moved;

        public ScreenState_PlaceCastleDefence() { }

        public override void EnterState(TouchInterfacePanel panel) {
            GameEngine.Instance.Castle.toggleHeight(false, false);
            placementControls = panel.castlePlacementHighlight;
            placementControls.Visible = true;
            placementControls.SetNudgeCallbacks(nudge, mouseDownOnHandle, mouseUp);
            panel.placementMenu.populateMenu(confirmPlacement, cancelPlacement, false);
            enableDockedMenu(panel.placementMenu, true);
        }

        public override void PerFrameUpdate(TouchInterfacePanel panel) {
            // The handles are shown again on every frame while this state is active.
            placementControls.showCastleHandles();
        }

        public override void ExitState(TouchInterfacePanel panel) {
            panel.castlePlacementHighlight.Visible = false;
            panel.placementMenu.Hide();
        }

        private void confirmPlacement() {
            GameEngine.Instance.Castle.pressConstructionConfirm();
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_CastleEditMenu());
        }

        private void cancelPlacement() {
            GameEngine.Instance.Castle.stopPlaceElement();
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_CastleEditMenu());
        }

        /// <summary>
        /// Nudging works only while the castle reports PlacementMoved as false. The clicked
        /// control's Data picks the step: 0 gives (0,-1), 1 gives (1,0), 2 gives (0,1) and 3 gives
        /// (-1,0). Any other value does nothing.
        /// </summary>
        private void nudge() {
            if (!GameEngine.Instance.Castle.PlacementMoved) {
                CustomSelfDrawPanel.CSDControl clickedControl = CustomSelfDrawPanel.StaticClickedControl;
                if (clickedControl != null) {
                    UniversalDebugLog.Log("NUDGE "+clickedControl.Data);
                    switch(clickedControl.Data) {
                        case 0: GameEngine.Instance.Castle.nudgeElement(0, -1);break;
                        case 1: GameEngine.Instance.Castle.nudgeElement(1, 0);break;
                        case 2: GameEngine.Instance.Castle.nudgeElement(0, 1);break;
                        case 3: GameEngine.Instance.Castle.nudgeElement(-1, 0);break;
                    }
                }
            }
        }

        private void mouseDownOnHandle() {
            // The gesture is started before the state changes. The dragging state leaves as soon
            // as it sees the gesture at NONE, so starting it afterwards would end the drag on its
            // first frame.
            GameEngine.Instance.Castle.BeginGesture(CastleMap.Gesture.DRAGGING);
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenStates.Castle.ScreenState_DraggingCastleDefence());
        }

        private void mouseUp() {
            GameEngine.Instance.Castle.EndGesture();
        }
    }
}
