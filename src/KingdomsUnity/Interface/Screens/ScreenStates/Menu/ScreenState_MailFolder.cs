/*
 * Screen state that opens one mail folder after the folder list has been fetched. EnterState
 * clears the shared draft and requests the folders asynchronously. onGotFolders then opens the
 * folder with date range 2 and docks the menu.
 */
using CommonTypes;
using Kingdoms;

namespace KingdomsUnity.Interface.Screens.ScreenStates.Menu
{
    class ScreenState_MailFolder : ScreenState
    {
        KingdomsUnity.Interface.TouchUIComponents.MailboxesListMenu mailboxesMenu;

        /// <summary>
        /// Set by ExitState so that a folder reply arriving after the state is left does not reopen
        /// the menu; it is reset on each entry.
        /// </summary>
        bool hasExitted;
        
        long m_folderID;

        public ScreenState_MailFolder(long folderID)
        {
            m_folderID = folderID;
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            hasExitted = false;
            mailboxesMenu = panel.mailboxesMenu;
            MailManager.Instance.CurrentDraft.ClearDraftMail();
            MailManager.Instance.getFolders(new MailManager.GenericUIDelegate(onGotFolders));
            panel.popupBgd.Visible = true;
        }

        private void onGotFolders()
        {
            if (!hasExitted)
            {
                mailboxesMenu.OpenMailFolder(m_folderID, 2);
                enableDockedMenu(mailboxesMenu, true);
            }
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = false;
            panel.mailboxesMenu.Hide();
            hasExitted = true;
        }
    }
}
