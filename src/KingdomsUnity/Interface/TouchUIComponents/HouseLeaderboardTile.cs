/*
 * Leaderboard tile for the house categories that reuses the faction tile's deferred self-ranking
 * load, adding a house check to the faction condition.
 */
using Kingdoms;
using UnityEngine;

namespace KingdomsUnity.Interface.TouchUIComponents {
  class HouseLeaderboardTile : FactionLeaderboardTile {

    public HouseLeaderboardTile(LeaderboardCategoryData category)
      : base(category) {
      if (RemoteServices.Instance.UserFactionID > 0 && GameEngine.Instance.World.getHouse(RemoteServices.Instance.UserFactionID) > 0) {
        isLoaded = false;
      }
    }

  }
}
