/*
 * Shows a glory activity report: the title is set to the other user's name when that name is not
 * empty, then the activity text, then a glory points circle centred below it. For report types 134
 * and 135, it adds a View Target button that opens the map at the report's royal tower village.
 */
using System.Drawing;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.ComponentSections.Reports.ReportTypes;
using KingdomsUnity.Interface.Screens.ScreenStates.World;

namespace KingdomsUnity.Interface.TouchUIComponents.TouchPopups.ReportPopups
{
    class TouchGloryActivityReport : TouchReportLayout
    {
        /// <summary>
        /// Set only for report types 134 and 135, and read by findOnMap.
        /// </summary>
        int targetId = 0;

        public TouchGloryActivityReport(ParsedReportDataTypes.ParsedGloryActivityReport report): base(report){
            var otherUser = report.OtherUser;
            if (otherUser != string.Empty)
            {
                setTitle(report.OtherUser);
            }
            
            var description = CSDLabel.BodyText();
            description.Size = this.Size;
            description.Text = report.activityDescription;
            description.Alignment = CSD_Text_Alignment.TOP_LEFT;
            description.Height = description.TextSize.Height;
            // Placed under the header at the popup's current Height.
            description.Position = new Point(0, this.Height + InterfaceMgr.padding);
            this.addControl(description);

            // Height grows after each control, so the next one is placed below it and the popup
            // ends at the resource circle.
            this.Height = description.Rectangle.Bottom + InterfaceMgr.padding;
            var resource = new TouchResourceCircle(GameResource.GLORY_POINTS);
            resource.ShowCustom(report.amount.ToString());
            this.addControl(resource);
            resource.centerHorizontally(Height);
            Height = resource.Rectangle.Bottom;

            if(report.reportType == 134 || report.reportType == 135) {
                targetId = report.royalTowerVillageID;
                this.addButton(SK.Text("Reports_View_Target", "View Target"), findOnMap);
            }

        }

        private void findOnMap() {
            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_FindOnMap(targetId));
        }
    }

}
