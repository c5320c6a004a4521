/*
 * Opens the reports menu over the popup background. When the capturing menu reports a change, the
 * report filters are first sent to the server and the menu is only populated and docked from the
 * server callback; otherwise it is shown at once. The panel is kept in a field because the
 * callback does not receive it.
 */
using static Kingdoms.CustomSelfDrawPanel;
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents;
using CommonTypes;

namespace KingdomsUnity.Interface.Screens.ScreenStates.General
{
    class ScreenState_Reports : ScreenState
    {
        private TouchInterfacePanel currentPanel;
        public ScreenState_Reports()
            : base()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            currentPanel = panel;
            panel.popupBgd.Visible = true;

            if (panel.reportsCapturingMenu.CapturingChanged)
            {
                RemoteServices.Instance.UpdateReportFilters(RemoteServices.Instance.ReportFilters);
                RemoteServices.Instance.set_UpdateReportFilters_UserCallBack(new RemoteServices.UpdateReportFilters_UserCallBack(updateReportFiltersCallback));
            }
            else
            {
                showReports();
            }
        }


        /// <summary>
        /// Runs whatever the update returned, so the reports open whether or not the filter update
        /// succeeded.
        /// </summary>
        private void updateReportFiltersCallback(CommonTypes.UpdateReportFilters_ReturnType returnData)
        {
            showReports();
        }

        private void showReports()
        {
            currentPanel.reportsMenu.populateMenu();
            enableDockedMenu(currentPanel.reportsMenu, true);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = false;
            panel.reportsMenu.Hide();
        }

    }
}
