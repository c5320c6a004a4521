/*
 * Screen state that opens the shared user search list in its mail mode, handing it the
 * RecipientList given at construction. Entering docks the list and shows the popup background;
 * exiting hides both.
 */
using Kingdoms;

namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_MailRecipientSearch : ScreenState
    {
        RecipientList recipientList;

        public ScreenState_MailRecipientSearch(RecipientList recipients)
        {
            this.recipientList = recipients;
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.searchUserList.populateMenuForMail(recipientList);
            enableDockedMenu(panel.searchUserList, true);
            panel.popupBgd.Visible = true;
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.searchUserList.Hide();
            panel.popupBgd.Visible = false;
            
        }
    }
}
