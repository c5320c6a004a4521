/*
 * Builds a menu tile for one achievement: its title, requirement labels stacked upwards from the
 * tile's bottom edge, and the rank shields laid out in two centred rows under the title.
 * Everything is placed once, in the constructor, from the AchievementHelper's Name, Rank, MaxRank,
 * requirement texts and rank icons.
 */
using System;
using AssetLoading;
using CommonTypes;
using CSDImage = Kingdoms.CustomSelfDrawPanel.CSDImage;
using CSDControl = Kingdoms.CustomSelfDrawPanel.CSDControl;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents.HorizontalMenus;
using static Kingdoms.WorldMap;
using System.Drawing;
using System.Linq;

namespace KingdomsUnity.Interface.TouchUIComponents.HorizontalMenus {
  class AchievementTile : MenuTile
  {
    #region achievementData
    private AchievementHelper achievementData;
    #endregion

    public AchievementTile(AchievementHelper achievementData)
    {
      this.achievementData = achievementData;
      // set heading
      tileName.Text = achievementData.Name;
      // set requirement(s)
      string headerCurrentRank =  SK.Text("BuyCardsPanel_Current_Rank", "Current Rank") + ": ";
      string headerNextRank = SK.Text("TOUCH_Z_NextRank", "Next Rank") + ": ";

      // current
      CSDImage requirementImageNextRank = null;
      CSDImage requirementImageCurrentRank = addLabel(headerCurrentRank + achievementData.GetCurrentRankRequirement(), false, 0);
      // A next-rank label is added only while Rank does not exceed MaxRank and the next
      // requirement text is non-empty. It is pinned one border above the tile's bottom edge.
      if (achievementData.Rank <= achievementData.MaxRank) {
        // next rank
        string requirementNextRank = achievementData.GetNextRankRequirement();
        if (!string.IsNullOrEmpty(requirementNextRank)) {
          requirementImageNextRank = addLabel(headerNextRank + requirementNextRank, true, 0);
          requirementImageNextRank.Position = new Point(requirementImageNextRank.Position.X, this.Rectangle.Bottom - requirementImageNextRank.Height - InterfaceMgr.border);
        }
      }
      
      // The current-rank label sits at the bottom when it is alone, otherwise one border above the
      // next-rank label. This is why the next-rank label has to be created and placed first.
      if (requirementImageNextRank == null) {
        requirementImageCurrentRank.Position = new Point(requirementImageCurrentRank.X, this.Rectangle.Bottom - requirementImageCurrentRank.Height - InterfaceMgr.border);
      } else {
        requirementImageCurrentRank.Position = new Point(requirementImageCurrentRank.X, requirementImageNextRank.Rectangle.Top - requirementImageCurrentRank.Height - InterfaceMgr.border);
      }

      // set rank icons
      BaseImage[] shields = achievementData.GetRankIcons();

      var row0 = new CSDControl();
      var row1 = new CSDControl();
      
      for (int i = 0; i < shields.Count(); i++) {

        CSDImage icon = new CSDImage();
        icon.Image = shields[i];
        // Icons are 1.2 times the standard icon size, truncated to whole pixels.
        icon.Size = new Size((int) (InterfaceMgr.IconSize.Width * 1.2), (int) (InterfaceMgr.IconSize.Height * 1.2));

        // split in 2 rows
        if (i / 4 == 0) {
          icon.Position = new Point(row0.Width, 0);
          row0.addControl(icon);

          row0.Width = icon.Rectangle.Right + (InterfaceMgr.padding / 2);
          row0.Height = icon.Height;
        } else {
          icon.Position = new Point(row1.Width, 0);
          row1.addControl(icon);

          row1.Width = icon.Rectangle.Right + (InterfaceMgr.padding / 2);
          row1.Height = icon.Height;
        }
      }

      // Both rows are centred using widths that include the trailing half padding. The second row
      // goes a third of the padding below the first.
      row0.Position = new Point((Width / 2) - (row0.Width / 2), tileName.Rectangle.Bottom + (InterfaceMgr.padding / 5));
      row1.Position = new Point((Width / 2) - (row1.Width / 2), row0.Rectangle.Bottom + (InterfaceMgr.padding / 3));

      addControl(row0);
      addControl(row1);
    }
  }
}
