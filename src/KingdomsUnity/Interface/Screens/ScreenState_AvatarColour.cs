/*
 * Screen state that docks the avatar colour menu for one avatar item category over the popup
 * background. On exit it hides the menu and the background and closes the popover through
 * InterfaceMgr.
 */
using Kingdoms;
using KingdomsUnity.Interface.Screens.ScreenStates;
using KingdomsUnity.Interface.Screens.ScreenStates.Popups;

namespace KingdomsUnity.Interface.Screens {
    class ScreenState_AvatarColour : ScreenState {
        /// <summary>
        /// Category given to the colour menu's Init on each EnterState; it is NONE only until the
        /// constructor overwrites it.
        /// </summary>
        AvatarItemType ItemCategory = AvatarItemType.NONE;
        public ScreenState_AvatarColour(AvatarItemType cat) {
            ItemCategory = cat;
        }

        public override void EnterState(TouchInterfacePanel panel) {
            this.enableDockedMenu(panel.avatarColourMenu, true);
            panel.avatarColourMenu.Init(ItemCategory);

            panel.avatarColourMenu.SetAvatarChangeDelegate();
            

            panel.popupBgd.Visible = true;
        }

        public override void ExitState(TouchInterfacePanel panel) {
            panel.avatarColourMenu.Hide();
            
            panel.popupBgd.Visible = false;

            Kingdoms.InterfaceMgr.Instance.closePopover();
        }
    }
}
