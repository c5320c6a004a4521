/*
 * Screen state for the FTUE debug menu. Entering populates it, docks it and shows the popup
 * background; exiting hides the menu and background and closes any open popover.
 */
namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_FTUEDebugMenu : ScreenState
    {
        public ScreenState_FTUEDebugMenu()
        {

        }
        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.debugFTUEMenu.populateMenu();
            enableDockedMenu(panel.debugFTUEMenu, true);
            panel.popupBgd.Visible = true;
        }
        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.debugFTUEMenu.Hide();
            panel.popupBgd.Visible = false;
            Kingdoms.InterfaceMgr.Instance.closePopover();
        }
    }
}
