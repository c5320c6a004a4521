/*
 * Lays out a faction invite report: the report's effect text as the title, one wide circular label
 * naming the most specific party available, and an Accept button when the report carries a
 * faction. Accepting goes through the faction manager, whose response closes the menu whatever the
 * outcome.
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
    class TouchFactionInviteReport : TouchReportLayout
    {
        /// <summary>
        /// Faction to accept; stays 0 when the report has no faction, which also keeps the Accept
        /// button hidden.
        /// </summary>
        int m_factionID;

        public TouchFactionInviteReport(ParsedReportDataTypes.ParsedFactionInviteReport report)
            : base(report)
        {
            setTitle(report.effectString);

            CustomSelfDrawPanel.CSDButton resourceDisplay = new CustomSelfDrawPanel.CSDButton();

            resourceDisplay.SetAsWideCircle(InterfaceMgr.minButtonSize.Width * 3);

            string buttonText = string.Empty;
            if (report.faction != null)
            {
                this.m_factionID = report.faction.factionID;
                buttonText = report.faction.factionName;
            }
            // Later checks win: affected user over leader name over faction name, so a report with
            // all three shows the affected user.
            if (report.leaderName != null && report.leaderName != string.Empty)
            {
                buttonText = report.leaderName;
            }
            if (report.affectedUser != null && report.affectedUser != string.Empty)
            {
                buttonText = report.affectedUser;
            }

            if (buttonText.Length > 0)
            {
                resourceDisplay.Text.Text = buttonText;
                addControl(resourceDisplay);
                resourceDisplay.centerHorizontally(Height);
                Height = resourceDisplay.Rectangle.Bottom;
            }

            // Only a positive ID adds the button, so acceptOffer never runs with the default 0.
            if (this.m_factionID > 0)
            {

                addButton(SK.Text("GENERIC_Accept", "Accept"), acceptOffer);
            }
        }
        void openInvite()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_FactionInvitePopup(this.m_factionID));
        }

        void acceptOffer()
        {
            GameEngine.Instance.factionManager.acceptClicked(this.m_factionID, gotResponse);
        }

        /// <summary>
        /// The success flag is ignored; the menu is closed either way.
        /// </summary>
        void gotResponse(bool success)
        {
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }
    }
}
