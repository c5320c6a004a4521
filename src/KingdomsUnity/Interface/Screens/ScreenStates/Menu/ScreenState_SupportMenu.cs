/*
 * Screen state that populates and docks the support menu and hides it on exit, leaving the popup
 * background as it was.
 */
namespace KingdomsUnity.Interface.Screens.ScreenStates.Menu
{
    class ScreenState_SupportMenu : ScreenState
    {
        public ScreenState_SupportMenu()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.supportMenu.populateMenu();
            enableDockedMenu(panel.supportMenu, true);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.supportMenu.Hide();
        }
    }
}
