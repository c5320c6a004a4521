/*
 * Shows the shared attacks menu filtered to armies over the popup background, and clears the
 * engine's new-armies flag each time it opens. ExitState hides the background and the menu again.
 */
namespace KingdomsUnity.Interface.Screens
{
    class ScreenState_AttackList : ScreenState
    {
        public ScreenState_AttackList()
            : base()
        {

        }

        public override void EnterState(TouchInterfacePanel panel)
        {
            Kingdoms.GameEngine.Instance.NewArmiesSeen = false;
            panel.popupBgd.Visible = true;
            panel.attacksMenu.PopulateMenu(TouchUIComponents.AttacksListMenu.UnitsFilter.ARMIES);
            enableDockedMenu(panel.attacksMenu, true);
        }

        public override void ExitState(TouchInterfacePanel panel)
        {
            panel.popupBgd.Visible = false;
            panel.attacksMenu.Hide();
        }
    }
}
