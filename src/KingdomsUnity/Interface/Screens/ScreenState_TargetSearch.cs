/*
 * Screen state for the target search list. Entering populates and docks it and shows the popup
 * background; exiting hides the list and the background.
 */
namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_TargetSearch : ScreenState
    {
        public ScreenState_TargetSearch()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.searchTargetList.populateMenu();
            enableDockedMenu(panel.searchTargetList, true);
            panel.popupBgd.Visible = true;
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.searchTargetList.Hide();
            panel.popupBgd.Visible = false;
            
        }
    }
}
