/*
 * Tutorial screen state that shows the first-time battle report and leads on to watching that
 * battle. The constructor fetches the report once, and EnterState hands it straight to
 * reportCallback rather than waiting for a server reply. reportCallback parses the report, picks a
 * layout by numeric type through getlayout, opens it in a report popup and isolates a View Battle
 * button. That button clears the isolation and switches to ScreenState_FTUEWatchBattle; ExitState
 * hides the popup and undoes the background and input flags.
 */
using System;

using Kingdoms;
using CommonTypes;
using KingdomsUnity.Interface.TouchUIComponents.TouchPopups.ReportPopups;
using KingdomsUnity.Interface.TouchUIComponents;
using KingdomsUnity.Interface.ComponentSections.Reports.ReportTypes;
using UnityEngine;
using CSDImage = Kingdoms.CustomSelfDrawPanel.CSDImage;
using CSDLabel = Kingdoms.CustomSelfDrawPanel.CSDLabel;

namespace KingdomsUnity.Interface.Screens {
    class ScreenState_FTUEViewReport : ScreenState {
        /// <summary>
        /// Tutorial report captured at construction; every EnterState of this instance reuses it,
        /// so re-entering shows the same report.
        /// </summary>
        CommonTypes.GetReport_ReturnType m_report = null;
        ReportVerticalListItem clickeReportListItem = null;

        DateTime lastReportOpenedTime = DateTime.MinValue;

        public ScreenState_FTUEViewReport() {
            m_report = ReportsManager.instance.GetTutorialBattleReport();
        }

        public override void EnterState(TouchInterfacePanel panel) {
            panel.popupBgd.Visible = true;

            // Stays set until ExitState clears it, covering the whole time the report popup is up.
            this.ignoreDXInput = true;

            // Called directly with the stored report, so the popup opens in the same call as
            // EnterState.
            reportCallback(m_report);
        }

        public override void ExitState(TouchInterfacePanel panel) {
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();

            panel.popupBgd.Visible = false;

            this.ignoreDXInput = false;
        }

        /// <summary>
        /// Builds and opens the popup for one report: parse, choose a layout from the report's
        /// type, wrap it in a touch report popup, then add the single action button.
        /// </summary>
        public void reportCallback(CommonTypes.GetReport_ReturnType returnData) {
            ParsedReportDataTypes.ParsedReport parsedReport = ParsedReportDataTypes.parse(returnData);

            TouchReportLayout layout = getlayout(parsedReport, returnData.reportType);

            // The popup is asked for with two null arguments and true; the layout built above is
            // its only content.
            TouchPopup popup = InterfaceMgr.Instance.getTouchOverlay().GetReportPopup(layout, null, null, true);

            // The View Battle button is stored as CustomSelfDrawPanel.IsolatedControl, and
            // watchBattle resets that to null before changing state.
            CustomSelfDrawPanel.IsolatedControl = popup.AddButton(watchBattle, SK.Text("Reports_View_Battle", "View Battle"));
        }

        private void watchBattle() {
            // Cleared before the state change so the isolation set in reportCallback does not
            // carry into the next state.
            CustomSelfDrawPanel.IsolatedControl = null;

            InterfaceMgr.Instance.GetTouchInterface().ChangeState(new ScreenState_FTUEWatchBattle());
        }

        /// <summary>
        /// Maps a numeric report type to the touch layout class for it; the first matching branch
        /// wins and each branch casts the parsed report to its subtype, so parse must have produced
        /// that subtype or the cast throws InvalidCastException. For example, type 60 falls in 58
        /// to 65 and gets an attack layout, type 22 gets the got-scouted layout, and type 132
        /// matches no branch.
        /// </summary>
        private TouchReportLayout getlayout(ParsedReportDataTypes.ParsedReport report, long reportType) {
            // Attacks
            if ((reportType == 1) ||
                    (reportType == 3) ||
                    (reportType == 24) ||
                    (reportType == 25) ||
                    ((reportType >= 58) && (reportType <= 65)) ||
                    (reportType == 79) ||
                    ((reportType >= 123) && (reportType <= 125))) {

                // Every attack layout made here is built with false as its second argument.
                return new TouchReportAttackLayout((ParsedReportDataTypes.ParsedAttackReport)report, false);

            } else if (((reportType >= 66) && (reportType <= 72)) ||
                        (reportType == 91) ||
                        ((reportType >= 103) && (reportType <= 106))
                ) {
                return new TouchReportReligiousLayout((ParsedReportDataTypes.ParsedReligiousReport)report);

            } else if ((reportType >= 80) && (reportType <= 90)) {
                return new TouchReportEnemyWarningLayout((ParsedReportDataTypes.ParsedEnemyWarningReport)report);
            } else if ((reportType == 21) ||
                            (reportType == 23) ||
                            (reportType == 26) ||
                            (reportType == 27) ||
                            ((reportType >= 54) && (reportType <= 57)) ||
                            (reportType == 121) ||
                            (reportType == 122) ||
                            (reportType == 126) ||
                            (reportType == 133)
               ) {
                return new TouchReportScoutLayout((ParsedReportDataTypes.ParsedScoutReport)report);
            } else if (reportType == 22) {
                return new TouchReportGotScoutedLayout((ParsedReportDataTypes.ParsedGotScoutedReport)report);

            } else if ((reportType == 76) ||
                        (reportType == 77) ||
                        (reportType == 99)) {

                return new TouchReportCardExpiryLayout((ParsedReportDataTypes.ParsedCardExpiryReport)report);
            } else if (reportType == 20) {
                return new TouchReportResearchLayout((ParsedReportDataTypes.ParsedResearchReport)report);
            } else if ((reportType == 73) ||
                        (reportType == 78)) {
                return new TouchReportTradeLayout((ParsedReportDataTypes.ParsedTradeReport)report);
            } else if (reportType == 92) {
                return new TouchReportAchievementLayout((ParsedReportDataTypes.ParsedAchievementReport)report);
            } else if( (reportType == 127) ||
                        (reportType == 128)
                     ) {
                return new TouchReportVillageLostLayout((ParsedReportDataTypes.ParsedVillageLostReport)report);
            } else if( ((reportType >= 100) && (reportType <= 102)) ||
                        ((reportType >= 129) && (reportType <= 131))
                      ) {
                return new TouchReportQuestLayout((ParsedReportDataTypes.ParsedQuestReport)report);
            } else if ((reportType >= 93) && (reportType <= 96)) {
                return new TouchReportVillageCharterLayout((ParsedReportDataTypes.ParsedVillageCharterReport)report);
            } else if( (reportType == 15) ||
                        (reportType == 16) ||
                        ((reportType >= 46) && (reportType <= 49))
                      ) {
                return new TouchReportVassalLayout((ParsedReportDataTypes.ParsedVassalReport)report);
            } else if ((reportType == 28) ||
                        (reportType == 53) ||
                        (reportType == 74) ||
                        (reportType == 75)) {
                return new TouchReportParishElectionLayout((ParsedReportDataTypes.ParsedParishElectionReport)report);
            } else if( (reportType == 50) ||
                        (reportType == 110) ||
                        (reportType == 111) ||
                        ((reportType >= 116) && (reportType <= 118))
                      ) {
                return new TouchFactionInviteReport((ParsedReportDataTypes.ParsedFactionInviteReport)report);
            } else if (reportType == 112) {
                return new TouchFactionRelationshipReport((ParsedReportDataTypes.ParsedFactionRelationshipReport)report);
            } else if (reportType == 114) {
                return new TouchHouseRelationshipReport((ParsedReportDataTypes.ParsedHouseRelationshipReport)report);
            } else if( ((reportType >= 107) && (reportType <= 109)) ||
                        (reportType == 115))
                      {
                return new TouchFactionApplicationReport((ParsedReportDataTypes.ParsedFactionApplicationReport)report);
            } else if (reportType == 113) {
                return new TouchHouseApplicationReport((ParsedReportDataTypes.ParsedHouseApplicationReport)report);
            } else if( (reportType == 120) ||
                        (reportType == 134) ||
                        (reportType == 135))
                {
                return new TouchGloryActivityReport((ParsedReportDataTypes.ParsedGloryActivityReport)report);
            }

            // Types that match no branch, such as 132, get the plain base layout around the parsed
            // report.
            return new TouchReportLayout(report);
        }

        /// <summary>
        /// Image control that adds a header-style placeholder label to itself when constructed.
        /// </summary>
        public class ReportLayout : CSDImage {
            protected CSDLabel placeholderText = CSDLabel.HeaderText();

            public ReportLayout() {
                this.addControl(placeholderText);
            }

            /// <summary>
            /// Ignores returnData and sets Height to a random whole number from 100 to 199, because
            /// the integer form of UnityEngine.Random.Range excludes its maximum.
            /// </summary>
            public virtual void layout(CommonTypes.GetReport_ReturnType returnData) {
                Height = UnityEngine.Random.Range(100, 200);
            }
        }
    }
}
