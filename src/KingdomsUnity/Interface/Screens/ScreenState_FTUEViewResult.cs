/*
 * Shows the tutorial battle report in a popup as a tutorial step. The constructor fetches the
 * report. EnterState shows popupBgd, sets ignoreDXInput, opens the report through reportCallback
 * and puts the tutorial guy at the top, with ScreenState_FTUEEpicBattle as the next state on tap.
 * ExitState ends the TutorialReport FTUE stage, hides the popup and restores the background and
 * input flag. getlayout maps the numeric report type to a touch layout class.
 */
using System;
using Kingdoms;
using KingdomsUnity.Interface.ComponentSections.Reports.ReportTypes;
using KingdomsUnity.Interface.TouchUIComponents.TouchPopups.ReportPopups;
using KingdomsUnity.Interface.TouchUIComponents;
using CommonTypes;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_FTUEViewResult : ScreenState
    {
        /// <summary>
        /// Fetched once in the constructor, so each EnterState on this instance shows the same
        /// report object, which reportCallback changes by setting wasAlreadyRead.
        /// </summary>
        GetReport_ReturnType m_report;
        DateTime lastReportOpenedTime = DateTime.MinValue;
        ReportVerticalListItem clickeReportListItem;

        public ScreenState_FTUEViewResult()
        {
            m_report = ReportsManager.instance.GetTutorialBattleReport();
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;
            // Set here and cleared in ExitState; the two must stay paired, or the flag stays set
            // after this state is left.
            ignoreDXInput = true;

            // The report popup opens first. Tapping the tutorial guy does not close it; HidePopup
            // in ExitState does, when the state is left.
            reportCallback(m_report);
            panel.TutorialPosition = TouchInterfacePanel.TutorialGuyPosition.MINI_AT_TOP;
            panel.showTutorialGuy(SK.Text("Touch_FTUECombatHonour", "Successfully attacking or defending is another great way to earn honour"), new ScreenState_FTUEEpicBattle());
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            // EndFTUEStage takes an int, so the FTUEStage value is cast; leaving this state is
            // what completes the TutorialReport stage, whatever state comes next.
            GameEngine.Instance.FTUEAdvisors.EndFTUEStage((int)FTUEStage.TutorialReport);
            InterfaceMgr.Instance.getTouchOverlay().HidePopup();
            panel.popupBgd.Visible = false;
            ignoreDXInput = false;
        }

        /// <summary>
        /// Marks the report read, parses it into a typed ParsedReport, and picks a layout from
        /// returnData.reportType. It then opens that layout as a report popup, passing two nulls
        /// and true to GetReportPopup.
        /// </summary>
        public void reportCallback(GetReport_ReturnType returnData)
        {
            returnData.wasAlreadyRead = true;

            ParsedReportDataTypes.ParsedReport report = ParsedReportDataTypes.parse(returnData);

            TouchReportLayout layout = getlayout(report, returnData.reportType);

            TouchPopup p = InterfaceMgr.Instance.getTouchOverlay().GetReportPopup(layout, null, null, true);
        }

        /// <summary>
        /// Picks the layout by the reportType number, not by the runtime type of the parsed report.
        /// Each cast therefore needs parse to have produced the subclass that matches that number;
        /// if it did not, the cast throws InvalidCastException. Example: type 22 is cast to
        /// ParsedGotScoutedReport and gets TouchReportGotScoutedLayout, while a number not listed,
        /// such as 2, falls to the default.
        /// </summary>
        TouchReportLayout getlayout(ParsedReportDataTypes.ParsedReport report, long reportType)
        {
            switch (reportType)
            {
                //attack reports
                case 1:
                case 3:
                case 24:
                case 25:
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
                case 125:
                    return new TouchReportAttackLayout((ParsedReportDataTypes.ParsedAttackReport)report, false);
                
                //Religious reports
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
                case 106:
                    return new TouchReportReligiousLayout((ParsedReportDataTypes.ParsedReligiousReport)report);
                //enemy warning reports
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
                case 90:
                    return new TouchReportEnemyWarningLayout((ParsedReportDataTypes.ParsedEnemyWarningReport)report);

                //KingdomScoutReport
                case 21:
                case 23:
                case 26:
                case 27:
                case 54:
                case 55:
                case 56:
                case 57:
                case 121:
                case 122:
                case 126:
                case 133:
                    return new TouchReportScoutLayout((ParsedReportDataTypes.ParsedScoutReport)report);
                    
                //GotScoutedReport:
                case 22:
                    return new TouchReportGotScoutedLayout((ParsedReportDataTypes.ParsedGotScoutedReport)report);
                    
                //CardReport:
                case 76:
                case 77:
                case 99:
                    return new TouchReportCardExpiryLayout((ParsedReportDataTypes.ParsedCardExpiryReport)report);
                    
                //ResearchReport:
                case 20:
                    return new TouchReportResearchLayout((ParsedReportDataTypes.ParsedResearchReport)report);
                    
                //TradeReport:
                case 73:
                case 78:
                    return new TouchReportTradeLayout((ParsedReportDataTypes.ParsedTradeReport)report);
                    
                //AchievementReport:
                case 92:
                    return new TouchReportAchievementLayout((ParsedReportDataTypes.ParsedAchievementReport)report);

                //VillageLostReport:
                case 127:
                case 128:
                    return new TouchReportVillageLostLayout((ParsedReportDataTypes.ParsedVillageLostReport)report);
                    
                //Quest:
                case 100:
                case 101:
                case 102:
                case 129:
                case 130:
                case 131:
                    return new TouchReportQuestLayout((ParsedReportDataTypes.ParsedQuestReport)report);
                    
                //VillageCharterReport:
                case 93:
                case 94:
                case 95:
                case 96:
                    return new TouchReportVillageCharterLayout((ParsedReportDataTypes.ParsedVillageCharterReport)report);

                //VassalReports:
                case 15:
                case 16:
                case 46:
                case 47:
                case 48:
                case 49:
                return new TouchReportVassalLayout((ParsedReportDataTypes.ParsedVassalReport)report);

                //ParishElectionReports:
                case 28:
                case 53:
                case 74:
                case 75:
                    return new TouchReportParishElectionLayout((ParsedReportDataTypes.ParsedParishElectionReport)report);
                
                //Faction Reports:
                case 50:
                case 110:
                case 111:
                case 116:
                case 117:
                case 118:
                    // Faction and house report types map to five different layout classes, each
                    // with its own parsed subtype, so moving a type between cases means changing
                    // both the layout and the cast.
                    return new TouchFactionInviteReport((ParsedReportDataTypes.ParsedFactionInviteReport)report);
                case 112:
                    return new TouchFactionRelationshipReport((ParsedReportDataTypes.ParsedFactionRelationshipReport)report);
                case 114:
                    return new TouchHouseRelationshipReport((ParsedReportDataTypes.ParsedHouseRelationshipReport)report);
                case 107:
                case 108:
                case 109:
                case 115:
                    return new TouchFactionApplicationReport((ParsedReportDataTypes.ParsedFactionApplicationReport)report);
                case 113:
                    return new TouchHouseApplicationReport((ParsedReportDataTypes.ParsedHouseApplicationReport)report);
                //glory report
                case 120:
                case 134:
                case 135:
                    return new TouchGloryActivityReport((ParsedReportDataTypes.ParsedGloryActivityReport)report);
                // Report types not listed get the generic layout over the base report, with no
                // cast.
                default:
                    return new TouchReportLayout(report);
            }
        }

        /// <summary>
        /// Nested image control that adds a header-style label in its constructor. layout sets
        /// Height from UnityEngine.Random.Range(100, 200), which for ints returns a value from 100
        /// to 199 inclusive.
        /// </summary>
        public class ReportLayout : CustomSelfDrawPanel.CSDImage
        {
            protected CustomSelfDrawPanel.CSDLabel placeholderText = CustomSelfDrawPanel.CSDLabel.HeaderText();

            public ReportLayout()
            {

                addControl(placeholderText);
            }

            public virtual void layout(GetReport_ReturnType returnData)
            {
                Height = UnityEngine.Random.Range(100, 200);

            }
        }
    }
}
