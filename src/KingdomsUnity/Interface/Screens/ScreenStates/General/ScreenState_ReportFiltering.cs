/*
 * Screen state for the report filtering menu. Entering shows the popup background, then populates
 * and docks the menu; exiting hides the background and the menu.
 */
using CommonTypes;
using Kingdoms;
namespace KingdomsUnity.Interface.Screens.ScreenStates.General
{
    class ScreenState_ReportFiltering : ScreenState
    {
        public ScreenState_ReportFiltering()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;
            panel.reportsFilteringMenu.populateMenu();
            enableDockedMenu(panel.reportsFilteringMenu, true);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = false;
            panel.reportsFilteringMenu.Hide();
        }
    }
}
