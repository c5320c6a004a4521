/*
 * Opens the main menu as a docked menu over the popup background. Unlike the list states here, it
 * docks the menu before populating it. ExitState hides the menu and the background.
 */
using Kingdoms;
using static Kingdoms.CustomSelfDrawPanel;
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens.ScreenStates.General
{
    class ScreenState_NewInbox : ScreenState
    {
        public ScreenState_NewInbox()
            : base()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;
            enableDockedMenu(panel.mainMenu, true);
            panel.mainMenu.populateMenu();
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = false;
            panel.mainMenu.Hide();
        }
    }

}
