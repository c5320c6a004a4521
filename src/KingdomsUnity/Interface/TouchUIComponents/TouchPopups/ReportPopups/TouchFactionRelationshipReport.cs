/*
 * Lays out a report about a change between two factions: the source faction's name as the title,
 * the effect text in a body label, a wide circle naming the target faction, and a Politics button
 * that opens the politics screen nested.
 */
using CommonTypes;
using Kingdoms;
using System.Drawing;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.ComponentSections.Reports.ReportTypes;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.Screens.ScreenStates.Popups;

namespace KingdomsUnity.Interface.TouchUIComponents.TouchPopups.ReportPopups
{
    class TouchFactionRelationshipReport : TouchReportLayout
    {

        public TouchFactionRelationshipReport(ParsedReportDataTypes.ParsedFactionRelationshipReport report)
            : base(report)
        {
            // Requires fromFaction and toFaction to be set; both are read without null checks.
            setTitle(report.fromFaction.factionName);

            // The label starts at the full layout size, then its height is cut to the measured
            // text so the next control can sit right under it.
            CSDLabel info = CSDLabel.BodyText();
            info.Size = this.Size;
            info.Text = report.effectText;
            info.Alignment = CSD_Text_Alignment.TOP_LEFT;

            info.Height = info.TextSize.Height;
            info.Position = new Point(0, Height + InterfaceMgr.padding);

            addControl(info);

            this.Height = info.Rectangle.Bottom;

            CustomSelfDrawPanel.CSDButton resourceDisplay = new CustomSelfDrawPanel.CSDButton();

            resourceDisplay.SetAsWideCircle(InterfaceMgr.minButtonSize.Width * 3);
            resourceDisplay.Text.Text = report.toFaction.factionName;
            addControl(resourceDisplay);
            resourceDisplay.centerHorizontally(Height + InterfaceMgr.padding);
            Height = resourceDisplay.Rectangle.Bottom;

            addButton(SK.Text("Touch_Politics", "Politics"), openPolitics);
        }

        void openPolitics()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_Politics());
        }
    }
}
