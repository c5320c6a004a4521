/*
 * Screen state that shows the popup background and the attacks menu, populated with the SCOUTS
 * units filter and docked. Exiting hides both.
 */
namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_UnitList : ScreenState
    {
        public ScreenState_UnitList()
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
