/*
 * Lays out a monk action report: a title built from the acting user, the verb and the target, a
 * horizontal journey line between the two villages stamped with the report time, and a grouped row
 * holding the monk ability circle with its effect text and, when honour was earned, an honour
 * circle.
 */
using CommonTypes;
using Kingdoms;
using System.Drawing;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.ComponentSections.Reports.ReportTypes;
using KingdomsUnity.Interface.TouchUIComponents.OtherWidgets;
using static Kingdoms.CustomSelfDrawPanel;
using AssetLoading;

namespace KingdomsUnity.Interface.TouchUIComponents.TouchPopups.ReportPopups
{
    class TouchReportReligiousLayout : TouchReportLayout
    {
        public TouchReportReligiousLayout(ParsedReportDataTypes.ParsedReligiousReport report)
            : base(report)
        {
            // Height is five minimum-button heights less two paddings.
            Size = new Size(InterfaceMgr.minButtonSize.Width * 8, InterfaceMgr.minButtonSize.Height * 5 - InterfaceMgr.padding - InterfaceMgr.padding);


            string title = report.fromUser + " " + report.verb;
            // A parish target is named by its village; otherwise the target user's name is used,
            // e.g. fromUser U, verb V and toUser T give "U V T".
            if (report.targetIsParish)
            {
                title += " " + GameEngine.Instance.World.getVillageName(report.toVillage);
            }
            else
            {
                title += " " + report.toUser;
            }
            setTitle(title);


            JourneyIndicator journeyIndicator = new JourneyIndicator(report.fromVillage, report.toVillage, JourneyIndicator.style.HORIZONTAL, (int)(InterfaceMgr.minButtonSize.Width * 6 + InterfaceMgr.padding));
            addControl(journeyIndicator);
            journeyIndicator.centerHorizontally(Height + InterfaceMgr.padding);
            journeyIndicator.SetDate(report.ReturnData.reportTime);

            CSDControl g = new CustomSelfDrawPanel.CSDControl();

            CustomSelfDrawPanel.CSDButton button = new CustomSelfDrawPanel.CSDButton();
            button.SetAsWideResourceCircle(InterfaceMgr.minButtonSize.Width * 3, GFXLibrary.GetMonkAbilityIcon(report.monkCommand));
            button.Text.Text = report.effect;
            g.addControl(button);
            g.Width = button.Rectangle.Right;
            g.Height = button.Rectangle.Bottom;

            // Only positive honour shows the circle; 0 leaves it out.
            if (report.honour > 0)
            {
                 TouchResourceCircle honour = new TouchResourceCircle(GameResource.HONOUR);
                honour.ShowCustom(VillageMap.createShortQuantityString(report.honour), AssetLoader.styleManager.DarkTextColor());
                honour.X = g.Width;
                g.addControl(honour);
                g.Width = honour.Rectangle.Right;
            }
            addControl(g);

            // Positioned from the journey line's bottom directly, because Height was not advanced
            // after adding the line.
            g.centerHorizontally(journeyIndicator.Rectangle.Bottom + InterfaceMgr.padding);
            Height = g.Rectangle.Bottom;
        }
    }
}
