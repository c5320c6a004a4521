/*
 * Report popup for a contest prize that shows a single action button. For a "prize sent" report,
 * the button opens the prize view after loading the report's contest. Otherwise it opens the
 * free-stuff prize popup, but only when the world has pending prizes. When neither applies, the
 * button is hidden.
 */
using AssetLoading;
using CommonTypes;
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using static KingdomsUnity.Interface.ComponentSections.Reports.ReportTypes.ParsedReportDataTypes;
using KingdomsUnity.Interface.Screens;
using KingdomsUnity.Interface.Screens.ScreenStates;
using System.Drawing;

namespace KingdomsUnity.Interface.TouchUIComponents.TouchPopups.ReportPopups
{
    class TouchContestPrizeReport : TouchReportLayout
    {
        ParsedContestPrizeReport m_report;
        /// <summary>
        /// Copied from the report so the click handlers can find the prize later.
        /// </summary>
        int m_contestID, m_prizeID;

        public TouchContestPrizeReport(ParsedContestPrizeReport report) : base(report)
        {
            m_report = report;
            m_prizeID = report.PrizeID;
            m_contestID = report.ContestID;

            // A "prize sent" report is titled as claimed. Every other type is titled as won.
            if(report.reportType == (int)ReportData.ReportType.ContestPrizeSent)
                setTitle(SK.Text("Reports_Prize_Claimed", "Prize Claimed"));
            else
                setTitle(SK.Text("Reports_Prize_Won", "Prize Won!"));

            // The popup is five minimum buttons wide and two tall. The button is half that width,
            // centred horizontally and placed one padding above the bottom.
            Width = InterfaceMgr.minButtonSize.Width * 5;
            Height = InterfaceMgr.minButtonSize.Height * 2;

            CSDButton prizeBtn = CSDButton.StandardButton(Width / 2, InterfaceMgr.minButtonSize.Height);
            prizeBtn.SetColor(AssetLoader.styleManager.ButtonNormalColor());
            prizeBtn.Text.SetColor(AssetLoader.styleManager.LightTextColor());
            prizeBtn.Position = new Point(Width / 2 - prizeBtn.Width / 2, Height - InterfaceMgr.padding);

            if (report.reportType == (int)ReportData.ReportType.ContestPrizeSent)
            {
                prizeBtn.Text.Text = SK.Text("TOUCH_Z_ViewPrizes", "View Prizes");
                prizeBtn.setClickDelegate(viewPrize);
            }
            else if (GameEngine.Instance.World.pendingPrizes != null && GameEngine.Instance.World.pendingPrizes.Count > 0)
            {
                prizeBtn.Text.Text = SK.Text("GENERIC_Prizes", "Prizes");
                prizeBtn.setClickDelegate(openClaimPrizePopup);
            }
            else
            {
                prizeBtn.Visible = false;
            }
            addControl(prizeBtn);
        }

        private void viewPrize()
        {
            // The prize is the one of that ID in its contest's prize list, loaded with the contest.
            ContestManager.Instance.ChangeCurrentContest(m_contestID, delegate(bool success) {
                if (!success)
                    return;
                // The found prize is stored on the report and passed to the view state.
                m_report.prize = ContestManager.Instance.CurrentContest.Prizes.Find(X => X.Content.ID == m_prizeID).Content;
                ScreenState state = new ScreenState_ViewContestPrize(m_report.prize, false, false);
                // Backing out of the prize view returns to the normal world state rather than to
                // this report.
                state.SetBackState(new ScreenState_WorldNormal());
                InterfaceMgr.Instance.GetTouchInterface().ChangeState(state);
            });
        }

        private void openClaimPrizePopup()
        {
            ScreenState state = new ScreenState_FreeStuffPopup();
            // Opened as a nested state on top of the current one, unlike viewPrize, which replaces
            // it.
            InterfaceMgr.Instance.GetTouchInterface().ChangeStateNested(state);
        }
    }
}
