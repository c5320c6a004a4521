/*
 * Shows a village charter report: a centred label with the failure reason when one is given, and a
 * Find on map button that zooms the world map to the report's target village when that ID is
 * positive.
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
    class TouchReportVillageCharterLayout : TouchReportLayout
    {
        /// <summary>
        /// Stays 0 unless the report has a positive target, which is also the only case where the
        /// button calling findOnMap exists.
        /// </summary>
        int targetVillage = 0;
        public TouchReportVillageCharterLayout(ParsedReportDataTypes.ParsedVillageCharterReport report)
            : base(report)
        {
            this.Size = new Size(InterfaceMgr.minButtonSize.Width * 7, InterfaceMgr.minButtonSize.Width * 4);

            if (!string.IsNullOrEmpty(report.failureReason))
            {
                CSDLabel startLabel = CSDLabel.LabelText();
                // Uses a fixed offset of 100 scaled units rather than the current Height, and
                // Height is not grown to include the label.
                startLabel.Position = new Point(0 * InterfaceMgr.UIScale, 100 * InterfaceMgr.UIScale);
                startLabel.Size = new Size(this.Width, 30 * InterfaceMgr.UIScale);
                startLabel.Alignment = CSD_Text_Alignment.TOP_CENTER;
                startLabel.Text = report.failureReason;
                addControl(startLabel);
            }

            if (report.targetVillage > 0)
            {
                addButtonAlt(SK.Text("MarketTradeScreen_Find_On_Map", "Find on map"), findOnMap);
                this.targetVillage = report.targetVillage;
            }
        }

        void findOnMap()
        {
            GameEngine.Instance.World.zoomToVillage(this.targetVillage);
        }
    }
}
