/*
 * Opens the mailbox menu as a docked popup over the popup background. Any draft mail is cleared on
 * entry. On exit, both the menu and the background are hidden and the popover is closed.
 */
using KingdomsUnity.Interface.TouchUIComponents;
using Kingdoms;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_Mail : ScreenState
    {
        public ScreenState_Mail()
        {
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            MailManager.Instance.CurrentDraft.ClearDraftMail();

            panel.mailboxesMenu.populateMenu();
            enableDockedMenu(panel.mailboxesMenu, true);
            panel.popupBgd.Visible = true;
           
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.mailboxesMenu.Hide();
    
            panel.popupBgd.Visible = false;
            InterfaceMgr.Instance.closePopover();
        }
    }
}
