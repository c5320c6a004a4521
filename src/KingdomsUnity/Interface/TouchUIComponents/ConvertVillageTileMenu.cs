/*
 * Fills a horizontal tile menu with one ConvertVillageTile for each terrain type from 0 to 9, all
 * tied to the game's current village.
 */
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using System.Collections.Generic;
using AssetLoading;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    class ConvertVillageTileMenu : HorizontalTileMenu
    {
        public int m_villageID;

        public ConvertVillageTileMenu(int villageID)
        {
            this.m_villageID = villageID;
        }

        public void PopulateMenu()
        {
            // The constructor's ID is replaced here by the current village's ID, so the tiles
            // always target the current village.
            m_villageID = GameEngine.Instance.Village.VillageID;
            List<MenuTile> menuTiles = new List<MenuTile>();
            // The bound is inclusive, so ten tiles are built and each type from 0 to 9 matches a
            // case in ConvertVillageTile.
            for (int i = 0; i <= 9; i++)
            {
                ConvertVillageTile tile = new ConvertVillageTile(m_villageID, i);
                menuTiles.Add(tile);
            }

            layoutTiles(menuTiles);
        }
    }
}
