/*
 * Shows a reinforcement report in a popup seven button widths wide. It sets one of three titles
 * for report types 17, 19 and 18, and other types keep the base title. Below the starting height
 * it stacks a journey indicator with the report time and a troop counter, each centred, and the
 * popup ends one border below the counter.
 */
using Kingdoms;
using KingdomsUnity.Interface.ComponentSections.Reports.ReportTypes;
using CommonTypes;

namespace KingdomsUnity.Interface.TouchUIComponents.TouchPopups.ReportPopups
{
    class TouchReinforcementReport:TouchReportLayout
	{
        public TouchReinforcementReport(ParsedReportDataTypes.ParsedReinforcementReport report): base(report) {
            // Sets the starting height that the journey is placed under.
            Size = new System.Drawing.Size(InterfaceMgr.minButtonSize.Width * 7, InterfaceMgr.minButtonSize.Width * 5);
            switch (report.reportType)
            {
                case 17:
                    setTitle(SK.Text("TOUCH_Y_ReinforcmentsArrived", "Reinforcements arrived"));
                    break;
                case 19:
                    setTitle(SK.Text("TOUCH_Y_ReinforcmentsRetrieved", "Reinforcements retrieved"));
                    break;
                case 18:
                    setTitle(SK.Text("TOUCH_Y_ReinforcmentsReturned", "Reinforcements returned"));
                    break;
            }
            
            JourneyIndicator journey = new JourneyIndicator(report.sourceVillage, report.targetVillage, JourneyIndicator.style.HORIZONTAL, InterfaceMgr.minButtonSize.Width * 6 + InterfaceMgr.padding);
            this.addControl(journey);
            // centerHorizontally is given the y position, here just below the current height.
            journey.centerHorizontally(this.Height + InterfaceMgr.padding);
            journey.SetDate(report.ReturnData.reportTime);
            
            var counter = new ReportTroopCounter();
            counter.setValues(report.reinforcements, true);
            this.addControl(counter);
            counter.centerHorizontally(journey.Rectangle.Bottom + InterfaceMgr.padding);
            
            // The final height stops one border below the troop counter.
            Height = counter.Rectangle.Bottom + InterfaceMgr.border;
        }
	}
}
