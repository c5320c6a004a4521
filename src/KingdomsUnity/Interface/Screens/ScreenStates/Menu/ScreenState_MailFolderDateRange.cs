/*
 * Screen state that opens a mail folder at once with the date range given at construction, without
 * fetching the folder list first. It logs both values, docks the mailbox menu and shows the popup
 * background.
 */
using CommonTypes;
namespace KingdomsUnity.Interface.Screens.ScreenStates.Menu
{
    class ScreenState_MailFolderDateRange : ScreenState
    {
        long m_folderID;
        int m_dateRange;
        public ScreenState_MailFolderDateRange(long folderID, int daterange)
        {
            m_folderID = folderID;
            m_dateRange = daterange;
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            UniversalDebugLog.Log("Folder: " +m_folderID + " dates: " + m_dateRange);
            panel.popupBgd.Visible = true;
            panel.mailboxesMenu.OpenMailFolder(m_folderID, m_dateRange);
            enableDockedMenu(panel.mailboxesMenu, true);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.mailboxesMenu.Hide();
            panel.popupBgd.Visible = false;
        }
    }
}
