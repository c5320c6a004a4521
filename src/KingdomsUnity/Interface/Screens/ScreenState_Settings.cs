/*
 * Screen state for the settings menu: entering fills and docks it over the popup background, and
 * leaving hides both the menu and the background.
 */
using Kingdoms;

namespace KingdomsUnity.Interface.Screens {
	class ScreenState_Settings : ScreenState {

		public ScreenState_Settings() {

		}

		public override void EnterState(TouchInterfacePanel panel) {
			panel.settingsMenu.populateMenu();
			enableDockedMenu(panel.settingsMenu, true);

			panel.popupBgd.Visible = true;
		}

		public override void ExitState(TouchInterfacePanel panel) {
			UniversalDebugLog.Log("Hiding settings menu!");
			panel.settingsMenu.Hide();
			panel.popupBgd.Visible = false;
		}
	}
}
