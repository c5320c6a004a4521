/*
 * Rebuilds the leaderboard menu from the static category list, choosing a tile class for each
 * category ID and laying all the tiles out in one pass.
 */
using System.Collections.Generic;
using Kingdoms;
using UnityEngine;

namespace KingdomsUnity.Interface.TouchUIComponents {
  class LeaderboardsTileMenu : HorizontalTileMenu {

    public LeaderboardsTileMenu()
      : base() {
    }

    public void PopulateMenu() {
      clearTopRow();
      MenuContent.clearControls();

      List<MenuTile> tiles = new List<MenuTile>();
      for (int i = 0; i < LeaderboardCategoryData.CategoryList.Length; i++) {
        LeaderboardCategoryData category = LeaderboardCategoryData.CategoryList[i];
        // Category 18 is listed only when the world reports the user as heretic. -2 gets a faction
        // tile, -3 and -4 get house tiles, and all other IDs get the plain tile.
        if (category.ID == 18 &&
          !GameEngine.Instance.World.isHeretic()) {
          continue;
        }
        MenuTile newTile = null;
        if (category.ID == -2) {
          newTile = new FactionLeaderboardTile(category);
        } else if (category.ID <= -3 &&
          category.ID >= -4) {
          newTile = new HouseLeaderboardTile(category);
        } else {
          newTile = new LeaderboardTile(category);
        }
        tiles.Add(newTile);
      }

      layoutTiles(tiles);
    }
  }
}
