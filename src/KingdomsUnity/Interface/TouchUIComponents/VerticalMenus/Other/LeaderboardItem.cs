/*
 * A leaderboard row built in one of two ways. For a player's entry it shows a shield, the
 * standing, the name and the score, and only the signed-in user's row is fully opaque. For the
 * user's own best ranking in a category it shows the category icon, the place and score, and an
 * arrow with a signed number for the movement since the old place. Both constructors reject a null
 * entry. The Size setter puts the icon at the left and the action icon at the right, and centres
 * the label between them.
 */
using System;
using Kingdoms;
using AssetLoading;
using System.Drawing;
using static Kingdoms.CustomSelfDrawPanel;
using CommonTypes;



namespace KingdomsUnity.Interface.TouchUIComponents.VerticalMenus.Other
{
    class LeaderboardItem : SideMenuItem
    {

        CSDLabel rankLabel = CSDLabel.BodyText();


        public LeaderboardItem(LeaderBoardEntryData entry, int category,WorldData worldData)
        {
            if (entry == null)
            {
                throw new ArgumentNullException();
            }
            createShield(entry);
            createText(entry, category,worldData);

            // The row is compared with the signed-in user's ID. The user's own row stays fully
            // opaque, other rows fade to 0.6, and the action icon is hidden on all player rows.
            if (entry.entryID == RemoteServices.Instance.UserID)
            {
                this.Alpha = 1.0f;
            }
            else
            {
                this.Alpha = 0.6f;
            }
            this.actionIcon.Visible = false;
        }

        public LeaderboardItem(LeaderBoardSelfRankings entry, WorldData worldData)
        {
            if (entry == null)
            {
                throw new ArgumentNullException();
            }
            System.Globalization.NumberFormatInfo NFI = GameEngine.NFI;


            getSelfRankingText(entry, worldData);
            this.Icon = GFXLibrary.GetLeaderboardCategoryIcon(entry.category);
            // A smaller place is a better rank. A larger place than before means the user dropped,
            // shown by a down arrow in the cancel colour. A smaller place means they rose, shown
            // by an up arrow in the confirm colour. An unchanged place shows a minus with no
            // colourise set.
            if (entry.place > entry.oldPlace)
            {
                this.actionIcon.Image = GFXLibrary.TouchArrowDown;
                this.actionIcon.Colorise = AssetLoader.styleManager.ButtonCancelColor();
            }
            else if (entry.place < entry.oldPlace)
            {
                this.actionIcon.Image = GFXLibrary.TouchArrowUp;
                this.actionIcon.Colorise = AssetLoader.styleManager.ButtonConfirmColor();
            }
            else
            {
                this.actionIcon.Image = GFXLibrary.TouchMinus;
            }
            
            actionIcon.Size = InterfaceMgr.IconSize;

            updateRank(entry);
            // The movement number is drawn inside the action icon, anchored bottom-centre and
            // offset down by one border.
            actionIcon.addControl(rankLabel);
            rankLabel.Position = new Point(0, InterfaceMgr.border);

        }

        private void createText(LeaderBoardEntryData entry, int category,WorldData worldData)
        {
            // The text has two lines: "standing name", then the entry's value formatted as a score
            // for the given category.
            String LeaderBoardItemText = entry.standing + " " + entry.name;

            LeaderBoardItemText += "\n\r" + GameEngine.Instance.World.GetLeaderboardCategoryScore(category, entry.value, worldData);
            this.Text = LeaderBoardItemText;
        }

        private void createShield(LeaderBoardEntryData entry)
        {
            // If the SVG library failed to import, the generic player image is used. A
            // NullReferenceException while building the shield falls back to the same image.
            if (Kingdoms.Unity.SVG.AmanithSVG.DLLImportFailed == true)
            {
                this.icon.Image = GFXLibrary.TouchPlayer;
            }
            else
            {
                try
                {
                    // The shield is requested at 144×160. Its image is then drawn through a shield
                    // material whose main texture is set to the image's texture.
                    ShieldImage shieldImage = GameEngine.Instance.World.getWorldShieldOrBlank(entry.entryID, 144, 160); 

                    if (shieldImage != null)
                    {
                        icon.Image = shieldImage;
                        icon.Size = new Size(shieldImage.type.Width, shieldImage.type.Height);
                        icon.ExtraInfo = shieldImage;
                        UnityEngine.Material usedMat;
                        usedMat = Stronghold.ShieldClient.Shield.getMaterial(shieldImage.type.Width, shieldImage.type.Height);
                        usedMat.mainTexture = icon.Image.UnityTexture2D;
                        icon.CustomMaterial = usedMat;
                    }
                }
                catch (NullReferenceException)
                {
                    icon.Image = GFXLibrary.TouchPlayer;
                }
            }
            // Whichever path ran, the icon ends at the standard icon size, which replaces the
            // shield's own size set above.
            icon.Size = InterfaceMgr.IconSize;
        }

        private void getSelfRankingText(LeaderBoardSelfRankings entry, WorldData worldData)
        {

            // The first line is the category title, "Ranked" and the place, formatted with the
            // game's number format. The second line is the category score.
            String catName = StatsPanel.getCategoryTitle(entry.category) + " - " + SK.Text("Stats_Ranked", "Ranked") + " " + entry.place.ToString("N", GameEngine.NFI);

            catName += "\n\r"+GameEngine.Instance.World.GetLeaderboardCategoryScore(entry.category, entry.value,worldData);

            this.Text = catName;

        }

        private void updateRank(LeaderBoardSelfRankings entry)
        {
            // For example, old place 12 and new place 9 give "+3". Old 9 and new 12 give "-3", and
            // an unchanged place gives "0".
            int mov = entry.oldPlace - entry.place;
            rankLabel.Size = this.actionIcon.Size;
            rankLabel.Alignment = CSD_Text_Alignment.BOTTOM_CENTER;
            rankLabel.Color = AssetLoader.styleManager.LightTextColor();


            if (mov > 0)
            {
                rankLabel.Text = "+" + mov;
            }
            else
            {
                rankLabel.Text = mov.ToString();
            }
        }


        public override Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                base.Size = value;
                icon.centerVertically(InterfaceMgr.padding);
                actionIcon.centerVertically(Width - actionIcon.Width - InterfaceMgr.padding);
                // The label fills the gap between the two icons, padding is then subtracted, and
                // it is centred vertically just right of the icon.
                label.Size = new Size(actionIcon.Rectangle.Left - icon.Rectangle.Right, Height);
                label.subtractPadding();
                label.centerVertically(icon.Rectangle.Right + InterfaceMgr.padding);
            }
        }



    }
}
