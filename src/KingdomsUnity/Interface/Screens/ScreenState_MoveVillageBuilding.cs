/*
 * Drives the touch UI while a village building is being moved. Entering shows the placement
 * highlight and a docked confirm/cancel menu. Each frame, the building's four footprint corners
 * are mapped from tiles to screen space for the highlight's handles, and those handles nudge the
 * building one tile at a time. Confirm commits the position and cancel does not, but both end
 * placement with stopPlaceBuilding(true) and return to the capital or village screen, whichever
 * fits the selected village. Exiting hides the highlight and the menu.
 */
using System.Drawing;

using UnityEngine;

using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;
using CommonTypes;
using AssetLoading;
using KingdomsUnity;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_MoveVillageBuilding : ScreenState
    {

        public ScreenState_MoveVillageBuilding()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.villagePlacementHighlight.Visible = true;

            panel.placementMenu.populateMenu(new CSDControl.CSD_ClickDelegate(confirmPlacement), new CSDControl.CSD_ClickDelegate(cancelPlacement), false, true);
            panel.placementMenu.showResources(false);

            enableDockedMenu(panel.placementMenu, true);
        }
        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.villagePlacementHighlight.Visible = false;
            panel.placementMenu.Hide();
        }

        public void confirmPlacement()
        {
            // Commits the building at its current spot before placement mode is stopped.
            // cancelPlacement makes the same stopPlaceBuilding(true) call without this step, so
            // this line is the only difference between the two outcomes.
            GameEngine.Instance.Village.placeBuildingWhereItIs();
            GameEngine.Instance.Village.stopPlaceBuilding(true);

            // A capital goes back to a capital screen, built from the interface manager's current
            // child village ID and selected village; any other village goes back to the normal
            // village screen. cancelPlacement repeats this choice.
            if (InterfaceMgr.Instance.isSelectedVillageACapital())
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_CapitalNormal(InterfaceMgr.Instance.ChildVillageID, InterfaceMgr.Instance.OwnSelectedVillage));
            else
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_VillageNormal());
            
        }

        public void cancelPlacement()
        {
            GameEngine.Instance.Village.stopPlaceBuilding(true);

            if (InterfaceMgr.Instance.isSelectedVillageACapital())
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_CapitalNormal(InterfaceMgr.Instance.ChildVillageID, InterfaceMgr.Instance.OwnSelectedVillage));
            else
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_VillageNormal());
        }


        public override void PerFrameUpdate(TouchInterfacePanel panel)
        {
            if (GameEngine.Instance.Village != null)
            {
                System.Drawing.Point tl = GameEngine.Instance.Village.getPlacementScreenPosition();
                OrthoZoomHelper.AdjustPointForRetinaZoomInv(ref tl);
                // Point.IsEmpty is true only at (0, 0). A placement position of exactly (0, 0)
                // therefore skips the whole update below, and the handles and confirm button keep
                // their state from the last frame.
                if (tl.IsEmpty == false)
                {
                    // The four footprint corners come as map tiles. Each is converted to a screen
                    // point and then passed through the inverse retina zoom adjustment before
                    // reaching the highlight.
                    Point[] placementRect = GameEngine.Instance.Village.GetCurrentPlacementRect();
                    var p1 = GameEngine.Instance.Village.Camera.MapTileToScreenSpace(placementRect[0]);
                    var p2 = GameEngine.Instance.Village.Camera.MapTileToScreenSpace(placementRect[1]);
                    var p3 = GameEngine.Instance.Village.Camera.MapTileToScreenSpace(placementRect[2]);
                    var p4 = GameEngine.Instance.Village.Camera.MapTileToScreenSpace(placementRect[3]);

                    OrthoZoomHelper.AdjustPointForRetinaZoomInv(ref tl);
                    OrthoZoomHelper.AdjustPointForRetinaZoomInv(ref p4);
                    OrthoZoomHelper.AdjustPointForRetinaZoomInv(ref p1);
                    OrthoZoomHelper.AdjustPointForRetinaZoomInv(ref p2);
                    OrthoZoomHelper.AdjustPointForRetinaZoomInv(ref p3);

                    panel.villagePlacementHighlight.UpdateHandlePositions(p1, p2, p3, p4);
                    // Every nudge handle shares the single nudge callback, which tells them apart
                    // by the clicked control's Data. The callback is set again each frame along
                    // with the handle positions.
                    panel.villagePlacementHighlight.SetNudgeCallbacks(new CSDControl.CSD_ClickDelegate(nudge), null, null);
                    panel.villagePlacementHighlight.updatePlacementStatus();

                    // Update widgets
                    if (GameEngine.Instance.Village.isPlacementValid)
                    {
                        panel.placementMenu.confirmButton.Enabled = true;
                    }
                    else
                    {
                        panel.placementMenu.confirmButton.Enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Moves the building by one tile, using the offset that matches the clicked handle's Data:
        /// 0 gives (0, -1), 1 gives (1, 0), 2 gives (0, 1) and 3 gives (-1, 0). Any other Data
        /// value, or no clicked control, does nothing.
        /// </summary>
        private void nudge()
        {
            CSDControl ctrl = CSDControl.StaticClickedControl;

            if (ctrl != null)
            {
                UniversalDebugLog.Log("NUDGE " + ctrl.Data);
                switch (ctrl.Data)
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
                }
            }
        }
    }
}
