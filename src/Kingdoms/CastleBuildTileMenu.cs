/*
 * Builds the castle construction menu. Each populate clears the content and top row, then creates
 * one CastleBuildingTile per castle building in a fixed order. It lays out and reveals those
 * tiles, then adds a resource display for gold, pitch, iron, stone and wood. Every tile passes
 * clicks to the place handler except oil pots, which use the separate oil handler.
 */
using AssetLoading;
using CommonTypes;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using System.Collections.Generic;

namespace Kingdoms
{
    class CastleBuildTileMenu : HorizontalTileMenu
    {
        public const int TOWERS = 2001;

        /// <summary>
        /// Recreated on every populate before any tile is added, because addCastleBuildingTile
        /// appends to it.
        /// </summary>
        private List<MenuTile> buildButtons;

        
        public CastleBuildTileMenu()
        {
        }

        private TouchResourceDisplay display;
        /// <summary>
        /// Tiles appear in the order added here: the wooden gatehouse, then towers, defences and
        /// siege works.
        /// </summary>
        public void populateBuildMenu(CSDControl.CSD_ClickDelegate placeDelegate, CSDControl.CSD_ClickDelegate oilDelegate)
        {
            MenuContent.clearControls();
            clearTopRow();

            buildButtons = new List<MenuTile>();
            bool isCapital = InterfaceMgr.Instance.isSelectedVillageACapital();

            addCastleBuildingTile((int)BuildingTypes.GATEHOUSEWOOD, GFXLibrary.r_building_miltary_gatehouse_wood, placeDelegate);

            // core group
            addCastleBuildingTile((int)BuildingTypes.WALLTOWER, GFXLibrary.r_building_miltary_woodtower, placeDelegate);

            addCastleBuildingTile((int)BuildingTypes.GATEHOUSE, GFXLibrary.r_building_miltary_gatehouse, placeDelegate);

            addCastleBuildingTile((int)BuildingTypes.LOOKOUTTOWER, GFXLibrary.r_building_miltary_lookouttower, placeDelegate);
            addCastleBuildingTile((int)BuildingTypes.SMALLTOWER, GFXLibrary.r_building_miltary_smalltower, placeDelegate);
            addCastleBuildingTile((int)BuildingTypes.LARGETOWER, GFXLibrary.r_building_miltary_largetower, placeDelegate);
            addCastleBuildingTile((int)BuildingTypes.GREATTOWER, GFXLibrary.r_building_miltary_greattower, placeDelegate);

            // defense group
            addCastleBuildingTile((int)BuildingTypes.GUARDHOUSE, GFXLibrary.r_building_miltary_guardhouse, placeDelegate);
            addCastleBuildingTile((int)BuildingTypes.SMELTER, GFXLibrary.r_building_miltary_smelter, placeDelegate);
            addCastleBuildingTile((int)BuildingTypes.OILPOTS, GFXLibrary.r_building_miltary_oilpots, oilDelegate);

            // siege group
            addCastleBuildingTile((int)BuildingTypes.TURRETS, GFXLibrary.r_building_miltary_turrets, placeDelegate);
            addCastleBuildingTile((int)BuildingTypes.BALLISTA, GFXLibrary.r_building_miltary_ballista, placeDelegate);
            addCastleBuildingTile((int)BuildingTypes.BOMBARD, GFXLibrary.r_building_miltary_bombard, placeDelegate);
            addCastleBuildingTile((int)BuildingTypes.TUNNELS, GFXLibrary.r_building_miltary_tunnels, placeDelegate);

            // Tiles are positioned before being revealed.
            layoutTiles(buildButtons);

            revealTiles( buildButtons, true );


            display = new KingdomsUnity.Interface.TouchUIComponents.OtherWidgets.TouchResourceDisplay(new GameResource[] { GameResource.GOLD, GameResource.PITCH, GameResource.IRON, GameResource.STONE, GameResource.WOOD });
            display.ShowResources();
            addResource(display);
            display.ExtendOffScreen();
            
        }

        /// <summary>
        /// Wraps one building ID, sprite and click handler in a tile and queues it for layout.
        /// </summary>
        private void addCastleBuildingTile(int building_id, BaseImage sprite, CSDControl.CSD_ClickDelegate placeDelegate)
        {
            CastleBuildingTile tile = new CastleBuildingTile(building_id, sprite, placeDelegate);
            buildButtons.Add(tile);
        }
    }
}
