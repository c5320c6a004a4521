/*
 * Shows the researched item from a research report in its touch widget, centred under the base
 * content, with a Research button that opens the research screen as a nested state.
 */
using CommonTypes;
using Kingdoms;
using System.Drawing;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.ComponentSections.Reports.ReportTypes;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;

namespace KingdomsUnity.Interface.TouchUIComponents.TouchPopups.ReportPopups
{
    class TouchReportResearchLayout : TouchReportLayout
    {
        public TouchReportResearchLayout(ParsedReportDataTypes.ParsedResearchReport report)
            : base(report)
        {
            // The item is placed one padding below this starting height of five minimum-button
            // widths.
            Size = new Size(InterfaceMgr.minButtonSize.Width * 7, InterfaceMgr.minButtonSize.Width * 5);

            TouchResearchItem item = new TouchResearchItem(report.research);
            addControl(item);
            item.centerHorizontally(Height + InterfaceMgr.padding);
            // Height ends one padding below the item.
            Height = item.Rectangle.Bottom + InterfaceMgr.padding;

            addButton(SK.Text("GENERIC_Research", "Research"), openResearch);
        }

        void openResearch()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_Research(0));
        }
    }
}
