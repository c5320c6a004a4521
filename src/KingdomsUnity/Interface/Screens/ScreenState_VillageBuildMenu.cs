/*
 * Shows the docked village build menu for one category over a popup background and turns a tile
 * tap into the start of building placement. The menu field is filled in EnterState, so
 * changeCategory must not be called before it. Each tick refreshes the menu. Leaving hides the
 * menu and the background and closes any popover.
 */
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_VillageBuildMenu : ScreenState
    {
        private VillageBuildTileMenu m_villageBuildTileMenu;
        /// <summary>
        /// The only constructor overwrites this initial value with its argument.
        /// </summary>
        private int m_startCategory = 2001;

        public ScreenState_VillageBuildMenu(int category)
        {
            m_startCategory = category;
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            m_villageBuildTileMenu = panel.villageBuildMenu;
            m_villageBuildTileMenu.populateBuildMenu(m_startCategory, placeBuilding);
            enableDockedMenu(m_villageBuildTileMenu, true);
            panel.popupBgd.Visible = true;
        }
        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.villageBuildMenu.Hide();
            panel.popupBgd.Visible = false;
            InterfaceMgr.Instance.closePopover();
        }

        public void changeCategory(int category)
        {
            m_startCategory = category;
            m_villageBuildTileMenu.populateBuildMenu(m_startCategory, placeBuilding);
        }


        public void placeBuilding()
        {
            CSDControl clickedControl = StaticClickedControl;
            if (clickedControl != null)
            {
                // The tapped tile's Data is passed to startPlaceBuilding as the building to place.
                // The sprite is centred and the grid refreshed before switching to the placement
                // state, which then tracks and confirms the building.
                GameEngine.Instance.Village.startPlaceBuilding(clickedControl.Data, false);
                GameEngine.Instance.Village.centerPlacementSprite();
                GameEngine.Instance.Village.updatePlacementGrid();
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_PlaceVillageBuilding());
            }
        }

        public override void PerTickUpdate(TouchInterfacePanel panel)
        {
            panel.villageBuildMenu.Update();
        }

        

    }
}
