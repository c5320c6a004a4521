/*
 * Shows who won a parish-style election report: the title reads the elected user followed by the
 * localised "Is Elected For", and a wide circle with the capital tab icon names the capital
 * village, extended by a region name for some report types. No button is added.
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
    class TouchReportParishElectionLayout : TouchReportLayout
    {
        public TouchReportParishElectionLayout(ParsedReportDataTypes.ParsedParishElectionReport report)
            : base(report)
        {
            // Starts seven minimum-button widths wide and two tall; the circle is placed below
            // that height.
            this.Size = new Size(InterfaceMgr.minButtonSize.Width * 7, InterfaceMgr.minButtonSize.Width * 2);
            setTitle(report.electedUser + " " + SK.Text("Reports_Is_Elected_For", "Is Elected For"));


            string name = GameEngine.Instance.World.getVillageName(report.capitalVillageID);
            // Report type 53 appends the county, 74 the province and 75 the country containing the
            // capital village, each on a new line; any other type shows the village name alone.
            switch (report.reportType)
            {
                case 53:
                    name += "\n\r" + GameEngine.Instance.World.getCountyName(GameEngine.Instance.World.getCountyFromVillageID(report.capitalVillageID));
                    break;
                case 74:
                    name += "\n\r" + GameEngine.Instance.World.getProvinceName(GameEngine.Instance.World.getProvinceFromVillageID(report.capitalVillageID));
                    break;
                case 75:
                    name += "\n\r" + GameEngine.Instance.World.getCountryName(GameEngine.Instance.World.getCountryFromVillageID(report.capitalVillageID));
                    break;
            }

            CustomSelfDrawPanel.CSDButton resourceDisplay = new CustomSelfDrawPanel.CSDButton();
           
            resourceDisplay.SetAsWideResourceCircle(InterfaceMgr.minButtonSize.Width * 3, GFXLibrary.tab_capital_normal);
            resourceDisplay.Text.Text = name;
            addControl(resourceDisplay);
            resourceDisplay.centerHorizontally(Height + InterfaceMgr.padding);
            // Height becomes the circle's bottom with no trailing padding.
            Height = resourceDisplay.Rectangle.Bottom;
        }
    }

}
