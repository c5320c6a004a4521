/*
 * Shows the reason a village was lost in a single wide circle centred under the base content;
 * Height ends at the circle's bottom with no trailing padding and no button is added.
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
    class TouchReportVillageLostLayout : TouchReportLayout
    {
        public TouchReportVillageLostLayout(ParsedReportDataTypes.ParsedVillageLostReport report)
            : base(report)
        {
            // The circle is placed one padding below this starting height of five minimum-button
            // widths.
            this.Size = new Size(InterfaceMgr.minButtonSize.Width * 7, InterfaceMgr.minButtonSize.Width * 5);

            CustomSelfDrawPanel.CSDButton attacker = new CustomSelfDrawPanel.CSDButton();
            attacker.SetAsWideCircle(InterfaceMgr.minButtonSize.Width * 3);
            attacker.Text.Text = report.reason;
            addControl(attacker);
            attacker.centerHorizontally(Height + InterfaceMgr.padding);

            Height = attacker.Rectangle.Bottom;

        }
    }
}
