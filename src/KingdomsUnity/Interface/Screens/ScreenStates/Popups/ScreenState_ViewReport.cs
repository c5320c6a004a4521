/*
 * Shows one report in a popup, using the stored report body when there is one and otherwise
 * fetching it from the server. The report is parsed and mapped by its report type to a touch
 * layout. The layout's own buttons are added to the popup unless forward recipients are already
 * chosen, in which case only a Forward button appears. Delete, recipient editing and forwarding
 * act on m_reportID. Recipient editing opens a nested state that shares ReportsManager's ForwardTo
 * list, so choices made there set the button shown the next time a report is opened.
 */
using System;

using CommonTypes;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.TouchUIComponents.TouchPopups.ReportPopups;
using Kingdoms;
using KingdomsUnity.Interface.ComponentSections.Reports;
using KingdomsUnity.Interface.ComponentSections.Reports.ReportTypes;
using static Kingdoms.CustomSelfDrawPanel;


namespace KingdomsUnity.Interface.Screens.ScreenStates.Popups
{
    class ScreenState_ViewReport : ScreenState {
        private long m_reportID;
        private ReportVerticalListItem clickeReportListItem;
        /// <summary>
        /// Time of the last server request from this instance; starting at DateTime.MinValue means
        /// the first request is never held back.
        /// </summary>
        private DateTime lastReportOpenedTime = DateTime.MinValue;
		
		/// <summary>
		/// The sign is dropped so the same positive ID is used for the cache lookup, fetch, delete
		/// and forward.
		/// </summary>
		public ScreenState_ViewReport(long reportID)   {
			m_reportID = Math.Abs(reportID);
		}
		
		public override void EnterState(TouchInterfacePanel panel) {
            panel.popupBgd.Visible = true;
            // Set while the report is open and cleared again in ExitState.
            ignoreDXInput = true;

            // A stored body is rendered at once through the same callback, so cached and fetched
            // reports follow one path.
            if (ReportsManager.instance.storedReportBodies[m_reportID] != null) {
                reportCallback((CommonTypes.GetReport_ReturnType)ReportsManager.instance.storedReportBodies[m_reportID]);
            }
            else {
                DateTime time = DateTime.Now;
                // Requests less than two seconds after this instance's previous request are not
                // sent.
                if ((time - lastReportOpenedTime).TotalSeconds > 2) {
                    lastReportOpenedTime = time;
                    RemoteServices.Instance.set_GetReport_UserCallBack(reportCallback);
                    RemoteServices.Instance.GetReport(m_reportID);
                }
            }
		}
		
		public override void ExitState(TouchInterfacePanel panel) {		
			InterfaceMgr.Instance.getTouchOverlay().HidePopup();
			panel.popupBgd.Visible = false;
            ignoreDXInput = false;
        }

        /// <summary>
        /// Serves both the cache path and the server reply; a successful body is cached under its
        /// own reportID so reopening the report needs no request.
        /// </summary>
        public void reportCallback(CommonTypes.GetReport_ReturnType returnData) {
            if (returnData.Success) {
                ReportsManager.instance.storedReportBodies[returnData.reportID] = returnData;
                ParsedReportDataTypes.ParsedReport parsedReport = ParsedReportDataTypes.parse(returnData);
                TouchReportLayout layout = getlayout(parsedReport, returnData.reportType);
                // The edit-recipients and delete actions are passed to the popup with the layout;
                // the remaining buttons are added below.
                TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetReportPopup(layout, editRecipients, delete, true);

                int numForwards = ReportsManager.instance.ForwardTo.GetRecipients().Length;

                // Example: with three recipients chosen the popup gets one button labelled Forward
                // (3) and none of the layout's buttons.
                if (numForwards > 0) {
                    popup.AddButton(forward, SK.Text("GENERIC_Forward","Forward") + " (" + numForwards + ")");
                }
                else {
                    // Buttons marked Important become primary buttons; all others use the
                    // alternate style.
                    foreach (TouchReportLayout.TouchReportLayoutButton TL in layout.buttonsToAdd) {
                        if (TL.Important) {
                            popup.AddButton(TL.OnClickDelegate, TL.Label);
                        }
                        else {
                            popup.AddButtonAlt(TL.OnClickDelegate, TL.Label);
                        }
                    }
                }
            }
            else if (returnData.m_errorCode == ErrorCodes.ErrorCode.REPORT_DELETED) {
                new MyMessageBoxPopUp().init(SK.Text("ReportsPanel_Been_Deleted", "This Report has been deleted"), SK.Text("ReportsPanel_Report_Error", "Report Error"), 2, null, true, 0, 30);
            }
        }

        /// <summary>
        /// Deletes the report by its ID and then closes the menu.
        /// </summary>
        void delete() {
            InterfaceMgr.Instance.deleteReport(m_reportID);
            InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
        }

        /// <summary>
        /// Opens recipient search as a nested state, editing the shared ForwardTo list in place.
        /// </summary>
        void editRecipients() {
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(new ScreenState_MailRecipientSearch(ReportsManager.instance.ForwardTo));
        }

        /// <summary>
        /// Sends only when at least one recipient is chosen; the result arrives in
        /// forwardReportCallback.
        /// </summary>
        void forward() {
            string[] names = ReportsManager.instance.ForwardTo.GetRecipients();
            if (names.Length > 0) {
                RemoteServices.Instance.set_ForwardReport_UserCallBack(forwardReportCallback);
                RemoteServices.Instance.ForwardReport(m_reportID, names);
            }
        }

        /// <summary>
        /// Success alerts and closes the menu; failure only shows a generic error.
        /// </summary>
        void forwardReportCallback(ForwardReport_ReturnType returndata) {
            if(returndata.Success){
                InterfaceMgr.Instance.showAlert(SK.Text("Reports_Forwarded", "Report Forwarded"));
                InterfaceMgr.Instance.GetTouchInterface().TapOutOfMenu();
            }
            else{
                InterfaceMgr.Instance.showAlert(SK.Text("GENERIC_Error","Error"));
            }
        }
        
        /// <summary>
        /// Picks a layout from the report type, checking the ranges 46 to 135 and 15 to 28, then
        /// types 1 and 3, then contest prizes, and otherwise the generic TouchReportLayout. Each
        /// cast relies on the parser returning the matching subclass for that type, or an
        /// InvalidCastException follows. A type inside a checked range with no case, such as 51,
        /// falls through to the later checks.
        /// </summary>
        TouchReportLayout getlayout(ParsedReportDataTypes.ParsedReport report, long reportType) {
            if (reportType >= 46 && reportType <= 135) {
                switch (reportType) {
                    case 46:
                    case 47:
                    case 48:
                    case 49: {
                            return new TouchReportVassalLayout((ParsedReportDataTypes.ParsedVassalReport)report);
                        }
                    case 50:
                    case 110:
                    case 111:
                    case 116:
                    case 117:
                    case 118: {
                            return new TouchFactionInviteReport((ParsedReportDataTypes.ParsedFactionInviteReport)report);
                        }
                    case 53:
                    case 74:
                    case 75: {
                            return new TouchReportParishElectionLayout((ParsedReportDataTypes.ParsedParishElectionReport)report);
                        }
                    case 54:
                    case 55:
                    case 56:
                    case 57:
                    case 121:
                    case 122:
                    case 126:
                    case 133: {
                            return new TouchReportScoutLayout((ParsedReportDataTypes.ParsedScoutReport)report);
                        }
                    case 58:
                    case 59:
                    case 60:
                    case 61:
                    case 62:
                    case 63:
                    case 64:
                    case 65:
                    case 79:
                    case 123:
                    case 124:
                    case 125: {
                            return new TouchReportAttackLayout((ParsedReportDataTypes.ParsedAttackReport)report, false);
                        }
                    case 66:
                    case 67:
                    case 68:
                    case 69:
                    case 70:
                    case 71:
                    case 72:
                    case 91:
                    case 103:
                    case 104:
                    case 105:
                    case 106: {
                            return new TouchReportReligiousLayout((ParsedReportDataTypes.ParsedReligiousReport)report);
                        }
                    case 73:
                    case 78: {
                            return new TouchReportTradeLayout((ParsedReportDataTypes.ParsedTradeReport)report);
                        }
                    case 76:
                    case 77:
                    case 99: {
                            // Only type 76 looks at the card type: for example 76 with card type
                            // 4115 gets the premium token layout, while 77 with 4115 or 76 with
                            // 4200 gets the card expiry layout.
                            if (
                                reportType == 76
                                &&
                                ((ParsedReportDataTypes.ParsedCardExpiryReport)report).cardType >= 4112
                                &&
                                ((ParsedReportDataTypes.ParsedCardExpiryReport)report).cardType <= 4117
                                ) {
                                return new PremiumTokenExpiryLayout((ParsedReportDataTypes.ParsedCardExpiryReport)report);
                            }
                            else {
                                return new TouchReportCardExpiryLayout((ParsedReportDataTypes.ParsedCardExpiryReport)report);
                            }
                        }
                    case 80:
                    case 81:
                    case 82:
                    case 83:
                    case 84:
                    case 85:
                    case 86:
                    case 87:
                    case 88:
                    case 89:
                    case 90: {
                            return new TouchReportEnemyWarningLayout((ParsedReportDataTypes.ParsedEnemyWarningReport)report);
                        }
                    case 92: {
                            return new TouchReportAchievementLayout((ParsedReportDataTypes.ParsedAchievementReport)report);
                        }
                    case 93:
                    case 94:
                    case 95:
                    case 96: {
                            return new TouchReportVillageCharterLayout((ParsedReportDataTypes.ParsedVillageCharterReport)report);
                        }
                    case 100:
                    case 101:
                    case 102:
                    case 129:
                    case 130:
                    case 131: {
                            return new TouchReportQuestLayout((ParsedReportDataTypes.ParsedQuestReport)report);
                        }
                    case 107:
                    case 108:
                    case 109:
                    case 115: {
                            return new TouchFactionApplicationReport((ParsedReportDataTypes.ParsedFactionApplicationReport)report);
                        }
                    case 112: {
                            return new TouchFactionRelationshipReport((ParsedReportDataTypes.ParsedFactionRelationshipReport)report);
                        }
                    case 113: {
                            return new TouchHouseApplicationReport((ParsedReportDataTypes.ParsedHouseApplicationReport)report);
                        }
                    case 114: {
                            return new TouchHouseRelationshipReport((ParsedReportDataTypes.ParsedHouseRelationshipReport)report);
                        }
                    case 120:
                    case 134:
                    case 135: {
                            return new TouchGloryActivityReport((ParsedReportDataTypes.ParsedGloryActivityReport)report);
                        }
                    case 127:
                    case 128: {
                            return new TouchReportVillageLostLayout((ParsedReportDataTypes.ParsedVillageLostReport)report);
                        }
                }
            }

            // Checked only after the 46 to 135 range has failed to return a layout.
            if (reportType >= 15 && reportType <= 28) {
                switch (reportType) {
                    case 15:
                    case 16: {
                            return new TouchReportVassalLayout((ParsedReportDataTypes.ParsedVassalReport)report);
                        }
                    case 17:
                    case 18:
                    case 19: {
                            return new TouchReinforcementReport((ParsedReportDataTypes.ParsedReinforcementReport)report);
                        }
                    case 20: {
                            return new TouchReportResearchLayout((ParsedReportDataTypes.ParsedResearchReport)report);
                        }
                    case 21:
                    case 23:
                    case 26:
                    case 27: {
                            return new TouchReportScoutLayout((ParsedReportDataTypes.ParsedScoutReport)report);
                        }
                    case 22: {
                            return new TouchReportGotScoutedLayout((ParsedReportDataTypes.ParsedGotScoutedReport)report);
                        }
                    case 24:
                    case 25: {
                            return new TouchReportAttackLayout((ParsedReportDataTypes.ParsedAttackReport)report, false);
                        }
                    case 28: {
                            return new TouchReportParishElectionLayout((ParsedReportDataTypes.ParsedParishElectionReport)report);
                        }
                }
            }

            // Types 1 and 3 use the attack layout with the same false argument as the other attack
            // types.
            if (reportType == 1 || reportType == 3) {
                return new TouchReportAttackLayout((ParsedReportDataTypes.ParsedAttackReport)report, false);
            }

            // The contest prize reports, won and sent.
            if (reportType == (int)ParsedReportDataTypes.ReportData.ReportType.ContestPrizeWon || reportType == (int)ParsedReportDataTypes.ReportData.ReportType.ContestPrizeSent) {
                return new TouchContestPrizeReport((ParsedReportDataTypes.ParsedContestPrizeReport)report);
            }
			
			// Any type not matched above is drawn with the base layout.
			return new TouchReportLayout(report);
        }

        /// <summary>
        /// A self-drawn image holding a header label; its layout sets a random height rather than
        /// sizing to any report content.
        /// </summary>
        public class ReportLayout : CSDImage{
            protected CSDLabel placeholderText = CSDLabel.HeaderText();
            
            public ReportLayout() : base() {
                addControl(placeholderText);
            }

            public virtual void layout(CommonTypes.GetReport_ReturnType returnData) {
                // UnityEngine.Random.Range with integers excludes the upper bound, so the height
                // is between 100 and 199.
                Height = UnityEngine.Random.Range(100, 200);
            }
        }
    }
}
