/*
 * Shows the user's achievements as a horizontal tile menu: one tile per distinct achievement at
 * its best rank, highest ranks first, or a text label when the user has none. Init clears the
 * content and both lists and hides the label. PopulateMenu only appends to the lists, so without
 * Init the tiles from an earlier call stay in the list and are laid out again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AssetLoading;
using CommonTypes;
using CSDLabel = Kingdoms.CustomSelfDrawPanel.CSDLabel;
using Kingdoms;
using static Kingdoms.WorldMap;
using System.Drawing;

namespace KingdomsUnity.Interface.TouchUIComponents.HorizontalMenus {
  class UserAchievements : HorizontalTileMenu {
    private List<AchievementHelper> savedAchievements = new List<AchievementHelper>();
    private List<MenuTile> tiles = new List<MenuTile>();
    private CSDLabel noAchievementsLabel;

    public UserAchievements()
    {
    }


    public void Init() {
      MenuContent.clearControls();
      savedAchievements.Clear();
      tiles.Clear();
      if (noAchievementsLabel != null) {
        noAchievementsLabel.Visible = false;
      }
    }

    public void PopulateMenu(CachedUserInfo userInfo) {

      if (userInfo.achievements.Count > 0) {
        // new list of achievements for user
        foreach (var theID in userInfo.achievements) {
          AchievementHelper achievement = new AchievementHelper(theID);
          
          // The same achievement can appear more than once with different ranks, and only the
          // highest is kept. For example, entries at ranks 1 and 3 leave one entry with rank 3.
          bool foundID_match = savedAchievements.Any(x => x.AchievementID == achievement.AchievementID);

          // achievement found?
          if (foundID_match) {
            // compare ranks
            foreach (AchievementHelper savedSelf in savedAchievements) {
              if (savedSelf.AchievementID == achievement.AchievementID) {
                if (savedSelf.Rank < achievement.Rank) {
                  savedSelf.SetRank(achievement.Rank);
                }
                break;
              }
            }
          } else {
            // new achievement
            savedAchievements.Add(achievement);
          }
        }
        // Negating the comparison sorts by rank, descending. List.Sort is not stable, so the order
        // among equal ranks is not fixed.
        savedAchievements.Sort((a1, a2) => (a1.Rank.CompareTo(a2.Rank) * -1));
        foreach (AchievementHelper savedAchievement in savedAchievements) {
          tiles.Add(new AchievementTile(savedAchievement));
        }

        this.layoutTiles(tiles);
      } else {
        // The empty-state label is created and added only once; later calls just make it visible
        // again.
        if (noAchievementsLabel == null) {
          noAchievementsLabel = CSDLabel.HeaderText();
          noAchievementsLabel.SetColor(AssetLoader.styleManager.LightTextColor());
          noAchievementsLabel.SetFontStyle(FontStyle.Regular);
          noAchievementsLabel.Text = SK.Text("TOUCH_Z_NoAchievements", "You have no achievements.");
          noAchievementsLabel.Position = new Point(InterfaceMgr.padding, InterfaceMgr.padding);
          noAchievementsLabel.Size = new Size(Width, noAchievementsLabel.TextSize.Height);
          addControl(noAchievementsLabel);
        }
        noAchievementsLabel.Visible = true;
      }
    }
  }
}
