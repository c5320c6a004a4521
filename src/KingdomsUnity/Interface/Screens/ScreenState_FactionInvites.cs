/*
 * Opens the faction invites menu as a docked menu on top of the popup background, repopulating it
 * each time the state is entered. ExitState hides the menu and turns the background off again.
 */
using static Kingdoms.CustomSelfDrawPanel;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_FactionInvites : ScreenState
    {
        public ScreenState_FactionInvites()
            : base()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;
            panel.factionInvitesMenu.populateMenu();
            enableDockedMenu(panel.factionInvitesMenu, true);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = false;
            panel.factionInvitesMenu.Hide();
        }
    }
}
