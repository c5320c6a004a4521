/*
 * Builds the body of an achievement report: a wide circle showing the achievement name and rank,
 * with a shield whose tier is derived from the high bits of the achievement ID, plus an honour
 * circle when the report carries honour. These sit in one holder that is centred as a group, and a
 * button opens the current user's achievements screen.
 */
using CommonTypes;
using Kingdoms;
using System.Drawing;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.ComponentSections.Reports.ReportTypes;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using static Kingdoms.CustomSelfDrawPanel;
using AssetLoading;

namespace KingdomsUnity.Interface.TouchUIComponents.TouchPopups.ReportPopups
{
    class TouchReportAchievementLayout : TouchReportLayout
    {
        public TouchReportAchievementLayout(ParsedReportDataTypes.ParsedAchievementReport report)
            : base(report)
        {
            Size = new Size(InterfaceMgr.minButtonSize.Width * 7, InterfaceMgr.minButtonSize.Width * 5);

            // Grows to wrap the button and, if present, the honour circle so both can be centred
            // together.
            CSDControl holder = new CSDControl();

            CSDImage shield = new CSDImage();
            shield.Image = GFXLibrary.shield_achievements[getAchievementRank(report.achievementID)];
            shield.Size = InterfaceMgr.IconSize;
            // Centres the icon inside a minimum-button-sized square at the circle's left edge.
            shield.Position = new Point(InterfaceMgr.minButtonSize.Width / 2 - shield.Width / 2, InterfaceMgr.minButtonSize.Height / 2 - shield.Height / 2);

            CustomSelfDrawPanel.CSDButton achievementButton = new CustomSelfDrawPanel.CSDButton();
            achievementButton.SetAsWideResourceCircle(InterfaceMgr.minButtonSize.Width * 3, BaseImage.Blank);
            achievementButton.Text.Text = report.achievement + "\n\r(" + report.rank + ")";

            achievementButton.addControl(shield);

            holder.addControl(achievementButton);

            holder.Width = achievementButton.Rectangle.Right;
            holder.Height = achievementButton.Rectangle.Bottom;

            // Any honour of 0 or more is shown, including 0; only -1 or below leaves the circle
            // out.
            if (report.honour > -1)
            {
                TouchResourceCircle honour = new TouchResourceCircle(GameResource.HONOUR);
                honour.ShowCustom(VillageMap.createShortQuantityString(report.honour), AssetLoader.styleManager.DarkTextColor());
                holder.addControl(honour);
                // Placed one padding right of the holder's current right edge, after which the
                // holder widens to include it.
                honour.Position = new Point(holder.Rectangle.Right + InterfaceMgr.padding, 0);
                holder.Width = honour.Rectangle.Right;
            }
            addControl(holder);
            holder.centerHorizontally(Height + InterfaceMgr.padding);
            Height = holder.Rectangle.Bottom + InterfaceMgr.padding;

            addButton(SK.Text("GENERIC_Achievements", "Achievements"), viewAchievements);
        }

        /// <summary>
        /// Keeps bits 28 to 30 of the ID; e.g. 0x2000001A masks to 0x20000000 and gives rank 2. A
        /// masked value with no case, such as 0 or 0x30000000, gives rank 0, which indexes the
        /// first shield image.
        /// </summary>
        int getAchievementRank(int raw_achievementID)
        {
            int rank = 0;
            switch (raw_achievementID & 0x70000000)
            {
                case 0x10000000: rank = 1; break;
                case 0x20000000: rank = 2; break;
                case 0x40000000: rank = 3; break;
                case 0x50000000: rank = 4; break;
                case 0x60000000: rank = 5; break;
                case 0x70000000: rank = 6; break;
                default: rank = 0; break;
            }
            return rank;
        }

        void viewAchievements()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_UserAchievements(RemoteServices.Instance.UserID));
        }
    }
}
