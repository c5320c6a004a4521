/*
 * Shows the village settings menu over the popup background when the state is entered, and hides
 * both when it is left, filling the menu before docking it.
 */
using KingdomsUnity.Interface.TouchUIComponents;

namespace KingdomsUnity.Interface.Screens {
    class ScreenState_VillageSettings : ScreenState {
        public ScreenState_VillageSettings() : base() {
        }
        public override void EnterState(TouchInterfacePanel panel) {
            panel.popupBgd.Visible = true;

            panel.villageSettingsMenu.populateMenu();
            enableDockedMenu(panel.villageSettingsMenu, true);
        }

        public override void ExitState(TouchInterfacePanel panel) {
            panel.villageSettingsMenu.Hide();
            panel.popupBgd.Visible = false;
        }

    }
}
