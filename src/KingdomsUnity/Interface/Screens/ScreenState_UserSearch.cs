/*
 * Screen state for the general user search. It populates the shared search user list without a
 * recipient list, docks it and shows the background; exiting hides both.
 */
namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_UserSearch : ScreenState
    {
        public ScreenState_UserSearch()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {

            panel.searchUserList.populateMenu();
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
