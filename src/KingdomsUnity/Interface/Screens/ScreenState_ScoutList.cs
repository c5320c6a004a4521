/*
 * Shows the shared attacks menu filtered to scouts over the popup background, the same way the
 * army list uses the armies filter. ExitState hides both the background and the menu.
 */
namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_ScoutList : ScreenState
    {
        public ScreenState_ScoutList()
            : base()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;
            panel.attacksMenu.PopulateMenu(TouchUIComponents.AttacksListMenu.UnitsFilter.SCOUTS);
            enableDockedMenu(panel.attacksMenu, true);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = false;
            panel.attacksMenu.Hide();
        }
    }
}
