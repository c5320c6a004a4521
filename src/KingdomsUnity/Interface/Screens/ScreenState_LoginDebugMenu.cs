/*
 * Screen state that fills and docks the debug login menu over the popup background. On exit it
 * hides the menu and background and closes the popover through InterfaceMgr.
 */
using Kingdoms;
using CommonTypes;
using KingdomsUnity.Interface.Screens.ScreenStates;
using KingdomsUnity.Interface.Screens.ScreenStates.Popups;

namespace KingdomsUnity.Interface.Screens {
    class ScreenState_LoginDebugMenu : ScreenState {
        public ScreenState_LoginDebugMenu() {
        }

        public override void EnterState(TouchInterfacePanel panel) {
            panel.debugLoginMenu.populateMenu();
            this.enableDockedMenu(panel.debugLoginMenu, true);

            panel.popupBgd.Visible = true;

        }

        public override void ExitState(TouchInterfacePanel panel) {
            panel.debugLoginMenu.Hide();

            panel.popupBgd.Visible = false;

            Kingdoms.InterfaceMgr.Instance.closePopover();
        }
    }
}
