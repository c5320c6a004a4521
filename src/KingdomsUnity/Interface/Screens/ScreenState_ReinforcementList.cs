/*
 * Lists reinforcements in the shared attacks menu, docked over the popup background. Leaving the
 * state hides both the menu and the background again, as the other attacks-menu list states do.
 */
namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_ReinforcementList : ScreenState
    {
        public ScreenState_ReinforcementList()
            : base()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;
            panel.attacksMenu.PopulateReinforcements();
            enableDockedMenu(panel.attacksMenu, true);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = false;
            panel.attacksMenu.Hide();
        }
    }
}
