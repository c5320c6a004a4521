/*
 * Lays out a vassalage report: a fixed title, a body sentence built from the source, the
 * relationship change and the target, and a journey line when both villages are known. Which
 * button appears depends on the user's villages: if the target village is theirs, vassal data is
 * loaded and the callback adds Accept for a matching pending request or Vassals otherwise; if only
 * the report's player village is theirs, Vassals is added at once. The stored village IDs and
 * request feed the button handlers.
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
    class TouchReportVassalLayout : TouchReportLayout
    {
        /// <summary>
        /// Copied from the report before vassal loading starts, so the callback and handlers can
        /// match against them.
        /// </summary>
        int targetVillageID;
        int sourceVillageID;
        /// <summary>
        /// The request found by loadVassalInfoCallback; set only when a match exists, which is also
        /// the only case that adds the Accept button leading to confirmOffer.
        /// </summary>
        VassalRequestInfo requestInfo;

        public TouchReportVassalLayout(ParsedReportDataTypes.ParsedVassalReport report)
            : base(report)
        {
            this.Size = new Size(InterfaceMgr.minButtonSize.Width * 7, InterfaceMgr.minButtonSize.Width * 5);


            // e.g. fromUser U with fromVillage 0 gives "U "; with a positive village it gives "U
            // (village name)".
            string sourceString = string.Empty;
            if (report.fromUser != null && report.fromUser.Length > 0)
            {
                sourceString += report.fromUser + " ";
            }
            if (report.fromVillage > 0)
            {
                sourceString += "(" + GameEngine.Instance.World.getVillageName(report.fromVillage) + ")";
            }

            setTitle(SK.Text("TOUCH_Z_VassalageMenu", "Vassalage"));

            //Line 2 - The vassalage context
            CSDLabel info = CSDLabel.BodyText();
            info.Size = this.Size;
            info.Alignment = CSD_Text_Alignment.TOP_LEFT;
            string infoString = sourceString + " ";

            if (report.relationShipChange.Length > 0)
            {
                infoString += report.relationShipChange + " ";
            }
            if (report.toUser.Length > 0)
            {
                infoString += report.toUser + " ";
            }
            if (report.toVillage > 0)
            {
                infoString += "(" + GameEngine.Instance.World.getVillageName(report.toVillage) + ")";
            }

            info.Text = infoString;

            info.Height = info.TextSize.Height;
            info.Position = new Point(0, Height + InterfaceMgr.padding);

            addControl(info);

            this.Height = info.Rectangle.Bottom;

            // Needs both IDs positive; otherwise no journey line is drawn and Height stays at the
            // label's bottom.
            if (report.fromVillage > 0 && report.toVillage > 0)
            {
                JourneyIndicator villageLink = new JourneyIndicator(report.fromVillage, report.toVillage, JourneyIndicator.style.HORIZONTAL, InterfaceMgr.minButtonSize.Width * 6 + InterfaceMgr.padding);
                addControl(villageLink);
                villageLink.centerHorizontally(Height + InterfaceMgr.padding);
                Height = villageLink.Rectangle.Bottom + InterfaceMgr.padding;
            }

            this.targetVillageID = report.toVillage;
            this.sourceVillageID = report.fromVillage;

            // With neither village owned by the user no button is added.
            if (GameEngine.Instance.World.isUserVillage(report.toVillage))
            {
                GameEngine.Instance.vassalsManager.LoadVassals(report.toVillage, loadVassalInfoCallback);
            }
            else if (GameEngine.Instance.World.isUserVillage(report.playerVillage))
            {
                addButtonAlt(SK.Text("GENERIC_Vassals", "Vassals"), openVassals);
            }

        }

        void loadVassalInfoCallback()
        {
            VassalRequestInfo[] requests = GameEngine.Instance.vassalsManager.GetRequestsSentToYou();

            bool foundRequest = false;
            // Takes the first request whose requester is the report's source village and whose
            // vassal is its target.
            foreach (VassalRequestInfo r in requests)
            {
                if (r.requesterVillageID == this.sourceVillageID && r.vassalVillageID == this.targetVillageID)
                {
                    foundRequest = true;
                    this.requestInfo = r;
                    break;
                }
            }

            // Adds the button to the parent popup, so the cast requires this layout to be inside a
            // TouchPopup by the time the callback runs.
            TouchPopup p = (TouchPopup)parent;
            if (foundRequest)
            {
                p.AddButtonAlt(confirmOffer, SK.Text("GENERIC_Accept", "Accept"));
            }
            else
            {
                p.AddButtonAlt(openVassals, SK.Text("GENERIC_Vassals", "Vassals"));
            }
        }

        void openVassals()
        {
            // Prefers the source village when it belongs to the user, else opens the target
            // village's vassal popup.
            if (GameEngine.Instance.World.isUserVillage(this.sourceVillageID))
            {
                InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_VassalPopup(this.sourceVillageID));
            }
            else
            {
                InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_VassalPopup(this.targetVillageID));
            }
        }

        void confirmOffer()
        {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateReversible(new ScreenState_VassalInvitePopup(this.requestInfo, false));
        }
    }
}
