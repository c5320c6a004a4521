/*
 * Screen state that opens the shared settings menu at its language page, docks it and shows the
 * popup background. Exiting logs a message, then hides the settings menu and the background.
 */
namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_LanguageSettings : ScreenState
    {
        public ScreenState_LanguageSettings()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.settingsMenu.openLanguage();
            enableDockedMenu(panel.settingsMenu, true);
            panel.popupBgd.Visible = true;
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            UniversalDebugLog.Log("Hiding settings menu!");
            panel.settingsMenu.Hide();
            panel.popupBgd.Visible = false;
        }

    }
}
