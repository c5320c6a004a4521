/*
 * Screen state for the village purchase menu: entering fills and docks the menu over the popup
 * background, and leaving hides both and closes any open popover.
 */
using Kingdoms;

namespace KingdomsUnity.Interface.Screens {
	internal class ScreenState_BuyVillage : ScreenState {

		public ScreenState_BuyVillage() {

		}

		public override void EnterState(TouchInterfacePanel panel) {

			panel.buyVillageMenu.populateMenu();
			enableDockedMenu(panel.buyVillageMenu, true);

			panel.popupBgd.Visible = true;
		}

		public override void ExitState(TouchInterfacePanel panel) {
			panel.buyVillageMenu.Hide();
			panel.popupBgd.Visible = false;

			InterfaceMgr.Instance.closePopover();
		}
	}
}
