/*
 * Screen state for the advisor menu. Entering fills the menu with PopulateMenu(true), docks it and
 * shows the popup background; exiting hides both and closes any open popover.
 */
namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_Advisors : ScreenState
    {
        public ScreenState_Advisors()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.advisorMenu.PopulateMenu(true);
            enableDockedMenu(panel.advisorMenu, true);
            panel.popupBgd.Visible = true;
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.advisorMenu.Hide();
            panel.popupBgd.Visible = false;
            Kingdoms.InterfaceMgr.Instance.closePopover();
        }

    }
}
