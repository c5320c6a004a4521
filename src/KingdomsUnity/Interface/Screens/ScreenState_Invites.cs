/*
 * Opens the invites menu as a docked menu on top of the popup background, repopulating it on every
 * entry. ExitState hides the menu and turns the background off again.
 */
using Kingdoms;
using KingdomsUnity.Interface.TouchUIComponents;
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_Invites : ScreenState
    {
        public ScreenState_Invites()
            : base()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;
            panel.invitesMenu.populateMenu();
            enableDockedMenu(panel.invitesMenu, true);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = false;
            panel.invitesMenu.Hide();
        }
    }
}
