/*
 * Lays out a report about a change between two houses: the title names the source house, a body
 * label gives the effect text, a wide circle names the target house, and a Politics button opens
 * the politics screen nested.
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
    class TouchHouseRelationshipReport : TouchReportLayout
    {
        public TouchHouseRelationshipReport(ParsedReportDataTypes.ParsedHouseRelationshipReport report) : base(report)
        {
            // Both house labels are the localised word for house plus the number, e.g. fromHouse 3
            // gives the word followed by " 3".
            setTitle(SK.Text("STATS_CATEGORY_TITLE_HOUSE", "House") + " " + report.fromHouse);

            CSDLabel info = CSDLabel.BodyText();
            info.Size = this.Size;
            info.Text = report.effectText;
            info.Alignment = CSD_Text_Alignment.TOP_LEFT;

            // Shrinks the label to its measured text height so the circle below is placed directly
            // after the text rather than after the full layout height.
            info.Height = info.TextSize.Height;
            info.Position = new Point(0, Height + InterfaceMgr.padding);

            addControl(info);

            this.Height = info.Rectangle.Bottom;

            CustomSelfDrawPanel.CSDButton resourceDisplay = new CustomSelfDrawPanel.CSDButton();

            resourceDisplay.SetAsWideCircle(InterfaceMgr.minButtonSize.Width * 3);
            resourceDisplay.Text.Text = SK.Text("STATS_CATEGORY_TITLE_HOUSE", "House")  + " " + report.toHouse;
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
