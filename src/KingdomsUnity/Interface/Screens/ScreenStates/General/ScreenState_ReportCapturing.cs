/*
 * Screen state for the report capturing menu. Entering shows the popup background, then populates
 * and docks the menu; exiting hides the background and the menu.
 */
using CommonTypes;
using Kingdoms;
namespace KingdomsUnity.Interface.Screens.ScreenStates.General
{
    class ScreenState_ReportCapturing : ScreenState
    {
        public ScreenState_ReportCapturing()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;
            panel.reportsCapturingMenu.populateMenu();
            enableDockedMenu(panel.reportsCapturingMenu, true);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = false;
            panel.reportsCapturingMenu.Hide();
        }
    }
}
