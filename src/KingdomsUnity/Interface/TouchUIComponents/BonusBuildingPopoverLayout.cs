/*
 * Lays out village building popovers that list numeric bonuses and penalties. Each one is a
 * caption above a rounded dark panel holding an icon and a signed value. The abstract base
 * supplies addBonus and addPenalty, which stack rows downward: each reads the current Height and
 * then grows it to the new row's bottom, so rows appear in the order a subclass calls them.
 * EntertainmentBuildingPopoverLayout adds one popularity row whose value depends on the building's
 * distance from the town centre.
 */
using System.Drawing;
using Kingdoms;
using AssetLoading;
using CommonTypes;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.TouchUIComponents
{
    public abstract class BonusBuildingPopoverLayout : VillageBuildingPopoverLayout
    {
        /// <summary>
        /// Computed once when the class is initialised, as one and a half times the minimum button
        /// height, and shared by every bonus and penalty panel.
        /// </summary>
        static int BonusPanelHeight = (int)(InterfaceMgr.minButtonSize.Height * 1.5f);

        public BonusBuildingPopoverLayout(VillageMapBuilding building) : base(building) { }

        protected void addBonus(string descr, int value, BaseImage icon)
        {
            CSDLabel bonusDescr = CSDLabel.LabelText();
            bonusDescr.Text = descr;
            bonusDescr.Size = new Size(Width, bonusDescr.TextSize.Height);
            bonusDescr.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            bonusDescr.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize(), FontStyle.Regular);
            // Placing the caption at the current Height plus padding is what lets repeated calls
            // stack. The panel follows a border below the caption, and Height is reset to the
            // panel's bottom at the end.
            bonusDescr.Position = new Point(0, Height + InterfaceMgr.padding);
            addControl(bonusDescr);

            CSDExtendingPanel bonusPanel = new CSDExtendingPanel();
            bonusPanel.Size = new Size(ButtonWidth, BonusPanelHeight);
            bonusPanel.SetColor(AssetLoader.styleManager.DarkTextColor());
            bonusPanel.CreateRounded();
            addControl(bonusPanel);
            bonusPanel.centerHorizontally(bonusDescr.Rectangle.Bottom + InterfaceMgr.border);

            CSDImage bonusIcon = new CSDImage();
            bonusIcon.Image = icon;
            // The icon is square at 80% of the panel height and sits against the panel's right
            // side, inset by the border.
            bonusIcon.Size = new Size((int)(bonusPanel.Height * 0.8f), (int)(bonusPanel.Height * 0.8f));
            bonusPanel.addControl(bonusIcon);
            bonusIcon.centerVertically(bonusPanel.Width - bonusIcon.Width - InterfaceMgr.border);

            CSDLabel bonusTextValue = CSDLabel.HeaderText();
            bonusTextValue.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            bonusTextValue.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.HeaderTextSize(), FontStyle.Regular);
            // Positive values use the confirm colour and zero is shown in grey, both with a
            // leading plus sign, so 3 becomes "+ 3".
            if (value > 0)
            {
                bonusTextValue.SetColor(AssetLoader.styleManager.ButtonConfirmColor());
                bonusTextValue.Text = "+ " + value;
            }
            else if (value == 0)
            {
                bonusTextValue.SetColor(Color.FromArgb(128, 128, 128));
                bonusTextValue.Text = "+ " + value;
            }
            // The value label covers the panel's full height and the width not taken by the icon,
            // and centres its text within that area.
            bonusTextValue.Size = new Size(bonusPanel.Width - bonusIcon.Width, bonusPanel.Height);
            bonusPanel.addControl(bonusTextValue);

            Height = bonusPanel.Rectangle.Bottom;
        }

        protected void addPenalty(string descr, int value, BaseImage icon)
        {
            // The magnitude is taken so that the sign comes only from the "- " prefix below. A
            // penalty of -5 and one of 5 both show as "- 5" in the cancel colour.
            value = value < 0 ? value *-1 : value;            
                
            CSDLabel bonusDescr = CSDLabel.LabelText();
            bonusDescr.Text = descr;
            bonusDescr.Size = new Size(Width, bonusDescr.TextSize.Height);
            bonusDescr.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            bonusDescr.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.LabelTextSize(), FontStyle.Regular);
            bonusDescr.Position = new Point(0, Height + InterfaceMgr.padding);
            addControl(bonusDescr);

            CSDExtendingPanel bonusPanel = new CSDExtendingPanel();
            bonusPanel.Size = new Size(ButtonWidth, BonusPanelHeight);
            bonusPanel.SetColor(AssetLoader.styleManager.DarkTextColor());
            bonusPanel.CreateRounded();
            addControl(bonusPanel);
            bonusPanel.centerHorizontally(bonusDescr.Rectangle.Bottom + InterfaceMgr.border);

            CSDImage bonusIcon = new CSDImage();
            bonusIcon.Image = icon;
            bonusIcon.Size = new Size((int)(bonusPanel.Height * 0.8f), (int)(bonusPanel.Height * 0.8f));
            bonusPanel.addControl(bonusIcon);
            bonusIcon.centerVertically(bonusPanel.Width - bonusIcon.Width - InterfaceMgr.border);

            CSDLabel bonusTextValue = CSDLabel.HeaderText();
            bonusTextValue.Alignment = CSD_Text_Alignment.CENTER_CENTER;
            bonusTextValue.Font = FontManager.GetFont("Arial", AssetLoader.styleManager.HeaderTextSize(), FontStyle.Regular);
            bonusTextValue.SetColor(AssetLoader.styleManager.ButtonCancelColor());
            bonusTextValue.Text = "- " + value;

            bonusTextValue.Size = new Size(bonusPanel.Width - bonusIcon.Width, bonusPanel.Height);
            bonusPanel.addControl(bonusTextValue);

            // As in addBonus, growing Height to the panel bottom makes the next row start beneath
            // this one.
            Height = bonusPanel.Rectangle.Bottom;
        }
    }

    public class EntertainmentBuildingPopoverLayout : BonusBuildingPopoverLayout
    {
        public EntertainmentBuildingPopoverLayout(VillageMapBuilding building)
            : base(building)
        {
            addBonus(SK.Text("VillageMapPanel_Popularity_Bonus", "Popularity Bonus"), getPopularity(building), GFXLibrary.overview_popularity);            
        }

        private int getPopularity(VillageMapBuilding building)
        {
            //Calculate the popularity bonus of this building
            VillageMap village = GameEngine.Instance.Village;
            // Without a town centre there is no distance to measure, so the bonus is reported as
            // 0.
            VillageMapBuilding townCenter = village.findBuildingType((int)BuildingType.TOWN_CENTER);
            if (townCenter == null)
                return 0;

            // The popularity value comes from the world data's table for the map distance between
            // the town centre and this building.
            int dist = VillageBuildingsData.getMapDistance(townCenter.buildingLocation, building.buildingLocation);

            int popularity = VillageBuildingsData.getBuildingPopularityBasedOnDistance(GameEngine.Instance.LocalWorldData, dist);
            return popularity;
        }
    }
}
