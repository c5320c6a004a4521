/*
 * Lays out a trade report: a horizontal journey line between the source and destination villages
 * dated with the report time, and below it a resource circle giving the traded resource and a
 * shortened quantity. No buttons are added.
 */
using CommonTypes;
using Kingdoms;
using System.Drawing;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.ComponentSections.Reports.ReportTypes;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using AssetLoading;

namespace KingdomsUnity.Interface.TouchUIComponents.TouchPopups.ReportPopups
{
    class TouchReportTradeLayout : TouchReportLayout
    {
        public TouchReportTradeLayout(ParsedReportDataTypes.ParsedTradeReport report)
            : base(report)
        {
            Size = new Size(InterfaceMgr.minButtonSize.Width * 7, InterfaceMgr.minButtonSize.Width * 5);

            JourneyIndicator journeyIndicator = new JourneyIndicator(report.fromVillage, report.toVillage, JourneyIndicator.style.HORIZONTAL, (int)(InterfaceMgr.minButtonSize.Width * 6 + InterfaceMgr.padding));
            addControl(journeyIndicator);
            journeyIndicator.centerHorizontally(Height + InterfaceMgr.padding);
            journeyIndicator.SetDate(report.ReturnData.reportTime);

            TouchResourceCircle resourceDisplay = new TouchResourceCircle(report.resource);
            // The amount is drawn in the style's dark text colour through the shortened quantity
            // formatter.
            resourceDisplay.ShowCustom(VillageMap.createShortQuantityString(report.amount), AssetLoader.styleManager.DarkTextColor());
            addControl(resourceDisplay);
            // Placed from the journey line's bottom directly, since Height is not advanced after
            // adding the line.
            resourceDisplay.centerHorizontally(journeyIndicator.Rectangle.Bottom + InterfaceMgr.padding);

            Height = resourceDisplay.Rectangle.Bottom + InterfaceMgr.padding;
        }
    }
}
