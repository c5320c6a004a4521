using KingdomsUnity.Interface.Screens;

namespace KingdomsUnity.Interface.Screens.ScreenStates.General
{
    /// <summary>
    /// Docked diplomacy menu with the dimmed popup background behind it.
    /// </summary>
    class ScreenState_ManageDiplomacy : ScreenState
    {
        public ScreenState_ManageDiplomacy()
        {
        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;
            enableDockedMenu(panel.manageDiplomacyMenu, true);
            // Initialise runs after the menu is docked and shown.
            panel.manageDiplomacyMenu.Initialise();
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = false;
            panel.manageDiplomacyMenu.Hide();
        }
    }
}
