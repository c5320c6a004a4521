/*
 * Screen state that shows the popup background and populates and docks the premium menu. Exiting
 * also hides any touch-overlay popup and popover before hiding the menu and background.
 */
namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_OfflineSettings : ScreenState
    {
        public ScreenState_OfflineSettings()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;
            panel.premiumMenu.populateMenu();
            enableDockedMenu(panel.premiumMenu, true);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            Kingdoms.InterfaceMgr.Instance.getTouchOverlay().HidePopup();
            Kingdoms.InterfaceMgr.Instance.getTouchOverlay().HidePopOver();
            panel.premiumMenu.Hide();
            panel.popupBgd.Visible = false;
        }
    }
}
