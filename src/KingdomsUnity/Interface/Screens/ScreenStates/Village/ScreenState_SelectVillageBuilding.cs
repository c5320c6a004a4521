/*
 * Opens a popover beside a tapped village building and picks its content by building type, then
 * removes it when the state ends. EnterState does nothing if there is no building or no loaded
 * village, or if a popover is already open. ExitState clears building colouring when a village
 * exists and always hides the popover.
 */
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens.ScreenStates.Village
{
    class ScreenState_SelectVillageBuilding : ScreenState
    {
        private VillageMapBuilding m_building;
        private Popover buildingSelectPopover = null;

        public ScreenState_SelectVillageBuilding(VillageMapBuilding building)
        {
            m_building = building;
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            if (m_building != null && GameEngine.Instance.Village != null)
            {
                System.Drawing.Point buildingPos = GameEngine.Instance.Village.Camera.MapTileToScreenSpace(m_building.buildingLocation);
                OrthoZoomHelper.AdjustPointForRetinaZoomInv(ref buildingPos);

                System.Drawing.Size baseSpriteSize = new System.Drawing.Size((int)m_building.baseSprite.Width, (int)m_building.baseSprite.Height);
                baseSpriteSize = baseSpriteSize * InterfaceMgr.UIScale;

                // The popover box is the base sprite's size scaled by UIScale, centred on the
                // building's adjusted screen point, then shifted 16 right and 16 up. For example,
                // a 64x32 sprite at scale 2 on point (400, 300) gives a 128x64 box at (336, 268),
                // which moves to (352, 252).
                System.Drawing.Rectangle popupBounds = new System.Drawing.Rectangle(buildingPos.X - (baseSpriteSize.Width / 2), buildingPos.Y - (baseSpriteSize.Height / 2),
                    baseSpriteSize.Width, baseSpriteSize.Height);

                popupBounds.X += 16; // Move 16 pixels to the right
                popupBounds.Y -= 16; // Move 16 pixels up


                // If a popover is already open, nothing is created and buildingSelectPopover stays
                // null, although ExitState still hides the open popover.
                if (!InterfaceMgr.Instance.getTouchOverlay().IsPopOverOpen())
                {
                    // Types 2, 3, 0 and 35 share the stockpile layout. Every branch requests a
                    // popover with the same bounds, and only the attached layout differs.
                    if (m_building.buildingType == 2
                        || m_building.buildingType == 3
                        || m_building.buildingType == 0
                        || m_building.buildingType == 35)
                    {
                        buildingSelectPopover = InterfaceMgr.Instance.getTouchOverlay().GetPopOver(popupBounds, true);
                        buildingSelectPopover.AttachLayout(new StockpileBuildingPopoverLayout(m_building));
                    }
                    else if (m_building.buildingType == 78) // the market
                    {
                        buildingSelectPopover = InterfaceMgr.Instance.getTouchOverlay().GetPopOver(popupBounds, true);
                        buildingSelectPopover.AttachLayout(new MarketBuildingPopoverLayout(m_building));
                    }
                    else if (m_building.buildingType >= 79) // parish buildings have IDs of 79 and above
                    {
                        buildingSelectPopover = InterfaceMgr.Instance.getTouchOverlay().GetPopOver(popupBounds, true);
                        buildingSelectPopover.AttachLayout(new ParishDonationPopoverLayout(m_building));
                    }
                    else
                    {


                        // Every type not matched above, including negatives, 1, 4 to 34 and 36 to
                        // 77, gets the industry layout.
                        buildingSelectPopover = InterfaceMgr.Instance.getTouchOverlay().GetPopOver(popupBounds, true);
                        buildingSelectPopover.AttachLayout(new IndustryBuildingPopoverLayout(m_building));

                    }
                }
            }
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            if (GameEngine.Instance.Village != null)
            {
                GameEngine.Instance.Village.clearColouredBuildings();
            }
            InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
        }

    }
}
