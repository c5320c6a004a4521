/*
 * Leaderboard tile that, when the user belongs to a faction, waits for the category's leaderboard
 * to arrive and then builds its own self-ranking from the user's entry in it, instead of relying
 * only on the ranking the base constructor fetched.
 */
using System.Drawing;
using Kingdoms;
using UnityEngine;

namespace KingdomsUnity.Interface.TouchUIComponents {
  class FactionLeaderboardTile : LeaderboardTile {

    protected bool isLoaded = true;

    public FactionLeaderboardTile(LeaderboardCategoryData category)
      : base(category) {
      if (RemoteServices.Instance.UserFactionID > 0) {
        isLoaded = false;
      }
    }


    public override void unityOverridableUpdate(System.Drawing.Point parentLocation) {

      // Polls each update until the category is populated; a null entry leaves isLoaded false so
      // the next update retries. oldPlace -1 keeps populateSelfData from drawing a movement arrow.
      if (!isLoaded && GameEngine.Instance.World.isLeaderboardCategoryPopulated(m_Category.ID)) {
        int position = GameEngine.Instance.World.findSelfInLeaderboard(m_Category.ID);
        LeaderBoardEntryData entry = GameEngine.Instance.World.getLeaderboardEntry(m_Category.ID, position, 1);
        if (entry != null) {
          m_Self = new LeaderBoardSelfRankings();
          m_Self.category = m_Category.ID;
          m_Self.place = position;
          m_Self.value = entry.value;
          m_Self.oldPlace = -1;
          populateSelfData();
          isLoaded = true;
        }
      }
    }
  }
}
