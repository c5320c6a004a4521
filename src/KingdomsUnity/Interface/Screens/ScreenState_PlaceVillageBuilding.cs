/*
 * Drives the confirm-or-cancel step of placing a village building. Entering shows the placement
 * highlight and a docked menu wired to confirmPlacement and cancelPlacement, and leaving hides
 * both. Each frame projects the placement footprint onto the screen, moves the highlight and its
 * handles, and wires its nudge buttons. It also enables the confirm button only while the village
 * reports a valid spot. Confirm and cancel both end placement mode and switch to the capital or
 * the normal village state, depending on the selected village.
 */
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_PlaceVillageBuilding : ScreenState
    {


        public ScreenState_PlaceVillageBuilding() { }

        public override void EnterState(TouchInterfacePanel panel)
        {

            panel.villagePlacementHighlight.Visible = true;
            panel.placementMenu.populateMenu(confirmPlacement, cancelPlacement, true);
            enableDockedMenu(panel.placementMenu, true);
        }
        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.villagePlacementHighlight.Visible = false;
            panel.placementMenu.Hide();
        }

        public override void PerFrameUpdate(TouchInterfacePanel panel)
        {
            if (GameEngine.Instance.Village != null)
            {
                System.Drawing.Point placementpos = GameEngine.Instance.Village.getPlacementScreenPosition();
                OrthoZoomHelper.AdjustPointForRetinaZoomInv(ref placementpos);
                // Point.IsEmpty means the adjusted position is (0, 0). In that case the highlight,
                // the callbacks and the confirm button stay as they were for this frame.
                if (!placementpos.IsEmpty)
                {
                    // Corners 0 to 3 go from tile space to screen space and are then adjusted the
                    // same way as the anchor, which keeps the highlight and its handles in one
                    // space.
                    System.Drawing.Point[] placementRect = GameEngine.Instance.Village.GetCurrentPlacementRect();
                    System.Drawing.Point p1, p2, p3, p4;
                    p1 = GameEngine.Instance.Village.Camera.MapTileToScreenSpace(placementRect[0]);
                    p2 = GameEngine.Instance.Village.Camera.MapTileToScreenSpace(placementRect[1]);
                    p3 = GameEngine.Instance.Village.Camera.MapTileToScreenSpace(placementRect[2]);
                    p4 = GameEngine.Instance.Village.Camera.MapTileToScreenSpace(placementRect[3]);
                    OrthoZoomHelper.AdjustPointForRetinaZoomInv(ref p4);
                    OrthoZoomHelper.AdjustPointForRetinaZoomInv(ref p1);
                    OrthoZoomHelper.AdjustPointForRetinaZoomInv(ref p2);
                    OrthoZoomHelper.AdjustPointForRetinaZoomInv(ref p3);
                    panel.villagePlacementHighlight.Position = new System.Drawing.Point(placementpos.X, placementpos.Y);
                    panel.villagePlacementHighlight.UpdateHandlePositions(p1, p2, p3, p4);
                    CustomSelfDrawPanel.CSDControl.CSD_ClickDelegate nudgeDelegate = this.nudge;
                    // The nudge callbacks are set again on every frame that shows a position, not
                    // once on entry.
                    panel.villagePlacementHighlight.SetNudgeCallbacks(nudgeDelegate, dragNudge, releaseNudge);
                    panel.villagePlacementHighlight.updatePlacementStatus();
                    // The confirm button is enabled exactly when the village reports the current
                    // spot as valid. This is checked after updatePlacementStatus has run for this
                    // frame.
                    if (GameEngine.Instance.Village.isPlacementValid)
                    {
                        panel.placementMenu.confirmButton.Enabled = true;
                    }
                    else
                    {
                        panel.placementMenu.confirmButton.Enabled = false;
                    };
                }
            }
        }

        private void releaseNudge()
        {

        }

        private void dragNudge()
        {

        }

        private void nudge()
        {
            // The nudge button that fired is read from StaticClickedControl, and its Data picks
            // the offset. With no clicked control, nothing moves.
            CSDControl clickedControl = StaticClickedControl;
            if (clickedControl != null)
            {
                UniversalDebugLog.Log("NUDGE " + clickedControl.Data);
                // Data 0 passes (0, -1) to nudgeBuilding, 1 passes (1, 0), 2 passes (0, 1) and 3
                // passes (-1, 0). Any other value is logged and ignored.
                switch (clickedControl.Data)
                {
                    case 0:
                        GameEngine.Instance.Village.nudgeBuilding(0, -1);
                        break;
                    case 1:
                        GameEngine.Instance.Village.nudgeBuilding(1, 0);
                        break;
                    case 2:
                        GameEngine.Instance.Village.nudgeBuilding(0, 1);
                        break;
                    case 3:
                        GameEngine.Instance.Village.nudgeBuilding(-1, 0);
                        break;
                    default:
                        break;
                }
            }
        }

        public void confirmPlacement()
        {
            // The building is placed before stopPlaceBuilding is called, so it is committed at its
            // current spot before placement mode ends. cancelPlacement skips this call and only
            // stops placement.
            GameEngine.Instance.Village.placeBuildingWhereItIs();
            GameEngine.Instance.Village.stopPlaceBuilding(true);
            Kingdoms.Program.effectsBehaviour.ScreenShake();
            // A capital returns to the capital state for the interface's current child village and
            // own selected village. Any other village returns to the normal village state.
            if (InterfaceMgr.Instance.isSelectedVillageACapital())
            {
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_CapitalNormal(InterfaceMgr.Instance.ChildVillageID, InterfaceMgr.Instance.OwnSelectedVillage));
            }
            else
            {
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_VillageNormal());
            }
        }
        public void cancelPlacement()
        {
            GameEngine.Instance.Village.stopPlaceBuilding(true);
            if (InterfaceMgr.Instance.isSelectedVillageACapital())
            {
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_CapitalNormal(InterfaceMgr.Instance.ChildVillageID, InterfaceMgr.Instance.OwnSelectedVillage));
            }
            else
            {
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_VillageNormal());
            }
        }

    }
}
