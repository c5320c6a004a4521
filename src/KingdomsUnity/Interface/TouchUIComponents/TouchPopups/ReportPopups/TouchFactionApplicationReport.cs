/*
 * Shows the subject of a faction application report as one wide circular label, holding either the
 * faction's name or the other user's name, stacked under the content the base layout already
 * placed.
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
    class TouchFactionApplicationReport : TouchReportLayout
    {

        public TouchFactionApplicationReport(ParsedReportDataTypes.ParsedFactionApplicationReport report)
            : base(report)
        {
            CustomSelfDrawPanel.CSDButton resourceDisplay = new CustomSelfDrawPanel.CSDButton();

            resourceDisplay.SetAsWideCircle(InterfaceMgr.minButtonSize.Width * 3);

            string buttonText = string.Empty;
            if (report.faction != null)
            {
                buttonText = report.faction.factionName;
            }
            // When both are present, the other user's name replaces the faction name because this
            // check runs second.
            if (report.otherUser != null)
            {
                buttonText = report.otherUser;
            }

            // With neither value set the string stays empty, no label is added and Height is left
            // unchanged.
            if (buttonText.Length > 0)
            {
                resourceDisplay.Text.Text = buttonText;
                addControl(resourceDisplay);
                resourceDisplay.centerHorizontally(Height);
                Height = resourceDisplay.Rectangle.Bottom;
            }
        }

    }
   
}
