/*
 * Fills the shared attacks menu with monks and docks it over the popup background. ExitState hides
 * both, as the other list states that use that menu do.
 */
namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_MonkList : ScreenState
    {
        public ScreenState_MonkList()
            : base()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = true;
            panel.attacksMenu.PopulateMonks();
            enableDockedMenu(panel.attacksMenu, true);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = false;
            panel.attacksMenu.Hide();
        }
    }
}
