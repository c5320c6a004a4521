/*
 * Base menu tile for one leaderboard category. It shows the category's title and description, a
 * View button that opens the full leaderboard screen, and the user's own place and score. The
 * constructor fetches the self-ranking and draws it through populateSelfData, which subclasses
 * call again once they have built m_Self themselves.
 */
using System.Drawing;
using AssetLoading;
using CommonTypes;
using Kingdoms;
using UnityEngine;
using KingdomsUnity.Interface.Screens;

namespace KingdomsUnity.Interface.TouchUIComponents {
  class LeaderboardTile : MenuTile {

    protected LeaderboardCategoryData m_Category;
    protected LeaderBoardSelfRankings m_Self;
    protected CustomSelfDrawPanel.CSDImage rankIcon;

    public LeaderboardTile(LeaderboardCategoryData category) {
      m_Category = category;
      tileName.Text = m_Category.Title;
      CustomSelfDrawPanel.CSDLabel mainText = CustomSelfDrawPanel.CSDLabel.LabelText();
      mainText.SetColor(AssetLoader.styleManager.LightTextColor());
      mainText.Width = this.Width - InterfaceMgr.border * 2;
      mainText.Text = m_Category.Description;
      mainText.Alignment = CustomSelfDrawPanel.CSD_Text_Alignment.CENTER_CENTER;
      mainText.Size = new System.Drawing.Size(this.Width, mainText.TextSize.Height + InterfaceMgr.padding);
      this.mountOnRibbon(mainText, tileName.Rectangle.Bottom);

      this.addGenericButton(SK.Text("MailScreen_View_Mail_Post", "View"), viewLeaderboard);

      // If this is null, populateSelfData shows nothing.
      m_Self = GameEngine.Instance.World.getSelfRankByCategory(m_Category.ID);
      populateSelfData();
    }

    public override void unityOverridableUpdate(System.Drawing.Point parentLocation) {
      base.unityOverridableUpdate(parentLocation);
    }

    protected void populateSelfData() {
      if (m_Self == null) {
        return;
      }
      // Shows the place and then, on a new line, the category's score formatted from the stored
      // value.
      string info = SK.Text("Stats_Ranked", "Ranked") + " " + m_Self.place.ToString("N", GameEngine.NFI);

      //score
      info += "\n\r" + GameEngine.Instance.World.GetLeaderboardCategoryScore(m_Self.category, m_Self.value, GameEngine.Instance.LocalWorldData);
      CustomSelfDrawPanel.CSDLabel textControl = addInfo(info);

      // An oldPlace of -1 means there is no previous place, so no icon is drawn. A larger place
      // number is treated as a drop: 12 after 8 shows the down arrow in the cancel colour. 5 after
      // 8 shows the up arrow in the confirm colour. Equal places show a minus sign and leave the
      // border unchanged.
      if (m_Self.oldPlace > -1) {
        rankIcon = new CustomSelfDrawPanel.CSDImage();
        if (m_Self.place > m_Self.oldPlace) {
          rankIcon.Image = GFXLibrary.TouchArrowDown;
          rankIcon.Colorise = AssetLoader.styleManager.ButtonCancelColor();
          setBorderColour(AssetLoader.styleManager.ButtonCancelColor());
        } else if (m_Self.place < m_Self.oldPlace) {
          rankIcon.Image = GFXLibrary.TouchArrowUp;
          rankIcon.Colorise = AssetLoader.styleManager.ButtonConfirmColor();
          setBorderColour(AssetLoader.styleManager.ButtonConfirmColor());
        } else {
          rankIcon.Image = GFXLibrary.TouchMinus;
        }
        // Centred on the tile and lifted by one border.
        rankIcon.Position = new System.Drawing.Point(Width / 2 - rankIcon.Width / 2, Height / 2 - rankIcon.Height / 2 - InterfaceMgr.border);
        this.addControl(rankIcon);
      }
      invalidate();
    }

    void viewLeaderboard() {
      // Opens the leaderboard for this category as a nested state.
      InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_Leaderboard(m_Category.ID));
    }
  }
}
