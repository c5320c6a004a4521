/*
 * Screen state for the avatar editor. EnterState initialises and docks the avatar menu, shows the
 * popup background and registers the menu's avatar change delegate. ExitState hides both, clears
 * that delegate and closes the popover.
 */
using UnityEngine;

using Kingdoms;
using KingdomsUnity.Interface.Screens.ScreenStates;
using KingdomsUnity.Interface.Screens.ScreenStates.Popups;

namespace KingdomsUnity.Interface.Screens {
    class ScreenState_AvatarEditor : ScreenState {
        public ScreenState_AvatarEditor() {
        }

        public override void EnterState(TouchInterfacePanel panel) {
            panel.avatarMenu.Init();
            this.enableDockedMenu(panel.avatarMenu, true);
            
            panel.popupBgd.Visible = true;

            panel.avatarMenu.SetAvatarChangeDelegate();
        }

        public override void ExitState(TouchInterfacePanel panel) {
            panel.avatarMenu.Hide();

            panel.popupBgd.Visible = false;

            panel.avatarMenu.clearAvatarChangeDelegate();

            Kingdoms.InterfaceMgr.Instance.closePopover();
        }
    }
}
