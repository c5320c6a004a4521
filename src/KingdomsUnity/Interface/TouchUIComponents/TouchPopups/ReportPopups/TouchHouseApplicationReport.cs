/*
 * Lays out a house application report: the faction name as title when known, the report's verb in
 * a body label, a wide circle reading the localised word for house followed by the house ID, and a
 * Politics button.
 */
using CommonTypes;
using Kingdoms;
using System.Drawing;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.ComponentSections.Reports.ReportTypes;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.TouchUIComponents.TouchPopups.ReportPopups
{
    class TouchHouseApplicationReport : TouchReportLayout
    {

        public TouchHouseApplicationReport(ParsedReportDataTypes.ParsedHouseApplicationReport report)
            : base(report)
        {
            // Without a faction no title is set here, and the rest of the layout still follows.
            if (report.faction != null)
            {
                setTitle(report.faction.factionName);
            }

            CSDLabel info = CSDLabel.BodyText();
            info.Size = this.Size;
            info.Text = report.verb;
            info.Alignment = CSD_Text_Alignment.TOP_LEFT;

            info.Height = info.TextSize.Height;
            // Placed one padding below the current height, which then grows to the label's bottom
            // so the circle stacks beneath it.
            info.Position = new Point(0, Height + InterfaceMgr.padding);

            addControl(info);

            this.Height = info.Rectangle.Bottom;

            CustomSelfDrawPanel.CSDButton resourceDisplay = new CustomSelfDrawPanel.CSDButton();

            resourceDisplay.SetAsWideCircle(InterfaceMgr.minButtonSize.Width * 3);
            // For example houseID 4 gives the localised house word followed by " 4".
            resourceDisplay.Text.Text = SK.Text("STATS_CATEGORY_TITLE_HOUSE", "House") + " " + report.houseID;
            addControl(resourceDisplay);
            resourceDisplay.centerHorizontally(Height + InterfaceMgr.padding);
            Height = resourceDisplay.Rectangle.Bottom;

            addButton(CommonTypes.SK.Text("Touch_Politics", "Politics"), openPolitics);
        }

        void openPolitics()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_Politics());
        }
    }

}
